/*
 * Drives one entry in the action store list. It binds an ActionStoreData entry to a card, a price
 * label and an optional tooltip, and toggles the entry's selection. InitStoreItem loads the data
 * for a key and must run before uPrice, Refresh or OnClick, because each of them reads data.eKey.
 * For the two modification keys, Refresh counts how many unlocked recipes the player's current
 * stock covers and shows that number through goAble and txtAble. InitMonsterSale and
 * InitEquipmentSale reuse the row as a sale entry and take the price from the sale price calls
 * instead. OnClick toggles isClick and drives the shared select button on pageDefence.obj.
 */
using CALMENO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollItemActionStore : MonoBehaviour
{
	public GameObject goAble;
	public Text txtAble;
	public ScrollItemCard itemCard;
	public Text txtPrice;
	public ActionStoreData data;

	/// <summary>
	/// Selection toggle; OnClick and OnUnClick copy it into itemCard.isClick.
	/// </summary>
	public bool isClick;

	/// <summary>
	/// Stays empty for eMonSale and for any key outside the switch in InitStoreItem, and OnClick
	/// then shows no tooltip.
	/// </summary>
	private string tooltipStr = string.Empty;
	/// <summary>
	/// Read from GC.GetStorePrice for the current key on every access, so data must be assigned
	/// first.
	/// </summary>
	public long uPrice
	{
		get
		{
			return GC.GetStorePrice(data.eKey);
		}
	}

	/// <summary>
	/// Each recipe is tested against a fresh copy of the owned counts, so the result is how many
	/// recipes are affordable one at a time, not how many could be made together. For keys other
	/// than eRoomModi and eMonModi the count stays 0, and goAble is still shown with "0".
	/// </summary>
	public void Refresh()
	{
		int CanMakeCnt = 0;

		if(data.eKey == ActionStoreKey.eRoomModi)
		{
			Dictionary<RoomKey, int> RoomCnt = GC.GetCountByRoomKey();

			List<RoomData> UnlockRoom = BData.listUnlockModiRoom;
			for (int z = 0; z < UnlockRoom.Count; z++)
			{
				if (!BData.listUnlockModiRoom.Contains(UnlockRoom[z]))
					continue;

				// Builds one entry per distinct recipe key holding how many of that key the player
				// owns, or 0 when none, so a key repeated in a recipe shares one counter.
				Dictionary<RoomKey, int> dicNeed = new Dictionary<RoomKey, int>();
				for (int i = 0; i < UnlockRoom[z].listRecipe.Count; i++)
				{
					if (dicNeed.ContainsKey(UnlockRoom[z].listRecipe[i]))
						continue;

					if (RoomCnt.ContainsKey(UnlockRoom[z].listRecipe[i]))
						dicNeed.Add(UnlockRoom[z].listRecipe[i], RoomCnt[UnlockRoom[z].listRecipe[i]]);
					else
						dicNeed.Add(UnlockRoom[z].listRecipe[i], 0);
				}

				// Spends one owned unit per recipe slot, so a key listed twice needs two owned.
				// Example: recipe [A, A, B] with A=1 and B=3 gives dicNeed {A:1, B:3}; the first A
				// drops A to 0, and the second A finds 0 and fails. An empty recipe passes and is
				// counted.
				bool bCanMake = true;
				for (int j = 0; j < UnlockRoom[z].listRecipe.Count; j++)
				{
					if (dicNeed[UnlockRoom[z].listRecipe[j]] <= 0)
					{
						bCanMake = false;
						break;
					}

					--dicNeed[UnlockRoom[z].listRecipe[j]];
				}

				if (bCanMake)
					++CanMakeCnt;
			}
		}
		else if (data.eKey == ActionStoreKey.eMonModi)
		{
			Dictionary<short, int> UnitCnt = GC.GetPlayerMonsterCountBySID();

			List<UnitData> UnlockMonster = BData.listUnlockModiMonster;
			for (int z = 0; z < UnlockMonster.Count; z++)
			{
				bool b = BData.listUnlockModiMonster.Contains(UnlockMonster[z]);
				if (!b)
					continue;

				// 에레보스 등 조합 완성하면 제조대 리스트에 몬스터가 나타나지 않음
				if (GC.CheckSpecialModiMonster(UnlockMonster[z].sID))
					continue;

				// Same counting as the room branch, keyed by monster sID.
				Dictionary<short, int> dicNeed = new Dictionary<short, int>();
				for (int i = 0; i < UnlockMonster[z].listRecipe.Count; i++)
				{
					if (dicNeed.ContainsKey(UnlockMonster[z].listRecipe[i]))
						continue;

					if (UnitCnt.ContainsKey(UnlockMonster[z].listRecipe[i]))
						dicNeed.Add(UnlockMonster[z].listRecipe[i], UnitCnt[UnlockMonster[z].listRecipe[i]]);
					else
						dicNeed.Add(UnlockMonster[z].listRecipe[i], 0);
				}

				bool bCanMake = true;
				for (int j = 0; j < UnlockMonster[z].listRecipe.Count; j++)
				{
					if (dicNeed[UnlockMonster[z].listRecipe[j]] <= 0)
					{
						bCanMake = false;
						break;
					}

					--dicNeed[UnlockMonster[z].listRecipe[j]];
				}

				if (bCanMake)
					++CanMakeCnt;
			}
		}


		// Re-shows the counter badge that InitStoreItem hides and rewrites the price, which
		// depends on the same key.
		goAble.SetActive(true);
		txtAble.text = CanMakeCnt.ToString("N0");
		txtPrice.text = uPrice + "G";
	}

	public void InitStoreItem(ActionStoreKey eKey)
	{
		// Must come first: uPrice below and every later call read data.eKey.
		data = BData.GetActionStoreData(eKey);

		//initItem
		this.txtPrice.text = this.uPrice + "G";
		this.isClick = false;
		// Hidden by default; only the eRoomModi and eMonModi cases turn it back on, through
		// Refresh.
		goAble.SetActive(false);
		tooltipStr = string.Empty;
		// A key with no case here leaves itemCard unchanged, but the row is still activated at the
		// end.
		switch (eKey)
		{
			case ActionStoreKey.eEquipRemove:
				{
					itemCard.InitSimpleCard(
											CardCmd.eEquipChange,
											BData.GetStrings("ui_equip_remove"),
											BData.GetAction(TaskKey.eEquipmentDealer).strName,
											BData.GetStrings("ui_equip_remove_desc"),
											ResourceMgr.GetEtcSprite("EquipmentRemove"),
											GC.vComposeCardSize);
					tooltipStr = BData.GetStrings("ui_equip_remove_tooltip");
				}
				break;
			case ActionStoreKey.eEquipChange:
				{
					itemCard.InitSimpleCard(
											CardCmd.eEquipChange,
											BData.GetStrings("ui_equip_change"),
											BData.GetAction(TaskKey.eEquipmentDealer).strName,
											BData.GetStrings("ui_equip_change_desc"),
											ResourceMgr.GetEtcSprite("EquipmentChange"),
											GC.vComposeCardSize);
					// Besides the card setup, this case changes the sub scene type of
					// pageDefence.obj at init time, before any click.
					pageDefence.obj.eNowSceneTypeSub = SceneType.eMonsterEquipmentChange;
					tooltipStr = BData.GetStrings("ui_equip_change_tooltip");
				}
				break;
			case ActionStoreKey.eEquipPack:
				{
					itemCard.InitSimpleCard(
											CardCmd.eEquipPack,
											BData.GetStrings("ui_equip_pack"),
											BData.GetAction(TaskKey.eEquipmentDealer).strName,
											BData.GetStrings("ui_equip_pack_desc"),
											ResourceMgr.GetEtcSprite("EquipPack"),
											GC.vComposeCardSize);
					tooltipStr = BData.GetStrings("ui_equip_pack_tooltip");
				}
				break;
			case ActionStoreKey.eRoomLvUp:
				{
					itemCard.InitSimpleCard(
											CardCmd.eRoomLvUp,
											BData.GetStrings("ui_room_levelup"),
											BData.GetAction(TaskKey.eRoomDealer).strName,
											BData.GetStrings("ui_room_levelup_desc"),
											ResourceMgr.GetEtcSprite("RoomLvUp"),
											GC.vLevelUpCardSize);
					tooltipStr = BData.GetStrings("ui_room_levelup_desc");
				}
				break;
			case ActionStoreKey.eMonLvUp:
				{
					itemCard.InitSimpleCard(
											CardCmd.eMonsterLvUp,
											BData.GetStrings("ui_monster_levelup"),
											BData.GetAction(TaskKey.eMonsterDealer).strName,
											BData.GetStrings("ui_monster_levelup_desc"),
											ResourceMgr.GetEtcSprite("MonLevelUpIcon"),
											GC.vLevelUpCardSize);
					tooltipStr = BData.GetStrings("ui_monster_levelup_desc");
				}
				break;
			case ActionStoreKey.eEgg:
				{
					itemCard.InitSimpleCard(
											CardCmd.eEgg,
											BData.GetEgg(1).strName,
											BData.GetAction(TaskKey.eMonsterDealer).strName,
											BData.GetEgg(1).strDesc,
											ResourceMgr.GetEtcSprite("MonsterDeck"),
											GC.vBuildDeckCardSize);
					tooltipStr = BData.GetStrings("UI0233");
				}
				break;
			case ActionStoreKey.eMonCompose:
				{
					itemCard.InitSimpleCard(
											CardCmd.eMonCompose,
											BData.GetStrings("UI0144"),
											BData.GetAction(TaskKey.eMonsterDealer).strName,
											BData.GetStrings("UI0146"),
											ResourceMgr.GetEtcSprite("MonCompose"),
											GC.vComposeCardSize);
					tooltipStr = BData.GetStrings("UI0239");
				}
				break;
			case ActionStoreKey.eMWCompose:
				{
					itemCard.InitSimpleCard(
											CardCmd.eMWCompose,
											BData.GetStrings("UI0152"),
											BData.GetAction(TaskKey.eMonsterDealer).strName,
											BData.GetStrings("UI0154"),
											ResourceMgr.GetEtcSprite("MWLevelUpIcon"),
											GC.vComposeCardSize);
					tooltipStr = BData.GetStrings("UI0234");
				}
				break;
			case ActionStoreKey.eBuildPack:
				{
					itemCard.InitSimpleCard(
											CardCmd.eBuildDeck,
											BData.GetStrings("UI0177"),
											BData.GetAction(TaskKey.eRoomDealer).strName,
											BData.GetStrings("UI0178"),
											ResourceMgr.GetEtcSprite("BuildDeck"),
											GC.vBuildDeckCardSize);
					tooltipStr = BData.GetStrings("UI0238");
				}
				break;
			case ActionStoreKey.eRoomModi:
				{
					// Refresh runs before the card setup; it fills the affordable-recipe count and
					// re-shows goAble.
					Refresh();

					itemCard.InitSimpleCard(
											CardCmd.eRoomModi,
											BData.GetStrings("UI0185"),
											BData.GetAction(TaskKey.eRoomDealer).strName,
											BData.GetStrings("UI0187"),
											ResourceMgr.GetEtcSprite("RoomModi"),
											GC.vBuildDeckCardSize);
					tooltipStr = BData.GetStrings("UI0235");
				}
				break;
			case ActionStoreKey.eMonModi:
				{
					Refresh();

					itemCard.InitSimpleCard(
											CardCmd.eMonModi,
											BData.GetStrings("UI0219"),
											BData.GetAction(TaskKey.eMonsterDealer).strName,
											BData.GetStrings("UI0221"),
											ResourceMgr.GetEtcSprite("MonSpecialModi"),
											GC.vComposeCardSize);
					tooltipStr = BData.GetStrings("UI0236");
				}
				break;
			// No tooltip is set, so clicking this entry shows none.
			case ActionStoreKey.eMonSale:
				{
					itemCard.InitSimpleCard(
											CardCmd.eMonSale,
											BData.GetStrings("UI0328"),
											BData.GetAction(TaskKey.eMonsterDealer).strName,
											BData.GetStrings("UI0330"),
											ResourceMgr.GetEtcSprite("MonSale"),
											GC.vComposeCardSize);
				}
				break;
		}

		this.gameObject.SetActive(true);
	}

	/// <summary>
	/// The parameter shadows the data field, which keeps its previous value. The price comes from
	/// GC.GetMonsterSalePrice and is shown with thousands separators.
	/// </summary>
	public void InitMonsterSale(PlayerMonsterData data)
	{
		goAble.SetActive(false);

		itemCard.InitUnitCard(
							CardCmd.eMonSaleItem,
							data
							);

		txtPrice.text = GC.GetMonsterSalePrice(data).ToString("N0") + "G";

		this.gameObject.SetActive(true);
	}

	public void InitEquipmentSale(PlayerMonsterData data)
	{
		goAble.SetActive(false);

		itemCard.InitUnitCard(
							CardCmd.eEquipSaleItem,
							data
							);

		// Prices only the first entry of listNewEquipment, so the list needs at least one element;
		// an empty list throws ArgumentOutOfRangeException.
		txtPrice.text = GC.GetEquipmentSalePrice(data.listNewEquipment[0]).ToString("N0") + "G";

		this.gameObject.SetActive(true);
	}

	/// <summary>
	/// A second click on a selected entry hides the shared select button and deselects it;
	/// otherwise the entry becomes the selection.
	/// </summary>
	public void OnClick()
	{
		if (this.isClick)
		{
			pageDefence.obj.btnActionStoreSelect.gameObject.SetActive(false);
			this.OnUnClick();
			return;
		}

		// Hides any scroll tooltip still open before a new one may be shown.
		if (GC.tooltipScroll != null)
		{
			GC.tooltipScroll.gameObject.SetActive(false);
		}

		//토글동작 상세
		if (tooltipStr.Trim().Length > 0)
		{
			GC.SetSimpleTooltip(BData.GetStrings("UI0237"), tooltipStr, this.itemCard.GetComponent<RectTransform>(), pageDefence.obj.rtTopBoard);
		}

        //다른거 언클릭
        pageDefence.obj.AllCardUnClick();

		//클릭
		pageDefence.obj.SetSelectItem(ItemType.eStoreItem, this);
		pageDefence.obj.btnActionStoreSelect.gameObject.SetActive(true);

		// Modification and sale keys get a different button label from plain purchases.
		if (data.eKey == ActionStoreKey.eMonModi || data.eKey == ActionStoreKey.eRoomModi || data.eKey == ActionStoreKey.eMonSale)
		{
			pageDefence.obj.txtActionStoreSelect.text = BData.GetStrings("UI0299");
		}
		else
		{
			pageDefence.obj.txtActionStoreSelect.text = BData.GetStrings("UI0064");
		}

		// These three keys keep the button enabled whatever the gold; every other key needs
		// GC.nRefGold of at least uPrice. Example: a price of 500 with 499 gold disables the
		// button, and 500 gold enables it.
		if(data.eKey == ActionStoreKey.eMonModi || data.eKey == ActionStoreKey.eRoomModi ||data.eKey == ActionStoreKey.eMonSale || GC.nRefGold >= this.uPrice)
		{
			pageDefence.obj.btnActionStoreSelect.interactable = true;
		}
		else
		{
			pageDefence.obj.btnActionStoreSelect.interactable = false;
		}

		this.isClick = true;
		this.itemCard.isClick = this.isClick;
	}

	/// <summary>
	/// Clears both flags but leaves the select button alone; OnClick hides it on the toggle-off
	/// path.
	/// </summary>
	public void OnUnClick()
	{
		this.isClick = false;
		if (this.itemCard.isClick)
			this.itemCard.isClick = false;
	}
}
