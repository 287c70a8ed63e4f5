/*
 * Draws one selectable card in a scrolling list and sends its clicks to the defence page. Every
 * Init method first calls ResetCard to hide optional widgets and restore size, frame and labels.
 * It then fills the name, type, description, icon and stars for one kind of item and stores that
 * item's key or record in fields. OnClick branches on eCardCmd: it shows a tooltip, toggles the
 * isClick selection and tells pageDefence.obj what was picked or dropped, or fills the two compose
 * slots. Coroutines play the acquire, disappear and action-select animations.
 */
using CALMENO;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Start fills the listText inherited from FontMgr and then calls the inherited FontConvert.
/// </summary>
public class ScrollItemCard : FontMgr
{
    public Button btnCard;
    public RectTransform rtTransform;
    public Image imgCardFrame;
    public RectTransform rtThumb;
    public Image imgMonBatchState;
    public Image imgDescBg;
    public Text txtName;
    public Text txtDesc;
    public Text textType;
    public Text textMonDescL;
    public Text textMonDescR;
    public RectTransform rtRoomBG;
    public Image imgRoom;
    public RectTransform rtEggBG;
    public Image imgMon;
    public Image imgRelic;
    public Image imgEquipment;
    public Image imgMonEquipment;
    public Image imgCompose;
    public Image imgBattleReward;
    public Image imgMonCompose;
    public Image imgRebirthStoreIcon;
    /// <summary>
    /// RefreshGradeStar indexes this list from zero: grade g lights entries 0 through g, so grade 4
    /// needs five entries, and indexes past Count are skipped.
    /// </summary>
    public List<Image> listGradeStar;
    public Image imgMental;
    public Text textMental;
    /// <summary>
    /// Shown on its own for grade 5, in place of the listGradeStar row.
    /// </summary>
    public Image sixGradeStar;

    [HideInInspector]
    public Button btnMonEquipment;

    [Header("NewStatUI")]
    public GameObject goNewStat;
    public Text textNewHP;
    public Text textNewAtk;
    public Text textNewDef;
    public Text textNewSkillName;
    public Text textNewSkillDesc;

    [HideInInspector]
    public CardCmd eCardCmd;

    private BookKey eBookKey;
    private SkillKey eSkillkeyCard;

    [HideInInspector]
    public string strTooltip = string.Empty;

    [HideInInspector]
    public string strEquipTooltip = string.Empty;
    
    [HideInInspector]
    public ObscuredInt nPrice = 0;

    ItemType eBattleRewardType;
    object objBattleRewardVal;
    int nSeedFac;

    ValueKey eUnlockEquipment;

    /// <summary>
    /// eEquipment and eRareEquipment clicks pass this record to SetSelectItem.
    /// </summary>
    PlayerEquipmentData dataPlayerEquipment;
    PlayerEquipmentData dataPlayerEquipmentAfter;

    LevelUpKey eLevelUpKey;

    ItemType eStoreItemType;
    object objStoreItem;

    [HideInInspector]
    public PlayerAreaData dataPlayerArea;

    /// <summary>
    /// This and the unit fields below are cached by RefreshMonDesc from dataPlayerMonster. When
    /// dataPlayerMonster is null, RefreshMonDesc draws from whatever was cached last.
    /// </summary>
    long uUnitID;

    short sUnitID;
    int nUnitLv;
    bool bUnitUpgrade;
    List<SkillKey> listUnitSkill;
    List<PlayerEquipmentData> listUnitEquipment;
    UnitSkinKey eUnitSkin = UnitSkinKey.eNone;

    [HideInInspector]
    public PlayerMonsterData dataPlayerMonster;

    byte byUnitGrade;
    /// <summary>
    /// True when the unit's data has UnitType.eMawang. It selects the distinct frame colour, the
    /// type label and the skin sprite. ResetCard clears it, and so does the start of
    /// RefreshMonDesc.
    /// </summary>
    bool isMW;

    [HideInInspector]
    public RelicKey eRelicKey;

    /// <summary>
    /// eEgg clicks send this id to SetSelectItem.
    /// </summary>
    short sEggID;

    [HideInInspector]
    public int actionCardLoc = 1;

    ActionData dataAction;

    /// <summary>
    /// eAction clicks send dataAction.eKey and these two indices to selectActionTree.
    /// </summary>
    int nActionCardIdxX;
    int nActionCardIdxY;

    /// <summary>
    /// Zero means the card has no player prisoner record, and InitPrisonerCard then skips the
    /// mental lookup.
    /// </summary>
    long uPrisonerID;
    short sPrisonerID;

    /// <summary>
    /// Boxed value kept from InitSimpleCard. Torture-tool clicks unbox it as TortureToolKey, which
    /// throws if it is null or holds another type.
    /// </summary>
    object objSimpleValue;

    /// <summary>
    /// Base scale stored by ResetCard. ClickAni scales relative to it, so a resized card returns to
    /// its own size rather than to 1.
    /// </summary>
    Vector2 vDefSize;

    /// <summary>
    /// Setting this recolours the frame through RefreshCardFrame. Assign the property, not
    /// bClickFlag, so the frame stays in step with the selection.
    /// </summary>
    public bool isClick
    {
        set
        {
            bClickFlag = value;
            RefreshCardFrame();
        }
        get
        {
            return bClickFlag;
        }
    }
    bool bClickFlag;

    public Image mwLabel;

    /// <summary>
    /// ClickAni advances by unscaled delta time multiplied by this value, so at 10 the animation
    /// finishes in about a tenth of a second.
    /// </summary>
    float fTimeClickAni = 10f;
    /// <summary>
    /// ResetCard stops this coroutine when it is non-null, so an animation held here does not keep
    /// scaling a re-initialised card.
    /// </summary>
    Coroutine cr;

    /// <summary>
    /// The new keyword hides an inherited Start. Every Text on the card goes into listText before
    /// FontConvert runs, including null NewStat fields on prefabs that lack them.
    /// </summary>
    new public void Start()
    {   
        listText = new List<Text>();
        listText.Add(txtName);
        listText.Add(txtDesc);
        listText.Add(textType);
        listText.Add(textMonDescL);
        listText.Add(textMonDescR);
        listText.Add(textMental);
        listText.Add(textNewHP);
        listText.Add(textNewAtk);
        listText.Add(textNewDef);
        listText.Add(textNewSkillDesc);
        listText.Add(textNewSkillName);

        // Both skill texts get a fixed size of 19 before FontConvert runs.
        if (textNewSkillDesc != null) 
        {
            textNewSkillDesc.fontSize = 19;
        }

        if (textNewSkillName != null)
        {
            textNewSkillName.fontSize = 19;
        }       

        

        FontConvert();
    }
    
    /// <summary>
    /// Called first by every Init method. It shows the shared name, description and type widgets
    /// and hides every optional icon, star and stat block. It clears both tooltips and the
    /// selection, and restores frame, size, scale and label positions. fResize becomes the base
    /// scale: 0.8 makes the card and thumb 0.8, and ClickAni then grows the card to 0.88.
    /// </summary>
    public void ResetCard(float fResize = 1f)
    {
        // Uses the property so the frame colour is refreshed; the frame colour and sprite are set
        // again further down.
        isClick = false;

        strTooltip = string.Empty;
        strEquipTooltip = string.Empty;

        // These are visible by default for every card kind; the kind-specific Init methods hide
        // what they do not use.
        txtName.gameObject.SetActive(true);
        imgDescBg.gameObject.SetActive(true);
        txtDesc.gameObject.SetActive(true);
        textType.gameObject.SetActive(true);

        rtRoomBG.gameObject.SetActive(false);
        rtEggBG.gameObject.SetActive(false);
        imgMon.gameObject.SetActive(false);
        imgRelic.gameObject.SetActive(false);
        textMonDescR.gameObject.SetActive(false);
        textMonDescL.gameObject.SetActive(false);
        imgEquipment.gameObject.SetActive(false);
        imgMonEquipment.gameObject.SetActive(false);
        imgCompose.gameObject.SetActive(false);
        imgMonBatchState.gameObject.SetActive(false);
        imgBattleReward.gameObject.SetActive(false);

        if (imgMonCompose != null)
        {
            imgMonCompose.gameObject.SetActive(false);
        }

        if(imgRebirthStoreIcon != null) 
        {
            imgRebirthStoreIcon.gameObject.SetActive(false);
            // InitAbilityCard may enlarge this icon to 1.8, so the scale goes back to 1 here.
            imgRebirthStoreIcon.rectTransform.localScale = new Vector2(1f, 1f);
        }

        // RefreshMonDesc and InitMonComposeCard disable the txtDesc component rather than its
        // object, so it is re-enabled here.
        txtDesc.enabled = true;
        txtName.color = Color.white;

        sixGradeStar.gameObject.SetActive(false);

        for (int i = 0; i < listGradeStar.Count; ++i)
        {
            listGradeStar[i].gameObject.SetActive(false);
        }

        if(mwLabel != null)
        {
            mwLabel.gameObject.SetActive(false);
        }

        if(imgMental != null)
        {
            imgMental.gameObject.SetActive(false);
        }

        // Every card kind gets the same fixed size; only the scale changes with fResize.
        rtTransform.sizeDelta = new Vector2(294f, 420f);
        imgMonBatchState.sprite = ResourceMgr.GetEtcSprite("ddmon");

        if (cr != null)
        {
            StopCoroutine(cr);
        }

        rtTransform.localScale = rtThumb.localScale = vDefSize = new Vector2(fResize, fResize);
        isMW = false;

        // Same colour that RefreshCardFrame uses for an unselected card that is not isMW.
        imgCardFrame.color = new Color(145 / 255f, 85 / 255f, 50 / 255f);
        imgCardFrame.sprite = ResourceMgr.GetEtcSprite("card1");
        if(goNewStat != null)
        {
            goNewStat.gameObject.SetActive(false);
        }

        // Restores the two labels' heights and keeps their current x.
        txtName.rectTransform.anchoredPosition = new Vector2(txtName.rectTransform.anchoredPosition.x, 25f);
        textType.rectTransform.anchoredPosition = new Vector2(textType.rectTransform.anchoredPosition.x, 7f);
    }

    /// <summary>
    /// Builds the empty compose slot: fixed label texts, the compose image, and placeholder values
    /// in the stat column. dataPlayerMonster is cleared so no earlier unit stays attached to the
    /// slot.
    /// </summary>
    public void InitMonComposeCard(CardCmd _eCardCmd)
    {
        ResetCard();
        eCardCmd = _eCardCmd;

        txtName.text = BData.GetStrings("UI0263");
        textType.text = BData.GetStrings("UI0012");
        dataPlayerMonster = null;

        imgMonCompose.gameObject.SetActive(true);
        textMonDescL.gameObject.SetActive(true);
        textMonDescR.gameObject.SetActive(true);
        rtRoomBG.gameObject.SetActive(false);
        // Hides the description by disabling the component; ResetCard turns it back on.
        if(txtDesc.enabled) txtDesc.enabled = false;

        textMonDescL.text = BData.GetStrings("UI0096") + "\n"
                            + BData.GetStrings("UI0094") + "\n"
                            + BData.GetStrings("UI0095");
        // One placeholder for each of the three label lines on the left.
        textMonDescR.text = "???\n"
                            + "???\n"
                            + "???";

        gameObject.SetActive(true);
    }
    
