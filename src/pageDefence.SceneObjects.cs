/*
 * Declares the state of the defence page: this part of the partial class pageDefence holds only
 * fields and runs no logic. The public fields under each [Header] are scene references assigned in
 * the Unity inspector, grouped for the topbar, the dungeon and each menu panel. The
 * [HideInInspector] fields stay public, so any class can read and set run state such as the
 * selected card command or the battle gold. The private fields hold per-page run state, coroutine
 * handles and the item or data picked in the open menu. Unity does not serialize them, so each new
 * page instance starts from their initializers or defaults.
 */
using System.Collections.Generic;
using CALMENO;
using UnityEngine;
using UnityEngine.UI;

public partial class pageDefence : UIMgr
{
    /// <summary>
    /// This field is static, so Unity neither serializes it nor fills it from the scene. It keeps
    /// whatever was last assigned, across scene loads, until code assigns it again.
    /// </summary>
    public static pageDefence obj;

    /// <summary>
    /// [Header] only labels the inspector and changes no behaviour. Renaming any public field below
    /// drops the reference saved in the scene or prefab unless the old name is kept with
    /// FormerlySerializedAs.
    /// </summary>
    [Header("Topbar")]
    public Text textGoldText;
    public Text textSoulText;
    public Text textMawangName;
    public Text textMawangHP;
    public Image imgMawangSym;
    public RectTransform rtMawngHP;
    public Text textManaCnt;
    public Text textManaTotalCnt;
    public Image imgMana;
    public RectTransform rtManaPanel;
    public RectTransform rtPowerPanel;
    public GameObject goGameSpeed;
    public GameObject goTopbarMWTitle;
    public GameObject topMenuRollbackButton;
    public ScrollRect srTopbarMonListScroll;
    public RectTransform rtTopBoard;
    public Image imgTopUnderScreen;
    public Text txtMenuTitle;
    public Text txtTopDesc;
    public Text txtMiddleDesc;
    public Text textTopWorldDesc;
    public Image imgTopWorldThumb;
    public RectTransform rtTopWorld;
    public GameObject goAutoAtkElt;
    public Image imgToggleAutoAtk;
    public Transform trToggleAutoAtk;
    public Text textAutoAtkDesc;
    public Text AttachTxt;
    public List<Image> listShowGoods;
    /// <summary>
    /// The length of an inspector list like this one is fixed by what was assigned in the scene,
    /// and it may be zero.
    /// </summary>
    public List<ScrollItemPlayerBuff> listMWBuff;
    public TooltipItem itemBuffDesc;
    public Tooltip tooltip;
    public AlertBox AlertBox;
    public AlertBox BossAlertBox;
    public GetRelic itemGetRelic;

    [Header("Dungeon")]
    public Transform trAreaGrp;
    public Transform HeroGrp;
    public Transform trYT;
    public Transform trYM;
    public Transform trYB;
    /// <summary>
    /// This list holds Unit components placed in the scene, not plain data objects.
    /// </summary>
    public List<Unit> listMonsterPool;
    public List<ScrollItemPlayerMonster> listBatchMonItem;
    public Text textAutoBatch;
    public Text textReBatch;
    public GameObject goUIStartGame;
    public GameObject GoVictory;
    public GameObject goRoomSpecialLoading;
    public GameObject goMonsterSpecialLoading;
    public ParticleElt psUpgrade;
    /// <summary>
    /// The two AudioSources are separate, so background music and effects each keep their own clip,
    /// volume and playing state.
    /// </summary>
    public AudioSource aBgmAudio;
    public AudioSource aEffectAudio;

    [Header("Show Card")]
    public List<ScrollItemCard> listShowCard;
    public GameObject goShowCardBG;
    public GameObject goChangeCardBG;
    public Image imgChangeCardBG;

    [Header("Card Select")]
    public Text textCardSelect;
    public Text textCardSkip;
    public GameObject goCardSkip;
    public GameObject goCardSelectSave;
    public Text txtBack;
    public Text txtActionStoreSelect;
    public Text txtStoreBuy;
    public Button btnStoreBuy;
    public ScrollRect srStoreScroll;
    public List<ScrollItemActionStore> listStoreCard;

