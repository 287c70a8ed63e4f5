/*
 * Keeps a static stack of popup UIPage canvases above one root UIMgr. Register pushes a page,
 * gives it a sorting order above earlier pages, copies the root canvas camera and sorting layer,
 * and turns off input on the pages beneath it. RemovePopup and RemoveTop pop a page, destroy it,
 * move focus to the new top or back to the root, and leave input enabled only there. AddPage
 * instantiates a prefab and registers it, and the message and scene-change helpers build on it.
 * The same root owns two static audio sources, so Awake must run before any static audio or popup
 * call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(AudioSource))]
public class UIMgr : UIPage 
{
	protected override void Awake()
	{
		base.Awake();

		// The first source is used for looping music, the second for one-shot effects.
		musicAudioSource = gameObject.AddComponent<AudioSource>();
		fxAudioSource    = gameObject.AddComponent<AudioSource>();

		single  = this;
		focused = this;
		registered = true;
		// listPage is static and outlives the scene, so it is emptied whenever a new root wakes
		// up.
		listPage.Clear();

		if (!loadPackage) 
		{
			loadPackage    = true;
		}
	}

	protected override void Start()
	{
		base.Start();

		// Screen.dpi / 2.54 gives pixels per centimetre, and times 0.5 gives half a centimetre.
		// For example, 326 dpi gives 64 px. If Screen.dpi reports 0, the threshold becomes 0.
		UnityEngine.EventSystems.EventSystem.current.pixelDragThreshold = (int)(Screen.dpi*0.5f/2.54f);
		Screen.sleepTimeout               = SleepTimeout.NeverSleep;
	}

	public virtual void Resume()
	{
	}


	public static void Register(UIPage page, int nSortingOrder = -1)
	{
		page.registered = true;

		int nLen = listPage.Count;
		// Walks from the top page down to index -1, which stands for the root. It turns off
		// raycasters and disables pages until it meets one that is already disabled. The root's
		// raycaster is turned off, but the root itself is never disabled.
		for (int i = nLen - 1; i >= -1; i--)
		{
			UIPage p = (i < 0) ? single : listPage[i];
			if (!p.enabled)
				break;
			GraphicRaycaster gr = p.GetComponent<GraphicRaycaster>();
			gr.enabled = false;

			if (i > -1)
				p.enabled = false;
		}

		focused = page;
		focused.GetComponent<Canvas>().worldCamera   = single.GetComponent<Canvas>().worldCamera;
		focused.GetComponent<Canvas>().sortingLayerID = single.GetComponent<Canvas>().sortingLayerID;
		// The default order is 10000 + Count*10 + 10, so the first popup gets 10010 and the second
		// 10020, each drawn above the one before.
		if (nSortingOrder == -1)
			focused.GetComponent<Canvas>().sortingOrder = 10000+listPage.Count*10 + 10;
		else
			focused.GetComponent<Canvas>().sortingOrder = nSortingOrder;

		focused.GetComponent<CanvasScaler>().matchWidthOrHeight = 0.5f;
		listPage.Add(page);
	}


	/// <summary>지정한 팝업을 지운다.</summary>
	public static void RemovePopup(UIPage page)
	{
		if (page == null)
			return;

		listPage.Remove(page);
		GameObject.Destroy(page.gameObject);

		var nCount = listPage.Count;
		if (nCount > 0)
			focused = listPage[nCount-1];
		else
			focused = single;

		int nLen = listPage.Count;
		// Walks down from the new top: only the focused page keeps its raycaster. Disabled pages
		// are re-enabled until an enabled one is met, and since Register never disables the root,
		// the loop stops there at the latest.
		for (int i = nLen - 1; i > -2; i--)
		{
			UIPage p = (i < 0) ? single : listPage[i];
			GraphicRaycaster gr = p.GetComponent<GraphicRaycaster>();
			gr.enabled = (p == focused);
			if (p.enabled)
				break;

			if (i > -1)
				p.enabled = true;
		}
		focused.Focused();
	}

	/// <summary>현재 가장 위에 띄워져있는 UI를 지운다.</summary>
	public static void RemoveTop()
	{
		UIPage pop = null;
		pop = focused; 

		// The root is never removed, so with no popup open nothing happens.
		if (pop == null || pop == single)
		{
			return;
		}
		

		listPage.Remove(pop);
		GameObject.Destroy(pop.gameObject);

		var nCount = listPage.Count;
		if (nCount > 0)
			focused = listPage[nCount-1];
		else
			focused = single;

		int nLen = listPage.Count;
		for (int i = nLen - 1; i > -2; i--)
		{
			UIPage p = (i < 0) ? single : listPage[i];
			GraphicRaycaster gr = p.GetComponent<GraphicRaycaster>();
			gr.enabled = (p == focused);
			if (p.enabled)
				break;

			if (i > -1)
				p.enabled = true;
		}
		focused.Focused();
	}


	public static UIPage AddPage(string strName)
	{
		// Returns null when the prefab has no UIPage component; otherwise the page is registered
		// with the default sorting order.
		GameObject obj = (GameObject)GameObject.Instantiate(ResourceMgr.GetEtcPrefab(strName));
		UIPage pop = obj.GetComponent<UIPage>();
		if (pop == null)
		{
			return null;
		}

		Register(pop); // UIMgr, internal
		return pop;
	}
	
	public static void PlaySoundOneShot(string strName)
	{
		// When the effect source is idle, all stored times are forgotten, so later plays are not
		// held back by old entries.
		if (!fxAudioSource.isPlaying)
		{
			dictPlayEffectList.Clear();
		}

		AudioClip clip = ResourceMgr.GetAudio(strName);
		if (clip == null)
		{
			return;
		}

		// The same effect name is skipped if it played within the last 0.15 s. A sound played at
		// 10.00 s blocks a request at 10.10 s, since 10.15 > 10.10, but allows one at 10.20 s. A
		// new name goes straight to playing.
		if (!dictPlayEffectList.ContainsKey(strName))
		{
			dictPlayEffectList.Add(strName, 0);
		}
		else if (dictPlayEffectList[strName] + 0.15f > Time.timeSinceLevelLoad)
		{
			return;
		}

		dictPlayEffectList[strName] = Time.timeSinceLevelLoad;
		fxAudioSource.PlayOneShot(clip, GC.option.fEffectVolume);
	}


	public static void PlayMusic(string strName)
	{
		musicAudioSource.loop = true;

		// If the clip is not found, the current music keeps playing unchanged.
		AudioClip clip = ResourceMgr.GetAudio(strName);
		if (clip == null)
		{
			return;
		}

		musicAudioSource.clip  = clip;
		// The bgm volume from the options is applied before playback starts.
		UIMgr.ChangeVolume();
		musicAudioSource.Play();
	}

	public static void ChangeVolume()
	{
		musicAudioSource.volume = GC.option.fBgmVolume;
	}

	public static void StopMusic()
	{
		musicAudioSource.Stop();
	}

	public static void SetMsg(string strMsg, bool bConfirm = true, bool bClose = false, string strCmd = "")
	{
		PopupMsg popup = (PopupMsg)AddPage("PopupMsg");
		popup.SetMsg(strMsg, bConfirm, bClose, strCmd);
	}

	public static void SetYesOrNo(string cmd, string strMsg, bool canClose = false)
	{
		PopupMsg popup = AddPage("PopupMsg") as PopupMsg;
		popup.SetYesNo(cmd, strMsg, canClose);
	}



	public static PopupMsg GetMsg()
	{
		return (PopupMsg)AddPage("PopupMsg");
	}



	public static void ChangeScene(string strScene, float fFadeOut, float fFadeIn, Color colorFade)
	{
		PopupSceneChanger popup = (PopupSceneChanger)AddPage("PopupSceneChanger");
		popup.SetScreenChange(strScene, fFadeOut, fFadeIn, colorFade);
	}

    /// <summary>
    /// This coroutine must be started by a MonoBehaviour through StartCoroutine; it waits fWait
    /// seconds, then opens the scene-change popup.
    /// </summary>
    public static System.Collections.IEnumerator WaitAndChangeScene(float fWait, string strScene, float fFadeOut, float fFadeIn, Color colorFade)
    {
        yield return new WaitForSeconds(fWait);
        ChangeScene(strScene, fFadeOut, fFadeIn, colorFade);
    }

    public static System.Collections.IEnumerator WaitAndPlayMusic(float fWait, string strName)
    {
        yield return new WaitForSeconds(fWait);
        UIMgr.PlayMusic(strName);
    }


	public static UIMgr single=null;
	public static List<UIPage> listPage = new List<UIPage>();

	public Camera _uiCamera;
	public static Camera uiCamera;

	private static bool loadPackage=false;

	public static AudioSource musicAudioSource;
	public static AudioSource fxAudioSource;

	public static UIPage focused;

	/// <summary>
	/// Maps each effect name to the time it last played, in seconds since level load.
	/// </summary>
	public static Dictionary<string, float> dictPlayEffectList = new Dictionary<string, float>();
}
