using System.IO;
using UnityEngine;

public class NKTextMan
{

	/* テキスト保存メソッド
	 * path : データを保存するパス
	 * text : 保存するテキスト
	 * 戻り値 : 保存成功か否か
	 */
	public bool saveText(string path,string text)
	{

		try {
			using (StreamWriter writer =
				new StreamWriter(Application.dataPath + path,false)) {
				writer.Write(text);
				writer.Flush();
				writer.Close();
			}
		} catch(System.Exception e) {
			Debug.Log(e.Message);
			return false;
		}

		return true;

	}//saveText


	/* テキストを読み取るメソッド
	* path : データを読み取るためのパス
	* 戻り値 : 読み取ったテキスト
	*/
	public string readText(string path)
	{

		//初期化
		string text = string.Empty;

		try {
			using (StreamReader reader = new StreamReader(Application.dataPath + path)) {
				text = reader.ReadToEnd();
				reader.Close();
			}
		} catch(System.Exception e) {
			Debug.Log(e.Message);
		}

		return text;
	}//readText    


}//NKTextMan
