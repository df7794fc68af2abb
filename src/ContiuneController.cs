/*
 * When enabled, offers a five-second continue countdown and switches to the game-over dialog if no
 * ad is ready or time runs out. ContinueGame shows the rewarded ad and stops the countdown, while
 * Update waits for AdFinished to resume play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ContiuneController : MonoBehaviour
{
    public Image TimerImage;
    public GameObject GameOverDialog;
    public static bool GameOverStart = false;

    UnityAdsExample UAE = new UnityAdsExample();
    Coroutine Stop;

    private void OnEnable()
    {
        UAE.ReadyAd();
        if (!UAE.IsReady)
        {
            GameOverDialog.SetActive(true);
            gameObject.SetActive(false);
            return;
        }

        //Dialog screen counter
        Stop = StartCoroutine(TimerCounter());
        
    }

    private void Update()
    {
        if(UAE.AdFinished == true)
        {
            PlayerController.RUN = true;
            this.gameObject.SetActive(false);
            // Clearing the flag stops the next enable from resuming at once.
            UAE.AdFinished = false;
            // Run on PlayerController because this object was just deactivated.
            PlayerController.Instance.StartCoroutine(PlayerController.Instance.StartRestartCounter());
        }
    }

    IEnumerator TimerCounter()
    {
        float timer = 5.0f;
        while (timer >= 0f)
        {
            timer -= Time.deltaTime;
            // For example, 2.5 seconds left gives a fill of 0.5.
            TimerImage.fillAmount = timer / 5;
            yield return null;
        }
        GameOverDialog.SetActive(true);
        gameObject.SetActive(false);
    }

    public void ContinueGame()
    {
        UAE.ShowRewardedAd();

        //Stopping counter for image timer
        StopCoroutine(Stop);
    }
}
