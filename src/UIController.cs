using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
	public delegate void NewLevel();
	public static event NewLevel InstantiateNewLevel;
	public static bool GAMEOVER;

	public Image LevelBar;
	int passedRings;

	private void OnEnable()
	{
		DetectRing.UpdateLevelBar += UpdateLevelBar;
	}

	private void OnDisable()
	{
		DetectRing.UpdateLevelBar -= UpdateLevelBar;
	}

	void UpdateLevelBar(float MaxFill)
	{
		// After a game over the level starts again, and so does its bar.
		if (GAMEOVER)
		{
			GAMEOVER = false;
			passedRings = 0;
			LevelBar.fillAmount = 0;
		}

		GameOverController.currentScore += 1;
		if (GameOverController.currentScore > Prefences.GetBestScore())
		{
			Prefences.SetBestScore(GameOverController.currentScore);
			LeaderBoard.Instance.ReportBestScore();
		}

		passedRings += 1;
		LevelBar.fillAmount = passedRings / MaxFill;
		if (passedRings >= MaxFill)
		{
			Prefences.SetCurrentLevel(Prefences.GetCurrentLevel() + 1);
			passedRings = 0;
			LevelBar.fillAmount = 0;
			if (InstantiateNewLevel != null)
				InstantiateNewLevel();
		}
	}
}
