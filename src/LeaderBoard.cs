using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

public class LeaderBoard : MonoBehaviour
{
	public static LeaderBoard Instance;

	private void Awake()
	{
		Instance = this;
	}
	private void Start()
	{
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();

		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.Activate();
		PlayGamesPlatform.Instance.Authenticate(SignInCallback, true);
	}

	public void SignInCallback(bool success)
	{
		if (success)
			Debug.Log("(Lollygagger) Signed in!");
		else
			return;
	}

	//Report Score:
	public void ReportBestScore()
	{
#if UNITY_ANDROID
		if (PlayGamesPlatform.Instance.localUser.authenticated)
		{
			PlayGamesPlatform.Instance.ReportScore(Prefences.GetBestScore(), "YOUR_LEADERBOARD_ID",
				(bool success) => {
					Debug.Log("(Lollygagger) Leaderboard update success: " + success);
				});
		}
#endif
	}

	//Show Achievements
	public void ShowAchievements()
	{
		Social.ShowAchievementsUI();
	}

	//Show Leaderboard
	public void ShowLeaderboard()
	{
		Social.ShowLeaderboardUI();
	}

	//Achievements List
	public void ReportAchievement(int id)
	{
#if UNITY_ANDROID
		if (PlayGamesPlatform.Instance.localUser.authenticated)
		{
			switch (id)
			{
				case 1:
					PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_1", 100.0f, (bool success) => {
						Debug.Log("(Lollygagger) Welcome Unlock: " + success);
					});
					break;
				case 2:
					PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_2", 100.0f, (bool success) => {
						Debug.Log("(Lollygagger) Sharpshooter Increment: " + success);
					});
					break;
				case 3:
					PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_3", 100.0f, (bool success) => {
						Debug.Log("(Lollygagger) Sharpshooter Increment: " + success);
					});
					break;
				case 4:
					PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_4", 100.0f, (bool success) => {
						Debug.Log("(Lollygagger) Sharpshooter Increment: " + success);
					});
					break;
				case 5:
					PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_5", 100.0f, (bool success) => {
						Debug.Log("(Lollygagger) Sharpshooter Increment: " + success);
					});
					break;
				case 6:
					PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_6", 100.0f, (bool success) => {
						Debug.Log("(Lollygagger) Sharpshooter Increment: " + success);
					});
					break;
				case 7:
					PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_7", 100.0f, (bool success) => {
						Debug.Log("(Lollygagger) Sharpshooter Increment: " + success);
					});
					break;
			}
		}
#endif
	}
}
