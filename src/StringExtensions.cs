/*
 * Cuts a string to at most a number of bytes in Shift_JIS, where a half-width character takes 1
 * byte and a full-width one 2, so a name of 16 bytes fits 16 letters or 8 kana. A character, or a
 * surrogate pair, is never split: "あいう".SafeSubstringInByte(5) gives "あい".
 */
using System.Text;

public static class StringExtensions
{
	private static readonly Encoding sjis = GetShiftJis();

	private static Encoding GetShiftJis()
	{
		Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
		return Encoding.GetEncoding("shift_jis");
	}

	public static string SafeSubstringInByte(this string s, int byteLength)
	{
		int bytes = 0;
		for (int i = 0; i < s.Length; )
		{
			int n = char.IsHighSurrogate(s[i]) && i + 1 < s.Length ? 2 : 1;
			bytes += sjis.GetByteCount(s.ToCharArray(i, n));
			if (bytes > byteLength)
			{
				return s.Substring(0, i);
			}
			i += n;
		}
		return s;
	}
}
