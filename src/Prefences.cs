using UnityEngine;

public static class Prefences
{
	public static string TUT_OVER = "TUT_OVER";
	public static string ADS_FREQ = "ADS_FREQ";
	static string CURRENT_LEVEL = "CURRENT_LEVEL";
	static string BEST_SCORE = "BEST_SCORE";
	static string TOTAL_GEMS = "TOTAL_GEMS";
	static string LEVEL_SPEED = "LEVEL_SPEED";

	public static int GetCurrentLevel()
	{
		return PlayerPrefs.GetInt(CURRENT_LEVEL, 0);
	}

	public static void SetCurrentLevel(int level)
	{
		PlayerPrefs.SetInt(CURRENT_LEVEL, level);
	}

	public static int GetBestScore()
	{
		return PlayerPrefs.GetInt(BEST_SCORE, 0);
	}

	public static void SetBestScore(int score)
	{
		PlayerPrefs.SetInt(BEST_SCORE, score);
	}

	public static int GetTotalGems()
	{
		return PlayerPrefs.GetInt(TOTAL_GEMS, 0);
	}

	public static void SetTotalGems(int gems)
	{
		PlayerPrefs.SetInt(TOTAL_GEMS, gems);
	}

	public static float GetLevelSpeed()
	{
		return PlayerPrefs.GetFloat(LEVEL_SPEED, 10f);
	}
}
