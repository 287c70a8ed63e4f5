/*
 * A skill row with two toggles, change and remove, that are kept mutually exclusive. Their state
 * drives the checkbox sprites and a green or red background. Each toggle reports both flags,
 * negated, to pageDefence. Changing plays a flip of the name text. Partway through the flip it
 * swaps in the name prepared by SetChange.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CALMENO;

public class ScrollItemSkill : MonoBehaviour {

    public Text textName;
    public RectTransform rt;
    public Image imgBG;
    public Image imgCheckBox;
    public Image imgRemoveBox;

    [HideInInspector]
    public SkillKey eKey;
    [HideInInspector]
    public int nIdx;

    private bool bChangeClick = false;
    private bool bRemoveClick = false;

    /// <summary>
    /// The setter refreshes the checkbox sprite and background. Here change takes the color when
    /// both flags are set, while the isRemove setter gives remove priority.
    /// </summary>
    private bool isChange
    {
        get
        {
            return this.bChangeClick;
        }
        set
        {
            this.bChangeClick = value;
            this.imgCheckBox.sprite = this.bChangeClick ? ResourceMgr.GetEtcSprite("roundbox") : ResourceMgr.GetEtcSprite("roundbox_line");
            this.imgBG.color = this.isChange ? coChange : this.isRemove ? coRemove : new Color(0, 0, 0, 0);
        }
    }

    private bool isRemove
    {
        get
        {
            return this.bRemoveClick;
        }
        set
        {
            this.bRemoveClick = value;
            this.imgRemoveBox.sprite = this.bRemoveClick ? ResourceMgr.GetEtcSprite("roundbox") : ResourceMgr.GetEtcSprite("roundbox_line");
            this.imgBG.color = this.isRemove ? coRemove : this.isChange ? coChange : new Color(0, 0, 0, 0);
        }
    }

    private bool isLock = false;

    public void AllButtonOff()
    {
        this.imgCheckBox.gameObject.SetActive(false);
        this.imgRemoveBox.gameObject.SetActive(false);
    }

    public void InitItem(SkillKey _ekey, int _nIdx, bool isLock = false, bool bChange = false)
    {
        this.bRemoveClick = false;
        this.bChangeClick = bChange;
        // Assigning each property to itself runs its setter, so the sprites and background match
        // the backing fields set just above.
        this.isChange = this.isChange;
        this.isRemove = this.isRemove;

        this.isLock = isLock;
        this.eKey = _ekey;
        this.nIdx = _nIdx;
        this.strFixName = string.Empty;

        this.textName.text = BData.GetSkill(_ekey).strName + "(" + GC.GetSkillGrade(BData.GetSkill(_ekey).nGrade) + ")";
        // The tooltip key is "SkillKey" plus the enum name and a comma. ShowTooltip does nothing
        // while this is empty or the page is missing.
        this.strTooltip = "SkillKey" + this.eKey.ToString() + ",";

        this.imgCheckBox.gameObject.SetActive(!isLock);
        this.imgRemoveBox.gameObject.SetActive(!isLock);

        this.gameObject.SetActive(true);

        // Rows created already in change state report themselves to the page at once, passing each
        // flag negated.
        if (isChange)
        {
            pageDefence.obj.SelectChnageSkill(this, !bChangeClick);
            pageDefence.obj.SelectRemoveSkill(this, !bRemoveClick);
        }
    }

    public void OnChange()
    {
        if (isLock)
            return;

        // Toggles change and then clears remove, so at most one flag stays set. The later setter
        // call recomputes the background.
        this.isChange = !this.isChange;

        if (isRemove)
        {
            this.isRemove = false;
        }

        pageDefence.obj.SelectChnageSkill(this, !bChangeClick);
        pageDefence.obj.SelectRemoveSkill(this, !bRemoveClick);
    }

    public void OnRemove()
    {
        if (isLock)
            return;

        // The mirror of OnChange: toggles remove, then clears change.
        this.isRemove = !isRemove;
        if (isChange)
        {
            this.isChange = false;
        }

        pageDefence.obj.SelectChnageSkill(this, !bChangeClick);
        pageDefence.obj.SelectRemoveSkill(this, !bRemoveClick);
    }

    string strTooltip = string.Empty;
    public void ShowTooltip()
    {
        if (strTooltip.Length > 0 && pageDefence.obj != null)
        {
            GC.SetTooltip(strTooltip, this.rt, pageDefence.obj.rtTopBoard, false, null, 450f);
        }
    }

    /// <summary>
    /// Colors written as 0–255 components divided by 255.
    /// </summary>
    Color coChange = new Color(0f / 255f, 153f / 255f, 68f / 255f, 255f / 255f);    
    Color coRemove = new Color(240f / 255f, 32f / 255f, 48f / 255f, 255f / 255f);        

    string strFixName = string.Empty;
    public void SetChange(SkillKey _eKey)
    {
        strFixName = BData.GetSkill(_eKey).strName + "(" + GC.GetSkillGrade(BData.GetSkill(_eKey).nGrade) + ")";
    }

    Coroutine cr;
    /// <summary>
    /// Stops any running flip before starting a new one, so two flips never drive the text at the
    /// same time.
    /// </summary>
    public void Changing()
    {
        if (cr != null)
            StopCoroutine(cr);

        cr = StartCoroutine(ChangeSkillAni());
    }

    IEnumerator ChangeSkillAni()
    {
        float fTime = 0f;
        float fMaxRoX = 720.0f;
        float fRate = 0f;
        bool bChange = false;
        

        while (true)
        {
            // Uses unscaled time, so the flip runs about one second even when the time scale is
            // changed. The value is clamped to 1.
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1f);

            fRate = Easing.Quartic.Out(fTime);

            // Rotates the text about X by up to 720 degrees, two full turns, following the eased
            // rate.
            textName.rectTransform.localRotation = Quaternion.Euler(fMaxRoX * fRate, 0f, 0f);

            // The name is swapped once, when the eased rate first passes 0.5. If SetChange was
            // never called, the text becomes empty.
            if (fRate > 0.5 && bChange == false)
            {                
                textName.text = strFixName;
                bChange = true;
            }

            if (fRate == 1f)
            {
                break;
            }
            
            yield return null;
        }
    }
}
