/*
 * Runs one combatant in the battle on pageDefence.obj: a hero, a monster or a unit with bMWFlag
 * set. It moves the unit, runs its fights and death, and holds its stats, buffs and damage math.
 * SetUnit clears every per-use field, builds the skills and the values derived from them, adds
 * starting buffs, then calls GetStat and RefreshStat in that order, since RefreshStat rebuilds
 * live stats from what GetStat stored. Update drives the state machine, and LateUpdate acts on the
 * flags set during the frame: buff changes refresh stats, HP changes redraw the bar, and hits are
 * tallied into one floating text. Buffs are signed stack counts in arrUnitBuff, mirrored by
 * listUnitBuff. Damage is split between CalcGiveDamage (attacker side), CalcTakeDamage (target
 * side) and SetDamage, which applies shields, armor, heals and revives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CALMENO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.EventSystems;

public class Unit : MonoBehaviour
{
	/// <summary>
	/// Set in SetUnit only when _boss is true and _darkroad is false. A boss gets boss multipliers
	/// in GetStat, a bigger scale, and diminishing-return rolls on every buff it receives.
	/// </summary>
	protected bool bBoss;
	/// <summary>
	/// True in bAllBig or hero-big modes and in giant rooms for monsters. Unlike the local bBig in
	/// SetUnit it excludes plain bosses, and for monsters it turns on the GC.fMonGiantBonusAtk
	/// multiplier in RefreshStat.
	/// </summary>
	protected bool bGiant;
	protected short sID;
	protected long uID;
	protected byte byGrade;
	/// <summary>
	/// Raw HP store. Write through fCurrentHP so the value is clamped to [0, fUnitMaxHP] and the HP
	/// bar is flagged for a redraw. SetUnit writes it directly once, to 1, before stats exist.
	/// </summary>
	protected float fUnitHP;
	protected float fUnitMaxHP;
	/// <summary>
	/// HP ratio cached by LateUpdate for the HP bar and clamped to [0, 1]. SetExecuted zeroes it
	/// directly, so a bar redraw is not needed to see the kill.
	/// </summary>
	protected float fCurrentHpRate;
	protected float fBaseAtk;
	/// <summary>
	/// Attack after buff stacks, weak, rebound and thorns adjustments, rebuilt by every RefreshStat
	/// and read through fFixAtk.
	/// </summary>
	protected float fCalcAtk;
	protected float fBaseDef;
	protected float fCalcDef;
	protected float fAttackSpeed;
	/// <summary>
	/// Time accumulated toward the next action. UpdateBattle subtracts one fAttackCycle per action,
	/// so any excess carries over into the next cycle.
	/// </summary>
	protected float fAttackTimer;
	/// <summary>
	/// Read by CalcTakeDamage on this same unit: this fraction of the incoming damage, taken before
	/// defence, is added back after defence is subtracted.
	/// </summary>
	protected float fDmgPen;
	protected int nUnitLevel;
	/// <summary>
	/// Random limit of 15 to 30 seconds, set when the unit enters eBattle. UpdateBattle asks the
	/// page to end the fight once fBattleTime is no longer below it.
	/// </summary>
	protected float fBattleTimer;
	public BoxCollider boxCollider;
	public float fBattleTime;
	protected bool bHeroFlag;
	protected bool bMWFlag;
	protected bool bMonsterFlag;
	/// <summary>
	/// A hero rolled as a select unit in SetUnit, with a 10% chance while difficulty 23 is active
	/// and never for a boss. It gets triple HP, 1.5x attack, 1.3x scale and a 1.0 walk animation
	/// speed instead of 1.2.
	/// </summary>
	protected bool bSelectHero;
	protected bool bNoMiss;
	protected bool bTrueDmg;
	/// <summary>
	/// With eImmortalOne, lethal damage in SetDamage (after the other revive checks) and
	/// SetExecuted leave the unit at 1 HP instead of killing it.
	/// </summary>
	protected bool bImmortal;
	protected float fArmorToDmg;
	protected float fCurrentLifeToDmg;
	protected float fDebuffBonusDmg;
	/// <summary>
	/// Multiplier per eHaste stack, applied by CalcGiveDamage only on the first hit against each
	/// target.
	/// </summary>
	protected float fFirstMetBonusDmgHasteStack;
	/// <summary>
	/// Extra damage per eRebound stack. It is non-zero only for non-heroes when the
	/// eFloriaBetterAbsorb rebirth is active.
	/// </summary>
	protected float fReboundBonusDmgPerStack;
	public float fAttackStiffChance;
	public float nAttackStiffAmount;
	public float fCurrentLifeToPoison;
	public float fGiveDmgToPoison;
	public float fBurnToDmgArea;
	public float fPoisonToDmgArea;
	public float fHealByLostHPRateOnHeroEnter;
	protected float fSamuraiCritChance;
	protected float fSamuraiLifeDmgRate;
	public float fExecuteChance;
	protected float fFallenSamuraiCritChance;
	protected float fFallenSamuraiBonusDmg;
	protected float fFallenSamuraiUndeadDmgPerStack;
	protected float fAbsorbGenerateArmor;
	protected float fTakeDmgToRegen;
	protected float fTakeDmgToThorns;
	protected int nFearToUndead;
	public float fTakeDmgToShockRoomEnemies;
	public int nHateOnKill;
	public int nImmuneOnDamaged;
	protected float fTargetImmuneBonusDmgPerStack;
	protected float fTargetSlowBonusDmgPerStack;
	protected float fTargetVulnerableDmgPerStack;
	protected float fTargetCurseBonusDmgPerStack;
	protected float fTargetCurrentLifeToDmg;
	protected float fTargetCurrentLifeToDmgFirstMet;
	public int nTargetCorruptOnDealDaze;
	public int nTargetCurseOnDeal;
	public int nTargetRdcImmuneOnDeal;
	public int nTargetRdcBlindOnDeal;
	public int nTargetRdcUndeadOnDeal;
	public int nTargetCorruptFromBlockAndFocus;
	public float fTargetConfuseChanceOnDeal;
	public float fTargetCharmChanceOnDeal;
	public float fGainSoulChanceOnTrapKill;
	public float nGainSoulOnTrapKill;
	/// <summary>
	/// These double-damage switches are fixed in SetUnit from skill ownership. Each one multiplies
	/// CalcGiveDamage by 2 when its condition holds, and they stack with each other.
	/// </summary>
	protected bool bDoubleDmgConfuseOrStun;
	protected bool bDoubleDmgConfuse;
	protected bool bDoubleDmgHalfLife;
	protected bool bDoubleDmgHateStack;
	protected bool bRegenToDoubleArmor;
	protected bool bRageAddVamp;
	/// <summary>
	/// When true, RefreshStat forces fAspBonus to 1 after all speed modifiers, so haste, slow,
	/// swift and overweight do not change the attack cycle.
	/// </summary>
	protected bool bAspFixToOne;
	public bool bConsumeUndeadOnDeal;
	/// <summary>
	/// Set by CalcGiveDamage when the undead bonus was used. OnAttack then spends an undead stack.
	/// Only SetUnit clears it, so after the first such hit every later OnAttack spends undead.
	/// </summary>
	public bool bConsumeUndead;
	public bool bRemoveArmorOnDeal;
	/// <summary>
	/// Extra decay in ReduceBuff. The f* values add to the percentage rate of rate-based keys, and
	/// the n* values add flat stacks to every reduction, for debuffs and buffs respectively.
	/// </summary>
	protected float fDmgIncPerBlind;
	protected float fBuffReduceMore;
	protected float fDebuffReduceMore;
	protected int nBuffReduceMore;
	protected int nDebuffReduceMore;
	public int nStunToAttacker;
	public int nEntagleToAttacker;
	public bool bFallenEliteSwordman;
	public int nTargetPlusOnAttack;
	public int nAttackRepeatBonus;
	public int nAttackTargetBonus;
	public int nStiffToVisitor;
	public float fBurnVatkToAttacker;
	public float fBonusDmgGunner;
	public float fBonusDmgFallenGunner;
	public int nGainHasteOnDealBurn;
	public bool bFiregolem;
	public bool bEqDarkSeeker;
	public bool bEqDeathGrip;
	public bool bFallenEliteGuard;
	public bool bFallenEliteVillager;
	public bool bFallenElitePaladin;
	public bool bFallenBlackknight;
	public bool bFallenBiologist;
	public bool bFallenEskimo;
	public bool bFallenDancer;
	public bool bAlchemist;
	public bool bEliteAlchemist;
	public bool bEliteHeavyGunner;
	public bool bFallenHeavyGunner;
	public bool bFallenEliteHeavyGunner;
	public bool bDoubleShockOnVulnerable;
	public bool bEqCurseStaff;
	public bool bEqFrostAxe;
	/// <summary>
	/// Multipliers that AddBuff applies to positive stacks of the matching key. Only values above 1
	/// take effect, and the result is truncated to a whole stack.
	/// </summary>
	protected float fBonusBuffRage;
	protected float fBonusBuffRegen;
	protected float fBonusBuffArmor;
	protected float fBonusBuffBurn;
	protected float fBonusBuffPoison;
	protected float fBonusBuffCorpse;
	protected float fBonusBuffShock;
	public Unit lastDealTarget;
	/// <summary>
	/// Read by Update to choose what runs each frame. Change it through SetState so that
	/// OnStateChanged runs its setup.
	/// </summary>
	public Unit.State eState;
	public Transform trChildSprite;
	public Transform HpBarGreen;
	public Transform HpBarRed;
	/// <summary>
	/// Area the unit is in. While it is null, SetDamage ignores every hit and heal and UpdateBattle
	/// does nothing.
	/// </summary>
	public Area nowArea;
	public bool bTrapIn;
	public SpriteRenderer srChildSprite;
	/// <summary>
	/// Index into listMovePoint of the waypoint being walked toward. OnStateChanged resets it to 0
	/// unless movement is paused.
	/// </summary>
	public int nMovePointIdx;
	public Animator animator;
	public float fWorkTime;
	public float fWorkProgress;
	/// <summary>
	/// Progress from 0 to 1 of the hero death arc in UpdateDead. It grows each frame until the hero
	/// is handed to OnHeroDestroy.
	/// </summary>
	private float fDieActionTime;
	/// <summary>
	/// Per-frame hit tallies. SetDamage fills them and LateUpdate shows them as one battle text
	/// with the hit count, then resets them.
	/// </summary>
	protected int nDamagedCount;
	protected long nBlockedDamage;
	/// <summary>
	/// Block total of a single SetDamage call. It is reset at the start of each call, added into
	/// nBlockedDamage at the end, and used for eRebound rage.
	/// </summary>
	protected long nTotalBlockDmg;
	protected float fDamageTaken;
	/// <summary>
	/// Set when a shield absorbed a whole hit. LateUpdate then shows the immune text instead of any
	/// damage for that hit.
	/// </summary>
	protected bool bImmuneDamage;
	/// <summary>
	/// Set whenever AddBuff refuses a stack through immune, curse, the listImmune list or a
	/// diminishing-return roll. LateUpdate then shows state text once.
	/// </summary>
	protected bool bImmuneBuff;
	private Vector3 vDieDefPos;
	private Vector3 vDieDiffPos;
	/// <summary>
	/// Base stats from GetStat, already scaled by difficulty, boss, side and skill multipliers.
	/// RefreshStat copies from it each time, so buff effects never compound across refreshes.
	/// </summary>
	private BattleStat stat;
	public Vector3 vMyObjDefalutPos;
	public float fHitDmgToRage;
	public float fAtkDmgToArmor;
	public bool bFightSkip;
	public bool bUpgrade;
	public int nUpgrade;
	/// <summary>
	/// Set by the fCurrentHP setter and by SetUnit. LateUpdate clears it after redrawing the bar.
	/// </summary>
	public bool bHPChanged;
	public bool bReturned;
	/// <summary>
	/// Movement freeze in seconds from SetStiffTime, separate from the eStiff buff. Update counts
	/// it down while the unit is in eMoving, and UpdateMoving holds position while it is above 0.
	/// </summary>
	private float fStiffTime;
	/// <summary>
	/// Real time accumulated while eStiff is present. Each full second spends one eStiff stack in
	/// CheckAndUpdateStiff.
	/// </summary>
	private float fStiffTimer;
	/// <summary>
	/// Progress from 0 to 1 along the current segment, from vStartWayPos to vNextWayPos.
	/// </summary>
	public float fMoveTimer;
	/// <summary>
	/// Segment length converted to a rate: 120 divided by the segment distance, so every segment
	/// takes distance / (120 × fMoveSpeed) seconds.
	/// </summary>
	private float fMoveSpdFactor;
	/// <summary>
	/// Counts seconds while moving, so regen and poison fire once per second outside battle.
	/// </summary>
	private float fBuffTicker;
	/// <summary>
	/// Makes sure the death sound in UpdateDead plays only once.
	/// </summary>
	private bool isDeadFx;
	private bool bRefreshMWBuff;
	private bool bDiminish;
	/// <summary>
	/// Scratch block amount shared by the blocking branches of SetDamage. Each branch overwrites it
	/// before use.
	/// </summary>
	private long nBlock;
	/// <summary>
	/// Set in SetDamage when a shield stack absorbed the hit. It decides whether the tallies or the
	/// immune text are updated.
	/// </summary>
	private bool bImmune;
	private Coroutine crAttackMotion;
	/// <summary>
	/// Set by RefreshStat and handled at the end of LateUpdate, so the attack cycle and the
	/// animator speed follow the latest fAspBonus.
	/// </summary>
	private bool bRefreshAtkCycle;
	private Coroutine crShake;
	/// <summary>
	/// Snapshot from OnStartAction of which duration buffs were active when an action began.
	/// OnUnitEndAction spends a stack of only those, not of buffs gained during the action.
	/// </summary>
	protected bool bHasteUsed;
	protected bool bSlowUsed;
	protected bool bConfuseUsed;
	protected bool bStunUsed;
	protected bool bFocusUsed;
	protected bool bWeakUsed;
	protected bool bFeebleUsed;
	protected bool bFearUsed;
	protected bool bEntangleUsed;
	protected bool bCharmUsed;
	protected bool bTauntUsed;
	protected bool bBlindUsed;
	/// <summary>
	/// Set by every stack change and consumed once per frame in LateUpdate, which refreshes stats
	/// and logs.
	/// </summary>
	private bool bBuffChanged;
	/// <summary>
	/// Shared by recursive AddBuff calls. Each level sets it to true only after its own redirect
	/// call returns, and that is what makes the level skip adding its original key.
	/// </summary>
	private bool bBuffReplaced;
	/// <summary>
	/// Action-speed multiplier where 1 means base speed. RefreshStat rebuilds it, and
	/// ShowAttackMotion and RefreshAttackCycle read it.
	/// </summary>
	protected float fAspBonus = 1f;
	/// <summary>
	/// Seconds between actions. It stays at 2 until RefreshAttackCycle computes 200 / (100 +
	/// fAttackSpeed).
	/// </summary>
	protected float fAttackCycle = 2f;
	protected float fBaseMoveSpeed = 1f;
	protected float fMoveSpeed = 1f;
	/// <summary>
	/// Chance per action that UpdateBattle tries an off-cooldown active skill. Monsters add
	/// GC.fActiveSkillChanceBonus to the 0.1 base.
	/// </summary>
	protected float fActiveSkillChance = 0.1f;
	protected float fRageBonus = 1f;
	protected float fUndeadBonusDmg = 1f;
	protected float fFirstMetBonusDmg = 1f;
	protected float fHealBonus = 1f;
	protected float fTakeDmg = 1f;
	protected float fAbsorbHPLimit = 0.1f;
	protected float fTargetDazeBonusDmg = 1f;
	protected float fTargetFearBonusDmg = 1f;
	protected float fTargetBlindBonusDmg = 1f;
	protected float fTargetSlowBonusDmg = 1f;
	protected float fTargetCharmBonusDmg = 1f;
	protected float fTargetUndeadBonusDmg = 1f;
	protected float fTargetConfuseBonusDmg = 1f;
	protected float fTargetCorruptBonusDmg = 1f;
	/// <summary>
	/// Per-stack multiplier for a target's eCorrupt. SetUnit resets it to 0.01, or 0.02 with
	/// eFallenPaladin.
	/// </summary>
	protected float fTargetCorruptBonusDmgPerStack = 0.1f;
	/// <summary>
	/// Target-side multipliers below 1. An attacker's CalcGiveDamage applies them when the attacker
	/// carries the named debuff, and 1 means no reduction.
	/// </summary>
	protected float fDmgRdcFromFear = 1f;
	protected float fDmgRdcFromSlow = 1f;
	protected float fDmgRdcFromBurn = 1f;
	protected float fDmgRdcFromSlowOrDaze = 1f;
	protected float fDmgRdcFromCorrupt = 1f;
	protected float fDmgRdcFromMawang = 1f;
	/// <summary>
	/// Every skill the unit owns, including equipment and random extra skills. CheckSkill and every
	/// GetSkillValue call search it. Duplicates may appear, and Contains counts them once.
	/// </summary>
	protected List<SkillKey> listUnitSkill = new List<SkillKey>();
	/// <summary>
	/// Subset of listUnitSkill with SkillType.eActive, tried in order by UpdateBattle.
	/// </summary>
	protected List<SkillKey> listActiveSkill = new List<SkillKey>();
	protected List<PlayerEquipmentData> listUnitEquipment = new List<PlayerEquipmentData>();
	protected List<short> listUnitEquipmentSID = new List<short>();
	/// <summary>
	/// Targets already hit by CalcGiveDamage. First-met bonuses check it, and it is cleared only in
	/// SetUnit.
	/// </summary>
	protected List<Unit> listMetUnit = new List<Unit>();
	public Unit.MovingState eMoving = Unit.MovingState.eNone;
	/// <summary>
	/// Maps a buff key to the key added in its place. SetUnit copies the page's hero or monster
	/// table into a new Dictionary, so AddReplaceBuff changes stay on this unit.
	/// </summary>
	public Dictionary<BuffKey, BuffKey> dictReplaceBuff = new Dictionary<BuffKey, BuffKey>();
	/// <summary>
	/// Skills whose charges advance on attack, on dealing damage and on death, respectively.
	/// SetUnit fills them from each skill's type.
	/// </summary>
	public List<SkillKey> listActiveAttack = new List<SkillKey>();
	public List<SkillKey> listActiveDeal = new List<SkillKey>();
	public List<SkillKey> listActiveDead = new List<SkillKey>();
	[HideInInspector]
	public int nDefalutSortOrder = 10000;
	/// <summary>
	/// Waypoints of the current path, walked by UpdateMoving and MoveEnd. Area code may replace it
	/// with a new list.
	/// </summary>
	public List<Vector3> listMovePoint = new List<Vector3>();
	private float fDieMoveY = 45f;
	private float fDieMoveX = 45f;
	private Vector3 vRealPos = Vector3.zero;
	/// <summary>
	/// Ends of the segment being walked. UpdateMoving lerps between them by fMoveTimer, and MoveEnd
	/// shifts the end to the start.
	/// </summary>
	private Vector3 vStartWayPos = Vector3.zero;
	private Vector3 vNextWayPos = Vector3.zero;
	/// <summary>
	/// Keys whose stack in arrUnitBuff is non-zero. Every add, reduce and remove keeps it in step,
	/// so debuff counts and removals need not scan the whole array.
	/// </summary>
	public List<BuffKey> listUnitBuff = new List<BuffKey>();
	/// <summary>
	/// One signed stack count per BuffKey, sized by BuffKey.eMax so any key indexes it, and
	/// non-zero means present. eAttack, eDefence and eHP may go negative, while every other key is
	/// clamped at 0 by AddBuff and ReduceBuff.
	/// </summary>
	protected long[] arrUnitBuff = new long[(int)BuffKey.eMax];
	/// <summary>
	/// Charge count per skill, advanced by AddSkillCharge and removed by UseSkillCharge.
	/// </summary>
	public Dictionary<SkillKey, int> dictSkillCharge = new Dictionary<SkillKey, int>();
	/// <summary>
	/// Buff keys this unit refuses positive stacks of. AddImmune may add duplicates, which Contains
	/// treats as one.
	/// </summary>
	public List<BuffKey> listImmune = new List<BuffKey>();
	/// <summary>
	/// Remaining cooldown per skill, counted in actions. listSkillCooldown holds the same keys in
	/// insertion order so OnUnitEndAction can walk them by index.
	/// </summary>
	public Dictionary<SkillKey, int> dictSkillCooldown = new Dictionary<SkillKey, int>();
	public List<SkillKey> listSkillCooldown = new List<SkillKey>();
	/// <summary>
	/// Scale applied to every buff's fDiminish in AddDiminish: 1 normally, 3 with eHigherOne.
	/// </summary>
	private float fDiminsh = 1f;
	/// <summary>
	/// Accumulated resist chance per buff key for diminishing returns. It is cleared in SetUnit.
	/// </summary>
	private Dictionary<BuffKey, float> dictDiminish = new Dictionary<BuffKey, float>();
	/// <summary>
	/// Reused scale vector for the HP bar, so LateUpdate does not build a new one each redraw.
	/// </summary>
	private Vector2 v2HP = new Vector2(1f, 1f);
	private Color clDead = new Color(1f, 1f, 1f, 1f);
	/// <summary>
	/// Reusable scratch tables for the AddBuff overloads. Each is cleared and refilled on every
	/// call, so their keys' arrays must not repeat a key, since Dictionary.Add throws on
	/// duplicates.
	/// </summary>
	private Dictionary<BuffKey, long> dictBookAddBuff = new Dictionary<BuffKey, long>();
	private Dictionary<BuffKey, long> dictPowerAddBuff = new Dictionary<BuffKey, long>();
	private Dictionary<BuffKey, long> dictSkillAddBuff = new Dictionary<BuffKey, long>();
	private Dictionary<BuffKey, long> dictRoomAddBuff = new Dictionary<BuffKey, long>();
	/// <summary>
	/// Copies of a table's keys and values, paired by index, so AddBuff can walk them with early
	/// exits.
	/// </summary>
	private List<BuffKey> listBuffKeys = new List<BuffKey>();
	private List<long> listBuffValues = new List<long>();
	/// <summary>
	/// Keys already visited in the current AddBuff redirect chain. It stops a redirect from looping
	/// back, and it is cleared once a chain finally adds a stack.
	/// </summary>
	private List<BuffKey> listBuffReplaceOrigin = new List<BuffKey>();
	/// <summary>
	/// Scratch list of keys to remove, gathered first so that listUnitBuff is not changed while it
	/// is being scanned.
	/// </summary>
	private List<BuffKey> listRemoveBuff = new List<BuffKey>();

	private static readonly string strFear = "FEAR";
	private static readonly string strImmune = "FEAR";
	private static readonly string strTriggerAtk = "trigger_atk";
	private static readonly string strDeadGentle01 = "033_01";
	private static readonly string strDeadGentle02 = "033_02";
	private static readonly string strDeadGentle03 = "033_04";
	private static readonly string strDeadGentle04 = "033_05";
	private static readonly string strDeadNormal01 = "Dead0";
	private static readonly string strDeadNormal02 = "Dead1";
	private static readonly string strDeadNormal03 = "Dead2";
	private static readonly string strBoolMoving = "bool_moving";
	/// <summary>
	/// Shared table that is never filled. GetStat passes it to CalcBaseStat for units without a
	/// player record.
	/// </summary>
	private static Dictionary<LevelUpKey, ObscuredInt> dictNoStat = new Dictionary<LevelUpKey, ObscuredInt>();
	private static readonly string strAttackSpeed = "AttackSpeed";

	public bool isBoss
	{
		get
		{
			return this.bBoss;
		}
	}

	public bool isGiant
	{
		get
		{
			return this.bGiant;
		}
	}

	public bool isNoMiss
	{
		get
		{
			return this.bNoMiss;
		}
	}

	public bool isTrueDamage
	{
		get
		{
			return this.bTrueDmg;
		}
	}

	/// <summary>
	/// Ratio of current to max HP, without clamping. RefreshStat reads it before changing max HP so
	/// that the same ratio is kept.
	/// </summary>
	public float fHpRate
	{
		get
		{
			return this.fCurrentHP / this.fUnitMaxHP;
		}
	}

	public float fFixMaxHP
	{
		get
		{
			return this.fUnitMaxHP;
		}
	}

	public float fFixAtk
	{
		get
		{
			return this.fCalcAtk;
		}
	}

	public float fFixDef
	{
		get
		{
			return this.fCalcDef;
		}
	}

	public float fCurrentHP
	{
		get
		{
			return this.fUnitHP;
		}
		set
		{
			// Clamped to [0, max]. With max 500, assigning 620 stores 500 and assigning -40 stores
			// 0, which is the value isDead tests.
			this.fUnitHP = Mathf.Clamp(value, 0f, this.fUnitMaxHP);
			this.bHPChanged = true;
		}
	}

	public UnitType eUnitType
	{
		get
		{
			// Looks up the unit table on every read; nothing is cached.
			return BData.GetUnit(this.sID).eUnitType;
		}
	}

	public bool isDead
	{
		get
		{
			// Zero HP means dead here, even before the eDead state has been entered.
			return this.fCurrentHP <= 0f;
		}
	}

	public bool isHero
	{
		get
		{
			return this.bHeroFlag;
		}
	}

	public bool isMonster
	{
		get
		{
			return this.bMonsterFlag;
		}
	}

	public bool isMoving
	{
		get
		{
			return this.eState == Unit.State.eMoving;
		}
	}

	public bool isActive
	{
		get
		{
			// eIdle counts as active together with eMoving. Battle, path-finding and dead states
			// do not.
			return this.eState == Unit.State.eMoving || this.eState == Unit.State.eIdle;
		}
	}

	public bool isMW
	{
		get
		{
			return this.bMWFlag;
		}
	}

	public bool isBattle
	{
		get
		{
			return this.eState == Unit.State.eBattle;
		}
	}

	public long uMonsterID
	{
		get
		{
			return this.uID;
		}
	}

	public short sUnitID
	{
		get
		{
			return this.sID;
		}
	}

	public int nLevel
	{
		get
		{
			return this.nUnitLevel;
		}
	}

	private void Awake()
	{
		// Captures the prefab's sort order before any state change, so eNone can restore it later.
		this.nDefalutSortOrder = this.srChildSprite.sortingOrder;
	}

	protected virtual void Update()
	{
		// No unit logic runs unless the defence page exists and is the focused main view. This
		// pauses every unit at once.
		if(pageDefence.obj == null || pageDefence.obj != null && !pageDefence.obj.isFocusedMain)
		{
			return;
		}
		switch (this.eState)
		{
			case Unit.State.eBattle:
				// A unit with eStiff does nothing else: its battle timer and movement wait until
				// the stacks run out.
				if (this.CheckAndUpdateStiff())
				{
					return;
				}
				this.UpdateBattle();
				break;
			case Unit.State.eMoving:
				if (this.CheckAndUpdateStiff())
				{
					return;
				}
				// fStiffTime ticks down here. UpdateMoving holds position while it is above 0, but
				// its one-second buff ticker keeps running.
				if (this.fStiffTime > 0f)
				{
					this.fStiffTime -= Time.deltaTime;
				}
				// ePause is set when a hero reaches a room and stays until eMoving is changed
				// again, freezing the walk.
				if (!this.eMoving.Equals(Unit.MovingState.ePause))
				{
					this.UpdateMoving();
				}
				break;
			case Unit.State.eDead:
				this.UpdateDead();
				break;
		}
	}

	/// <summary>
	/// Returns true while eStiff stacks remain, with the animator stopped. Each full second spends
	/// one stack through ReduceBuff, which has no percentage rate for eStiff, so 3 stacks hold the
	/// unit about 3 s, plus any flat debuff reduce-more. When the stacks are gone, animator speed
	/// goes back to 1.
	/// </summary>
	public bool CheckAndUpdateStiff()
	{
		if (!this.CheckBuff(BuffKey.eStiff))
		{
			if (this.animator.speed < 1f)
			{
				this.animator.speed = 1f;
			}
			return false;
		}
		this.animator.speed = 0f;
		this.fStiffTimer += Time.deltaTime;
		if (this.fStiffTimer >= 1f)
		{
			// Subtracting 1 rather than zeroing carries leftover time into the next second, so
			// frame timing does not stretch the stun.
			this.fStiffTimer -= 1f;
			this.ReduceBuff(BuffKey.eStiff, 1L);
		}
		return true;
	}

	/// <summary>
	/// Handles the flags that damage, buff and stat calls set during the frame, so each unit
	/// recomputes stats and UI at most once per frame however many hits it took. It also stops once
	/// the game is over.
	/// </summary>
	private void LateUpdate()
	{
		if(pageDefence.obj == null || (pageDefence.obj != null && (!pageDefence.obj.isFocusedMain || pageDefence.obj.bGameOver)))
		{
			return;
		}
		if (this.bBuffChanged)
		{
			// Tracks the highest number of debuffs seen on any hero in the eMaxHeroDebuff log, and
			// below that the highest monster rage stack in eMonsterRage.
			if (this.isHero && GC.bMaxDebuffCount)
			{
				int nDebuffCount = 0;
				for (int i = 0; i < this.listUnitBuff.Count; i++)
				{
					if (BData.IsDebuff(this.listUnitBuff[i]))
					{
						nDebuffCount++;
					}
				}
				if (GC.GetLog(LogKey.eMaxHeroDebuff) < nDebuffCount)
				{
					GC.SetLog(LogKey.eMaxHeroDebuff, nDebuffCount);
				}
			}
			if (!this.isHero && GC.GetLog(LogKey.eMonsterRage) < this.GetBuffStack(BuffKey.eRage))
			{
				GC.SetLog(LogKey.eMonsterRage, (int)this.GetBuffStack(BuffKey.eRage));
			}
			// Main path from buff changes to live stats. It sets bRefreshAtkCycle, which is
			// handled at the end of this same call.
			this.RefreshStat();
			// For an isMW unit, the page also refreshes its MW buff display, once per frame.
			this.bRefreshMWBuff = this.isMW;
			this.bBuffChanged = false;
		}
		if (this.bRefreshMWBuff)
		{
			if (pageDefence.obj != null)
			{
				pageDefence.obj.RefreshMWBuff();
			}
			this.bRefreshMWBuff = false;
		}
		if (this.bHPChanged)
		{
			this.bHPChanged = false;
			// Bar width is 30 times the HP rate: 180 of 600 HP gives a rate of 0.3 and an x scale
			// of 9. The bars are hidden at full HP and on death.
			this.fCurrentHpRate = Mathf.Clamp(this.fUnitHP / this.fUnitMaxHP, 0f, 1f);
			bool bShowHpBar = this.fCurrentHpRate < 1f && !this.isDead;
			this.HpBarGreen.gameObject.SetActive(bShowHpBar);
			this.HpBarRed.gameObject.SetActive(bShowHpBar);
			this.v2HP.x = 30f * this.fCurrentHpRate;
			this.v2HP.y = this.HpBarGreen.localScale.y;
			this.HpBarGreen.localScale = this.v2HP;
			if (this.isMW)
			{
				// Copies HP into GC.current.fMWHP, which SetUnit reads back the next time this
				// unit is set up.
				GC.current.fMWHP = this.fCurrentHP;
				pageDefence.obj.RefreshTopMWHP();
			}
		}
		// Every hit taken this frame shows as one text with its count. A shield-absorbed hit
		// leaves the tallies untouched and shows only the state text.
		if (this.nDamagedCount > 0)
		{
			if (this.bImmuneDamage)
			{
				pageDefence.obj.ShowUnitStateText(Unit.strImmune, base.transform.position);
			}
			if (this.fDamageTaken != 0f || this.nBlockedDamage != 0L)
			{
				pageDefence.obj.ShowBattleText(this.fDamageTaken, this.nBlockedDamage, this.nDamagedCount, this);
			}
			this.bImmuneDamage = false;
			this.fDamageTaken = 0f;
			this.nBlockedDamage = 0L;
			this.nDamagedCount = 0;
		}
		if (this.bImmuneBuff)
		{
			pageDefence.obj.ShowUnitStateText(Unit.strImmune, base.transform.position);
			this.bImmuneBuff = false;
		}
		// Runs after RefreshStat above, so the new cycle uses this frame's fAttackSpeed.
		if (this.bRefreshAtkCycle)
		{
			this.RefreshAttackCycle();
		}
	}

	/// <summary>
	/// Keeps the longer freeze. With 0.3 s left, SetStiffTime(0.5f) gives 0.5, while
	/// SetStiffTime(0.2f) leaves 0.3.
	/// </summary>
	public void SetStiffTime(float fTime)
	{
		if (this.fStiffTime < fTime)
		{
			this.fStiffTime = fTime;
		}
	}

	/// <summary>
	/// Prepares the Unit for a new life: it clears every per-fight field, loads skills, equipment
	/// and buffs, computes stats and registers with pageDefence.obj, which must already exist. It
	/// must run before the unit is used. _darkroad marks the MW unit and turns _boss off.
	/// </summary>
	public virtual void SetUnit(short _sID, int nLevel = 1, byte byGrade = 0, Area _nowArea=null, long _uID = -1L, bool _darkroad = false, bool _boss = false, UnitSkinKey eUnitSkin = UnitSkinKey.eNone)
	{
		this.bImmuneBuff = false;
		this.bImmuneDamage = false;
		this.fDamageTaken = 0f;
		this.nBlockedDamage = 0L;
		this.nDamagedCount = 0;
		this.fStiffTime = 0f;
		this.fStiffTimer = 0f;
		this.fBuffTicker = 0f;
		this.fTargetFearBonusDmg = 1f;
		this.eMoving = Unit.MovingState.eNone;
		this.eState = Unit.State.eNone;
		this.bHPChanged = true;
		this.fCurrentHpRate = 1f;
		this.nUnitLevel = nLevel;
		this.sID = _sID;
		this.uID = _uID;
		this.bBoss = (_boss && !_darkroad);
		this.bMWFlag = _darkroad;
		this.bUpgrade = false;
		this.nUpgrade = 0;
		this.bFightSkip = false;
		this.bHeroFlag = BData.GetUnit(this.sID).isHero;
		this.bMonsterFlag = BData.GetUnit(this.sID).isMonster;
		// The select roll needs difficulty 23, a hero and no boss, then a 10% random draw.
		this.bSelectHero = (GC.CheckDifficult(23) && this.bHeroFlag && !this.bBoss && GC.GetRandom(0f, 1f) < 0.1f);
		this.byGrade = byGrade;
		this.bTrapIn = false;
		this.bReturned = false;
		this.bNoMiss = false;
		// The copy keeps per-unit AddReplaceBuff calls below out of the page's shared table.
		this.dictReplaceBuff = new Dictionary<BuffKey, BuffKey>(this.isHero ? pageDefence.obj.dictReplaceHeroBuff : pageDefence.obj.dictReplaceMonsterBuff);
		this.bDiminish = false;
		this.fDiminsh = 1f;
		this.fActiveSkillChance = 0.1f;
		if (!this.isHero)
		{
			this.fActiveSkillChance += GC.fActiveSkillChanceBonus;
		}
		this.dictDiminish.Clear();
		this.animator.speed = 1f;
		// Bosses roll diminishing returns on every buff with a positive fDiminish, not just on
		// eStiff.
		if (this.bBoss)
		{
			this.bDiminish = true;
			UIMgr.PlaySoundOneShot("heroBoss");
		}
		// bBig also includes bosses and only sets walk animation speed and scale. bGiant excludes
		// bosses and also turns on the giant attack bonus in RefreshStat.
		bool bBig = this.bBoss || GC.bAllBig || (this.isHero && GC.bHeroBig);
		this.bGiant = (GC.bAllBig || (this.isHero && GC.bHeroBig));
		UnitData unit = BData.GetUnit(this.sID);
		// A skin's controller is used only for an isMW unit with a skin that GC.IsSkinMatch
		// accepts. Everything else uses the unit table's controller.
		if (!this.isMW || eUnitSkin == UnitSkinKey.eNone || !GC.IsSkinMatch(eUnitSkin, this.sID))
		{
			this.animator.runtimeAnimatorController = ResourceMgr.GetUnitController(unit.strController);
		}
		else
		{
			this.animator.runtimeAnimatorController = ResourceMgr.GetUnitController(BData.GetUnitSkinData(eUnitSkin).strController);
		}
		this.srChildSprite.color = Color.white;
		// Walk animation speed: 0.8 for big units, 1.0 for a select hero, 1.2 otherwise.
		float fMoveSpeed = (bBig? 0.8f : (this.bSelectHero? 1f : 1.2f));
		this.animator.SetFloat("MoveSpeed", fMoveSpeed);
		// isMW units take their record from GC.current.dataMW. Others look up a player record by
		// _uID, and when none exists they fall back to the unit table's start skills.
		PlayerMonsterData playerMonsterData = this.isMW ? GC.current.dataMW : GC.GetPlayerMonster(_uID);
		this.listUnitSkill.Clear();
		this.listActiveSkill.Clear();
		this.listUnitEquipment.Clear();
		this.listUnitEquipmentSID.Clear();
		if (playerMonsterData != null)
		{
			this.bUpgrade = playerMonsterData.bUpgrade;
			this.nUpgrade = playerMonsterData.nUpgrade;
			// The no-skill goddess drops the record's own skills, but equipment skills are still
			// added below.
			if (!GC.CheckGoddess(GoddessType.eGoddessNoSkill))
			{
				this.listUnitSkill.AddRange(playerMonsterData.listSkill);
			}
			if (playerMonsterData.listNewEquipment.Count > 0)
			{
				this.listUnitEquipment.AddRange(playerMonsterData.listNewEquipment);
				for (int i = 0; i < this.listUnitEquipment.Count; i++)
				{
					this.listUnitSkill.AddRange(this.listUnitEquipment[i].listSkill);
					// listUnitEquipmentSID keeps each equipment ID once, for CheckEquipment.
					if (!this.listUnitEquipmentSID.Contains(this.listUnitEquipment[i].sID))
					{
						this.listUnitEquipmentSID.Add(this.listUnitEquipment[i].sID);
					}
				}
			}
		}
		else
		{
			this.listUnitSkill.AddRange(unit.listStartSkill);
			// When difficulty value 5 is exactly 1, a hero without a record gets one random extra
			// skill from BData.GetSkillByUnitType.
			if (this.isHero && GC.GetDifficultValue(5) == 1f)
			{
				List<SkillKey> skillByUnitType = BData.GetSkillByUnitType(this.listUnitSkill, true);
				if (skillByUnitType.Count > 0)
				{
					this.listUnitSkill.Add(skillByUnitType[GC.GetRandom(0, skillByUnitType.Count)]);
				}
			}
			// Adds random skills until the list holds GetDifficultValue(22) skills, trying at most
			// that many times. With a value of 3 and one start skill, the first pass gives 2, the
			// second gives 3 and breaks.
			if (this.isHero && GC.CheckDifficult(22))
			{
				for (int j = 0; j < GC.GetDifficultValue(22); j++)
				{
					List<SkillKey> skillByUnitType2 = BData.GetSkillByUnitType(this.listUnitSkill, true);
					if (skillByUnitType2.Count > 0)
					{
						this.listUnitSkill.Add(skillByUnitType2[GC.GetRandom(0, skillByUnitType2.Count)]);
					}
					if (this.listUnitSkill.Count == GC.GetDifficultValue(22))
					{
						break;
					}
				}
			}
		}
		// Active skills are collected from the final list, so equipment and random extras count
		// too.
		for (int k = 0; k < this.listUnitSkill.Count; k++)
		{
			if (BData.GetSkill(this.listUnitSkill[k]).eType == SkillType.eActive)
			{
				this.listActiveSkill.Add(this.listUnitSkill[k]);
			}
		}
		this.listBuffReplaceOrigin.Clear();
		// Max and current HP are both set to 1, so the first RefreshStat sees a rate of 1 and
		// fills HP to the new maximum.
		this.fUnitMaxHP = 1f;
		this.fUnitHP = 1f;
		this.vRealPos = Vector3.zero;
		this.nowArea = (_nowArea);
		// Random start point among the page's dictStartPos keys. Without an area, its 2D position
		// becomes vStartWayPos; with an area, the area's portal is used.
		List<Transform> list = new List<Transform>(pageDefence.obj.dictStartPos.Keys);
		Transform trStartPos = list[GC.GetRandom(0, list.Count)];
		this.vStartWayPos = (Vector3)((this.nowArea == null)? ((Vector2)trStartPos.transform.position) : this.nowArea.vPortal);
		this.listMovePoint.Clear();
		// Only heroes are placed and set moving here. Monsters keep state eNone and their current
		// transform.
		if(this.isHero)
		{
			this.eMoving = Unit.MovingState.eNone;
			this.vMyObjDefalutPos = base.transform.position = this.vStartWayPos;
			this.vNextWayPos = Vector2.zero;
			if (this.nowArea == null)
			{
				this.listMovePoint.Add(pageDefence.obj.dictStartPos[trStartPos]);
			}
			else
			{
				this.listMovePoint = this.nowArea.GetMovePoint(this.vStartWayPos);
			}
			this.SetState(Unit.State.eMoving, null);
			this.srChildSprite.flipX = false;
			if (GC.CheckDifficult(25))
			{
				this.bDiminish = true;
			}
		}
		// Buff stacks and skill bookkeeping are wiped here; every AddBuff below rebuilds them from
		// skills, relics and rooms.
		for (int l = 0; l < this.arrUnitBuff.Length; l++)
		{
			this.arrUnitBuff[l] = 0L;
		}
		this.listMetUnit.Clear();
		this.listImmune.Clear();
		this.listUnitBuff.Clear();
		this.dictSkillCharge.Clear();
		this.listSkillCooldown.Clear();
		this.dictSkillCooldown.Clear();
		this.listActiveAttack.Clear();
		this.listActiveDeal.Clear();
		this.listActiveDead.Clear();
		// Room counts from GC.GetRoomCount; index 2 sets the eHate stacks for eFallenAlchemist
		// further down.
		int[] roomCount = GC.GetRoomCount();
		for (int m = 0; m < this.listSkill.Count; m++)
		{
			SkillData skill = BData.GetSkill(this.listSkill[m]);
			// eEskimo makes the unit ignore positive eSlow stacks.
			if (skill.eID == SkillKey.eEskimo)
			{
				this.listImmune.Add(BuffKey.eSlow);
			}
			switch (skill.eType)
			{
				case SkillType.eImmune:
					this.listImmune.AddRange(skill.listImmuneBuff);
					break;
				case SkillType.eAttack:
					this.listActiveAttack.Add(skill.eID);
					break;
				case SkillType.eDead:
					this.listActiveDead.Add(skill.eID);
					break;
				case SkillType.eDeal:
					this.listActiveDeal.Add(skill.eID);
					break;
			}
			// Start buffs skip eAttack, eDefence and eHP. Each one adds the base value plus
			// ceil(atkFac × fFixAtk): a value of 4, a factor of 0.5 and an attack of 9 give 4 + 5
			// = 9.
			for (int n = 0; n < skill.arrStartBuffKey.Length; n++)
			{
				if (!skill.arrStartBuffKey[n].Equals(BuffKey.eAttack) && !skill.arrStartBuffKey[n].Equals(BuffKey.eDefence) && !skill.arrStartBuffKey[n].Equals(BuffKey.eHP))
				{
					int nAtkBonus = Mathf.CeilToInt(skill.arrStartBuffAtkFac[n] * this.fFixAtk);
					this.AddBuff(skill.arrStartBuffKey[n], (long)(skill.arrStartBuffValue[n] + nAtkBonus), false);
				}
			}
		}
		this.fDmgPen = ((this.isHero? GC.fHeroIncPen : (this.isMonster? GC.fMonsterIncPen : 0f)) + this.GetSkillValue01(SkillKey.eDragonSlayer));
		// One extra rage bonus per owned skill: with all three, fRageBonus is 4, so 10 rage stacks
		// add 40 damage in CalcGiveDamage.
		this.fRageBonus = 1f;
		if (this.CheckSkill(SkillKey.eMinotaur))
		{
			this.fRageBonus += 1f;
		}
		if (this.CheckSkill(SkillKey.eMinotaurKing))
		{
			this.fRageBonus += 1f;
		}
		if (this.CheckSkill(SkillKey.eFallenEliteBerserker))
		{
			this.fRageBonus += 1f;
		}
		// eHigherOne turns diminishing returns on and triples every fDiminish gain.
		if (this.CheckSkill(SkillKey.eHigherOne))
		{
			this.bDiminish = true;
			this.fDiminsh = 3f;
		}
		this.fArmorToDmg = this.GetSkillValue02(SkillKey.eFallenEliteKnight);
		this.fCurrentLifeToDmg = (this.GetSkillValue01(SkillKey.eEqLightGrip) + this.GetSkillValue01(SkillKey.eFallenLancer));
		this.fTargetDazeBonusDmg = (1f + this.GetSkillValue01(SkillKey.eFallenGuard));
		this.fDebuffBonusDmg = this.GetSkillValue01(SkillKey.eDeathknightGirl);
		if (this.CheckSkill(SkillKey.eShadowmare))
		{
			this.fTargetFearBonusDmg *= 1f + this.GetSkillValue01(SkillKey.eShadowmare);
		}
		if (this.CheckSkill(SkillKey.eFallenNecromancer))
		{
			this.fTargetFearBonusDmg *= 1f + this.GetSkillValue01(SkillKey.eFallenNecromancer);
		}
		this.fUndeadBonusDmg = this.GetSkillValue01(SkillKey.eFallenEliteNecromancer);
		this.fTargetImmuneBonusDmgPerStack = this.GetSkillValue01(SkillKey.eEqRuneAxe);
		this.fTargetSlowBonusDmgPerStack = this.GetSkillValue01(SkillKey.eFallenVillager);
		this.fTargetVulnerableDmgPerStack = this.GetSkillValue01(SkillKey.eFallenRoyalKnight);
		this.fTargetCurseBonusDmgPerStack = this.GetSkillValue01(SkillKey.eFallenMiko);
		this.fTargetBlindBonusDmg = this.GetSkillValue01(SkillKey.eEqBowofLight);
		// With eFallenPaladin, 10 corrupt stacks on a target give ×1.2 instead of ×1.1.
		this.fTargetCorruptBonusDmgPerStack = ((!this.CheckSkill(SkillKey.eFallenPaladin))? 0.01f : 0.02f);
		this.fTargetCurrentLifeToDmg = this.GetSkillValue01(SkillKey.eLancer);
		this.fTargetCurrentLifeToDmgFirstMet = this.GetSkillValue01(SkillKey.eAssasin);
		this.fFirstMetBonusDmg = this.GetSkillValue01(SkillKey.eFallenKingSlayer);
		this.fFirstMetBonusDmgHasteStack = this.GetSkillValue01(SkillKey.eInitiative);
		this.fReboundBonusDmgPerStack = ((!this.isHero && GC.CheckMWRebirth(MWRebirthKey.eFloriaBetterAbsorb))? GC.GetMWRebirthValue(MWRebirthKey.eFloriaBetterAbsorb) : 0f);
		this.fAttackStiffChance = (this.GetSkillValue01(SkillKey.eAsura) + this.GetSkillValue01(SkillKey.eFallenAsura));
		this.nAttackStiffAmount = (float)(this.GetSkillValue02ToInt(SkillKey.eAsura) + this.GetSkillValue02ToInt(SkillKey.eFallenAsura));
		this.nTargetCorruptOnDealDaze = this.GetSkillValue02ToInt(SkillKey.eFallenGuard);
		this.nTargetCurseOnDeal = this.GetSkillValue01ToInt(SkillKey.eBlackknight);
		this.nTargetRdcUndeadOnDeal = this.GetSkillValue02ToInt(SkillKey.eEqUndeadSword);
		this.nTargetRdcImmuneOnDeal = this.GetSkillValue02ToInt(SkillKey.eEqRuneAxe);
		this.nTargetRdcBlindOnDeal = this.GetSkillValue02ToInt(SkillKey.eEqBowofLight);
		this.nTargetCorruptFromBlockAndFocus = this.GetSkillValue01ToInt(SkillKey.eFallenEliteThief);
		this.fTargetConfuseChanceOnDeal = this.GetSkillValue01(SkillKey.eEqConfuseStaff);
		this.fTargetCharmChanceOnDeal = this.GetSkillValue01(SkillKey.eEqCharmHammer);
		this.fGainSoulChanceOnTrapKill = this.GetSkillValue01(SkillKey.eFallenEliteMiko);
		this.nGainSoulOnTrapKill = (float)this.GetSkillValue02ToInt(SkillKey.eFallenEliteMiko);
		this.fTargetSlowBonusDmg = 1f + this.GetSkillValue01(SkillKey.eArachne);
		this.fTargetCharmBonusDmg = 1f + this.GetSkillValue01(SkillKey.eCleopatra);
		this.fTargetUndeadBonusDmg = 1f + this.GetSkillValue01(SkillKey.eEqUndeadSword);
		this.fTargetConfuseBonusDmg = 1f + this.GetSkillValue01(SkillKey.eBaphomet);
		this.fTargetCorruptBonusDmg = 1f + this.GetSkillValue01(SkillKey.eFallenRoyalGuard);
		this.fCurrentLifeToPoison = this.GetSkillValue01(SkillKey.eTamer);
		this.fGiveDmgToPoison = this.GetSkillValue01(SkillKey.eFallenTamer);
		this.fBurnToDmgArea = this.GetSkillValue01(SkillKey.eEqVolcano);
		this.fPoisonToDmgArea = this.GetSkillValue01(SkillKey.eEqVenom);
		this.fHealByLostHPRateOnHeroEnter = this.GetSkillValue01(SkillKey.eFallenSaint);
		this.fSamuraiCritChance = this.GetSkillValue01(SkillKey.eSamurai);
		this.fSamuraiLifeDmgRate = this.GetSkillValue02(SkillKey.eSamurai);
		this.fExecuteChance = (this.GetSkillValue01(SkillKey.eJudicator) + this.GetSkillValue02(SkillKey.eEliteJudicator));
		this.fFallenSamuraiCritChance = this.GetSkillValue01(SkillKey.eFallenSamurai);
		this.fFallenSamuraiBonusDmg = this.GetSkillValue01(SkillKey.eFallenSamurai);
		this.fFallenSamuraiUndeadDmgPerStack = this.GetSkillValue02(SkillKey.eFallenSamurai);
		this.bDoubleDmgConfuseOrStun = this.CheckSkill(SkillKey.eGoblinGirl);
		this.bDoubleDmgConfuse = this.CheckSkill(SkillKey.eDemonCunning);
		this.bDoubleDmgHalfLife = this.CheckSkill(SkillKey.eExecutioner);
		this.bDoubleDmgHateStack = this.CheckSkill(SkillKey.eFallenEliteAssasin);
		this.bRegenToDoubleArmor = this.CheckSkill(SkillKey.eRegenSteel);
		this.bRageAddVamp = this.CheckSkill(SkillKey.eFallenBerseker);
		// The eMetronome challenge or eFallenSwordman fixes attack speed at base.
		this.bAspFixToOne = (GC.isPlayingChallenge(ChallengeBattleKey.eMetronome) || this.CheckSkill(SkillKey.eFallenSwordman));
		this.bConsumeUndeadOnDeal = this.CheckSkill(SkillKey.eFallenEliteNecromancer);
		this.bConsumeUndead = false;
		this.bRemoveArmorOnDeal = this.CheckSkill(SkillKey.eDragonSlayer);
		this.fDmgRdcFromFear = 1f - this.GetSkillValue01(SkillKey.eAcientMummy);
		this.fDmgRdcFromSlowOrDaze = 1f - this.GetSkillValue01(SkillKey.eThetis);
		this.fDmgRdcFromBurn = 1f - this.GetSkillValue01(SkillKey.eSuparna);
		this.fDmgRdcFromSlow = 1f - this.GetSkillValue01(SkillKey.eWaterGolem);
		this.fDmgRdcFromCorrupt = 1f - this.GetSkillValue02(SkillKey.eFallenRoyalGuard);
		this.fDmgRdcFromMawang = 1f - this.GetSkillValue01(SkillKey.eGraceofGoddness);
		this.fDmgIncPerBlind = ((this.isHero && GC.CheckMWRebirth(MWRebirthKey.eIreaBlindingFlashConsumeSlow))? GC.GetMWRebirthValue(MWRebirthKey.eIreaBlindingFlashConsumeSlow) : 0f);
		// Heal bonuses multiply: eHolyResponse and eDivinity together give ×6 before any eFetish
		// factor.
		this.fHealBonus = 1f;
		if (this.CheckSkill(SkillKey.eHolyResponse))
		{
			this.fHealBonus *= 2f;
		}
		if (this.CheckSkill(SkillKey.eFetish))
		{
			this.fHealBonus *= 1f + this.GetSkillValue02(SkillKey.eFetish);
		}
		if (this.CheckSkill(SkillKey.eDivinity))
		{
			this.fHealBonus *= 3f;
		}
		// Incoming-damage multipliers also multiply. eLegendArmor (×0.5) with difficulty 10 on a
		// hero (×0.9) gives 0.45 before GC.fHeroReduceDmg.
		this.fTakeDmg = 1f;
		this.fTakeDmg *= 1f - this.GetSkillValue01(SkillKey.eFallenSwordman);
		this.fTakeDmg *= 1f - this.GetSkillValue01(SkillKey.eFetish);
		this.fTakeDmg *= 1f - this.GetSkillValue01(SkillKey.eFireGolem);
		if (this.CheckSkill(SkillKey.eLegendArmor))
		{
			this.fTakeDmg *= 0.5f;
		}
		if (this.isHero && GC.GetDifficultValue(10) > 0f)
		{
			this.fTakeDmg *= 0.9f;
		}
		if (this.isHero)
		{
			this.fTakeDmg *= 1f - GC.fHeroReduceDmg;
		}
		else if (this.isMW)
		{
			this.fTakeDmg *= GC.fMawangRdcDmg;
		}
		else
		{
			this.fTakeDmg *= GC.fMonsterRdcDmg;
		}
		this.nFearToUndead = this.GetSkillValue01ToInt(SkillKey.eValor);
		this.fAbsorbGenerateArmor = this.GetSkillValue01(SkillKey.eFallenAdventurer);
		// Heroes cap an absorbed hit at 10% of max HP. Others use GC.fAbsorbHPLimit.
		this.fAbsorbHPLimit = (this.isHero? 0.1f : GC.fAbsorbHPLimit);
		this.fTakeDmgToRegen = this.GetSkillValue01(SkillKey.eSeraphim);
		if (!this.isHero)
		{
			this.fTakeDmgToRegen += GC.GetRelicValue01(RelicKey.eDmgToRegen);
		}
		this.fTakeDmgToThorns = this.GetSkillValue01(SkillKey.eEqSpikeGlove);
		this.nHateOnKill = this.GetSkillValue02ToInt(SkillKey.eFallenLancer);
		this.nImmuneOnDamaged = this.GetSkillValue01ToInt(SkillKey.eNun);
		this.fHitDmgToRage = this.GetSkillValue01(SkillKey.eFallenSeraphim);
		// Non-hero units in an area with battle data add that area's damage-to-rage and
		// attack-to-armor rates.
		if (this.nowArea != null && GC.GetBattleAreaData(this.nowArea.uAreaUID) != null && !this.isHero)
		{
			this.fHitDmgToRage += (float)GC.GetBattleAreaData(this.nowArea.uAreaUID).fHitDmgToRage;
		}
		if (GC.CheckGoddess(GoddessType.eGoddessHeroDmgToRage) && this.isHero)
		{
			this.fHitDmgToRage += BData.GetGoddessData(GoddessType.eGoddessHeroDmgToRage).fValue01;
		}
		this.fAtkDmgToArmor = 0f;
		if (this.nowArea != null && GC.GetBattleAreaData(this.nowArea.uAreaUID) != null && !this.isHero)
		{
			this.fAtkDmgToArmor += (float)GC.GetBattleAreaData(this.nowArea.uAreaUID).fAtkDmgToArmor;
		}
		// Debuff decay grows for heroes with difficulties 7 and 20, and buff decay grows for
		// monsters with difficulty 20, as a 0.1 rate each plus the flat counts below.
		this.fDebuffReduceMore = 0f;
		this.fBuffReduceMore = 0f;
		if (this.isHero && GC.GetDifficultValue(7) > 0f)
		{
			this.fDebuffReduceMore += 0.1f;
		}
		if (this.isHero && GC.GetDifficultValue(20) > 0f)
		{
			this.fDebuffReduceMore += 0.1f;
		}
		if (!this.isHero && GC.GetDifficultValue(20) > 0f)
		{
			this.fBuffReduceMore += 0.1f;
		}
		this.nDebuffReduceMore = 0;
		this.nBuffReduceMore = 0;
		if (this.isHero)
		{
			this.nDebuffReduceMore = Mathf.RoundToInt(GC.GetDifficultValue(7) + GC.GetDifficultValue(20));
		}
		else
		{
			this.nBuffReduceMore = Mathf.RoundToInt(GC.GetDifficultValue(20));
		}
		this.nStunToAttacker = this.GetSkillValue01ToInt(SkillKey.eShiva) + this.GetSkillValue01ToInt(SkillKey.eIgnis);
		this.nEntagleToAttacker = this.GetSkillValue01ToInt(SkillKey.eSephiroth);
		this.bFallenEliteSwordman = this.CheckSkill(SkillKey.eFallenEliteSwordman);
		this.nTargetPlusOnAttack = 0;
		if (this.CheckSkill(SkillKey.eFallenEliteMonk))
		{
			this.nTargetPlusOnAttack++;
		}
		this.nAttackRepeatBonus = this.GetSkillValue01ToInt(SkillKey.eEliteJudicator) + this.GetSkillValue01ToInt(SkillKey.eFallenEliteJudicator);
		this.nAttackTargetBonus = this.GetSkillValue01ToInt(SkillKey.eCerberos);
		this.nStiffToVisitor = this.GetSkillValue01ToInt(SkillKey.eFallenEliteAsura);
		this.fBurnVatkToAttacker = this.GetSkillValueAtk(SkillKey.eIgnis);
		this.fBonusDmgGunner = this.GetSkillValue01(SkillKey.eGunner);
		this.fBonusDmgFallenGunner = this.GetSkillValue01(SkillKey.eFallenGunner);
		this.nGainHasteOnDealBurn = this.GetSkillValue01ToInt(SkillKey.eRedWyvern);
		this.bFiregolem = this.CheckSkill(SkillKey.eFireGolem);
		this.bEqDarkSeeker = this.CheckSkill(SkillKey.eEqDarkSeeker);
		this.bEqDeathGrip = this.CheckSkill(SkillKey.eEqDeathGrip);
		this.bFallenEliteGuard = this.CheckSkill(SkillKey.eFallenEliteGuard);
		this.bFallenEliteVillager = this.CheckSkill(SkillKey.eFallenEliteVillager);
		this.bFallenElitePaladin = this.CheckSkill(SkillKey.eFallenElitePaladin);
		this.bFallenBlackknight = this.CheckSkill(SkillKey.eFallenBlackknight);
		this.bFallenBiologist = this.CheckSkill(SkillKey.eFallenBiologist);
		this.bFallenEskimo = this.CheckSkill(SkillKey.eFallenEskimo);
		this.bFallenDancer = this.CheckSkill(SkillKey.eFallenDancer);
		this.bAlchemist = this.CheckSkill(SkillKey.eAlchemist);
		this.bEliteAlchemist = this.CheckSkill(SkillKey.eEliteAlchemist);
		this.bEliteHeavyGunner = this.CheckSkill(SkillKey.eEliteHeavyGunner);
		this.bFallenHeavyGunner = this.CheckSkill(SkillKey.eFallenHeavyGunner);
		this.bFallenEliteHeavyGunner = this.CheckSkill(SkillKey.eFallenEliteHeavyGunner);
		this.bEqCurseStaff = this.CheckSkill(SkillKey.eEqCurseStaff);
		this.bEqFrostAxe = this.CheckSkill(SkillKey.eEqFrostAxe);
		this.bDoubleShockOnVulnerable = (!this.isHero && GC.CheckMWRebirth(MWRebirthKey.eIreaThunderboltConsumeSlow));
		this.fBonusBuffRage = (this.isHero? GC.fBonusBuffRageHero : GC.fBonusBuffRageMonster);
		this.fBonusBuffRegen = (this.isHero? 1f : GC.fBonusBuffRegenMonster);
		this.fBonusBuffArmor = (this.isHero? 1f : GC.fBonusBuffArmorMonster);
		this.fBonusBuffBurn = (this.isHero? GC.fBonusBuffBurnHero : 1f);
		this.fBonusBuffPoison = (this.isHero? GC.fBonusBuffPoisonHero : 1f);
		this.fBonusBuffCorpse = (this.isHero? GC.fBonusBuffCorpseHero : 1f);
		this.fBonusBuffShock = (this.isHero? GC.fBonusBuffShockHero : 1f);
		// Redirects are registered after the start buffs above, so those start buffs are not
		// redirected.
		if (this.CheckSkill(SkillKey.eAlchemist))
		{
			this.AddReplaceBuff(BuffKey.eCorpsebomb, BuffKey.eRegen);
			this.AddReplaceBuff(BuffKey.ePoison, BuffKey.eRegen);
		}
		if (this.CheckSkill(SkillKey.eFallenEskimo))
		{
			this.AddReplaceBuff(BuffKey.eSlow, BuffKey.eHate);
		}
		if (this.CheckSkill(SkillKey.eFallenEliteMonk))
		{
			this.AddReplaceBuff(BuffKey.eBlind, BuffKey.eHate);
			this.AddReplaceBuff(BuffKey.eConfuse, BuffKey.eHate);
		}
		// Monster relics give starting stacks. Rooms of the cemetery type add the room's buffs,
		// and giant rooms mark the unit giant.
		if (!this.isHero)
		{
			if (GC.CheckRelic(RelicKey.eFullMoonNecklace) || GC.CheckRelic(RelicKey.eHalfMoonNecklace))
			{
				this.AddImmune(BuffKey.eVulnerable);
			}
			if (GC.CheckRelic(RelicKey.eBloodyMask))
			{
				this.AddBuff(BuffKey.eBerserk, 1L, false);
			}
			if (GC.CheckRelic(RelicKey.ePlate))
			{
				this.AddBuff(BuffKey.eArmor, (long)Mathf.RoundToInt((float)GC.GetRelicValue01ToInt(RelicKey.ePlate)), false);
			}
			if (GC.CheckRelic(RelicKey.eBloodParchment))
			{
				this.AddBuff(BuffKey.eVamp, (long)GC.GetRelicValue01ToInt(RelicKey.eBloodParchment), false);
			}
			if (GC.CheckRelic(RelicKey.eSharpThorn))
			{
				this.AddBuff(BuffKey.eThorns, (long)GC.GetRelicValue01ToInt(RelicKey.eSharpThorn), false);
			}
			if (GC.CheckRelic(RelicKey.eUndeadOnStart))
			{
				this.AddBuff(BuffKey.eUndead, (long)GC.GetRelicValue01ToInt(RelicKey.eUndeadOnStart), false);
			}
			if (GC.CheckRelic(RelicKey.eRageOnStart))
			{
				this.AddBuff(BuffKey.eRage, (long)GC.GetRelicValue01ToInt(RelicKey.eRageOnStart), false);
			}
			if (GC.CheckRelic(RelicKey.eVampBatchMonster) && this.isMW)
			{
				this.AddBuff(BuffKey.eVamp, (long)GC.GetRelicValue01ToInt(RelicKey.eVampBatchMonster), false);
			}
			if (GC.CheckRelic(RelicKey.eMirrorOnStart))
			{
				this.AddBuff(BuffKey.eMirror, (long)GC.GetRelicValue01ToInt(RelicKey.eMirrorOnStart), false);
			}
			if (GC.CheckRelic(RelicKey.eElasticOnStart))
			{
				this.AddBuff(BuffKey.eElastic, (long)GC.GetRelicValue01ToInt(RelicKey.eElasticOnStart), false);
			}
			if (this.nowArea != null && this.nowArea.scRoom != null)
			{
				switch (this.nowArea.scRoom.eRoom)
				{
					case RoomKey.eCemetery:
					case RoomKey.eGraveyard:
						this.AddBuff(this.nowArea.scRoom);
						break;

                    case RoomKey.eDoubleGiant:
                    case RoomKey.eTripleGiant:
                    case RoomKey.eGiant:
						this.bGiant = true;
						break;
				}
			}
		}
		else
		{
			// Hero relics give starting debuffs.
			if (GC.CheckRelic(RelicKey.eMonocle))
			{
				this.AddBuff(BuffKey.eVulnerable, (long)GC.GetRelicValue01ToInt(RelicKey.eMonocle), false);
			}
			if (GC.CheckRelic(RelicKey.eRustyBlade))
			{
				this.AddBuff(BuffKey.eWeak, (long)GC.GetRelicValue01ToInt(RelicKey.eRustyBlade), false);
			}
			if (GC.CheckRelic(RelicKey.eEmerald))
			{
				this.AddBuff(BuffKey.ePoison, (long)GC.GetRelicValue01ToInt(RelicKey.eEmerald), false);
			}
			if (GC.CheckRelic(RelicKey.eDazeOnStart))
			{
				this.AddBuff(BuffKey.eDaze, (long)GC.GetRelicValue01ToInt(RelicKey.eDazeOnStart), false);
			}
			// Corrupt scales with the fallen-hero count: a value of 2 with 3 fallen heroes gives 6
			// stacks.
			if (GC.CheckRelic(RelicKey.eCorruptOnEnter) && (int)GC.nBatchFallenHeroCount > 0)
			{
				this.AddBuff(BuffKey.eCorrupt, (long)Mathf.RoundToInt(GC.GetRelicValue01(RelicKey.eCorruptOnEnter) * (int)GC.nBatchFallenHeroCount), false);
			}
		}
		// GetStat must run before RefreshStat. RefreshStat then sets max HP, attack, defence and
		// speed from the stored stats plus the stacks added above.
		this.GetStat();
		this.RefreshStat();
		// Armor skills grant armor as a share of the new max HP. Max HP 500 with a value of 0.2
		// gives 100 armor.
		if (this.CheckSkill(SkillKey.ePlateArmor))
		{
			this.AddBuff(BuffKey.eArmor, this.fFixMaxHP * this.GetSkillValue01(SkillKey.ePlateArmor));
		}
		if (this.CheckSkill(SkillKey.eChainMailArmor))
		{
			this.AddBuff(BuffKey.eArmor, this.fFixMaxHP * this.GetSkillValue01(SkillKey.eChainMailArmor));
		}
		if (this.CheckSkill(SkillKey.eLeatherArmor))
		{
			this.AddBuff(BuffKey.eArmor, this.fFixMaxHP * this.GetSkillValue01(SkillKey.eLeatherArmor));
		}
		if (this.CheckSkill(SkillKey.eFallenAlchemist))
		{
			this.AddBuff(BuffKey.eHate, (long)roomCount[2], false);
		}
		// Starts the attack timer at a random offset of up to 0.1 s, so units that enter together
		// do not act on the same frame.
		this.fAttackTimer = GC.GetRandom(0f, 0.1f);
		if (this.isMW)
		{
			// An isMW unit resumes from its saved HP, clamped to the new max.
			this.fCurrentHP = Mathf.Clamp(GC.current.fMWHP, 0f, this.fFixMaxHP);
		}
		// Scale is 1.4 for a big or giant non-isMW unit, 2 for an isMW unit, times 1.3 for a
		// select hero. A big select hero ends at 1.82.
		base.transform.localScale = (Vector2.one * ((!this.isMW && (bBig || this.bGiant))? 1.4f : 1f) * (this.isMW? 2f : 1f) * (this.bSelectHero? 1.3f : 1f));
		this.bNoMiss = (this.CheckSkill(SkillKey.eMindEye) || this.CheckSkill(SkillKey.eEliteHeavyGunner) || this.CheckSkill(SkillKey.eFallenJudicator) || this.CheckSkill(SkillKey.eFallenEliteJudicator));
		this.bTrueDmg = this.CheckSkill(SkillKey.eDimensionGirl);
		this.bImmortal = this.CheckSkill(SkillKey.eImmortalOne);
		// Adds the unit to the page's lists on every SetUnit call.
		pageDefence.obj.listAllUnit.Add(this);
		if (this.isHero)
		{
			pageDefence.obj.listAllHero.Add(this);
		}
		else
		{
			pageDefence.obj.listAllMonster.Add(this);
		}
		this.SetCollider(pageDefence.obj.isUnitTouchable);
	}

	/// <summary>
	/// Sets or overwrites the redirect for eFrom, and the last call wins. A later slow-to-hate
	/// redirect from eFallenEskimo replaces any slow redirect copied from the page table.
	/// </summary>
	public void AddReplaceBuff(BuffKey eFrom, BuffKey eTo)
	{
		if (!this.dictReplaceBuff.ContainsKey(eFrom))
		{
			this.dictReplaceBuff.Add(eFrom, eTo);
		}
		else
		{
			this.dictReplaceBuff[eFrom] = eTo;
		}
	}

	/// <summary>
	/// Attacker-side damage against target. It adds flat bonuses to skill damage plus attack,
	/// applies a long chain of multipliers, and adds the target-HP based amounts last, unscaled. It
	/// rolls random crits, sets bConsumeUndead and marks target as met, so first-met bonuses apply
	/// to the first call per target only. target is dereferenced throughout.
	/// </summary>
	public float CalcGiveDamage(SkillKey eSkill = SkillKey.eNone, Unit target = null)
	{
		// Start value: a skill damage of 10 and an attack of 40 give 50.
		float fDmg = BData.GetSkill(eSkill).fDamage + this.fFixAtk;
		if (target.isHero && this.isHero)
		{
			fDmg *= GC.fHeroToHeroDmg;
		}
		// Rage adds only against the other side. 6 rage with fRageBonus 2 adds 12.
		if (this.isHero != target.isHero)
		{
			fDmg += this.GetBuffStack(BuffKey.eRage) * this.fRageBonus;
		}
		if (this.CheckBuff(BuffKey.eBloodlust))
		{
			fDmg += this.GetBuffStack(BuffKey.eVamp);
		}
		if (eSkill.Equals(SkillKey.eShieldBash))
		{
			fDmg += this.GetBuffStack(BuffKey.eArmor) * this.GetSkillValue01(SkillKey.eShieldBash);
		}
		if (eSkill == SkillKey.eEngineer && target.CheckBuff(BuffKey.eArmor))
		{
			fDmg += target.GetBuffStack(BuffKey.eArmor);
		}
		if (this.fArmorToDmg > 0f && this.CheckBuff(BuffKey.eArmor))
		{
			fDmg += this.GetBuffStack(BuffKey.eArmor) * this.fArmorToDmg;
		}
		if (this.fCurrentLifeToDmg > 0f)
		{
			fDmg += this.fCurrentHP * this.fCurrentLifeToDmg;
		}
		// Scales with the target's debuff count. A value of 0.1 with 3 debuffs gives ×1.3.
		if (this.fDebuffBonusDmg > 0f)
		{
			int nTargetDebuffCount = 0;
			for (int i = 0; i < target.listUnitBuff.Count; i++)
			{
				if (BData.IsDebuff(target.listUnitBuff[i]))
				{
					nTargetDebuffCount++;
				}
			}
			fDmg *= 1f + this.fDebuffBonusDmg * (float)nTargetDebuffCount;
		}
		// Marks undead as used, so OnAttack can spend a stack.
		if (this.fUndeadBonusDmg > 0f && this.CheckBuff(BuffKey.eUndead))
		{
			fDmg *= 1f + this.fUndeadBonusDmg;
			this.bConsumeUndead = true;
		}
		if (this.fReboundBonusDmgPerStack > 0f && this.CheckBuff(BuffKey.eRebound))
		{
			fDmg *= 1f + this.GetBuffStack(BuffKey.eRebound) * this.fReboundBonusDmgPerStack;
		}
		if (this.CheckBuff(BuffKey.eImmortalRage))
		{
			fDmg *= 1f + this.GetBuffStack(BuffKey.eUndead) * 0.01f;
		}
		if (this.fTargetBlindBonusDmg > 0f && target.CheckBuff(BuffKey.eBlind))
		{
			fDmg *= 1f + this.fTargetBlindBonusDmg;
		}
		if (!this.isHero)
		{
			if (GC.fMonsterFullLifeBonusDmg > 0f && this.fCurrentHP >= this.fFixMaxHP)
			{
				fDmg *= 1f + GC.fMonsterFullLifeBonusDmg;
			}
			if (GC.fMonsterDeadlyBonusDmg > 0f && this.fCurrentHP <= 10f)
			{
				fDmg *= 1f + GC.fMonsterDeadlyBonusDmg;
			}
		}
		// eFocus multiplies by GC.fMonsterFocusBonusDmg for monsters and by 0.75 for heroes.
		if (this.CheckBuff(BuffKey.eFocus))
		{
			fDmg *= ((!this.isHero)? GC.fMonsterFocusBonusDmg : 0.75f);
		}
		if (this.CheckBuff(BuffKey.eBerserk))
		{
			fDmg *= 2f;
		}
		// eObey boosts hits on the same side by 1.5 and weakens hits on the other side to 0.7.
		if (this.CheckBuff(BuffKey.eObey))
		{
			fDmg *= ((this.isHero == target.isHero)? 1.5f : 0.7f);
		}
		if (this.CheckBuff(BuffKey.eBetray) && this.isHero == target.isHero)
		{
			fDmg *= 1f + this.GetBuffStack(BuffKey.eBetray) * 0.15f;
		}
		if (this.CheckBuff(BuffKey.eHate))
		{
			fDmg *= 1f + this.GetBuffStack(BuffKey.eHate) * 0.01f;
		}
		if (eSkill.Equals(SkillKey.eDeathknight) && this.CheckBuff(BuffKey.eUndead))
		{
			fDmg *= 1f + this.GetSkillValue01(SkillKey.eDeathknight) * this.GetBuffStack(BuffKey.eUndead);
		}
		// These fTarget*BonusDmg values start at 1 and count only above 1, so a skill that is not
		// owned leaves them neutral.
		if (this.fTargetDazeBonusDmg > 1f && target.CheckBuff(BuffKey.eDaze))
		{
			fDmg *= this.fTargetDazeBonusDmg;
		}
		if (this.fTargetFearBonusDmg > 1f && target.CheckBuff(BuffKey.eFear))
		{
			fDmg *= this.fTargetFearBonusDmg;
		}
		if (this.fTargetSlowBonusDmg > 1f && target.CheckBuff(BuffKey.eSlow))
		{
			fDmg *= this.fTargetSlowBonusDmg;
		}
		if (this.fTargetCharmBonusDmg > 1f && target.CheckBuff(BuffKey.eCharm))
		{
			fDmg *= this.fTargetCharmBonusDmg;
		}
		if (this.fTargetUndeadBonusDmg > 1f && target.CheckBuff(BuffKey.eUndead))
		{
			fDmg *= this.fTargetUndeadBonusDmg;
		}
		if (this.fTargetConfuseBonusDmg > 1f && target.CheckBuff(BuffKey.eConfuse))
		{
			fDmg *= this.fTargetConfuseBonusDmg;
		}
		if (this.fTargetCorruptBonusDmg > 1f && target.CheckBuff(BuffKey.eCorrupt))
		{
			fDmg *= this.fTargetCorruptBonusDmg;
		}
		// Per-stack bonuses multiply by 1 + stacks × rate. 10 corrupt stacks at 0.01 give ×1.1.
		if (this.fTargetCorruptBonusDmgPerStack > 0f && target.CheckBuff(BuffKey.eCorrupt))
		{
			fDmg *= 1f + target.GetBuffStack(BuffKey.eCorrupt) * this.fTargetCorruptBonusDmgPerStack;
		}
		if (this.fTargetImmuneBonusDmgPerStack > 0f && target.CheckBuff(BuffKey.eImmune))
		{
			fDmg *= 1f + target.GetBuffStack(BuffKey.eImmune) * this.fTargetImmuneBonusDmgPerStack;
		}
		if (this.fTargetSlowBonusDmgPerStack > 0f && target.CheckBuff(BuffKey.eSlow))
		{
			fDmg *= 1f + target.GetBuffStack(BuffKey.eSlow) * this.fTargetSlowBonusDmgPerStack;
		}
		if (this.fTargetVulnerableDmgPerStack > 0f && target.CheckBuff(BuffKey.eVulnerable))
		{
			fDmg *= 1f + target.GetBuffStack(BuffKey.eVulnerable) * this.fTargetVulnerableDmgPerStack;
		}
		if (this.fTargetCurseBonusDmgPerStack > 0f && target.CheckBuff(BuffKey.eCurse))
		{
			fDmg *= 1f + target.GetBuffStack(BuffKey.eCurse) * this.fTargetCurseBonusDmgPerStack;
		}
		// The target's reductions apply when the attacker carries the debuff. A target with
		// fDmgRdcFromBurn 0.7 hit by a burning attacker takes ×0.7.
		if (target.fDmgRdcFromFear < 1f && this.CheckBuff(BuffKey.eFear))
		{
			fDmg *= target.fDmgRdcFromFear;
		}
		if (target.fDmgRdcFromSlowOrDaze < 1f && (this.CheckBuff(BuffKey.eSlow) || this.CheckBuff(BuffKey.eDaze)))
		{
			fDmg *= target.fDmgRdcFromSlowOrDaze;
		}
		if (target.fDmgRdcFromBurn < 1f && this.CheckBuff(BuffKey.eBurn))
		{
			fDmg *= target.fDmgRdcFromBurn;
		}
		if (target.fDmgRdcFromSlow < 1f && this.CheckBuff(BuffKey.eSlow))
		{
			fDmg *= target.fDmgRdcFromSlow;
		}
		if (target.fDmgRdcFromCorrupt < 1f && this.CheckBuff(BuffKey.eCorrupt))
		{
			fDmg *= target.fDmgRdcFromCorrupt;
		}
		if (this.isMW && target.fDmgRdcFromMawang < 1f)
		{
			fDmg *= target.fDmgRdcFromMawang;
		}
		if (this.bDoubleDmgConfuseOrStun && (target.CheckBuff(BuffKey.eConfuse) || target.CheckBuff(BuffKey.eStun)))
		{
			fDmg *= 2f;
		}
		if (this.bDoubleDmgConfuse && target.CheckBuff(BuffKey.eConfuse))
		{
			fDmg *= 2f;
		}
		if (this.bDoubleDmgHalfLife && this.fCurrentHP < this.fFixMaxHP * 0.5f)
		{
			fDmg *= 2f;
		}
		if (GC.fObeyToObeyDmg > 1f && this.CheckBuff(BuffKey.eObey) && target.CheckBuff(BuffKey.eObey))
		{
			fDmg *= GC.fObeyToObeyDmg;
		}
		// Crit chance, from UnityEngine.Random, adds a flat bonus plus an amount per undead stack.
		if (this.fFallenSamuraiCritChance > 0f && UnityEngine.Random.Range(0f, 1f) < this.fFallenSamuraiCritChance)
		{
			fDmg *= 1f + this.fFallenSamuraiBonusDmg + this.GetBuffStack(BuffKey.eUndead) * this.fFallenSamuraiUndeadDmgPerStack;
		}
		// Double-damage chance equals the hate stack out of 100, so 30 hate gives a 30% chance.
		if (this.bDoubleDmgHateStack && this.CheckBuff(BuffKey.eHate) && UnityEngine.Random.Range(0, 100) < this.GetBuffStack(BuffKey.eHate))
		{
			fDmg *= 2f;
		}
		// First-met checks run before AddMetUnit below, so they are all true on the first hit and
		// false afterwards.
		if (this.fFirstMetBonusDmg > 1f && !this.IsMetUnit(target))
		{
			fDmg *= this.fFirstMetBonusDmg;
		}
		if (this.fFirstMetBonusDmgHasteStack > 0f && !this.IsMetUnit(target))
		{
			fDmg *= 1f + this.GetBuffStack(BuffKey.eHaste) * this.fFirstMetBonusDmgHasteStack;
		}
		if (GC.CheckGoddess(GoddessType.eGoddessHeroObeyAddDmg) && this.isHero && this.CheckBuff(BuffKey.eObey) && target != null && target.isMonster)
		{
			fDmg *= 1f + BData.GetGoddessData(GoddessType.eGoddessHeroObeyAddDmg).fValue01;
		}
		// Target-HP based amounts are added after every multiplier, so they are never scaled.
		if (this.fTargetCurrentLifeToDmgFirstMet > 0f && !this.IsMetUnit(target))
		{
			fDmg += target.fCurrentHP * this.fTargetCurrentLifeToDmgFirstMet;
		}
		if (this.fTargetCurrentLifeToDmg > 0f)
		{
			fDmg += target.fCurrentHP * this.fTargetCurrentLifeToDmg;
		}
		if (this.fSamuraiCritChance > 0f && UnityEngine.Random.Range(0f, 1f) < this.fSamuraiCritChance)
		{
			fDmg += target.fCurrentHP * this.fSamuraiLifeDmgRate;
		}
		// Recording the target here, after every check, is what limits first-met bonuses to one
		// call per target.
		if (!this.IsMetUnit(target))
		{
			this.AddMetUnit(target);
		}
		return fDmg;
	}

	/// <summary>
	/// Returns the input unchanged.
	/// </summary>
	public float CalcGiveHeal(float fHeal, SkillKey eSkill = SkillKey.eNone)
	{
		return fHeal;
	}

	/// <summary>
	/// Heal received by this unit. eSaint sets the amount to full max HP before multipliers, and
	/// the result is never below 1: 0.4 × fHealBonus 2 = 0.8 becomes 1.
	/// </summary>
	public float CalcTakeHeal(float fHeal, SkillKey eSkill = SkillKey.eNone)
	{
		if (eSkill == SkillKey.eSaint)
		{
			fHeal = this.fFixMaxHP;
		}
		if (this.isMW)
		{
			fHeal *= GC.fMWHealBonus;
		}
		fHeal *= this.fHealBonus;
		if (fHeal < 1f)
		{
			fHeal = 1f;
		}
		return fHeal;
	}

	/// <summary>
	/// Returns the incoming damage after this unit's defence, stacks and debuff multipliers. It
	/// changes neither HP nor stacks.
	/// </summary>
	public float CalcTakeDamage(float fDmg, SkillKey eSkill = SkillKey.eNone)
	{
		// Penetration is taken from the raw value. Damage 100, defence 30 and fDmgPen 0.1 give
		// max(1, 70) + 10 = 80; the defence step never drops the value below 1.
		float fPenDmg = fDmg* this.fDmgPen;
		fDmg = Mathf.Max(1f, fDmg - this.fFixDef);
		fDmg += fPenDmg;
		// Each eShock stack adds GC.fShockBonusDmg flat.
		fDmg += this.GetBuffStack(BuffKey.eShock) * GC.fShockBonusDmg;
		switch (eSkill)
		{
			case SkillKey.eSalamanderGirl:
				fDmg += this.GetBuffStack(BuffKey.eBurn);
				break;
			// eShank adds half of this unit's defence back on top of the defence step.
			case SkillKey.eShank:
				fDmg += this.fFixDef* 0.5f;
				break;
			case SkillKey.eBloodyFang:
				fDmg += this.GetBuffStack(BuffKey.eVamp);
				break;
			case SkillKey.eSahagin:
				if (this.CheckBuff(BuffKey.eSlow))
				{
					fDmg *= 2f;
				}
				break;
			case SkillKey.eExcute:
				if (this.fCurrentHP < this.fFixMaxHP* 0.5f)
				{
					fDmg *= 2f;
				}
				break;
		}
		// Hard skin is subtracted only when the damage is larger than its stack; otherwise the
		// damage is left as it is.
		if (fDmg > this.GetBuffStack(BuffKey.eHardSkin))
		{
			fDmg -= this.GetBuffStack(BuffKey.eHardSkin);
		}
		if (this.CheckBuff(BuffKey.eBerserk))
		{
			fDmg *= (this.isHero? 1.5f : GC.fMonsterBerserkTakeDmg);
		}
		if (this.CheckBuff(BuffKey.eFrostbite))
		{
			fDmg *= 1f + this.GetBuffStack(BuffKey.eSlow) * 0.01f;
		}
		if (this.fDmgIncPerBlind > 0f && this.CheckBuff(BuffKey.eBlind))
		{
			fDmg *= 1f + this.GetBuffStack(BuffKey.eBlind);
		}
		// Heroes take extra damage per debuff from the GC multipliers and half damage with eBlock.
		// Monsters use their own haste, vulnerable and block multipliers.
		if (this.isHero)
		{
			if (this.CheckBuff(BuffKey.eBurn))
			{
				fDmg *= GC.fHeroBurnTakeDmg;
			}
			if (this.CheckBuff(BuffKey.eFear))
			{
				fDmg *= GC.fHeroFearTakeDmg;
			}
			if (this.CheckBuff(BuffKey.eStun))
			{
				fDmg *= GC.fHeroStunTakeDmg;
			}
			if (this.CheckBuff(BuffKey.eVulnerable))
			{
				fDmg *= GC.fHeroVulnerableTakeDmg;
			}
			if (this.CheckBuff(BuffKey.eCharm))
			{
				fDmg *= GC.fHeroCharmTakeDmg;
			}
			if (this.CheckBuff(BuffKey.eObey))
			{
				fDmg *= GC.fHeroObeyTakeDmg;
			}
			if (this.CheckBuff(BuffKey.eBlock))
			{
				fDmg *= 0.5f;
			}
		}
		else
		{
			if (this.CheckBuff(BuffKey.eHaste))
			{
				fDmg *= GC.fMonsterHasteTakeDmg;
			}
			if (this.CheckBuff(BuffKey.eVulnerable))
			{
				fDmg *= GC.fMonsterVulnerableTakeDmg;
			}
			if (this.CheckBuff(BuffKey.eBlock))
			{
				fDmg *= GC.fMonsterBlockTakeDmg;
			}
		}
		// Applies the combined fTakeDmg built in SetUnit, after every buff-based multiplier.
		fDmg *= this.fTakeDmg;
		if (this.isHero && GC.CheckMWRebirth(MWRebirthKey.eLilithCharmAddDamage) && this.CheckBuff(BuffKey.eCharm))
		{
			fDmg *= 1f + this.GetBuffStack(BuffKey.eCharm) * GC.GetMWRebirthValue(MWRebirthKey.eLilithCharmAddDamage);
		}
		if (GC.CheckGoddess(GoddessType.eGoddessMonBerserkAddDmg) && this.isMonster && this.CheckBuff(BuffKey.eBerserk))
		{
			fDmg *= 1f + BData.GetGoddessData(GoddessType.eGoddessMonBerserkAddDmg).fValue01;
		}
		return fDmg;
	}

    /// <summary>
    /// Applies a hit, or a heal when _damage is negative, and returns the amount actually applied.
    /// bTrue skips shield, armor, rage block, burn against heals, absorb, elastic and seed. It
    /// handles revival and death and feeds the per-frame tallies. It does nothing with no area or
    /// at 0 HP.
    /// </summary>
    public virtual float SetDamage(float _damage, bool bTrue = false, bool bExecuted = false)
    {
        if (this.nowArea == null)
        {
            return this.fCurrentHP;
        }
        if (this.fCurrentHP <= 0f)
        {
            return this.fCurrentHP;
        }
        // Counted even when the hit is later blocked to 0.
        this.nDamagedCount++;
        this.nTotalBlockDmg = 0L;
        // Vulnerable and block stacks are spent on any positive hit, including true damage, before
        // the hit is reduced.
        if (_damage > 0f)
        {
            if (this.CheckBuff(BuffKey.eVulnerable))
            {
                this.ReduceBuff(BuffKey.eVulnerable, 1L);
            }
            if (this.CheckBuff(BuffKey.eBlock))
            {
                this.ReduceBuff(BuffKey.eBlock, 1L);
            }
        }
        if (!bTrue)
        {
            this.bImmune = false;
            this.nBlock = 0L;
            // A shield stack absorbs the whole hit, and every later block step then sees 0.
            if (_damage > 0f && this.CheckBuff(BuffKey.eShield))
            {
                _damage = 0f;
                this.bImmune = true;
                this.ReduceBuff(BuffKey.eShield, 1L);
            }
            // Armor soaks first. Damage 50 against 30 armor leaves 20 and removes the armor;
            // damage 30.7 truncates to 30, which is not above 30, so all 30.7 is absorbed and no
            // armor is left.
            if (_damage > 0f && this.CheckBuff(BuffKey.eArmor))
            {
                this.nBlock = this.GetBuffStack(BuffKey.eArmor);
                if ((long)_damage > this.nBlock)
                {
                    _damage -= this.nBlock;
                    this.RemoveBuffByType(BuffKey.eArmor);
                }
                else
                {
                    this.nBlock = (long)_damage;
                    this.ReduceBuff(BuffKey.eArmor, this.nBlock);
                    _damage = 0f;
                }
                this.nTotalBlockDmg += this.nBlock;
            }
            // isMW rage blocks part of a hit. With damage 100 and a rate of 0.5 the portion is 50.
            // Rage 20 removes all rage and leaves 80 damage; rage 80 spends 50 and leaves 50
            // damage.
            if (_damage > 0f && this.isMW && GC.fMWRageBeArmor > 0f && this.CheckBuff(BuffKey.eRage))
            {
                float fRageBlock = _damage * GC.fMWRageBeArmor;
                this.nBlock = this.GetBuffStack(BuffKey.eRage);
                if ((long)fRageBlock > this.nBlock)
                {
                    _damage -= this.nBlock;
                    this.RemoveBuffByType(BuffKey.eRage);
                }
                else
                {
                    this.nBlock = (long)fRageBlock;
                    this.ReduceBuff(BuffKey.eRage, this.nBlock);
                    _damage -= this.nBlock;
                }
                this.nTotalBlockDmg += this.nBlock;
            }
            // Negative values are heals. The no-heal goddess cancels them for non-heroes, and burn
            // stacks eat them.
            if (_damage < 0f)
            {
                if (GC.CheckGoddess(GoddessType.eGoddessNoHeal) && !this.isHero)
                {
                    this.nBlock = Mathf.RoundToInt(-_damage);
                    _damage = 0f;
                }
                else if (this.CheckBuff(BuffKey.eBurn))
                {
                    this.nBlock = this.GetBuffStack(BuffKey.eBurn);
                    // A heal of 50 against burn 20 removes the burn and heals 30. Against burn 80,
                    // it spends 50 burn and heals nothing.
                    if (-Mathf.FloorToInt(_damage) > this.nBlock)
                    {
                        _damage += this.nBlock;
                        this.RemoveBuffByType(BuffKey.eBurn);
                    }
                    else
                    {
                        this.nBlock = -Mathf.FloorToInt(_damage);
                        this.ReduceBuff(BuffKey.eBurn, this.nBlock);
                        _damage = 0f;
                    }
                    // With eBurnDealDmg, a hero also takes the burn-eaten amount as damage. In the
                    // burn 80 case, that is a hit of 50.
                    if (this.isHero && GC.CheckRelic(RelicKey.eBurnDealDmg))
                    {
                        _damage += (float)this.nBlock;
                    }
                }
            }
        }
        if (_damage != 0f)
        {
            if (_damage > 0f)
            {
                if (!bTrue)
                {
                    this.nBlock = 0L;
                    // Absorb caps a hit at max HP × fAbsorbHPLimit. Max 1000, limit 0.1 and damage
                    // 250 give 100 damage, 150 blocked and one absorb stack spent.
                    if (this.CheckBuff(BuffKey.eAbsorb) && (double)_damage > (double)this.fFixMaxHP * (double)this.fAbsorbHPLimit)
                    {
                        this.nBlock += Mathf.RoundToInt(_damage - this.fFixMaxHP * this.fAbsorbHPLimit);
                        _damage = this.fFixMaxHP * this.fAbsorbHPLimit;
                        this.ReduceBuff(BuffKey.eAbsorb, 1L);
                        if (GC.nAbsorbAddFocus > 0)
                        {
                            this.AddBuff(BuffKey.eFocus, (long)GC.nAbsorbAddFocus, false);
                        }
                        if ((double)this.fAbsorbGenerateArmor > 0.0)
                        {
                            this.AddBuff(BuffKey.eArmor, (long)((double)this.fFixMaxHP * (double)this.fAbsorbGenerateArmor), false);
                        }
                    }
                    // Elastic removes up to 10% of max HP. With max 1000, damage 60 becomes 0 and
                    // damage 250 becomes 150, spending one stack either way.
                    if (this.CheckBuff(BuffKey.eElastic))
                    {
                        this.nBlock += (long)Mathf.RoundToInt(Mathf.Min(this.fFixMaxHP * 0.1f, _damage));
                        _damage = Mathf.Max(0f, _damage - this.fFixMaxHP * 0.1f);
                        this.ReduceBuff(BuffKey.eElastic, 1L);
                    }
                    this.nTotalBlockDmg += this.nBlock;
                    // An isMW unit with enough eSeed stacks cancels the hit and spends
                    // GC.nSeedBeShield of them.
                    if (this.isMW && GC.nSeedBeShield > 0 && this.GetBuffStack(BuffKey.eSeed) >= (long)GC.nSeedBeShield)
                    {
                        _damage = 0f;
                        this.ReduceBuff(BuffKey.eSeed, (long)GC.nSeedBeShield);
                    }
                }
                // Regen and thorns gains use the damage left after blocking, and they also apply
                // to true damage.
                if (this.fTakeDmgToRegen > 0f)
                {
                    this.AddBuff(BuffKey.eRegen, (long)(_damage* this.fTakeDmgToRegen), false);
                }
                if (this.fTakeDmgToThorns > 0f)
                {
                    this.AddBuff(BuffKey.eThorns, (long)(_damage* this.fTakeDmgToThorns), false);
                }
            }
            // Goes through the clamping setter, so HP never drops below 0, and a heal never rises
            // above max.
            this.fCurrentHP -= _damage;
            if (_damage > GC.fHighestDmg)
            {
                GC.fHighestDmg = _damage;
            }
        }
        // A shield-absorbed hit adds only the immune flag. Any other hit adds its damage and
        // blocks to the frame's tallies.
        if (this.bImmune)
        {
            this.bImmuneDamage = true;
        }
        else
        {
            this.fDamageTaken += _damage;
            this.nBlockedDamage += this.nTotalBlockDmg;
        }
        // Revivals are tried in order: the eFallenAlchemist-free phoenix skill once, then one
        // undead stack, then the isMW phoenix relic, and finally immortality, before death.
        if (this.fCurrentHP <= 0f)
        {
            // ePheonixGirl revives at full HP and is removed from the skill list, so it works once
            // per SetUnit.
            if (this.CheckSkill(SkillKey.ePheonixGirl))
            {
                pageDefence.obj.OnSkillAttack(this, SkillKey.ePheonixGirl);
                this.listUnitSkill.Remove(SkillKey.ePheonixGirl);
                this.fCurrentHP = this.fFixMaxHP;
                if (GC.option.bShowEffect)
                {
                    ParticleMgr.Play("Pheonix", base.transform.position);
                }
            }
            else if (this.CheckBuff(BuffKey.eUndead))
            {
                // Each undead revive spends one stack and sets HP to 1, or to max HP × rebirth
                // value for an isMW unit with eRebeccaUndead.
                if (this.isMW && GC.CheckMWRebirth(MWRebirthKey.eRebeccaUndead))
                {
                    this.fCurrentHP = this.fFixMaxHP * GC.GetMWRebirthValue(MWRebirthKey.eRebeccaUndead);
                }
                else
                {
                    this.fCurrentHP = 1f;
                }
                if (GC.CheckRelic(RelicKey.eUndeadAddShield))
                {
                    this.AddBuff(BuffKey.eShield, (long)GC.GetRelicValue01ToInt(RelicKey.eUndeadAddShield), false);
                }
                if (GC.CheckRelic(RelicKey.eUndeadIncAtk))
                {
                    this.AddBuff(BuffKey.eRage, (long)GC.GetRelicValue01ToInt(RelicKey.eUndeadIncAtk), false);
                }
                if (this.CheckSkill(SkillKey.eFallenEliteKnight))
                {
                    this.AddBuff(BuffKey.eArmor, (long)(this.fFixMaxHP * this.GetSkillValue01(SkillKey.eFallenEliteKnight)), false);
                }
                if (this.CheckSkill(SkillKey.eFallenEliteRoyalGuard))
                {
                    this.AddBuff(BuffKey.eHate, this.GetSkillValue01(SkillKey.eFallenEliteRoyalGuard));
                }
                this.ReduceBuff(BuffKey.eUndead, 1L);
                if (GC.isBookRead(BookKey.eImmortal) && !this.isHero)
                {
                    this.AddBuff(BookKey.eImmortal);
                }
            }
            else if (this.isMW && GC.CheckRelic(RelicKey.ePhoenixFeather))
            {
                // The relic revives, adds 50 shield and is switched off through GC.InActiveRelic,
                // so it works once.
                this.fCurrentHP = this.fFixMaxHP * GC.GetRelicValue01(RelicKey.ePhoenixFeather);
                this.AddBuff(BuffKey.eShield, 50L, false);
                GC.InActiveRelic(RelicKey.ePhoenixFeather);
                if (GC.option.bShowEffect)
                {
                    ParticleMgr.Play("Pheonix", base.transform.position);
                }
                pageDefence.obj.AlertBox.InitAlert(string.Concat(new string[]
                {
                    "<color='orange'>",
                    BData.GetRelic(RelicKey.ePhoenixFeather).strName,
                    "</color>"
                }), GC.GetRelicDesc(RelicKey.ePhoenixFeather), false);
            }
            else if (!this.bImmortal)
            {
                this.SetState(Unit.State.eDead, null);
            }
            else
            {
                this.fCurrentHP = 1f;
            }
        }
        else if (_damage > 0f)
        {
            // A surviving hit spends a shock stack, unless eRecharge stacks remain to be spent
            // instead.
            if (this.CheckBuff(BuffKey.eShock) && this.CheckBuff(BuffKey.eRecharge))
            {
                this.ReduceBuff(BuffKey.eRecharge, 1L);
            }
            else
            {
                this.ReduceBuff(BuffKey.eShock, 1L);
            }
            // Blocked damage on this hit turns into the same amount of rage when eRebound is
            // present.
            if (this.nTotalBlockDmg > 0L && this.CheckBuff(BuffKey.eRebound))
            {
                this.AddBuff(BuffKey.eRage, this.nTotalBlockDmg, false);
                this.ReduceBuff(BuffKey.eRebound, 1L);
            }
            if (GC.bStiffOnShock && this.isMoving && this.CheckBuff(BuffKey.eShock))
            {
                this.SetStiffTime(0.5f);
            }
            this.SetCharShake(true);
        }
        return _damage;
    }

	/// <summary>
	/// Walks the current segment. fMoveTimer reaches 1 after distance / (120 × fMoveSpeed) seconds,
	/// so 240 units at speed 1 take 2 s, or about 3.3 s when slowed to 0.6.
	/// </summary>
	private void UpdateMoving()
	{
		this.fBuffTicker += Time.deltaTime;
		// Regen and poison fire once per second of walking. The excess carries over into the next
		// second.
		if (this.fBuffTicker > 1f)
		{
			this.fBuffTicker -= 1f;
			this.CheckPreActionBuff();
		}
		if (this.fStiffTime > 0f)
		{
			return;
		}
		this.fMoveTimer += Time.deltaTime*this.fMoveSpdFactor* this.fMoveSpeed;
		base.transform.position = Vector3.Lerp(this.vStartWayPos, this.vNextWayPos, this.fMoveTimer);
		if (this.fMoveTimer >= 1f)
		{
			this.MoveEnd();
		}
	}

	/// <summary>
	/// Snaps to the lerp point for the current fMoveTimer without advancing it, and finishes the
	/// segment if it is already complete.
	/// </summary>
	public void ChangePosition()
	{
		base.transform.position = Vector3.Lerp(this.vStartWayPos, this.vNextWayPos, this.fMoveTimer);
		if (this.fMoveTimer >= 1f)
		{
			this.MoveEnd();
		}
	}

	public void MoveInterval()
	{
	}

	/// <summary>
	/// Runs when a segment completes. It moves to the next waypoint or, past the last one, switches
	/// to eFindPath so the next area is chosen.
	/// </summary>
	public void MoveEnd()
	{
		this.fMoveTimer = 0f;
		this.nMovePointIdx++;
		this.vStartWayPos = this.vNextWayPos;
		if (this.nMovePointIdx >= this.listMovePoint.Count)
		{
			this.SetState(Unit.State.eFindPath, null);
			return;
		}
		this.vNextWayPos = this.listMovePoint[this.nMovePointIdx];
		// The sprite flips only when horizontal travel exceeds 1 unit, so near-vertical segments
		// keep the current facing.
		if (this.vStartWayPos.x - this.vNextWayPos.x > 1f)
		{
			this.srChildSprite.flipX = false;
		}
		else if (this.vStartWayPos.x - this.vNextWayPos.x < -1f)
		{
			this.srChildSprite.flipX = true;
		}
		// Recomputed per segment, so every segment takes the same time per unit of distance.
		this.fMoveSpdFactor = 120f / Vector3.Distance(this.vStartWayPos, this.vNextWayPos);
		// A hero entering a real room pauses, and the room's OnUnitRoomEnter takes over. An empty
		// room key just clears the entering flag.
		if (this.isHero && this.eMoving.Equals(Unit.MovingState.eEnterRoom))
		{
			if (!this.nowArea.scRoom.eRoom.Equals(RoomKey.eNone))
			{
				this.eMoving = Unit.MovingState.ePause;
				this.nowArea.scRoom.OnUnitRoomEnter(this);
				return;
			}
			this.eMoving = Unit.MovingState.eNone;
		}
	}

	/// <summary>
	/// Runs the fight loop: it counts battle time for heroes, performs as many actions as the
	/// attack timer allows, and leaves once the time limit is reached.
	/// </summary>
	private void UpdateBattle()
	{
		if (this.nowArea == null)
		{
			return;
		}
		// This method advances fBattleTime only for heroes outside eDarkRoad rooms.
		if (this.isHero && !this.nowArea.scRoom.eRoom.Equals(RoomKey.eDarkRoad))
		{
			this.fBattleTime += Time.deltaTime;
		}
		if (this.fBattleTime < this.fBattleTimer)
		{
			this.fAttackTimer += Time.deltaTime;
			// Loops rather than acts once, so a long frame can hold several actions. A 0.5 s cycle
			// with 1.2 s accumulated gives two actions and keeps 0.2.
			while (this.fAttackTimer >= this.fAttackCycle)
			{
				this.fAttackTimer -= this.fAttackCycle;
				SkillKey skillKey = SkillKey.eAttack;
				if (!this.CheckBuff(BuffKey.eFear))
				{
					// Tries active skills in list order. The first one off cooldown that passes
					// its fActiveSkillChance roll replaces the basic attack. Fear forces a basic
					// attack.
					for (int i = 0; i < this.listActiveSkill.Count; i++)
					{
						if (!this.CheckCooldown(this.listActiveSkill[i]))
						{
							if (GC.GetRandom(0f, 1f) <= this.fActiveSkillChance)
							{
								skillKey = this.listActiveSkill[i];
								break;
							}
						}
					}
				}
				else
				{
					pageDefence.obj.ShowUnitStateText(Unit.strFear, base.transform.position);
				}
				// Regen and poison fire before each action, and poison may kill the unit, which
				// ends the loop.
				this.CheckPreActionBuff();
				if (this.isDead)
				{
					return;
				}
				pageDefence.obj.OnUnitAction(this, skillKey);
				// A basic attack sets no cooldown.
				if (skillKey != SkillKey.eAttack)
				{
					this.SetSkillCooldown(skillKey);
				}
			}
			return;
		}
		pageDefence.obj.OnUnitBattleLeave(this, this.nowArea.uAreaUID);
	}

	/// <summary>
	/// True means the skill is still on cooldown. A skill never used counts as ready.
	/// </summary>
	public bool CheckCooldown(SkillKey eSkill)
	{
		return this.dictSkillCooldown.ContainsKey(eSkill) && this.dictSkillCooldown[eSkill] > 0;
	}

	/// <summary>
	/// Registers the skill in both cooldown collections the first time, then sets its cooldown to
	/// the skill's nCooldown actions.
	/// </summary>
	public void SetSkillCooldown(SkillKey eSkill)
	{
		if (!this.dictSkillCooldown.ContainsKey(eSkill))
		{
			this.dictSkillCooldown.Add(eSkill, 0);
			this.listSkillCooldown.Add(eSkill);
		}
		this.dictSkillCooldown[eSkill] = BData.GetSkill(eSkill).nCooldown;
	}

	/// <summary>
	/// Stops any running lunge first, so a new trigger restarts the motion and false simply cancels
	/// it. Dead units never start one.
	/// </summary>
	public void SetAttackMotion(bool bEnable)
	{
		if (this.crAttackMotion != null)
		{
			base.StopCoroutine(this.crAttackMotion);
		}
		if (bEnable && this.eState != Unit.State.eDead)
		{
			this.animator.SetTrigger(Unit.strTriggerAtk);
			this.crAttackMotion = base.StartCoroutine(this.ShowAttackMotion());
		}
	}

	/// <summary>
	/// Moves the unit sideways by an eased offset from vMyObjDefalutPos: heroes to the left, others
	/// to the right, 30 units outside rooms and 12 inside. The pace is 2.4 × (0.75 + 0.25 ×
	/// fAspBonus) per second, so fAspBonus 1 ends in about 0.42 s. It then snaps back.
	/// </summary>
	private IEnumerator ShowAttackMotion()
	{
		float fAttackMotionTime = 0f;
		float tempX = 0f;
		float fMoveX = ((this.nowArea.scRoom.eRoom == RoomKey.eNone)? 30f : 12f);
		Vector3 v3Pos = Vector3.one;
		while (fAttackMotionTime < 1f)
		{
			fAttackMotionTime += Time.deltaTime*(0.75f+this.fAspBonus*0.25f)*2.4f;
			tempX = this.vMyObjDefalutPos.x + ((this.isHero? (-fMoveX) : fMoveX) * Easing.Exponential.Out(fAttackMotionTime));
			v3Pos.x = tempX;
			v3Pos.y = this.vMyObjDefalutPos.y;
			base.transform.position = v3Pos;
			yield return null;
		}
		base.transform.position = this.vMyObjDefalutPos;
		yield break;
	}

	/// <summary>
	/// Builds a fresh path from the current position inside the same area and resumes walking.
	/// </summary>
	public void BattleLeave()
	{
		this.vStartWayPos = base.transform.position;
		this.listMovePoint = this.nowArea.GetMovePoint(this.vStartWayPos);
		this.eMoving = Unit.MovingState.eNone;
		this.SetState(Unit.State.eMoving, null);
	}

	/// <summary>
	/// Heroes play an arcing fall with a fade and then go to OnHeroDestroy. Other units fade in
	/// place and are deactivated, and an isMW unit ends the game.
	/// </summary>
	private void UpdateDead()
	{
		if (this.isHero)
		{
			// Progress grows at 2 − t per second, slowing as it goes, and reaches 0.95 after about
			// 0.65 s.
			this.fDieActionTime = Mathf.Clamp(this.fDieActionTime + Time.deltaTime * (2f - this.fDieActionTime * 1f), 0f, 1f);
			if (this.fDieMoveX != 0f)
			{
				// Height follows a sine arc that peaks at t = 0.5 at fDieMoveY, while the
				// horizontal drift grows linearly to fDieMoveX.
				this.vDieDiffPos.y = this.fDieMoveY * Mathf.Sin(this.fDieActionTime * 3.1415927f);
			}
			this.vDieDiffPos.x = this.fDieMoveX * this.fDieActionTime * 1f;
			this.vRealPos = this.vDieDefPos + this.vDieDiffPos;
			base.transform.position = this.vRealPos;
			// The fade starts at 0.75. Alpha is 0.8 at t = 0.8 and 0.2 at t = 0.95, the point
			// where the hero is handed off.
			if (this.fDieActionTime > 0.75f)
			{
				this.clDead.a = 1f - (this.fDieActionTime - 0.75f) * 4f;
				this.srChildSprite.color = this.clDead;
			}
			if (!this.isDeadFx)
			{
				this.isDeadFx = true;
				if (!GC.option.bGentleman)
				{
					// The bGentleman option selects which set of death sounds is drawn from.
					switch (GC.GetRandom(0, 4))
					{
						case 0:
							UIMgr.PlaySoundOneShot(Unit.strDeadGentle01);
							break;
						case 1:
							UIMgr.PlaySoundOneShot(Unit.strDeadGentle02);
							break;
						case 2:
							UIMgr.PlaySoundOneShot(Unit.strDeadGentle03);
							break;
						case 3:
							UIMgr.PlaySoundOneShot(Unit.strDeadGentle04);
							break;
						default:
							UIMgr.PlaySoundOneShot(Unit.strDeadGentle01);
							break;
					}
				}
				else
				{
					switch (GC.GetRandom(0, 3))
					{
						case 0:
							UIMgr.PlaySoundOneShot(Unit.strDeadNormal01);
							break;
						case 1:
							UIMgr.PlaySoundOneShot(Unit.strDeadNormal02);
							break;
						case 2:
							UIMgr.PlaySoundOneShot(Unit.strDeadNormal03);
							break;
						default:
							UIMgr.PlaySoundOneShot(Unit.strDeadNormal01);
							break;
					}
				}
			}
			if (this.fDieActionTime > 0.95f)
			{
				pageDefence.obj.OnHeroDestroy(this);
				return;
			}
		}
		else
		{
			// Non-heroes lose 0.8 alpha per second, so they vanish 1.25 s after starting from full
			// opacity.
			Color color = this.srChildSprite.color;
			color.a -= Time.deltaTime * 0.8f;
			this.srChildSprite.color = color;
			if (color.a <= 0f)
			{
				base.gameObject.SetActive(false);
				if (this.isMW)
				{
					pageDefence.obj.GameOver();
				}
			}
		}
	}

	/// <summary>
	/// Stops any shake in progress and resets colour and offset. With effects turned off, nothing
	/// is reset or started.
	/// </summary>
	public void SetCharShake(bool bEnable)
	{
		if (this.crShake != null)
		{
			base.StopCoroutine(this.crShake);
		}
		if (!GC.option.bShowEffect)
		{
			return;
		}
		this.srChildSprite.color = Color.white;
		this.trChildSprite.localPosition = Vector3.zero;
		if (!bEnable)
		{
			return;
		}
		this.crShake = base.StartCoroutine(this.StartCharShake());
	}

	/// <summary>
	/// Red flash fading back to white (green and blue = t²) with a horizontal wobble of five
	/// oscillations that shrinks from 10 units to 0, over 0.4 s.
	/// </summary>
	private IEnumerator StartCharShake()
	{
		float fTime = 0f;
		Color crTemp = Color.red;
		Vector3 v3Pos = Vector3.zero;
		while (fTime < 1f)
		{
			fTime = Mathf.Min(fTime + Time.deltaTime * 2.5f, 1f);
			crTemp.g = (crTemp.b = fTime*fTime);
			v3Pos.x = Mathf.Sin(fTime*10f*3.1415927f)*(1f-fTime)*10f;
			this.trChildSprite.localPosition = v3Pos;
			this.srChildSprite.color = crTemp;
			yield return null;
		}
		this.srChildSprite.color = Color.white;
		this.trChildSprite.localPosition = Vector3.zero;
		yield break;
	}

	/// <summary>
	/// Ignores the request while the unit is dead with no HP; a unit with HP above 0 may leave
	/// eDead. It runs OnStateChanged only when the state actually changes.
	/// </summary>
	public void SetState(Unit.State _eState, Transform trStartPos = null)
	{
		if (this.eState == Unit.State.eDead && this.fCurrentHP <= 0f)
		{
			return;
		}
		if (this.eState != _eState)
		{
			this.OnStateChanged(_eState, trStartPos);
		}
	}

	/// <summary>
	/// Records which duration buffs are active as the action starts, for OnUnitEndAction.
	/// </summary>
	public void OnStartAction()
	{
		this.bHasteUsed = this.CheckBuff(BuffKey.eHaste);
		this.bSlowUsed = this.CheckBuff(BuffKey.eSlow);
		this.bConfuseUsed = this.CheckBuff(BuffKey.eConfuse);
		this.bStunUsed = this.CheckBuff(BuffKey.eStun);
		this.bFocusUsed = this.CheckBuff(BuffKey.eFocus);
		this.bWeakUsed = this.CheckBuff(BuffKey.eWeak);
		this.bFeebleUsed = this.CheckBuff(BuffKey.eFeeble);
		this.bFearUsed = this.CheckBuff(BuffKey.eFear);
		this.bEntangleUsed = this.CheckBuff(BuffKey.eEntangle);
		this.bCharmUsed = this.CheckBuff(BuffKey.eCharm);
		this.bTauntUsed = this.CheckBuff(BuffKey.eTaunt);
		this.bBlindUsed = this.CheckBuff(BuffKey.eBlind);
	}

	/// <summary>
	/// Spends one stack of each buff recorded at the start of the action, with any reduce-more on
	/// top, then counts every skill cooldown down by one action.
	/// </summary>
	public void OnUnitEndAction()
	{
		if (this.bHasteUsed)
		{
			this.ReduceBuff(BuffKey.eHaste, 1L);
		}
		if (this.bSlowUsed)
		{
			this.ReduceBuff(BuffKey.eSlow, 1L);
		}
		if (this.bConfuseUsed)
		{
			this.ReduceBuff(BuffKey.eConfuse, 1L);
		}
		if (this.bStunUsed)
		{
			this.ReduceBuff(BuffKey.eStun, 1L);
		}
		if (this.bFocusUsed)
		{
			this.ReduceBuff(BuffKey.eFocus, 1L);
		}
		if (this.bWeakUsed)
		{
			this.ReduceBuff(BuffKey.eWeak, 1L);
		}
		if (this.bFeebleUsed)
		{
			this.ReduceBuff(BuffKey.eFeeble, 1L);
		}
		if (this.bFearUsed)
		{
			this.ReduceBuff(BuffKey.eFear, 1L);
		}
		if (this.bEntangleUsed)
		{
			this.ReduceBuff(BuffKey.eEntangle, 1L);
		}
		if (this.bCharmUsed)
		{
			this.ReduceBuff(BuffKey.eCharm, 1L);
		}
		if (this.bTauntUsed)
		{
			this.ReduceBuff(BuffKey.eTaunt, 1L);
		}
		if (this.bBlindUsed)
		{
			this.ReduceBuff(BuffKey.eBlind, 1L);
		}
		for (int i = 0; i < this.listSkillCooldown.Count; i++)
		{
			if (this.dictSkillCooldown[this.listSkillCooldown[i]] > 0)
			{
				this.dictSkillCooldown[this.listSkillCooldown[i]]--;
			}
		}
	}

	/// <summary>
	/// Stores the new state and runs its setup. eStart and eFindPath chain into eMoving through
	/// SetState. Nothing but the stored state changes if the page is gone.
	/// </summary>
	public virtual void OnStateChanged(Unit.State _eState, Transform trStartPos = null)
	{
		this.eState = _eState;
		if(pageDefence.obj == null)
		{
			return;
		}
		switch (this.eState)
		{
			// Starts from the current transform toward the waypoint mapped from trStartPos, which
			// must be a key of dictStartPos. The area is cleared after the move begins.
			case Unit.State.eStart:
				this.fMoveTimer = 0f;
				this.eMoving = Unit.MovingState.eNone;
				this.listMovePoint.Clear();
				this.vMyObjDefalutPos = (this.vStartWayPos = base.transform.position);
				this.vNextWayPos = Vector2.zero;
				this.listMovePoint.Add(pageDefence.obj.dictStartPos[trStartPos]);
				this.SetState(Unit.State.eMoving, null);
				this.srChildSprite.flipX = false;
				this.nowArea = null;
				break;
			case Unit.State.eNone:
				this.srChildSprite.sortingOrder = this.nDefalutSortOrder;
				break;
			// Asks the page for the next area, using 0 when there is none. When the area has a
			// room, the hero is flagged as entering it, and fight rooms get their nearest entrance
			// as the first waypoint.
			case Unit.State.eFindPath:
				this.eMoving = Unit.MovingState.eNone;
				this.vStartWayPos = this.vNextWayPos;
				this.nowArea = pageDefence.obj.GetNextArea((this.nowArea == null)? 0L : this.nowArea.uAreaUID, this.vStartWayPos);
				if (this.nowArea != null)
				{
					this.listMovePoint = this.nowArea.GetMovePoint(this.vStartWayPos);
					if (this.nowArea.scRoom != null)
					{
						this.eMoving = Unit.MovingState.eEnterRoom;
						if (this.nowArea.scRoom.eType.Equals(RoomType.eFight))
						{
							this.listMovePoint.Insert(0, this.nowArea.GetNearRoomInoutPos(this.vStartWayPos));
						}
					}
				}
				this.SetState(Unit.State.eMoving, null);
				break;
			// Stops the walk animation, faces heroes one way and others the other, and draws a new
			// 15 to 30 s battle limit.
			case Unit.State.eBattle:
				this.animator.SetBool(Unit.strBoolMoving, false);
				this.srChildSprite.flipX = (this.isHero? false : true);
				this.fBattleTime = 0f;
				this.fBattleTimer = GC.GetRandom(15f, 30f);
				break;
			// Resumes from waypoint 0 unless paused, and restarts the segment timer either way.
			case Unit.State.eMoving:
				this.SetAttackMotion(false);
				this.animator.SetBool(Unit.strBoolMoving, true);
				if (!this.eMoving.Equals(Unit.MovingState.ePause))
				{
					this.nMovePointIdx = 0;
					this.vNextWayPos = this.listMovePoint[this.nMovePointIdx];
				}
				this.fMoveTimer = 0f;
				this.fMoveSpdFactor = 120f / Vector3.Distance(this.vStartWayPos, this.vNextWayPos);
				this.vRealPos = this.vStartWayPos;
				break;
			// Resets the animator, the lunge and the shake. Heroes also get their fall arc:
			// fDieMoveX of 120 to 180, and fDieMoveY = 140 − X/4, so X 160 gives 100.
			case Unit.State.eDead:
				this.animator.speed = 1f;
				this.SetAttackMotion(false);
				this.SetCharShake(false);
				if (this.isHero)
				{
					this.vDieDefPos = base.transform.position;
					this.fDieMoveX = GC.GetRandom(120f, 180f);
					this.fDieMoveY = 140f - this.fDieMoveX * 0.25f;
					this.HpBarGreen.gameObject.SetActive(false);
					this.HpBarRed.gameObject.SetActive(false);
					this.animator.SetTrigger("trigger_die");
				}
				pageDefence.obj.OnUnitDead(this);
				break;
		}
	}

	/// <summary>
	/// Kills outright, skipping shields, armor and the undead and phoenix revives. Only immortality
	/// keeps the unit at 1 HP.
	/// </summary>
	public void SetExecuted()
	{
		if (this.isDead)
		{
			return;
		}
		if (!this.bImmortal)
		{
			this.fCurrentHP = 0f;
			this.fCurrentHpRate = 0f;
			this.SetState(Unit.State.eDead, null);
			return;
		}
		this.fCurrentHP = 1f;
	}

	/// <summary>
	/// Adds a book's buff list through the table overload.
	/// </summary>
	public void AddBuff(BookKey eBook)
	{
		this.dictBookAddBuff.Clear();
		BookData book = BData.GetBook(eBook);
		for (int i = 0; i < book.arrBuffKey.Length; i++)
		{
			this.dictBookAddBuff.Add(book.arrBuffKey[i], (long)book.arrBuffVal[i]);
		}
		this.AddBuff(this.dictBookAddBuff);
	}

	public void AddBuff(PowerKey ePower)
	{
		this.dictPowerAddBuff.Clear();
		PowerData power = BData.GetPower(ePower);
		for (int i = 0; i < power.arrBuffKey.Length; i++)
		{
			this.dictPowerAddBuff.Add(power.arrBuffKey[i], (long)power.arrBuffValue[i]);
		}
		this.AddBuff(this.dictPowerAddBuff);
	}

	/// <summary>
	/// Adds a skill's buffs, each with its base value plus ceil(atkFac × caster attack) when the
	/// factor is positive: 5 + ceil(0.3 × 17) = 11. It then strips the skill's listed buff types.
	/// </summary>
	public void AddBuff(SkillKey eSkill, Unit caster)
	{
		this.dictSkillAddBuff.Clear();
		SkillData skill = BData.GetSkill(eSkill);
		for (int i = 0; i < skill.arrBuffKey.Length; i++)
		{
			this.dictSkillAddBuff.Add(skill.arrBuffKey[i], (long)(skill.arrBuffValue[i] + ((skill.arrBuffAtkFac[i] > 0f)? Mathf.CeilToInt(skill.arrBuffAtkFac[i] * caster.fFixAtk) : 0)));
		}
		this.AddBuff(this.dictSkillAddBuff);
		for (int j = 0; j < skill.listRemoveBuff.Count; j++)
		{
			this.RemoveBuffByType(skill.listRemoveBuff[j]);
		}
	}

	public void AddBuff(Room room)
	{
		this.dictRoomAddBuff.Clear();
		for (int i = 0; i < room.arrBuffKey.Length; i++)
		{
			this.dictRoomAddBuff.Add(room.arrBuffKey[i], (long)room.arrBuffValue[i]);
		}
		this.AddBuff(this.dictRoomAddBuff);
	}

	/// <summary>
	/// Adds each pair in order. eDispel removes every debuff and eRemove every buff; either one
	/// stops the loop, so earlier keys stay applied and later keys are skipped.
	/// </summary>
	public void AddBuff(Dictionary<BuffKey, long> dict)
	{
		if (dict.Count < 1)
		{
			return;
		}
		this.listBuffKeys.Clear();
		this.listBuffValues.Clear();
		this.listBuffKeys.AddRange(dict.Keys);
		this.listBuffValues.AddRange(dict.Values);
		for (int i = 0; i < this.listBuffKeys.Count; i++)
		{
			if (this.listBuffKeys[i].Equals(BuffKey.eDispel))
			{
				this.RemoveDebuffAll();
				return;
			}
			if (this.listBuffKeys[i].Equals(BuffKey.eRemove))
			{
				this.RemoveBuffAll();
				return;
			}
			this.AddBuff(this.listBuffKeys[i], this.listBuffValues[i], false);
		}
	}

	/// <summary>
	/// Float amounts are truncated toward zero, so 99.9 adds 99.
	/// </summary>
	public void AddBuff(BuffKey eType, float fValue)
	{
		this.AddBuff(eType, (long)fValue, false);
	}
    /// <summary>
    /// Adds nValue stacks, after immunity, redirects, diminishing returns, bonus multipliers and
    /// side effects. Zero does nothing. bForce stops the rage and vamp side effects from feeding
    /// each other. It sets bBuffChanged when a stack is stored.
    /// </summary>
    public void AddBuff(BuffKey eType, long nValue, bool bForce = false)
    {
        if (nValue == 0L)
        {
            return;
        }
        // An eImmune stack blocks one debuff add, including negative amounts of a debuff key, and
        // an eCurse stack blocks one buff add. Each spends one of its own stacks.
        if (BData.IsDebuff(eType) && this.CheckBuff(BuffKey.eImmune))
        {
            this.ReduceBuff(BuffKey.eImmune, 1L);
            this.bImmuneBuff = true;
            return;
        }
        if (BData.IsBuff(eType) && this.CheckBuff(BuffKey.eCurse))
        {
            this.ReduceBuff(BuffKey.eCurse, 1L);
            this.bImmuneBuff = true;
            return;
        }
        if (this.listBuffReplaceOrigin.Count == 0)
        {
            this.listBuffReplaceOrigin.Add(eType);
        }
        this.bBuffReplaced = false;
        // Redirects recurse. With eAlchemist and eRegenSteel, adding poison 5 goes to regen 5 and
        // then to armor 10. Only the armor is stored, because each redirecting level returns
        // early.
        if (this.dictReplaceBuff.ContainsKey(eType) && !this.listBuffReplaceOrigin.Contains(this.dictReplaceBuff[eType]))
        {
            this.listBuffReplaceOrigin.Add(this.dictReplaceBuff[eType]);
            this.AddBuff(this.dictReplaceBuff[eType], nValue, bForce);
            this.bBuffReplaced = true;
        }
        // With eValor, fear also adds undead stacks, and the fear itself is then skipped.
        if (this.nFearToUndead > 0 && !this.listBuffReplaceOrigin.Contains(BuffKey.eUndead) && eType == BuffKey.eFear)
        {
            this.listBuffReplaceOrigin.Add(BuffKey.eUndead);
            this.AddBuff(BuffKey.eUndead, (long)this.nFearToUndead, false);
            this.bBuffReplaced = true;
        }
        if (this.bRegenToDoubleArmor && !this.listBuffReplaceOrigin.Contains(BuffKey.eArmor) && eType.Equals(BuffKey.eRegen))
        {
            this.listBuffReplaceOrigin.Add(BuffKey.eArmor);
            this.AddBuff(BuffKey.eArmor, nValue * 2L, false);
            this.bBuffReplaced = true;
        }
        if (this.bBuffReplaced)
        {
            return;
        }
        // End of a redirect chain: the origin list is cleared so that the next add starts a new
        // chain.
        this.listBuffReplaceOrigin.Clear();
        // The eMetronome challenge ignores haste and slow completely.
        if (GC.isPlayingChallenge(ChallengeBattleKey.eMetronome) && (eType == BuffKey.eHaste || eType == BuffKey.eSlow))
        {
            return;
        }
        // The resist chance equals the accumulated diminish. With a per-stack fDiminish of 0.1, a
        // 2-stack stun first lands (chance 0, total 0.2), and the next has a 20% chance to be
        // resisted.
        if ((eType == BuffKey.eStiff || this.bDiminish) && BData.GetBuff(eType).fDiminish > 0f)
        {
            float randomValue = GC.GetRandom(0f, 1f);
            if (randomValue < this.GetDiminish(eType))
            {
                this.ReduceDiminish(eType, nValue);
                this.bImmuneBuff = true;
                return;
            }
            this.AddDiminish(eType, nValue);
        }
        // Bonus multipliers apply only to positive values and truncate. Rage 7 × 1.5 gives 10.
        if (nValue > 0L)
        {
            switch (eType)
            {
                case BuffKey.eRage:
                    if (this.fBonusBuffRage > 1f)
                    {
                        nValue = (long)((float)nValue * this.fBonusBuffRage);
                    }
                    break;
                case BuffKey.eRegen:
                    if (this.fBonusBuffRegen > 1f)
                    {
                        nValue = (long)((float)nValue * this.fBonusBuffRegen);
                    }
                    break;
                case BuffKey.eArmor:
                    if (this.fBonusBuffArmor > 1f)
                    {
                        nValue = (long)((float)nValue * this.fBonusBuffArmor);
                    }
                    break;
                case BuffKey.ePoison:
                    if (this.fBonusBuffPoison > 1f)
                    {
                        nValue = (long)((float)nValue * this.fBonusBuffPoison);
                    }
                    break;
                case BuffKey.eBurn:
                    if (this.fBonusBuffBurn > 1f)
                    {
                        nValue = (long)((float)nValue * this.fBonusBuffBurn);
                    }
                    break;
                case BuffKey.eCorpsebomb:
                    if (this.fBonusBuffCorpse > 1f)
                    {
                        nValue = (long)((float)nValue * this.fBonusBuffCorpse);
                    }
                    break;
                case BuffKey.eShock:
                    if (this.fBonusBuffShock > 1f)
                    {
                        nValue = (long)((float)nValue * this.fBonusBuffShock);
                    }
                    break;
            }
            if (this.bDoubleShockOnVulnerable && this.CheckBuff(BuffKey.eVulnerable) && eType == BuffKey.eShock)
            {
                nValue *= 2L;
            }
            if (this.isHero)
            {
                if (GC.bHeroDoubleBurn && eType == BuffKey.eBurn)
                {
                    nValue *= 2L;
                }
                if (GC.bHeroDoubleSlow && eType == BuffKey.eSlow)
                {
                    nValue *= 2L;
                }
                if (GC.bHeroDoublePoison && eType == BuffKey.ePoison)
                {
                    nValue *= 2L;
                }
                if (GC.bHeroDoubleShock && eType == BuffKey.eShock)
                {
                    nValue *= 2L;
                }
                if (GC.bHeroDoubleCorpsebomb && eType == BuffKey.eCorpsebomb)
                {
                    nValue *= 2L;
                }
            }
        }
        if (this.isHero)
        {
            if (eType == BuffKey.eCharm)
            {
                if (GC.nCharmAddFocus > 0)
                {
                    this.AddBuff(BuffKey.eFocus, (long)GC.nCharmAddFocus, false);
                }
                if (GC.nCharmAddVulnerable > 0)
                {
                    this.AddBuff(BuffKey.eVulnerable, (long)GC.nCharmAddVulnerable, false);
                }
            }
        }
        else
        {
            // Monster rage that is not forced can heal an isMW unit and gets more rage under
            // focus. eFallenBerseker then adds forced vamp, which cannot loop back into rage.
            if (eType == BuffKey.eRage && !bForce)
            {
                if (this.isMW)
                {
                    if (GC.fMWHealOnRage > 0f)
                    {
                        pageDefence.obj.OnUnitHeal(this, this.fUnitMaxHP * GC.fMWHealOnRage, null, SkillKey.eNone);
                    }
                    if (GC.fMWMoreRageOnFocus > 0f && this.CheckBuff(BuffKey.eFocus))
                    {
                        nValue = Mathf.CeilToInt((float)nValue * (1f + GC.fMWMoreRageOnFocus));
                    }
                }
                if (this.bRageAddVamp)
                {
                    this.AddBuff(BuffKey.eVamp, nValue, true);
                }
            }
            if (GC.fAtkToRageOnHaste > 0f && eType == BuffKey.eHaste)
            {
                this.AddBuff(BuffKey.eRage, (long)Mathf.CeilToInt(this.fFixAtk * GC.fAtkToRageOnHaste), false);
            }
            // Unforced vamp adds forced rage, which in turn cannot add vamp.
            if (GC.nVampAddRage > 0 && eType == BuffKey.eVamp && !bForce)
            {
                this.AddBuff(BuffKey.eRage, (long)GC.nVampAddRage, true);
            }
            if (GC.nAbsorbAddBlock > 0 && eType == BuffKey.eAbsorb && nValue > 0L)
            {
                this.AddBuff(BuffKey.eBlock, (long)GC.nAbsorbAddBlock, false);
            }
            if (GC.nBurnReduceDef > 0 && eType.Equals(BuffKey.eBurn))
            {
                this.AddBuff(BuffKey.eDefence, (long)(-(long)GC.nBurnReduceDef), false);
            }
            if (GC.nSlowAddFrostbite > 0 && eType.Equals(BuffKey.eSlow))
            {
                this.AddBuff(BuffKey.eFrostbite, (long)GC.nSlowAddFrostbite, false);
            }
        }
        // Side effects above have already run even when this key is refused here. Only positive
        // amounts are refused.
        if (this.listImmune.Contains(eType) && nValue > 0L)
        {
            this.bImmuneBuff = true;
            return;
        }
        this.arrUnitBuff[(int)eType] += nValue;
        switch (eType)
        {
            case BuffKey.eAttack:
            case BuffKey.eDefence:
            case BuffKey.eHP:
                break;

            // Only eAttack, eDefence and eHP can hold negative totals. Every other key is floored
            // at 0.
            default:
                if (this.arrUnitBuff[(int)eType] < 0L)
                {
                    this.arrUnitBuff[(int)eType] = 0L;
                }
                break;
        }
        if (this.arrUnitBuff[(int)eType] != 0L && !this.listUnitBuff.Contains(eType))
        {
            this.listUnitBuff.Add(eType);
        }
        // GC.fHeroDmgOnStun hits a hero through SetDamage each time stun is added.
        if (this.isHero && GC.fHeroDmgOnStun > 0f && eType == BuffKey.eStun)
        {
            this.SetDamage(GC.fHeroDmgOnStun, false, false);
        }
        this.bBuffChanged = true;
    }

    /// <summary>
    /// Removes stacks, ignoring nValue for the rate-based keys. Does nothing when the stack is 0.
    /// OnDealDamage's ReduceBuff(eRage, 1L) therefore halves rage by default rather than removing
    /// one.
    /// </summary>
    public void ReduceBuff(BuffKey eID, long nValue = 1L)
    {
        if (this.arrUnitBuff[(int)eID] == 0L)
        {
            return;
        }
        float fReduceRate = 0f;
        // Regen, rage and poison decay by half unless a relic sets the rate, corpsebomb clears
        // completely, and shock, vamp and thorns halve.
        switch (eID)
        {
            case BuffKey.eRegen:
                fReduceRate = ((!this.isHero && GC.CheckRelic(RelicKey.eRegenDecRdc)) ?
                        GC.GetRelicValue01(RelicKey.eRegenDecRdc) : 0.5f);
                break;
            case BuffKey.eRage:
                fReduceRate = ((!this.isHero && GC.CheckRelic(RelicKey.eBubblingBlood)) ?
                        GC.GetRelicValue01(RelicKey.eBubblingBlood) : 0.5f);
                break;
            case BuffKey.ePoison:
                fReduceRate = ((this.isHero && GC.CheckRelic(RelicKey.eMonkShood)) ?
                        GC.GetRelicValue01(RelicKey.eMonkShood) : 0.5f);
                break;
            case BuffKey.eCorpsebomb:
                fReduceRate = 1f;
                break;
            case BuffKey.eShock:
            case BuffKey.eVamp:
            case BuffKey.eThorns:
                fReduceRate = 0.5f;
                break;
        }
        // Hero poison with 10 stacks and fDebuffReduceMore 0.2 removes min(10, 7) = 7. A single
        // stack rounds to 0 and is raised to 1.
        if (fReduceRate > 0f)
        {
            if (this.fDebuffReduceMore > 0f && BData.IsDebuff(eID))
            {
                fReduceRate += this.fDebuffReduceMore;
            }
            else if (this.fBuffReduceMore > 0f && BData.IsBuff(eID))
            {
                fReduceRate += this.fBuffReduceMore;
            }
            nValue = Math.Min(this.GetBuffStack(eID), (long)((float)this.GetBuffStack(eID) * fReduceRate));
            if (nValue <= 0L)
            {
                nValue = 1L;
            }
        }
        // Flat reduce-more is added to every reduction, rate-based or not, so one extra stack
        // makes the 7 above into 8.
        if (this.nDebuffReduceMore > 0 && BData.IsDebuff(eID))
        {
            nValue += (long)this.nDebuffReduceMore;
        }
        else if (this.nBuffReduceMore > 0 && BData.IsBuff(eID))
        {
            nValue += (long)this.nBuffReduceMore;
        }
        this.arrUnitBuff[(int)eID] -= nValue;
        switch (eID)
        {
            case BuffKey.eAttack:
            case BuffKey.eDefence:
            case BuffKey.eHP:
                break;
            case BuffKey.eShock:
                if (this.arrUnitBuff[(int)eID] <= 0L)
                {
                    this.arrUnitBuff[(int)eID] = 0L;
                }
                // With eLeakage, the removed shock amount is passed to the unit's area through
                // GiveBuffToArea.
                if (this.nowArea != null && this.CheckBuff(BuffKey.eLeakage))
                {
                    pageDefence.obj.GiveBuffToArea(this.isHero, this.nowArea.uAreaUID, BuffKey.eShock, nValue);
                }
                break;
            default:
                if (this.arrUnitBuff[(int)eID] <= 0L)
                {
                    this.arrUnitBuff[(int)eID] = 0L;
                }
                break;
        }
        if (this.arrUnitBuff[(int)eID] == 0L)
        {
            this.listUnitBuff.Remove(eID);
        }
        this.bBuffChanged = true;
    }

    /// <summary>
    /// Clears a key in one step, without any reduce-more.
    /// </summary>
    public void RemoveBuffByType(BuffKey eType)
	{
		if (this.arrUnitBuff[(int)eType] != 0L)
		{
			this.arrUnitBuff[(int)eType] = 0L;
			this.listUnitBuff.Remove(eType);
			this.bBuffChanged = true;
		}
	}

	/// <summary>
	/// Removes only keys that BData.IsBuff accepts, leaving debuffs. The keys are gathered first,
	/// so listUnitBuff is not changed while it is being scanned.
	/// </summary>
	public void RemoveBuffAll()
	{
		this.listRemoveBuff.Clear();
		for (int i = 0; i < this.listUnitBuff.Count; i++)
		{
			if (BData.IsBuff(this.listUnitBuff[i]))
			{
				this.listRemoveBuff.Add(this.listUnitBuff[i]);
			}
		}
		for (int j = 0; j < this.listRemoveBuff.Count; j++)
		{
			if (this.arrUnitBuff[(int)this.listRemoveBuff[j]] != 0L)
			{
				this.arrUnitBuff[(int)this.listRemoveBuff[j]] = 0L;
				this.listUnitBuff.Remove(this.listRemoveBuff[j]);
			}
		}
		this.bBuffChanged = true;
	}

	/// <summary>
	/// Removes one whole debuff type chosen with UnityEngine.Random. Does nothing when there are no
	/// debuffs.
	/// </summary>
	public void RemoveRandomDebuff()
	{
		this.listRemoveBuff.Clear();
		for (int i = 0; i < this.listUnitBuff.Count; i++)
		{
			if (BData.IsDebuff(this.listUnitBuff[i]))
			{
				this.listRemoveBuff.Add(this.listUnitBuff[i]);
			}
		}
		if (this.listRemoveBuff.Count < 1)
		{
			return;
		}
		this.RemoveBuffByType(this.listRemoveBuff[UnityEngine.Random.Range(0, this.listRemoveBuff.Count)]);
	}

	public void RemoveDebuffAll()
	{
		this.listRemoveBuff.Clear();
		for (int i = 0; i < this.listUnitBuff.Count; i++)
		{
			if (BData.IsDebuff(this.listUnitBuff[i]))
			{
				this.listRemoveBuff.Add(this.listUnitBuff[i]);
			}
		}
		for (int j = 0; j < this.listRemoveBuff.Count; j++)
		{
			if (this.arrUnitBuff[(int)this.listRemoveBuff[j]] != 0L)
			{
				this.arrUnitBuff[(int)this.listRemoveBuff[j]] = 0L;
				this.listUnitBuff.Remove(this.listRemoveBuff[j]);
			}
		}
		this.bBuffChanged = true;
	}

	/// <summary>
	/// Fills stat from the isMW record, the player record or CalcBaseStat, then applies difficulty,
	/// boss, side and skill multipliers. RefreshStat must run afterwards for the values to take
	/// effect.
	/// </summary>
	public void GetStat()
	{
		if (this.isMW)
		{
			this.stat = GC.GetBaseStat(GC.current.dataMW, false, 0, false);
		}
		else if (GC.GetPlayerMonster(this.uMonsterID) != null)
		{
			this.stat = GC.GetBaseStat(GC.GetPlayerMonster(this.uMonsterID), false, 0, false);
		}
		else
		{
			this.stat = GC.CalcBaseStat(this.sID, this.bUpgrade, this.nUpgrade, this.isHero, this.isMW, this.nLevel, this.byGrade, this.listSkill, Unit.dictNoStat, this.listUnitEquipment, 0L);
		}
		// A general or legend hero with difficulty-2 value 0.5 gets ×1.5 HP, and ×4.5 if it is
		// also a select hero.
		this.stat.fCalcHP *= (1f + ((this.eUnitType == UnitType.eHeroGeneral || this.eUnitType == UnitType.eHeroLegend)? GC.GetDifficultValue(2) : 0f)) * (1f + ((pageDefence.obj.eBattleKind == TaskKey.eBossBattle && this.isHero)? GC.GetDifficultValue(3) : 0f)) * (1f + ((this.eUnitType == UnitType.eHeroSpecial)? GC.GetDifficultValue(8) : 0f)) * (this.bSelectHero? 3 : 1);
		this.stat.fCalcAtk *= (1f + ((this.eUnitType == UnitType.eHeroSpecial)? GC.GetDifficultValue(1) : 0f)) * (1f + ((pageDefence.obj.eBattleKind == TaskKey.eBossBattle && this.isHero)? GC.GetDifficultValue(3) : 0f)) * (1f + ((this.eUnitType == UnitType.eHeroGeneral || this.eUnitType == UnitType.eHeroLegend)? GC.GetDifficultValue(9) : 0f)) * (this.bSelectHero? 1.5f : 1f);
		// Bosses get ×3 HP and ×1.6 attack and speed, or ×15 and ×3 with difficulty 30.
		if (this.bBoss)
		{
			if (GC.CheckDifficult(30))
			{
				this.stat.fCalcHP *= 15f;
				this.stat.fCalcAtk *= 3f;
				this.stat.fActionSpd *= 3f;
			}
			else
			{
				this.stat.fCalcHP *= 3f;
				this.stat.fCalcAtk *= 1.6f;
				this.stat.fActionSpd *= 1.6f;
			}
		}
		if (!this.isHero)
		{
			this.stat.fActionSpd *= GC.fUnitBonusSpd;
			this.stat.fActionSpd *= 1f - GC.fUnitReduceSpd;
		}
		else
		{
			this.stat.fActionSpd *= GC.fHeroBonusSpd;
			this.stat.fCalcHP *= GC.fHeroBonusHP;
			this.stat.fCalcAtk *= GC.fHeroBonusAtk;
			this.stat.fCalcDef *= GC.fHeroBonusDef;
		}
		if (this.CheckSkill(SkillKey.eOverspeed))
		{
			this.stat.fActionSpd *= 1f + this.GetSkillValue01(SkillKey.eOverspeed);
		}
		if (this.CheckSkill(SkillKey.eFallenFarmer))
		{
			this.stat.fCalcHP *= 1f + this.GetSkillValue01(SkillKey.eFallenFarmer);
			this.stat.fCalcAtk *= 1f + this.GetSkillValue01(SkillKey.eFallenFarmer);
			this.stat.fCalcDef *= 1f + this.GetSkillValue01(SkillKey.eFallenFarmer);
		}
		if (this.CheckSkill(SkillKey.eHeavyGunner))
		{
			this.stat.fActionSpd *= 1f + this.GetSkillValue01(SkillKey.eHeavyGunner);
			this.stat.fCalcAtk *= 1f - this.GetSkillValue02(SkillKey.eHeavyGunner);
		}
		// Every unit starts from GC.fHeroMoveSpd scaled by the speed goddess.
		this.fBaseMoveSpeed = GC.fHeroMoveSpd;
		this.fBaseMoveSpeed *= 1f + GC.GetGoddessValue01(GoddessType.eGoddessSpeed);
	}

	/// <summary>
	/// Rebuilds live stats from stat plus current buffs while keeping the HP ratio, then flags the
	/// attack cycle for LateUpdate.
	/// </summary>
	public void RefreshStat()
	{
		float fHpRateBefore = this.fHpRate;
		this.fUnitMaxHP = this.stat.fCalcHP;
		this.fBaseAtk = this.stat.fCalcAtk;
		this.fBaseDef = this.stat.fCalcDef;
		this.fAspBonus = this.stat.fActionSpd;
		this.fMoveSpeed = this.fBaseMoveSpeed;
		// eHP stacks raise max HP, and negative stacks lower it.
		this.fUnitMaxHP += this.GetBuffStack(BuffKey.eHP);
		RoomKey roomKey = RoomKey.eNone;
		if (this.nowArea != null && this.nowArea.scRoom != null)
		{
			roomKey = this.nowArea.scRoom.eRoom;
		}
		if (!this.isHero)
		{
			// An isMW unit gains +1 defence for each hero in its room's listHero when
			// GC.bMWDefPerDLRoomHero is on.
			if (GC.bMWDefPerDLRoomHero && this.isMW && roomKey == RoomKey.eNone && this.nowArea != null && this.nowArea.scRoom != null)
			{
				// This reads nowArea.scRoom while roomKey is eNone, only when an area and room
				// are assigned.
				this.fBaseDef += (float)this.nowArea.scRoom.listHero.Count;
			}
		}
		else if (roomKey == RoomKey.eOverawe)
		{
			// The eOverawe room cuts hero speed by fValue1, but never below 10% of the value.
			this.fAspBonus *= Mathf.Max(0.1f, 1f - this.nowArea.scRoom.fValue1);
		}
		if (this.bGiant && !this.isHero)
		{
			this.fBaseAtk *= GC.fMonGiantBonusAtk;
		}
		this.fCalcAtk = this.fBaseAtk + this.GetBuffStack(BuffKey.eAttack);
		this.fCalcDef = this.fBaseDef + this.GetBuffStack(BuffKey.eDefence);
		if (!this.isHero && GC.CheckRelic(RelicKey.eMorningStar))
		{
			this.fCalcAtk += this.GetBuffStack(BuffKey.eThorns);
		}
		// Weak cuts a monster's attack by 35%, so 100 becomes 65. Heroes use GC.fHeroWeakRdcAtk.
		if (this.CheckBuff(BuffKey.eWeak))
		{
			this.fCalcAtk *= 1f - (this.isHero ? GC.fHeroWeakRdcAtk : 0.35f);
		}
		if (this.CheckBuff(BuffKey.eFeeble))
		{
			// The feeble modifier applies to defence here, not attack.
			this.fCalcDef *= 1f - (this.isHero ? GC.fHeroFeebleRdcDef : 0.35f);
		}
		// Slow also cuts walking speed to 60%.
		if (this.CheckBuff(BuffKey.eSlow))
		{
			this.fAspBonus *= 1f - (this.isHero ? GC.fHeroSlowRdcAsp : GC.fMonsterSlowRdcAsp);
			this.fMoveSpeed *= 0.6f;
		}
		if (this.CheckBuff(BuffKey.eRebound) && !this.isHero && GC.fReboundIncAtk > 0f)
		{
			this.fCalcAtk *= 1f + GC.fReboundIncAtk * this.GetBuffStack(BuffKey.eRebound);
		}
		// Haste multiplies speed by 1 + fHasteAsp. Monsters can add a bonus at 10 or more stacks
		// and a per-stack multiplier.
		if (this.CheckBuff(BuffKey.eHaste))
		{
			float fHasteAsp = 0.75f;
			if (!this.isHero)
			{
				fHasteAsp = GC.fFixMonsterHasteValue;
				if (GC.fMonsterHasteIncAspUpper > 0f && this.GetBuffStack(BuffKey.eHaste) >= 10L)
				{
					fHasteAsp += GC.fMonsterHasteIncAspUpper;
				}
				if (GC.fMonsterHasteIncAspPerStack > 0f)
				{
					this.fAspBonus *= 1f + this.GetBuffStack(BuffKey.eHaste) * GC.fMonsterHasteIncAspPerStack;
				}
			}
			else
			{
				fHasteAsp = GC.fFixHeroHasteValue;
			}
			this.fAspBonus *= 1f + fHasteAsp;
		}
		// Each swift stack adds 1% speed, and each overweight stack divides by 1% more: 20 of each
		// gives ×1.2 / 1.2 = 1.
		this.fAspBonus *= 1f + this.GetBuffStack(BuffKey.eSwift) * 0.01f;
		this.fAspBonus /= 1f + this.GetBuffStack(BuffKey.eOverweight) * 0.01f;
		// Keeps the HP ratio: 300/600 HP with max raised to 800 becomes 400 HP.
		this.fCurrentHP = fHpRateBefore * this.fUnitMaxHP;
		if (this.bAspFixToOne)
		{
			this.fAspBonus = 1f;
		}
		this.fAttackSpeed = 100f * this.fAspBonus;
		this.bRefreshAtkCycle = true;
	}

	/// <summary>
	/// Adds one full cycle, so the next UpdateBattle performs an extra action at once.
	/// </summary>
	public void AddAttackTimer()
	{
		this.fAttackTimer += this.fAttackCycle;
	}

	/// <summary>
	/// The cycle is 200 / (100 + 100 × fAspBonus): 1 s at base, 0.67 s at fAspBonus 2. The animator
	/// attack speed never drops below 2.4.
	/// </summary>
	public void RefreshAttackCycle()
	{
		this.bRefreshAtkCycle = false;
		this.fAttackCycle = 200f / (100f + this.fAttackSpeed);
		if (this.animator != null)
		{
			this.animator.SetFloat(Unit.strAttackSpeed, Mathf.Max(2.4f, 2.4f * (0.75f + this.fAspBonus * 0.25f)));
		}
	}

	/// <summary>
	/// Any non-zero stack counts, including negative eAttack, eDefence or eHP.
	/// </summary>
	public bool CheckBuff(BuffKey eID)
	{
		return this.arrUnitBuff[(int)eID] != 0L;
	}

	public long GetBuffStack(BuffKey eID)
	{
		return this.arrUnitBuff[(int)eID];
	}

	public bool CheckSkill(SkillKey eID)
	{
		return this.listUnitSkill.Contains(eID);
	}

	public float GetSkillValueAtk(SkillKey eID)
	{
		if (!this.CheckSkill(eID))
		{
			return 0f;
		}
		return BData.GetSkill(eID).fValueAtk;
	}

	/// <summary>
	/// Returns 0 when the skill is not owned, so derived modifiers in SetUnit fall back to neutral.
	/// </summary>
	public float GetSkillValue01(SkillKey eID)
	{
		if (!this.CheckSkill(eID))
		{
			return 0f;
		}
		return BData.GetSkill(eID).fValue01;
	}

	public int GetSkillValue01ToInt(SkillKey eID)
	{
		return Mathf.RoundToInt(this.GetSkillValue01(eID));
	}

	public float GetSkillValue02(SkillKey eID)
	{
		if (!this.CheckSkill(eID))
		{
			return 0f;
		}
		return BData.GetSkill(eID).fValue02;
	}

	public int GetSkillValue02ToInt(SkillKey eID)
	{
		return Mathf.RoundToInt(this.GetSkillValue02(eID));
	}

	/// <summary>
	/// eAttack always returns its table damage, whether or not it is in the skill list.
	/// </summary>
	public float GetSkillDamage(SkillKey eID)
	{
		if (!this.CheckSkill(eID) && eID != SkillKey.eAttack)
		{
			return 0f;
		}
		return BData.GetSkill(eID).fDamage;
	}

	public List<SkillKey> listSkill
	{
		get
		{
			return this.listUnitSkill;
		}
	}

	/// <summary>
	/// Triggers regen and poison through the page. It runs each second of walking and before each
	/// battle action.
	/// </summary>
	public void CheckPreActionBuff()
	{
		if (this.CheckBuff(BuffKey.eRegen))
		{
			pageDefence.obj.OnBuffActive(this, BuffKey.eRegen);
		}
		if (this.CheckBuff(BuffKey.ePoison))
		{
			pageDefence.obj.OnBuffActive(this, BuffKey.ePoison);
		}
	}

	/// <summary>
	/// Skills with nCharge below 1 fire on every call. Others fire once the count reaches nCharge
	/// and keep firing on later calls until UseSkillCharge removes the entry. eGunner only counts
	/// here and never fires.
	/// </summary>
	public void AddSkillCharge(SkillKey eSkill)
	{
		if (BData.GetSkill(eSkill).nCharge < 1)
		{
			this.ActiveSkill(eSkill);
			return;
		}
		if (!this.dictSkillCharge.ContainsKey(eSkill))
		{
			this.dictSkillCharge.Add(eSkill, 0);
		}
		this.dictSkillCharge[eSkill]++;
		if (eSkill == SkillKey.eGunner)
		{
			return;
		}
		if (this.dictSkillCharge[eSkill] >= BData.GetSkill(eSkill).nCharge)
		{
			this.ActiveSkill(eSkill);
		}
	}

	public int GetSkillCharge(SkillKey eSkill)
	{
		if (!this.dictSkillCharge.ContainsKey(eSkill))
		{
			return 0;
		}
		return this.dictSkillCharge[eSkill];
	}

	public void UseSkillCharge(SkillKey eSkill)
	{
		if (this.dictSkillCharge.ContainsKey(eSkill))
		{
			this.dictSkillCharge.Remove(eSkill);
		}
	}

	public void ActiveSkill(SkillKey eSkill)
	{
		pageDefence.obj.OnActiveSkill(this, eSkill);
	}

	public void OnActiveSkillAttack()
	{
		for (int i = 0; i < this.listActiveAttack.Count; i++)
		{
			this.AddSkillCharge(this.listActiveAttack[i]);
		}
	}

	public void OnActiveSkillDead()
	{
		for (int i = 0; i < this.listActiveDead.Count; i++)
		{
			this.AddSkillCharge(this.listActiveDead[i]);
		}
	}

	public void OnActiveSkillDeal()
	{
		for (int i = 0; i < this.listActiveDeal.Count; i++)
		{
			this.AddSkillCharge(this.listActiveDeal[i]);
		}
	}

	/// <summary>
	/// Runs once per attack. It spends undead when flagged, one immortal-rage stack and any GC rage
	/// or betray gains, then advances attack-triggered skill charges.
	/// </summary>
	public void OnAttack()
	{
		if (this.bConsumeUndead)
		{
			this.ReduceBuff(BuffKey.eUndead, 1L);
		}
		this.ReduceBuff(BuffKey.eImmortalRage, 1L);
		if (GC.nGainBetrayOnAttack > 0)
		{
			this.AddBuff(BuffKey.eBetray, (long)GC.nGainBetrayOnAttack, false);
		}
		if (this.isHero && GC.fHeroGainAtkRageOnAttack > 0f)
		{
			this.AddBuff(BuffKey.eRage, this.fFixAtk * GC.fHeroGainAtkRageOnAttack);
		}
		else if (!this.isHero && GC.fMonsterGainAtkRageOnAttack > 0f)
		{
			this.AddBuff(BuffKey.eRage, this.fFixAtk * GC.fMonsterGainAtkRageOnAttack);
		}
		this.OnActiveSkillAttack();
	}

	/// <summary>
	/// Runs when damage is dealt. While eUnforgiving remains it is spent in place of rage;
	/// otherwise rage decays by its rate. Bloodlust loses one stack, and vamp triggers.
	/// </summary>
	public void OnDealDamage()
	{
		if (this.CheckBuff(BuffKey.eRage) && this.CheckBuff(BuffKey.eUnforgiving))
		{
			this.ReduceBuff(BuffKey.eUnforgiving, 1L);
		}
		else
		{
			this.ReduceBuff(BuffKey.eRage, 1L);
		}
		this.ReduceBuff(BuffKey.eBloodlust, 1L);
		if (this.CheckBuff(BuffKey.eVamp))
		{
			pageDefence.obj.OnBuffActive(this, BuffKey.eVamp);
		}
		this.OnActiveSkillDeal();
	}

	public void OnUnitDead()
	{
		this.OnActiveSkillDead();
	}

	/// <summary>
	/// Ignores clicks over UI for touch pointer 0, the mouse and the first touch. Otherwise it
	/// shows the unit's card, unassigns a player monster in set-up mode, or passes the click to the
	/// page.
	/// </summary>
	public void OnMouseUpAsButton()
	{
		if(EventSystem.current.IsPointerOverGameObject(0))
		{
			return;
		}
		if(EventSystem.current.IsPointerOverGameObject(-1))
		{
			return;
		}
		if(Input.touchCount > 0)
		{
			if(EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
			{
				return;
			}
		}
		if (pageDefence.obj.bTopDungeonMenu)
		{
			// A uMonsterID of 0 shows the GC.current.dataMW record.
			pageDefence.obj.SettingLeftCard(ItemType.ePlayerMonster, (this.uMonsterID == 0L) ? GC.current.dataMW : GC.GetPlayerMonster(this.uMonsterID));
			return;
		}
		if (GC.eDungeonUIType.Equals(UIActionType.eMonsterSet))
		{
			if (this.isMW)
			{
				return;
			}
			PlayerMonsterData playerMonster = GC.GetPlayerMonster(this.uMonsterID);
			if (playerMonster == null)
			{
				return;
			}
			// Setting uBattleArea to 0 unassigns the monster from its area before the lists are
			// refreshed.
			playerMonster.uBattleArea = 0L;
			pageDefence.obj.RefreshBatchMonster();
			pageDefence.obj.RefreshBatchMonsterListSort(true);
			return;
		}
		else
		{
			pageDefence.obj.OnUnitClick(this);
		}
	}

	public void SetCollider(bool bEnable)
	{
		this.boxCollider.enabled = bEnable;
	}

	public void AddImmune(BuffKey eKey)
	{
		this.listImmune.Add(eKey);
	}

	/// <summary>
	/// eFallenKingSlayer grants its buff on each new target. The list is not deduplicated, so
	/// callers check IsMetUnit first.
	/// </summary>
	public void AddMetUnit(Unit unit)
	{
		if (this.CheckSkill(SkillKey.eFallenKingSlayer))
		{
			this.AddBuff(SkillKey.eFallenKingSlayer, this);
		}
		this.listMetUnit.Add(unit);
	}

	public bool IsMetUnit(Unit unit)
	{
		return this.listMetUnit.Contains(unit);
	}

	/// <summary>
	/// Adds fDiminish × fDiminsh × stacks to the key's resist chance. Keys with zero fDiminish are
	/// skipped.
	/// </summary>
	public void AddDiminish(BuffKey eKey, long nVal)
	{
		float fDiminish = BData.GetBuff(eKey).fDiminish * this.fDiminsh;
		if (fDiminish == 0f)
		{
			return;
		}
		if (this.dictDiminish.ContainsKey(eKey))
		{
			this.dictDiminish[eKey] += fDiminish * (float)nVal;
			return;
		}
		this.dictDiminish.Add(eKey, fDiminish * (float)nVal);
	}

	public float GetDiminish(BuffKey eKey)
	{
		if (this.dictDiminish.ContainsKey(eKey))
		{
			return this.dictDiminish[eKey];
		}
		return 0f;
	}

	/// <summary>
	/// A resist shrinks the chance by 10% per resisted stack: 0.3 with 2 stacks becomes 0.24.
	/// </summary>
	public void ReduceDiminish(BuffKey eKey, long nVal)
	{
		if (this.dictDiminish.ContainsKey(eKey))
		{
			this.dictDiminish[eKey] *= 1f - (float)nVal * 0.1f;
		}
	}

	/// <summary>
	/// Searches the equipment IDs collected in SetUnit.
	/// </summary>
	public bool CheckEquipment(short sID)
	{
		return this.listUnitEquipmentSID.Contains(sID);
	}

	/// <summary>
	/// eIdle counts as active. eFindPath exists only briefly, because its setup switches at once to
	/// eMoving.
	/// </summary>
	public enum State
	{
		eNone,
		eStart,
		eMoving,
		eFindPath,
		eIdle,
		eBattle,
		eDead
	}

	/// <summary>
	/// eNone is -1, so ePause is 0 and eEnterRoom is 1.
	/// </summary>
	public enum MovingState
	{
		eNone = -1,
		ePause,
		eEnterRoom
	}
}
