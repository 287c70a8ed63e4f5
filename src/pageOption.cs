/*
 * Binds the option page's switches and sliders to the shared GC.option settings. Each public
 * toggled… handler, hooked up from the UI, flips or sets a value in GC.option. It then calls the
 * matching private method that redraws that switch. A switch is drawn by tinting its child On
 * image and sliding its child pointer. Awake loads the saved volumes and the localized labels,
 * then redraws every switch so the page opens matching the stored settings. The two sound switches
 * are derived from their volumes and the sliders feed back into them. OnClose saves the options,
 * hands one value to pageDefence and removes the page.
 */
using UnityEngine;
using UnityEngine.UI;

public class pageOption : UIPage
{
	public Toggle toggleDamage;
	public Toggle toggleMusicSound;
	public Toggle toggleEffectSound;
	public Toggle toggleGentleman;
	public Toggle toggleShowPowerDesc;
	public Toggle toggleShowBuff;
	public Toggle toggleShowEffect;
	public Toggle toggleAutoGold;
	public Toggle toggleAutoSoul;

	public Slider sliderMusic;
	public Slider sliderEffect;

	public Text textPower;
	public Text textDamage;
	public Text textBGM;
	public Text textFX;
	public Text textGentleman;
	public Text textBuff;
	public Text textEffect;
	public Text textAutoGold;
	public Text textAutoSoul;
	public Text textTitle;

	public RectTransform rtTitle;
	public RectTransform rtRetire;

	/// <summary>
	/// This tutorial panel is hidden in Awake and shown or hidden by ShowTutorial and
	/// CloseTutorial.
	/// </summary>
	public GameObject goTutorial;
	public Text textTutoTitle;
	public Text textTutoText;


	protected override void Awake()
	{
		base.Awake();

		// The sliders start at the saved volumes from GC.option.
		sliderMusic.value = GC.option.fBgmVolume;
		sliderEffect.value = GC.option.fEffectVolume;

		textBGM.text = BData.GetStrings("UI0137");
		textFX.text = BData.GetStrings("UI0138");
		textGentleman.text = BData.GetStrings("UI0287");
		textDamage.text = BData.GetStrings("UI0295");
		textPower.text = BData.GetStrings("UI0302");
		textBuff.text = BData.GetStrings("UI0315");
		textEffect.text = BData.GetStrings("UI0339");
		textTitle.text = BData.GetStrings("UI0353");
		// The tutorial title reuses the page title key UI0353.
		textTutoTitle.text = BData.GetStrings("UI0353");
		textTutoText.text = BData.GetStrings("UI0354");
		textAutoGold.text = BData.GetStrings("ui_auto_get_gold");
		textAutoSoul.text = BData.GetStrings("ui_auto_get_soul");

		goTutorial.SetActive(false);

		// Each redraw method reads its current GC.option value, so no switch is left in its prefab
		// default.
		toggleMusicStateChange();
		toggleEffectStateChange();
		toggleGentlemanChange();
		toggleShowDamageText();
		toggleShowPowerText();
		toggleShowBuffText();
		toggleShowEffectText();
		toggleAutoGoldText();
		toggleAutoSoulText();
	}

	public void CloseTutorial()
	{
		goTutorial.SetActive(false);
	}

	public void ShowTutorial()
	{
		goTutorial.SetActive(true);
	}

	/// <summary>
	/// When off, the On image is drawn black and the pointer sits at x = -50. When on, the image is
	/// tinted RGB 87, 64, 186 out of 255 (about 0.34, 0.25, 0.73) and the pointer sits at x = 0.
	/// The other redraw methods follow the same pattern.
	/// </summary>
	void toggleAutoGoldText()
	{
		if (!GC.option.bAutoGold)
		{
			// The switch must have direct children named On and pointer, because Transform.Find
			// looks them up by name.
			toggleAutoGold.transform.Find("On").GetComponent<Image>().color = new Color(0, 0, 0);
			toggleAutoGold.transform.Find("pointer").transform.localPosition = new Vector3(-50, 0, 0);
			return;
		}

		toggleAutoGold.transform.Find("On").GetComponent<Image>().color = new Color(87.0f / 255.0f, 64.0f / 255.0f, 186.0f / 255.0f);
		toggleAutoGold.transform.Find("pointer").transform.localPosition = new Vector3(0, 0, 0);
	}

