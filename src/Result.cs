/*
 * Fills the results screen each time it is enabled. Header labels and run statistics come from
 * DataBase texts and Info.main.pc, and the most used weapon is picked from the okini tallies. A
 * one-line record of the run goes to the front of Info.main.history, which keeps three entries and
 * is then saved. Update waits two seconds of unscaled time before any key starts the retry roll,
 * and Release closes every roll this screen opened.
 */
using UnityEngine.UI;
using UnityEngine;

public class Result : MonoBehaviour
{
    public Roll2 title;
    public Roll2 retry;

    public Text chartypeHeader;
    public Text difficultyHeader;
    public Text timeHeader;
	public Text floorHeader;
	public Text deathHeader;
	public Text expHeader;
    public Text goldHeader;
    public Text weaponHeader;
	public Text kickassHeader;
	public Text eatHeader;
	public Text recoveryHeader;
	public Text chestHeader;

	public Text chartype;
	public Text difficulty;
	public Text time;
	public Text floor;
	public Text death;
	public Text exp;
	public Text gold;
    public Text weapon;
	public Text kickass;
	public Text eat;
	public Text recovery;
	public Text chest;


	[HideInInspector]
	public bool isEndRoll = false;

	/// <summary>
	/// Countdown in unscaled seconds before key input is accepted.
	/// </summary>
	private float cnt = 2;
	public static bool isAdsShow = false;

    private void Awake()
    {
    }
	public void OnTweet()
	{
		string tweetText = Info.main.ReplaceText(DataBase.dataText[1201].text.GetText());
		MenuSNS.ShareForAndroid(tweetText);
	}
    // Use this for initialization
	private void Start()
    {
		isAdsShow = true;
	}
	// Update is called once per frame
	private void Update ()
	{
		if (isEndRoll)
		{
			return;
		}

		cnt-=Time.unscaledDeltaTime;

		if (GetComponent<Key2>().GetKeyAll() && cnt < 0) {
				retry.GetComponent<MenuRetry>().OnRetryRoll();
				GetComponent<Key2>().enabled = false;
		}
		if(Key2.isKeyUpMoment[(int)Key2.KeySet.Tweet] && cnt < 0 && GetComponent<Key2>().enabled){
		}
	}

    //---------------------------
    public void Release()
    {
        GetComponent<Roll2>().SetRoll(false);
        title.SetRoll(false);
        retry.SetRoll(false);

        retry.GetComponent<MenuRetry>().rollChoose.SetRoll(false);
    }
    //---------------------------
    //--------------------------
    private void OnEnable()
    {
        title.SetRoll(true);

		GetComponent<Key2>().enabled = true;
		cnt = 2;

        chartypeHeader.text =""+ DataBase.dataText[520].text.GetText() + ":";
        difficultyHeader.text = "" + DataBase.dataText[521].text.GetText() + ":";
        timeHeader.text = "" + DataBase.dataText[522].text.GetText() + ":";
		floorHeader.text = "" + DataBase.dataText[523].text.GetText() + ":";
		deathHeader.text = "" + DataBase.dataText[524].text.GetText() + ":";
		expHeader.text = "" + DataBase.dataText[525].text.GetText() + ":";
        goldHeader.text = "" + DataBase.dataText[526].text.GetText() + ":";
        weaponHeader.text = "" + DataBase.dataText[527].text.GetText() + ":";
		kickassHeader.text = "" + DataBase.dataText[528].text.GetText() + ":";
		eatHeader.text = "" + DataBase.dataText[529].text.GetText() + ":";
		recoveryHeader.text = "" + DataBase.dataText[530].text.GetText() + ":";
		chestHeader.text = "" + DataBase.dataText[531].text.GetText() + ":";

		chartype.text = ""+ DataBase.dataPlayer[Info.main.playerID].name.GetText() + " LV." + Info.main.pc.LV;
		difficulty.text = "" + DataBase.dataText[540].text.GetText();
		string hourstr = DataBase.dataText[770].text.GetText();
		string minutestr = DataBase.dataText[771].text.GetText();
		float seconds = Info.main.pc.totalTime;
		// Whole hours decide the format. 125 s gives 0 hours and shows 2 minutes; 3725 s gives 1
		// hour plus (62 % 60) = 2 minutes.
		if((int)seconds / 3600 == 0)
		{
			time.text = "" + ((int)(seconds / 60f) % 60).ToString("0") + minutestr;
		}
		else
		{
			time.text = "" + ((int)seconds / 3600).ToString("0") + hourstr +((int)(seconds / 60f) % 60).ToString("0") + minutestr;
		}

		// FillIn.f is zero-based, so it is shown plus one.
		floor.text = ""+ (FillIn.f + 1) + "F" + Info.main.ReplaceText(DataBase.dataText[532].text.GetText());
		death.text = "" + DataBase.GetDataText((int)Info.main.pc.deathType);
		exp.text = ""+ Info.main.pc.totalEXP;
		gold.text = ""+ Info.main.pc.totalCoin;
		kickass.text = ""+ Info.main.pc.totalKickass;
		eat.text = ""+ Info.main.pc.totalEat;
		recovery.text = ""+ Info.main.pc.totalRecovery;
		chest.text = ""+ Info.main.pc.totalChest;

		Debug.Log("残機 "+ Info.left );


		//最大数の物を出力するように

		float max = 0;
		int index = -1;
		foreach (var tally in Info.main.pc.okini)
		{
			if (max < tally.Value)
			{
				max = tally.Value;
				index = tally.Key;
			}
		}
		if (index != -1)
		{
            weapon.text = "" + DataBase.dataItem[index].name.GetText();

		}
		else
		{
			weapon.text = "---";
		}


		string result = string.Empty;
		string year = System.DateTime.Now.Year.ToString();
		string rawMonth = System.DateTime.Now.Month.ToString();				//月
		// Padding to two digits keeps the record's fields fixed-width, so month 3 becomes 03.
		string month = rawMonth.PadLeft(2, '0');
		string rawDay = System.DateTime.Now.Day.ToString();                 //日
		string day = rawDay.PadLeft(2, '0');
		string rawHour = System.DateTime.Now.Hour.ToString();				//時
		string hour = rawHour.PadLeft(2, '0');
		string rawMinutes = System.DateTime.Now.Minute.ToString();			//分
		string minutes = rawMinutes.PadLeft(2, '0');
		int LV = (int)Info.main.pc.LV;
		// The record reads year/month/day hour:minute, then a newline, LV.n and the floor, then @
		// and the death text.
		result = "" + year + "/" + month + "/" + day + " " + hour + ":" + minutes;
		result = result + "\n" + "LV." + LV +"  " + (FillIn.f+1)+"F"; // 追記例
		result = result + "@" + DataBase.GetDataText((int)Info.main.pc.deathType);          //空白を空けると自動でつなげてしまえ
		Info.main.history.Insert(0, "" + result);
		// Removes entries from the end down to index 3, so at most the three newest records,
		// including this one, remain.
		for (int i = Info.main.history.Count - 1; i > 2; i--)
		{
			Info.main.history.RemoveAt(i);
		}
		Info.main.SaveHistory();
	}
	// LateUpdate is called every frame, if the Behaviour is enabled
	private void LateUpdate ()
	{
	}
}
