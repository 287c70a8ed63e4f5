/*
 * Shows a message box that fades out on its own, with an optional skill background and jitter.
 * InitAlert sets the text and sprite, may start a shake and restarts the fade, and Update jitters
 * the box around the position saved in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AlertBox : MonoBehaviour
{
    public Text txtAlertMsg;
    public Text txtAlertDesc;
    public CanvasGroup cg;
    
    private Color color;
    private Vector3 originPosition;
    private Quaternion originRotation;

    public Image backImage;
    public Sprite defaultSprite;
    public Sprite skillSprite;
    public bool isShaked;

    public float shake_decay = 0.01f;
    public float coef_shake_intensity = 1f;
    private float shake_intensity;

    void Awake()
    {
        originPosition = cg.transform.localPosition;
    }

    void Update()
    {
        // Intensity drops by shake_decay each frame, so with the defaults (1 and 0.01) the jitter
        // lasts 100 frames whatever the frame rate.
        if (shake_intensity > 0)
        {
            cg.transform.localPosition = originPosition + Random.insideUnitSphere * coef_shake_intensity;
            shake_intensity -= shake_decay;
        }
        else
        {
            cg.transform.localPosition = originPosition;
        }
    }

    /// <summary>
    /// 생성관련 초기화
    /// </summary>
    public void InitAlert(string Msg, string Desc, bool Shaking = false)
    {
        gameObject.SetActive(true);
        txtAlertMsg.text = Msg;
        // The box shakes only when both isShaked and the Shaking argument are true; the argument
        // alone still selects the skill sprite.
        if(isShaked && Shaking == true)
        {
            Shake();
        }
        if (txtAlertDesc != null)
            txtAlertDesc.text = Desc;
        if (Shaking == true)
        {
            backImage.sprite = skillSprite;
        }
        else
        {
            backImage.sprite = defaultSprite;
        }
        if (cr != null)
        {
            StopCoroutine(cr);
        }
        cr = StartCoroutine(FadeOut());
    }

    Coroutine cr;
    /// <summary>
    /// 암전시작
    /// </summary>
    IEnumerator FadeOut()
    {
        Color color = Color.white;
        float fAlhpa = 0f;
        cg.alpha = 1f;
        // The box stays fully visible for 1.5 seconds of scaled time, then fades over 0.25 seconds
        // of unscaled time and hides itself.
        yield return new WaitForSeconds(1.5f);

        while (true)
        {
            fAlhpa += Time.unscaledDeltaTime * 4f;
            cg.alpha = 1f - fAlhpa;
            if (cg.alpha <= 0f)
            {
                break;
            }
            yield return null;
        }
        gameObject.SetActive(false);
    }

    public void Shake()
    {
        shake_intensity = coef_shake_intensity;
    }
}