	void toggleAutoSoulText()
	{
		if (!GC.option.bAutoSoul)
		{
			toggleAutoSoul.transform.Find("On").GetComponent<Image>().color = new Color(0, 0, 0);
			toggleAutoSoul.transform.Find("pointer").transform.localPosition = new Vector3(-50, 0, 0);
			return;
		}

		toggleAutoSoul.transform.Find("On").GetComponent<Image>().color = new Color(87.0f / 255.0f, 64.0f / 255.0f, 186.0f / 255.0f);
		toggleAutoSoul.transform.Find("pointer").transform.localPosition = new Vector3(0, 0, 0);
	}

	void toggleShowBuffText()
	{
		if (!GC.option.bShowBuffText)
		{
			toggleShowBuff.transform.Find("On").GetComponent<Image>().color = new Color(0, 0, 0);
			toggleShowBuff.transform.Find("pointer").transform.localPosition = new Vector3(-50, 0, 0);
			return;
		}

		toggleShowBuff.transform.Find("On").GetComponent<Image>().color = new Color(87.0f / 255.0f, 64.0f / 255.0f, 186.0f / 255.0f);
		toggleShowBuff.transform.Find("pointer").transform.localPosition = new Vector3(0, 0, 0);
	}

	void toggleShowEffectText()
	{
		if (!GC.option.bShowEffect)
		{
			toggleShowEffect.transform.Find("On").GetComponent<Image>().color = new Color(0, 0, 0);
			toggleShowEffect.transform.Find("pointer").transform.localPosition = new Vector3(-50, 0, 0);
			return;
		}

		toggleShowEffect.transform.Find("On").GetComponent<Image>().color = new Color(87.0f / 255.0f, 64.0f / 255.0f, 186.0f / 255.0f);
		toggleShowEffect.transform.Find("pointer").transform.localPosition = new Vector3(0, 0, 0);
	}

	void toggleShowPowerText()
	{
		if (!GC.option.bShowPowerDesc)
		{
			toggleShowPowerDesc.transform.Find("On").GetComponent<Image>().color = new Color(0, 0, 0);
			toggleShowPowerDesc.transform.Find("pointer").transform.localPosition = new Vector3(-50, 0, 0);
			return;
		}

		toggleShowPowerDesc.transform.Find("On").GetComponent<Image>().color = new Color(87.0f / 255.0f, 64.0f / 255.0f, 186.0f / 255.0f);
		toggleShowPowerDesc.transform.Find("pointer").transform.localPosition = new Vector3(0, 0, 0);
	}

	void toggleShowDamageText()
	{
		if (!GC.option.bShowDmageText)
		{
			toggleDamage.transform.Find("On").GetComponent<Image>().color = new Color(0, 0, 0);
			toggleDamage.transform.Find("pointer").transform.localPosition = new Vector3(-50, 0, 0);
			return;
		}

		toggleDamage.transform.Find("On").GetComponent<Image>().color = new Color(87.0f / 255.0f, 64.0f / 255.0f, 186.0f / 255.0f);
		toggleDamage.transform.Find("pointer").transform.localPosition = new Vector3(0, 0, 0);
	}

	void toggleMusicStateChange()
	{
		// Music counts as off only at exactly zero volume; any slider value above zero shows on.
		// Setting isOn here keeps the Toggle in step with the slider.
		if (GC.option.fBgmVolume == 0.0f)
		{
			toggleMusicSound.transform.Find("On").GetComponent<Image>().color = new Color(0, 0, 0);
			toggleMusicSound.transform.Find("pointer").transform.localPosition = new Vector3(-50, 0, 0);

			toggleMusicSound.isOn = false;
		}
		else
		{
			toggleMusicSound.transform.Find("On").GetComponent<Image>().color = new Color(87.0f / 255.0f, 64.0f / 255.0f, 186.0f / 255.0f);
			toggleMusicSound.transform.Find("pointer").transform.localPosition = new Vector3(0, 0, 0);

			toggleMusicSound.isOn = true;
		}
	}

	void toggleEffectStateChange()
	{
		// Uses the same zero test as music, applied to the effect volume.
		if (GC.option.fEffectVolume == 0.0f)
		{
			toggleEffectSound.transform.Find("On").GetComponent<Image>().color = new Color(0, 0, 0);
			toggleEffectSound.transform.Find("pointer").transform.localPosition = new Vector3(-50, 0, 0);

			toggleEffectSound.isOn = false;
		}
		else
		{
			toggleEffectSound.transform.Find("On").GetComponent<Image>().color = new Color(87.0f / 255.0f, 64.0f / 255.0f, 186.0f / 255.0f);
			toggleEffectSound.transform.Find("pointer").transform.localPosition = new Vector3(0, 0, 0);

			toggleEffectSound.isOn = true;
		}
	}

