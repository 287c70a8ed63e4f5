/*
 * Sets up one priced card row in the dark dealer store from either a prisoner or a monster, then
 * lets it be selected and reports that to the defence page. Both InitStoreItem overloads store the
 * command and price, fill the card, clear any selection and show the row. OnClick then uses the
 * stored command and equip flag to decide whether selecting is allowed.
 */
using CALMENO;
using UnityEngine;
using UnityEngine.UI;

public class ScrollItemDarkStore : MonoBehaviour
{
	public ScrollItemCard itemCard;

	public Text txtPrice;

	[HideInInspector]
	public bool isClick;

	public PlayerPrisonerData dataPrisoner;

	public PlayerMonsterData dataMonster;

	private long uPrice;

	protected bool bCanBeEquip;

	protected CardCmd cmd;

	public void InitStoreItem(CardCmd cardcmd, PlayerPrisonerData data, long uPrice)
	{
		cmd = cardcmd;
		this.uPrice = uPrice;
		dataPrisoner = data;
		itemCard.InitPrisonerCard(cardcmd, data.sID, data.uID, 1f, data.isTorture);
		// N0 adds group separators with no decimals, so a price of 12500 shows as 12,500 in an
		// English culture.
		txtPrice.text = this.uPrice.ToString("N0");
		// Prisoner items are always treated as equippable, so only a monster item can be refused
		// in OnClick.
		bCanBeEquip = true;
		OnUnClick();
		base.gameObject.SetActive(true);
	}

	public void InitStoreItem(CardCmd cardcmd, PlayerMonsterData data, long uPrice)
	{
		cmd = cardcmd;
		this.uPrice = uPrice;
		dataMonster = data;
		itemCard.InitUnitCard(cardcmd, data);
		txtPrice.text = this.uPrice.ToString("N0");
		bCanBeEquip = BData.GetUnit(data.sID).bBeEquip;
		OnUnClick();
		base.gameObject.SetActive(true);
	}

	public void OnClick()
	{
		// With the consciousness command, a monster that cannot be equipped only gets a message,
		// and its selection state stays as it was.
		if (cmd == CardCmd.eMonConsciousness && !bCanBeEquip)
		{
			UIMgr.SetMsg(BData.GetStrings("ui_cant_make_to_equip"), bConfirm: true);
			return;
		}
		isClick = !isClick;
		// Kept equal to the card's own flag so both report the same selection.
		itemCard.isClick = isClick;
		if (isClick)
		{
			pageDefence.obj.SelectDarkDealerItem(this, bNull: false);
			GC.SetTooltip(itemCard.strTooltip, itemCard.rtTransform, pageDefence.obj.rtTopBoard);
		}
		else
		{
			pageDefence.obj.SelectDarkDealerItem(this, bNull: true);
		}
	}

	public void OnUnClick()
	{
		isClick = false;
		if (itemCard.isClick)
		{
			itemCard.isClick = false;
		}
	}
}
