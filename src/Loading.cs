/*
 * Cycles a text label through "Loading.", "Loading.." and "Loading..." while the object is active,
 * driven by a coroutine started on enable and stopped on disable.
 */
using System.Collections;

using UnityEngine.UI;
using UnityEngine;


public class Loading : MonoBehaviour
{
    private Coroutine crText;
    public Text textLoading;

    private IEnumerator ChangeText()
    {
        int nCount = 0;
        float fTime = 0;

        while (true)
        {
            // Adding unscaled time times 4 reaches 1 after 0.25 seconds of real time, so the text
            // steps four times a second even when timeScale is 0.
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 4, 1);

            if (fTime >= 1)
            {
                fTime = 0;

                string strPrint = "Loading";

                if (nCount == 0)
                {
                    strPrint += ".";
                }
                else if (nCount == 1)
                {
                    strPrint += "..";
                }
                else if (nCount == 2)
                {
                    strPrint += "...";
                }

                textLoading.text = strPrint;

                nCount++;

                if (nCount >= 3)
                {
                    nCount = 0;
                }
            }

            yield return null;
        }
    }

    void OnEnable()
    {
        if (crText != null)
            StopCoroutine(crText);

        // Restarting here resets the counter, so each enable begins again at one dot.
        crText = StartCoroutine(ChangeText());
    }

    void OnDisable()
    {
        if (crText != null)
            StopCoroutine(crText);
    }
}
