/*
 * Runs the defence page's startup and per-frame loop, and rebuilds its top bar and monster
 * placements. Awake fills localized labels and the battle speed list. Start then shows the
 * start-option picker, reopens the saved action, or shows the current UI. Update refreshes the top
 * bar when a flag asks for it, handles Escape and taps that skip the relic animation, and during
 * battle spawns queued heroes on a randomized timer. RefreshBatchMonster sets bRefreshTopbar
 * instead of redrawing directly, and SetBattle fills the hero queue and spawn timing that Update
 * consumes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using CALMENO;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class pageDefence : UIMgr
{
    /// <summary>
    /// Pooled image getter: the first inactive entry of listShowGoods is reused. If every entry is
    /// active, a copy of listShowGoods[0] is created and added to the pool, so the pool only grows.
    /// Both listShowGoods and listShowCard need at least one element.
    /// </summary>
    public Image NextShowGoods {
        get {
            Image retImage = null;
            for (int i = 0; i < listShowGoods.Count; ++i) {
                if( listShowGoods[i].gameObject.activeInHierarchy) { continue; }
                retImage = listShowGoods[i];
                break;
            }

            if (retImage == null) {
                GameObject goImg = GameObject.Instantiate(listShowGoods[0].gameObject);
                retImage = goImg.GetComponent<Image>();
                listShowGoods.Add(retImage);
            }

            // Whether reused or new, the image is moved under the card row's parent and reset to a
            // centered, unrotated, unit-scale layout, so leftover placement from an earlier use
            // cannot carry over.
            RectTransform goRect = (retImage.transform as RectTransform);
            goRect.SetParent(listShowCard[0].transform.parent, false);

            goRect.anchorMax = Vector2.one * 0.5f;
            goRect.anchorMin = Vector2.one * 0.5f;
            goRect.pivot = Vector2.one * 0.5f;
            goRect.anchoredPosition = Vector2.zero;
            goRect.localRotation = Quaternion.Euler(0f, 0f, 0f);
            goRect.localScale = Vector3.one;

            retImage.gameObject.SetActive(true);

            return retImage;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        obj = this;

        // The quest list is rebuilt from dictQuest on every Awake. RefreshTopBar walks this list
        // to complete finished quests.
        listQuest.Clear();
        listQuest.AddRange(BData.dictQuest.Values);

        BData.ResetMWUnlockItem();

        BData.RefreshGameData();
        GC.RefreshAbsent();
        GC.RefreshHeroUpgrade();

        fCardWidth = 294f;
        fCardHeight = 420f;

        // Cards start hidden and are turned on only when a card view needs them.
        for (int i = 0; i < listShowCard.Count; ++i) {
            listShowCard[i].gameObject.SetActive(false);
        }

        textDarkDealerMainNext.text = BData.GetStrings("UI0100");

        textCardSkip.text = BData.GetStrings("UI0100");
        textCardSelect.text = BData.GetStrings("UI0101");

        txtBack.text = BData.GetStrings("UI0203");
        txtActionStoreSelect.text = BData.GetStrings("UI0064");
        txtStoreBuy.text = BData.GetStrings("UI0100");

        textPlayerCardListNext.text = BData.GetStrings("UI0100");
        textPlayerCardListSkip.text = BData.GetStrings("UI0203");
        textPlayerCardListSelect.text = BData.GetStrings("UI0101");

        textMWComposeBack.text = BData.GetStrings("UI0203");
        textMWComposeConfirm.text = BData.GetStrings("UI0101");
        textMWComposeNext.text = BData.GetStrings("UI0100");

        textRoomSpecialModiListTitle.text = "- " + BData.GetStrings("UI0185") + " -";
        textRoomSpecialModiListNext.text = BData.GetStrings("UI0203");
        textRoomSpecialModiListSelect.text = BData.GetStrings("UI0207");

        textMonsterSpecialModiListTitle.text = "- " + BData.GetStrings("UI0219") + " -";
        textMonsterSpecialModiListNext.text = BData.GetStrings("UI0203");
        textMonsterSpecialModiListSelect.text = BData.GetStrings("UI0222");

        textBattleResultNext.text = BData.GetStrings("UI0100");
        textAutoBatch.text = BData.GetStrings("UI0209");
        textReBatch.text = BData.GetStrings("UI0208");

        textChoiceConfirm.text = BData.GetStrings("UI0101");
        textSkillCng.text = BData.GetStrings("UI0160");

        textAutoAtkDesc.text = BData.GetStrings("UI0259");

        txtMonsterComposeConfirm.text = BData.GetStrings("UI0101");
        txtMonsterComposeBack.text = BData.GetStrings("UI0100");

        textSkillCngBack.text = BData.GetStrings("UI0203");

        textSaveExchangeRoom.text = BData.GetStrings("UI0101");
        textExchangeRoom.text = BData.GetStrings("UI0304");
        textChoiceBack.text = BData.GetStrings("UI0203");
        textExchangeBack.text = BData.GetStrings("UI0203");

        textHeroUpgradeConfirm.text = BData.GetStrings("UI0101");

        textRoomUpgradeBack.text = BData.GetStrings("UI0203");
        textRoomUpgradeConfirm.text = BData.GetStrings("UI0101");

        textMonsterSaleBtn.text = BData.GetStrings("UI0329");
        textMonsterSaleBack.text = BData.GetStrings("UI0203");

        textEquipmentSaleBtn.text = BData.GetStrings("UI0329");
        textEquipmentSaleBack.text = BData.GetStrings("UI0203");

        textFreeSelectAdd.text = BData.GetStrings("UI0332");
        textFreeSelectClose.text = BData.GetStrings("UI0333");

        textBattleResultMon.text = BData.GetStrings("ui_levelup_mon");
        textBattleResultRoom.text = BData.GetStrings("ui_levelup_room");

        textBattleResultRelicGet.text = BData.GetStrings("UI0332");
        textBattleResultRelicGiveUp.text = BData.GetStrings("UI0142");

        txtBattleResultTitle.text = BData.GetStrings("UI0018");

        textBackTorture.text = BData.GetStrings("UI0203");
        textNextTorture.text = BData.GetStrings("UI0161");
        textStartTorture.text = BData.GetStrings("UI0086");

        textDarkDealerSelect.text = BData.GetStrings("UI0101");
        textDarkDealerBack.text = BData.GetStrings("UI0203");

        textEquipChangeNext.text = BData.GetStrings("UI0100");
        textEquipChangeSelect.text = BData.GetStrings("UI0304");

        // The gold label's starting anchored position is stored here, before any code moves the
        // label.
        vGoldTextPos = textGoldText.transform.GetComponent<RectTransform>().anchoredPosition;

        SetOptionValue();

        goEndBossBattle.SetActive(false);

        // Speed choices are stored in this order: 0.5, 1, 2, then 3 only when the eBattleSpeedx3
        // rebirth store item was bought, and 0 always last. The list therefore has 4 or 5 entries.
        listAttackSpd = new List<float>();
        listAttackSpd.Add(0.5f);
        listAttackSpd.Add(1.0f);
        listAttackSpd.Add(2.0f);
        if( GC.CheckBuyRebirthStoreItem( ValueKey.eBattleSpeedx3)) {
            listAttackSpd.Add(3.0f);
        }
        listAttackSpd.Add(0f);
    }

    protected override void Start()
    {
        base.Start();

        SetDay(false);
        RefreshTopBar();

        // Start-option flow: three distinct options are drawn, the picker is shown, and the method
        // returns early. That skips SettingActionMiniMap and leaves bLoadDefence unchanged.
        if (GC.eDungeonUIType.Equals(UIActionType.eStartOption)) {
            actionTreeCanvas.InitActionTree(true);
            SettingUI(UIActionType.eActionCardTree, true);
            SettingUI(UIActionType.eStartOption, true);

            List<StartOptionData> listTemp = new List<StartOptionData>();

            StartOptionData data;
            for (int i = 0; i < 3; ++i) {
                data = BData.eRandomStartOption;

                // eRandomStartOption is read again and again until it gives a value not already
                // picked, so all three shown options differ.
                while (listTemp.Contains(data)) {
                    data = BData.eRandomStartOption;
                }

                listTemp.Add(data);
            }
            InitStartOptionEvnet(listTemp);

            GC.current.bBossKill = false;
            return;
        }
        else if (GC.eDungeonUIType.Equals(UIActionType.eActionCardTree)) {
            actionTreeCanvas.InitActionTree(true);
        }

        // Fresh entry, either with bLoadDefence already set or with no saved action point: show
        // the succession popup and the one-time start-relic message, then the current UI type.
        // Otherwise the saved action at arrLastActionPoint[0,0]/[0,1] is reopened.
        if (GC.bLoadDefence || GC.current.arrLastActionPoint == null) {
            if( GC.current.eBattleMode != BattleMode.eChallenge) {
                if( GC.listSuccRoom.Count > 0 || GC.listSuccMonster.Count > 0) {
                    AddPage("PopupSuccession");
                }
            }
            // bNewGame is cleared right after the message, so the start-relic reward notice
            // appears only once per new game.
            if( GC.bNewGame && GC.CheckBuyRebirthStoreItem( ValueKey.eStartRelic)) {
                SetMsg(BData.GetStrings("UI0267"), true);
                PlaySoundOneShot("PowerUp68_getReward");
                GC.bNewGame = false;
            }
            SettingUI(GC.eDungeonUIType);
        }
        else {
            TaskKey tk = GC.GetTaskCard(GC.current.arrLastActionPoint[0, 0], GC.current.arrLastActionPoint[0,1]);
            // General, special and boss battles, and events whose last event key is eBattle,
            // reopen as a battle. Every other task key reopens as an action card.
            if (tk == TaskKey.eGeneralBattle || tk == TaskKey.eSpecialBattle ||
                tk == TaskKey.eBossBattle || (tk == TaskKey.eEvent && GC.current.eLastActionEventKey == EventKey.eBattle)) {
                LoadActionBattle(tk, false, 1f, 1f);
            }
            else {
                LoadActionCard(tk, 0f, 0f);
            }
        }

        SettingActionMiniMap();

        // Set only after the first load. A later Start with an action point saved then takes the
        // fresh-entry branch instead of replaying that action.
        GC.bLoadDefence = true;
    }

    protected override void Update()
    {
        base.Update();

        // This runs before the focus check, so a refresh asked for by RefreshBatchMonster still
        // happens while another page has focus.
        if (bRefreshTopbar) {
            RefreshTopBar();
            bRefreshTopbar = false;
        }

        if (!isFocusedMain) { return; }
        
        if (Input.GetKeyDown(KeyCode.Escape) && focused == this)
        {
            OnClickOptionMenu();
        }

        // A tap during the relic animation stops the coroutine and runs WaitAndSettingUIUnder at
        // once with zero delays, which skips to the end state. The relic item is hidden on any tap
        // while bGetRelicAni is set.
        if (bGetRelicAni && Input.GetMouseButtonDown(0)) {
            if (crGetRelicAni != null) {
                StopCoroutine(crGetRelicAni);
                WaitAndSettingUIUnder(0f, 0f, 0f, 0f, true);
                bGetRelicAni = false;
            }
            itemGetRelic.gameObject.SetActive(false);
        }

        // Everything below runs only while the battle UI is active and the unit in MWUnit is
        // alive.
        if (!GC.eDungeonUIType.Equals(UIActionType.eBattle) || !goUIBattle.activeSelf) { return; }
        if (MWUnit != null && MWUnit.isDead) { return; }

        // Hero spawning: elapsed time builds up until it reaches fHeroCreateCycle times a random
        // factor. A new factor between 0.4 and 1.6 is drawn after each spawn. Example: cycle 2s
        // and factor 1.2 give the next hero after 2.4s.
        if (nCreateHeroListIdx < listTempCreateHero.Count) {
            fTempHeroCreateTime += Time.deltaTime;
            if (fTempHeroCreateTime >= fHeroCreateCycle * fHeroCreateRandFactor) {
                short sUnitSID = listTempCreateHero[nCreateHeroListIdx];
                CreateHero(sUnitSID);
                fTempHeroCreateTime = 0.0f;
                fHeroCreateRandFactor = GC.GetRandom(0.4f, 1.6f);
            }
        }

        if (bManaChanged) {
            RefreshMana();
            bManaChanged = false;
        }

        // bAutoAtk fires the last clicked power once, and is then cleared until set again.
        if ( bAutoAtk) {
            OnActivePower( eLastClickPower, null);
            bAutoAtk = false;
        }
    }

    public void RefreshTopMWHP() {
        fMWHPRate = 0f;

        sbMWHP = new StringBuilder();

        // During battle, live HP comes from the spawned unit. Otherwise the stored current HP and
        // the calculated max HP stat are used.
        if (GC.eDungeonUIType == UIActionType.eBattle && MWUnit != null) {
            fCurrentMWHP = MWUnit.fCurrentHP;
            fMaxMWHP = MWUnit.fFixMaxHP;

            // The rate is 0 when either value is zero or negative, which also prevents dividing by
            // zero. Example: 150 of 600 gives 0.25.
            fMWHPRate = MWUnit.fCurrentHP > 0 && MWUnit.fFixMaxHP > 0 ? MWUnit.fCurrentHP / MWUnit.fFixMaxHP : 0f;
        }
        else {
            fCurrentMWHP = GC.current.fMWHP;
            fMaxMWHP = GC.statMW.fCalcHP;

            fMWHPRate = GC.current.fMWHP > 0 && GC.statMW.fCalcHP > 0 ? GC.current.fMWHP / GC.statMW.fCalcHP : 0f;
        }

        sbMWHP.AppendFormat("{0}/{1}",GC.ConvertNumber( fCurrentMWHP, false), GC.ConvertNumber(fMaxMWHP, false));
        textMawangHP.text = sbMWHP.ToString();
        
        // Only the bar's right anchor changes. A rate of 0.25 moves anchorMax.x to a quarter of
        // the parent's width, and the y anchor is kept.
        v2Temp.x = fMWHPRate;
        v2Temp.y = rtMawngHP.anchorMax.y;
        rtMawngHP.anchorMax = v2Temp;
    }
    

    public void RefreshTopBar()
	{
        GC.RefreshGlobalBonus();

        RefreshTopGold();
        RefreshTopSoul();

        UnitData unit = BData.GetUnit(GC.current.dataMW.sID);
        imgMawangSym.sprite = unit.imgSymbol;
        textMawangName.text = BData.GetStrings(unit.strName);
        // The name rect is resized to the text's preferred width, so its width follows the
        // localized name's length.
        textMawangName.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textMawangName.preferredWidth);

        RefreshTopMWHP();

        // Quests with every step already completed are skipped. Any other quest is completed once
        // CheckQuest reports 1.0 or more.
        for (int i = 0; i < listQuest.Count; ++i)
        {
            int completeStep = GC.GetPlayerQuestCompleteStep(listQuest[i].eType);

            if (completeStep >= listQuest[i].listMax.Count)
                continue;

            if (GC.CheckQuest(listQuest[i]) >= 1.0f)
            {
                GC.CompleteQuest(listQuest[i]);
            }
        }
    }


    public void RefreshTopGold() {
        textGoldText.text = GC.ConvertNumber(GC.nRefGold, false);
    }

    public void RefreshTopSoul() {
        // Shown as "current/max".
        textSoulText.text = GC.ConvertNumber(GC.uRefSoul, false) + "/" + GC.ConvertNumber( GC.nDungeonMaxSoul);
    }

    public void RefreshBatchMonster()
    {
        // First pass: limit each usable area to its room's nBatchMonster. Monsters beyond the
        // limit, taken in list order, have uBattleArea set to 0, which marks them unplaced.
        // Example: a limit of 2 with three monsters assigned keeps the first two and clears the
        // third. Areas that are not usable are skipped, so their assignments stay as they are.
        listAreaData.Clear();
        listAreaData.AddRange(GC.current.dictAreaBlueprint.Values);

        List<PlayerMonsterData> listMonster = GC.GetPlayerMonsterList(true);

        int count = 0;
        for (int i = 0; i < listAreaData.Count; ++i)
        {
            if (!listAreaData[i].isUsable)
                continue;

            if( !listAreaData[i].eRoomID.Equals( RoomKey.eNone))
            {
                dictArea[listAreaData[i].uID].scRoom.listMonster.Clear();
            }

            count = BData.GetRoom(listAreaData[i].eRoomID).nBatchMonster;

            for (int k = 0; k < listMonster.Count; ++k)
            {
                if (listMonster[k].uBattleArea != listAreaData[i].uID)
                    continue;

                if (count > 0)
                    count--;
                else
                    listMonster[k].uBattleArea = 0;
            }
        }

        // Every existing unit is hidden and the unit lists are cleared before anything is
        // respawned. Calling this again therefore rebuilds from scratch instead of adding
        // duplicates.
        for (int i = 0; i < listAllUnit.Count; ++i)
        {
            listAllUnit[i].gameObject.SetActive(false);
        }

        listAllUnit.Clear();
        listAllMonster.Clear();
		listAllHero.Clear();

        if (MWUnit != null) {
            MWUnit.gameObject.SetActive(false);
            MWRoom.listMonster.Clear();
        }

		// The unit in MWUnit is recreated in MWRoom on each call, and MWRoom must be non-null. Its
		// stats and buffs are refreshed before monsters are placed.
		MWUnit = MWRoom.CreateMonster(GC.current.dataMW);
        MWUnit.RefreshStat();
        RefreshMWBuff();

        int batchMonCount = 0;

        GC.nBatchFallenHeroCount = 0;

        for (int i = 0; i < listMonster.Count; ++i)
        {
            if (listMonster[i].uBattleArea == 0)
                continue;

            // Fallen-hero units are counted before the fight-room check, so they count even when
            // their area's room cannot hold a fight.
            if (BData.GetUnit(listMonster[i].sID).eUnitType == UnitType.eHeroFallen) {                
                GC.nBatchFallenHeroCount++;
            }

            Area area = dictArea[listMonster[i].uBattleArea];

            if (area.scRoom == null || !area.scRoom.eType.Equals(RoomType.eFight))
				continue;

			Unit unit = area.scRoom.CreateMonster(listMonster[i]);
            SetHeroUpgradeCard(unit);

            batchMonCount++;


            // The grade checks add up. For example, a grade-3 monster fails both the grade-2 and
            // the grade-3 survival quests.
            if (listMonster[i].byGrade > 1) {
                GC.SetQuestFail(QuestType.eSurvivalLeastGradeMonster2);
            }
            if (listMonster[i].byGrade > 2) {
                GC.SetQuestFail(QuestType.eSurvivalLeastGradeMonster3);
            }
            if (listMonster[i].byGrade > 3) {
                GC.SetQuestFail(QuestType.eSurvivalLeastGradeMonster4);
            }
            if (listMonster[i].byGrade > 4) {
                GC.SetQuestFail(QuestType.eSurvivalLeastGradeMonster5);
            }
        }


        List<Area> listArea = new List<Area>( dictArea.Values);
        List<Unit> listAdjacentUnit = new List<Unit>();
        // Room auras: units next to Dark Veil get eBlock, next to Tree of Life get eAbsorb, and
        // next to Steel Shield or Iron Wall get eShield. The amount is the room's fValue1 rounded
        // to the nearest integer.
        for (int i = 0; i < listArea.Count; ++i) {
            if (listArea[i].scRoom == null) { continue; }
            switch (listArea[i].scRoom.eRoom) {
                case RoomKey.eDarkVeil:
                    listAdjacentUnit = GetAdjacentUnit(listArea[i].uAreaUID, false);
                    for (int j = 0;j < listAdjacentUnit.Count; ++j) {
                        listAdjacentUnit[j].AddBuff(BuffKey.eBlock, Mathf.RoundToInt(listArea[i].scRoom.fValue1));
                    }
                    break;
                case RoomKey.eTreeofLife:
                    listAdjacentUnit = GetAdjacentUnit(listArea[i].uAreaUID, false);
                    for (int j = 0; j < listAdjacentUnit.Count; ++j) {
                        listAdjacentUnit[j].AddBuff(BuffKey.eAbsorb, Mathf.RoundToInt(listArea[i].scRoom.fValue1));
                    }
                    break;
                case RoomKey.eSteelShield:
                case RoomKey.eIronWall:
                    listAdjacentUnit = GetAdjacentUnit(listArea[i].uAreaUID, false);
                    for (int j = 0; j < listAdjacentUnit.Count; ++j) {
                        listAdjacentUnit[j].AddBuff(BuffKey.eShield, Mathf.RoundToInt(listArea[i].scRoom.fValue1));
                    }
                    break;
            }
        }

        bool bNatureSeed = false,
            bDarkSeed = false,
            bFireGreatElemental = false,
            bWaterGreatElemental,
            bNatureGreatElemental = false,
            bLightGreatElemental = false,
            bDarkGreatElemental = false;

        // Every monster with a seed or great-elemental skill applies its effect to every monster
        // in listAllMonster, itself included. Seeds add a buff linked to the source monster. Each
        // great elemental calls AddReplaceBuff with a fixed pair, such as eBurn with eRage for
        // fire. Two monsters with the same skill apply it twice.
        for (int i = 0; i < listAllMonster.Count; ++i) {
            bNatureSeed = listAllMonster[i].CheckSkill(SkillKey.eNatureSeed);
            bDarkSeed = listAllMonster[i].CheckSkill(SkillKey.eDarkSeed);
            bFireGreatElemental = listAllMonster[i].CheckSkill(SkillKey.eFireGreatElemental);
            bWaterGreatElemental = listAllMonster[i].CheckSkill(SkillKey.eWaterGreatElemental);
            bNatureGreatElemental = listAllMonster[i].CheckSkill(SkillKey.eNatureGreatElemental);
            bLightGreatElemental = listAllMonster[i].CheckSkill(SkillKey.eLightGreatElemental);
            bDarkGreatElemental = listAllMonster[i].CheckSkill(SkillKey.eDarkGreatElemental);

            if( !bNatureSeed && !bDarkSeed && !bFireGreatElemental && !bWaterGreatElemental && !bNatureGreatElemental && !bLightGreatElemental && !bDarkGreatElemental) { continue; }

            for (int j = 0; j < listAllMonster.Count; ++j) {
                if (bNatureSeed) { listAllMonster[j].AddBuff(SkillKey.eNatureSeed, listAllMonster[i]); }
                if (bDarkSeed) { listAllMonster[j].AddBuff(SkillKey.eDarkSeed, listAllMonster[i]); }

                if (bFireGreatElemental) {
                    listAllMonster[j].AddReplaceBuff(BuffKey.eBurn, BuffKey.eRage);
                }
                if (bWaterGreatElemental) {
                    listAllMonster[j].AddReplaceBuff(BuffKey.eSlow, BuffKey.eHate);
                }
                if (bNatureGreatElemental) {
                    listAllMonster[j].AddReplaceBuff(BuffKey.ePoison, BuffKey.eRegen);
                }
                if (bLightGreatElemental) {
                    listAllMonster[j].AddReplaceBuff(BuffKey.eShock, BuffKey.eRage);
                }
                if (bDarkGreatElemental) {
                    listAllMonster[j].AddReplaceBuff(BuffKey.eFear, BuffKey.eHate);
                }
            }
        }
        
        // The log keeps only the largest number of placed monsters ever seen, so a smaller count
        // never lowers it.
        if( GC.GetLog(LogKey.eBatchMonsterCnt) < batchMonCount)
        {
            GC.SetLog(LogKey.eBatchMonsterCnt, batchMonCount);
        }
        
        GC.RefreshHaveUnit();
        
        GC.CompleteQuest(QuestType.eMonsterBatch);

        // The top bar is refreshed on the next Update, not right away.
        bRefreshTopbar = true;
    }

    void SetBattle()
    {
        dictPowerDesc.Clear();

        GC.fHighestDmg = 0;
        fHeroKillScore = 0;
        fEliteKillScore = 0;
        fBossKillScore = 0;

        txtGoddess.text = string.Empty;

        // Copies the current monster list before the battle starts.
        listSaveMonster.Clear();
        listSaveMonster.AddRange(GC.GetPlayerMonsterList( false));

        // Base battle gold grows with the boss battle count n, drawn between 14+n and 25+5n.
        // Example: n=2 gives a value between 16 and 35. The victory gold bonus is added only in
        // boss battles.
        nBattleGold = GC.GetRandom( 14 + GC.nBossBattle, 25 + 5 * GC.nBossBattle);

        if( GC.nBossBattleVictoryGold > 0 && eBattleKind == TaskKey.eBossBattle) {
            nBattleGold += GC.nBossBattleVictoryGold;
        }

        listTempCreateHero.Clear();

        List<UnitData> listHeroData = new List<UnitData>();

        BossBattleData bossBattleData = null;
        bool isBoss = eBattleKind == TaskKey.eBossBattle;
        UnitData bossData = null;

        // Boss battle: the boss goes first in the spawn queue and uses up one notoriety point. At
        // difficulty 15 a second copy is queued. Later random picks come from the boss's minions,
        // not from graded heroes.
        if (isBoss) {
            bossBattleData = BData.GetBossBattleData(GC.nBossBattle);
            bossData = BData.GetUnit(bossBattleData.sBossID);
            nTempNotoriety--;

            listTempCreateHero.Add(bossData.sID);

            if( GC.CheckDifficult( 15) && bossData != null) {
                listTempCreateHero.Add(bossData.sID);
            }

            List<UnitData> listMinionData = new List<UnitData>();

            for (int i = 0; i < bossBattleData.listMinionSID.Count; ++i) {
                listMinionData.Add(BData.GetUnit(bossBattleData.listMinionSID[i]));
            }

            listHeroData.AddRange(listMinionData);
        }
        else {
            listHeroData.AddRange(BData.GetHeroByGrade(eBattleKind));
        }

        fHeroBonus = 1;

		if (GC.CheckRelic(RelicKey.eDragonHunterMark)) {
            listTempCreateHero.Add(10023);
		}
        
        // Each notoriety point queues a random hero until nMaxHeroCreate is reached. Each point
        // beyond that adds 0.01 to fHeroBonus. Example: a cap of 10, 8 queued and 5 points give 2
        // more heroes and a bonus of 1.03.
        while (nTempNotoriety > 0) {
            if (listTempCreateHero.Count < nMaxHeroCreate)
            {
                UnitData unitData = listHeroData[GC.GetRandom(0, listHeroData.Count)];

                listTempCreateHero.Add(unitData.sID);
            }
            else
            {
                fHeroBonus += 0.01f;
            }

            nTempNotoriety--;
        }

        // Example with difficulty 0, day 10, boss count 0 and bonus 1: health = 30 + 26 × (1.2 +
        // 0.1 + 0.4) = 74.2, and attack = 6 + 1.5 + 0.7 = 8.2. Speed is log base 10000 of
        // (100+day)², which equals log10(100+day)/2. That is 1.0 on day 0 and about 1.02 on day
        // 10.
        GC.fHeroHealth = (30 + GC.nDifficult + (26 + GC.nDifficult) * (GC.nRefDay * 0.12f + GC.nRefDay * GC.nRefDay * 0.001f + (GC.nBossBattle + 1) * (GC.nBossBattle + 1) * 0.4f)) * fHeroBonus;
        GC.fHeroAttack = (6 + GC.nBossBattle * 2 + GC.nRefDay * 0.15f + (GC.nBossBattle + 1) * (GC.nBossBattle + 2) * 0.35f) * fHeroBonus;
        GC.fHeroSpeed = Mathf.Log((100 + GC.nRefDay) * (100 + GC.nRefDay), 10000);
        // In boss battles the boss sits at index 0. Otherwise a random queue index from 2 upward
        // is chosen.
        nBossIndex = isBoss ? 0 : GC.GetRandom(2, listTempCreateHero.Count);


        // The spawn interval spreads (30 + count) × fHeroCreateEndTimePer over the queued heroes.
        // Example: 10 heroes with a factor of 1 give 4.0. The big dimension door relic shortens
        // the interval by its 0–1 value, and the small one lengthens it by the same kind of value.
        fHeroCreateCycle = ((30 + listTempCreateHero.Count) * fHeroCreateEndTimePer / listTempCreateHero.Count);
        fHeroCreateCycle *= 1f - GC.GetRelicValue01(RelicKey.eBigDimensionDoor);
        fHeroCreateCycle *= 1f + GC.GetRelicValue01(RelicKey.eSmallDimensionDoor);

        bEnterWorldTreeSeed = false;
        
    }
}