    [Header("Player Card List")]
    public Text textPlayerCardListNext;
    public Text textPlayerCardListSelect;
    public Text textPlayerCardListSkip;
    public GameObject goPlayerCardListNext;
    public GameObject goPlayerCardListSelect;
    public GameObject goPlayerCardListSkip;
    public ScrollRect srPlayerCardListScroll;
    public List<ScrollItemCard> listPlayerCardItem;
    /// <summary>
    /// This is one of three SortMgr references, each bound to its own panel: this player card list,
    /// torture and dark dealer.
    /// </summary>
    public SortMgr mgrSortPlayerCardList;

    [Header("Monster List")]
    public ScrollRect ScrollRectMonsterLists;
    public List<ScrollItemCard> listMonsterLists;
    public ScrollItemCard MWMonsterLists;
    public Text textMonsterTitle;
    public Image imgMonsterTitle;
    public Text BtTextMonsterList;
    public GameObject goPlayerMonsterListSort;

    [Header("MW Compose")]
    public Text textMWComposeBack;
    public Text textMWComposeConfirm;
    public Text textMWComposeNext;
    public GameObject goMWComposeBack;
    public GameObject goMWComposeConfirm;
    public ScrollItemCard itemMWComposeCard;
    public List<ScrollItemCard> listMWComposeMon;
    public ScrollRect ScrollRectCompareItems;
    public Text BtCompareSortText;

    [Header("Monster Compose")]
    public Text txtMonsterComposeBack;
    public Text txtMonsterComposeConfirm;
    public Text txtMonsterComposeList;
    public GameObject goMonsterComposeNext;
    public GameObject goMonsterComposeSelect;
    public ScrollItemCard monsterComposeFirst;
    public ScrollItemCard monsterComposeSecond;
    public List<ScrollItemCard> listMonsterComposeTargetLists;
    public ScrollRect ScrollRectMonsterComposeLists;
    public RectTransform rtMonsterComposeLists;
    public RectTransform rtMonsterComposeScrollPick;

    [Header("Choice Mon Compose")]
    public Text textChoiceBack;
    public Text textChoiceConfirm;
    public Button btnChoiceConfirm;
    public List<ScrollItemCard> listChoiceMonCom;

    [Header("Unit Skill Change")]
    public Text textSkillCng;
    public Text textSkillCngBack;
    public GameObject goSkillCng;
    public Text textChangeUnitSkillPrice;
    public ScrollItemCard itemSkillCngUnit;
    public List<ScrollItemSkill> listSkillCngItem;

    [Header("Room Exchange")]
    public Text textExchangeRoom;
    public Text textExchangeBack;
    public Text textSaveExchangeRoom;
    public GameObject goExchangeRoom;
    public GameObject goSaveExchangeRoom;

    [Header("Hero Upgrade")]
    public Text textHeroUpgradeConfirm;
    public GameObject goHeroUpgradeConfirm;
    public List<ScrollItemHeroUpgrade> listHeroUpgradeItem;
    public Text textRoomUpgradeConfirm;

    [Header("Room Special Modi")]
    public Text textRoomSpecialModiListTitle;
    public Text textRoomSpecialModiListNext;
    public Text textRoomSpecialModiListSelect;
    public Text textRoomSpecialModiListAlert;
    public Text textSpecialModiBack;
    public Text txtSpecialModiStart;
    public Button btnSpecialModiSelect;
    public ScrollItemRoomSpecialModi itemSpecialModi;
    public List<ScrollItemRoomSpecialModi> listSpecialModiList;

    [Header("Monster Special Modi")]
    public Text textMonsterSpecialModiListTitle;
    public Text textMonsterSpecialModiListNext;
    public Text textMonsterSpecialModiListSelect;
    public Text textMonsterSepcialModiListAlert;
    public Text textSpecialMonsterModiBack;
    public Text txtSpecialMonsterModiStart;
    public Button btnSpecialMonsterModiSelect;
    public ScrollItemMonsterSpecialModi itemSpecialMonsterModi;
    public List<ScrollItemMonsterSpecialModi> listSpecialMonsterModiList;
    public List<ScrollItemCard> listSpecialMonsterModiMaterial;

    [Header("Monster Sale")]
    public Text textMonsterSaleBack;
    public Text textMonsterSaleBtn;
    public List<ScrollItemActionStore> listMonsterSaleItem;
    public Text textEquipmentSaleBack;
    public Text textEquipmentSaleBtn;
    public List<ScrollItemActionStore> listEquipmentSaleItem;

