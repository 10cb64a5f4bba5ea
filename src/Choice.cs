/*
 * Picks an index at random from an array of weights, each index winning with chance equal to its
 * weight over the total.
 */
using UnityEngine;

public class Choice
{
	public static int GetChoice(float[] target)
	{
		float totalAddWeight = 0;

		foreach (float weight in target)
			totalAddWeight += weight;

		float value = UnityEngine.Random.Range(0f, totalAddWeight);

		float weightSum = 0;
		int choiceIndex = 0;

		foreach (float weight in target)
		{
			weightSum += weight;
			if (value < weightSum)
				break;

			choiceIndex++;
		}

		return choiceIndex;
	}
}
