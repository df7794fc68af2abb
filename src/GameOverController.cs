/*
 * Builds the game-over panel each time it is enabled: it fills its text fields from stored
 * preferences and from the static score and gem counts that gameplay code writes, spawns a replay
 * button, and may show an ad. Pressing replay hides the panel after a short delay and raises
 * PlayerController.Reset, which PlayerController's Update polls to rebuild the level. The home
 * button raises the same flag plus Home, so that rebuild skips the restart countdown. Disabling
 * the panel clears the static counters for the next round.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameOverController : MonoBehaviour
{

	/// <summary>
	/// Chooses which store page ShowMoreGames opens: 0 gives the first link, any other value the
	/// second.
	/// </summary>
	public static int LinkNumber;
	public static bool Isreplayclicked;



	/// <summary>
	/// Read and cleared by PlayerController while handling Reset; when set, the restart turns on
	/// the space effect instead of running the countdown.
	/// </summary>
	public static bool Home = false;

	string subject = "3D Helix Color Smash";
	string body = "https://play.google.com/store/apps/details?id=com.zaldezo.unlockhelix";

	/// <summary>
	/// Written during play (PlayerController sets currentGems on every diamond) and zeroed in
	/// OnDisable, so each game-over shows only the last round.
	/// </summary>
	public static int currentScore;
	public static int currentGems;

	public Text TotalGems;
	public Text LevelInfo;
	public Text CurrentScore;
	public Text BestScore;
	public Text CurrentGems;
	public GameObject ReplayPrefab;

	UnityAdsExample UAE = new UnityAdsExample();

	private void OnEnable()
	{
		Isreplayclicked = false;
		ContiuneController.GameOverStart = true;
		UIController.GAMEOVER = true;
		BestScore.text = Prefences.GetBestScore().ToString();
		TotalGems.text = Prefences.GetTotalGems().ToString();
		LevelInfo.text = "Level-" + Prefences.GetCurrentLevel().ToString();
		CurrentScore.text = currentScore.ToString();
		CurrentGems.text = currentGems.ToString();
		// A new replay button is created on every enable and placed under the panel's second
		// child; passing false to SetParent keeps the prefab's local layout rather than its world
		// position.
		GameObject ReplayBtn = Instantiate(ReplayPrefab);
		ReplayBtn.transform.SetParent(transform.GetChild(1), false);

		ReplayBtn.GetComponent<Button>().onClick.AddListener(() =>
		{
			Isreplayclicked = true;
			// Invoke finds ShowGameScreen by its name string, so renaming that method breaks this
			// call without a compile error.
			Invoke("ShowGameScreen", 0.45f);
		});
		ShowAds();
	}

	/// <summary>
	/// Runs only while the ADS_FREE preference is still "0"; Purchaser sets it to "1". The counter
	/// starts at 1: at 1 and 2 an interstitial loads and the counter goes up, and at 3 UAE shows
	/// its ad and the counter returns to 1.
	/// </summary>
	void ShowAds()
	{
		if (PlayerPrefs.GetString("ADS_FREE", "0") == "0")
		{
			if (PlayerPrefs.GetInt(Prefences.ADS_FREQ, 1) <= 2)
			{
				GetComponent<InterstitialAdScene>().LoadInterstitial();
				PlayerPrefs.SetInt(Prefences.ADS_FREQ, PlayerPrefs.GetInt(Prefences.ADS_FREQ) + 1);
			}
			else
			{
				UAE.ShowAd();
				PlayerPrefs.SetInt(Prefences.ADS_FREQ, 1);
			}
		}
	}

	void ShowGameScreen()
	{
		// Deactivating the panel runs OnDisable, which clears the round counters; the Reset flag
		// then makes PlayerController rebuild the level.
		gameObject.SetActive(false);
		PlayerController.Reset = true;
	}

	private void OnDisable()
	{
		ContiuneController.GameOverStart = false;
		currentScore = 0;
		currentGems = 0;
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void Rate(Button b)
	{
		b.transform.DOShakeScale(0.2f, 1f, 1, 90, true);
		Application.OpenURL(body);
	}

	/// <summary>
	/// Builds an Android ACTION_SEND intent carrying the subject and body as plain text and starts
	/// it from Unity's current activity through Java interop.
	/// </summary>
	public void Share(Button b)
	{
		b.transform.DOShakeScale(0.2f, 1f, 1, 90, true);
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);

		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

		currentActivity.Call("startActivity", intentObject);
	}

	public void Reward(Button b)
	{
		b.transform.DOShakeScale(0.2f, 1f, 1, 90, true);
	}

	public void HomeBtn()
	{
		Home = true;
		PlayerController.Reset = true;
	}

	public void ShowMoreGames()
	{
		if (LinkNumber == 0)
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.dorroro.riseupgame");
		}
		else
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.zaldezo.knockdown");
		}
	}
}
