/** CSVファイル読込ツール
 * **/


using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class CsvReader
{
	//
	//名前の短い奴は解析ツール
	//
	// handleCSV.csvToArrayList(sr.ReadToEnd())を簡略化した --> CsvToArrayListを使う
	public ArrayList CsvToArrayList(string csvText)
	{
		// Only CR and LF are trimmed from both ends, so a trailing newline adds no empty row;
		// empty input still yields one row with one empty cell.
		csvText = csvText.Trim(new char[] { '\r', '\n' });
		ArrayList csvArrayList = new ArrayList();
		ArrayList lineArray = new ArrayList();
		int csvTextLength = csvText.Length;
		int csvTextPosition = 0;
		int tokenEnd = 0;
		string token = string.Empty;
		while (true)
		{
			while (csvTextPosition < csvTextLength && (
			 csvText[csvTextPosition] == ' ' || csvText[csvTextPosition] == '\t'))
				csvTextPosition++;
			// A quoted field runs to the next quote that is not doubled. With no closing quote an
			// ArgumentException is thrown.
			if (csvTextPosition < csvTextLength && csvText[csvTextPosition] == '"')
			{
				tokenEnd = csvTextPosition;
				while (true)
				{
					tokenEnd = csvText.IndexOf('"', tokenEnd + 1);
					if (tokenEnd < 0)
						throw new System.ArgumentException("\"が不正");
					if (tokenEnd + 1 == csvTextLength || csvText[tokenEnd + 1] != '"')
						break;
					++tokenEnd;
				}
				token = csvText.Substring(csvTextPosition, tokenEnd - csvTextPosition + 1);
				// Drops the outer quotes and turns doubled quotes into one, so "a""b" becomes a"b;
				// any text after the closing quote up to the comma or newline is skipped.
				token = token.Substring(1, token.Length - 2).Replace("\"\"", "\"");
				++tokenEnd;
				while (tokenEnd < csvTextLength
				   && (csvText[tokenEnd] != ',' && csvText[tokenEnd] != '\n'))
					++tokenEnd;
			}
			else
			{
				tokenEnd = csvTextPosition;
				while (tokenEnd < csvTextLength
					  && (csvText[tokenEnd] != ',' && csvText[tokenEnd] != '\n'))
					++tokenEnd;
				token = csvText.Substring(csvTextPosition, tokenEnd - csvTextPosition);
				// An empty trim array trims trailing white-space, which also removes the CR left
				// by CRLF endings, since rows split only on LF.
				token = token.TrimEnd(new char[] { });
			}
			lineArray.Add(token);
			// A comma keeps the row open and a newline or the end of text closes it, so every row
			// has at least one cell.
			if (tokenEnd < csvTextLength && csvText[tokenEnd] != '\n')
			{
				csvTextPosition = tokenEnd + 1;
				continue;
			}
			lineArray.TrimToSize();
			csvArrayList.Add(lineArray);
			lineArray = new ArrayList(lineArray.Count);
			if (tokenEnd >= csvTextLength)
				break;
			csvTextPosition = tokenEnd + 1;
		}
		csvArrayList.TrimToSize();
		return csvArrayList;
	}

	//
	// GetComponentとLoadにあたる部分
	//
	public static void NewArray(TextAsset csvFile , ref ArrayList myArrayList )
	{
		CsvReader handleCSV = new CsvReader();
		StringReader sr = new StringReader(csvFile.text);
		myArrayList = new ArrayList(handleCSV.CsvToArrayList(sr.ReadToEnd()));

	}


	//
	//解析ツール　;で始まるコメントを削除する
	//

	public static void DeleteComment(ref ArrayList myArrayList)
	{
		// Indices are gathered first and removed from the highest down, so the lower indices stay
		// valid.
		var deleteList = new List<int>();

		for(int i = 0; i < myArrayList.Count; i++ ){
			var line = myArrayList[i] as ArrayList;
			
			if ((line[0] as string ).StartsWith(";")) {
				deleteList.Add(i);
			}
		}

		for(int j = deleteList.Count - 1; j>=0 ; j-- ){
			myArrayList.Remove( myArrayList[ deleteList[j] ] );
		}

	}

	//
	//解析ツール 何も無い行を削除する
	//

	public static void DeleteHeadNull(ref ArrayList myArrayList )
	{
		var deleteList = new List<int>();

		for(int i = 0; i < myArrayList.Count; i++ ){
			var line = myArrayList[i] as ArrayList;

			if (line [0] as string == string.Empty) {
				deleteList.Add (i);
			}
		}	

		for(int j = deleteList.Count - 1; j>=0 ; j-- ){
			myArrayList.Remove( myArrayList[ deleteList[j] ] );
		}
	}

	//整数にして返す　数値が無ければ0
	public static int Int(object cell)
	{
			// An empty cell gives 0; any other text must parse as an integer, or int.Parse throws.
			if (cell as string != string.Empty) {
				return int.Parse (cell as string);
			} else {
				return 0;
			}
	}

	//浮動小数点にして返す
	public static float Float( object cell)
	{
		//cellに数値が無ければ0
		if (cell as string != string.Empty) {
			// InvariantCulture reads a period as the decimal point whatever the system locale.
			return float.Parse(cell as string, System.Globalization.CultureInfo.InvariantCulture);
		} else {
			return 0;
		}
	}


	//ランダムフロアの最小値最大値に代入 変数名、配列の中身
	public static void IntSplit(ref int min, ref int max, object cell)
	{
		// 3-7 sets min 3 and max 7. Text without a dash leaves both unchanged, and -5 gives min 0
		// and max 5.
		string[] bounds= (cell as string).Split('-');
		if (bounds.Length > 1) {
			min = Int (bounds[0]);
			max = Int (bounds[1]);
		}
	}
}
