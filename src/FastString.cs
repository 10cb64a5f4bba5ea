/*
 * A string built in place: Append and Replace change one StringBuilder and return this, so the
 * result can be assigned back, and ToString gives the text.
 */
using System.Text;

public class FastString
{
	private readonly StringBuilder builder;

	public FastString(int capacity)
	{
		builder = new StringBuilder(capacity);
	}

	public FastString Append(string value)
	{
		builder.Append(value);
		return this;
	}

	public FastString Replace(string oldValue, string newValue)
	{
		builder.Replace(oldValue, newValue);
		return this;
	}

	public override string ToString()
	{
		return builder.ToString();
	}
}