    [Header("Equipment Change")]
    public Text textEquipChangeNext;
    public Text textEquipChangeSelect;
    public GameObject goEquipChangeSelect;
    public ScrollItemCard itemEquipChangeFirst;
    public ScrollItemCard itemEquipChangeSecond;
    public List<ScrollItemCard> listEquipChangeList;
    public RectTransform rtEquipChangeList;
    public RectTransform rtEquipChangeListScrollPick;

    [Header("Free Select")]
    public Text textFreeSelectAdd;
    public Text textFreeSelectClose;
    public Text textFreeSelectSortType;
    public ScrollItemCard itemFreeSelectDetail;
    public List<DicItem> listFreeSelectItem;

    [Header("Mini Map")]
    public GridLayoutGroup glgMiniMapScroll;
    public RectTransform rtMiniMapContent;
    public List<ScrollItemMiniMap> listMiniMapImg;

    [Header("Torture")]
    public Text textBackTorture;
    public Text textNextTorture;
    public Text textStartTorture;
    public GameObject goNextTorture;
    public GameObject goStartTorture;
    public Text textTortureExpectDay;
    public Image imgTorturePrisoner;
    public Image imgTortureTool;
    public Image imgTorturer;
    public Image imgTortureDefMental;
    public Image imgTortureExpectMental;
    public Image imgTortureExpectEffect;
    public List<ScrollItemCard> listTortureMaterialCard;
    public SortMgr mgrSortTorture;

    [Header("Dark Dealer")]
    public Text textDarkDealerBack;
    public Text textDarkDealerMainNext;
    public Text textDarkDealerSelect;
    public Button btnDarkDealerSelect;
    public List<ScrollItemDarkStore> listDarkStoreCard;
    public List<ActionCard> listDarkDealerActionCard;
    public SortMgr mgrSortDarkDealer;

    [Header("ActionEvent")]
    public Text txtEventDesc;
    public Image imgEventImage;
    public Image imgActionEventBG;

    [Header("DungeonSet")]
    public Text txtDungeonSet;
    public Text txtDungeonUpg;
    public Text txtDungeonChn;

    [Header("Battle Result")]
    public Text txtBattleResultTitle;
    public Text textBattleResultMon;
    public Text textBattleResultRoom;
    public Text textBattleResultNext;
    public Text textBattleResultRelicGet;
    public Text textBattleResultRelicGiveUp;
    public Text textBattleResultMonExp;
    public Text textBattleResultRoomExp;
    public Text textBattleResultMWName;
    public Text textBattleResultMWLevel;
    public Text textBattleResultMWExp;
    public Image imgBattleResultMWSym;
    public Image imgBattleResultMWExpFill;
    public Image imgBattleResultMWExpFillInc;
    public Animator aniBattleResultMW;
    public GameObject goBattleResultDecide;
    public ScrollItemCard itemBattleResultDecideCard;
    public List<ScrollItemBattleReward> listBattleRewardItem;

    [Header("Boss End")]
    public Text textBossEndScore;
    public Text textBossEndNextWrold;
    public GameObject goBossEndNextWorld;
    public Image imgBossEndNextWorld;
    public Text txtTempBossEnd;
    public Image imgTempBossEndBlack;
    public Text txtGoddess;

    [Header("Tutorial")]
    public Text textTitle;
    public Text TextTutorial;
    public Image imgTutorial;
    public GameObject goTutoBackButton;
    public GameObject goTutoNextButton;

    /// <summary>
    /// [HideInInspector] only hides a field; Unity still serializes it. A value saved in the scene
    /// or prefab therefore replaces the field initializer, as it would for eCardSelectCmd below.
    /// Every bool in this group defaults to false unless the scene stores true for it.
    /// </summary>
    [HideInInspector]
    public Unit MWUnit;
    [HideInInspector]
    public Room MWRoom;
    [HideInInspector]
    public CardCmd eCardSelectCmd = CardCmd.eNone;
    [HideInInspector]
    public ItemType eSeleType = ItemType.eNone;
    /// <summary>
    /// Battle gold is a long, like uBattleSoul, while the experience counters nBattleExp and
    /// nBattleUnitExp are int. Arithmetic that mixes them widens to long.
    /// </summary>
    [HideInInspector]
    public long nBattleGold;
    [HideInInspector]
    public float fBuffTimer;
    [HideInInspector]
    public bool bGameOver;
    [HideInInspector]
    public bool bGetRelicAni;
    [HideInInspector]
    public bool bManaChanged;
    [HideInInspector]
    public bool bRefreshTopbar;
    [HideInInspector]
    public bool bTopActionCardMenu;
    [HideInInspector]
    public bool bTopDungeonMenu;

