/*
 * Drives several defence-page flows that share this partial class's selection state: building a
 * special modified monster from recipe materials, placing queued succession rooms and monsters,
 * swapping two rooms, previewing and applying a room upgrade, selling monsters or equipment, and
 * browsing items for a free pick. It also totals dungeon-visit buffs from living monsters, applies
 * hero-upgrade cards to units, and deals damage or buffs to every unit in an area. Selections live
 * in fields (sSpecialMonsterModiMain, dictSelectRoomExchange, dataTempSelectExchnRoom,
 * listSaleMonsterUID, listSaleEquipmentUID, itemSelectFreeItem) that an Init or Select method
 * fills and a Start, Save or Sale method later consumes. Each add or remove method re-runs the
 * matching Refresh so labels and markers follow the selection.
 */
using CALMENO;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class pageDefence : UIMgr
{
    /// <summary>
    /// Opens the special-modify screen for the monster in objSeleItem. Gold is only compared with
    /// the store price here, not spent. The main unit ID is stored in sSpecialMonsterModiMain,
    /// which RefreshSpecialMonsterModiMaterial and StartSpecialMonsterModi read, so this must run
    /// before either of them.
    /// </summary>
    public void InitSpecialModiMonsterMake()
    {
        if (objSeleItem == null) return;
        if (GC.nRefGold < GC.GetStorePrice(ActionStoreKey.eMonModi))
        {
            SetMsg(BData.GetStrings("UI0028"), true, false);
            return;
        }
        txtSpecialMonsterModiStart.text = BData.GetStrings("UI0223");
        textSpecialMonsterModiBack.text = BData.GetStrings("UI0203");
        // The cast requires objSeleItem to hold a PlayerMonsterData; any other type throws
        // InvalidCastException.
        PlayerMonsterData data = (PlayerMonsterData)objSeleItem;
        sSpecialMonsterModiMain = data.sID;
        // When GC.CheckSpecialModiMonster returns true for the unit, the screen is not opened and
        // a message is shown instead.
        if (GC.CheckSpecialModiMonster(sSpecialMonsterModiMain))
        {
            SetMsg(BData.GetStrings("UI0286"), true, false);
            return;
        }
        // Material slots are hidden before InitItem so slots from an earlier opening start hidden.
        for (int i = 0; i < itemSpecialMonsterModi.listMaterialItem.Count; i++)
        {
            itemSpecialMonsterModi.listMaterialItem[i].gameObject.SetActive(false);
        }
        itemSpecialMonsterModi.InitItem(BData.GetUnit(sSpecialMonsterModiMain), rtTopBoard, null, true);
        SettingUI(UIActionType.eMonsterSpeicalModi, true, string.Empty);
        RefreshSpecialMonsterModiMaterial();
    }

    /// <summary>
    /// Rebuilds the list of candidate material cards. A player monster is offered only if its unit
    /// ID is in the main unit's listRecipe and no filled slot already holds that unit ID. Filtering
    /// is by unit ID, not by UID: with recipe {5, 9}, two owned monsters of unit 5 and one of unit
    /// 9, and a slot already holding a 5, only the unit 9 monster is listed.
    /// </summary>
    public void RefreshSpecialMonsterModiMaterial()
    {
        for (int i = 0; i < listSpecialMonsterModiMaterial.Count; i++)
        {
            listSpecialMonsterModiMaterial[i].gameObject.SetActive(false);
        }
        short sModiCanMainID = sSpecialMonsterModiMain;
        UnitData dataUnit = BData.GetUnit(sModiCanMainID);
        List<PlayerMonsterData> listMonster = GC.GetPlayerMonsterList(true);
        List<short> listSelect = new List<short>();
        for (int i = 0; i < itemSpecialMonsterModi.listMaterialItem.Count; i++)
        {
            long uID = itemSpecialMonsterModi.listMaterialItem[i].uSelectID;
            // A slot counts as filled only when its uSelectID is positive.
            if (uID > 0) listSelect.Add(itemSpecialMonsterModi.listMaterialItem[i].sUnitID);
        }
        for (int i = 0; i < listMonster.Count; i++)
        {
            if (!dataUnit.listRecipe.Contains(listMonster[i].sID)) continue;
            if (listSelect.Contains(listMonster[i].sID)) continue;
            itemSpecialMonsterModiMaterial.InitUnitCard(CardCmd.eMonModiMaterial, listMonster[i]);
        }
    }

    /// <summary>
    /// Gathers the chosen materials and asks GC.MakeSpecialModiMonster to build the main unit.
    /// Slots are read in order and the loop stops at the first empty slot or at a UID with no
    /// player monster, so anything after a gap is ignored. With a three-entry recipe and slots [A,
    /// empty, B], only A is collected and the lack message is shown.
    /// </summary>
    public void StartSpecialMonsterModi()
    {
        List<short> listItem = BData.GetUnit(sSpecialMonsterModiMain).listRecipe;
        List<PlayerMonsterData> listMonster = new List<PlayerMonsterData>();
        for (int i = 0; i < itemSpecialMonsterModi.listMaterialItem.Count; i++)
        {
            long uID = itemSpecialMonsterModi.listMaterialItem[i].uSelectID;
            if (uID == 0) break;
            if (GC.GetPlayerMonster(uID) == null) break;
            // A slot whose unit ID is not in the recipe is skipped, but the scan continues.
            if (!listItem.Contains(itemSpecialMonsterModi.listMaterialItem[i].sUnitID)) continue;
            listMonster.Add(GC.GetPlayerMonster(uID));
        }
        // Only the count is compared: the call goes ahead once at least as many matching monsters
        // are collected as the recipe has entries.
        if (listItem.Count > listMonster.Count)
        {
            SetMsg(BData.GetStrings("ui_lack_specialmonster_material"), true, false);
            return;
        }
        GC.MakeSpecialModiMonster(sSpecialMonsterModiMain, listMonster);
    }

    /// <summary>
    /// Places the rooms and monsters queued for succession. With queued rooms, the dungeon-set
    /// screen opens and GC.bDungeonSetToMonSet records whether monsters are queued too; with only
    /// monsters, the monster-set screen opens directly; with neither queue filled, nothing happens.
    /// </summary>
    public void Succession()
    {
        bool isSuccMonster = GC.listSuccMonster.Count > 0;
        if (GC.listSuccRoom.Count > 0)
        {
            List<PlayerAreaData> listParcels = new List<PlayerAreaData>();
            // listParcels is a new list, but it holds the same PlayerAreaData objects as
            // GC.listSuccRoom, so the experience added below changes those entries as well.
            listParcels.AddRange(GC.listSuccRoom);
            if (GC.GetRebirthStoreFactor(ValueKey.eSuccessionRoomExp) > 0)
            {
                // The store factor is cast to int, so any fractional part is dropped before it is
                // added to each room's nNewExp and GC.AutoLevelUpRoom runs.
                int addRoomExp = (int)GC.GetRebirthStoreFactor(ValueKey.eSuccessionRoomExp);
                for (int i = 0; i < listParcels.Count; i++)
                {
                    PlayerAreaData dataRoom = listParcels[i];
                    dataRoom.nNewExp += addRoomExp;
                    GC.AutoLevelUpRoom(dataRoom);
                }
            }
            GC.listDungeonSetData.AddRange(listParcels);
            SettingUI(UIActionType.eDungeonSet, true, string.Empty);
            GC.bDungeonSetToMonSet = isSuccMonster;
        }
        else
        {
            if (isSuccMonster)
                SettingUI(UIActionType.eMonsterSet, true, string.Empty);
        }
    }

    /// <summary>
    /// Recomputes dictDungeonVisitBuff from scratch. Every skill of type eDungeonVisit on every
    /// living monster adds, per buff key, its flat value plus, when the attack factor is positive,
    /// the ceiling of factor times the monster's fFixAtk. Example: value 10, factor 0.25, fFixAtk
    /// 90 gives 10 + ceil(22.5) = 33. Results from several monsters add up under the same key.
    /// arrBuffValue and arrBuffAtkFac are indexed in step with arrBuffKey, so they need at least as
    /// many entries.
    /// </summary>
    public void RefreshDungeonVisitBuff()
    {
        dictDungeonVisitBuff.Clear();
        List<Unit> listMonster = listAllMonster;
        for (int m = 0; m < listMonster.Count; m++)
        {
            if (listMonster[m].isDead) continue;
            for (int l = 0; l < listMonster[m].listSkill.Count; l++)
            {
                SkillData dataSkill = BData.GetSkill(listMonster[m].listSkill[l]);
                if (dataSkill.eType != SkillType.eDungeonVisit) continue;
                for (int o = 0; o < dataSkill.arrBuffKey.Length; o++)
                    AddDungeonVisitBuff(dataSkill.arrBuffKey[o],
                        (dataSkill.arrBuffValue[o] + (dataSkill.arrBuffAtkFac[o] > 0 ? (long)Math.Ceiling((double)dataSkill.arrBuffAtkFac[o] * listMonster[m].fFixAtk) : 0L)));
            }
        }
    }

    /// <summary>
    /// Adds nValue to the running total for eID, starting a missing key at zero; negative values
    /// lower the total.
    /// </summary>
    public void AddDungeonVisitBuff(BuffKey eID, long nValue)
    {
        if (!dictDungeonVisitBuff.ContainsKey(eID)) dictDungeonVisitBuff.Add(eID, 0L);
        dictDungeonVisitBuff[eID] += nValue;
    }

    /// <summary>
    /// Syncs the auto-attack toggle with GC.option.isAutoMWAtk. The toggle is shown only after the
    /// eAutoPower rebirth store item is bought, and nothing else changes until then. Off paints it
    /// black, puts the knob at x = -40 and refreshes auto power with eNone. On sets only the r, g
    /// and b channels, so alpha keeps its earlier value, puts the knob at x = 0 and refreshes with
    /// GC.eLastPower, falling back to eSelectedPower when that is eNone.
    /// </summary>
    private void toggleAutoAtkStateChange()
    {
        bool on = GC.CheckBuyRebirthStoreItem(ValueKey.eAutoPower);
        goAutoAtkElt.SetActive(on);
        if (!on) return;
        bMWAutoAtk = GC.option.isAutoMWAtk;
        if (!bMWAutoAtk)
        {
            clAutoAtk = Color.black;
            v3AutoAtk.x = -40.0f;
            RefreshPowerAuto(PowerKey.eNone);
        }
        else
        {
            clAutoAtk.r = 0.3411f;
            clAutoAtk.g = 0.2235f;
            clAutoAtk.b = 0.6431f;
            v3AutoAtk.x = 0;
            RefreshPowerAuto(GC.eLastPower != PowerKey.eNone ? GC.eLastPower : eSelectedPower);
        }
        imgToggleAutoAtk.color = clAutoAtk;
        trToggleAutoAtk.localPosition = v3AutoAtk;
    }

    /// <summary>
    /// Flips the stored option first, then redraws. The option flips even when the store item is
    /// not bought; the toggle then stays hidden.
    /// </summary>
    public void toggledAutoAtk()
    {
        GC.option.isAutoMWAtk = GC.option.isAutoMWAtk == false;
        toggleAutoAtkStateChange();
    }

    /// <summary>
    /// Redraws the room-exchange screen. The two slots show the selected rooms in dictionary
    /// enumeration order, and a slot past the selection count is activated without data. Each area
    /// holding a non-shrine room gets a marker: selected areas use the colour SelectRoomUpgrade
    /// gives the chosen area, and unselected ones use the reset colour and are shown only while
    /// fewer than two rooms are selected. Areas that are skipped keep whatever marker state they
    /// had before. The exchange button appears once two are chosen.
    /// </summary>
    public void RefreshRoomExchange()
    {
        goSaveExchangeRoom.SetActive(false);

        for (int i = 0; i < listSelectedRoomExchangeItem.Count; i++) listSelectedRoomExchangeItem[i].gameObject.SetActive(false);
        List<PlayerAreaData> listSelected = new List<PlayerAreaData>(dictSelectRoomExchange.Values);
        for (int i = 0; i < 2; i++)
        {
            // nextSelectRoomExchange is read once per pass, so exactly two slot items are set up
            // on every refresh.
            var item = nextSelectRoomExchange;
            item.ItemActive();
            if (i < listSelected.Count) item.InitItem(listSelected[i]);
        }

        List<Area> listParcels = new List<Area>(dictArea.Values);
        for (int i = 0; i < listParcels.Count; i++)
        {
            if (listParcels[i].scRoom == null) continue;
            if (listParcels[i].scRoom.eRoom == default(RoomKey)) continue;
            if (BData.GetRoom(listParcels[i].scRoom.eRoom).eRoomType == RoomType.eShrine) continue;
            if (dictSelectRoomExchange.ContainsKey(listParcels[i].uAreaUID))
            {
                listParcels[i].goBuildChk.SetActive(true);
                listParcels[i].srBuildChk.color = new Color((float)(0x00 / 255.0f), (float)(0x4D / 255.0f), (float)(0x23 / 255.0f));
            }
            else
            {
                listParcels[i].srBuildChk.color = new Color((float)(0x72 / 255.0f), (float)(0x00 / 255.0f), (float)(0x00 / 255.0f));
                if (dictSelectRoomExchange.Count < 2) listParcels[i].goBuildChk.SetActive(true);
                else listParcels[i].goBuildChk.SetActive(false);
            }
        }
        goExchangeRoom.SetActive(dictSelectRoomExchange.Count >= 2);
    }

    /// <summary>
    /// Stages a room for exchange without adding it yet. The choice waits in
    /// dataTempSelectExchnRoom and on the left card until SaveExchangeRoom confirms it. A third
    /// pick is refused with a message.
    /// </summary>
    public void SelectExchangeRoom(long uID)
    {
        if (dictSelectRoomExchange.Count >= 2)
        {
            SetMsg(BData.GetStrings("UI0303"), true, false);
            return;
        }
        dataTempSelectExchnRoom = GC.GetPlayerAreaData(uID);
        SettingLeftCard(ItemType.eRoom, dataTempSelectExchnRoom);
        goSaveExchangeRoom.SetActive(true);
    }

    /// <summary>
    /// Commits the staged room and must follow SelectExchangeRoom; a null staged room throws
    /// NullReferenceException. Dictionary.Add throws ArgumentException if the same uID is already
    /// selected.
    /// </summary>
    public void SaveExchangeRoom()
    {
        goSaveExchangeRoom.SetActive(false);
        dictSelectRoomExchange.Add(dataTempSelectExchnRoom.uID, dataTempSelectExchnRoom.copy);
        dataTempSelectExchnRoom = null;
        itemLeftCard.gameObject.SetActive(false);
        RefreshRoomExchange();
    }

    /// <summary>
    /// Removing a room that is not selected is a no-op apart from the redraw.
    /// </summary>
    public void RemoveExchangeRoom(ScrollItemPlayerRoom item)
    {
        if (dictSelectRoomExchange.ContainsKey(item.data.uID)) dictSelectRoomExchange.Remove(item.data.uID);
        RefreshRoomExchange();
    }

    /// <summary>
    /// Runs the exchange for the selected rooms. GC.ExchangeRoom gets its own list, so listParcell
    /// still holds every selected entry when the particle loop reads it, whatever the call does to
    /// the list it is given. The batch view coroutine and the delayed NextScene both use 1.5
    /// seconds, so the scene changes as the view ends.
    /// </summary>
    public void StartExchangeRoom()
    {
        goExchangeRoom.SetActive(false);
        List<PlayerAreaData> listParcell = new List<PlayerAreaData>(dictSelectRoomExchange.Values);
        List<PlayerAreaData> listTemp = new List<PlayerAreaData>();
        listTemp.AddRange(listParcell);
        GC.ExchangeRoom(listTemp);
        for (int i = 0; i < listParcell.Count; i++)
        {
            listBatchParticleArea.Add(listParcell[i].uID);
        }
        RefreshDungeon();
        GC.bDungeonSetToMonSet = true;
        StartCoroutine(ViewBatchRoomMonster(false, 1.5f));
        WaitAndActionEnter(1.5f, "NextScene", null, true);
    }

    /// <summary>
    /// Applies the player's hero-upgrade cards to a unit. Heroes get immunities, fixed buffs,
    /// HP-scaled buffs, day-scaled buffs and status buffs. Monsters get fixed and HP-scaled buffs,
    /// and any other unit gets nothing. Every card in each returned list is applied, so a card
    /// listed twice applies twice. Fixed amounts cast fValue to int, which truncates toward zero
    /// (2.9 gives 2). Scaled amounts use Mathf.RoundToInt: fFixMaxHP 800 and fValue 0.05 give 40,
    /// and day 12 with fValue 0.5 gives 6.
    /// </summary>
    public void SetHeroUpgradeCard(Unit unit)
    {
        List<HeroUpgradeKey> listHeroUpgrade;
        if (unit.isHero)
        {
            listHeroUpgrade = GC.GetPlayerHeroUpgradeCardByCmd(HeroUpgradeCmd.eUpgHeroImmune);
            for (int i = 0; i < listHeroUpgrade.Count; i++)
                unit.AddImmune(BData.GetHeroUpgradeData(listHeroUpgrade[i]).eBuffkey);
            listHeroUpgrade = GC.GetPlayerHeroUpgradeCardByCmd(HeroUpgradeCmd.eUpgHeroGiveBuff);
            for (int i = 0; i < listHeroUpgrade.Count; i++)
                unit.AddBuff(BData.GetHeroUpgradeData(listHeroUpgrade[i]).eBuffkey, (Int64)(int)BData.GetHeroUpgradeData(listHeroUpgrade[i]).fValue);
            listHeroUpgrade = GC.GetPlayerHeroUpgradeCardByCmd(HeroUpgradeCmd.eUpgHeroBuffByHP);
            for (int i = 0; i < listHeroUpgrade.Count; i++)
                unit.AddBuff(BData.GetHeroUpgradeData(listHeroUpgrade[i]).eBuffkey, Mathf.RoundToInt(unit.fFixMaxHP * BData.GetHeroUpgradeData(listHeroUpgrade[i]).fValue));
            listHeroUpgrade = GC.GetPlayerHeroUpgradeCardByCmd(HeroUpgradeCmd.eUpgHeroBuffByDay);
            for (int i = 0; i < listHeroUpgrade.Count; i++)
                unit.AddBuff(BData.GetHeroUpgradeData(listHeroUpgrade[i]).eBuffkey, Mathf.RoundToInt(GC.nRefDay * BData.GetHeroUpgradeData(listHeroUpgrade[i]).fValue));
            listHeroUpgrade = GC.GetPlayerHeroUpgradeCardByCmd(HeroUpgradeCmd.eUpgHeroStatus);
            for (int i = 0; i < listHeroUpgrade.Count; i++)
                unit.AddBuff(BData.GetHeroUpgradeData(listHeroUpgrade[i]).eBuffkey, (Int64)(int)BData.GetHeroUpgradeData(listHeroUpgrade[i]).fValue);
        }
        else if (unit.isMonster)
        {
            listHeroUpgrade = GC.GetPlayerHeroUpgradeCardByCmd(HeroUpgradeCmd.eUpgMonGiveBuff);
            for (int i = 0; i < listHeroUpgrade.Count; i++)
                unit.AddBuff(BData.GetHeroUpgradeData(listHeroUpgrade[i]).eBuffkey, (Int64)(int)BData.GetHeroUpgradeData(listHeroUpgrade[i]).fValue);
            listHeroUpgrade = GC.GetPlayerHeroUpgradeCardByCmd(HeroUpgradeCmd.eUpgMonBuffByHP);
            for (int i = 0; i < listHeroUpgrade.Count; i++)
                unit.AddBuff(BData.GetHeroUpgradeData(listHeroUpgrade[i]).eBuffkey, Mathf.RoundToInt(unit.fFixMaxHP * BData.GetHeroUpgradeData(listHeroUpgrade[i]).fValue));
        }
    }

    /// <summary>
    /// Redraws the buff icons of MWUnit and does nothing when it is null. Buffs that fit the pooled
    /// listMWBuff are drawn in place, and the one whose key matches itemSelectBuff is highlighted.
    /// Buffs past the pool size go through itemMWBuff with no highlight: with six pooled icons and
    /// eight buffs, indices 6 and 7 take that path.
    /// </summary>
    public void RefreshMWBuff()
    {
        if (MWUnit == null) return;
        for (int i = 0; i < listMWBuff.Count; i++) listMWBuff[i].gameObject.SetActive(false);
        for (int i = 0; i < MWUnit.listUnitBuff.Count; i++)
        {
            if (i < listMWBuff.Count) listMWBuff[i].Refresh(MWUnit.listUnitBuff[i], MWUnit.GetBuffStack(MWUnit.listUnitBuff[i]), itemSelectBuff != null && itemSelectBuff.eKey == MWUnit.listUnitBuff[i]);
            else itemMWBuff.Refresh(MWUnit.listUnitBuff[i], MWUnit.GetBuffStack(MWUnit.listUnitBuff[i]), false);
        }
    }

    /// <summary>
    /// Shows the pick marker and a tooltip for the tapped buff, and records it so the next
    /// RefreshMWBuff highlights the matching key. A marker on an earlier pick is not cleared here.
    /// </summary>
    public void SelectMWBuff(ScrollItemPlayerBuff item)
    {
        item.imgPick.gameObject.SetActive(true);
        itemBuffDesc.InitTooltipItem(BData.GetBuff(item.eKey).strName, GC.GetBuffDesc(item.eKey));
        itemSelectBuff = item;
    }

    /// <summary>
    /// Floating buff text appears only when the option allows it and never for eHardSkin. A
    /// positive nCnt is passed as true; zero or negative as false.
    /// </summary>
    public void ShowBuffText(BuffKey eKey, int nCnt, int nTotal, Unit unit)
    {
        if (!GC.option.bShowBuffText) return;
        if (eKey == BuffKey.eHardSkin) return;
        nextBuffText.SetBuffText(eKey, nCnt > 0, nTotal, unit.transform.position);
    }

    /// <summary>
    /// Damages every living unit in an area on the chosen side. Units are copied into a new list
    /// first, so the loop is unaffected if SetDamage changes the collection GetUnitInArea returned.
    /// Each unit turns the raw damage into its own amount through CalcTakeDamage. With
    /// bBookDeadManCity set, heroes among them also receive the eDeadManCity book buff.
    /// </summary>
    public void DealDamageToArea(bool isHero, long uAreaID, float fDmg, bool bBookDeadManCity = false)
    {
        List<Unit> listUnit = new List<Unit>();
        listUnit.AddRange(GetUnitInArea(uAreaID, isHero));
        for (int i = 0; i < listUnit.Count; i++)
        {
            if (listUnit[i] == null) continue;
            if (listUnit[i].isDead) continue;
            listUnit[i].SetDamage(listUnit[i].CalcTakeDamage(fDmg));
            if (listUnit[i].isHero && bBookDeadManCity) listUnit[i].AddBuff(BookKey.eDeadManCity);
        }
    }

    /// <summary>
    /// Gives the same buff and amount to every living, non-null unit of the chosen side in the
    /// area, iterating a copied list as DealDamageToArea does.
    /// </summary>
    public void GiveBuffToArea(bool isHero, long uAreaID, BuffKey eID, long nBuff)
    {
        List<Unit> listUnit = new List<Unit>();
        listUnit.AddRange(GetUnitInArea(uAreaID, isHero));
        for (int i = 0; i < listUnit.Count; i++)
        {
            if (listUnit[i] == null) continue;
            if (listUnit[i].isDead) continue;
            listUnit[i].AddBuff(eID, nBuff);
        }
    }

    /// <summary>
    /// Previews an upgrade for the area with the given uID. Every area marker is first reset to the
    /// unselected colour. Empty, default, shrine or non-upgradable rooms clear both cards, hide the
    /// confirm button and call SetSelectItem with true. Otherwise the area is marked, the left card
    /// shows the current room, and the right card shows GC.UpgradePlayerAreaRoom applied to
    /// dataBase.copy rather than dataBase; StartRoomUpgrade does the real upgrade.
    /// </summary>
    public void SelectRoomUpgrade(long uID)
    {
        PlayerAreaData dataBase = GC.GetPlayerAreaData(uID);
        List<Area> listParcels = new List<Area>(dictArea.Values);
        for (int i = 0; i < listParcels.Count; i++)
        {
            listParcels[i].srBuildChk.color = new Color((float)(0x72 / 255.0f), (float)(0x00 / 255.0f), (float)(0x00 / 255.0f));
        }
        // The short-circuit order means BData.GetRoom is reached only for a non-empty room key.
        if (dataBase.eRoomID == RoomKey.eNone || dataBase.eRoomID == default(RoomKey) || (BData.GetRoom(dataBase.eRoomID).eRoomType == RoomType.eShrine || !dataBase.isUpgradable))
        {
            SettingLeftCard(ItemType.eRoom, null);
            SettingRightCard(ItemType.eRoom, null);
            SetSelectItem(ItemType.eUID, dataBase.uID, true);
            goRoomUpgradeConfirm.SetActive(false);
            return;
        }
        if (dictArea.ContainsKey(uID))
            dictArea[uID].srBuildChk.color = new Color((float)(0x00 / 255.0f), (float)(0x4D / 255.0f), (float)(0x23 / 255.0f));

        SetSelectItem(ItemType.eUID, dataBase.uID, false);
        SettingLeftCard(ItemType.eRoom, dataBase);
        PlayerAreaData dataUpgrade = dataBase.copy;
        GC.UpgradePlayerAreaRoom(dataUpgrade);
        SettingRightCard(ItemType.eRoom, dataUpgrade);
        goRoomUpgradeConfirm.SetActive(true);
    }

    /// <summary>
    /// Applies the previewed upgrade. The (long) cast needs objSeleItem to hold the area uID as a
    /// boxed long; another type throws InvalidCastException. A null selection only hides the
    /// confirm button.
    /// </summary>
    public void StartRoomUpgrade()
    {
        SettingLeftCard(ItemType.eRoom, null);
        SettingRightCard(ItemType.eRoom, null);
        if (objSeleItem == null)
        {
            goRoomUpgradeConfirm.SetActive(false);
            return;
        }
        GC.UpgradePlayerAreaRoom(GC.GetPlayerAreaData((long)objSeleItem));
        ShowUpgradeRoom(GC.GetPlayerAreaData((long)objSeleItem));
        WaitAndSettingUIUnder(0f, 0.25f, 2f, 1f, true, UIActionType.eNone);
    }

    /// <summary>
    /// Resets the monster sale screen. Clearing listSaleMonsterUID and refreshing the price first
    /// makes the button show the empty-selection text before every monster card is rebuilt in
    /// mgrSortMonsterSale order.
    /// </summary>
    public void InitMonsterSale()
    {
        listSaleMonsterUID.Clear();
        RefreshSaleMosnterPrice();
        for (int i = 0; i < listMonsterSaleItem.Count; i++) listMonsterSaleItem[i].gameObject.SetActive(false);
        List<PlayerMonsterData> listMonster = GC.GetPlayerMonsterList(true);
        mgrSortMonsterSale.Sort(listMonster);
        for (int i = 0; i < listMonster.Count; i++) nextMonsterSaleItem.InitMonsterSale(listMonster[i]);
    }

    /// <summary>
    /// Resets the equipment sale screen. Candidates are owners, not single items: the MW data when
    /// its listNewEquipment is non-empty, plus every player monster with at least one entry there.
    /// Selection in listSaleEquipmentUID is kept per owner.
    /// </summary>
    public void InitEquipmentSale()
    {
        listSaleEquipmentUID.Clear();
        RefreshSaleEquipmentPrice();
        for (int i = 0; i < listEquipmentSaleItem.Count; i++) listEquipmentSaleItem[i].gameObject.SetActive(false);
        List<PlayerMonsterData> listMonster = GC.GetPlayerMonsterList(true);
        List<PlayerMonsterData> listTemp = new List<PlayerMonsterData>();
        if (GC.current.dataMW.listNewEquipment.Count > 0) listTemp.Add(GC.current.dataMW);
        for (int i = 0; i < listMonster.Count; i++)
        {
            if (listMonster[i].listNewEquipment.Count == 0) continue;
            listTemp.Add(listMonster[i]);
        }
        mgrSortEquipmentSale.Sort(listTemp);

        for (int i = 0; i < listTemp.Count; i++) nextEquipmentSaleItem.InitEquipmentSale(listTemp[i]);
    }

    public void BackEquipmentSale()
    {
        eNowSceneTypeSub = SceneType.eNone;
        NextScene(true);
    }

    /// <summary>
    /// Sells the first new equipment of each selected owner. The items for the removal animation
    /// are captured before GC.EquipmentSale runs. listNewEquipment[0] needs each selected owner to
    /// still have an entry; InitEquipmentSale only offers owners that do. A positive gold result
    /// plays the card and gold animations, with gold at 2 seconds and close at 4. The screen is
    /// rebuilt and saved even when the result is zero.
    /// </summary>
    public void OnEquipmentSale()
    {
        if (listSaleEquipmentUID.Count == 0) return;
        List<PlayerEquipmentData> listEquipment = new List<PlayerEquipmentData>();
        for (int i = 0; i < listSaleEquipmentUID.Count; i++)
        {
            listEquipment.Add(listSaleEquipmentUID[i].listNewEquipment[0]);
        }
        int nResult = GC.EquipmentSale(listSaleEquipmentUID);
        if (nResult > 0)
        {
            PopupCardAnimation page = (PopupCardAnimation)AddPage("PopupCardAnimation");
            page.StartRemoveEquipmentCardAni(listEquipment);
            page.StartGetGoodsAni(ItemType.eGold, nResult, 2f);
            page.ExitPopup(4f);
        }
        InitEquipmentSale();
        SaveData();
    }

    /// <summary>
    /// Sums GC.GetMonsterSalePrice over the selected UIDs. Prices of 150 and 1200 give 1350, shown
    /// with group separators from the current culture, such as "1,350G". A zero total, which
    /// includes an empty selection, shows the text from UI0329 instead of "0G".
    /// </summary>
    public void RefreshSaleMosnterPrice()
    {
        int nPrice = 0;
        for (int i = 0; i < listSaleMonsterUID.Count; i++)
        {
            nPrice += GC.GetMonsterSalePrice(GC.GetPlayerMonster(listSaleMonsterUID[i]));
        }
        if (nPrice == 0) textMonsterSaleBtn.text = BData.GetStrings("UI0329");
        else textMonsterSaleBtn.text = nPrice.ToString("N0") + "G";
    }

    /// <summary>
    /// Sums the price of only the first new equipment of each selected owner and skips owners whose
    /// list is empty, then formats the label as RefreshSaleMosnterPrice does.
    /// </summary>
    public void RefreshSaleEquipmentPrice()
    {
        int nPrice = 0;
        for (int i = 0; i < listSaleEquipmentUID.Count; i++)
        {
            List<PlayerEquipmentData> list = listSaleEquipmentUID[i].listNewEquipment;
            if (list.Count == 0) continue;
            nPrice += GC.GetEquipmentSalePrice(list[0]);
        }
        if (nPrice == 0) textEquipmentSaleBtn.text = BData.GetStrings("UI0329");
        else textEquipmentSaleBtn.text = nPrice.ToString("N0") + "G";
    }

    /// <summary>
    /// Add and remove keep each list free of duplicates and always refresh the price label, even
    /// when nothing changed.
    /// </summary>
    public void AddSaleEquipment(PlayerMonsterData UID)
    {
        if (!listSaleEquipmentUID.Contains(UID)) listSaleEquipmentUID.Add(UID);
        RefreshSaleEquipmentPrice();
    }

    public void RemoveSaleEquipment(PlayerMonsterData UID)
    {
        if (listSaleEquipmentUID.Contains(UID)) listSaleEquipmentUID.Remove(UID);
        RefreshSaleEquipmentPrice();
    }

    public void AddSaleMonster(long UID)
    {
        if (!listSaleMonsterUID.Contains(UID)) listSaleMonsterUID.Add(UID);
        RefreshSaleMosnterPrice();
    }

    public void RemoveSaleMonster(long UID)
    {
        if (listSaleMonsterUID.Contains(UID)) listSaleMonsterUID.Remove(UID);
        RefreshSaleMosnterPrice();
    }

    /// <summary>
    /// Sells the selected monsters. Their .copy values are taken before GC.MonsterSale so the
    /// removal animation has data to show; a UID with no player monster makes .copy throw
    /// NullReferenceException. A positive result plays the same popup as equipment sales, and the
    /// screen is then rebuilt and saved.
    /// </summary>
    public void MonsterSale()
    {
        if (listSaleMonsterUID.Count == 0) return;
        List<PlayerMonsterData> listMonster = new List<PlayerMonsterData>();
        for (int i = 0; i < listSaleMonsterUID.Count; i++)
        {
            listMonster.Add(GC.GetPlayerMonster(listSaleMonsterUID[i]).copy);
        }
        int nResult = GC.MonsterSale(listSaleMonsterUID);
        if (nResult > 0)
        {
            PopupCardAnimation page = (PopupCardAnimation)AddPage("PopupCardAnimation");
            page.StartRemoveCardAni(listMonster);
            page.StartGetGoodsAni(ItemType.eGold, nResult, 2f);
            page.ExitPopup(4f);
        }
        InitMonsterSale();
        SaveData();
    }

    /// <summary>
    /// Opens the free-pick screen for one kind and clears any earlier pick. Monsters start sorted
    /// by HP and rooms and equipment by grade. A kind outside these three keeps the previous sort
    /// type and header.
    /// </summary>
    public void OnFreeSelectItem(DicKinds eType)
    {
        SettingUI(UIActionType.eFreeSelectItem, true, string.Empty);
        itemSelectFreeItem = null;
        eFreeSelectKind = eType;
        switch (eType)
        {
            case DicKinds.eMonster:
                eFreeSelectSortType = SortType.eHP;
                SetTopDesc(true, BData.GetStrings("UI0257"));
                break;
            case DicKinds.eRoom:
                eFreeSelectSortType = SortType.eGrade;
                SetTopDesc(true, BData.GetStrings("UI0258"));
                break;
            case DicKinds.eEquipment:
                eFreeSelectSortType = SortType.eGrade;
                SetTopDesc(true, BData.GetStrings("UI0334"));
                break;
        }
        RefreshFreeSelectItemList(eType);
    }

    /// <summary>
    /// Rebuilds the free-pick list. Candidates are the current run's logged IDs plus every unlocked
    /// ID, deduplicated with Contains, then sorted highest first by the chosen stat. List.Sort is
    /// not stable, so ties have no fixed order. Monsters with a recipe, fallen heroes and event
    /// units are left out. Rooms leave out empty keys, shrines, recipe rooms, altars, prisons and
    /// event rooms. Equipment also takes the rare unlock list and is not filtered.
    /// </summary>
    public void RefreshFreeSelectItemList(DicKinds eType)
    {
        for (int i = 0; i < listFreeSelectItem.Count; i++) listFreeSelectItem[i].gameObject.SetActive(false);
        SettingSortText(textFreeSelectSortType, eFreeSelectSortType);
        switch (eType)
        {
            case DicKinds.eMonster:
                List<short> listMonster = new List<short>();
                listMonster.AddRange(GC.current.listLogUnit);
                for (int i = 0; i < BData.listUnlockMonster.Count; i++)
                {
                    if (!listMonster.Contains(BData.listUnlockMonster[i].sID)) listMonster.Add(BData.listUnlockMonster[i].sID);
                }
                listMonster.Sort(delegate (short x, short y)
                {
                    UnitData dataX = BData.GetUnit(x);
                    UnitData dataY = BData.GetUnit(y);
                    float fX = 0; float fY = 0;
                    if (eFreeSelectSortType == SortType.eAtk)
                    {
                        fX = dataX.fATKBase; fY = dataY.fATKBase;
                    }
                    else if (eFreeSelectSortType == SortType.eHP)
                    {
                        fX = dataX.fHPBase; fY = dataY.fHPBase;
                    }
                    else if (eFreeSelectSortType == SortType.eDef)
                    {
                        fX = dataX.fDEFBase; fY = dataY.fDEFBase;
                    }
                    else if (eFreeSelectSortType == SortType.eGrade)
                    {
                        fX = dataX.byGrade; fY = dataY.byGrade;
                    }
                    // The comparison is reversed to sort in descending order: grades 3 and 5
                    // return 1, so the grade-5 entry comes first.
                    if (fX < fY) return 1;
                    else if (fY < fX) return -1;
                    else return 0;
                });
                for (int i = 0; i < listMonster.Count; i++)
                {
                    UnitData dataUnit = BData.GetUnit(listMonster[i]);
                    if (dataUnit.listRecipe.Count > 0) continue;
                    if (dataUnit.eUnitType == UnitType.eHeroFallen) continue;
                    if (dataUnit.bEvent) continue;
                    nextFreeSelectItem.InitMonster(eType, dataUnit, false);
                }
                break;
            case DicKinds.eRoom:
                List<RoomKey> listRoom = new List<RoomKey>();
                listRoom.AddRange(GC.current.listLogRoom);
                for (int i = 0; i < BData.listUnlockRoom.Count; i++)
                {
                    if (!listRoom.Contains(BData.listUnlockRoom[i].eRoomKey)) listRoom.Add(BData.listUnlockRoom[i].eRoomKey);
                }
                listRoom.Sort(delegate (RoomKey x, RoomKey y)
                {
                    RoomData dataX = BData.GetRoom(x);
                    RoomData dataY = BData.GetRoom(y);
                    float fX = 0; float fY = 0;
                    // Rooms sort only by grade; any other sort type makes every pair equal.
                    if (eFreeSelectSortType == SortType.eGrade)
                    {
                        fX = dataX.byGrade; fY = dataY.byGrade;
                    }
                    if (fX < fY) return 1;
                    else if (fY < fX) return -1;
                    else return 0;
                });
                for (int i = 0; i < listRoom.Count; i++)
                {
                    RoomData dataRoom = BData.GetRoom(listRoom[i]);
                    if (listRoom[i] == RoomKey.eNone || listRoom[i] == default(RoomKey) || BData.GetRoom(listRoom[i]).eRoomType == RoomType.eShrine) continue;
                    if (dataRoom.listRecipe.Count > 0) continue;
                    if (dataRoom.bAlter || dataRoom.bPrison) continue;
                    if (dataRoom.bEvent) continue;
                    nextFreeSelectItem.InitRoom(eType, dataRoom, false);
                }
                break;
            case DicKinds.eEquipment:
                List<short> listEquipment = new List<short>();
                listEquipment.AddRange(GC.current.listLogEquipment);
                for (int i = 0; i < BData.listUnlockEquipment.Count; i++)
                {
                    if (!listEquipment.Contains(BData.listUnlockEquipment[i].sID)) listEquipment.Add(BData.listUnlockEquipment[i].sID);
                }
                for (int i = 0; i < BData.listUnlockRareEquip.Count; i++)
                {
                    if (!listEquipment.Contains(BData.listUnlockRareEquip[i].sID)) listEquipment.Add(BData.listUnlockRareEquip[i].sID);
                }
                listEquipment.Sort(delegate (short x, short y)
                {
                    EquipmentData dataX = BData.GetEquipment(x);
                    EquipmentData dataY = BData.GetEquipment(y);
                    int fX = 0; int fY = 0;
                    if (eFreeSelectSortType == SortType.eAtk)
                    {
                        fX = dataX.nAttack; fY = dataY.nAttack;
                    }
                    else if (eFreeSelectSortType == SortType.eHP)
                    {
                        fX = dataX.nHP; fY = dataY.nHP;
                    }
                    else if (eFreeSelectSortType == SortType.eDef)
                    {
                        fX = dataX.nDefence; fY = dataY.nDefence;
                    }
                    else if (eFreeSelectSortType == SortType.eGrade)
                    {
                        fX = dataX.byGrade; fY = dataY.byGrade;
                    }
                    if (fX < fY) return 1;
                    else if (fY < fX) return -1;
                    else return 0;
                });
                for (int i = 0; i < listEquipment.Count; i++)
                {
                    nextFreeSelectItem.InitEquipment(eType, BData.GetEquipment(listEquipment[i]), false);
                }
                break;
        }
    }

    /// <summary>
    /// Shows a detail card for the tapped entry, built from the data matching its DicKind, and
    /// shows a tooltip only when the card's strTooltip is non-empty. The entry is stored in
    /// itemSelectFreeItem until OnFreeSelectItemDetailClose or OnFreeSelectItem clears it.
    /// </summary>
    public void OnFreeSelectItemDetail(DicItem item)
    {
        goFreeSelectDetail.SetActive(true);
        itemFreeSelectDetail.btnCard.enabled = true;
        itemFreeSelectDetail.isClick = true;
        switch (item.DicKind)
        {
            case DicKinds.eMonster:
                itemFreeSelectDetail.InitUnitCardForDic(item.unitData, 0.95f);
                break;
            case DicKinds.eRoom:
                itemFreeSelectDetail.InitRoomCardForDic(item.roomData.eRoomKey, 0.95f);
                break;
            case DicKinds.eEquipment:
                itemFreeSelectDetail.InitEquipmentCardForDic(item.equipmentData, 0.95f);
                break;
        }
        if (itemFreeSelectDetail.strTooltip.Length > 0)
        {
            GC.SetTooltip(itemFreeSelectDetail.strTooltip, itemFreeSelectDetail.rtTransform, rtTopBoard, false);
        }
        itemSelectFreeItem = item;
    }

    public void OnFreeSelectItemDetailClose()
    {
        itemSelectFreeItem = null;
        goFreeSelectDetail.SetActive(false);
    }
}
