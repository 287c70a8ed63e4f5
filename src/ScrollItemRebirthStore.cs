/*
 * Shows one rebirth store entry as a card. InitItem sizes the row to the card, optionally shows
 * the total bought against the maximum and the return cost, then picks the card setup by
 * subcategory. Most unlock categories parse data.strValue into their key enum, while unit
 * categories use fValue cast to a short unit id. OnClick toggles the card's selection, telling
 * PopupRebirthStore which key is chosen and showing or hiding the tooltip.
 */
using UnityEngine;
using UnityEngine.UI;
using CALMENO;

public class ScrollItemRebirthStore : MonoBehaviour
{
    public RectTransform rtMainPanel;
    public RectTransform rtPopup;
    public Text txtName;
    public Text txtDesc;
    public Text txtCost;
    public Button btnBuy;
    public ScrollItemCard itemCard;
    public RectTransform rt;
    public RebirthStoreData data;
    public GameObject goAccBuyCnt;
    public Text textAccBuyCnt;
    public GameObject goAlreadyBuy;
    public Text textRetrunMaseog;

    public void InitItem(RebirthStoreData _data, RebirthStorePackData _dataPack = null, bool bBuyCnt = false, bool bBuyChk = false)
    {
        data = _data;
        // Matching the row size to the card keeps the scroll layout in step with the card.
        rt.sizeDelta = itemCard.rtTransform.sizeDelta;
        if (goAccBuyCnt != null)
        {
            goAccBuyCnt.SetActive(bBuyCnt);
            textAccBuyCnt.text = "(" + GC.GetRebirthStoreTotalBuyCnt(data.eKey) + " / " + data.nMax + ")";
        }
        if (goAlreadyBuy != null)
        {
            goAlreadyBuy.gameObject.SetActive(bBuyChk);
            textRetrunMaseog.text = "x " + GC.GetReturnMaseogCost(data.eKey).ToString("N0");
        }
        // Enum.Parse throws when strValue names no enum member; a subcategory with no case gets no
        // card setup, but the row is still activated.
        switch (_data.eSubCategory)
        {
            case RebirthStoreCategory.eUnlockRelic:
                itemCard.InitRelicCard(CardCmd.eRebirthStoreDetail, (RelicKey)System.Enum.Parse(typeof(RelicKey), _data.strValue));
                break;
            case RebirthStoreCategory.eUnlockEvent:
                itemCard.InitEventCard(CardCmd.eRebirthStoreDetail, data, (EventKey)System.Enum.Parse(typeof(EventKey), _data.strValue));
                break;
            case RebirthStoreCategory.eUnlockWorld:
                itemCard.InitWorldCard(CardCmd.eRebirthStoreDetail, (WorldKey)System.Enum.Parse(typeof(WorldKey), _data.strValue));
                break;
            case RebirthStoreCategory.eUnlockRoom:
                itemCard.InitRoomCard(CardCmd.eRebirthStoreDetail, GC.GetNewPlayerRoom((RoomKey)System.Enum.Parse(typeof(RoomKey), _data.strValue), 0, 0));
                break;
            case RebirthStoreCategory.eUnlockMW:
            case RebirthStoreCategory.eUnlockUnit:
                // fValue holds the unit id as a float and the cast drops any fraction, so 12.0
                // becomes unit 12.
                itemCard.InitUnitCard(CardCmd.eRebirthStoreDetail, GC.GetNewPlayerMonsterData((short)_data.fValue, 0, -1, null, 0, false, 0, 0));
                break;
            case RebirthStoreCategory.eAbility:
            case RebirthStoreCategory.eWakeMW:
                itemCard.InitAbilityCard(CardCmd.eRebirthStoreDetail, _data);
                break;
            case RebirthStoreCategory.eFunction:
                itemCard.InitFunctionCard(CardCmd.eRebirthStoreDetail, _data);
                break;
            case RebirthStoreCategory.eUnlockSkill:
                itemCard.InitUnlockSkillCard(CardCmd.eRebirthStoreDetail, (SkillKey)System.Enum.Parse(typeof(SkillKey), _data.strValue));
                break;
            case RebirthStoreCategory.eUnlockEquip:
                itemCard.InitUnlockEquipment(CardCmd.eRebirthStoreDetail, _data.eKey);
                break;
            case RebirthStoreCategory.eUnlockTorture:
                TortureToolKey eKey = (TortureToolKey)System.Enum.Parse(typeof(TortureToolKey), data.strValue);
                TortureToolData tooldata = BData.GetTortureToolData(eKey);
                itemCard.InitSimpleCard(CardCmd.eRebirthStoreDetail, tooldata.strName, BData.GetStrings("ui_torturetool"), tooldata.strDesc, tooldata.icon, GC.vTortureSize);
                break;
            case RebirthStoreCategory.eUnlockSkin:
                itemCard.InitSimpleCard(CardCmd.eRebirthStoreDetail, GC.GetRebirthStoreName(data.eKey), BData.GetStrings("ui_skin"), GC.GetRebirthStoreDesc(data.eKey), data.icon, GC.vRebirthStoreSkinSize);
                break;
        }
        this.gameObject.SetActive(true);
    }

    public void OnClick()
    {
        // Selecting passes this entry's key to the popup and shows the tooltip; deselecting passes
        // ValueKey.eNone and hides any open tooltip.
        itemCard.isClick = itemCard.isClick ? false : true;
        if (itemCard.isClick)
        {
            PopupRebirthStore.single.SelectUnlockCard(data.eKey);

            GC.SetTooltip(itemCard.strTooltip, rt, rtMainPanel, false, rtPopup, 0f, true);
        }
        else
        {
            PopupRebirthStore.single.SelectUnlockCard(ValueKey.eNone);
            if (GC.tooltip != null)
                GC.tooltip.gameObject.SetActive(false);
        }
    }

    public void ItemBuy()
    {

    }
}
