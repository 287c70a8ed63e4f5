/*
 * Runs a start screen: a coroutine fades the logo in, holds it for a second, fades the logo and
 * the white overlay out together, and then pulses the start text without end. LateUpdate assigns
 * sprites to the units in BData.dictUnit once, on its first call. Update changes to the title
 * scene on a mouse release, but only after the fades have finished and the sprites are assigned,
 * and only once; it then stops the pulse coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat;
using CodeStage.AntiCheat.Detectors;

public class pageStart : UIMgr
{
    public Text textStart;
    public Image imgLogo;
    public Image imgWhite;

    /// <summary>
    /// Set true when the fades end and the text starts pulsing; until then, taps are ignored.
    /// </summary>
    bool bLoaded = false;
    bool bSettingUnitSprite = false;

    public GameObject goTapTapWarn;

    Coroutine cr;
    /// <summary>
    /// Blocks a second scene change if the player taps again during the transition.
    /// </summary>
    bool bChange = false;

    protected override void Awake()
    {
        base.Awake();
        goTapTapWarn.SetActive(false);
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();

        SpeedHackDetector.Dispose();

        textStart.text = BData.GetStrings("UI0036");

        cr = StartCoroutine(Startblink());
        GPGSMgr.single.InitializeGPGS();
    }

    public void LateUpdate()
    {
        if (bSettingUnitSprite == false)
        {
            // A unit that is not a hero, a monster or eMawang keeps its sprite fields unchanged.
            foreach (KeyValuePair<short, CALMENO.UnitData> datas in BData.dictUnit)
            {
                if (datas.Value.isHero)
                {
                    datas.Value.imgIcon = ResourceMgr.GetHeroSprite(datas.Value.strIcon);
                    datas.Value.imgDie = ResourceMgr.GetHeroSprite(datas.Value.strSpriteDead);
                    datas.Value.imgPrisoner = ResourceMgr.GetHeroSprite(datas.Value.strPrisoner);
                    datas.Value.imgAtk = ResourceMgr.GetHeroSprite(datas.Value.strAtk);
                    datas.Value.imgIdle = ResourceMgr.GetHeroSprite(datas.Value.strSprite);
                }
                else if (datas.Value.isMonster)
                {
                    datas.Value.imgIcon = ResourceMgr.GetMonsterSprite(datas.Value.strIcon);
                    datas.Value.imgDie = ResourceMgr.GetMonsterSprite(datas.Value.strSpriteDead);
                    datas.Value.imgPrisoner = ResourceMgr.GetMonsterSprite(datas.Value.strPrisoner);
                    datas.Value.imgAtk = ResourceMgr.GetMonsterSprite(datas.Value.strAtk);
                    datas.Value.imgIdle = ResourceMgr.GetMonsterSprite(datas.Value.strSprite);
                }
                else if (datas.Value.eUnitType == CALMENO.UnitType.eMawang)
                {
                    datas.Value.imgIcon = ResourceMgr.GetMWSprite(datas.Value.strIcon);
                    datas.Value.imgDie = ResourceMgr.GetMWSprite(datas.Value.strSpriteDead);
                    datas.Value.imgPrisoner = ResourceMgr.GetMWSprite(datas.Value.strPrisoner);
                    datas.Value.imgAtk = ResourceMgr.GetMWSprite(datas.Value.strAtk);
                    datas.Value.imgIdle = ResourceMgr.GetMWSprite(datas.Value.strSprite);
                }
            }
            // Set only after the full loop, so the flag is never raised with some units left
            // unassigned.
            bSettingUnitSprite = true;
        }
    }

    IEnumerator Startblink()
    {
        float fTime = 0.0f;
        Color cl = Color.white;
        cl.a = 0.0f;
        while (true)
        {
            // Unscaled time keeps the fade running when Time.timeScale is 0, and the clamp makes
            // alpha land on exactly 1 so the loop exits.
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1.0f);
            cl.a = fTime;
            imgLogo.color = cl;
            if (fTime >= 1.0f)
                break;
            yield return null;
        }

        yield return new WaitForSeconds(1.0f);

        fTime = 0.0f;

        while (true)
        {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1.0f);
            cl.a = 1.0f - fTime;
            // Both images share one alpha, so they fade out in step.
            imgWhite.color = imgLogo.color = cl;
            if (fTime >= 1.0f)
                break;
            yield return null;
        }

        cl = Color.white;
        cl.a = 0.0f;
        // Hides the text until the pulse begins.
        textStart.color = cl;

        fTime = 0.0f;
        bLoaded = true;

        while (true)
        {
            fTime += Time.unscaledDeltaTime * 0.5f;
            // fTime gains 0.5 per second, so alpha goes from 0 to 1 and back to 0 every 2 seconds;
            // at 1 second, fTime is 0.5 and alpha is 1.
            cl.a = Mathf.Abs(Mathf.Sin(fTime * 3.1415927f));
            textStart.color = cl;
            yield return null;
        }
    }

    protected override void Update()
    {
        base.Update();

        if (Input.GetMouseButtonUp(0))
        {
            if (bLoaded && bChange == false && bSettingUnitSprite == true)
            {
                bChange = true;

                UIMgr.PlaySoundOneShot("Menu3D_pageStart");
                UIMgr.ChangeScene("1_Title", 1.0f, 1.0f, Color.gray);
                // Stops the endless pulse loop, which would otherwise keep setting the text color
                // during the fade-out.
                if (cr != null)
                    StopCoroutine(cr);
            }
        }
    }
}