    /// <summary>
    /// The tooltip is "RelicKey" followed by the enum's name text.
    /// </summary>
    public void InitRelicCard(CardCmd _eCardCmd, RelicKey _eRelicKey)
    {
        ResetCard();
        eCardCmd = _eCardCmd;
        eRelicKey = _eRelicKey;

        strTooltip = "RelicKey" + eRelicKey.ToString();

        RefreshRelic(_eRelicKey);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Replaces strTooltip with three '@'-separated parts: bInherit as True or False, the level
    /// text plus one line per stat with its change, and the skill keys. A change shows as green ▲n
    /// when positive, red ▼|n| when negative and gray '-' when zero, each closed by
    /// ')&lt;/color&gt;'. For example, nGrowHp of -3 gives a red (▼3).
    /// </summary>
    public void SetUnitTooltip(string strLevel, float fHp, float fAtk, float fDef, List<SkillKey> listSkill, int nGrowHp = 0, int nGrowAtk = 0, int nGrowDef = 0, bool bInherit = true)
    {
        strTooltip = string.Empty;
        strTooltip += bInherit;
        strTooltip += "@";
        strTooltip += strLevel;
        strTooltip += "\n" + BData.GetStrings("UI0096") + " : " + fHp.ToString("N0") + (nGrowHp > 0 ? "<color='#00ff00'> (▲" + nGrowHp.ToString("N0") : nGrowHp < 0 ? "<color='red'> (▼" + Mathf.Abs(nGrowHp).ToString("N0") : "<color='gray'> (-") + ")</color>";
        strTooltip += "\n" + BData.GetStrings("UI0094") + " : " + fAtk.ToString("N0") + (nGrowAtk > 0 ? "<color='#00ff00'> (▲" + nGrowAtk.ToString("N0") : nGrowAtk < 0 ? "<color='red'> (▼" + Mathf.Abs(nGrowAtk).ToString("N0") : "<color='gray'> (-") + ")</color>";
        strTooltip += "\n" + BData.GetStrings("UI0095") + " : " + fDef.ToString("N0") + (nGrowDef > 0 ? "<color='#00ff00'> (▲" + nGrowDef.ToString("N0") : nGrowDef < 0 ? "<color='red'> (▼" + Mathf.Abs(nGrowDef).ToString("N0") : "<color='gray'> (-") + ")</color>";
        strTooltip += "@";

        // Every key ends with a comma, including the last one.
        for (int i = 0; i < listSkill.Count; ++i)
        {
            strTooltip += "SkillKey" + listSkill[i] + ",";
        }
    }

    /// <summary>
    /// Replaces strTooltip with three '@'-separated parts: inherit flag, level text and room
    /// description.
    /// </summary>
    public void SetRoomTooltip(string strLevel, string strRoomDesc, bool bInherit)
    {
        strTooltip = string.Empty;
        strTooltip += bInherit + "@" + strLevel + "@" + strRoomDesc;
    }

    /// <summary>
    /// Returns without resetting when pData is null, which leaves the card as it was.
    /// _listTempSkill, when given, replaces the unit's skills for display. The nGrow values and
    /// fFixExp show only when bCompare is true, and fResize scales the card.
    /// </summary>
    public void InitUnitCard(CardCmd _eCardCmd, PlayerMonsterData pData, PlayerMonsterData pAfterActionData = null, bool bCompare = false
                              , int nGrowLv = 0, int nGrowHP = 0, int nGrowAtk = 0, int nGrowDef = 0, float fFixExp = -1f
                              , float fResize = 1f, PlayerEquipmentData pAfterEquipment = null, List<SkillKey> _listTempSkill = null)
    {
        if(pData == null)
        {
            return;
        }

        ResetCard(fResize);
        eCardCmd = _eCardCmd;
        dataPlayerMonster = pData;
        dataPlayerEquipmentAfter = pAfterEquipment;
       
        // A caller-supplied temporary skill list takes priority over the unit's own list.
        List<SkillKey> tempSkill = _listTempSkill ?? pData.listSkill;

        for (int i = 0; i < tempSkill.Count; i++)
        {
            strTooltip += "SkillKey" + tempSkill[i] + ",";        
        }

        // OnClickMonEquipment reads this string; it puts the unit's uID between single quotes.
        strEquipTooltip = "PlayerEquipment'" + dataPlayerMonster.uID + "'";

        List<PlayerEquipmentData> tempEquipment = null;

        // Only equipment-set cards preview GC.dataTempEquipment. The one-item list makes the stat
        // code show the change against the unit's first equipped item.
        if (_eCardCmd == CardCmd.eMonEquipmentSet) 
        {
            tempEquipment = new List<PlayerEquipmentData>();
            tempEquipment.Add(GC.dataTempEquipment);
        }

        // Rebirth store commands pass false for bBatchIcon, so those cards never show the
        // placement icon.
        RefreshMonDesc(false, tempEquipment, bCompare, nGrowLv, nGrowHP, nGrowAtk, nGrowDef, fFixExp, eCardCmd != CardCmd.eRebirthStoreUnlock && eCardCmd != CardCmd.eRebirthStoreDetail, tempSkill);

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Draws a skill offered for purchase. The tooltip holds the skill's description text directly.
    /// The icon goes on imgRebirthStoreIcon, which is used without a null check, so this prefab
    /// needs it assigned.
    /// </summary>
    public void InitUnlockSkillCard(CardCmd _eCardCmd, SkillKey eKey )
    {
        ResetCard();
        eCardCmd = _eCardCmd;
        eSkillkeyCard = eKey;
        
        SkillData dataSkill = BData.GetSkill(eKey);

        strTooltip = dataSkill.strDesc;
        txtName.text = dataSkill.strName;
        txtDesc.text = GC.GetSkillDesc(eKey);
        textType.text = BData.GetStrings("UI0001") + " " + BData.GetStrings("UI0130");

        imgRebirthStoreIcon.gameObject.SetActive(true);
        imgRebirthStoreIcon.sprite = ResourceMgr.GetEtcSprite("CardSkill");

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Same content as InitUnlockSkillCard, but eCardCmd keeps its previous value because ResetCard
    /// does not clear it, and the icon goes on imgCompose.
    /// </summary>
    public void InitUnlockSkillCardForDic( SkillKey eKey )
    {
        ResetCard();
        eSkillkeyCard = eKey;

        SkillData dataSkill = BData.GetSkill(eKey);

        strTooltip = dataSkill.strDesc;
        txtName.text = dataSkill.strName;
        txtDesc.text = GC.GetSkillDesc(eKey);
        textType.text = BData.GetStrings("UI0001") + " " + BData.GetStrings("UI0130");

        imgCompose.gameObject.SetActive(true);
        imgCompose.sprite = ResourceMgr.GetEtcSprite("CardSkill");

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Resets first and then hides the card for eNone and eDarkRoad rooms, so those rooms never
    /// show. bCompare, nGrowLv and fFixExp feed the level change and experience that
    /// RefreshRoomDesc draws.
    /// </summary>
    public void InitRoomCard(CardCmd _eCardCmd, PlayerAreaData pData, bool bCompare = false, int nGrowLv = 0, float fFixExp = 0f, float fResize = 1f)
    {
        ResetCard(fResize);

        if (pData.eRoomID.Equals(RoomKey.eNone) || pData.eRoomID.Equals(RoomKey.eDarkRoad))
        {
            gameObject.SetActive(false);
            return;
        }

        eCardCmd = _eCardCmd;
        dataPlayerArea = pData;

        // The stored upgrade flag goes in as bOriUpgrade with bTryUpgrade false, so the +1 upgrade
        // preview is not applied here.
        RefreshRoomDesc(dataPlayerArea.eRoomID, dataPlayerArea.nLevel, dataPlayerArea.bRoomUpgrade, false, bCompare, nGrowLv, fFixExp, dataPlayerArea.nUpgrade);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Level-up option card: the name and description come from the same BData.GetLevelUp record,
    /// and no icon is shown.
    /// </summary>
    public void InitLevelUpKey(CardCmd _eCardCmd, LevelUpKey eKey)
    {
        ResetCard();
        eCardCmd = _eCardCmd;
        eLevelUpKey = eKey;

        txtName.text = BData.GetLevelUp(eKey).strName;
        txtName.color = Color.white;

        textType.text = BData.GetStrings("UI0132");
        txtDesc.text = BData.GetLevelUp(eKey).strDesc;

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Names the equipment by its sID range, fills the NewStat labels with converted stats and
    /// lists skill names one per line. Below 1000 the data name is used. From 1000 to 1999 the
    /// ui_monster_equip template gets the name of unit sID-1000, so 1005 names unit 5. From 2000 to
    /// 2999 unit sID-2000+10000 is wrapped in ui_fallen first, so 2005 names unit 10005. From 3000
    /// up, txtName keeps whatever it already held.
    /// </summary>
    void SetEquipmentStatNewText(EquipmentData data, List<SkillKey> listSkill = null)
    {
        if (data.sID < 1000)
        {
            txtName.text = data.strName;
        }
        else if (1000 <= data.sID && data.sID < 2000)
        {
            txtName.text = BData.GetStrings("ui_monster_equip").Replace("[V1]", BData.GetUnit((short)(data.sID - 1000)).strName);
        }
        else if (2000 <= data.sID && data.sID < 3000)
        {
            txtName.text = BData.GetStrings("ui_monster_equip").Replace("[V1]", BData.GetStrings("ui_fallen").Replace("[V1]", BData.GetUnit((short)(data.sID - 2000 + 10000)).strName));
        }

        goNewStat.SetActive(true);

        textNewHP.text = GC.ConvertNumber(data.nHP, false);
        textNewAtk.text = GC.ConvertNumber(data.nAttack, false);
        textNewDef.text = GC.ConvertNumber(data.nDefence, false);
        // The skill heading appears only when at least one skill exists; its width is then fitted
        // to the text's preferred width.
        textNewSkillName.text = (listSkill != null && listSkill.Count > 0) ? BData.GetStrings("UI0001") : string.Empty;
        textNewSkillName.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textNewSkillName.preferredWidth);
        textNewSkillDesc.text = string.Empty;

        if (listSkill != null)
        {
            for (int i = 0; i < listSkill.Count; ++i)
            {
                // A newline goes between entries but not after the last one.
                textNewSkillDesc.text += BData.GetSkill(listSkill[i]).strName + (i != listSkill.Count - 1 ? "\n" : string.Empty);
                strTooltip = "SkillKey" + listSkill[i].ToString() + ",";
            }
        }
    }

    /// <summary>
    /// Older layout. It uses the same naming rule as SetEquipmentStatNewText, then puts labels in
    /// textMonDescL and N0-formatted values in textMonDescR, so 1234 reads 1,234 under comma
    /// grouping. Each skill adds one line to both columns, which keeps the rows aligned.
    /// </summary>
    void SetEquipmentStatOldText(EquipmentData data, List<SkillKey> listSkill = null)
    {
        if (data.sID < 1000)
        {
            txtName.text = data.strName;
        }
        else if (1000 <= data.sID && data.sID < 2000)
        {
            txtName.text = BData.GetStrings("ui_monster_equip").Replace("[V1]", BData.GetUnit((short)(data.sID - 1000)).strName);
        }
        else if (2000 <= data.sID && data.sID < 3000)
        {
            txtName.text = BData.GetStrings("ui_monster_equip").Replace("[V1]", BData.GetStrings("ui_fallen").Replace("[V1]", BData.GetUnit((short)(data.sID - 2000 + 10000)).strName));
        }

        textMonDescL.gameObject.SetActive(true);
        textMonDescR.gameObject.SetActive(true);

        textMonDescL.text = BData.GetStrings("UI0096") + "\n"
                            + BData.GetStrings("UI0094") + "\n"
                            + BData.GetStrings("UI0095");
        textMonDescR.text = data.nHP.ToString("N0") + "\n"
                            + data.nAttack.ToString("N0") + "\n"
                            + data.nDefence.ToString("N0");

        if (listSkill != null)
        {
            for (int i = 0; i < listSkill.Count; ++i)
            {
                textMonDescL.text += "\n" + BData.GetStrings("UI0001");
                textMonDescR.text += "\n" + BData.GetSkill(listSkill[i]).strName;
                strTooltip = "SkillKey" + listSkill[i].ToString() + ",";
            }
        }
    }

    /// <summary>
    /// Draws player-owned equipment. Stats, name, grade and sprite come from the template looked up
    /// by sID, while the skill list comes from the player's record.
    /// </summary>
    public void InitEquipmentCard(CardCmd _eCardCmd, PlayerEquipmentData _dataEquipment)
    {
        ResetCard();
        txtDesc.gameObject.SetActive(false);
        eCardCmd = _eCardCmd;
        dataPlayerEquipment = _dataEquipment;

        EquipmentData data = BData.GetEquipment(_dataEquipment.sID);

        if(goNewStat == null)
        {
            SetEquipmentStatOldText(data, dataPlayerEquipment.listSkill);
        }
        else
        {
            SetEquipmentStatNewText(data, dataPlayerEquipment.listSkill);
        }

        textType.text = BData.GetStrings("UI0156");
        imgEquipment.gameObject.SetActive(true);
        imgEquipment.sprite = data.sprite;

        RefreshGradeStar(data.byGrade);

        gameObject.SetActive(true);
    }

    /// <summary>
    /// The store entry's fValue is cast to short and used as the equipment sID, so 12.0 gives sID
    /// 12. The stat-text call runs after txtName is set and renames any sID below 3000, so keep
    /// that order in mind when changing either step.
    /// </summary>
    public void InitUnlockEquipment(CardCmd _eCardCmd, ValueKey eKey)
    {
        ResetCard();
        eCardCmd = _eCardCmd;
        eUnlockEquipment = eKey;

        RebirthStoreData dataUnlockEquipment = BData.GetRebirthStore(eKey);
        EquipmentData data = BData.GetEquipment((short)dataUnlockEquipment.fValue);



        txtName.text = GC.GetRebirthStoreName(eKey);
        txtDesc.gameObject.SetActive(false);

        if (goNewStat == null)
        {
            SetEquipmentStatOldText(data, data.listSkill);
        }
        else
        {
            SetEquipmentStatNewText(data, data.listSkill);
        }

        RefreshGradeStar(data.byGrade);
        textType.text = BData.GetStrings("UI0156") + " " + BData.GetStrings("UI0130");
        imgEquipment.gameObject.SetActive(true);
        imgEquipment.sprite = data.sprite;







        gameObject.SetActive(true);
    }

    /// <summary>
    /// Generic card for callers that supply every string and icon themselves. vIconSize sets
    /// imgCompose's size, and _objValue is kept for OnClick, where torture-tool commands unbox it
    /// as a TortureToolKey.
    /// </summary>
    public void InitSimpleCard(CardCmd _eCardCmd, string strName, string strType
                                , string strDesc, Sprite spIcon
                                , Vector2 vIconSize, float fResize = 1f, object _objValue = null)
    {
        ResetCard(fResize);
        eCardCmd = _eCardCmd;
        objSimpleValue = _objValue;

        txtName.text = strName;
        txtDesc.text = strDesc;
        textType.text = strType;
        imgCompose.sprite = spIcon;
        imgCompose.rectTransform.sizeDelta = vIconSize;
        imgCompose.gameObject.SetActive(true);

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Stores no world key and leaves strTooltip empty, so a click can act only on eCardCmd.
    /// </summary>
    public void InitWorldCard(CardCmd _eCardCmd, WorldKey eWorld)
    {
        ResetCard();
        eCardCmd = _eCardCmd;

        txtName.text = BData.GetWorld(eWorld).strName; // 세계 이름
        txtDesc.text = GC.GetWorldDesc(eWorld); // 세계 설명
        textType.text = BData.GetStrings("ui_world"); // 세계 텍스트
        imgRebirthStoreIcon.gameObject.SetActive(true);
        imgRebirthStoreIcon.sprite = BData.GetWorld(eWorld).icon; // 세계 아이콘

        gameObject.SetActive(true);
    }

    /// <summary>
    /// The name and description come from the store entry's key, while the icon comes from the
    /// separate eEvent record.
    /// </summary>
    public void InitEventCard(CardCmd _eCardCmd, RebirthStoreData data, EventKey eEvent)
    {
        ResetCard();
        eCardCmd = _eCardCmd;

        txtName.text = GC.GetRebirthStoreName(data.eKey);
        txtDesc.text = GC.GetRebirthStoreDesc(data.eKey);

        textType.text = BData.GetStrings("UI0113");
        imgRebirthStoreIcon.gameObject.SetActive(true);
        imgRebirthStoreIcon.sprite = BData.GetEvent(eEvent).sprite;

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Two store subcategories, eWakeMW and eUnlockSkin, get the icon at 1.8 scale; ResetCard
    /// undoes this when the card is reused.
    /// </summary>
    public void InitAbilityCard(CardCmd _eCardCmd, RebirthStoreData data)
    {
        ResetCard();
        eCardCmd = _eCardCmd;

        txtName.text = GC.GetRebirthStoreName(data.eKey);
        txtDesc.text = GC.GetRebirthStoreDesc(data.eKey);
        textType.text = BData.GetStrings("UI0213") + " " + BData.GetStrings("UI0130");
        imgRebirthStoreIcon.gameObject.SetActive(true);
        imgRebirthStoreIcon.sprite = data.icon;

        if(data.eSubCategory == RebirthStoreCategory.eWakeMW || data.eSubCategory == RebirthStoreCategory.eUnlockSkin)
        {
            imgRebirthStoreIcon.rectTransform.localScale = new Vector2(1.8f, 1.8f);
        }

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Same layout as InitAbilityCard, with a different type label and no icon scaling.
    /// </summary>
    public void InitFunctionCard(CardCmd _eCardCmd, RebirthStoreData data)
    {
        ResetCard();
        eCardCmd = _eCardCmd;

        txtName.text = GC.GetRebirthStoreName(data.eKey);
        txtDesc.text = GC.GetRebirthStoreDesc(data.eKey);
        textType.text = BData.GetStrings("UI0214") + " " + BData.GetStrings("UI0130");
        imgRebirthStoreIcon.gameObject.SetActive(true);
        imgRebirthStoreIcon.sprite = data.icon;

        gameObject.SetActive(true);
    }

    /// <summary>
    /// The tooltip is the raw book description, and eBookKey is what eBook clicks send to
    /// SetSelectItem.
    /// </summary>
    public void InitBookCard(CardCmd _eCardCmd, BookKey eKey)
    {
        ResetCard();
        strTooltip = BData.GetBook(eKey).strDesc;
        eCardCmd = _eCardCmd;
        eBookKey = eKey;

        txtName.text = GC.GetBookName(eKey);
        textType.text = BData.GetStrings("ui_book");
        imgBattleReward.sprite = BData.GetBook(eKey).icon;
        txtDesc.text = GC.GetBookDesc(eKey);
        imgBattleReward.gameObject.SetActive(true);

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Fills the name, description, sprite and stars from the relic record and maps grades 0 to 5
    /// onto a type label. Any other grade leaves textType as it was.
    /// </summary>
    void RefreshRelic(RelicKey eID)
    {
        RelicData data = BData.GetRelic(eID);

        txtName.text = data.strName;
        txtDesc.color = Color.white;
        txtDesc.text = GC.GetRelicDesc(data.eKey);
        imgRelic.gameObject.SetActive(true);

        imgRelic.sprite = data.sprite;
        RefreshGradeStar(BData.GetRelic(eID).byGrade);

        switch (data.byGrade)
        {
            case 0: textType.text = BData.GetStrings("UI0033"); break;
            case 1: textType.text = BData.GetStrings("UI0104"); break;
            case 2: textType.text = BData.GetStrings("UI0032"); break;
            case 3: textType.text = BData.GetStrings("UI0031"); break;
            case 4: textType.text = BData.GetStrings("UI0029"); break;
            case 5: textType.text = BData.GetStrings("UI0030"); break;
        }
    }

    /// <summary>
    /// Unit renderer shared by InitUnitCard, OnClick, OnUnClick and SetUnitCompareDesc. It caches
    /// the unit's fields; picks the sprite, name, type and level text; gets stats from
    /// GC.CalcBaseStat; passes them to the layout's stat method; and rebuilds strTooltip.
    /// bTryUpgrade previews an upgrade. bCompare shows the nGrow deltas and fFixExp in place of
    /// current experience. listTempEquipment previews equipment, and listTempSkill overrides the
    /// skills shown.
    /// </summary>
    void RefreshMonDesc(bool bTryUpgrade = false, List<PlayerEquipmentData> listTempEquipment = null , bool bCompare = false, 
                            int nGrowLv = 0, int nGrowHP = 0, int nGrowAtk = 0, int nGrowDef = 0, float fFixExp = -1f, bool bBatchIcon = true,
                            List<SkillKey> listTempSkill = null, int nUpgrade = 0)
    {
        isMW = false;

        // This empty dictionary is used only when no dataPlayerMonster is set.
        Dictionary<LevelUpKey, ObscuredInt> dictLevelUp = new Dictionary<LevelUpKey, ObscuredInt>();
        long uBattleArea = 0L;

        if (dataPlayerMonster != null)
        {   
            uUnitID = dataPlayerMonster.uID;
            sUnitID = dataPlayerMonster.sID;
            nUnitLv = dataPlayerMonster.nLevel;
            bUnitUpgrade = dataPlayerMonster.bUpgrade;
            // Overwrites the nUpgrade argument, so the caller's value counts only when
            // dataPlayerMonster is null.
            nUpgrade = dataPlayerMonster.nUpgrade;
            listUnitEquipment = dataPlayerMonster.listNewEquipment;
            listUnitSkill = dataPlayerMonster.listSkill;
            dictLevelUp = dataPlayerMonster.dictLevelUp;
            byUnitGrade = dataPlayerMonster.byGrade;
            eUnitSkin = dataPlayerMonster.eSkinKey;
            isMW = BData.GetUnit(dataPlayerMonster.sID).eUnitType == UnitType.eMawang;

            if (mwLabel != null)
            {
                mwLabel.gameObject.SetActive(isMW && eCardCmd != CardCmd.eRebirthStoreDetail);
            }

            // isMW units get their own frame colour except on rebirth store detail cards;
            // RefreshCardFrame keeps the same rule when the selection changes.
            if (isMW && eCardCmd != CardCmd.eRebirthStoreDetail) 
            {
                imgCardFrame.color = new Color(255 / 255f, 0 / 255f, 60 / 255f);
            }

            uBattleArea = dataPlayerMonster.uBattleArea;
            // && binds tighter than ||. The icon therefore shows for a placed unit that is not
            // isMW, or for any unit under torture, and only when bBatchIcon is true. The torture
            // case does not need uBattleArea.
            bool bView = bBatchIcon && (dataPlayerMonster.uBattleArea > 0 && !isMW || dataPlayerMonster.isTorture);
            Sprite sp = dataPlayerMonster.isTorture ? ResourceMgr.GetEtcSprite("ddtorture") : ResourceMgr.GetEtcSprite("ddmon");
            imgMonBatchState.gameObject.SetActive(bView);
            imgMonBatchState.sprite = sp;
        }

        if (listTempSkill != null)
        {
            listUnitSkill = listTempSkill;
        }

        UnitData data = BData.GetUnit(sUnitID);

        if(txtDesc.enabled) txtDesc.enabled = false;
        rtRoomBG.gameObject.SetActive(false);
        imgMon.gameObject.SetActive(true);

        // The skin sprite is used only for isMW units whose skin is set and passes GC.IsSkinMatch;
        // every other unit gets its default idle sprite.
        if (isMW && eUnitSkin != UnitSkinKey.eNone && GC.IsSkinMatch(eUnitSkin, sUnitID))
        {
            imgMon.sprite = BData.GetUnitSkinData(eUnitSkin).imgIdle;
        }
        else
        {
            imgMon.sprite = data.imgIdle;
        }

        // Only the first equipment entry's sprite is shown. An empty list leaves the icon hidden
        // from ResetCard.
        if (listUnitEquipment.Count > 0)
        {
            imgMonEquipment.sprite = BData.GetEquipment(listUnitEquipment[0].sID).sprite;
            imgMonEquipment.gameObject.SetActive(true);
        }

        RefreshGradeStar(byUnitGrade);

        // Example: an upgraded unit with nUpgrade 2 shows +3 under bTryUpgrade and +2 otherwise. A
        // unit that was never upgraded gets the upgraded name under bTryUpgrade but no count.
        int nUpgradeTemp = 0;
        if (bTryUpgrade && bUnitUpgrade)
        {
            nUpgradeTemp = 1;
        }

        int nFinalUpg = nUpgrade + nUpgradeTemp;

        if (bTryUpgrade || bUnitUpgrade)
        {
            txtName.text = BData.GetStrings("UI0098").Replace("[1]", data.strName) + (nFinalUpg > 0 ? " +" + nFinalUpg.ToString() : string.Empty);
            txtName.color = new Color(170 / 225f, 15 / 225f, 243 / 225f);
        }
        else
        {
            txtName.text = data.strName;
            txtName.color = Color.white;
        }

        if(isMW)
        {
            textType.text = BData.GetStrings("UI0014");
        }
        else
        {
            if(data.isHero) textType.text = BData.GetStrings("UI0103");
            else textType.text = BData.GetStrings("UI0012");
        }

        // The stored level is zero-based, so nLevel 4 reads Lv.5. In compare mode a level delta
        // follows; nGrowLv 2, for example, adds a green (▲2).
        textType.text += " Lv." + (nUnitLv + 1) + (bCompare ? (nGrowLv > 0 ? "<color='#00ff00'> (▲" + nGrowLv : nGrowLv < 0 ? "<color='red'> (▼" + Mathf.Abs(nGrowLv) : "<color='gray'> (-") + ")</color>" : string.Empty);
        // Experience is shown as a P1 percentage. Compare mode uses fFixExp; otherwise it is
        // nNewExp divided by the need for this level and grade, so 45 out of 100 shows 45.0%.
        textType.text += "(" + (bCompare ? "<color='#00ff00'>" + fFixExp.ToString("P1") + "</color>" : ((float)dataPlayerMonster.nNewExp / (float)GC.CalcNeedExpMonster(nUnitLv,byUnitGrade)).ToString("P1")) + ")";


        BattleStat test = GC.CalcBaseStat(data.sID, bUnitUpgrade || bTryUpgrade, nFinalUpg, data.isHero, isMW, nUnitLv, byUnitGrade, listUnitSkill, dictLevelUp, listUnitEquipment, uBattleArea);

        if (goNewStat == null)
        {
            SetUnitStatOldText(data.isHero, test.fCalcHP, test.fCalcAtk, test.fCalcDef, listUnitSkill, listTempEquipment, nGrowHP, nGrowAtk, nGrowDef, bCompare, bTryUpgrade);
        }
        else
        {
            SetUnitStatNewText(data.isHero, test.fCalcHP, test.fCalcAtk, test.fCalcDef, listUnitSkill, listTempEquipment, nGrowHP, nGrowAtk, nGrowDef, bCompare, bTryUpgrade);
        }

        // The finished textType string becomes the tooltip's level part, and the tooltip lists the
        // unit's own skills, not any temporary list.
        SetUnitTooltip(textType.text, test.fCalcHP, test.fCalcAtk, test.fCalcDef, dataPlayerMonster.listSkill, nGrowHP, nGrowAtk, nGrowDef, BData.GetUnit(data.sID).bInherit);
    }

    /// <summary>
    /// Shows '?' for hero stats unless bHeroStat is set. Otherwise each stat shows the calculated
    /// value plus the equipment preview change and, in compare mode, the growth. The colour follows
    /// the sign of the equipment change when previewing equipment, and otherwise the sign of the
    /// growth. Skill names carry their grade, and the three stat labels share the smallest of their
    /// current font sizes.
    /// </summary>
    void SetUnitStatNewText(bool bHero, float fCalcHP, float fCalcAtk, float fCalcDef, List<SkillKey> listSkill, List<PlayerEquipmentData> listTempEquipment, int nGrowHP, int nGrowAtk, int nGrowDef, bool bCompare, bool bUpg, bool bHeroStat = false)
    {
        goNewStat.SetActive(true);
        textNewSkillDesc.text = string.Empty;

        if (bHero && !bHeroStat)
        {
            textNewHP.text = "?";
            textNewAtk.text = "?";
            textNewDef.text = "?";
            if(textNewSkillName != null) 
            {
                textNewSkillName.text = string.Empty;
            }
        }
        else
        {
            // The preview change is the first previewed item's stat minus the first equipped
            // item's stat, or minus zero when nothing is equipped. For example, a previewed HP of
            // 50 against an equipped 30 gives +20.
            int nTempHP = listTempEquipment != null && listTempEquipment.Count > 0 ? (BData.GetEquipment(listTempEquipment[0].sID).nHP - (listUnitEquipment != null && listUnitEquipment.Count > 0 ? BData.GetEquipment(listUnitEquipment[0].sID).nHP : 0)) : 0;
            int nTempAtk = listTempEquipment != null && listTempEquipment.Count > 0 ? (BData.GetEquipment(listTempEquipment[0].sID).nAttack - (listUnitEquipment != null && listUnitEquipment.Count > 0 ? BData.GetEquipment(listUnitEquipment[0].sID).nAttack : 0)) : 0;
            int nTempDef = listTempEquipment != null && listTempEquipment.Count > 0 ? (BData.GetEquipment(listTempEquipment[0].sID).nDefence - (listUnitEquipment != null && listUnitEquipment.Count > 0 ? BData.GetEquipment(listUnitEquipment[0].sID).nDefence : 0)) : 0;

            // Example: fCalcHP 1000 with that +20 preview shows GC.ConvertNumber of 1020, marked
            // with a green ▲.
            string sHP = GC.ConvertNumber(fCalcHP + (listTempEquipment != null ? nTempHP : 0) + (bCompare ? nGrowHP : 0), false);
            string sAtk = GC.ConvertNumber(fCalcAtk + (listTempEquipment != null ? nTempAtk : 0) + (bCompare ? nGrowAtk : 0),false);
            string sDef = GC.ConvertNumber(fCalcDef + (listTempEquipment != null ? nTempDef : 0) + (bCompare ? nGrowDef : 0),false);

            if (listTempEquipment != null)
            {
                textNewHP.text = (nTempHP > 0 ? "<color='#00ff00'>▲" + sHP : nTempHP < 0 ? "<color='red'>▼" + sHP : "<color='gray'>" + sHP) + "</color>";
                textNewAtk.text = (nTempAtk > 0 ? "<color='#00ff00'>▲" + sAtk : nTempAtk < 0 ? "<color='red'>▼" + sAtk : "<color='gray'>" + sAtk) + "</color>";
                textNewDef.text = (nTempDef > 0 ? "<color='#00ff00'>▲" + sDef : nTempDef < 0 ? "<color='red'>▼" + sDef : "<color='gray'>" + sDef) + "</color>";
            }
            else if(bCompare)
            {
                textNewHP.text = (nGrowHP > 0 ? "<color='#00ff00'>▲" + sHP : nGrowHP < 0 ? "<color='red'>▼" + sHP : "<color='gray'>" + sHP) + "</color>";
                textNewAtk.text = (nGrowAtk > 0 ? "<color='#00ff00'>▲" + sAtk : nGrowAtk < 0 ? "<color='red'>▼" + sAtk : "<color='gray'>" + sAtk) + "</color>";
                textNewDef.text = (nGrowDef > 0 ? "<color='#00ff00'>▲" + sDef : nGrowDef < 0 ? "<color='red'>▼" + sDef : "<color='gray'>" + sDef) + "</color>";
            }
            else
            {
                textNewHP.text = sHP;
                textNewAtk.text = sAtk;
                textNewDef.text = sDef;
            }

            // Upgraded or upgrade-previewed units get a second green tag wrapped around the whole
            // value, outside any inner colour.
            if (bUpg || bUnitUpgrade)
            {
                textNewHP.text = "<color='#00ff00'>" + textNewHP.text + "</color>";
                textNewAtk.text = "<color='#00ff00'>" + textNewAtk.text + "</color>";
                textNewDef.text = "<color='#00ff00'>" + textNewDef.text + "</color>";
            }
        }

        textNewSkillName.text = textNewSkillName != null && listSkill.Count > 0 ? BData.GetStrings("UI0001") : string.Empty;
        textNewSkillName.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textNewSkillName.preferredWidth);

        for (int i = 0; i < listSkill.Count; ++i)
        {
            textNewSkillDesc.text += BData.GetSkill(listSkill[i]).strName + "(" + GC.GetSkillGrade(BData.GetSkill(listSkill[i]).nGrade) + ")" +  (i != listSkill.Count - 1 ? "\n" : string.Empty);
        }

        if (textNewSkillDesc != null)
        {
            textNewSkillDesc.lineSpacing = 1.3f;
        }

        // Example: font sizes 24, 20 and 22 all become 20, so the three values render at one size.
        int nFontSize = textNewHP.fontSize;
        nFontSize = nFontSize > textNewAtk.fontSize ? textNewAtk.fontSize : nFontSize;
        nFontSize = nFontSize > textNewDef.fontSize ? textNewDef.fontSize : nFontSize;

        textNewHP.fontSize = nFontSize;
        textNewAtk.fontSize = nFontSize;
        textNewDef.fontSize = nFontSize;
    }

    /// <summary>
    /// Older two-column layout. Each value can carry two parenthesised deltas: the equipment
    /// preview first and the compare growth second. For example, fCalcHP 1200 with nTempHP -15 and
    /// no compare reads 1,200 followed by a red (▼15). Masked heroes show three '?' lines and no
    /// skill rows.
    /// </summary>
    void SetUnitStatOldText(bool bHero, float fCalcHP, float fCalcAtk, float fCalcDef, List<SkillKey> listSkill, List<PlayerEquipmentData> listTempEquipment, int nGrowHP, int nGrowAtk, int nGrowDef, bool bCompare, bool bUpg, bool bHeroStat = false)
    {
        textMonDescL.gameObject.SetActive(true);
        textMonDescR.gameObject.SetActive(true);

        textMonDescL.text = BData.GetStrings("UI0096") + "\n"
                    + BData.GetStrings("UI0094") + "\n"
                    + BData.GetStrings("UI0095");

        // Same equipment difference as in the NewStat method; it is computed even when the hero
        // mask hides the values.
        int nTempHP = listTempEquipment != null && listTempEquipment.Count > 0 ? (BData.GetEquipment(listTempEquipment[0].sID).nHP - (listUnitEquipment != null && listUnitEquipment.Count > 0 ? BData.GetEquipment(listUnitEquipment[0].sID).nHP : 0)) : 0;
        int nTempAtk = listTempEquipment != null && listTempEquipment.Count > 0 ? (BData.GetEquipment(listTempEquipment[0].sID).nAttack - (listUnitEquipment != null && listUnitEquipment.Count > 0 ? BData.GetEquipment(listUnitEquipment[0].sID).nAttack : 0)) : 0;
        int nTempDef = listTempEquipment != null && listTempEquipment.Count > 0 ? (BData.GetEquipment(listTempEquipment[0].sID).nDefence - (listUnitEquipment != null && listUnitEquipment.Count > 0 ? BData.GetEquipment(listUnitEquipment[0].sID).nDefence : 0)) : 0;

        if (bHero && !bHeroStat)
        {
            textMonDescR.text = "?\n"
                                + "?\n"
                                + "?";
        }
        else
        {
            textMonDescR.text = fCalcHP.ToString("N0") + (listTempEquipment != null ? (nTempHP > 0 ? "<color='#00ff00'> (▲" + nTempHP.ToString() : nTempHP < 0 ? "<color='red'> (▼" + Mathf.Abs(nTempHP).ToString() : "<color='gray'> (-") + ")</color>" : string.Empty)
                                            + (bCompare ? (nGrowHP > 0 ? "<color='#00ff00'> (▲" + nGrowHP.ToString() : nGrowHP < 0 ? "<color='red'> (▼" + Mathf.Abs(nGrowHP).ToString() : "<color='gray'> (-") + ")</color>" : string.Empty)
                                            + "\n"
                                            + fCalcAtk.ToString("N0") + (listTempEquipment != null ? (nTempAtk > 0 ? "<color='#00ff00'> (▲" + nTempAtk.ToString() : nTempAtk < 0 ? "<color='red'> (▼" + Mathf.Abs(nTempAtk).ToString() : "<color='gray'> (-") + ")</color>" : string.Empty)
                                            + (bCompare ? (nGrowAtk > 0 ? "<color='#00ff00'> (▲" + nGrowAtk.ToString() : nGrowAtk < 0 ? "<color='red'> (▼" + Mathf.Abs(nGrowAtk).ToString() : "<color='gray'> (-") + ")</color>" : string.Empty)
                                            + "\n"
                                            + fCalcDef.ToString("N0") + (listTempEquipment != null ? (nTempDef > 0 ? "<color='#00ff00'> (▲" + nTempDef.ToString() : nTempDef < 0 ? "<color='red'> (▼" + Mathf.Abs(nTempDef).ToString() : "<color='gray'> (-") + ")</color>" : string.Empty)
                                            + (bCompare ? (nGrowDef > 0 ? "<color='#00ff00'> (▲" + nGrowDef.ToString() : nGrowDef < 0 ? "<color='red'> (▼" + Mathf.Abs(nGrowDef).ToString() : "<color='gray'> (-") + ")</color>" : string.Empty);

            // The green wrap covers only the stat lines, because the skill lines are appended
            // after it.
            if (bUpg || bUnitUpgrade)
            {
                textMonDescR.text = "<color='#00ff00'>" + textMonDescR.text + "</color>";
            }

            // The left column gets one label per skill so it lines up with the name and grade
            // added on the right.
            for (int i = 0; i < listSkill.Count; ++i)
            {
                textMonDescL.text += "\n" + BData.GetStrings("UI0001");
                textMonDescR.text += "\n" + BData.GetSkill(listSkill[i]).strName + "(" + GC.GetSkillGrade(BData.GetSkill(listSkill[i]).nGrade) + ")";
            }
        }
    }

    /// <summary>
    /// Room renderer. It shows the room background and stars, a type label from the room type, the
    /// upgrade-style name, level and experience, and then a description. When the area sits in a
    /// battle area with the same room, the description compares an upgraded copy against the
    /// current battle data; otherwise it is generated from the key and level. Needs dataPlayerArea
    /// set, because experience and the battle-area lookup read that field rather than eID.
    /// </summary>
    void RefreshRoomDesc(RoomKey eID, int nLv = 0, bool bOriUpgrade = false, bool bTryUpgrade = false,
                            bool bCompare = false, int nGrowLv = 0, float fFixExp = 0f, int nUpgrade = 0)
    {
        imgDescBg.gameObject.SetActive(true);
        txtDesc.gameObject.SetActive(true);

        rtRoomBG.gameObject.SetActive(true);
        RefreshGradeStar(BData.GetRoom(eID).byGrade);

        txtName.text = BData.GetRoom(eID).strName;
        txtName.color = Color.white;

        switch (BData.GetRoom(eID).eRoomType)
        {
            case RoomType.eFight: textType.text = BData.GetStrings("UI0002"); break;
            case RoomType.eTrap: textType.text = BData.GetStrings("UI0004"); break;
            case RoomType.eFunction: textType.text = BData.GetStrings("UI0006"); break;
            case RoomType.eShrine: textType.text = BData.GetStrings("UI0008"); break;
        }

        // One is added only when previewing an upgrade of a room that is already upgraded, so
        // nUpgrade 1 shows +2. A first upgrade preview shows the upgraded name with no number.
        int nUpgAmount = nUpgrade;
        if(bOriUpgrade && bTryUpgrade)
        {
            nUpgAmount += 1;
        }

        bool bUpgradeStyle = bOriUpgrade || bTryUpgrade;
        if (bUpgradeStyle)
        {
            txtName.text = BData.GetStrings("UI0099").Replace("[1]", BData.GetRoom(eID).strName);
            txtName.color = Color.green;
        }

        if(nUpgAmount > 0)
        {
            txtName.text += " +" + nUpgAmount.ToString();
        }

        // The stored level is zero-based, so one is added for display.
        textType.text += " Lv." + (nLv + 1);

        if(bCompare)
        {
            // nGrowLv -1 appends a red (▼1), and zero appends a gray (-).
            textType.text += bCompare ? (nGrowLv > 0 ? "<color='#00ff00'> (▲" + nGrowLv : nGrowLv < 0 ? "<color='red'> (▼" + Mathf.Abs(nGrowLv) : "<color='gray'> (-") + ")</color>" : string.Empty;
        }

        // Outside compare mode, experience is nNewExp over the room's need at nLv. It shows 0 when
        // either value is zero, which also avoids dividing by zero.
        textType.text += "(" + (bCompare ? "<color='#00ff00'>" + fFixExp.ToString("P1") + "</color>" : 
                            ( GC.CalcNeedExpRoom(dataPlayerArea.eRoomID, nLv) > 0 && dataPlayerArea.nNewExp > 0 )? (dataPlayerArea.nNewExp / (float)GC.CalcNeedExpRoom(dataPlayerArea.eRoomID, nLv)).ToString("P1")
                            : 0f.ToString("P1")) + ")";


        // A non-null result with the same room means this room is placed. The copy takes the level
        // growth and upgrade count while dataPlayerArea stays untouched.
        BattleAreaData bCheck = GC.GetBattleAreaData(dataPlayerArea.uID);

        if(bCheck != null && bCheck.eRoomID == dataPlayerArea.eRoomID)
        {
            PlayerAreaData d2 = dataPlayerArea.copy;
            d2.nLevel += nGrowLv;
            d2.nUpgrade = nUpgAmount;

            BattleAreaData d1 = GC.UpgradeBattleArea(bCheck, d2);

            // Each flag is true when the upgraded value is higher than the current one; for
            // example, fDamage going from 10 to 12 passes true.
            txtDesc.text = GC.GetRoomDesc(d1, bUpgradeStyle, nUpgAmount, ((float)d1.fValue1 - (float)bCheck.fValue1) > 0 ? true : false, ((float)d1.fValue2 - (float)bCheck.fValue2) > 0 ? true : false, ((float)d1.fDamage - (float)bCheck.fDamage) > 0 ? true : false, ((float)d1.fValue2 - (float)bCheck.fValue2) > 0 ? true : false);
        }
        else
        {
            // Rooms that are not placed are described at the level after growth, so nLv 3 with
            // nGrowLv 1 describes level index 4.
            txtDesc.text = GC.GetRoomDesc(eID, nLv + nGrowLv, bUpgradeStyle, nUpgAmount);
        }

        SetRoomTooltip(textType.text, BData.GetRoom(eID).strDesc, BData.GetRoom(eID).bInherit);
        // The sprite is looked up by the enum value's name.
        imgRoom.sprite = ResourceMgr.GetRoomSprite(eID.ToString());
    }

    /// <summary>
    /// Deselects the card. Upgrade-item cards first redraw without the upgrade preview that OnClick
    /// drew on selection; other commands only lose the highlight.
    /// </summary>
    public void OnUnClick()
    {
        switch (eCardCmd)
        {
            case CardCmd.eRoomUpgradeItem:
                RoomKey eKey = dataPlayerArea.eRoomID;
                int nLv = dataPlayerArea.nLevel;
                bool bUpg = dataPlayerArea.bRoomUpgrade;
                bool bTryUpgrade = false;
                int nUpgrade = dataPlayerArea.nUpgrade;
                RefreshRoomDesc(eKey, nLv, bUpg, bTryUpgrade, false, 0, 0f, nUpgrade);
                break;
            case CardCmd.eMonUpgradeItem:
                RefreshMonDesc(false);
                break;
        }

        isClick = false;
    }

    /// <summary>
    /// Button handler. Detail commands only show the tooltip, and the material, rebirth store
    /// detail and compose-slot cases return early. Otherwise the click toggles. A selected card is
    /// deselected and the page is told with a true flag. An unselected card shows its tooltip,
    /// clears other selections, becomes selected and tells the page with a false flag. The select
    /// sound plays only after a successful selection.
    /// </summary>
    public void OnClick()
    {
        Debug.Log("ScrollItemCard Onclick() eCardCmd: " + eCardCmd);

        // These commands never become selected: they hide any visible page tooltip and show this
        // card's tooltip instead.
        if (eCardCmd.Equals(CardCmd.eRoomDetail)
            || eCardCmd.Equals(CardCmd.eUnitDetail)
            || eCardCmd.Equals(CardCmd.eRelicDetail)
            || eCardCmd.Equals(CardCmd.ePlayerMonsterDetail)
            || eCardCmd.Equals(CardCmd.eEquipmentDetail))
        {
            if (pageDefence.obj.tooltip != null)
            {
                pageDefence.obj.tooltip.gameObject.SetActive(false);
            }

            if (strTooltip.Length > 0 && pageDefence.obj != null)
            {
                GC.SetTooltip(strTooltip, rtTransform, pageDefence.obj.rtTopBoard);
            }

            return;
        }
        else if(eCardCmd == CardCmd.eMonModiMaterial)
        {
            // Assigns this unit to the first material entry whose sUnitID matches, then refreshes;
            // later entries with the same id are left alone.
            short sMonID = dataPlayerMonster.sID;
            for(int i = 0; i < pageDefence.obj.itemSpecialMonsterModi.listMaterialItem.Count; i++)
            {
                if(pageDefence.obj.itemSpecialMonsterModi.listMaterialItem[i].sUnitID == sMonID)
                {
                    pageDefence.obj.itemSpecialMonsterModi.listMaterialItem[i].uSelectID = dataPlayerMonster.uID;
                    break;
                }
            }

            pageDefence.obj.RefreshSpecialMonsterModiMaterial();
            return;
        }
        else if(eCardCmd == CardCmd.eRebirthStoreDetail)
        {
            return;
        }
        else if (eCardCmd.Equals(CardCmd.eMonComposeItem))
        {
            // Clicking a monster that already sits in a compose slot removes it. Emptying the
            // first slot moves the remaining monster into it and hides the second slot; with none
            // left, the first slot hides. The scroll position is saved and restored around the
            // re-sort. A monster that is in neither slot falls through to the toggle below.
            float fScroll = pageDefence.obj.ScrollRectMonsterComposeLists.horizontalNormalizedPosition;
            if (pageDefence.obj.monsterComposeFirst.gameObject.activeSelf && pageDefence.obj.monsterComposeFirst.dataPlayerMonster.uID == dataPlayerMonster.uID) //이미 선택 완료된 카드는 리스트에서 선택 시 리스트에서 삭제 처리
            {
                pageDefence.obj.listComposeMon.Remove(dataPlayerMonster);

                if (pageDefence.obj.listComposeMon.Count == 0)
                {
                    pageDefence.obj.monsterComposeFirst.gameObject.SetActive(false);
                }
                else
                {
                    pageDefence.obj.monsterComposeFirst.InitUnitCard(CardCmd.eMonComposeItem, pageDefence.obj.listComposeMon[0]);
                    pageDefence.obj.monsterComposeSecond.gameObject.SetActive(false);
                }

                pageDefence.obj.goMonsterComposeSelect.SetActive(false); //융합 시 핵심항을 선택했던 것 리셋
                // The top text shows how many monsters are picked against a fixed maximum of 2.
                pageDefence.obj.SetTopDesc(true, BData.GetStrings("UI0148").Replace("[V1]", pageDefence.obj.listComposeMon.Count.ToString()).Replace("[V2]", 2 + string.Empty));
                pageDefence.obj.SortMonsterComposeList(true);
                pageDefence.obj.ScrollRectMonsterComposeLists.horizontalNormalizedPosition = fScroll;

                return;
            }
            else if(pageDefence.obj.monsterComposeSecond.gameObject.activeSelf && pageDefence.obj.monsterComposeSecond.dataPlayerMonster.uID == dataPlayerMonster.uID)
            {
                pageDefence.obj.listComposeMon.Remove(dataPlayerMonster);
                pageDefence.obj.monsterComposeSecond.gameObject.SetActive(false);
                pageDefence.obj.goMonsterComposeSelect.SetActive(false); //융합 시 핵심항을 선택했던 것 리셋
                pageDefence.obj.SetTopDesc(true, BData.GetStrings("UI0148").Replace("[V1]", pageDefence.obj.listComposeMon.Count.ToString()).Replace("[V2]", 2 + string.Empty));
                pageDefence.obj.SortMonsterComposeList(true);
                pageDefence.obj.ScrollRectMonsterComposeLists.horizontalNormalizedPosition = fScroll;

                return;
            }
        }

        // Deselect path. OnUnClick sets isClick to false first, so every call below sees false.
        if (isClick)
        {
            OnUnClick();

            switch (eCardCmd)
            {
                case CardCmd.eEquipSaleItem:
                    {
                        pageDefence.obj.RemoveSaleEquipment(dataPlayerMonster);
                        break;
                    }
                case CardCmd.eEquipChangeItem:
                    {
                        pageDefence.obj.RemoveEquipmentChangeUnit(this);
                        break;
                    }
                case CardCmd.eMaterialTortureMonster:
                    {
                        // uUnitID is the id cached by RefreshMonDesc.
                        pageDefence.obj.SelectTortureMosnter(uUnitID, true);
                        break;
                    }
                case CardCmd.eMaterialTortureTool:
                    {
                        // Unboxes objSimpleValue; see InitSimpleCard for the types this cast
                        // accepts.
                        pageDefence.obj.SelectTortureTool((TortureToolKey)objSimpleValue, true);
                        break;
                    }
                case CardCmd.eMaterialPrisoner:
                    {
                        pageDefence.obj.SelectTorturePrisoner(uPrisonerID, true);
                        break;
                    }
                case CardCmd.ePrisoner:
                    {
                        // Prisoner selection uses the unit's sID, not the prisoner's uID.
                        pageDefence.obj.SetSelectItem(ItemType.eHero, sPrisonerID, true);
                        pageDefence.obj.goCardSelectSave.SetActive(false);
                        break;
                    }
                case CardCmd.eMonSaleItem:
                    {
                        pageDefence.obj.RemoveSaleMonster(dataPlayerMonster.uID);
                        break;
                    }
                case CardCmd.eMWComposeItem:
                    {
                        pageDefence.obj.listComposeMon.Remove(dataPlayerMonster);

                        pageDefence.obj.SetTopDesc(true, BData.GetStrings("UI0155"));

                        // The confirm button hides once no material remains, and the preview card
                        // is redrawn from the current MW data without compare values.
                        if(pageDefence.obj.listComposeMon.Count < 1)
                        {
                            pageDefence.obj.goMWComposeConfirm.SetActive(false);
                        }

                        // UI리셋
                        pageDefence.obj.itemMWComposeCard.InitUnitCard(CardCmd.eUnitDetail, GC.current.dataMW);

                        break;
                    }
                case CardCmd.eMonEquipmentSet:
                    {
                        pageDefence.obj.goMWComposeConfirm.SetActive(false);
                        break;
                    }
                case CardCmd.eMonComposeChoice:
                    {
                        // isClick is already false here because OnUnClick ran first.
                        pageDefence.obj.SelectMonComposeChoice(null, isClick);
                        break;
                    }
                case CardCmd.eSpAstrologerMon:
                case CardCmd.eMonsterLvUpItem:
                    {
                        pageDefence.obj.goPlayerCardListSelect.SetActive(false);
                        pageDefence.obj.SetSelectItem(ItemType.eUnit, dataPlayerMonster, true);
                        break;
                    }
                case CardCmd.eRoomLvUpItem:
                    {
                        pageDefence.obj.goPlayerCardListSelect.SetActive(false);
                        pageDefence.obj.SetSelectItem(ItemType.eRoom, dataPlayerArea, true);
                        break;
                    }
                case CardCmd.eRoomChangeItem:
                case CardCmd.eRoomDestroyItem:
                case CardCmd.eRoomPromoteItem:
                case CardCmd.eRoomDestroyPromoteFailItem:
                    {
                        // Room commands select the area by uID and close the card-list
                        // confirmation.
                        pageDefence.obj.SetSelectItem(ItemType.eUID, dataPlayerArea.uID, true);
                        pageDefence.obj.goPlayerCardListSelect.SetActive(false);
                        break;
                    }
                case CardCmd.ePrisonerNowFallen:
                    {
                        pageDefence.obj.SetSelectItem(ItemType.eUID, uPrisonerID, true);
                        pageDefence.obj.goPlayerCardListSelect.SetActive(false);
                        break;
                    }
                case CardCmd.eMonChangeItem:
                case CardCmd.eMonDestroyItem:
                case CardCmd.eMonPromoteItem:
                    {
                        pageDefence.obj.SetSelectItem(ItemType.eUID, dataPlayerMonster.uID, true);
                        pageDefence.obj.goPlayerCardListSelect.SetActive(false);
                        break;
                    }
                case CardCmd.eRoom:
                    {
                        pageDefence.obj.SetSelectItem(ItemType.eRoom, dataPlayerArea, true);
                        pageDefence.obj.goCardSelectSave.SetActive(false);
                        break;
                    }
                case CardCmd.eCulture:
                    {
                        pageDefence.obj.SetSelectItem(ItemType.eUnit, dataPlayerMonster, true);
                        pageDefence.obj.goCardSelectSave.SetActive(false);
                        break;
                    }
                case CardCmd.eEgg:
                    {
                        pageDefence.obj.SetSelectItem(ItemType.eEgg, sEggID, true);
                        pageDefence.obj.goCardSelectSave.SetActive(false);
                        break;
                    }
                case CardCmd.eMWCompose:
                    {
                        pageDefence.obj.goCardSelectSave.SetActive(false);
                        break;
                    }
                case CardCmd.eEquipment:
                case CardCmd.eRareEquipment:
                    {
                        pageDefence.obj.goCardSelectSave.SetActive(false);
                        pageDefence.obj.SetSelectItem(ItemType.eEquipment, dataPlayerEquipment, true);
                        break;
                    }
                case CardCmd.eRoomUpgradeItem:
                    {
                        pageDefence.obj.SetSelectItem(ItemType.eUID, dataPlayerArea.uID, true);
                        break;
                    }
                case CardCmd.eMonUpgradeItem:
                    {
                        pageDefence.obj.SetSelectItem(ItemType.eUID, dataPlayerMonster.uID, true);
                        // Unlike the other deselect cases, this one leaves goPlayerCardListSelect
                        // active.
                        pageDefence.obj.goPlayerCardListSelect.SetActive(true);
                        break;
                    }
                case CardCmd.eMonCompose:
                    {
                        pageDefence.obj.goCardSelectSave.SetActive(false);
                        break;
                    }
                case CardCmd.eRelicDestroyItem:
                case CardCmd.eRelic:
                    {
                        pageDefence.obj.SetSelectItem(ItemType.eRelic, eRelicKey, true);
                        pageDefence.obj.goCardSelectSave.SetActive(false);
                        break;
                    }
                case CardCmd.eBook:
                    {
                        pageDefence.obj.SetSelectItem(ItemType.eBook, eBookKey, true);
                        pageDefence.obj.goCardSelectSave.SetActive(false);
                        break;
                    }
            }

            // Returns before the sound, so the sound plays only on selection.
            return;
        }
        else
        {
            // Select path.
            if (strTooltip.Length > 0)
            {
                ShowTooltip();
            }

            if (eCardCmd != CardCmd.eMonComposeItem && pageDefence.obj != null) //페이지가 닫혔을 때 해당 처리 시 리셋 문제
            {
                pageDefence.obj.AllCardUnClick();
            }
            
            // Set before the switch below; the equipment-change and compose cases may set it back.
            isClick = true;

            if (pageDefence.obj != null)
            {
                // Records on the page which command made the selection.
                pageDefence.obj.eCardSelectCmd = eCardCmd;
            }

            switch (eCardCmd)
            {
                case CardCmd.ePrisonerNowFallen:
                    {
                        pageDefence.obj.goPlayerCardListSelect.SetActive(true);
                        pageDefence.obj.SetSelectItem(ItemType.eUID, uPrisonerID, false);
                        break;
                    }
                case CardCmd.eEquipSaleItem:
                    {
                        pageDefence.obj.AddSaleEquipment(dataPlayerMonster);
                        break;
                    }
                case CardCmd.eEquipChangeItem:
                    {
                        // The page decides membership, and the card's highlight mirrors whether
                        // the unit ended up in dataEquipChangeMonster.
                        pageDefence.obj.SelectEquipmentChangeUnit(dataPlayerMonster);

                        if(pageDefence.obj.dataEquipChangeMonster.Contains(dataPlayerMonster))
                        {
                            isClick = true;
                        }
                        else
                        {
                            isClick = false;
                        }

                        break;
                    }
                case CardCmd.eRoomLvUpItem:
                    {
                        pageDefence.obj.goPlayerCardListSelect.SetActive(true);
                        pageDefence.obj.SetSelectItem(ItemType.eRoom, dataPlayerArea, false);
                        break;
                    }
                case CardCmd.eMonsterLvUpItem:
                    {
                        pageDefence.obj.goPlayerCardListSelect.SetActive(true);
                        pageDefence.obj.SetSelectItem(ItemType.eUnit, dataPlayerMonster, false);
                        break;
                    }
                case CardCmd.eMaterialTortureMonster:
                    {
                        pageDefence.obj.SelectTortureMosnter(uUnitID, false);
                        break;
                    }
                case CardCmd.eMaterialTortureTool:
                    {
                        pageDefence.obj.SelectTortureTool((TortureToolKey)objSimpleValue, false);
                        break;
                    }
                case CardCmd.eMaterialPrisoner:
                    {
                        pageDefence.obj.SelectTorturePrisoner(uPrisonerID, false);
                        break;
                    }
                case CardCmd.ePrisoner:
                    {
                        pageDefence.obj.SetSelectItem(ItemType.eHero, sPrisonerID, false);
                        pageDefence.obj.goCardSelectSave.SetActive(true);

                        // The PlayerPrefs flag makes the corrupted-hero tutorial show only once on
                        // this device.
                        if (PlayerPrefs.GetInt("TutorialCorruptedHero", 0) == 0)
                        {
                            pageDefence.obj.ShowTutorial(TutorialKinds.eCorruptedHero);
                            PlayerPrefs.SetInt("TutorialCorruptedHero", 1);
                        }
                        break;
                    }
                case CardCmd.eMonSaleItem:
                    {
                        pageDefence.obj.AddSaleMonster(dataPlayerMonster.uID);
                        break;
                    }
                case CardCmd.eSpAstrologerMon:
                    {
                        pageDefence.obj.goPlayerCardListSelect.SetActive(true);
                        pageDefence.obj.SetSelectItem(ItemType.eUnit, dataPlayerMonster, false);
                        break;
                    }
                case CardCmd.eMonComposeChoice:
                    {
                        pageDefence.obj.SelectMonComposeChoice(dataPlayerMonster, isClick);
                        break;
                    }
                case CardCmd.eMonEquipmentSet:
                    {
                        pageDefence.obj.goMWComposeConfirm.SetActive(true);
                        pageDefence.obj.SetSelectItem(ItemType.eUID, dataPlayerMonster.uID, false);
                        break;
                    }
                case CardCmd.eEquipment:
                case CardCmd.eRareEquipment:
                    {
                        pageDefence.obj.goCardSelectSave.SetActive(true);
                        pageDefence.obj.SetSelectItem(ItemType.eEquipment, dataPlayerEquipment, false);
                        break;
                    }
                case CardCmd.eMWComposeItem:
                    {
                        // MW compose takes a single material, so the list is cleared and refilled
                        // with this monster.
                        pageDefence.obj.listComposeMon.Clear();
                        pageDefence.obj.listComposeMon.Add(dataPlayerMonster);

                        pageDefence.obj.SetTopDesc(false, string.Empty);
                        if (!pageDefence.obj.goMWComposeConfirm.activeSelf && pageDefence.obj.listComposeMon.Count == 1)
                        {
                            pageDefence.obj.goMWComposeConfirm.SetActive(true);
                        }
                        
                        // Simulates the merge on a copy of the MW: it adds the accumulated
                        // experience times GC.fMWComposeExp, rounded, then levels up while
                        // experience covers the need. The loop exits only once nNewExp falls below
                        // GC.CalcNeedExpMonster, so each LevelUpPlayerMonster call has to lower
                        // the first or raise the second.
                        PlayerMonsterData dataCalcBase = GC.current.dataMW.copy;
                        long nAddedAccuExp = Mathf.RoundToInt(GC.GetAccuMonExp(dataPlayerMonster) * GC.fMWComposeExp);
                        dataCalcBase.nNewExp += nAddedAccuExp;
                        while (dataCalcBase.nNewExp >= GC.CalcNeedExpMonster(dataCalcBase.nLevel, dataCalcBase.byGrade))
                        {
                            GC.LevelUpPlayerMonster(dataCalcBase, false);
                        }

                        // Differences between the simulated copy and the live MW feed the compare
                        // view. Stat gaps are truncated to int, so 12.9 becomes 12.
                        int nTempLv = dataCalcBase.nLevel - GC.current.dataMW.nLevel;
                        int nTempAtk = (int)(GC.GetBaseStat(dataCalcBase).fCalcAtk - GC.GetBaseStat(GC.current.dataMW).fCalcAtk);
                        int nTempDef = (int)(GC.GetBaseStat(dataCalcBase).fCalcDef - GC.GetBaseStat(GC.current.dataMW).fCalcDef);
                        int nTempHP = (int)(GC.GetBaseStat(dataCalcBase).fCalcHP - GC.GetBaseStat(GC.current.dataMW).fCalcHP);
                        // Leftover experience ratio for the compare text; it is 0 when either side
                        // is zero.
                        float fExp = (dataCalcBase.nNewExp > 0 && GC.CalcNeedExpMonster(dataCalcBase.nLevel,dataCalcBase.byGrade) > 0) ? dataCalcBase.nNewExp / (float)GC.CalcNeedExpMonster(dataCalcBase.nLevel,dataCalcBase.byGrade) : 0f;
                        
                        pageDefence.obj.itemMWComposeCard.InitUnitCard(CardCmd.eUnitDetail, GC.current.dataMW, null, true, nTempLv, nTempHP, nTempAtk, nTempDef, fExp);

                        break;
                    }
                //융합몬스터가 1마리 선택된 상태
                case CardCmd.eMWCompose:
                    {
                        pageDefence.obj.goCardSelectSave.SetActive(true);                        
                        break;
                    }
                //몬스터 융합 선택 (5.4)
                case CardCmd.eMonComposeItem:
                    {
                        // At most two picks are allowed. A third click deselects itself, shows a
                        // message and returns before the sound.
                        if ( pageDefence.obj.listComposeMon.Count >= 2)
                        {
                            isClick = false;
                            UIMgr.SetMsg(BData.GetStrings("UI0147"), true);
                            return;
                        }

                        float fScroll = pageDefence.obj.ScrollRectMonsterComposeLists.horizontalNormalizedPosition;

                        if(GC.tooltip != null)
                        {
                            GC.tooltip.gameObject.SetActive(false);
                        }

                        pageDefence.obj.listComposeMon.Add(dataPlayerMonster);

                        //비어있는 슬롯을 채움
                        if (!pageDefence.obj.monsterComposeFirst.gameObject.activeSelf)
                        {
                            // Fills the free slot: the slot card is initialised, marked selected
                            // and given its tooltip, and then the list is re-sorted.
                            pageDefence.obj.monsterComposeFirst.gameObject.SetActive(true);
                            pageDefence.obj.monsterComposeFirst.InitUnitCard(CardCmd.eMonComposeItem, dataPlayerMonster);
                            pageDefence.obj.monsterComposeFirst.isClick = true;

                            if (pageDefence.obj.monsterComposeFirst.strTooltip.Length > 0)
                            {
                                GC.SetTooltip(pageDefence.obj.monsterComposeFirst.strTooltip, pageDefence.obj.monsterComposeFirst.rtTransform, pageDefence.obj.rtTopBoard);
                            }
                            pageDefence.obj.goPlayerCardListSelect.SetActive(false);

                            pageDefence.obj.SortMonsterComposeList(true); 
                        }
                        else
                        {
                            pageDefence.obj.monsterComposeSecond.gameObject.SetActive(true);
                            pageDefence.obj.monsterComposeSecond.InitUnitCard(CardCmd.eMonComposeItem, dataPlayerMonster);
                            pageDefence.obj.monsterComposeSecond.isClick = true;

                             if (pageDefence.obj.monsterComposeSecond.strTooltip.Length > 0)
                            {
                                GC.SetTooltip(pageDefence.obj.monsterComposeSecond.strTooltip, pageDefence.obj.monsterComposeSecond.rtTransform, pageDefence.obj.rtTopBoard);
                            }

                            pageDefence.obj.SortMonsterComposeList(true); 
                        }

                        pageDefence.obj.SetTopDesc(true, BData.GetStrings("UI0148").Replace("[V1]", pageDefence.obj.listComposeMon.Count.ToString()).Replace("[V2]", 2 + string.Empty));
                        pageDefence.obj.ScrollRectMonsterComposeLists.horizontalNormalizedPosition = fScroll;
                        // The core-choice panel appears when the second pick arrives.
                        if (!pageDefence.obj.goMonsterComposeSelect.activeSelf && pageDefence.obj.listComposeMon.Count == 2)
                        {
                            pageDefence.obj.goMonsterComposeSelect.SetActive(true);                             
                        }

                        break;
                    }
                case CardCmd.eMonCompose:
                    {
                        pageDefence.obj.goCardSelectSave.SetActive(true);
                        break;
                    }
                case CardCmd.eRoom:
                    {
                        pageDefence.obj.SetSelectItem(ItemType.eRoom, dataPlayerArea, false);
                        pageDefence.obj.goCardSelectSave.SetActive(true);
                        break;
                    }
                case CardCmd.eAction:
                    {
                        if(!pageDefence.obj.bTopActionCardMenu)
                        {
                            Vector2 screenPosition = RectTransformUtility.WorldToScreenPoint(Camera.main, transform.position);
                            // Direction from the card's screen x: the left half gives 2, the exact
                            // centre 1, and the right half 0.
                            int nDir = (screenPosition.x < Screen.width * 0.5f) ? 2 : (screenPosition.x == Screen.width * 0.5f) ? 1 : 0;

                            pageDefence.obj.selectActionTree(dataAction.eKey, nActionCardIdxX, nActionCardIdxY, nDir);
                            // The card hides itself after passing the choice on; while the top
                            // action menu is open, a click only deselects.
                            gameObject.SetActive(false);
                        }
                        else
                        {
                            OnUnClick();
                        }                        
                        break;
                    }
                case CardCmd.eRelic:
                case CardCmd.eRelicDestroyItem:
                    {
                        pageDefence.obj.SetSelectItem(ItemType.eRelic, eRelicKey, false);
                        pageDefence.obj.goCardSelectSave.SetActive(true);
                        break;
                    }
                case CardCmd.eEgg:
                    {
                        pageDefence.obj.SetSelectItem(ItemType.eEgg, sEggID, false);
                        pageDefence.obj.goCardSelectSave.SetActive(true);
                        break;
                    }
                case CardCmd.eCulture:
                    {
                        pageDefence.obj.SetSelectItem(ItemType.eUnit, dataPlayerMonster, false);
                        pageDefence.obj.goCardSelectSave.SetActive(true);
                        break;
                    }
                case CardCmd.eRest:
                    {
                        // The rest offer quotes 30 percent of GC.statMW.fCalcHP in N0 format, so
                        // 1,000 HP shows 300.
                        UIMgr.SetYesOrNo("Rest", BData.GetStrings("UI0075").Replace("[1]", "<color='#00ff00'>" + (GC.statMW.fCalcHP * 0.3f).ToString("N0") + "</color>"));
                        break;
                    }
                case CardCmd.eRoomUpgrade:
                    {
                        break;
                    }
                case CardCmd.eMonUpgrade:
                    {
                        pageDefence.obj.SettingUI(UIActionType.eViewCardList);
                        pageDefence.obj.InitPlayerCardList(CardCmd.eMonUpgrade);
                        break;
                    }
                case CardCmd.eRoomUpgradeItem:
                    {
                        // Upgrade preview: redraws with bTryUpgrade true, and OnUnClick later
                        // redraws with false.
                        RoomKey eKey = dataPlayerArea.eRoomID;
                        int nLv = dataPlayerArea.nLevel;
                        bool bUpg = dataPlayerArea.bRoomUpgrade;
                        bool bTryUpgrade = true;
                        int nUpgrade = dataPlayerArea.nUpgrade;
                        RefreshRoomDesc(eKey, nLv, bUpg, bTryUpgrade, false, 0, 0f, nUpgrade);
                        pageDefence.obj.SetSelectItem(ItemType.eUID, dataPlayerArea.uID, false);
                        pageDefence.obj.goCardSelectSave.SetActive(true);
                        break;
                    }
                case CardCmd.eMonUpgradeItem:
                    {
                        RefreshMonDesc(true);
                        pageDefence.obj.SetSelectItem(ItemType.eUID, dataPlayerMonster.uID, false);
                        pageDefence.obj.goPlayerCardListSelect.SetActive(true);
                        break;
                    }
                case CardCmd.eStore:
                    {
                        // objStoreItem is passed through according to its item type. Other types
                        // select nothing but still show the buy button.
                        if (eStoreItemType == ItemType.eRoom)
                        {
                            pageDefence.obj.SetSelectItem(ItemType.eRoom, objStoreItem, false);
                        }
                        else if (eStoreItemType == ItemType.eUnit)
                        {
                            pageDefence.obj.SetSelectItem(ItemType.eUnit, objStoreItem, false);
                        }
                        else if (eStoreItemType == ItemType.eRelic)
                        {
                            pageDefence.obj.SetSelectItem(ItemType.eRelic, objStoreItem, false);
                        }

                        pageDefence.obj.btnStoreBuy.gameObject.SetActive(true);
                        // Buy is enabled only when nPrice is at most GC.nRefGold, so an item
                        // priced 500 with 499 gold stays disabled.
                        pageDefence.obj.btnStoreBuy.interactable = nPrice <= GC.nRefGold;

                        pageDefence.obj.SettingLeftCard(pageDefence.obj.eSeleType, objStoreItem);
                        break;
                    }
                case CardCmd.eRoomChangeItem:
                case CardCmd.eRoomDestroyItem:
                case CardCmd.eRoomPromoteItem:
                case CardCmd.eRoomDestroyPromoteFailItem:
                    {
                        pageDefence.obj.SetSelectItem(ItemType.eUID, dataPlayerArea.uID, false);
                        pageDefence.obj.goPlayerCardListSelect.SetActive(true);
                        break;
                    }
                case CardCmd.eMonChangeItem:
                case CardCmd.eMonDestroyItem:
                case CardCmd.eMonPromoteItem:
                    {
                        pageDefence.obj.SetSelectItem(ItemType.eUID, dataPlayerMonster.uID, false);
                        pageDefence.obj.goPlayerCardListSelect.SetActive(true);
                        break;
                    }
                case CardCmd.eBook:
                    {
                        pageDefence.obj.SetSelectItem(ItemType.eBook, eBookKey, false);
                        pageDefence.obj.goCardSelectSave.SetActive(true);
                        break;
                    }
                // These commands only toggle the highlight and play the sound.
                case CardCmd.eRoomModi:
                case CardCmd.eBuildDeck:
                case CardCmd.ePlayerMonView:
                case CardCmd.ePlayerPrisonerView:
                {
                    break;
                }

                // Unknown commands show an error naming the command and skip the sound; isClick
                // has already been set to true above.
                default:
                    {
                        UIMgr.SetMsg(BData.GetStrings("UI0072") + "\n" + "(Error : " + eCardCmd + ")", true);
                        return;
                    }
            }
        }
        UIMgr.PlaySoundOneShot("DropBones01_selectCard");
    }

    /// <summary>
    /// Scales the card between vDefSize and 1.1 times it, growing when bClick is true and shrinking
    /// otherwise. Time runs on unscaled delta clamped at 1, and the end scale is written exactly
    /// after the loop.
    /// </summary>
    public IEnumerator ClickAni(bool bClick)
    {
        float fTime = 0f;
        float fSize = 0f;
        float fPlus = 0.1f;

        while (true)
        {
            fTime = Mathf.Min(1f, fTime + Time.unscaledDeltaTime * fTimeClickAni);

            if (bClick)
            {
                fSize = 1f + fTime * fPlus;
            }
            else
            {
                // Mirror of the growing curve: 1.1 at time 0 down to 1.0 at time 1.
                fSize = (1f + fPlus) - fTime * fPlus;                    
            }

            rtTransform.localScale = vDefSize * fSize;
               

            if (fTime >= 1f)
            {
                break;
            }

            yield return null;
        }

        if (bClick)
        {
            rtTransform.localScale = vDefSize * (1f + fPlus);
        }
        else
        {
            rtTransform.localScale = vDefSize;  
        }

        yield break;
    }

    /// <summary>
    /// The coroutine handle is not kept in cr, so ResetCard does not stop this animation.
    /// </summary>
    public void StartActionCardSelectAni()
    {
        StartCoroutine(ActionSelectAni());
    }

    /// <summary>
    /// Plays the upgrade particle at the card's current position, drops the card to y -500 and
    /// eases it back to 0 over one unscaled second with Back.Out. Over a second unscaled second it
    /// scales the card by 1 + 4·Exponential.Out. Scale is based on Vector2.one, not on vDefSize.
    /// </summary>
    IEnumerator ActionSelectAni()
    {
        float fTime = 0f;

        pageDefence.obj.ShowUpgradeParticle(rtTransform.anchoredPosition);

        rtTransform.anchoredPosition = new Vector2(0f, -500f);

        while(fTime < 1f)
        {
            fTime = Mathf.Min(1f, fTime + Time.unscaledDeltaTime);
            rtTransform.anchoredPosition = new Vector2(0f, -500f + (500f * Easing.Back.Out(fTime)));

            yield return null;
        }

        fTime = 0f;

        while (fTime < 1f)
        {
            fTime = Mathf.Min(1f, fTime + Time.unscaledDeltaTime);
            rtTransform.localScale = Vector2.one * (1 + 4f * Easing.Exponential.Out(fTime));
            
            yield return null;
        }
    }

    /// <summary>
    /// Anchors the card to the top-right corner and starts StartDisappear at the dungeon button's
    /// anchored position. StartDisappear resets the pivot to the centre before its first yield.
    /// </summary>
    public void ShowDisappear()
    {
        RectTransform btnDungeonRT = pageDefence.obj.btnTopBarDungeon.transform as RectTransform;

        rtTransform.anchorMin = rtTransform.anchorMax = new Vector2(1f, 1f);
        rtTransform.pivot = new Vector2(0.5f, 5f);

        StartCoroutine(StartDisappear(btnDungeonRT.anchoredPosition));
    }

    public void ShowDisappearRelic()
    {

    }

    /// <summary>
    /// Places nMax cards 300 units apart around the centre using x = -150·(nMax-1) + 300·nCnt, so
    /// three cards with nCnt 0, 1 and 2 land at -300, 0 and 300. nMax 1 centres the card, and zero
    /// or less leaves the position unchanged.
    /// </summary>
    public void ShowAcquire(int nCnt, int nMax)
    {
        if (nMax == 1)
        {
            rtTransform.anchoredPosition = Vector2.zero;
        }
        else if (nMax > 1)
        {
            rtTransform.anchoredPosition = new Vector2((-150 * (nMax - 1)) + (300 * nCnt), 0);
        }

        rtTransform.anchorMin = rtTransform.anchorMax = Vector2.one * 0.5f;

        StartCoroutine(StartAcquire());
    }

    /// <summary>
    /// Moves the card away from vStartPos by an offset built from GC.GetRandom results subtracted
    /// from -100 and -250, while fading it and scaling it by 0.8 times Exponential.Out. fTime grows
    /// by 0.7 per unscaled second, so the card hides after about 1.43 seconds.
    /// </summary>
    IEnumerator StartDisappear(Vector2 vStartPos)
    {
        rtTransform.anchoredPosition = vStartPos;
        Vector2 vMovePos = new Vector2(-100 - GC.GetRandom(0, 200), -250 - GC.GetRandom(0, 150));

        // A CanvasGroup created here ignores raycasts and interaction, so the animating card takes
        // no clicks; a group that already exists keeps its own settings.
        CanvasGroup cg = GetComponent<CanvasGroup>();
        if (cg == null)
        {
            cg = gameObject.AddComponent<CanvasGroup>();
            cg.blocksRaycasts = false;
            cg.interactable = false;
        }

        rtTransform.pivot = Vector2.one * 0.5f;
        cg.alpha = 1f;

        float fTime = 0;
        float fRate = 0;
        while (true)
        {
            fTime += Time.unscaledDeltaTime * 0.7f;
            fRate = Easing.Exponential.Out(fTime);

            cg.alpha = 1 - fTime;
            rtTransform.localScale = Vector3.one * 0.8f * fRate;
            rtTransform.anchoredPosition = vStartPos + vMovePos * fRate;

            if (fTime >= 1f)
            {
                gameObject.SetActive(false);
                yield break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Pops the card in from zero scale over half an unscaled second with the UICardSelect
    /// particle, and holds for 0.5 seconds. It then fades the card out over one unscaled second and
    /// deactivates it.
    /// </summary>
    IEnumerator StartAcquire()
    {
        CanvasGroup cg = GetComponent<CanvasGroup>();
        if (cg == null)
        {
            cg = gameObject.AddComponent<CanvasGroup>();
            cg.blocksRaycasts = false;
            cg.interactable = false;
        }

        cg.alpha = 1f;

        float fTime = 0;
        float fRate = 0;

        rtTransform.localScale = Vector3.zero;

        ParticleMgr.Play("UICardSelect", rtTransform.anchoredPosition);

        while (true)
        {
            fTime += Time.unscaledDeltaTime * 2f;
            fRate = Easing.Exponential.Out(fTime);

            rtTransform.localScale = Vector3.one * fRate;

            if (fTime >= 1f)
            {
                break;
            }

            yield return null;
        }

        // WaitForSeconds follows Time.timeScale, unlike the loops, so a time scale of zero halts
        // the sequence here.
        yield return new WaitForSeconds(0.5f);

        fTime = 0;
        cg.alpha = 1f;

        while (true)
        {
            fTime += Time.unscaledDeltaTime;

            cg.alpha = 1 - fTime;

            if (fTime >= 1f)
            {
                break;
            }

            yield return null;
        }

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Only unit cards respond, since they set both dataPlayerMonster and strEquipTooltip.
    /// </summary>
    public void OnClickMonEquipment()
    {
        if (dataPlayerMonster == null)
        {
            return;
        }

        if (strEquipTooltip.Length > 0)
        {
            GC.SetTooltip(strEquipTooltip, rtTransform, pageDefence.obj.rtTopBoard);
        }
    }

    /// <summary>
    /// Dictionary view of an equipment template. The data name is set first and then renamed by the
    /// stat-text rule for sIDs under 3000. Stars and icon follow, and the template's skill keys are
    /// appended to the tooltip as 'SkillKey&lt;key&gt;,'.
    /// </summary>
    public void InitEquipmentCardForDic(EquipmentData data, float fReSize = 1f)
    {
        ResetCard(fReSize);
        txtName.text = data.strName;
        txtDesc.gameObject.SetActive(false);
        imgDescBg.gameObject.SetActive(true);

        if (goNewStat == null)
        {
            SetEquipmentStatOldText(data, data.listSkill);
        }
        else
        {
            SetEquipmentStatNewText(data, data.listSkill);
        }

        RefreshGradeStar(data.byGrade);
        textType.text = BData.GetStrings("UI0156");
        imgEquipment.gameObject.SetActive(true);
        imgEquipment.sprite = data.sprite;
        gameObject.SetActive(true);

        for (int i = 0; i < data.listSkill.Count; ++i)
        {
            strTooltip += "SkillKey" + data.listSkill[i] + ",";
        }
    }

    /// <summary>
    /// Dictionary room card at level index 0. Unlike RefreshRoomDesc it needs no dataPlayerArea,
    /// and its tooltip is the plain room description.
    /// </summary>
    public void InitRoomCardForDic(RoomKey _eRoomKey, float fReSize = 1f)
    {
        ResetCard(fReSize);
        imgDescBg.gameObject.SetActive(true);
        txtDesc.gameObject.SetActive(true);

        textMonDescL.gameObject.SetActive(false);
        textMonDescR.gameObject.SetActive(false);

        rtRoomBG.gameObject.SetActive(true);
        imgMon.gameObject.SetActive(false);
        RefreshGradeStar(BData.GetRoom(_eRoomKey).byGrade);

        txtName.text = BData.GetRoom(_eRoomKey).strName;
        txtName.color = Color.white;

        switch (BData.GetRoom(_eRoomKey).eRoomType)
        {
            case RoomType.eFight: textType.text = BData.GetStrings("UI0002"); break;
            case RoomType.eTrap: textType.text = BData.GetStrings("UI0004"); break;
            case RoomType.eFunction: textType.text = BData.GetStrings("UI0006"); break;
            case RoomType.eShrine: textType.text = BData.GetStrings("UI0008"); break;
        }

        txtDesc.text = GC.GetRoomDesc(_eRoomKey,0);
        imgRoom.sprite = ResourceMgr.GetRoomSprite(_eRoomKey.ToString());
        strTooltip = BData.GetRoom(_eRoomKey).strDesc;

        gameObject.SetActive(true);
    }

    /// <summary>
    /// The relic dictionary card keeps the previous eCardCmd and sets no tooltip.
    /// </summary>
    public void InitRelicCardForDic(RelicKey _eRelicKey)
    {
        ResetCard();
        RefreshRelic(_eRelicKey);

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Prisoner card using the unit data's prisoner sprite. A mental gauge appears only when uID is
    /// positive and GC.GetPlayerPrisoner finds a record; -1 marks not found. Outside torture the
    /// gauge shows the mental percent tinted by GC.GetMentalColor at alpha 0.7. In torture mode it
    /// is gray and shows the days left.
    /// </summary>
    public void InitPrisonerCard( CardCmd eCardCmd, short sID, long uID = 0, float fResize = 1f, bool bTorture = false)
    {
        ResetCard(fResize);

        this.eCardCmd = eCardCmd;
        this.sPrisonerID = sID;
        this.uPrisonerID = uID;

        UnitData data = BData.GetUnit(sPrisonerID);

        imgMon.gameObject.SetActive(true);
        imgMon.sprite = data.imgPrisoner;
        txtName.text = data.strName;
        textType.text = BData.GetStrings("ui_prisoner");
        txtDesc.gameObject.SetActive(true);
        txtDesc.text = BData.GetStrings("ui_prisoner_desc");
        float fMental = -1f;
        if (uPrisonerID > 0)
        {
            if(GC.GetPlayerPrisoner(uID) != null)
            {
                fMental = GC.GetPlayerPrisoner(uID).fMentalPer;
            }
        }

        bool bView = fMental > -1f ? true : false;

        if (bView && imgMental != null)
        {
            imgMental.gameObject.SetActive(true);
            Color temp = GC.GetMentalColor(fMental);
            temp.a = 0.7f;

            if (!bTorture)
            {
                imgMental.color = temp;
                // P0 rounds to a whole percent, so 0.456 shows as 46%.
                textMental.text = fMental > -1f ? fMental.ToString("P0") : string.Empty;
            }
            else
            {
                imgMental.color = Color.gray;

                bool bFind = false;

                if (uPrisonerID > 0)
                {
                    // Copies the dictionary values into a list and uses the first torture entry
                    // that names this prisoner.
                    List<PlayerTortureData> listTorture = new List<PlayerTortureData>(GC.current.dictTorture.Values);
                    for (int i = 0; i < listTorture.Count; ++i)
                    {
                        if (listTorture[i].uPrisonerID == uPrisonerID)
                        {
                            // Days left shown as D-n: nEndDay 12 with nRefDay 9 gives D-3.
                            textMental.text = "D-" + ((int)listTorture[i].nEndDay - (int)GC.nRefDay).ToString("N0");
                            bFind = true;
                            break;
                        }
                    }
                }
                // Without a matching torture record the gauge shows ???.
                if(!bFind)
                {
                    imgMental.color = Color.gray;
                    textMental.text = "???";
                }
            }
        }

        imgMon.gameObject.SetActive(true);
        // The placement-state icon here shows the torture sprite only when bTorture is set.
        imgMonBatchState.gameObject.SetActive(bTorture);

        if (bTorture)
        {
            imgMonBatchState.sprite = ResourceMgr.GetEtcSprite("ddtorture");
        }

        RefreshGradeStar(data.byGrade);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Dictionary view built from static unit data: base stats and start skills, with no equipment
    /// or compare values. ResetCard runs before the null check, so null data leaves a reset card in
    /// its earlier active state. bHeroStat reveals hero stats that would otherwise show '?', and
    /// bSkillTooltip adds the start skills to the tooltip.
    /// </summary>
    public void InitUnitCardForDic(UnitData data, float fReSize = 1f, bool bHeroStat = false, bool bSkillTooltip = false, bool bTorture = false)
    {
        ResetCard(fReSize);
        
        if (data == null)
        {
            return;
        }

        imgMon.gameObject.SetActive(true);
        imgMon.sprite = data.imgIdle;

        txtName.text = data.strName;

        if(data.isHero)
        {
            textType.text = BData.GetStrings("UI0103");
        }
        else
        {
            textType.text = BData.GetStrings("UI0012");
        }

        txtDesc.gameObject.SetActive(false);

        if (goNewStat == null)
        {
            SetUnitStatOldText(data.isHero, data.fHPBase, data.fATKBase, data.fDEFBase, data.listStartSkill, null, 0, 0, 0, false, false, bHeroStat);
        }
        else
        {
            SetUnitStatNewText(data.isHero, data.fHPBase, data.fATKBase, data.fDEFBase, data.listStartSkill, null, 0, 0, 0, false, false, bHeroStat);
        }

        RefreshGradeStar(data.byGrade);

        if (bSkillTooltip)
        {
            for (int i = 0; i < data.listStartSkill.Count; ++i)
            {
                strTooltip += "SkillKey" + data.listStartSkill[i] + ",";
            }
        }

        imgMon.gameObject.SetActive(true);
        imgMonBatchState.gameObject.SetActive(bTorture);

        if (bTorture)
        {
            imgMonBatchState.sprite = ResourceMgr.GetEtcSprite("ddtorture");
        }
            gameObject.SetActive(true);
    }

    /// <summary>
    /// Grade 5 shows only sixGradeStar. Grades 0 to 4 light listGradeStar[0] through [byGrade], so
    /// grade 2 lights three stars, and higher grades show nothing. Stars are only turned on here,
    /// so this depends on ResetCard having hidden them first.
    /// </summary>
    void RefreshGradeStar(byte byGrade)
    {
        switch(byGrade)
        {
            case 5:
                sixGradeStar.gameObject.SetActive(true);
                break;

            default:
                {
                    if (byGrade > 5)
                    {
                        break;
                    }

                    sixGradeStar.gameObject.SetActive(false);

                    for (int i = 0; i <= byGrade; ++i)
                    {
                        if (i < listGradeStar.Count)
                        {
                            listGradeStar[i].gameObject.SetActive(true);
                        }
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Selected cards share one highlight colour. Unselected isMW cards outside rebirth store
    /// detail use their own colour, and every other card uses the ResetCard default.
    /// </summary>
    void RefreshCardFrame()
    {
        if (isMW && eCardCmd != CardCmd.eRebirthStoreDetail)
        {
            imgCardFrame.color = isClick ? new Color(255 / 255f, 255 / 255f, 124 / 255f) : new Color(255 / 255f, 0 / 255f, 60 / 255f);
        }
        else
        {
            imgCardFrame.color = isClick ? new Color(255 / 255f, 255 / 255f, 124 / 255f) : new Color(145 / 255f, 85 / 255f, 50 / 255f);
        }
    }

    /// <summary>
    /// Draws the before unit with deltas toward the after state, and a null after draws it plainly.
    /// bMW is a reference check against GC.current.dataMW, so a copy of the MW does not count.
    /// </summary>
    public void SetUnitCompareDesc(PlayerMonsterData dataBefore, PlayerMonsterData dataAfter)
    {
        if(dataAfter == null)
        {
            RefreshMonDesc(false);                   
            return;
        }

        bool bMW = dataBefore == GC.current.dataMW;

        BattleStat before = GC.GetBaseStat(dataBefore, dataBefore.bUpgrade, dataBefore.nUpgrade, bMW);
        BattleStat after = GC.GetBaseStat(dataAfter, dataAfter.bUpgrade, dataAfter.nUpgrade, bMW);

        int nLv = (int)dataAfter.nLevel - (int)dataBefore.nLevel;
        
        // Adding 0.001 before RoundToInt pushes exact halves upward: Mathf.RoundToInt rounds 2.5
        // to the even 2, but 2.501 rounds to 3.
        RefreshMonDesc(false, null, true, nLv, Mathf.RoundToInt(after.fCalcHP + 0.001f - before.fCalcHP)
                                            , Mathf.RoundToInt(after.fCalcAtk + 0.001f - before.fCalcAtk)
                                            , Mathf.RoundToInt(after.fCalcDef + 0.001f - before.fCalcDef), dataAfter.fNewExpRate);
    }

    /// <summary>
    /// A null after draws the current state with no preview. Otherwise the before room is shown
    /// with the level delta, the after state's experience rate and the after state's upgrade count.
    /// </summary>
    public void SetRoomCompareDesc(PlayerAreaData dataBefore, PlayerAreaData dataAfter)
    {
        if(dataAfter == null)
        {
            RoomKey eKey = dataBefore.eRoomID;
            int nLv = dataBefore.nLevel;
            bool bUpg = dataBefore.bRoomUpgrade;
            bool bTryUpgrade = false;
            int nUpgrade = dataBefore.nUpgrade;
            RefreshRoomDesc(eKey, nLv, bUpg, bTryUpgrade, false, 0, 0f, nUpgrade);
            return;
        }

        RefreshRoomDesc(dataBefore.eRoomID, dataBefore.nLevel, dataBefore.bRoomUpgrade, false, true, dataAfter.nLevel - dataBefore.nLevel, dataAfter.fNewExpRate, dataAfter.nUpgrade);
    }

    /// <summary>
    /// Falls back to the card's own rect when the defence page is gone.
    /// </summary>
    public void ShowTooltip()
    {
        GC.SetTooltip(strTooltip, rtTransform, pageDefence.obj != null ? pageDefence.obj.rtTopBoard : rtTransform);
    }
}
