using System.Collections;

/// <summary>
/// Orders score rows (Hashtables with a "score") highest first.
/// </summary>
public class ScoreComparerDesc : IComparer
{
	public int Compare(object x, object y)
	{
		int scoreX = int.Parse(((Hashtable) x)["score"].ToString());
		int scoreY = int.Parse(((Hashtable) y)["score"].ToString());
		return scoreY.CompareTo(scoreX);
	}
}
