/*
 * Declares the static state of the partial class GC. This state covers fixed card and panel sizes,
 * key lists marked absent, counts of owned units and rooms, the two save objects, dungeon area and
 * adjacency maps, rebirth values, and a long run of battle modifiers. Because every field is
 * static, all GC instances share it, and so does any code that reads GC directly. Each initialiser
 * runs once, so a value changed during one run stays until some code assigns it again. Most float
 * modifiers start at 1.0, which is neutral under multiplication, or at 0, which is neutral under
 * addition; the few that start elsewhere are noted where they appear.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using CALMENO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

public partial class GC : MonoBehaviour
{
    #region Global
    /// <summary>
    /// Fixed width and height pairs; the torture, compose and level-up entries share a width of
    /// 224.8, while the rebirth store skin is 261.3 wide and the deck card 275.4.
    /// </summary>
    public static Vector2 vRebirthStoreSkinSize = new Vector2(261.3f, 354.9f);
    public static Vector2 vTortureSize = new Vector2(224.8f, 155f);
    public static Vector2 vComposeCardSize = new Vector2(224.8f, 300f);
    public static Vector2 vBuildDeckCardSize = new Vector2(275.4f, 300f);
    public static Vector2 vLevelUpCardSize = new Vector2(224.8f, 180f);

    /// <summary>
    /// Values are held as ObscuredFloat, which converts implicitly to and from float, so callers
    /// read and write them like plain numbers.
    /// </summary>
    public static Dictionary<ValueKey, ObscuredFloat> dictRebirthStoreFactor = new Dictionary<ValueKey, ObscuredFloat>();

    /// <summary>
    /// One list per kind of key: relics, events, rooms and skills by their enums, and monsters and
    /// equipment by short ids.
    /// </summary>
    public static List<RelicKey> listAbsentRelic = new List<RelicKey>();
    public static List<EventKey> listAbsentEvent = new List<EventKey>();
    public static List<short> listAbsentMonster = new List<short>();
    public static List<RoomKey> listAbsentRoom = new List<RoomKey>();
    public static List<short> listAbsentEquipment = new List<short>();
    public static List<SkillKey> listAbsentSkill = new List<SkillKey>();

    /// <summary>
    /// Counts keyed by short unit id or by RoomKey; the indexer throws KeyNotFoundException for a
    /// key never added, so reads of a possibly missing key need TryGetValue or ContainsKey.
    /// </summary>
    public static Dictionary<short, int> dictHaveUnitNoTorturing = new Dictionary<short, int>();
    public static Dictionary<short, int> dictHaveUnit = new Dictionary<short, int>();
    public static Dictionary<RoomKey, int> dictHaveRoom = new Dictionary<RoomKey, int>();

    /// <summary>
    /// 완료된 던전 셋 데이터
    /// </summary>
    public static Dictionary<long, PlayerTortureData> dictCompleteTorture = new Dictionary<long, PlayerTortureData>();

    /// <summary>
    /// Protected, so only GC and its subclasses see these bounds: X is limited to 5, and Y lies
    /// between -2 and 2.
    /// </summary>
    protected static int nMaxDungeonX = 5;
    protected static int nMaxDungeonY = 2;
    protected static int nMinDungeonY = -2;
    /// <summary>
    /// Four counters, all zero at start; the fixed length means any index past 3 throws.
    /// </summary>
    protected static int[] arrRoomCount = new int[4];
    #endregion

    #region Data Save
    /// <summary>
    /// Both save objects exist from the start, so they are non-null until something assigns null;
    /// replacing one changes the data that every later reader of GC.current or GC.option sees.
    /// </summary>
    public static SaveData current = new SaveData();
    public static SaveOption option = new SaveOption();

    /// <summary>
    /// Holds TaskKey.eNone until a battle type is assigned.
    /// </summary>
    public static TaskKey eBattleType = TaskKey.eNone;

    /// <summary>
    /// 추적용
    /// </summary>
    public static int nTotalPackOpen = 0;
    #endregion

    public static UIActionType eDungeonUIType = UIActionType.eActionCardTree;

    /// <summary>
    /// 스토어 리스트 초기화 상점에서 나가고 들어왔을 때 갱신한다.
    /// </summary>
    public static List<short> listStore = new List<short>();

    /// <summary>
    /// 전투 승리시 얻은 보상 항목
    /// </summary>
    public static List<ItemType> listBattleReward = new List<ItemType>();

    public static List<string> listCardSelector = new List<string>();

    /// <summary>
    /// 맵에서 구성한 데이터
    /// </summary>
    public static List<PlayerAreaData> listDungeonSetData = new List<PlayerAreaData>();
    public static bool bDungeonSetToMonSet = false;

    /// <summary>
    /// 상점 물건 구매 횟수 합산
    /// </summary>
    public static int nRefreshStoreCnt = 0;

    /// <summary>
    /// 판매할 수 없는 장비
    /// </summary>
    public static PlayerEquipmentData dataTempEquipment = null;

    /// <summary>
    /// Both flags start false and, being static, keep whatever value they are given across scene
    /// loads.
    /// </summary>
    public static bool bNewGame = false;
    public static bool bBossClear = false;

    /// <summary>
    /// 포로 수(층에 따라 변함)
    /// </summary>
    public static ObscuredInt nDungeonPrisoner = 0;

    /// <summary>
    /// Both chances start at 0, unlike fBonusGoldRate below.
    /// </summary>
    public static ObscuredFloat fJailBreakChance = 0;

    /// <summary>
    /// 영혼 획득 확률(층에 따라 변함)
    /// </summary>
    public static ObscuredFloat fSoulCollectChance = 0;
    public static ObscuredFloat fSoulCollectChanceOutAlter = 0;

    /// <summary>
    /// 던전 골드
    /// </summary>
    public static ObscuredInt nDungeonVisitGold = 0;        //마계 골드
    /// <summary>
    /// The gold rate starts at 1, which leaves an amount unchanged when it is multiplied in, while
    /// the notoriety bonus starts at 0, which is neutral only when added.
    /// </summary>
    public static ObscuredFloat fBonusGoldRate = 1;       //전역 골드 보너스 비율
    public static ObscuredFloat fBonusNotoriety = 0;        // 전역 반역심 보너스

    public static ObscuredInt nPowerCostInc = 0;
    public static ObscuredInt nPowerCostRed = 0;
    public static ObscuredInt nHaveFallenHeroCount = 0;
    public static ObscuredInt nHaveFallenHeroGrades = 0;
    public static ObscuredInt nBatchFallenHeroCount = 0;
    public static float fMonNeedExpBonus = 1.0f;    // 몬스터의 필요 경험치, 라운드마다 1에서 정해진 값씩 보너스, 타협의 제단으로 감소 가능
    public static int nMaxSoulBonus = 0; // 획득한 영혼 수보다 더 많은 영혼 획득
    public static float fMaxSoulBonusRate = 0; //  최대 영혼 보너스 중 몇퍼가 적용될것인가 (자연 &타협의 제단 둘 다 달리면 곱해진다)

    public static int nUnlockWorldChance = 0;   //파괴된 세계의 기회 중첩


    /// <summary>
    /// Compose and upgrade counters begin at zero.
    /// </summary>
    public static int nMWComposeBonusCount = 0;
    public static int nMonUpgradableCount = 0;
    public static int nRoomUpgradableCount = 0;

    /// <summary>
    /// These steps are readonly, so only their initialisers set them: the MW compose step is 0, and
    /// the monster and room upgrade steps are 0.04 each.
    /// </summary>
    public static readonly float fMWPowerUpPerCompose = 0.0f;
    public static readonly float fMonPowerUpPerUpgrade = 0.04f;
    public static readonly float fRoomPowerUpPerUpgrade = 0.04f;

    /// <summary>
    /// Defaults differ even within one group: fUnitBonusHP starts at 0.0, while fUnitBonusAtk,
    /// fUnitBonusDef and the Rate variants start at 1.0. Any reset must therefore restore each
    /// field's own default rather than a single common value.
    /// </summary>
    public static float fActiveSkillChanceBonus = 0.0f;
    public static float fTrapDmgToPoison = 0.0f;
    public static float fTrapBonusDmgRate = 1.0f;
    public static float fTrapBonusDmg = 1.0f;
    public static float fTrapBonusDmgRateToHero = 1.0f;
    public static float fSlowTrapBonusDmg = 1.0f;
    public static float fTrapBonusBuffRate = 0.0f;
    public static float fUnitBonusHP = 0.0f;
    public static float fUnitBonusHPRate = 1.0f;
    public static float fUnitBonusAtk = 1.0f;
    public static float fUnitBonusAtkRate = 1.0f;
    public static float fUnitBonusDef = 1.0f;
    public static float fUnitBonusDefRate = 1.0f;
    public static float fUnitBonusSpd = 1.0f;
    public static float fUnitReduceSpd = 1.0f;
    public static float fMWBonusHP = 1.0f;
    public static float fMWBonusAtk = 1.0f;
    public static float fMWBonusDef = 1.0f;
    public static float fMonsterRdcDmg = 1.0f;
    public static float fMawangRdcDmg = 1.0f;
    public static float fHeroBonusSpd = 1.0f;
    public static float fMonGiantBonusAtk = 1.0f;
    public static float fPoisonDmgInc = 1.0f;
    public static float fShockBonusDmg = 1.0f;
    public static float fRechargeManaSpd = 1.0f;
    public static float fHeroBonusHP = 1.0f;
    public static float fHeroBonusAtk = 1.0f;
    public static float fHeroIncPen = 1.0f;
    public static float fHeroBonusDef = 1.0f;
    public static float fHeroMoveSpd = 1.0f;
    public static float fHeroReduceDmg = 0.0f;
    public static bool bHeroBig = false;
    public static bool bAllBig = false;
    public static float fMonsterIncPen = 1.0f;
    public static float fShockStunChance = 0.0f;
    public static float fBattleUnitExpBonus = 0.0f;
    public static float fTrapDoubleDmgChance = 0.0f;
    public static float fHeroRoamingRate = 0.0f;
    /// <summary>
    /// ObscuredBool flags start false and convert implicitly to bool where they are read.
    /// </summary>
    public static ObscuredBool bHaveAlter = false;
    public static ObscuredBool bHavePrison = false;

    /// <summary>
    /// Integer counts start at 0 and flags start false, so each of these is inactive until
    /// assigned.
    /// </summary>
    public static int nCorruptOnTrap = 0;
    public static int nCurseWeakVulnerableOnTrap = 0;
    public static int nHateOnSoulCollect = 0;
    public static int nHateTrapOnSoulCollect = 0;
    public static bool bMaxDebuffCount = false;
    public static bool bStiffOnShock = false;
    public static bool bShieldReflectShock = false;
    public static int nSeedBeShield = 0;
    public static int nMWAttackTargetPlus = 0;
    public static bool bMWDefPerDLRoomHero = false;
    public static float fHeroDmgOnStun = 0.0f;
    public static ObscuredInt nStartManaInc = 0;
    public static float fManaRegenBonus = 1.0f;
    public static float fMonsterExpBonus = 1.0f;
    public static float fFacilityExpBonus = 1.0f;
    public static bool bTrapMaxDmg = false;
    public static int nGainBetrayOnAttack = 0;
    public static float fHeroGainAtkRageOnAttack = 0.0f;
    public static float fMonsterGainAtkRageOnAttack = 0.0f;
    /// <summary>
    /// Starts at 5.0, not at a neutral value, so it has a non-zero effect from the start; the sale
    /// factor beside it starts at a neutral 1.0.
    /// </summary>
    public static float fDecadencePriceIncPerFallenHero = 5.0f;
    public static float fDecadencePriceSale = 1.0f;
    /// <summary>
    /// The readonly base is 0.8, while the four compose exp fields after it start at 0.
    /// </summary>
    public static readonly float fComposeExpBase = 0.8f;
    public static float fUnitComposeExp = 0.0f;
    public static float fUnitComposeExpBonus = 0.0f;
    public static float fMWComposeExp = 0.0f;
    public static float fMWComposeExpBonus = 0.0f;
    /// <summary>
    /// Starts at 1.5, the only take-damage factor in this group that is not 1.0, so it is not
    /// neutral before anything assigns it.
    /// </summary>
    public static float fMonsterBerserkTakeDmg = 1.5f;
    public static float fMonsterHasteTakeDmg = 1.0f;
    public static float fMonsterBlockTakeDmg = 1.0f;
    public static float fMonsterFullLifeBonusDmg = 0.0f;
    public static float fMonsterDeadlyBonusDmg = 0.0f;
    public static float fMonsterFocusBonusDmg = 1.0f;
    public static float fFixMonsterHasteValue = 1.0f;
    public static float fFixHeroHasteValue = 1.0f;
    public static float fMonsterHasteIncAspUpper = 1.0f;
    public static float fMonsterHasteIncAspPerStack = 1.0f;
    public static float fMonsterAddHasteChanceOnAttackBurn = 0.0f;
    public static int nMonsterAddHasteOnAttackBurn = 0;
    public static int nMonsterUnforgivingOnDealStun = 0;
    public static float fHeroBurnTakeDmg = 1.0f;
    public static float fHeroFearTakeDmg = 1.0f;
    public static float fHeroStunTakeDmg = 1.0f;
    public static float fHeroObeyTakeDmg = 1.0f;
    public static float fHeroVulnerableTakeDmg = 1.0f;
    public static float fMonsterVulnerableTakeDmg = 1.0f;
    public static float fHeroCharmTakeDmg = 1.0f;
    public static float fHeroToHeroDmg = 1.0f;
    public static float fObeyToObeyDmg = 1.0f;
    public static float fHeroWeakRdcAtk = 1.0f;
    public static float fHeroFeebleRdcDef = 1.0f;
    public static float fHeroSlowRdcAsp = 1.0f;
    public static float fMonsterSlowRdcAsp = 1.0f;
    public static int nHeroRechargeOnDamagedBlind = 0;
    public static int nHeroFearOnEnter = 0;
    public static int nHeroWeakOnEnter = 0;
    public static int nHeroDazeOnEnter = 0;
    public static int nHeroPoisonOnEnter = 0;
    public static int nHeroCorruptOnEnter = 0;
    public static int nHeroVunerableOnEnter = 0;
    public static int nBossBattleVictoryGold = 0;
    public static bool bHeroDoubleBurn = false;
    public static bool bHeroDoubleSlow = false;
    public static bool bHeroDoublePoison = false;
    public static bool bHeroDoubleShock = false;
    public static bool bHeroDoubleCorpsebomb = false;
    public static float fMWRageBeArmor = 0.0f;
    public static float fMWHealOnRage = 0.0f;
    public static float fMWMoreRageOnFocus = 0.0f;
    public static float fAtkToRageOnHaste = 0.0f;
    public static int nAbsorbAddFocus = 0;
    public static int nCharmAddFocus = 0;
    public static int nCharmAddVulnerable = 0;
    public static int nVampAddRage = 0;
    public static int nAbsorbAddBlock = 0;
    public static int nBurnReduceDef = 0;
    public static int nSlowAddFrostbite = 0;
    public static float fHeroTrapIgnore = 0.0f;
    public static float fMonsterAttackMiss = 0.0f;
    public static float fMWEvadeRate = 0.0f;
    public static int nMWVampAddHate = 0;
    public static int nMWHateOnMonDead = 0;
    public static float fMWTakeDmgOnPower = 0.0f;
    public static bool bMWGainHatePerManaConsume = false;
    public static float fWhipCharmObeyDmgIncPerBetray = 0.0f;
    public static int nObeyAddCharm = 0;
    public static float fReboundIncAtk = 0.0f;
    public static float fMWSeedChanceOnTrapEnter = 0.0f;
    public static float fThnboltIncDmgPerRecharge = 0.0f;
    public static bool bMWGiveShockOnAttack = false;
    /// <summary>
    /// These three start at 2.0, 0.1 and 0.1 rather than at a neutral value, so resetting them to 1
    /// or 0 would change their effect.
    /// </summary>
    public static ObscuredFloat fDazeEffect = 2.0f;
    public static float fAbsorbHPLimit = 0.1f;
    public static ObscuredFloat fBetrayReverseChance = 0.1f;
    public static float fConfuseReverseChance = 0.0f;
    public static bool bThornsDoubleDmg = false;
    public static bool bThornsTargetArea = false;
    /// <summary>
    /// Buff bonus factors all start at 1.0.
    /// </summary>
    public static float fBonusBuffRageHero = 1.0f;
    public static float fBonusBuffRageMonster = 1.0f;
    public static float fBonusBuffRegenMonster = 1.0f;
    public static float fBonusBuffArmorMonster = 1.0f;
    public static float fBonusBuffBurnHero = 1.0f;
    public static float fBonusBuffPoisonHero = 1.0f;
    public static float fBonusBuffCorpseHero = 1.0f;
    public static float fBonusBuffShockHero = 1.0f;
    public static float fMWHealBonus = 1.0f;



    /// <summary>
    /// 던전 데이터
    /// </summary>
    public static Dictionary<long, BattleAreaData> dictBattleArea = new Dictionary<long, BattleAreaData>();
    /// <summary>
    /// Maps a long area id to a list of long ids; listAdjacentAlter keeps its own list of long ids.
    /// </summary>
    public static Dictionary<long, List<long>> dictAdjacentArea = new Dictionary<long, List<long>>();
    public static List<long> listAdjacentAlter = new List<long>();
    /// <summary>
    /// 영웅의 성장카드 장착 개수
    /// </summary>
    public static Dictionary<HeroUpgradeKey, int> dictHeroUpgradeCardCnt = new Dictionary<HeroUpgradeKey, int>();
    /// <summary>
    /// 성장카드 장착 횟수
    /// </summary>
    public static ObscuredInt nPHUSaveCnt = 0;

    public static Dictionary<HeroUpgradeCmd, List<HeroUpgradeKey>> dictPlayerHeroUpgradeByCmd = new Dictionary<HeroUpgradeCmd, List<HeroUpgradeKey>>(); // 명령어 파싱. 카드 파괴를 호출하기 전에 카드 데이터를 넣어두어야 함


    /// <summary>
    /// 로드했으면 true
    /// </summary>
    public static bool bLoadDefence = false;

    /// <summary>
    /// 영웅 체력 초기값으로 나눈 비율
    /// </summary>
    public static float fHighestDmg = 0;


    /// <summary>
    /// 부관 환생 관련 변수
    /// </summary>
    public static ObscuredInt nRefDay = 0;
    /// <summary>
    /// Soul and gold use ObscuredLong, so amounts beyond the int range still fit.
    /// </summary>
    public static ObscuredLong uRefSoul = 0;
    public static ObscuredLong nRefGold = 0;

    /// <summary>
    /// 환생 레벨
    /// </summary>
    public static readonly int nLvMaseog = 10;
    /// <summary>
    /// The rebirth level cap of 3000 is readonly and held as ObscuredInt, so it cannot be
    /// reassigned after initialisation.
    /// </summary>
    public static readonly ObscuredInt nMaxRebirthLv = 3000;

    #region 환생스토어
    /// <summary>
    /// Rich text templates that share a [TEXT] token: the first wraps it in a #00ff00 colour tag
    /// and the second leaves it plain; both are private to GC.
    /// </summary>
    private static string strUpg = "<color='#00ff00'>[TEXT]</color>";
    private static string strNoUpg = "[TEXT]";
    /// <summary>
    /// Hero rebirth stats start at 0.
    /// </summary>
    public static ObscuredFloat fHeroHealth = 0;
    public static ObscuredFloat fHeroAttack = 0;
    public static ObscuredFloat fHeroSpeed = 0;
    public static List<MWRebirthKey> listMWRebirth = new List<MWRebirthKey>();
    #endregion

    /// <summary>
    /// 환생 난이도 보너스
    /// </summary>
    public static Dictionary<int, float> dictDifficultFactor = new Dictionary<int, float>();
    /// <summary>
    /// 환생 난이도 활성화 여부
    /// </summary>
    public static Dictionary<int, bool> dictDifficultCheck = new Dictionary<int, bool>();

    /// <summary>
    /// Has no access modifier, so it is private to GC; it starts empty and maps a BookKey to a
    /// string.
    /// </summary>
    static Dictionary<BookKey, string> dictBookDesc = new Dictionary<BookKey, string>();
}
