using UnityEngine.UI;
using UnityEngine;


/// <summary>
/// Plays the floor banner. Sprites step forward at animeSP frames per second of unscaled time until
/// the last one, and the floor number then shows for three seconds. After that the frames play
/// backward and the object destroys itself at frame 0.
/// </summary>
public class RollF : MonoBehaviour {
	public Sprite[] roll;
	private bool open;
	public Text textFloor;

	private float cnt;
	private float waitCnt;
	private float animeSP = 8;
	// Use this for initialization
	void Start ()
	{

		open = true;
		textFloor.enabled = false;
		waitCnt = 0;
		GetComponent<Image>().enabled = false;
		print("RollF Start()");
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!GetComponent<Image>().enabled)				//フェードアウトが先に起こりるしカメラがフェードアウトする前にこちらに積み方法か何かない物
		{
			GetComponent<Image>().enabled = true;

		}
		if (open)
		{
			// With 5 sprites the forward run stops once cnt reaches 0.5 s, because 0.5 * 8 = 4 is
			// the last index.
			if (cnt*animeSP < roll.Length - 1)
			{
				cnt += Time.unscaledDeltaTime;
			}
			else
			{
				if (Mathf.Approximately(waitCnt, 0.0f))
				{
					textFloor.enabled = true;
					textFloor.text = "F" + (Info.main.GetF() + 1);
				}
				waitCnt += Time.unscaledDeltaTime;
				if(waitCnt >3.0F)
				{
					open = false;
					textFloor.enabled = false;
				}
			}
		}
		else
		{
			if (cnt * animeSP > 0)
			{
				cnt -= Time.unscaledDeltaTime;
				if (cnt < 0)
				{
					cnt = 0;
					Destroy(this.gameObject);
				}
			}
			
		}
		// The modulo keeps the index in range when cnt overshoots the last frame.
		GetComponent<Image>().sprite = roll[(int)(cnt * animeSP % roll.Length)];
	}
}