	void toggleGentlemanChange()
	{
		if (!GC.option.bGentleman)
		{
			toggleGentleman.transform.Find("On").GetComponent<Image>().color = new Color(0, 0, 0);
			toggleGentleman.transform.Find("pointer").transform.localPosition = new Vector3(-50, 0, 0);
			return;
		}

		toggleGentleman.transform.Find("On").GetComponent<Image>().color = new Color(87.0f / 255.0f, 64.0f / 255.0f, 186.0f / 255.0f);
		toggleGentleman.transform.Find("pointer").transform.localPosition = new Vector3(0, 0, 0);
	}

	public void toggledAutoGold()
	{
		// The flag is flipped rather than read from the Toggle, so the stored value decides the
		// new state.
		GC.option.bAutoGold = !GC.option.bAutoGold;
		toggleAutoGoldText();
	}

	public void toggledAutoSoul()
	{
		GC.option.bAutoSoul = !GC.option.bAutoSoul;
		toggleAutoSoulText();
	}

	public void toggledShowEffectDesc()
	{
		GC.option.bShowEffect = !GC.option.bShowEffect;
		toggleShowEffectText();
	}

	public void toggledShowBuffDesc()
	{
		// Does the same flip as toggledAutoGold, written as if/else.
		if (GC.option.bShowBuffText)
		{
			GC.option.bShowBuffText = false;
		}
		else
		{
			GC.option.bShowBuffText = true;
		}
		toggleShowBuffText();
	}

	public void toggledShowPowerDesc()
	{
		if (GC.option.bShowPowerDesc)
		{
			GC.option.bShowPowerDesc = false;
		}
		else
		{
			GC.option.bShowPowerDesc = true;
		}
		toggleShowPowerText();
	}

	public void toggledShowDamageMode()
	{
		if (GC.option.bShowDmageText)
		{
			GC.option.bShowDmageText = false;
		}
		else
		{
			GC.option.bShowDmageText = true;
		}
		toggleShowDamageText();
	}

	public void toggledMusicSound()
	{
		// Turning music on restores full volume 1.0 only if it was at zero; a level such as 0.4 is
		// kept. Turning it off sets 0.
		if (toggleMusicSound.isOn && GC.option.fBgmVolume == 0.0f)
		{
			GC.option.fBgmVolume = 1.0f;
		}
		else if(!toggleMusicSound.isOn)
		{
			GC.option.fBgmVolume = 0.0f;
		}
		// The slider and switch are brought in line with the new volume before UIMgr applies it.
		sliderMusic.value = GC.option.fBgmVolume;
		toggleMusicStateChange();
		UIMgr.ChangeVolume();
	}

	public void toggledEffectSound()
	{
		// Follows the same on/off rule as music, applied to the effect volume.
		if (toggleEffectSound.isOn && GC.option.fEffectVolume == 0.0f)
		{
			GC.option.fEffectVolume = 1.0f;
		}
		else if(!toggleEffectSound.isOn)
		{
			GC.option.fEffectVolume = 0.0f;
		}
		sliderEffect.value = GC.option.fEffectVolume;
		toggleEffectStateChange();
	}

	public void toggledGentlemanMode()
	{
		if (GC.option.bGentleman)
		{
			GC.option.bGentleman = false;
		}
		else
		{
			GC.option.bGentleman = true;
		}
		toggleGentlemanChange();
	}

	public void ChangeBgmSoundVolume()
	{
		// A slider drag sets the volume directly. pageDefence, when open, then refreshes its
		// option values and the switch is redrawn; for example, dragging to 0 turns the music
		// switch off.
		GC.option.fBgmVolume = sliderMusic.value;
		UIMgr.ChangeVolume();
		if (pageDefence.obj != null)
		{
			pageDefence.obj.SetOptionValue();
		}

		toggleMusicStateChange();
	}

	public void ChangeEffectSoundVolume()
	{
		GC.option.fEffectVolume =sliderEffect.value ;

		if (pageDefence.obj != null)
		{
			pageDefence.obj.SetOptionValue();
		}
		toggleEffectStateChange();
	}

	protected override void Update()
	{
		base.Update();
		// Escape closes the page only while UIMgr reports this page as focused.
		if (Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this)
		{
			OnClose();
		}
	}

	public void OnClose()
	{
		UIMgr.PlaySoundOneShot("Pickup&Clicks114_btClick");

		// Options are saved here, so closing by button or by Escape both keep the changes.
		SaveManager.OptionDataSave();

		if (pageDefence.obj != null)
		{
			// An open pageDefence receives the current isAutoMWAtk value as bMWAutoAtk before the
			// page is removed.
			pageDefence.obj.bMWAutoAtk = GC.option.isAutoMWAtk;
		}
		UIMgr.RemoveTop();
	}
}
