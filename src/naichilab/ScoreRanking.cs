/*
 * Score ranking types: whether a score is a number or a time, which sort order ranks highest, and
 * a score's value with display and save text.
 */
namespace naichilab
{
	public enum ScoreType
	{
		Number,
		Time
	}

	public enum ScoreOrder
	{
		[UnityEngine.TooltipAttribute("昇順(数値が小さい方がハイスコア)")]
		OrderByAscending,
		[UnityEngine.TooltipAttribute("昇順(数値が小さい方がハイスコア)")]
		OrderByDescending//降順(数値が大きい方がハイスコア)
	}

	public interface IScore
	{
		string TextForDisplay { get; }
		string TextForSave { get; }
		double Value { get; }
	}
}
