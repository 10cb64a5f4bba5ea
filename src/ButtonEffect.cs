using UnityEngine;

public class ButtonEffect : MonoBehaviour
{
  // Start is called before the first frame update
  void Start()
  {
    
  }

  // Update is called once per frame
  void Update()
  {
    
  }

  public void ClickSound()
  {
    Sound.Play(4, 2);
  }
  public void ClickSoundPause()
  {
    Sound.Play(14, 2);
  }
}