    /// <summary>
    /// Private fields are not serialized, so none of them survive a scene reload. On every new
    /// instance each starts as false, zero or null, or at its initializer.
    /// </summary>
    private bool bTopPlayerMonMenu;
    private bool bTopPlayerPrisonerMenu;
    private bool bTopQuestMenu;
    private bool bTopRelicInvenMenu;
    private bool bUIActiveSave;
    private bool bAutoAtk;
    private bool bClearHero;
    private bool bEnterNight;
    private bool bFullPrison;
    private bool bMWRoomEnter;
    private bool bSetArea;
    private bool bAfterCmdIsNotAction;

    private float fCardWidth;
    private float fCardHeight;
    private float fCurrentMWHP;
    private float fMaxMWHP;
    private float fMWHPRate;
    /// <summary>
    /// Vector2 is a struct, so reading this field gives a copy. Changing that copy leaves the
    /// stored position as it was; the whole value must be assigned back.
    /// </summary>
    private Vector2 vGoldTextPos;
    /// <summary>
    /// This list has no initializer, so listAttackSpd is null until assigned, unlike
    /// listCardSelectItem. nAttackSpdIdx starts at 0, which is a valid index only once the list
    /// holds at least one entry.
    /// </summary>
    private List<float> listAttackSpd;
    private int nAttackSpdIdx;
    private int nCreateHeroListIdx;
    private int nCardSelectCnt;
    private int nResultTouch;
    private int nBattleExp;
    private int nBattleUnitExp;
    /// <summary>
    /// The soul amount and both UIDs are signed long, so values beyond the int range fit. The n and
    /// u prefixes do not mark signedness here: uBattleSoul and nSelectBatchMonsterUID have the same
    /// type.
    /// </summary>
    private long uBattleSoul;
    private long uBuildAreaUID;
    private long nSelectBatchMonsterUID;
    private int tutorialTextListPos;

    /// <summary>
    /// Each Coroutine handle is null until a started coroutine is stored in it.
    /// MonoBehaviour.StopCoroutine accepts such a handle. Unity does not set the field back to null
    /// when the coroutine finishes, so a non-null handle does not mean the coroutine is still
    /// running.
    /// </summary>
    private Coroutine crAddGoldAni;
    private Coroutine crAddSoulAni;
    private Coroutine crRechargeMana;
    private Coroutine crSetNight;
    private Coroutine crSpindrift;
    private Coroutine crMenuTitle;
    private Coroutine crTopWorld;
    private Coroutine crGetRelicAni;
    private Coroutine crBattleResultAni;
    private Coroutine crLoadingRoomSpeList;
    private Coroutine crLoadingMonsterSpeList;

    /// <summary>
    /// These enum fields start at their eNone member by initializer, so they do not depend on which
    /// member has the value zero.
    /// </summary>
    private CardCmd eCardSelectCmdBak = CardCmd.eNone;
    private CardCmd eNowDarkDealerAction = CardCmd.eNone;
    private RoomKey eSpecialModiMain = RoomKey.eNone;
    private RelicKey eSelectBattleResultRelicKey = RelicKey.eNone;
    private HeroUpgradeKey eHeroUpgradeKey = HeroUpgradeKey.eNone;
    /// <summary>
    /// This field is typed object, so any item kind fits, but code needs a cast to use it. It
    /// starts null.
    /// </summary>
    private object objSeleItem;
    /// <summary>
    /// This is the only private list created up front, so items can be added at once.
    /// listChoiceMaterial on the next line starts null.
    /// </summary>
    private List<GameObject> listCardSelectItem = new List<GameObject>();
    private List<PlayerMonsterData> listChoiceMaterial;
    /// <summary>
    /// These data references, like the PlayerAreaData fields paired with the DungeonSet texts, are
    /// null until assigned. Reading a member through one before then throws NullReferenceException.
    /// </summary>
    private PlayerMonsterData dataChoiceMon;
    private PlayerMonsterData dataSkillCngMon;
    private PlayerAreaData dataDungeonSet;
    private PlayerAreaData dataDungeonUpg;
    private PlayerAreaData dataDungeonChn;
    private PlayerAreaData dataTempSelectExchnRoom;
    private EventData dataActionEvent;
    private BuffText tempBufftext;
    private ScrollItemPlayerBuff itemSelectBuff;
    private ScrollItemDarkStore itemSelectDarkDealerItem;
    private DicItem itemSelectFreeItem;
}
