using UnityEngine;
using UnityEngine.Advertisements;

public class InterstitialAdScene : MonoBehaviour
{
	public void LoadInterstitial()
	{
		if (Advertisement.IsReady("interstitial"))
			Advertisement.Show("interstitial");
	}
}
