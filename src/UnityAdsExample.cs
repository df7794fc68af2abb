using UnityEngine.Advertisements;

public class UnityAdsExample
{
	public bool IsReady;
	public bool AdFinished;

	public void ReadyAd()
	{
		IsReady = Advertisement.IsReady("rewardedVideo");
	}

	public void ShowRewardedAd()
	{
		ShowOptions options = new ShowOptions();
		options.resultCallback = HandleShowResult;
		Advertisement.Show("rewardedVideo", options);
	}

	public void ShowAd()
	{
		if (Advertisement.IsReady("video"))
			Advertisement.Show("video");
	}

	void HandleShowResult(ShowResult result)
	{
		if (result == ShowResult.Finished)
			AdFinished = true;
	}
}
