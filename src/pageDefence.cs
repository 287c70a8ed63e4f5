/*
 * Supplies reusable UI items for the main page's many scroll lists and holds its battle, map and
 * selection state. Most item getters share one pooling rule: scan a list for the first item whose
 * GameObject is inactive and return it. Otherwise they clone the list's first element under the
 * same parent, append the clone and return it. Pools only grow here, and callers hand an item back
 * by deactivating it. The buff-text and show-card getters test activeInHierarchy instead, and the
 * show-card getter also resets layout and activates the card. The battle speed property writes
 * Unity's global time scale together with its on-screen label.
 */
using System;
using System.Collections.Generic;
using CALMENO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public partial class pageDefence : UIMgr
{
    /// <summary>
    /// Built fresh from fCardWidth and fCardHeight on each read, so it always reflects their
    /// current values.
    /// </summary>
    public Vector2 vCardSize
    {
        get { return new Vector2(fCardWidth, fCardHeight); }
    }

    /// <summary>
    /// An empty list makes the [0] access throw, so the list needs at least one template element
    /// before this getter is read.
    /// </summary>
    public ScrollItemActionStore nextEquipmentSaleItem
    {
        get
        {
            // A linear scan, so the lowest-index inactive item wins. With items 0 and 1 active and
            // 2 inactive, item 2 is returned unchanged and still inactive, and the caller must
            // activate and fill it.
            for (int n = 0; n < listEquipmentSaleItem.Count; n++)
            {
                if (!listEquipmentSaleItem[n].gameObject.activeSelf)
                    return listEquipmentSaleItem[n];
            }
            // Reached only when every item is active, so element 0 is active too. Instantiate
            // copies that state, so the clone arrives already active, unlike a reused item.
            GameObject obj = Instantiate<GameObject>(listEquipmentSaleItem[0].gameObject);
            RectTransform rt = (RectTransform)obj.transform;
            // Passing false keeps the clone's local values instead of its world position, so it
            // lays out under the template's parent; scale and position are then set explicitly.
            obj.transform.SetParent(listEquipmentSaleItem[0].transform.parent, false);
            // Forces unit scale, so the clone does not carry over a scale the template may have at
            // that moment.
            obj.transform.localScale = Vector2.one;
            obj.transform.localPosition = listEquipmentSaleItem[0].transform.localPosition;

            ScrollItemActionStore item = obj.GetComponent<ScrollItemActionStore>();
            // Storing the clone lets later reads reuse it once it is deactivated, so the list ends
            // up as large as the most items ever active at once.
            listEquipmentSaleItem.Add(item);
            return item;
        }
    }

    /// <summary>
    /// Same pooling rule as nextEquipmentSaleItem over listEquipChangeList; a reused card comes
    /// back inactive, a new clone comes back active.
    /// </summary>
    public ScrollItemCard itemEquipChange
    {
        get
        {
            for (int n = 0; n < listEquipChangeList.Count; n++)
            {
                if (!listEquipChangeList[n].gameObject.activeSelf)
                    return listEquipChangeList[n];
            }
            GameObject obj = Instantiate<GameObject>(listEquipChangeList[0].gameObject);
            RectTransform rt = (RectTransform)obj.transform;
            obj.transform.SetParent(listEquipChangeList[0].transform.parent, false);
            obj.transform.localScale = Vector2.one;
            obj.transform.localPosition = listEquipChangeList[0].transform.localPosition;

            ScrollItemCard item = obj.GetComponent<ScrollItemCard>();
            listEquipChangeList.Add(item);
            return item;
        }
    }

    /// <summary>
    /// Private pool over listDarkDealerActionCard using the same find-inactive-or-clone-first rule.
    /// </summary>
    ActionCard nextDarkDealerActionCard
    {
        get
        {
            for (int n = 0; n < listDarkDealerActionCard.Count; n++)
            {
                if (!listDarkDealerActionCard[n].gameObject.activeSelf)
                    return listDarkDealerActionCard[n];
            }
            GameObject obj = Instantiate<GameObject>(listDarkDealerActionCard[0].gameObject);
            RectTransform rt = (RectTransform)obj.transform;
            obj.transform.SetParent(listDarkDealerActionCard[0].transform.parent, false);
            obj.transform.localScale = Vector2.one;
            obj.transform.localPosition = listDarkDealerActionCard[0].transform.localPosition;

            ActionCard item = obj.GetComponent<ActionCard>();
            listDarkDealerActionCard.Add(item);
            return item;
        }
    }

    /// <summary>
    /// Same pooling rule over listDarkStoreCard; the clone copies element 0's local position.
    /// </summary>
    public ScrollItemDarkStore nextDarkStoreCard
    {
        get
        {
            for (int n = 0; n < listDarkStoreCard.Count; n++)
            {
                if (!listDarkStoreCard[n].gameObject.activeSelf)
                    return listDarkStoreCard[n];
            }
            GameObject obj = Instantiate<GameObject>(listDarkStoreCard[0].gameObject);
            RectTransform rt = (RectTransform)obj.transform;
            obj.transform.SetParent(listDarkStoreCard[0].transform.parent, false);
            obj.transform.localScale = Vector2.one;
            obj.transform.localPosition = listDarkStoreCard[0].transform.localPosition;

            ScrollItemDarkStore item = obj.GetComponent<ScrollItemDarkStore>();
            listDarkStoreCard.Add(item);
            return item;
        }
    }

    /// <summary>
    /// Same pooling rule over listTortureMaterialCard; note it returns the same card type as the
    /// equip-change pool, but the two pools are kept apart.
    /// </summary>
    public ScrollItemCard itemTortureMaterial
    {
        get
        {
            for (int n = 0; n < listTortureMaterialCard.Count; n++)
            {
                if (!listTortureMaterialCard[n].gameObject.activeSelf)
                    return listTortureMaterialCard[n];
            }
            GameObject obj = Instantiate<GameObject>(listTortureMaterialCard[0].gameObject);
            RectTransform rt = (RectTransform)obj.transform;
            obj.transform.SetParent(listTortureMaterialCard[0].transform.parent, false);
            obj.transform.localScale = Vector2.one;
            obj.transform.localPosition = listTortureMaterialCard[0].transform.localPosition;

            ScrollItemCard item = obj.GetComponent<ScrollItemCard>();
            listTortureMaterialCard.Add(item);
            return item;
        }
    }

    /// <summary>
    /// Same pooling rule over listMiniMapImg; requires at least one element in that list.
    /// </summary>
    public ScrollItemMiniMap nextMiniMapItem
    {
        get
        {
            for (int n = 0; n < listMiniMapImg.Count; n++)
            {
                if (!listMiniMapImg[n].gameObject.activeSelf)
                    return listMiniMapImg[n];
            }
            GameObject obj = Instantiate<GameObject>(listMiniMapImg[0].gameObject);
            RectTransform rt = (RectTransform)obj.transform;
            obj.transform.SetParent(listMiniMapImg[0].transform.parent, false);
            obj.transform.localScale = Vector2.one;
            obj.transform.localPosition = listMiniMapImg[0].transform.localPosition;

            ScrollItemMiniMap item = obj.GetComponent<ScrollItemMiniMap>();
            listMiniMapImg.Add(item);
            return item;
        }
    }

    /// <summary>
    /// Same pooling rule over listFreeSelectItem, returning DicItem components.
    /// </summary>
    public DicItem nextFreeSelectItem
    {
        get
        {
            for (int n = 0; n < listFreeSelectItem.Count; n++)
            {
                if (!listFreeSelectItem[n].gameObject.activeSelf)
                    return listFreeSelectItem[n];
            }
            GameObject obj = Instantiate<GameObject>(listFreeSelectItem[0].gameObject);
            RectTransform rt = (RectTransform)obj.transform;
            obj.transform.SetParent(listFreeSelectItem[0].transform.parent, false);
            obj.transform.localScale = Vector2.one;
            obj.transform.localPosition = listFreeSelectItem[0].transform.localPosition;

            DicItem item = obj.GetComponent<DicItem>();
            listFreeSelectItem.Add(item);
            return item;
        }
    }

    /// <summary>
    /// Same pooling rule over listMonsterSaleItem; shares the item type with the equipment sale
    /// pool but not its list.
    /// </summary>
    public ScrollItemActionStore nextMonsterSaleItem
    {
        get
        {
            for (int n = 0; n < listMonsterSaleItem.Count; n++)
            {
                if (!listMonsterSaleItem[n].gameObject.activeSelf)
                    return listMonsterSaleItem[n];
            }
            GameObject obj = Instantiate<GameObject>(listMonsterSaleItem[0].gameObject);
            RectTransform rt = (RectTransform)obj.transform;
            obj.transform.SetParent(listMonsterSaleItem[0].transform.parent, false);
            obj.transform.localScale = Vector2.one;
            obj.transform.localPosition = listMonsterSaleItem[0].transform.localPosition;

            ScrollItemActionStore item = obj.GetComponent<ScrollItemActionStore>();
            listMonsterSaleItem.Add(item);
            return item;
        }
    }

    /// <summary>
    /// Same pooling rule over listHeroUpgradeItem.
    /// </summary>
    public ScrollItemHeroUpgrade nextHeroUpgradeItem
    {
        get
        {
            for (int n = 0; n < listHeroUpgradeItem.Count; n++)
            {
                if (!listHeroUpgradeItem[n].gameObject.activeSelf)
                    return listHeroUpgradeItem[n];
            }
            GameObject obj = Instantiate<GameObject>(listHeroUpgradeItem[0].gameObject);
            RectTransform rt = (RectTransform)obj.transform;
            obj.transform.SetParent(listHeroUpgradeItem[0].transform.parent, false);
            obj.transform.localScale = Vector2.one;
            obj.transform.localPosition = listHeroUpgradeItem[0].transform.localPosition;

            ScrollItemHeroUpgrade item = obj.GetComponent<ScrollItemHeroUpgrade>();
            listHeroUpgradeItem.Add(item);
            return item;
        }
    }

    /// <summary>
    /// Serialized list that must be given at least one item, since nextSelectRoomExchange clones
    /// element 0 when all are active.
    /// </summary>
    [Header("Room Exchange")]
    public List<ScrollItemPlayerRoom> listSelectedRoomExchangeItem = new List<ScrollItemPlayerRoom>();

    /// <summary>
    /// Unity's serializer does not handle Dictionary, so this map is filled only by code at run
    /// time and starts empty.
    /// </summary>
    [HideInInspector]
    public Dictionary<long, PlayerAreaData> dictSelectRoomExchange = new Dictionary<long, PlayerAreaData>();

    /// <summary>
    /// Private pool over listSelectedRoomExchangeItem with the same find-inactive-or-clone-first
    /// rule.
    /// </summary>
    ScrollItemPlayerRoom nextSelectRoomExchange
    {
        get
        {
            for (int n = 0; n < listSelectedRoomExchangeItem.Count; n++)
            {
                if (!listSelectedRoomExchangeItem[n].gameObject.activeSelf)
                    return listSelectedRoomExchangeItem[n];
            }
            GameObject obj = Instantiate<GameObject>(listSelectedRoomExchangeItem[0].gameObject);
            RectTransform rt = (RectTransform)obj.transform;
            obj.transform.SetParent(listSelectedRoomExchangeItem[0].transform.parent, false);
            obj.transform.localScale = Vector2.one;
            obj.transform.localPosition = listSelectedRoomExchangeItem[0].transform.localPosition;

            ScrollItemPlayerRoom item = obj.GetComponent<ScrollItemPlayerRoom>();
            listSelectedRoomExchangeItem.Add(item);
            return item;
        }
    }

    /// <summary>
    /// Pool over listSkillCngItem; a clone is appended there, not to listSeleCngItem or
    /// listSeleRemoveItem.
    /// </summary>
    private ScrollItemSkill nextSkillChnItem
    {
        get
        {
            for (int n = 0; n < listSkillCngItem.Count; n++)
            {
                if (!listSkillCngItem[n].gameObject.activeSelf)
                    return listSkillCngItem[n];
            }
            GameObject obj = Instantiate<GameObject>(listSkillCngItem[0].gameObject);
            RectTransform rt = (RectTransform)obj.transform;
            obj.transform.SetParent(listSkillCngItem[0].transform.parent, false);
            obj.transform.localScale = Vector2.one;
            obj.transform.localPosition = listSkillCngItem[0].transform.localPosition;

            ScrollItemSkill item = obj.GetComponent<ScrollItemSkill>();
            listSkillCngItem.Add(item);
            return item;
        }
    }

    /// <summary>
    /// Same pooling rule over listChoiceMonCom.
    /// </summary>
    public ScrollItemCard itemChoiceMonCom
    {
        get
        {
            for (int n = 0; n < listChoiceMonCom.Count; n++)
            {
                if (!listChoiceMonCom[n].gameObject.activeSelf)
                    return listChoiceMonCom[n];
            }
            GameObject obj = Instantiate<GameObject>(listChoiceMonCom[0].gameObject);
            RectTransform rt = (RectTransform)obj.transform;
            obj.transform.SetParent(listChoiceMonCom[0].transform.parent, false);
            obj.transform.localScale = Vector2.one;
            obj.transform.localPosition = listChoiceMonCom[0].transform.localPosition;

            ScrollItemCard item = obj.GetComponent<ScrollItemCard>();
            listChoiceMonCom.Add(item);
            return item;
        }
    }

    /// <summary>
    /// Same pooling rule over listSpecialMonsterModiMaterial.
    /// </summary>
    public ScrollItemCard itemSpecialMonsterModiMaterial
    {
        get
        {
            for (int n = 0; n < listSpecialMonsterModiMaterial.Count; n++)
            {
                if (!listSpecialMonsterModiMaterial[n].gameObject.activeSelf)
                    return listSpecialMonsterModiMaterial[n];
            }
            GameObject obj = Instantiate<GameObject>(listSpecialMonsterModiMaterial[0].gameObject);
            RectTransform rt = (RectTransform)obj.transform;
            obj.transform.SetParent(listSpecialMonsterModiMaterial[0].transform.parent, false);
            obj.transform.localScale = Vector2.one;
            obj.transform.localPosition = listSpecialMonsterModiMaterial[0].transform.localPosition;

            ScrollItemCard item = obj.GetComponent<ScrollItemCard>();
            listSpecialMonsterModiMaterial.Add(item);
            return item;
        }
    }

    /// <summary>
    /// Pool over listBattleRewardItem; it differs from the others in where the clone is placed.
    /// </summary>
    private ScrollItemBattleReward nextBattleReward
    {
        get
        {
            for (int n = 0; n < listBattleRewardItem.Count; n++)
            {
                if (!listBattleRewardItem[n].gameObject.activeSelf)
                    return listBattleRewardItem[n];
            }
            GameObject obj = Instantiate<GameObject>(listBattleRewardItem[0].gameObject);
            RectTransform rt = (RectTransform)obj.transform;
            // Here the parent, scale and position are set through the RectTransform, which is the
            // same object as obj.transform.
            rt.SetParent(listBattleRewardItem[0].transform.parent, false);
            rt.localScale = Vector2.one;
            // The clone goes to the parent's local origin instead of copying element 0's position,
            // so any layout must come from the parent or the caller.
            rt.localPosition = Vector2.zero;

            ScrollItemBattleReward item = obj.GetComponent<ScrollItemBattleReward>();
            listBattleRewardItem.Add(item);
            return item;
        }
    }

    /// <summary>
    /// Same pooling rule over listMWBuff, returning ScrollItemPlayerBuff components.
    /// </summary>
    public ScrollItemPlayerBuff itemMWBuff
    {
        get
        {
            for (int n = 0; n < listMWBuff.Count; n++)
            {
                if (!listMWBuff[n].gameObject.activeSelf)
                    return listMWBuff[n];
            }
            GameObject obj = Instantiate<GameObject>(listMWBuff[0].gameObject);
            RectTransform rt = (RectTransform)obj.transform;
            obj.transform.SetParent(listMWBuff[0].transform.parent, false);
            obj.transform.localScale = Vector2.one;
            obj.transform.localPosition = listMWBuff[0].transform.localPosition;

            ScrollItemPlayerBuff item = obj.GetComponent<ScrollItemPlayerBuff>();
            listMWBuff.Add(item);
            return item;
        }
    }

    /// <summary>
    /// Pool over listBuffText that differs from the rest in its activity test and in how the clone
    /// is placed.
    /// </summary>
    public BuffText nextBuffText
        {
        get
        {
            // The result is passed through the tempBufftext field, so each read overwrites it; a
            // caller that needs an earlier result must keep its own reference.
            tempBufftext = null;
            for (int n = 0; n < listBuffText.Count; n++)
            {
                // activeInHierarchy, not activeSelf: a text that is active itself but sits under
                // an inactive parent counts as free and may be handed out again.
                if (!listBuffText[n].gameObject.activeInHierarchy)
                {
                    tempBufftext = listBuffText[n];
                    break;
                }
            }

            // Only when no free text was found is element 0 cloned; an empty listBuffText throws
            // here.
            if (tempBufftext == null)
            {
                GameObject obj = Instantiate<GameObject>(listBuffText[0].gameObject);
                obj.transform.SetParent(listBuffText[0].transform.parent, false);
                obj.transform.localPosition = Vector3.zero;
                // Position is reset to the parent origin, and scale is copied from the template
                // rather than forced to one.
                obj.transform.localScale = listBuffText[0].transform.localScale;
                tempBufftext = obj.GetComponent<BuffText>();
                
                // Storing the clone lets later reads reuse it once it is inactive.
                listBuffText.Add(tempBufftext);
            }

            return tempBufftext;
        }
    }

    /// <summary>
    /// GameObject-keyed map of flags; repeated keys would overwrite through the indexer or throw
    /// through Add.
    /// </summary>
    private Dictionary<UnityEngine.GameObject, bool> dictAreaCursor = new Dictionary<GameObject, bool>();

    private Dictionary<UnityEngine.UI.Button, bool> dictTopButton = new Dictionary<Button, bool>();

    public Dictionary<CALMENO.GoddessType, CALMENO.GoddessData> dictGoddess = new Dictionary<GoddessType, GoddessData>();

    /// <summary>
    /// Maps one buff key to another; a separate map exists for monsters, so the two sides never
    /// share entries.
    /// </summary>
    public Dictionary<CALMENO.BuffKey, CALMENO.BuffKey> dictReplaceHeroBuff = new Dictionary<BuffKey, BuffKey>();
    public Dictionary<CALMENO.BuffKey, CALMENO.BuffKey> dictReplaceMonsterBuff = new Dictionary<BuffKey, BuffKey>();

    /// <summary>
    /// Holds PlayerMonsterData entries despite the UID in its name; listSaleMonsterUID is the one
    /// holding long ids.
    /// </summary>
    private List<CALMENO.PlayerMonsterData> listSaleEquipmentUID = new List<PlayerMonsterData>();

    [HideInInspector]
    public List<PlayerMonsterData> dataEquipChangeMonster = new List<PlayerMonsterData>();

    /// <summary>
    /// Private list of selected dark store items, kept apart from the listDarkStoreCard pool.
    /// </summary>
    private List<ScrollItemDarkStore> listSelectDarkDealerItem = new List<ScrollItemDarkStore>();

    private SortType eFreeSelectSortType = SortType.eGrade;

    private CALMENO.DicKinds eFreeSelectKind = DicKinds.eNone;

    private List<long> listSaleMonsterUID = new List<long>();

    /// <summary>
    /// Reads and writes the backing field fAttachVal. Setting 2 gives Time.timeScale 2 and the
    /// label "x2". Assigning fAttachVal directly skips both the time scale and the label.
    /// </summary>
    private float fBattleSpeed
    {
        get { return fAttachVal; }

        set
        {
            // The backing field is stored first, so the getter matches the time scale and the
            // label after the set.
            fAttachVal = value;
            // Time.timeScale is global, so every component using scaled time is affected, not just
            // this page; a value of 0 stops scaled time.
            Time.timeScale = fAttachVal;
            // The label is the value appended after "x", so 1.5 shows as "x1.5".
            AttachTxt.text = "x" + fAttachVal;
        }
    }

    /// <summary>
    /// Only true while the static UIMgr.focused field refers to this very instance.
    /// </summary>
    public bool isFocusedMain
    {
        // This is a reference comparison against the shared static field.
        get { return UIMgr.focused == this; }
    }

    /// <summary>
    /// Serialized list of long ids; the Header only groups it in the inspector.
    /// </summary>
    [Header("ViewRoomMonsterBatchAni")]
    public List<long> listBatchParticleArea = new List<long>();

    private bool bBattleRewardEnd = true;

    [HideInInspector]
    public List<CALMENO.PlayerMonsterData> listComposeMon = new List<PlayerMonsterData>();

    private List<short> listTempPrisoner = new List<short>();

    [Header("Battle")]

    [HideInInspector]
    public ObscuredBool bEnterWorldTreeSeed = false;
    /// <summary>
    /// 현재 마스터 파워 선택
    /// </summary>
    [HideInInspector]
    public PowerKey eSelectedPower = PowerKey.eNone;
    /// <summary>
    /// 파워 발동이 끝난 후
    /// 시전했던 파워 저장
    /// </summary>
    [HideInInspector]
    public PowerKey eLastClickPower = PowerKey.eNone;
    /// <summary>
    /// Maps a Vector2 to a list of ids, so one key can hold several entries; lists must be created
    /// before items are added to them.
    /// </summary>
    [HideInInspector]
    public Dictionary<Vector2, List<long>> dictAreaByInout = new Dictionary<Vector2, List<long>>();
    /// <summary>
    /// 구간 좌표를 넣으면 구간을 돌려줌
    /// </summary>
    [HideInInspector]
    public Dictionary<Vector2, Area> dictAreaByCenter = new Dictionary<Vector2, Area>();
    /// <summary>
    /// 구간 uid를 넣으면 구간을 돌려줌
    /// </summary>
    [HideInInspector]
    public Dictionary<long, Area> dictArea = new Dictionary<long, Area>();
    /// <summary>
    /// 룸 uid를 넣으면 룸을 돌려줌
    /// </summary>
    [HideInInspector]
    public Dictionary<long, Room> dictRoom = new Dictionary<long, Room>();
    /// <summary>
    /// The unit lists below are hidden from the inspector and filled only by code at run time.
    /// </summary>
    [HideInInspector]
    public List<KillData> listKill = new List<KillData>();
    [HideInInspector]
    public List<Unit> listAllUnit = new List<Unit>();//생성된 유닛리스트
    [HideInInspector]
    public List<Unit> listAllMonster = new List<Unit>();
    [HideInInspector]
    public List<Unit> listAllHero = new List<Unit>();
    [HideInInspector]
    public List<Unit> listDeadMonster = new List<Unit>();

    /// <summary>
    /// Serialized text lists; listBuffText needs at least one element, because nextBuffText clones
    /// element 0.
    /// </summary>
    public List<BattleText> listBattleText = new List<BattleText>();
    public List<BuffText> listBuffText = new List<BuffText>();
    public List<GameMsgBox> listGameMsgBox = new List<GameMsgBox>();
    /// <summary>
    /// 랜덤으로 생성된 영웅의 대기열
    /// </summary>
    private List<short> listTempCreateHero = new List<short>();
    ///<summary>
    ///웨이브 종료 설정값
    ///</summary>
    private float fHeroCreateEndTimePer = 0.32f;
    [HideInInspector] public float fHeroCreateCycle = 1f;
    [HideInInspector]
    public float fHeroCreateRandFactor = 1;

    /// <summary>
    /// 마왕 생명력이 0으로 된 프레임
    /// </summary>
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredLong uHitMW = 0;
    /// <summary>
    /// 영웅 처치 스코어
    /// </summary>
    private ObscuredFloat fHeroKillScore = 0;
    /// <summary>
    /// 엘리트 처치 스코어
    /// </summary>
    private ObscuredFloat fEliteKillScore = 0;
    /// <summary>
    /// 보스 처치 스코어
    /// </summary>
    private ObscuredFloat fBossKillScore = 0;

    /// <summary>
    /// Starts at 59 and is not tied to fHeroCreateCycle in this code.
    /// </summary>
    private float fTempHeroCreateTime = 59f;

    /// <summary>
    /// Backing field for fBattleSpeed, starting at 1, which matches Unity's default time scale.
    /// </summary>
    private float fAttachVal = 1;

    /// <summary>
    /// key는 대기열, value는 원듀 쪼개기, 합치기, 텔레포트의 시작 위치
    /// </summary>
    public Dictionary<Transform, Vector2> dictStartPos = new Dictionary<Transform, Vector2>();

    [Header("Game Data")]

    private ObscuredInt nTempNotoriety = 0;
    /// <summary>
    /// Stored as an obscured int, so the value is kept encoded in memory and decoded on each use.
    /// </summary>
    private ObscuredInt nMaxHeroCreate = 100;
    [HideInInspector] public int nBossDays = 5;
    [HideInInspector] public int nBossIndex = -1;

    public List<Area> listPortal = new List<Area>();
    /// <summary>
    /// Computed on each read from GC.nDifficult and GC.nRefDay; it is not kept in step with
    /// listPortal.Count.
    /// </summary>
    public int nPortalCnt
    {
        // A tenth of nRefDay is rounded up. With nDifficult 2 and nRefDay 15 this gives 4 +
        // ceil(1.5) = 6; with nRefDay 0 it is just nDifficult times 2.
        get { return GC.nDifficult * 2 + Mathf.CeilToInt(GC.nRefDay * 0.1f); }
    }

    /// <summary>
    /// A preset (1,1) vector held as a field; it is not read only, so writes persist.
    /// </summary>
    private Vector2 v2Temp = new Vector2(1, 1);

    private List<QuestData> listQuest = new List<QuestData>();
    private List<PlayerAreaData> listAreaData = new List<PlayerAreaData>();

    private List<Area> listCurrentArea = new List<Area>();

    private System.Text.StringBuilder sbMWHP = new System.Text.StringBuilder();

    /// <summary>
    /// Pool over listShowCard that, unlike the others, resets every returned card and activates it.
    /// </summary>
    public ScrollItemCard NextShowCard
    {
        get
        {
            ScrollItemCard card = null;
            // activeInHierarchy is tested here, so a card that is active but under an inactive
            // parent is treated as free.
            for (int n = 0; n < listShowCard.Count; n++)
            {
                if (listShowCard[n].gameObject.activeInHierarchy)
                    continue;

                card = listShowCard[n];
                break;
            }

            if (card == null)
            {
                // The clone is created without a parent; the parenting below applies to both
                // reused and new cards.
                GameObject otmp = Instantiate<GameObject>(listShowCard[0].gameObject);
                card = otmp.GetComponent<ScrollItemCard>();

                listShowCard.Add(card);
            }

            // Every returned card, reused or new, is re-parented and reset to centred anchors and
            // pivot, zero offset, no rotation and unit scale, so changes left from a prior use are
            // undone.
            RectTransform rt = (RectTransform)card.transform;
            rt.SetParent(listShowCard[0].transform.parent, false);
            // Anchors and pivot at (0.5, 0.5) make anchoredPosition zero mean the centre of the
            // parent.
            rt.anchorMax = Vector2.one * 0.5f;
            rt.anchorMin = Vector2.one * 0.5f;
            rt.pivot = Vector2.one * 0.5f;
            rt.anchoredPosition = Vector2.zero;
            rt.localRotation = Quaternion.Euler(0, 0, 0);
            rt.localScale = Vector3.one;
            // Full opacity is restored only when a CanvasGroup exists; cards without one keep
            // whatever alpha their graphics have.
            CanvasGroup cg = card.gameObject.GetComponent<CanvasGroup>();
            if (cg != null)
                cg.alpha = 1;
            // Both the card button and the equipment button are switched off, so a shown card does
            // not respond to clicks.
            card.btnCard.enabled = false;
            // The equipment button is fetched from imgMonEquipment on first need and cached on the
            // card; a missing Button there would make the next line throw.
            if(card.btnMonEquipment == null)
                card.btnMonEquipment = card.imgMonEquipment.GetComponent<Button>();
            card.btnMonEquipment.enabled = false;
            // Activation happens last, after all the resets are in place.
            card.gameObject.SetActive(true);
            return card;
        }
    }


    /// <summary>
    /// An obscured float starting at 1, kept encoded in memory like the other obscured fields.
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat fHeroBonus = 1;
    private Dictionary<PowerKey, string> dictPowerDesc = new Dictionary<PowerKey, string>();
    public List<CALMENO.PlayerMonsterData> listSaveMonster = new List<PlayerMonsterData>();
    /// <summary>
    /// These target and unit lists are fields, so their contents stay between uses until cleared.
    /// </summary>
    private List<Unit> listUnitThorns = new List<Unit>();
    private List<Unit> listUnitSkillTarget = new List<Unit>();
    private List<Unit> listUnitAfterDamage = new List<Unit>();
    private List<SkillKey> listToAllies = new List<SkillKey>();
    private List<Unit> listFindTarget = new List<Unit>();
    private List<Unit> listFindTargetResult = new List<Unit>();
    private List<Unit> listAdjacentUnit = new List<Unit>();
    private List<Unit> listAreaUnit = new List<Unit>();
    /// <summary>
    /// Shared builder; code that uses it has to clear it first, or earlier text remains.
    /// </summary>
    private System.Text.StringBuilder sb = new System.Text.StringBuilder();
    private List<Unit> listGetTarget = new List<Unit>();
    private List<Unit> listGetTargetMulti = new List<Unit>();
    private UIActionType eTempUIAction = UIActionType.eNone;

    public List<CALMENO.PlayerMonsterData> listNonLocPlayerMon = new List<PlayerMonsterData>();

    [HideInInspector]
    public SortType monsterBatchSort = SortType.eHP;
    [HideInInspector]
    public List<CALMENO.PlayerMonsterData> listUnLocationMonsters = new List<PlayerMonsterData>();
    [HideInInspector]
    public int nSelectBatchMonsterPos = -1;
    /// <summary>
    /// 이벤트 동작 시 실행될 커맨드리스트
    /// </summary>
    private List<string> listAfterEventCmd = new List<string>();

    private CALMENO.EventKey eNextEventKey = EventKey.eNone;
    private int nTempEventSuccess = -1;

    [HideInInspector]
    public SceneType eNowSceneTypeMain = SceneType.eNone;
    [HideInInspector]
    public SceneType eNowSceneTypeSub = SceneType.eNone;
    private bool bDarkDealerEnd = true;

    private SortType ComposeMonsort = SortType.eGet;

    private List<Unit> listUnitBattleTemp = new List<Unit>();
    private List<Unit> listUnitMovingTemp = new List<Unit>();

    private List<string> tutorialTextList = new List<string>();
    private List<Sprite> tutorialImageList = new List<Sprite>();

    [HideInInspector]
    public List<ScrollItemSkill> listSeleCngItem = new List<ScrollItemSkill>();
    [HideInInspector]
    public List<ScrollItemSkill> listSeleRemoveItem = new List<ScrollItemSkill>();

    [HideInInspector]
    public short sSpecialMonsterModiMain = -1;

    public Dictionary<BuffKey, long> dictDungeonVisitBuff = new Dictionary<BuffKey, long>();

    /// <summary>
    /// Opaque white and a zero vector, kept as mutable fields.
    /// </summary>
    private Color clAutoAtk = new Color(1, 1, 1, 1);
    private Vector3 v3AutoAtk = new Vector3(0, 0, 0);
}
