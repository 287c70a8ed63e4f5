using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using CALMENO;

/// <summary>
/// Full-screen shutter of the defence scene. Fade closes it over fFadeOut after fDelay, runs the
/// command while it is fully closed, then opens it over fFadeIn. With zero timings the command runs
/// at once, inside the Fade call.
/// </summary>
public class Shutter : MonoBehaviour {

	public static Shutter single;

	public Image	imgShutter;

	void Awake() {
		single = this;
		imgShutter.gameObject.SetActive(false);
	}

	public void Fade(string strCmd, float fDelay, float fFadeIn, float fFadeOut) {
		StartCoroutine(CoFade(strCmd, fDelay, fFadeIn, fFadeOut));
	}

	IEnumerator CoFade(string strCmd, float fDelay, float fFadeIn, float fFadeOut) {
		// Scaled time, as the callers' own waits use, so the shutter is closed when they switch.
		if (fDelay > 0)
			yield return new WaitForSeconds(fDelay);

		imgShutter.gameObject.SetActive(true);
		float fTimer = 0f;
		while (fTimer < fFadeOut) {
			fTimer = Mathf.Min(fTimer + Time.deltaTime, fFadeOut);
			SetAlpha(fTimer / fFadeOut);
			yield return null;
		}
		SetAlpha(1f);

		switch (strCmd) {
			case "InitActionTree":
				pageDefence.obj.actionTreeCanvas.InitActionTree(true);
				pageDefence.obj.SettingUI(UIActionType.eActionCardTree);
				break;
		}

		fTimer = 0f;
		while (fTimer < fFadeIn) {
			fTimer = Mathf.Min(fTimer + Time.deltaTime, fFadeIn);
			SetAlpha(1f - fTimer / fFadeIn);
			yield return null;
		}
		imgShutter.gameObject.SetActive(false);
	}

	void SetAlpha(float fAlpha) {
		Color color = imgShutter.color;
		color.a = fAlpha;
		imgShutter.color = color;
	}
}
