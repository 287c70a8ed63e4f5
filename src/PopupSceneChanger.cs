/*
 * Fades a full-screen image to the given color, loads a scene, fades the image away and then
 * destroys itself. DontDestroyOnLoad keeps the object alive across the load so the coroutine can
 * finish.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class PopupSceneChanger : UIPage {

	public Image	imgScreen;

	protected override void Awake() {
		base.Awake ();
		GameObject.DontDestroyOnLoad (this);
	}

	public void SetScreenChange(string strTargetScene, float fFadeOutTime, float fFadeInTime, Color colorFade) {
		imgScreen.color = colorFade;
		StartCoroutine (ChangeScene (strTargetScene, fFadeOutTime, fFadeInTime, colorFade));
	}

	IEnumerator ChangeScene(string strScene, float fFadeOutTime, float fFadeInTime, Color colorFade) {

		float	fTimer	= 0;
		float	fRate	= 0;
		colorFade.a = 0;
		// Raises this canvas above canvases with lower sorting orders for the whole transition.
		canvas.sortingOrder = 10001;
		while (fFadeOutTime > 0) {
			// Unscaled time keeps the fade running even when Time.timeScale is zero. Mathf.Min
			// clamps the last step onto the duration so the equality check ends the loop: 0.5 s
			// with 0.2 s frames gives alpha 0.4, 0.8, then 1. A duration of zero or less skips the
			// fade.
			fTimer = Mathf.Min (fTimer + Time.unscaledDeltaTime, fFadeOutTime);
			fRate = fTimer / fFadeOutTime;
			colorFade.a = fRate;
			imgScreen.color = colorFade;
			if (fTimer.Equals (fFadeOutTime)) {
				break;
			}
			yield return null;
		}

		yield return SceneManager.LoadSceneAsync(strScene);

		fTimer = 0;
		colorFade.a = 1;
		while (fFadeInTime > 0) {
			fTimer = Mathf.Min (fTimer + Time.unscaledDeltaTime, fFadeInTime);
			fRate = fTimer / fFadeInTime;
			colorFade.a = 1 - fRate;
			imgScreen.color = colorFade;
			if (fTimer.Equals (fFadeInTime)) {
				break;
			}
			yield return null;
		}
		Destroy (this.gameObject);
		yield break;
	}
}
