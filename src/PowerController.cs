/*
 * Each time the object is enabled, it drains fillImage from full to empty over about four seconds
 * of scaled time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PowerController : MonoBehaviour
{
    public Image fillImage;
    private void OnEnable()
    {
        StartCoroutine(TimeCounter());
    }

     IEnumerator TimeCounter()
    {
        float time = 4;
        while (time >= 0) {
            time -= Time.deltaTime;
            // Gives 1 at the start and reaches 0 as time runs out.
            fillImage.fillAmount =  time / 4;
            yield return null;
        }
    }
}
