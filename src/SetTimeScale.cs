/*
 * Sets the global Time.timeScale to sp at Start and logs a warning each time it is used.
 */
using UnityEngine;

public class SetTimeScale : MonoBehaviour
{
    public float sp = 1;
    // Start is called before the first frame update
    void Start()
    {
        Debug.LogWarning("Warning SetTimeScaleをしようしないように");
        Time.timeScale = sp;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
