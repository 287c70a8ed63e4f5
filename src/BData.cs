/*
 * Loads every game data sheet into static lookup tables once, then serves them through static
 * getters and filtered views. The first BData to run Awake calls LoadData. LoadData turns each
 * sheet row into a CALMENO record, parsing enum names and delimited strings, and adds it to a
 * keyed dictionary; any later instance sees bLoaded and destroys its GameObject. Once the
 * dictionaries are full, ResetMWUnlockItem sorts records into locked and unlocked lists by their
 * lock flags and then adds the unlocks saved in GC.current. The selection helpers read those lists
 * along with GC's absent lists and GC.GetRandom, so they reflect player state only as of the last
 * rebuild.
 */
using UnityEngine;
using System.Collections.Generic;

public class BData : MonoBehaviour
{
	/// <summary>
	/// Set only by the first instance's Awake; an instance created after loading is destroyed and
	/// never stored here.
	/// </summary>
	public static BData single;
	
	/// <summary>
	/// LoadData reads these sheet assets. Every one except _strings is read only through sheets[0],
	/// so rows on any later sheet are ignored. A reference left unassigned makes LoadData throw a
	/// NullReferenceException.
	/// </summary>
	public DataTortureEffect		_tortureeffect;
	public DataTortureTool			_torturetool;
	public DataBlueprint		 	_blueprint;
	public DataUnit			 	 	_unit;
	public DataSkill			 	_skill;
	public DataBuff			 	 	_buff;
	public DataStrings				_strings;
	/// <summary>
	/// Static copy of _strings, kept so the static ReloadString can rebuild dictString without an
	/// instance; it is null until LoadData has run.
	/// </summary>
	static DataStrings				_stringXls;
	public DataRoomKind				_roomkind;
	public DataQuest				_quest;
	public DataRebirthStore			_rebirthstore;
	public DataAction				_action;
	public DataRelic				_relic;
	public DataEgg					_egg;
	public DataEvent				_event;
	public DataLevelUp				_levelup;
	public DataPower				_power;
	public DataMawang				_mawang;
	public DataStartOption			_startoption;
	public DataEquipment			_equipment;
	public DataMWRebirthChar		_mwrebirthchar;
	public DataBossBattle			_bossbattle;
	public DataActionStore			_actionstore;
	public DataDifficult			_difficult;
	public DataRebirthStorePack		_rebirthstorepack;
	public DataUnitSkin				_unitskin;
	public DataHeroUpgradeCard		_heroupgradecard;
	public DataChallengeBattle		_challengebattle;
	public DataBook					_book;
	public DataGoddess				_goddess;
	public DataWorld				_world;

	/// <summary>
	/// Static tables filled by LoadData, one per sheet, each keyed by the parsed row key.
	/// Dictionary.Add throws on a repeated key, so two rows with the same key in one sheet stop
	/// loading. The Get helpers below index directly and throw KeyNotFoundException for a key with
	/// no row.
	/// </summary>
	public static Dictionary<string,	CALMENO.BlueprintData>		dictBlueprint = new Dictionary<string,	CALMENO.BlueprintData>();
	public static Dictionary<short,		CALMENO.UnitData>			dictUnit = new Dictionary<short,		CALMENO.UnitData>();
	public static Dictionary<CALMENO.SkillKey,CALMENO.SkillData>			dictSkill = new Dictionary<CALMENO.SkillKey, CALMENO.SkillData>();
	public static Dictionary<CALMENO.BuffKey,CALMENO.BuffData>			dictBuff = new Dictionary<CALMENO.BuffKey, CALMENO.BuffData>();
	public static Dictionary<string,List<string>>				dictString = new Dictionary<string, List<string>>();
	public static Dictionary<CALMENO.RoomKey,CALMENO.RoomData>			dictRoomKind = new Dictionary<CALMENO.RoomKey, CALMENO.RoomData>();
	public static Dictionary<CALMENO.QuestType,CALMENO.QuestData>			dictQuest = new Dictionary<CALMENO.QuestType, CALMENO.QuestData>();
	public static Dictionary<CALMENO.GoddessType,CALMENO.GoddessData>		dictGoddress = new Dictionary<CALMENO.GoddessType, CALMENO.GoddessData>();
	public static Dictionary<CALMENO.ValueKey,CALMENO.RebirthStoreData>	dictRebirthStore = new Dictionary<CALMENO.ValueKey, CALMENO.RebirthStoreData>();
	public static Dictionary<CALMENO.TaskKey,CALMENO.ActionData>			dictAction = new Dictionary<CALMENO.TaskKey, CALMENO.ActionData>();
	public static Dictionary<CALMENO.RelicKey,CALMENO.RelicData>			dictRelic = new Dictionary<CALMENO.RelicKey, CALMENO.RelicData>();
	public static Dictionary<short,CALMENO.EggData>					dictEgg = new Dictionary<short, CALMENO.EggData>();
	public static Dictionary<CALMENO.EventKey,CALMENO.EventData>			dictEvent = new Dictionary<CALMENO.EventKey, CALMENO.EventData>();
	public static Dictionary<CALMENO.ActionStoreKey,CALMENO.ActionStoreData>	dictActionStore = new Dictionary<CALMENO.ActionStoreKey, CALMENO.ActionStoreData>();
	public static Dictionary<CALMENO.LevelUpKey,CALMENO.LevelUpData>		dictLevelUp = new Dictionary<CALMENO.LevelUpKey, CALMENO.LevelUpData>();
	public static Dictionary<CALMENO.PowerKey,CALMENO.PowerData>			dictPower = new Dictionary<CALMENO.PowerKey, CALMENO.PowerData>();
	public static Dictionary<CALMENO.MawangKey,CALMENO.MawangData>		dictMawang = new Dictionary<CALMENO.MawangKey, CALMENO.MawangData>();
	public static Dictionary<CALMENO.EventKey,CALMENO.StartOptionData>	dictStartOption = new Dictionary<CALMENO.EventKey, CALMENO.StartOptionData>();
	public static Dictionary<short,CALMENO.EquipmentData>			dictEquipment = new Dictionary<short, CALMENO.EquipmentData>();
	public static Dictionary<CALMENO.MWRebirthKey,CALMENO.MWRebirthCharData>	dictMWRebirthChar = new Dictionary<CALMENO.MWRebirthKey, CALMENO.MWRebirthCharData>();
	/// <summary>
	/// These two are keyed by plain sheet integers (Cnt and Level) rather than enums, so a lookup
	/// needs that exact number to exist as a row.
	/// </summary>
	public static Dictionary<int,CALMENO.BossBattleData>				dictBossBattle = new Dictionary<int, CALMENO.BossBattleData>();
	public static Dictionary<int,CALMENO.DifficultData>				dictDifficult = new Dictionary<int, CALMENO.DifficultData>();
	public static Dictionary<CALMENO.ValueKey,CALMENO.RebirthStorePackData>	dictRebirthStorePack = new Dictionary<CALMENO.ValueKey, CALMENO.RebirthStorePackData>();
	public static Dictionary<CALMENO.UnitSkinKey,CALMENO.UnitSkinData>	dictUnitSkin = new Dictionary<CALMENO.UnitSkinKey, CALMENO.UnitSkinData>();
	public static Dictionary<CALMENO.HeroUpgradeKey,CALMENO.HeroUpgradeCardData>	dictHeroUpgrade = new Dictionary<CALMENO.HeroUpgradeKey, CALMENO.HeroUpgradeCardData>();
	public static Dictionary<CALMENO.ChallengeBattleKey,CALMENO.ChallengeBattleData>	dictChallengeBattle = new Dictionary<CALMENO.ChallengeBattleKey, CALMENO.ChallengeBattleData>();
	public static Dictionary<CALMENO.BookKey,CALMENO.BookData>			dictBook = new Dictionary<CALMENO.BookKey, CALMENO.BookData>();
	public static Dictionary<CALMENO.TortureToolKey,CALMENO.TortureToolData>	dictTortureTool = new Dictionary<CALMENO.TortureToolKey, CALMENO.TortureToolData>();
	public static Dictionary<short,CALMENO.TortureEffectData>		dictTortureEffect = new Dictionary<short, CALMENO.TortureEffectData>();
	public static Dictionary<CALMENO.WorldKey,CALMENO.WorldData>			dictWorld = new Dictionary<CALMENO.WorldKey, CALMENO.WorldData>();

	/// <summary>
	/// Adds the nMax of three rebirth-store entries to the hard-tier (index 2) reward count of one
	/// challenge battle. For example, maxes 2, 2 and 1 plus a reward count of 1 give 6. Every read
	/// repeats all four lookups.
	/// </summary>
	public static int nTotalSuccessionMon { get { return GetRebirthStore(CALMENO.ValueKey.eSuccessionMon).nMax + GetRebirthStore(CALMENO.ValueKey.eSuccessionMon2).nMax + GetRebirthStore(CALMENO.ValueKey.eSuccessionMon3).nMax + GetChallengeBattle(CALMENO.ChallengeBattleKey.eBreakIllusion).listRewardCnt[2]; }}
	public static int nTotalSuccessionRoom { get { return GetRebirthStore(CALMENO.ValueKey.eSuccessionRoom).nMax + GetRebirthStore(CALMENO.ValueKey.eSuccessionRoom2).nMax + GetRebirthStore(CALMENO.ValueKey.eSuccessionRoom3).nMax + GetChallengeBattle(CALMENO.ChallengeBattleKey.eEarthquake).listRewardCnt[2]; }}
	/// <summary>
	/// Same pattern with two store entries. The monster total adds the normal-tier reward (index 1)
	/// of eChoiceAB, and the room total below adds the hard-tier reward (index 2) of the same
	/// challenge.
	/// </summary>
	public static int nTotalMonsterContainer { get { return GetRebirthStore(CALMENO.ValueKey.eMonsterContainer).nMax + GetRebirthStore(CALMENO.ValueKey.eMonsterContainer2).nMax + GetChallengeBattle(CALMENO.ChallengeBattleKey.eChoiceAB).listRewardCnt[1]; }}
	public static int nTotalRoomContainer { get { return GetRebirthStore(CALMENO.ValueKey.eRoomContainer).nMax + GetRebirthStore(CALMENO.ValueKey.eRoomContainer2).nMax + GetChallengeBattle(CALMENO.ChallengeBattleKey.eChoiceAB).listRewardCnt[2]; }}
	/// <summary>
	/// The ban totals each read the nMax of a single rebirth-store entry.
	/// </summary>
	public static int nTotalBanMonster { get { return GetRebirthStore(CALMENO.ValueKey.eMonsterBan).nMax; }}
	public static int nTotalBanRelic { get { return GetRebirthStore(CALMENO.ValueKey.eRelicBan).nMax; }}
	public static int nTotalBanRoom { get { return GetRebirthStore(CALMENO.ValueKey.eRoomBan).nMax; }}
	/// <summary>
	/// LoadData sums nActionTotalRate over eNormal actions other than eBossBattle, and
	/// nWorldTotalChance over world rows that are not locked. Each is summed once per process,
	/// because LoadData returns early after bLoaded is set.
	/// </summary>
	public static int nActionTotalRate = 0;
	public static int nStoreTotalRate = 0;
	public static int nWorldTotalChance = 0;

	/// <summary>
	/// Filled once in LoadData as their sheets are read: turn-based buff keys, events that start
	/// themselves, and skills that are learnable and not locked.
	/// </summary>
	public static List<CALMENO.BuffKey>					listTurnBuff = new List<CALMENO.BuffKey>();
	/// <summary>
	/// listHero and every unlock and lock list down to listUnlockBook are cleared and rebuilt by
	/// ResetMWUnlockItem; listAbleBook is rebuilt by RefreshAbleBook.
	/// </summary>
	public static List<CALMENO.UnitData>					listHero = new List<CALMENO.UnitData>();
	public static List<CALMENO.EventKey>					listEventStart = new List<CALMENO.EventKey>();
	public static List<CALMENO.SkillKey>					listLearableSkill = new List<CALMENO.SkillKey>();
	public static List<CALMENO.RoomData>					listUnlockRoom = new List<CALMENO.RoomData>();
	public static List<CALMENO.RoomData>					listUnlockModiRoom = new List<CALMENO.RoomData>();
	public static List<CALMENO.RoomData>					listUnlockShrine = new List<CALMENO.RoomData>();
	public static List<CALMENO.RelicData>				listUnlockRelic = new List<CALMENO.RelicData>();
	public static List<CALMENO.RelicData>				listUnlockRepeatRelic = new List<CALMENO.RelicData>();
	public static List<CALMENO.UnitData>					listUnlockMonster = new List<CALMENO.UnitData>();
	public static List<CALMENO.UnitData>					listUnlockModiMonster = new List<CALMENO.UnitData>();
	public static List<CALMENO.EquipmentData>			listUnlockEquipment = new List<CALMENO.EquipmentData>();
	public static List<CALMENO.EquipmentData>			listUnlockRareEquip = new List<CALMENO.EquipmentData>();
	public static List<CALMENO.UnitData>					listUnlockMawang = new List<CALMENO.UnitData>();
	public static List<CALMENO.SkillData>				listUnlockSkill = new List<CALMENO.SkillData>();
	public static List<CALMENO.EventData>				listUnlockEvent = new List<CALMENO.EventData>();
	public static List<CALMENO.WorldData>				listUnlockWorld = new List<CALMENO.WorldData>();
	public static List<CALMENO.EventData>				listLockEvent = new List<CALMENO.EventData>();
	public static List<CALMENO.WorldData>				listLockWorld = new List<CALMENO.WorldData>();
	public static List<CALMENO.RelicData>				listLockRelic = new List<CALMENO.RelicData>();
	public static List<CALMENO.RoomData>					listLockRoom = new List<CALMENO.RoomData>();
	public static List<CALMENO.UnitData>					listLockMonster = new List<CALMENO.UnitData>();
	public static List<CALMENO.BookData>					listUnlockBook = new List<CALMENO.BookData>();
	public static List<CALMENO.BookData>					listAbleBook = new List<CALMENO.BookData>();
	/// <summary>
	/// Filled once in LoadData: ability-category rebirth-store keys, basic torture tools and
	/// repeatable goddess entries.
	/// </summary>
	public static List<CALMENO.ValueKey>					listRebirthStoreAbility = new List<CALMENO.ValueKey>();
	public static List<CALMENO.TortureToolKey>			listBasicTortureTool = new List<CALMENO.TortureToolKey>();
	public static List<CALMENO.GoddessData>				listRepeatGoddess = new List<CALMENO.GoddessData>();

	/// <summary>
	/// Weights indexed by grade 0 to 4, read by GetRandomGrade and GetRandomRoomGrade. A grade
	/// outside 0..4 in the caller's array throws IndexOutOfRangeException. Grade 1 weighs 35
	/// against grade 4's weight of 1.
	/// </summary>
	public static int[]			aryGradeRate = new int[]{ 100, 35, 10, 3, 1 };
	public static int[]			aryRoomGradeRate = new int[]{ 100, 35, 10, 3, 1 };
	
	/// <summary>
	/// One entry per BuffKey value: 0 = not dispellable, 1 = dispellable buff, 2 = dispellable
	/// debuff. Every BuffKey value used in the buff sheet must be below eMax, or filling it throws.
	/// </summary>
	public static byte[] arrBuffDebuff = new byte[(int)CALMENO.BuffKey.eMax];
	/// <summary>
	/// Static, so it outlives this component. Once it is true, every later Awake destroys its own
	/// GameObject and LoadData returns at once, which keeps the static tables from being filled
	/// twice.
	/// </summary>
	public static bool bLoaded = false;
	
	/// <summary>
	/// The first BData to wake loads everything; a later one destroys its GameObject, and the
	/// static data filled by the first stays in use.
	/// </summary>
	void Awake()
	{
		if(bLoaded)
		{
			Destroy(this.gameObject);
		}
		else
		{
			single = this;
			LoadData();
		}
	}
    
	/// <summary>
	/// Parses the sheets in a fixed order and sets bLoaded only at the end, so an exception partway
	/// through leaves bLoaded false with partly filled tables. The rebirth-store sheet must be read
	/// before the pack sheet, because the pack loop calls GetRebirthStore. Enum.Parse throws
	/// ArgumentException on any text that is not a member name, so a typo in an enum column stops
	/// loading.
	/// </summary>
	void LoadData()
	{
		if(bLoaded)
			return;

		for(int i = 0; i < _blueprint.sheets[0].list.Count; ++i)
		{
			DataBlueprint.Param data = _blueprint.sheets[0].list[i];
			CALMENO.BlueprintData data2 = new CALMENO.BlueprintData();
			data2.strID = data.Idx;
			data2.strName = data.Name;
			data2.strDesc = data.Desc;
			
			dictBlueprint.Add(data2.strID, data2);
		}
		
		// Unit rows. Enum columns must hold exact member names, and numeric grades are truncated
		// to byte.
		for(int i = 0; i < _unit.sheets[0].list.Count; ++i)
		{
			DataUnit.Param data = _unit.sheets[0].list[i];
			CALMENO.UnitData data2 = new CALMENO.UnitData();
			data2.sID = (short)data.Idx;
			data2.bLock = data.Lock;
			data2.bShowDic = data.ShowDic;
			data2.bEvent = data.Event;
			data2.bInherit = data.Inherit;
			data2.bBeEquip = data.BeEquip;
			data2.bHero = data.Hero;
			data2.nMinDifficult = data.MinDifficult;
			
			data2.eUnitType = (CALMENO.UnitType)System.Enum.Parse(typeof(CALMENO.UnitType), data.UnitType);
			data2.eElement = (CALMENO.Element)System.Enum.Parse(typeof(CALMENO.Element), data.Type);
			data2.eRace = (CALMENO.Race)System.Enum.Parse(typeof(CALMENO.Race), data.Race);
			data2.byGrade = (byte)data.Grade;
			data2.byShowGrade = (byte)data.ShowGrade;
			data2.nMetal = data.Mental;
			data2.fHPBase = data.HPBase;
			data2.fHPGrow = data.HPGrow;
			data2.fATKBase = data.AtkBase;
			data2.fATKGrow = data.AtkGrow;
			data2.fDEFBase = data.DefBase;
			data2.fDEFGrow = data.DefGrow;
			
			// All five sprite names come from the one Sprite column by suffix: a Sprite of bat
			// yields bat_idle01, bat_damage, bat_icon, bat_prisoner and bat_atk.
			data2.strController = data.Controller;
			data2.strSprite = data.Sprite + "_idle01";
			data2.strSpriteDead = data.Sprite + "_damage";
			data2.strIcon = data.Sprite + "_icon";
			data2.strPrisoner = data.Sprite + "_prisoner";
			data2.strAtk = data.Sprite + "_atk";
			
			data2.listStartSkill = new List<CALMENO.SkillKey>();
			// Only the exact text eNone means no start skills. Otherwise every comma-separated
			// name is parsed, so an empty piece from a trailing comma makes Enum.Parse throw.
			if(data.StartSkill != "eNone")
			{
				string[] strSplit = data.StartSkill.Split (',');
				for(int s = 0; s < strSplit.Length; ++s)
				{
					data2.listStartSkill.Add((CALMENO.SkillKey)System.Enum.Parse(typeof(CALMENO.SkillKey), strSplit[s]));
				}
			}
			data2.listRecipe = new List<short>();
			data2.dictRecipe = new Dictionary<short, int>();
			// Recipe is '-' for none, or a comma list of unit IDs that may repeat. listRecipe
			// keeps the order and the repeats, while dictRecipe counts them: 3,3,7 gives [3,3,7]
			// and {3:2, 7:1}. Empty pieces, such as one from a trailing comma, are skipped.
			if(!data.Recipe.Equals("-"))
			{
				string[] arrString = data.Recipe.Split(',');
				for(int r = 0; r < arrString.Length; ++r)
				{
					if(arrString[r].Length <= 0)
						continue;
					data2.listRecipe.Add(short.Parse(arrString[r]));

					short sKey = short.Parse(arrString[r]);
					if(data2.dictRecipe.ContainsKey(sKey))
						data2.dictRecipe[sKey] += 1;
					else
						data2.dictRecipe.Add(sKey, 1);
				}
			}

			dictUnit.Add(data2.sID, data2);
		}

		// Recreated before the buff loop, so turn-based keys come only from this sheet.
		listTurnBuff = new List<CALMENO.BuffKey>();
		for(int i = 0; i < _buff.sheets[0].list.Count; ++i)
		{
			DataBuff.Param data = _buff.sheets[0].list[i];
			CALMENO.BuffData data2 = new CALMENO.BuffData();
			data2.eID = (CALMENO.BuffKey)System.Enum.Parse(typeof(CALMENO.BuffKey), data.ID);
			
			data2.strReplace = data.Replace;
			data2.fDiminish = data.Diminish;
			data2.bBuff = data.Buff;
			data2.bDispel = data.Dispel;
			// Stores the code that IsBuff and IsDebuff read. A non-dispellable entry stores 0
			// whatever bBuff says, so it counts as neither buff nor debuff there.
			arrBuffDebuff[(int)data2.eID] = (byte)(data2.bDispel == false ? 0 : (data2.bBuff ? 1 : 2));
			
			if(data.Turnbase)
			{
				listTurnBuff.Add(data2.eID);
			}


			dictBuff.Add(data2.eID, data2);
		}
		

		// Skill rows. Learn and Lock together decide whether the skill joins listLearableSkill
		// after it is added.
		for(int i = 0; i < _skill.sheets[0].list.Count; ++i)
		{
			DataSkill.Param data = _skill.sheets[0].list[i];
			CALMENO.SkillData data2 = new CALMENO.SkillData();
			data2.eID = (CALMENO.SkillKey)System.Enum.Parse(typeof(CALMENO.SkillKey), data.Index);
			
			data2.eUnit = (CALMENO.UnitType)System.Enum.Parse(typeof(CALMENO.UnitType), data.User);
			data2.eType = (CALMENO.SkillType)System.Enum.Parse(typeof(CALMENO.SkillType), data.Type);
			data2.eTarget = (CALMENO.TargetFindType)System.Enum.Parse(typeof(CALMENO.TargetFindType), data.Target);
			data2.bLearnable = data.Learn;
			data2.fValueAtk = data.VATK;
			data2.fValue01 = data.Value01;
			data2.fValue02 = data.Value02;
			data2.fDamage = data.Damage;
			data2.fHeal = data.Heal;
			data2.fAtkFac = data.AtkFac;
			data2.fV1LvFac = data.V1LvFac;
			// A Repeat of 0 or below is raised to 1, so every skill repeats at least once.
			data2.nRepeat = Mathf.Max(1, data.Repeat);
			data2.nGrade = data.Grade;
			data2.nCharge = data.Charge;
			data2.bLock = data.Lock;
			// The literal None in Sound or Effect becomes an empty string.
			data2.strSound = data.Sound == "None" ? string.Empty : data.Sound;
			data2.strEffect = data.Effect == "None" ? string.Empty : data.Effect;


			// BuffID holds 'key,value' pairs separated by '/'; BLvFac is a comma list of factors
			// matched to the pairs by position. For k1,30/k2,5 with BLvFac 0.5, the keys are
			// [k1,k2], the values [30,5] and the factors [0.5,0]. A shorter BLvFac leaves the rest
			// at 0, and a longer one throws IndexOutOfRangeException. Any BuffID containing eNone
			// means no buffs.
			if(!data.BuffID.Contains ("eNone"))
			{
				string[] strSplit = data.BuffID.Split ('/');
				string[] strSplit2;
				string[] strLvFac = data.BLvFac.Split(',');

				data2.arrBuffKey = new CALMENO.BuffKey[strSplit.Length];
				data2.arrBuffValue = new int[strSplit.Length];
				data2.arrBuffAtkFac = new float[strSplit.Length];
				for(int s = 0; s < strSplit.Length; ++s)
				{
					strSplit2 = strSplit[s].Split(',');
					data2.arrBuffKey[s] = (CALMENO.BuffKey)System.Enum.Parse(typeof(CALMENO.BuffKey), strSplit2[0]);
					data2.arrBuffValue[s] = int.Parse(strSplit2[1]);
					data2.arrBuffAtkFac[s] = 0.0f;
				}
				
				for(int i2 = 0; i2 < strLvFac.Length; ++i2)
				{
					data2.arrBuffAtkFac[i2] = float.Parse(strLvFac[i2]);

				}
			}
			else
			{
				data2.arrBuffKey = new CALMENO.BuffKey[0];
				data2.arrBuffValue = new int[0];
			}
			// StartBuffID and SBLvFac use the same pair and factor layout as BuffID and BLvFac.
			if(!data.StartBuffID.Contains ("eNone"))
			{
				string[] strSplit = data.StartBuffID.Split ('/');
				string[] strSplit2;
				string[] strLvFac = data.SBLvFac.Split(',');
				
				
				data2.arrStartBuffKey = new CALMENO.BuffKey[strSplit.Length];
				data2.arrStartBuffValue = new int[strSplit.Length];
				data2.arrStartBuffAtkFac = new float[strSplit.Length];
				for(int s = 0; s < strSplit.Length; ++s)
				{
					strSplit2 = strSplit[s].Split(',');
					data2.arrStartBuffKey[s] = (CALMENO.BuffKey)System.Enum.Parse(typeof(CALMENO.BuffKey), strSplit2[0]);
					data2.arrStartBuffValue[s] = int.Parse(strSplit2[1]);
					data2.arrStartBuffAtkFac[s] = 0.0f;
				}
				
				for(int i2 = 0; i2 < strLvFac.Length; ++i2)
				{
					data2.arrStartBuffAtkFac[i2] = float.Parse(strLvFac[i2]);
				}
			}
			else
			{
				data2.arrStartBuffKey = new CALMENO.BuffKey[0];
				data2.arrStartBuffValue = new int[0];
			}

			// Immune and remove lists are buff names separated by '/'; a field that contains eNone
			// anywhere leaves its list empty.
			data2.listImmuneBuff = new List<CALMENO.BuffKey>();
			if(!data.ImmuneBuff.Contains ("eNone"))
			{
				string[] strSplit = data.ImmuneBuff.Split ('/');
				for(int s = 0; s < strSplit.Length; ++s)
				{
					data2.listImmuneBuff.Add((CALMENO.BuffKey)System.Enum.Parse(typeof(CALMENO.BuffKey), strSplit[s]));
				}
			}

			data2.listRemoveBuff = new List<CALMENO.BuffKey>();
			if(!data.RemoveBuff.Contains ("eNone"))
			{
				string[] strSplit = data.RemoveBuff.Split ('/');
				for(int s = 0; s < strSplit.Length; ++s)
				{
					data2.listRemoveBuff.Add((CALMENO.BuffKey)System.Enum.Parse(typeof(CALMENO.BuffKey), strSplit[s]));
				}
			}

			// The cooldown comes from the target type, not from the sheet: 4 for all allies or all
			// enemies, 6 for the battle hero or nearby units, 8 for dungeon-wide targets, and 2
			// for anything else.
			switch(data2.eTarget)
			{
			case CALMENO.TargetFindType.eAllAllies:
			case CALMENO.TargetFindType.eAllEnemies:
				data2.nCooldown = 4;
				break;
			case CALMENO.TargetFindType.eBattleHero:
			case CALMENO.TargetFindType.eNearEnemies:
			case CALMENO.TargetFindType.eNearAllies:
				data2.nCooldown = 6;
				break;
			case CALMENO.TargetFindType.eDungeonEnemies:
			case CALMENO.TargetFindType.eDungeonAllies:
				data2.nCooldown = 8;
				break;
			default:
				data2.nCooldown = 2;
				break;
			}



			dictSkill.Add(data2.eID, data2);
			
			if(data2.bLearnable && !data2.bLock)
			{
				listLearableSkill.Add(data2.eID);
			}

		}

		// Every strings sheet is loaded. Rows of the first sheet are keyed by ID alone, and rows
		// of later sheets get the sheet name as a prefix, so ID title on a sheet named ui becomes
		// ui_title.
		_stringXls = _strings;
		for(int s = 0; s < _strings.sheets.Count; ++s)
		{
			for(int i = 0; i < _strings.sheets[s].list.Count; ++i)
			{
				DataStrings.Param data = _strings.sheets[s].list[i];
				// Each key holds one text per language column in the order Kor, Jpn, Eng, zhCN,
				// zhTW; GetStrings indexes this order with GC.option.nLanguage. Literal
				// backslash-n sequences in the sheet become real line breaks.
				List<string> strString = new List<string>();
				strString.Add(data.Kor.Replace ("\\n", "\n"));
				strString.Add(data.Jpn.Replace ("\\n", "\n"));
				strString.Add(data.Eng.Replace ("\\n", "\n"));
				strString.Add(data.zhCN.Replace ("\\n", "\n"));
				strString.Add(data.zhTW.Replace ("\\n", "\n"));

                if (s == 0)
                {
                    // A repeated key is logged and then Add throws, so the log names the duplicate
                    // before loading stops.
                    if (dictString.ContainsKey(data.ID))
                        Debug.Log(data.ID + " 이미 있음");
					
					dictString.Add(data.ID, strString);
				}
				else
                {
                    if (dictString.ContainsKey(_strings.sheets[s].name + "_" + data.ID))
                        Debug.Log(_strings.sheets[s].name + "_" + data.ID + " 이미 있음");

					dictString.Add(_strings.sheets[s].name + "_" + data.ID, strString);
				}
			}
		}

		// Room rows. The Special column names a MawangKey, and Grade is truncated to byte.
		for(int i = 0; i < _roomkind.sheets[0].list.Count; ++i)
		{
			DataRoomKind.Param data = _roomkind.sheets[0].list[i];
			CALMENO.RoomData data2 = new CALMENO.RoomData();
			data2.eRoomKey = (CALMENO.RoomKey)System.Enum.Parse(typeof(CALMENO.RoomKey), data.Key);
			data2.eRoomType = (CALMENO.RoomType)System.Enum.Parse(typeof(CALMENO.RoomType), data.Type);
			data2.eMawang = (CALMENO.MawangKey)System.Enum.Parse(typeof(CALMENO.MawangKey), data.Special);
			data2.bLock = data.Lock;
			data2.bShowDic = data.ShowDic;
			data2.bInherit = data.Inherit;
			data2.nBatchHero = data.BatchH;
			data2.nBatchMonster = data.BatchM;
			data2.nExp = data.Exp;
			data2.fExpPow = data.ExpPw;
			data2.nMaxLevel = data.MaxLevel;	
			data2.fValue01 = data.Value1;
			data2.fGrow01 = data.Grow1;
			data2.fValue02 = data.Value2;
			data2.fGrow02 = data.Grow2;
			data2.fDamage = data.Damage;
			data2.fDamageGrow = data.DmgUp;
			data2.fDamageBonus = data.BonusFac;
			data2.strSound = data.Sound == "None" ? string.Empty : data.Sound;
			data2.strEffect = data.Effect == "None" ? string.Empty : data.Effect;

			data2.byGrade = (byte)data.Grade;
			data2.eBuffTarget = (CALMENO.TargetFindType)System.Enum.Parse(typeof(CALMENO.TargetFindType), data.BuffTarget);
			// bSlowTrap starts false. It is set only for trap rooms whose BuffBase carries eSlow
			// with a positive value.
			data2.bSlowTrap = false;
			data2.bTrap = data2.eRoomType == CALMENO.RoomType.eTrap;
			data2.nMinDifficult = data.MinDifficult;
			data2.bEvent = data.Event;
            		

			// BuffBase uses the same 'key,value/key,value' layout as skill buffs; eNone anywhere
			// in it means no buffs.
			if(!data.BuffBase.Contains("eNone"))
			{
				string[] strSplit = data.BuffBase.Split('/');
				string[] strSplit2;
				data2.arrBuffKey = new CALMENO.BuffKey[strSplit.Length];
				data2.arrBuffValue = new int[strSplit.Length];

				for(int s = 0; s < strSplit.Length; ++s)
				{
					strSplit2 = strSplit[s].Split(',');
					data2.arrBuffKey[s] = (CALMENO.BuffKey)System.Enum.Parse(typeof(CALMENO.BuffKey), strSplit2[0]);
					data2.arrBuffValue[s] = int.Parse(strSplit2[1]);
					if(data2.arrBuffKey[s] == CALMENO.BuffKey.eSlow && data2.arrBuffValue[s] > 0 && data2.eRoomType == CALMENO.RoomType.eTrap)
					{
						data2.bSlowTrap = true;
					}
				}
			}
			else
			{
				data2.arrBuffKey = new CALMENO.BuffKey[0];
				data2.arrBuffValue = new int[0];
			}
			// Growth per buff, sized to the buff count so its indices line up with arrBuffKey. A
			// BuffUpg of 0 leaves all growth at 0. Otherwise values fill in by position, so 2,1
			// for two buffs gives [2,1]; more values than buffs throws IndexOutOfRangeException.
			data2.arrBuffGrow = new int[data2.arrBuffKey.Length];
			if(!data.BuffUpg.Equals("0"))
			{
				string[] arrBuffGrowString = data.BuffUpg.Split(',');
				for(int bg = 0; bg < arrBuffGrowString.Length; ++bg)
				{
					data2.arrBuffGrow[bg] = int.Parse(arrBuffGrowString[bg]);
				}
			}
			
			data2.listRecipe = new List<CALMENO.RoomKey>();
			data2.dictRecipe = new Dictionary<CALMENO.RoomKey, int>();
			// Room recipes list RoomKey names, and repeats are counted in dictRecipe as with unit
			// recipes. Empty pieces are not skipped here, so a trailing comma makes Enum.Parse
			// throw.
			if(!data.Recipe.Equals("-"))
			{
				string[] arrString = data.Recipe.Split(',');
				for(int r = 0; r < arrString.Length; ++r)
				{
					data2.listRecipe.Add((CALMENO.RoomKey)System.Enum.Parse(typeof(CALMENO.RoomKey), arrString[r]));

					CALMENO.RoomKey key = (CALMENO.RoomKey)System.Enum.Parse(typeof(CALMENO.RoomKey), arrString[r]);
					if(data2.dictRecipe.ContainsKey(key))
						data2.dictRecipe[key] += 1;
					else
						data2.dictRecipe.Add(key, 1);
				}
			}

			data2.bPrison = data.Prison;
			data2.bAlter = data.Alter;
			dictRoomKind.Add(data2.eRoomKey, data2);
		}


		// Max and Reward are comma lists of integers, parsed with no '-' case, so each must hold
		// at least one number.
		for(int i = 0; i < _quest.sheets[0].list.Count; ++i)
		{
			DataQuest.Param data = _quest.sheets[0].list[i];
			CALMENO.QuestData data2 = new CALMENO.QuestData();
			data2.eType = (CALMENO.QuestType)System.Enum.Parse(typeof(CALMENO.QuestType), data.Type);
			data2.eCategory = (CALMENO.QuestCategory)System.Enum.Parse(typeof(CALMENO.QuestCategory), data.Category);
			data2.nDifficult = data.Difficult;
			data2.listMax = new List<int>();
			data2.listReward = new List<int>();
			string[] strSplit = data.Max.Split(',');
			string[] strSplit2 = data.Reward.Split(',');
			for(int s = 0; s < strSplit.Length; ++s)
			{
				data2.listMax.Add(int.Parse(strSplit[s]));
			}
			for(int s = 0; s < strSplit2.Length; ++s)
			{
				data2.listReward.Add(int.Parse(strSplit2[s]));
			}

			dictQuest.Add(data2.eType, data2);
		}

		for(int i = 0; i < _goddess.sheets[0].list.Count; ++i)
		{
			DataGoddess.Param data = _goddess.sheets[0].list[i];
			CALMENO.GoddessData data2 = new CALMENO.GoddessData();
			data2.eType = (CALMENO.GoddessType)System.Enum.Parse(typeof(CALMENO.GoddessType), data.Type);
			data2.bRepeat = data.Repeat;
			data2.fValue01 = data.Value01;
			data2.fValue02 = data.Value02;
			dictGoddress.Add(data2.eType, data2);
			if(data2.bRepeat)
				listRepeatGoddess.Add(data2);
		}

		for(int i = 0; i < _rebirthstore.sheets[0].list.Count; ++i)
		{
			DataRebirthStore.Param data = _rebirthstore.sheets[0].list[i];
			CALMENO.RebirthStoreData data2 = new CALMENO.RebirthStoreData();
			data2.eKey = (CALMENO.ValueKey)System.Enum.Parse(typeof(CALMENO.ValueKey), data.Key);
			data2.eCategory = (CALMENO.RebirthStoreCategory)System.Enum.Parse(typeof(CALMENO.RebirthStoreCategory), data.Category);
			data2.eSubCategory = (CALMENO.RebirthStoreCategory)System.Enum.Parse(typeof(CALMENO.RebirthStoreCategory), data.SubCategory);
			data2.nMax = data.Max;
			data2.nRate = data.Rate;
			data2.fValue = data.Value;
			data2.strValue = data.StrValue;
			data2.strNameVal = data.StrtName;
			data2.strDescVal = data.StrDesc;

			dictRebirthStore.Add(data2.eKey, data2);

			if(data2.eCategory == CALMENO.RebirthStoreCategory.eAbility)
				listRebirthStoreAbility.Add(data2.eKey);
		}

		for(int i = 0; i < _action.sheets[0].list.Count; ++i)
		{
			DataAction.Param data = _action.sheets[0].list[i];
			CALMENO.ActionData data2 = new CALMENO.ActionData();
			data2.eKey = (CALMENO.TaskKey)System.Enum.Parse(typeof(CALMENO.TaskKey), data.Key);
			data2.eType = (CALMENO.TaskType)System.Enum.Parse(typeof(CALMENO.TaskType), data.Type);
			data2.nRate = data.Rate;
			
			dictAction.Add(data2.eKey, data2);
			// Only eNormal actions add to nActionTotalRate, and eBossBattle is left out even if
			// its type is eNormal.
			if(data2.eKey != CALMENO.TaskKey.eBossBattle && data2.eType == CALMENO.TaskType.eNormal)
				nActionTotalRate += data2.nRate;
		}

		for(int i = 0; i < _relic.sheets[0].list.Count; ++i)
		{
			DataRelic.Param data = _relic.sheets[0].list[i];
			CALMENO.RelicData data2 = new CALMENO.RelicData();
			data2.eKey = (CALMENO.RelicKey)System.Enum.Parse(typeof(CALMENO.RelicKey), data.Key);
			data2.fValue01 = data.Value01;
			data2.fV1Lv = data.V1LV;
			data2.fValue02 = data.Value02;
			data2.fV2Lv = data.V2LV;
			data2.eMawang = (CALMENO.MawangKey)System.Enum.Parse(typeof(CALMENO.MawangKey), data.Special);
			data2.byGrade = (byte)data.Grade;
			data2.bRepaet = data.Repeat;
			data2.bLock = data.Lock;
			data2.bShowDic = data.ShowDic;
			data2.bLoop = data.Loop;
			data2.bEvent = data.Event;

			dictRelic.Add(data2.eKey, data2);
		}

		for(int i = 0; i < _egg.sheets[0].list.Count; ++i)
		{
			DataEgg.Param data = _egg.sheets[0].list[i];
			CALMENO.EggData data2 = new CALMENO.EggData();
			data2.sID = (short)data.Idx;
			data2.strSprite = data.Sprite;
			
			dictEgg.Add(data2.sID, data2);
		}

		for(int i = 0; i < _event.sheets[0].list.Count; ++i)
		{
			DataEvent.Param data = _event.sheets[0].list[i];
			CALMENO.EventData data2 = new CALMENO.EventData();
			data2.eKey = (CALMENO.EventKey)System.Enum.Parse(typeof(CALMENO.EventKey), data.Key);
			// Rows whose StartEvent equals their own Key are collected into listEventStart below,
			// the pool GetRandomEvent draws from.
			data2.eStartKey = (CALMENO.EventKey)System.Enum.Parse(typeof(CALMENO.EventKey), data.StartEvent);
			data2.bLock = data.Lock;
			data2.bRepeat = data.Repeat;
			data2.strDist01 = data.Dist01;
			data2.strDist02 = data.Dist02;
			data2.strDist03 = data.Dist03;
			// A Cmd column of '-' leaves that arrCmd field unassigned; any other value is split on
			// '/'.
			if(!data.Cmd01.Equals("-"))
				data2.arrCmd01 = data.Cmd01.Split('/');
			if(!data.Cmd02.Equals("-"))
				data2.arrCmd02 = data.Cmd02.Split('/');
			if(!data.Cmd03.Equals("-"))
				data2.arrCmd03 = data.Cmd03.Split('/');

			// Each SubDist array has exactly two slots that start as eNone. One part fills only
			// slot 0, and more than two '/' parts throws IndexOutOfRangeException.
			data2.arrSubDist01 = new CALMENO.EventKey[]{CALMENO.EventKey.eNone, CALMENO.EventKey.eNone};
			data2.arrSubDist02 = new CALMENO.EventKey[]{CALMENO.EventKey.eNone, CALMENO.EventKey.eNone};
			data2.arrSubDist03 = new CALMENO.EventKey[]{CALMENO.EventKey.eNone, CALMENO.EventKey.eNone};
			
			string[] strSplit = data.SubDIst01.Split ('/');
			string[] strSplit2;
			for (int s = 0; s < strSplit.Length; ++s) 
			{
				data2.arrSubDist01 [s] = (CALMENO.EventKey)System.Enum.Parse (typeof(CALMENO.EventKey), strSplit [s]);
			}
			// A terms column holds pieces of 'term' or 'term,value', separated by '/'. A piece
			// without a value stores an empty string, which keeps the term and value arrays the
			// same length: t1/t2,3 gives terms [t1,t2] and values ['', '3'].
			strSplit = data.CmdTerms01.Split ('/');
			data2.arrCmdTerms01 = new CALMENO.EventTerms[strSplit.Length];
			data2.arrCmdTermsValue01 = new string[data2.arrCmdTerms01.Length];
			for (int s = 0; s < strSplit.Length; ++s) 
			{
				strSplit2 = strSplit[s].Split (',');
				data2.arrCmdTerms01[s] = (CALMENO.EventTerms)System.Enum.Parse (typeof(CALMENO.EventTerms), strSplit2[0]);
				if(strSplit2.Length == 1)
				{
					data2.arrCmdTermsValue01 [s] = string.Empty;
				}
				else
				{
					data2.arrCmdTermsValue01 [s] = strSplit2[1];
				}
			}
			
			// Branches 2 and 3 repeat the layout of branch 1.
			strSplit = data.SubDist02.Split ('/');
			for (int s = 0; s < strSplit.Length; ++s) 
			{
				data2.arrSubDist02 [s] = (CALMENO.EventKey)System.Enum.Parse (typeof(CALMENO.EventKey), strSplit [s]);
			}
			strSplit = data.CmdTerms02.Split ('/');
			data2.arrCmdTerms02 = new CALMENO.EventTerms[strSplit.Length];	
			data2.arrCmdTermsValue02 = new string[data2.arrCmdTerms02.Length];
			for (int s = 0; s < strSplit.Length; ++s) 
			{
				strSplit2 = strSplit[s].Split (',');
				data2.arrCmdTerms02[s] = (CALMENO.EventTerms)System.Enum.Parse (typeof(CALMENO.EventTerms), strSplit2[0]);
				if(strSplit2.Length == 1)
				{
					data2.arrCmdTermsValue02 [s] = string.Empty;
				}
				else
				{
					data2.arrCmdTermsValue02 [s] = strSplit2[1];
				}
			}
			
			strSplit = data.SubDist03.Split ('/');
			for (int s = 0; s < strSplit.Length; ++s) 
			{
				data2.arrSubDist03 [s] = (CALMENO.EventKey)System.Enum.Parse (typeof(CALMENO.EventKey), strSplit [s]);
			}
			strSplit = data.CmdTerms03.Split ('/');
			data2.arrCmdTerms03 = new CALMENO.EventTerms[strSplit.Length];	
			data2.arrCmdTermsValue03 = new string[data2.arrCmdTerms03.Length];
			for (int s = 0; s < strSplit.Length; ++s) 
			{
				strSplit2 = strSplit[s].Split (',');
				data2.arrCmdTerms03[s] = (CALMENO.EventTerms)System.Enum.Parse (typeof(CALMENO.EventTerms), strSplit2[0]);
				if(strSplit2.Length == 1)
				{
					data2.arrCmdTermsValue03 [s] = string.Empty;
				}
				else
				{
					data2.arrCmdTermsValue03 [s] = strSplit2[1];
				}
			}
			
			// The event's own Terms column uses the same term and value layout.
			strSplit = data.Terms.Split ('/');
			data2.arrTerms = new CALMENO.EventTerms[strSplit.Length];
			data2.arrTermsValue = new string[data2.arrTerms.Length];
			for (int s = 0; s < strSplit.Length; ++s) 
			{
				strSplit2 = strSplit[s].Split (',');
				data2.arrTerms [s] = (CALMENO.EventTerms)System.Enum.Parse (typeof(CALMENO.EventTerms), strSplit2 [0]);
				if(strSplit2.Length == 1)
				{
					data2.arrTermsValue [s] = string.Empty;
				}
				else
				{
					data2.arrTermsValue [s] = strSplit2[1];
				}
			}
			data2.strSprite = data.Sprite;
			
			dictEvent.Add(data2.eKey, data2);
			if(data2.eStartKey == data2.eKey)
				listEventStart.Add(data2.eKey);
		}

		for(int i = 0; i < _levelup.sheets[0].list.Count; ++i)
		{
			DataLevelUp.Param data = _levelup.sheets[0].list[i];
			CALMENO.LevelUpData data2 = new CALMENO.LevelUpData();
			data2.eID = (CALMENO.LevelUpKey)System.Enum.Parse(typeof(CALMENO.LevelUpKey), data.Idx);
			data2.fValue = data.Value;
			data2.nCost = data.Cost;
			data2.nRate = data.Rate;
			
			dictLevelUp.Add(data2.eID, data2);
		}

		// Mawang rows. AvbSkin and SaleSkin are parsed without an eNone check; PreviewSkin, Power
		// and NoneSaleSkin treat the exact text eNone as empty.
		for(int i = 0; i < _mawang.sheets[0].list.Count; ++i)
		{
			DataMawang.Param data = _mawang.sheets[0].list[i];
			CALMENO.MawangData data2 = new CALMENO.MawangData();
			data2.eID = (CALMENO.MawangKey)System.Enum.Parse(typeof(CALMENO.MawangKey), data.Idx);
			data2.eDefSkinKey = (CALMENO.UnitSkinKey)System.Enum.Parse(typeof(CALMENO.UnitSkinKey), data.DefSkin);
			data2.listSkin = new List<CALMENO.UnitSkinKey>();
			string[] strSplit = data.AvbSkin.Split(',');
			for(int s = 0; s < strSplit.Length; ++s)
			{
				data2.listSkin.Add((CALMENO.UnitSkinKey)System.Enum.Parse (typeof(CALMENO.UnitSkinKey), strSplit[s]));
			}
			data2.listPreviewSkin = new List<CALMENO.UnitSkinKey>();
			if(data.PreviewSkin != "eNone")
			{
				strSplit = data.PreviewSkin.Split(',');
				for(int s = 0; s < strSplit.Length; ++s)
				{
					data2.listPreviewSkin.Add((CALMENO.UnitSkinKey)System.Enum.Parse (typeof(CALMENO.UnitSkinKey), strSplit[s]));
				}
			}

			data2.sMonID = (short)data.MonID;

			data2.listPower = new List<CALMENO.PowerKey>();
			if(data.Power != "eNone")
			{
				strSplit = data.Power.Split(',');
				for(int s = 0; s < strSplit.Length; ++s)
				{
					data2.listPower.Add((CALMENO.PowerKey)System.Enum.Parse (typeof(CALMENO.PowerKey), strSplit[s]));
				}
			}

			data2.listSaleSkin = new List<CALMENO.UnitSkinKey>();
			strSplit = data.SaleSkin.Split(',');
			for(int s = 0; s < strSplit.Length; ++s)
			{
				data2.listSaleSkin.Add((CALMENO.UnitSkinKey)System.Enum.Parse (typeof(CALMENO.UnitSkinKey), strSplit[s]));
			}
			data2.listNoneSaleSkin = new List<CALMENO.UnitSkinKey>();
			if(data.NoneSaleSkin != "eNone")
			{
				strSplit = data.NoneSaleSkin.Split(',');
				for(int s = 0; s < strSplit.Length; ++s)
				{
					data2.listNoneSaleSkin.Add((CALMENO.UnitSkinKey)System.Enum.Parse (typeof(CALMENO.UnitSkinKey), strSplit[s]));
				}
			}
			
			dictMawang.Add(data2.eID, data2);
		}

		for(int i = 0; i < _power.sheets[0].list.Count; ++i)
		{
			DataPower.Param data = _power.sheets[0].list[i];
			CALMENO.PowerData data2 = new CALMENO.PowerData();
			data2.eID = (CALMENO.PowerKey)System.Enum.Parse(typeof(CALMENO.PowerKey), data.ID);
			data2.eTarget = (CALMENO.TargetFindType)System.Enum.Parse(typeof(CALMENO.TargetFindType), data.Type);
			data2.strReplace = data.Replace;
			data2.fValue01 = data.V1;
			data2.fValue02 = data.V2;
			data2.fValue03 = data.V3;
			data2.fDmg = data.Dmg;
			data2.fAtk = data.ATK;
			data2.fValueAtk = data.VATK;
			data2.nMinLevel = data.MinLv;
			data2.nCost = data.Cost;
			data2.strSound = data.Sound == "None" ? string.Empty : data.Sound;
			data2.strEffect = data.Effect == "None" ? string.Empty : data.Effect;
			
			
			// Power buffs use the same 'key,value/key,value' layout, with no factor column.
			if(!data.Buff.Contains ("eNone"))
			{
				string[] strSplit = data.Buff.Split ('/');
				string[] strSplit2;
				
				data2.arrBuffKey = new CALMENO.BuffKey[strSplit.Length];
				data2.arrBuffValue = new int[strSplit.Length];

				for(int s = 0; s < strSplit.Length; ++s)
				{
					strSplit2 = strSplit[s].Split(',');
					data2.arrBuffKey[s] = (CALMENO.BuffKey)System.Enum.Parse(typeof(CALMENO.BuffKey), strSplit2[0]);
					data2.arrBuffValue[s] = int.Parse(strSplit2[1]);
				}
			}
			else
			{
				data2.arrBuffKey = new CALMENO.BuffKey[0];
				data2.arrBuffValue = new int[0];
			}
			
			data2.sUserID = (short)data.User;
			
			dictPower.Add(data2.eID, data2);
		}

		for(int i = 0; i < _startoption.sheets[0].list.Count; ++i)
		{
			DataStartOption.Param data = _startoption.sheets[0].list[i];
			CALMENO.StartOptionData data2 = new CALMENO.StartOptionData();
			data2.eKey = (CALMENO.EventKey)System.Enum.Parse(typeof(CALMENO.EventKey), data.Key);
			
			if(!data.Cmd.Equals("-"))
				data2.arrCmd = data.Cmd.Split('/');

			
			// Same two-slot SubDist layout as events, so more than two parts throws.
			data2.arrSubDist = new CALMENO.EventKey[]{CALMENO.EventKey.eNone, CALMENO.EventKey.eNone};
			string[] strSplit = data.SubDist.Split('/');
			for(int s = 0; s < strSplit.Length; ++s)
			{
				data2.arrSubDist[s] = (CALMENO.EventKey)System.Enum.Parse(typeof(CALMENO.EventKey), strSplit[s]);
			}
			
			dictStartOption.Add(data2.eKey, data2);
		}

		for(int i = 0; i < _equipment.sheets[0].list.Count; ++i)
		{
			DataEquipment.Param data = _equipment.sheets[0].list[i];
			CALMENO.EquipmentData data2 = new CALMENO.EquipmentData();
			data2.sID = (short)data.Id;
			data2.bLock = data.Lock;
			data2.bShowDic= data.ShowDic;
			data2.sOriginMonID = (short)data.Origin;
			data2.nHP = data.HP;
			data2.nAttack = data.Attack;
			data2.bEvent = data.Event;
			data2.nDefence = data.Defence;
			data2.strIcon = data.Icon;
			data2.byGrade = (byte)data.Grade;
            
			// Skill is Random for a random skill, '-' for none, or a comma list of SkillKey names;
			// only the list case appends to listSkill.
			if(!data.Skill.Equals ("Random") && !data.Skill.Equals("-"))
			{
				string[] strSplit = data.Skill.Split (',');
				
				for(int s = 0; s < strSplit.Length; ++s)
				{
					data2.listSkill.Add((CALMENO.SkillKey)System.Enum.Parse (typeof(CALMENO.SkillKey), strSplit[s]));
				}
			}
			else if(data.Skill.Equals("Random"))
			{
				data2.bRandomSkill = true;
			}
			
			dictEquipment.Add(data2.sID, data2);
		}

		for(int i = 0; i < _mwrebirthchar.sheets[0].list.Count; ++i)
		{
			DataMWRebirthChar.Param data = _mwrebirthchar.sheets[0].list[i];
			CALMENO.MWRebirthCharData data2 = new CALMENO.MWRebirthCharData();
			data2.eID = (CALMENO.MWRebirthKey)System.Enum.Parse(typeof(CALMENO.MWRebirthKey), data.Index);
			data2.eMawang = (CALMENO.MawangKey)System.Enum.Parse(typeof(CALMENO.MawangKey), data.Mawang);
			data2.nLv = data.Lv;
			data2.fValue01 = data.Value;
			data2.fValue02 = data.V2;
			
			dictMWRebirthChar.Add(data2.eID, data2);
		}

		for(int i = 0; i < _bossbattle.sheets[0].list.Count; ++i)
		{
			DataBossBattle.Param data = _bossbattle.sheets[0].list[i];
			CALMENO.BossBattleData data2 = new CALMENO.BossBattleData();
			// Boss battles are keyed by the Cnt column. The minion list starts with the single
			// Hero column.
			data2.nBBCount = data.Cnt;
			data2.sBossID = (short)data.Boss;
			data2.listMinionSID = new List<short>();
			data2.listMinionSID.Add((short)data.Hero);
			data2.listGoddess = new List<CALMENO.GoddessType>();
			data2.listValue01 = new List<float>();
			data2.listValue02 = new List<float>();
			// GoddessKeys holds 'type,v1,v2' groups separated by '/', and every group needs all
			// three parts. g1,1.5,2/g2,0,1 yields types [g1,g2], listValue01 [1.5,0] and
			// listValue02 [2,1].
			string[] goddessKeySplit = data.GoddessKeys.Split('/');
			for(int j = 0; j < goddessKeySplit.Length; ++j)
			{
				string[] tempSplit = goddessKeySplit[j].Split(',');
				data2.listGoddess.Add((CALMENO.GoddessType)System.Enum.Parse(typeof(CALMENO.GoddessType), tempSplit[0]));
				data2.listValue01.Add(float.Parse(tempSplit[1]));
				data2.listValue02.Add(float.Parse(tempSplit[2]));
			}
			
			dictBossBattle.Add(data2.nBBCount, data2);
		}

		for(int i = 0; i < _actionstore.sheets[0].list.Count; ++i)
		{
			DataActionStore.Param data = _actionstore.sheets[0].list[i];
			CALMENO.ActionStoreData data2 = new CALMENO.ActionStoreData();
			data2.eKey = (CALMENO.ActionStoreKey)System.Enum.Parse(typeof(CALMENO.ActionStoreKey), data.key);
			data2.eType = (CALMENO.TaskKey)System.Enum.Parse(typeof(CALMENO.TaskKey), data.type);
			data2.nPrice = data.price;
			data2.nInc = data.inc;
			data2.bActive = data.Active;
			
			dictActionStore.Add(data2.eKey, data2);
		}

		// Keyed by Level alone, so two rows with the same level but different DiffType throw on
		// Add.
		for(int i = 0; i < _difficult.sheets[0].list.Count; ++i)
		{
			DataDifficult.Param data = _difficult.sheets[0].list[i];
			CALMENO.DifficultData data2 = new CALMENO.DifficultData();
			data2.eType = (CALMENO.DifficultType)System.Enum.Parse(typeof(CALMENO.DifficultType), data.DiffType);
			data2.nLevel = data.Level;
			data2.fValue = data.Value;
			data2.fExp = data.Exp;
			
			dictDifficult.Add(data2.nLevel, data2);
		}

		for(int i = 0; i < _rebirthstorepack.sheets[0].list.Count; ++i)
		{
			DataRebirthStorePack.Param data = _rebirthstorepack.sheets[0].list[i];
			CALMENO.RebirthStorePackData data2 = new CALMENO.RebirthStorePackData();
			data2.eKey = (CALMENO.ValueKey)System.Enum.Parse(typeof(CALMENO.ValueKey), data.Key);
			data2.bLock = data.Lock;
			data2.nNeedOpen = data.NeedOpen;
			data2.nCost = data.Cost;
			data2.nRefund = data.Refund; 
			data2.bNew = data.New;
			data2.eCategory = (CALMENO.RebirthStoreCategory)System.Enum.Parse(typeof(CALMENO.RebirthStoreCategory), data.Category);
			data2.listDetail = new List<CALMENO.ValueKey>();
			data2.dictDetail = new Dictionary<CALMENO.RebirthStoreCategory, List<CALMENO.ValueKey>>();
			// Detail lists the store items in the pack. Each key is also grouped under its own
			// rebirth-store category, which needs dictRebirthStore filled first. k1,k2,k3, with k1
			// and k3 in category A and k2 in B, gives listDetail [k1,k2,k3] and dictDetail
			// {A:[k1,k3], B:[k2]}.
			string[] tempSplit = data.Detail.Split (',');
			for(int j = 0; j < tempSplit.Length; ++j)
			{
				CALMENO.ValueKey eKey = (CALMENO.ValueKey)System.Enum.Parse(typeof(CALMENO.ValueKey), tempSplit[j]);
				data2.listDetail.Add(eKey);
				CALMENO.RebirthStoreData data3 = GetRebirthStore(eKey);
				if(!data2.dictDetail.ContainsKey(data3.eCategory))
					data2.dictDetail.Add(data3.eCategory, new List<CALMENO.ValueKey>());

				data2.dictDetail[data3.eCategory].Add(eKey);
			}
			
			dictRebirthStorePack.Add(data2.eKey, data2);
		}

		for(int i = 0; i < _unitskin.sheets[0].list.Count; ++i)
		{
			DataUnitSkin.Param data = _unitskin.sheets[0].list[i];
			CALMENO.UnitSkinData data2 = new CALMENO.UnitSkinData();
			data2.eKey = (CALMENO.UnitSkinKey)System.Enum.Parse(typeof(CALMENO.UnitSkinKey), data.Key);
			data2.eType = (CALMENO.UnitSkinType)System.Enum.Parse(typeof(CALMENO.UnitSkinType), data.Type);
			data2.strController = data.Controller;
			data2.strSprite = data.Sprite;
			data2.sUnitIdx = (short)data.UnitIdx;

			
			dictUnitSkin.Add(data2.eKey, data2);
		}

		for(int i = 0; i < _heroupgradecard.sheets[0].list.Count; ++i)
		{
			DataHeroUpgradeCard.Param data = _heroupgradecard.sheets[0].list[i];
			CALMENO.HeroUpgradeCardData data2 = new CALMENO.HeroUpgradeCardData();
			data2.eKey = (CALMENO.HeroUpgradeKey)System.Enum.Parse(typeof(CALMENO.HeroUpgradeKey), data.Key);
			data2.fValue = data.Value;
			data2.nBonus = data.Bonus;
			
			// A '-' in Buff, Icon or Invoke maps to that enum's eNone.
			if(!data.Buff.Equals(("-")))
			{
				data2.eBuffkey = (CALMENO.BuffKey)System.Enum.Parse(typeof(CALMENO.BuffKey), data.Buff);
			}
			else
			{
				data2.eBuffkey = CALMENO.BuffKey.eNone;
			}
			
			if(!data.Icon.Equals(("-")))
			{
				data2.eBuffIcon = (CALMENO.BuffKey)System.Enum.Parse(typeof(CALMENO.BuffKey), data.Icon);
			}
			else
			{
				data2.eBuffIcon = CALMENO.BuffKey.eNone;
			}
			
			data2.eUserType = (CALMENO.UnitType)System.Enum.Parse(typeof(CALMENO.UnitType), data.User);
			
			if(!data.Invoke.Equals(("-")))
			{
				data2.eInvokeType = (CALMENO.BuffInvoke)System.Enum.Parse(typeof(CALMENO.BuffInvoke), data.Invoke);
			}
			else
			{
				data2.eInvokeType = CALMENO.BuffInvoke.eNone;
			}
			
			data2.nStep = data.Step;
			data2.strSprite = data.Sprite;
			data2.bActive = data.Active;
			
			data2.eCmd = (CALMENO.HeroUpgradeCmd)System.Enum.Parse(typeof(CALMENO.HeroUpgradeCmd), data.Cmd);
			data2.str = data.String;

			dictHeroUpgrade.Add(data2.eKey, data2);
		}

		for(int i = 0; i < _challengebattle.sheets[0].list.Count; ++i)
		{
			DataChallengeBattle.Param data = _challengebattle.sheets[0].list[i];
			CALMENO.ChallengeBattleData data2 = new CALMENO.ChallengeBattleData();
			data2.eKey = (CALMENO.ChallengeBattleKey)System.Enum.Parse(typeof(CALMENO.ChallengeBattleKey), data.Key);
			data2.nClear = data.Clear;
			data2.fExpBonus = data.ExpBonus;

			data2.listDifficult = new List<int>();
			string[] strSplit = data.Difficult.Split(',');
			for(int j = 0; j < strSplit.Length; ++j)
			{
				data2.listDifficult.Add(int.Parse(strSplit[j]));
			}
			data2.listReward = new List<string>();
			data2.listRewardType = new List<CALMENO.ItemType>();
			data2.listRewardCnt = new List<int>();

			// Rewards are appended in the order easy, normal, hard, so indices 0, 1 and 2 of
			// listRewardType, listReward and listRewardCnt mean those tiers. The nTotal properties
			// and PlayerUnlockDataSetting read indices 1 and 2. Each Reward column is
			// 'itemType,value', and the value is kept as text.
			string[] strSplit2 = data.RewardEasy.Split(',');
			data2.listRewardType.Add((CALMENO.ItemType)System.Enum.Parse(typeof(CALMENO.ItemType), strSplit2[0]));
			data2.listReward.Add(strSplit2[1]);
			data2.listRewardCnt.Add(data.RewardEasyCnt);

			strSplit2 = data.RewardNormal.Split(',');
			data2.listRewardType.Add((CALMENO.ItemType)System.Enum.Parse(typeof(CALMENO.ItemType), strSplit2[0]));
			data2.listReward.Add(strSplit2[1]);
			data2.listRewardCnt.Add(data.RewardNormalCnt);

			strSplit2 = data.RewardHard.Split(',');
			data2.listRewardType.Add((CALMENO.ItemType)System.Enum.Parse(typeof(CALMENO.ItemType), strSplit2[0]));
			data2.listReward.Add(strSplit2[1]);
			data2.listRewardCnt.Add(data.RewardHardCnt);
			
			dictChallengeBattle.Add(data2.eKey, data2);
		}

		for(int i = 0; i < _book.sheets[0].list.Count; ++i)
		{
			DataBook.Param data = _book.sheets[0].list[i];
			CALMENO.BookData data2 = new CALMENO.BookData();
			data2.eKey = (CALMENO.BookKey)System.Enum.Parse(typeof(CALMENO.BookKey), data.Key);
			data2.fValue = data.V1;

			// Book buffs use the same pair layout, stored in arrBuffVal.
			if(!data.Buff.Contains ("eNone"))
			{
				string[] strSplit = data.Buff.Split ('/');
				string[] strSplit2;
				
				data2.arrBuffKey = new CALMENO.BuffKey[strSplit.Length];
				data2.arrBuffVal = new int[strSplit.Length];
				
				for(int s = 0; s < strSplit.Length; ++s)
				{
					strSplit2 = strSplit[s].Split(',');
					data2.arrBuffKey[s] = (CALMENO.BuffKey)System.Enum.Parse(typeof(CALMENO.BuffKey), strSplit2[0]);
					data2.arrBuffVal[s] = int.Parse(strSplit2[1]);
				}
			}
			else
			{
				data2.arrBuffKey = new CALMENO.BuffKey[0];
				data2.arrBuffVal = new int[0];
			}

			data2.nClear = data.Clear;
			data2.bLock = data.Lock;
			data2.nMaxRead = data.MaxRead;
			data2.byGrade = (byte)data.Garde;
			data2.nVolume = data.Volume;

			// A PreRead of '-' means no prerequisite; RefreshAbleBook treats eNone as always met.
			if(data.PreRead.Equals("-"))
				data2.ePreRead = CALMENO.BookKey.eNone;
			else
				data2.ePreRead = (CALMENO.BookKey)System.Enum.Parse(typeof(CALMENO.BookKey), data.PreRead);
			
			data2.strNameKey = data.NameKey;
			data2.strDescKey = data.DescKey;
			// The total read count starts at the Clear column's value.
			data2.nTotalReadCnt = data2.nClear;
			
			dictBook.Add(data2.eKey, data2);
			
		}

		for(int i = 0; i < _torturetool.sheets[0].list.Count; ++i)
		{
			DataTortureTool.Param data = _torturetool.sheets[0].list[i];
			CALMENO.TortureToolData data2 = new CALMENO.TortureToolData();
			data2.eKey = (CALMENO.TortureToolKey)System.Enum.Parse(typeof(CALMENO.TortureToolKey), data.Key);
			data2.bBasic = data.Basic;
			data2.nDay = data.Day;
			data2.fValue = data.Value;

			dictTortureTool.Add(data2.eKey, data2);
			if(data2.bBasic)
				listBasicTortureTool.Add(data2.eKey);
		}

		for(int i = 0; i < _tortureeffect.sheets[0].list.Count; ++i)
		{
			DataTortureEffect.Param data = _tortureeffect.sheets[0].list[i];
			CALMENO.TortureEffectData data2 = new CALMENO.TortureEffectData();
			data2.sHeroID = (short)data.HeroID;
			// Each of the six reaction columns becomes its own list of tool keys; GetTortureEffect
			// checks them in a fixed priority order.
			data2.listBad = ParseTortureToolKeys(data.Bad);
			data2.listBest = ParseTortureToolKeys(data.Best);
			data2.listFail = ParseTortureToolKeys(data.Fail);
			data2.listImmune = ParseTortureToolKeys(data.Immune);
			data2.listNice = ParseTortureToolKeys(data.Nice);
			data2.listNormal = ParseTortureToolKeys(data.Normal);

			dictTortureEffect.Add(data2.sHeroID, data2);
		}

		for(int i = 0; i < _world.sheets[0].list.Count; ++i)
		{
			DataWorld.Param data = _world.sheets[0].list[i];
			CALMENO.WorldData data2 = new CALMENO.WorldData();
			data2.eKey = (CALMENO.WorldKey)System.Enum.Parse(typeof(CALMENO.WorldKey), data.Key);
			data2.fValue = data.Value;
			data2.nChance = data.Chance;
			data2.eBuff = (CALMENO.BuffKey)System.Enum.Parse(typeof(CALMENO.BuffKey), data.Buff);
			data2.bReduceNormal = data.ReduceNormal;
			data2.bLock = data.Lock;

			dictWorld.Add(data2.eKey, data2);
			// Only unlocked world rows add to nWorldTotalChance; PlayerUnlockDataSetting sums the
			// chances of worlds the player has unlocked into GC.nUnlockWorldChance instead.
			if(!data2.bLock)
				nWorldTotalChance += data2.nChance;
		}

		// bLoaded is set before the two calls that read the finished dictionaries and GC.current;
		// RefreshGameData needs a row for eDarkRoad.
		bLoaded = true;
		ResetMWUnlockItem();
		RefreshGameData();
	}

	/// <summary>
	/// Turns a comma list of TortureToolKey names into a list. Only the exact text eNone gives an
	/// empty list; any name that is not a member throws.
	/// </summary>
	static List<CALMENO.TortureToolKey> ParseTortureToolKeys(string strValue)
	{
		List<CALMENO.TortureToolKey> listReturn = new List<CALMENO.TortureToolKey>();
		if(strValue.Equals("eNone"))
			return listReturn;

		string[] strSplit = strValue.Split(',');
		for(int s = 0; s < strSplit.Length; ++s)
		{
			listReturn.Add((CALMENO.TortureToolKey)System.Enum.Parse(typeof(CALMENO.TortureToolKey), strSplit[s]));
		}
		return listReturn;
	}
	
    public static CALMENO.QuestData GetQuest(CALMENO.QuestType eType)
    {
        return dictQuest[eType];
    }

	public static	CALMENO.BlueprintData	GetBlueprint(string strID)
	{
		return dictBlueprint[strID];
	}
	public static	CALMENO.UnitData GetUnit(short sID)
	{
		return dictUnit[sID];
	}
	public static	CALMENO.SkillData	GetSkill(CALMENO.SkillKey eID)
	{
		return dictSkill[eID];
	}

	public static CALMENO.RoomData GetRoom(CALMENO.RoomKey eType)
	{
		return dictRoomKind[eType];
	}

	/// <summary>
	/// Falls back instead of throwing. An unknown ID returns the ID itself, so missing text shows
	/// its key. A language index not below the list's count uses entry 0, and with five texts
	/// stored per key, index 4 is the last that reads its own column.
	/// </summary>
	public static	string	GetStrings(string strID)
	{
		if(!dictString.ContainsKey(strID))
			return strID;
		if(dictString[strID].Count <= GC.option.nLanguage)
			return dictString[strID][0];
		return dictString[strID][GC.option.nLanguage];
	}

	/// <summary>
	/// Linear search of listTurnBuff, which LoadData filled from the Turnbase column.
	/// </summary>
	public static bool	IsTurnbaseBuff(CALMENO.BuffKey eID)
	{
		return listTurnBuff.Contains(eID);
	}

	/// <summary>
	/// Reads the code the buff loop stored; keys absent from the buff sheet stay 0, which is
	/// neither buff nor debuff.
	/// </summary>
	public static bool IsBuff(CALMENO.BuffKey eID)
	{
		return arrBuffDebuff[(int)eID] == 1;
	}

	public static bool IsDebuff(CALMENO.BuffKey eID)
	{
		return arrBuffDebuff[(int)eID] == 2;
	}

	public static CALMENO.RebirthStoreData GetRebirthStore(CALMENO.ValueKey eKey)
	{
		return dictRebirthStore[eKey];
	}

	public static CALMENO.ActionData GetAction(CALMENO.TaskKey eKey)
	{
		return dictAction[eKey];
	}
	
	public static CALMENO.EggData GetEgg(short sID)
	{
		return dictEgg[sID];
	}

	/// <summary>
	/// Keeps unlocked non-recipe monsters whose byShowGrade lies in the inclusive range and that
	/// are not in GC.listAbsentMonster; monsters in listUnlockModiMonster are never returned.
	/// </summary>
	public static List<CALMENO.UnitData> GetMonsterByGrade(byte byGradeMin, byte byGradeMax)
	{
		List<CALMENO.UnitData> listReturn = new List<CALMENO.UnitData>();
		for(int i = 0; i < listUnlockMonster.Count; ++i)
		{
			if(GC.listAbsentMonster.Contains(listUnlockMonster[i].sID) || listUnlockMonster[i].byShowGrade < byGradeMin || listUnlockMonster[i].byShowGrade > byGradeMax)
				continue;
			listReturn.Add (listUnlockMonster[i]);
		}
		
		return listReturn;
	}

	/// <summary>
	/// The upper grade bound is min(20, GC.nBossBattle), plus 5 for eSpecialBattle and plus 10 once
	/// GC.nDifficult exceeds 20. With nBossBattle 7, a special battle and difficulty 25, the bound
	/// is 7+5+10 = 22. The lower bound is 0, so it never excludes a byte grade.
	/// </summary>
	public static List<CALMENO.UnitData> GetHeroByGrade(CALMENO.TaskKey eBattleKind)
	{
		byte byGradeMin = 0;
		byte byGradeMax = 0;
		byGradeMax = (byte)Mathf.Min (20, GC.nBossBattle);
		if(eBattleKind == CALMENO.TaskKey.eSpecialBattle)
			byGradeMax += 5;

		if(GC.nDifficult > 20)
			byGradeMax += 10;


		List<CALMENO.UnitData> listReturn = new List<CALMENO.UnitData>();
		for(int i = 0; i < listHero.Count; ++i)
		{
			if(listHero[i].byShowGrade < byGradeMin || listHero[i].byShowGrade > byGradeMax)
				continue;
			// Heroes whose nMinDifficult exceeds the current difficulty are skipped. Special
			// battles then exclude eHeroGeneral, and every other battle kind excludes
			// eHeroSpecial.
			if(listHero[i].nMinDifficult > GC.nDifficult)
				continue;
			if(eBattleKind == CALMENO.TaskKey.eSpecialBattle && listHero[i].eUnitType == CALMENO.UnitType.eHeroGeneral)
				continue;
			if(eBattleKind != CALMENO.TaskKey.eSpecialBattle && listHero[i].eUnitType == CALMENO.UnitType.eHeroSpecial)
				continue;
			listReturn.Add (listHero[i]);
		}
		
		return listReturn;
	}

	public static CALMENO.BuffData GetBuff(CALMENO.BuffKey eID)
	{
		return dictBuff[eID];
	}
	
	public static CALMENO.RelicData GetRelic(CALMENO.RelicKey eKey)
	{
		return dictRelic[eKey];
	}
	
	public static CALMENO.EventData GetEvent(CALMENO.EventKey eKey)
	{
		return dictEvent[eKey];
	}

	public static CALMENO.StartOptionData GetStartOption(CALMENO.EventKey eKey)
	{
		return dictStartOption[eKey];
	}

	/// <summary>
	/// Calls GC.RefreshAbsentEvent before reading GC.listAbsentEvent, then indexes the remaining
	/// start events with GC.GetRandom(0, count). If every start event is absent, the list is empty
	/// and the indexing throws.
	/// </summary>
	public static CALMENO.EventData GetRandomEvent()
	{
		GC.RefreshAbsentEvent();
		List<CALMENO.EventKey> listEventSelectable = new List<CALMENO.EventKey>();
		for(int i = 0; i < listEventStart.Count; ++i)
		{
			if(GC.listAbsentEvent.Contains(listEventStart[i]))
				continue;

			listEventSelectable.Add(listEventStart[i]);
		}

		return GetEvent(listEventSelectable[GC.GetRandom(0, listEventSelectable.Count)]);
	}

	/// <summary>
	/// Keeps relics of exactly the given grade that are not absent. A relic with an eMawang other
	/// than eNone is kept only when it matches GC.current.eMawang.
	/// </summary>
	public static List<CALMENO.RelicData> GetUnlockRelicByGrade(byte byGrade)
	{
		List<CALMENO.RelicData> listReturn = new List<CALMENO.RelicData>();
		for(int i = 0; i < listUnlockRelic.Count; ++i)
		{
			if(GC.listAbsentRelic.Contains(listUnlockRelic[i].eKey))
				continue;
			if(listUnlockRelic[i].byGrade != byGrade)
				continue;
			if(listUnlockRelic[i].eMawang != CALMENO.MawangKey.eNone && listUnlockRelic[i].eMawang != GC.current.eMawang)
				continue;
			listReturn.Add(listUnlockRelic[i]);
		}
		return listReturn;
	}

	/// <summary>
	/// Repeat relics are split by grade. This method keeps grade 2 and below, and the boss variant
	/// below keeps grade 3 and up, so together they cover every grade. Both use the same absent and
	/// mawang filters as GetUnlockRelicByGrade.
	/// </summary>
	public static List<CALMENO.RelicKey> GetUnlockRepeatRelic()
	{
		List<CALMENO.RelicKey> listReturn = new List<CALMENO.RelicKey>();
		for(int i = 0; i < listUnlockRepeatRelic.Count; ++i)
		{
			if(GC.listAbsentRelic.Contains(listUnlockRepeatRelic[i].eKey))
				continue;
			if(listUnlockRepeatRelic[i].byGrade > 2)
				continue;
			if(listUnlockRepeatRelic[i].eMawang != CALMENO.MawangKey.eNone && listUnlockRepeatRelic[i].eMawang != GC.current.eMawang)
				continue;
			listReturn.Add(listUnlockRepeatRelic[i].eKey);
		}
		return listReturn;
	}

	public static List<CALMENO.RelicKey> GetUnlockRepeatBossRelic()
	{
		List<CALMENO.RelicKey> listReturn = new List<CALMENO.RelicKey>();
		for(int i = 0; i < listUnlockRepeatRelic.Count; ++i)
		{
			if(GC.listAbsentRelic.Contains(listUnlockRepeatRelic[i].eKey))
				continue;
			if(listUnlockRepeatRelic[i].byGrade < 3)
				continue;
			if(listUnlockRepeatRelic[i].eMawang != CALMENO.MawangKey.eNone && listUnlockRepeatRelic[i].eMawang != GC.current.eMawang)
				continue;
			listReturn.Add(listUnlockRepeatRelic[i].eKey);
		}
		return listReturn;
	}

	/// <summary>
	/// eNext maps to three spaces rather than a looked-up string. Other commands use the key
	/// COMMAND_ plus the enum name, which GetStrings returns unchanged if no row has it.
	/// </summary>
	public static string GetEventCmdMsg(CALMENO.EventCmd eCmd)
	{
		if(eCmd == CALMENO.EventCmd.eNext)
			return "   ";
		return GetStrings("COMMAND_" + eCmd.ToString());
	}

	/// <summary>
	/// Shrines come from listUnlockShrine and every other type from listUnlockRoom; both are
	/// filtered by exact type and GC.listAbsentRoom. Recipe rooms in listUnlockModiRoom are never
	/// returned.
	/// </summary>
	public static List<CALMENO.RoomData> GetUnlockRoomByType(CALMENO.RoomType eType)
	{
		List<CALMENO.RoomData> listReturn = new List<CALMENO.RoomData>();
		List<CALMENO.RoomData> listSource = null;
		if(eType == CALMENO.RoomType.eShrine)
			listSource = listUnlockShrine;
		else
			listSource = listUnlockRoom;

		for(int i = 0; i < listSource.Count; ++i)
		{
			if(listSource[i].eRoomType != eType)
				continue;
			if(GC.listAbsentRoom.Contains(listSource[i].eRoomKey))
				continue;
			listReturn.Add(listSource[i]);
		}
		
		return listReturn;
	}
	
	public static	CALMENO.LevelUpData	GetLevelUp(CALMENO.LevelUpKey eID)
	{
		return dictLevelUp[eID];
	}

	
	/// <summary>
	/// Unlocked non-recipe rooms of exactly one grade, minus absent rooms.
	/// </summary>
	public static List<CALMENO.RoomData> GetRoomByGrade(byte byGrade)
	{
		List<CALMENO.RoomData> listReturn = new List<CALMENO.RoomData>();
		for(int i = 0; i < listUnlockRoom.Count; ++i)
		{
			if(listUnlockRoom[i].byGrade != byGrade)
				continue;
			if(GC.listAbsentRoom.Contains(listUnlockRoom[i].eRoomKey))
				continue;
			listReturn.Add (listUnlockRoom[i]);
		}
		
		return listReturn;
	}

	/// <summary>
	/// Copies the list into an array and uses the array overload.
	/// </summary>
	public static byte GetRandomRoomGrade(List<int> listGrade)
	{
		int[] arrGrade = new int[listGrade.Count];
		for(int i = 0; i < listGrade.Count; ++i)
		{
			arrGrade[i] = listGrade[i];
		}
		
		return GetRandomRoomGrade (arrGrade);
	}

	// 동일 포인트 사용하려고 공용함수로 따로 뺌.
	public static byte GetRandomRoomGrade(int[] arrGrade)
	{
		// Weighted pick: the weights of the listed grades are laid end to end, and the draw
		// selects the band it falls in. For grades {1,2,3} the weights are 35, 10 and 3, summing
		// to 48, so a draw of 0-34 gives 1, 35-44 gives 2 and 45-47 gives 3. A draw at or above
		// the sum returns the last grade, and the final return covers a draw that fits no band.
		int nSum = 0;
		for(int a = 0; a < arrGrade.Length; ++a)
		{
			nSum += aryRoomGradeRate[arrGrade[a]];
		}
		int nRand = GC.GetRandom(0, nSum);
		int nTemp = 0;
		
		if(nRand >= nSum)
			return (byte)arrGrade[arrGrade.Length-1];
		
		for(int a = 0; a < arrGrade.Length; ++a)
		{
			if(nTemp <= nRand && nRand < nTemp + aryRoomGradeRate[arrGrade[a]])
			{
				return (byte)arrGrade[a];
			}
			nTemp += aryRoomGradeRate[arrGrade[a]];
		}
		return (byte)arrGrade[0];
	}

	/// <summary>
	/// The same weighted pick as GetRandomRoomGrade, but with aryGradeRate; the two tables hold the
	/// same weights here, so the two methods differ only if one table is edited.
	/// </summary>
	public static byte GetRandomGrade(int[] arrGrade)
	{
		int nSum = 0;
		for(int a = 0; a < arrGrade.Length; ++a)
		{
			nSum += aryGradeRate[arrGrade[a]];
		}
		int nRand = GC.GetRandom(0, nSum);
		int nTemp = 0;
		
		if(nRand >= nSum)
			return (byte)arrGrade[arrGrade.Length-1];
		
		for(int a = 0; a < arrGrade.Length; ++a)
		{
			if(nTemp <= nRand && nRand < nTemp + aryGradeRate[arrGrade[a]])
			{
				return (byte)arrGrade[a];
			}
			nTemp += aryGradeRate[arrGrade[a]];
		}
		return (byte)arrGrade[0];
	}
	
	public static CALMENO.MawangData GetMawang(CALMENO.MawangKey eID)
	{
		return dictMawang[eID];
	}
	
	public static	CALMENO.PowerData	GetPower(CALMENO.PowerKey eID)
	{
		return dictPower[eID];
	}
	
	/// <summary>
	/// Draws among all start options. It first removes eStartOption11 while GC.isPlayingChallenge
	/// is true for ePoorTenant, and eStartOption6 while it is true for eCareMawang, then draws
	/// again each time it hits eStartOptionEnd. The loop ends only if some option other than
	/// eStartOptionEnd remains in the list.
	/// </summary>
	public static	CALMENO.StartOptionData	eRandomStartOption
	{
		get {
			List<CALMENO.StartOptionData> listRet = new List<CALMENO.StartOptionData>(dictStartOption.Values);
			if(GC.isPlayingChallenge(CALMENO.ChallengeBattleKey.ePoorTenant) && listRet.Contains(GetStartOption(CALMENO.EventKey.eStartOption11)))
				listRet.Remove(GetStartOption(CALMENO.EventKey.eStartOption11));
			if(GC.isPlayingChallenge(CALMENO.ChallengeBattleKey.eCareMawang) && listRet.Contains(GetStartOption(CALMENO.EventKey.eStartOption6)))
				listRet.Remove(GetStartOption(CALMENO.EventKey.eStartOption6));

			CALMENO.StartOptionData eOption = listRet[GC.GetRandom(0, listRet.Count)];

			while(eOption.eKey.Equals(CALMENO.EventKey.eStartOptionEnd))
				eOption = listRet[GC.GetRandom(0, listRet.Count)];
			return eOption;
		}
	}
	
	/// <summary>
	/// Builds a requirement text from a template and the object GC.GetEventTermsValue returns for
	/// the term. Each case unboxes that object to one exact type (an enum key, short, long or int),
	/// so a different boxed type throws InvalidCastException. The value, or the name of the record
	/// it points to, replaces [V1]: a gold term with 12500 puts 12,500 into the need-gold template,
	/// with culture-dependent grouping.
	/// </summary>
	public static string GetEventTermsDesc(CALMENO.EventTerms eKey, string strValue)
	{
		string strReturn = string.Empty;
		string strName = string.Empty;
		
		object result = GC.GetEventTermsValue(eKey, strValue);
		
		switch(eKey)
		{
		case CALMENO.EventTerms.eNeedEvent:
			strReturn = GetStrings("EVENTTERMS_need_event");
			strName = GetEvent((CALMENO.EventKey)result).strName;
			break;
		case CALMENO.EventTerms.eUnNeedEvent:
			strReturn = GetStrings("EVENTTERMS_unneed_event");
			strName = GetEvent((CALMENO.EventKey)result).strName;
			break;
		case CALMENO.EventTerms.eNeedRelic:
			strReturn = GetStrings("EVENTTERMS_need_relic");
			strName = GetRelic((CALMENO.RelicKey)result).strName;
			break;
		case CALMENO.EventTerms.eUnNeedRelic:
			strReturn = GetStrings("EVENTTERMS_unneed_relic");
			strName = GetRelic((CALMENO.RelicKey)result).strName;
			break;
		case CALMENO.EventTerms.eNeedRoom:
			strReturn = GetStrings("EVENTTERMS_need_room");
			strName = GetRoom((CALMENO.RoomKey)result).strName;
			break;
		case CALMENO.EventTerms.eUnNeedRoom:
			strReturn = GetStrings("EVENTTERMS_unneed_room");
			strName = GetRoom((CALMENO.RoomKey)result).strName;
			break;
		case CALMENO.EventTerms.eNeedMonster:
		case CALMENO.EventTerms.eNeedMonsterNoTorture:
			strReturn = GetStrings("EVENTTERMS_need_monster");
			strName = GetUnit((short)result).strName;
			break;
		case CALMENO.EventTerms.eUnNeedMonster:
			strReturn = GetStrings("EVENTTERMS_unneed_monster");
			strName = GetUnit((short)result).strName;
			break;
		case CALMENO.EventTerms.eNeedGold:
		case CALMENO.EventTerms.eNeedGoldSlimeTicket:
		case CALMENO.EventTerms.eNeedGoldBuyRelic:
		case CALMENO.EventTerms.eNeedGoldPrisonerBuy5:
		case CALMENO.EventTerms.eNeedGoldPrisonerBuy10:
			strReturn = GetStrings("EVENTTERMS_need_gold");
			strName = ((long)result).ToString("N0");
			break;
		case CALMENO.EventTerms.eUnNeedGold:
			strReturn = GetStrings("EVENTTERMS_unneed_gold");
			strName = ((long)result).ToString("N0");
			break;
		case CALMENO.EventTerms.eNeedSoul:
		case CALMENO.EventTerms.eNeedSoulBuyDream:
			strReturn = GetStrings("EVENTTERMS_need_soul");
			strName = ((long)result).ToString("N0");
			break;
		case CALMENO.EventTerms.eUnNeedSoul:
			strReturn = GetStrings("EVENTTERMS_unneed_soul");
			strName = ((long)result).ToString("N0");
			break;
		case CALMENO.EventTerms.eNeedDays:
			strReturn = GetStrings("EVENTTERMS_need_days");
			strName = ((int)result).ToString("N0");
			break;
		case CALMENO.EventTerms.eUnNeedDays:
			strReturn = GetStrings("EVENTTERMS_unneed_days");
			strName = ((int)result).ToString("N0");
			break;
		case CALMENO.EventTerms.eNeedReadBook:
			strReturn = GetStrings("EVENTTERMS_need_read_book");
			strName = GetBook((CALMENO.BookKey)result).strName;
			break;
		case CALMENO.EventTerms.eUnNeedReadBook:
			strReturn = GetStrings("EVENTTERMS_unneed_read_book");
			strName = GetBook((CALMENO.BookKey)result).strName;
			break;
		case CALMENO.EventTerms.eNeedRelicCount:
			strReturn = GetStrings("EVENTTERMS_need_relic_count");
			strName = ((int)result).ToString("N0");
			break;
		case CALMENO.EventTerms.eNeedMonsterCount:
			strReturn = GetStrings("EVENTTERMS_need_monster_count");
			strName = ((int)result).ToString("N0");
			break;
		case CALMENO.EventTerms.eNeedPrisonerCount:
			strReturn = GetStrings("EVENTTERMS_need_prisoner_count");
			strName = ((int)result).ToString("N0");
			break;
		case CALMENO.EventTerms.eUnNeedMonsterRecipe:
			strReturn = GetStrings("EVENTTERMS_unneed_monster_recipe");
			strName = GetUnit((short)result).strName;
			break;
		case CALMENO.EventTerms.eUnNeedRoomRecipe:
			strReturn = GetStrings("EVENTTERMS_unneed_room_recipe");
			strName = GetRoom((CALMENO.RoomKey)result).strName;
			break;
		case CALMENO.EventTerms.eUnNeedBook:
			strReturn = GetStrings("EVENTTERMS_unneed_book");
			strName = GetBook((CALMENO.BookKey)result).strName;
			break;
		case CALMENO.EventTerms.eNeedPrisoner:
			strReturn = GetStrings("EVENTTERMS_need_prisoner");
			strName = GetUnit((short)result).strName;
			break;
		case CALMENO.EventTerms.eUnNeedPrisoner:
			strReturn = GetStrings("EVENTTERMS_unneed_prisoner");
			strName = GetUnit((short)result).strName;
			break;
		case CALMENO.EventTerms.eNeedNoneUpgradeRoom:
			strReturn = GetStrings("EVENTTERMS_need_none_upgrade_room_count");
			strName = ((int)result).ToString("N0");
			break;

		case CALMENO.EventTerms.eNeedRoomCount:
			strReturn = GetStrings("EVENTTERMS_need_room_count");
			strName = ((int)result).ToString("N0");
			break;
		// These two terms take no value, so [V1] is replaced with an empty string.
		case CALMENO.EventTerms.eNeedAlter:
			strReturn = GetStrings("EVENTTERMS_need_alter");
			break;
		case CALMENO.EventTerms.eNeedPrison:
			strReturn = GetStrings("EVENTTERMS_need_prison");
			break;

		// Terms without a case return an empty string.
		default:
			break;
		}
		
		strReturn = strReturn.Replace("[V1]", strName);
		return strReturn;
	}

	/// <summary>
	/// Keeps only unlocked skills whose user type is eAll and that are not in listWithout; with
	/// bNoLock, locked ones are dropped too. Skills for any other user type never pass.
	/// </summary>
	public static List<CALMENO.SkillKey> GetSkillByUnitType(List<CALMENO.SkillKey> listWithout, bool bNoLock = false)
	{
		List<CALMENO.SkillKey> listReturn = new List<CALMENO.SkillKey>();
		List<CALMENO.SkillData> listSkill = new List<CALMENO.SkillData>();
		listSkill.AddRange(listUnlockSkill);
		
		for(int i = 0; i < listSkill.Count; ++i)
		{
			if(listWithout.Contains(listSkill[i].eID))
				continue;

			if(listSkill[i].eUnit != CALMENO.UnitType.eAll)
				continue;
			if(bNoLock && listSkill[i].bLock)
				continue;
			listReturn.Add (listSkill[i].eID);
		}
		
		return listReturn;
	}

	/// <summary>
	/// Rebuilds every unlock and lock list from the dictionaries' lock flags, then calls
	/// PlayerUnlockDataSetting to add what GC.current has unlocked. Clearing first matters because
	/// PlayerUnlockDataSetting appends without checking for entries already present.
	/// </summary>
	public static void ResetMWUnlockItem()
	{
		listUnlockRoom.Clear();
		listUnlockModiRoom.Clear();
		listUnlockRelic.Clear();
		listUnlockRepeatRelic.Clear();
		listUnlockShrine.Clear();
		listUnlockMonster.Clear();
		listUnlockModiMonster.Clear();
		listUnlockEquipment.Clear();
		listUnlockRareEquip.Clear();
		listUnlockMawang.Clear();
		listUnlockSkill.Clear();
		listUnlockBook.Clear();
		listUnlockEvent.Clear();
		listUnlockWorld.Clear();
		listLockRelic.Clear();
		listLockRoom.Clear();
		listLockMonster.Clear();
		listLockEvent.Clear();
		listLockWorld.Clear();
		listHero.Clear();

		List<CALMENO.RoomData>		listRoom = new List<CALMENO.RoomData>(dictRoomKind.Values);
		for(int i = 0; i < listRoom.Count; ++i)
		{
			CALMENO.RoomData	data = listRoom[i];
			// eNone and any room key with value 0 are skipped.
			if(data.eRoomKey == CALMENO.RoomKey.eNone || (int)data.eRoomKey == 0)
				continue;
			// Locked shrines and locked recipe rooms go into no list, so dataRandomLockRoom can
			// only draw plain locked rooms.
			if(data.eRoomType == CALMENO.RoomType.eShrine)
			{
				if(!data.bLock)
					listUnlockShrine.Add (data);
			}
			else
			{
                if (data.listRecipe.Count > 0)
                {
                    if (!data.bLock)
                        listUnlockModiRoom.Add(data);
                    
                    continue;
                }

				if(!data.bLock)
					listUnlockRoom.Add (data);
				else
					listLockRoom.Add(data);
					
			}
		}

		List<CALMENO.RelicData>	listRelic = new List<CALMENO.RelicData>(dictRelic.Values);
		for(int i = 0; i < listRelic.Count; ++i)
		{
			// A locked relic goes to the lock list even if it loops; unlocked relics split into
			// repeat and normal by bLoop.
			if(listRelic[i].bLock)
				listLockRelic.Add(listRelic[i]);
			else if(listRelic[i].bLoop)
				listUnlockRepeatRelic.Add(listRelic[i]);
			else
				listUnlockRelic.Add (listRelic[i]);
		}

		List<CALMENO.WorldData>	listWorld = new List<CALMENO.WorldData>(dictWorld.Values);
		for(int i = 0; i < listWorld.Count; ++i)
		{
			if(listWorld[i].bLock)
				listLockWorld.Add(listWorld[i]);
			else
				listUnlockWorld.Add(listWorld[i]);
		}

		List<CALMENO.EventData>	listEvent = new List<CALMENO.EventData>(dictEvent.Values);
		for(int i = 0; i < listEvent.Count; ++i)
		{
			if(listEvent[i].bLock)
				listLockEvent.Add(listEvent[i]);
			else
				listUnlockEvent.Add(listEvent[i]);
		}
		
		
		List<CALMENO.UnitData>	listUnit = new List<CALMENO.UnitData>(dictUnit.Values);
		for(int i = 0; i < listUnit.Count; ++i)
		{
			CALMENO.UnitData	data = listUnit[i];
			// Mawang units join listUnlockMawang only when unlocked, heroes join listHero whatever
			// their lock flag, and other monsters split first by lock and then by whether they
			// have a recipe.
			if(data.eUnitType.Equals(CALMENO.UnitType.eMawang))
			{
				if(!data.bLock)
					listUnlockMawang.Add(data);
			}
			else if(data.isHero)
			{
				listHero.Add(data);
			}
			else if(data.isMonster)
			{
				if(!data.bLock)
				{
                    if (data.listRecipe.Count > 0)
                    {
                        listUnlockModiMonster.Add(data);
                    }
                    else
                    {
                        listUnlockMonster.Add(data);
                    }

                }
				else
					listLockMonster.Add(data);
			}
		}
		
		List<CALMENO.EquipmentData>	listEquipment = new List<CALMENO.EquipmentData>(dictEquipment.Values);
		for(int e = 0; e < listEquipment.Count; ++e)
		{
			// Equipment with an ID above 1000 never enters these lists, and locked equipment lands
			// in none; grade 3 and up counts as rare.
			if(listEquipment[e].sID > 1000)
				continue;
			if(!listEquipment[e].bLock)
			{
				if(listEquipment[e].byGrade >= 3)
					listUnlockRareEquip.Add(listEquipment[e]);
				else
					listUnlockEquipment.Add(listEquipment[e]);
			}
		}
		// Every unlocked skill goes to listUnlockSkill, learnable or not.
		List<CALMENO.SkillData>	listEquipSkill = new List<CALMENO.SkillData>(dictSkill.Values);
		for(int e = 0; e < listEquipSkill.Count; ++e)
		{
			if(!listEquipSkill[e].bLock)
			{
				listUnlockSkill.Add(listEquipSkill[e]);
			}
		}
		
		List<CALMENO.BookData>		listBook = new List<CALMENO.BookData>(dictBook.Values);
		for(int b = 0; b < listBook.Count; ++b)
		{
			if(!listBook[b].bLock)
			{
				listUnlockBook.Add(listBook[b]);
			}
		}
		


		PlayerUnlockDataSetting();
	}

	
	/// <summary>
	/// Returns null when the lock list is empty; otherwise it indexes the list with GC.GetRandom(0,
	/// count). The relic and unit variants below work the same way.
	/// </summary>
	public static CALMENO.RoomData dataRandomLockRoom
	{
		get {
			if(listLockRoom.Count == 0)
				return null;
			return listLockRoom[GC.GetRandom (0, listLockRoom.Count)];
		}
	}
	
	public static CALMENO.RelicData	dataRandomLockRelic
	{
		get {
			if(listLockRelic.Count == 0)
				return null;
			return listLockRelic[GC.GetRandom (0, listLockRelic.Count)];
		}
	}
	
	public static CALMENO.UnitData	dataRandomLockUnit
	{
		get {
			if(listLockMonster.Count == 0)
				return null;
			return listLockMonster[GC.GetRandom (0, listLockMonster.Count)];
		}
	}

	/// <summary>
	/// Built fresh on each read from all rooms that have a recipe, locked or not.
	/// </summary>
	public static List<CALMENO.RoomData> listSpeialModiRoom
	{
		get{
			List<CALMENO.RoomData> listReturn = new List<CALMENO.RoomData>();
			
			List<CALMENO.RoomData>		listRoom = new List<CALMENO.RoomData>(dictRoomKind.Values);
			for(int i = 0; i < listRoom.Count; ++i)
			{
				if(listRoom[i].listRecipe.Count > 0)
				{
					listReturn.Add (listRoom[i]);
				}
			}
			
			return listReturn;
			
		}
	}
	
	/// <summary>
	/// All units with a recipe except those in listHero, built fresh on each read, so the result
	/// depends on ResetMWUnlockItem having filled listHero.
	/// </summary>
	public static List<CALMENO.UnitData> listSpecialModiMonster
	{
		get{
			List<CALMENO.UnitData> listReturn = new List<CALMENO.UnitData>();
			
			List<CALMENO.UnitData> listMonster = new List<CALMENO.UnitData>(dictUnit.Values);
			for(int i = 0; i < listMonster.Count; ++i)
			{
				if(listHero.Contains(listMonster[i]))
					continue;
				if(listMonster[i].listRecipe.Count > 0)
				{
					listReturn.Add (listMonster[i]);
				}
			}
			
			return listReturn;
			
		}
	}

	/// <summary>
	/// Clears dictString and rebuilds it from the stored asset with the same key rules as LoadData.
	/// It needs LoadData to have set _stringXls, and a duplicate key throws without the log line
	/// that LoadData writes.
	/// </summary>
	public static void ReloadString()
	{
		dictString.Clear();
		for(int s = 0; s < _stringXls.sheets.Count; ++s)
		{
			for(int i = 0; i < _stringXls.sheets[s].list.Count; ++i)
			{
				DataStrings.Param data = _stringXls.sheets[s].list[i];
				List<string> strString = new List<string>();
				strString.Add(data.Kor.Replace ("\\n", "\n"));
				strString.Add(data.Jpn.Replace ("\\n", "\n"));
				strString.Add(data.Eng.Replace ("\\n", "\n"));
				strString.Add(data.zhCN.Replace ("\\n", "\n"));
				strString.Add(data.zhTW.Replace ("\\n", "\n"));

				if(s == 0)
					dictString.Add(data.ID, strString);
				else
					dictString.Add(_stringXls.sheets[s].name + "_" + data.ID, strString);
			}
		}
	}

	/// <summary>
	/// Sets the eDarkRoad room's nBatchMonster to the two security factors summed and truncated, so
	/// 1.5 + 1.9 = 3.4 gives 3, then stores the record back under the same key.
	/// </summary>
	public static void RefreshGameData()
	{
		CALMENO.RoomData data = GetRoom(CALMENO.RoomKey.eDarkRoad);
		data.nBatchMonster = (int)(GC.GetRebirthStoreFactor(CALMENO.ValueKey.eMWSecurity) + GC.GetRebirthStoreFactor(CALMENO.ValueKey.eMWSecurity2));
		dictRoomKind[CALMENO.RoomKey.eDarkRoad] = data;
	}

	/// <summary>
	/// Applies the unit and room unlocks in GC.current's event lists. Unlike
	/// PlayerUnlockDataSetting, it skips entries already in either unlocked list, so repeated calls
	/// add nothing twice. Each entry goes to the recipe list when it has a recipe and is removed
	/// from the lock list.
	/// </summary>
	public static void PlayerUnlockDataSettingForEvent()
	{
		if(GC.current.listUnlockUnitForEvent != null)
		{
			for(int i = 0; i < GC.current.listUnlockUnitForEvent.Count; ++i)
			{


				CALMENO.UnitData data = GetUnit (GC.current.listUnlockUnitForEvent[i]);
                
				if(listUnlockModiMonster.Contains(data) || listUnlockMonster.Contains(data))
					continue;

                if (data.listRecipe.Count > 0)
                {
                    listUnlockModiMonster.Add(data);
                }
                else
                {
                    listUnlockMonster.Add(data);
                }

				listLockMonster.Remove (data);
			}
		}

		if(GC.current.listUnlockRoomForEvent != null)
		{
			for(int i = 0; i < GC.current.listUnlockRoomForEvent.Count; ++i)
			{
				CALMENO.RoomData data = GetRoom (GC.current.listUnlockRoomForEvent[i]);

				if(listUnlockModiRoom.Contains(data) || listUnlockRoom.Contains(data))
					continue;
                
                if (data.listRecipe.Count > 0)
                {
                    listUnlockModiRoom.Add(data);
                }
                else
                {
                    listUnlockRoom.Add(data);
                }

				listLockRoom.Remove (data);

			}
		}
	}

	/// <summary>
	/// Adds GC.current's saved unlocks to the lists ResetMWUnlockItem just built. A null list means
	/// nothing to add. Entries are appended without a duplicate check, so calling this twice
	/// without a reset adds them twice.
	/// </summary>
	public static void PlayerUnlockDataSetting()
	{
		
		if(GC.current.listUnlockRoom != null)
		{
			for(int i = 0; i < GC.current.listUnlockRoom.Count; ++i)
			{
				CALMENO.RoomData data = GetRoom (GC.current.listUnlockRoom[i]);
                
                if (data.listRecipe.Count > 0)
                {
                    listUnlockModiRoom.Add(data);
                }
                else
                {
                    listUnlockRoom.Add(data);
                }
				listLockRoom.Remove (data);
			}
		}
		
		if(GC.current.listUnlockRelic != null)
		{
			for(int i = 0; i < GC.current.listUnlockRelic.Count; ++i)
			{
				CALMENO.RelicData data = GetRelic (GC.current.listUnlockRelic[i]);
				if(data.bLoop)
					listUnlockRepeatRelic.Add(data);
				else
					listUnlockRelic.Add (data);
				listLockRelic.Remove (data);
			}
		}

		// GC.nUnlockWorldChance is zeroed and then summed over the player's unlocked worlds,
		// separately from nWorldTotalChance.
		GC.nUnlockWorldChance = 0;
		if(GC.current.listUnlockWorld != null)
		{
			for(int i = 0; i < GC.current.listUnlockWorld.Count; ++i)
			{
				CALMENO.WorldData data = GetWorld (GC.current.listUnlockWorld[i]);
				GC.nUnlockWorldChance += data.nChance;
				listUnlockWorld.Add (data);
				listLockWorld.Remove (data);
			}
		}
		
		if(GC.current.listUnlockEvent != null)
		{
			for(int i = 0; i < GC.current.listUnlockEvent.Count; ++i)
			{
				CALMENO.EventData data = GetEvent (GC.current.listUnlockEvent[i]);
				listUnlockEvent.Add (data);
				listLockEvent.Remove (data);
			}
		}
		
		if(GC.current.listUnlockUnit != null)
		{
			for(int i = 0; i < GC.current.listUnlockUnit.Count; ++i)
			{
				CALMENO.UnitData data = GetUnit (GC.current.listUnlockUnit[i]);

                if(data.listRecipe.Count > 0)
                {
                    listUnlockModiMonster.Add(data);
                }
                else
                {
                    listUnlockMonster.Add(data);
                }

				listLockMonster.Remove (data);
			}
		}

		List<CALMENO.RebirthStoreData>		listStore = new List<CALMENO.RebirthStoreData>(dictRebirthStore.Values);
		for(int i = 0; i < listStore.Count; ++i)
		{
			// For each store entry for which GC.CheckBuyRebirthStoreItem returns true, an
			// eUnlockMW entry's fValue is cast to a unit ID (3.0 gives 3) and added to
			// listUnlockMawang. An eWakeMW or eUnlockSkin entry's strValue is parsed as the skin
			// to add.
			if(listStore[i].eSubCategory == CALMENO.RebirthStoreCategory.eUnlockMW)
			{
				if(GC.CheckBuyRebirthStoreItem(listStore[i].eKey))
					listUnlockMawang.Add(GetUnit ((short)listStore[i].fValue));
			}
			else if(listStore[i].eSubCategory == CALMENO.RebirthStoreCategory.eWakeMW || listStore[i].eSubCategory == CALMENO.RebirthStoreCategory.eUnlockSkin)
			{
				if(GC.CheckBuyRebirthStoreItem(listStore[i].eKey))
					GC.AddUserUnlockUnitSkin((CALMENO.UnitSkinKey)System.Enum.Parse(typeof(CALMENO.UnitSkinKey), listStore[i].strValue));
			}
		}

		// 돌봐줘 마왕 클리어(마왕 해금, 각성)
		if(GC.CheckChallengeBattleClear(CALMENO.ChallengeBattleKey.eCareMawang, 1))
		{
			// The normal-tier reward text (index 1) of eCareMawang is parsed as a unit ID; the
			// hard-tier reward (index 2) is also a unit ID, and its wake skin is the one added.
			listUnlockMawang.Add(GetUnit(short.Parse(GetChallengeBattle(CALMENO.ChallengeBattleKey.eCareMawang).listReward[1])));
		}
		if(GC.CheckChallengeBattleClear(CALMENO.ChallengeBattleKey.eCareMawang, 2))
		{
			GC.AddUserUnlockUnitSkin(GetUnitWakeSkin(short.Parse(GetChallengeBattle(CALMENO.ChallengeBattleKey.eCareMawang).listReward[2])));
		}
		// 돌봐줘 마왕 클리어 끝

		if(GC.current.listUnlockEquip != null)
		{
			for(int i = 0; i < GC.current.listUnlockEquip.Count; ++i)
			{
				CALMENO.EquipmentData data = GetEquipment (GC.current.listUnlockEquip[i]);
				// Player-unlocked equipment splits by the same grade-3 threshold, without the ID
				// filter the reset applies.
				if(data.byGrade >= 3)
					listUnlockRareEquip.Add(data);
				else
					listUnlockEquipment.Add (data);
			}
		}
		
		if(GC.current.listUnlockSkill != null)
		{
			for(int i = 0; i < GC.current.listUnlockSkill.Count; ++i)
			{
				CALMENO.SkillData data = GetSkill (GC.current.listUnlockSkill[i]);
				listUnlockSkill.Add (data);
			}
		}

		// 책이 새로 열렸을 경우, 등장할 계보 체크
		RefreshAbleBook();

		// Event unlocks run last and skip anything this method has already added.
		PlayerUnlockDataSettingForEvent();
	}

	/// <summary>
	/// Lists unlocked books not yet in GC.current.dictBook whose ePreRead is eNone or already
	/// recorded there; if book A is the prerequisite of book B, B appears only once A is in
	/// dictBook.
	/// </summary>
	public static void RefreshAbleBook()
	{
		listAbleBook.Clear();
		for(int i = 0; i < listUnlockBook.Count; ++i)
		{
			if(GC.current.dictBook.ContainsKey(listUnlockBook[i].eKey))
				continue;
			if(listUnlockBook[i].ePreRead == CALMENO.BookKey.eNone || (GC.current.dictBook != null && GC.current.dictBook.ContainsKey(listUnlockBook[i].ePreRead)))
				listAbleBook.Add(listUnlockBook[i]);
		}
	}

	public static CALMENO.EquipmentData GetEquipment(short sID)
	{
		return dictEquipment[sID];
	}
	
	public static CALMENO.MWRebirthCharData GetMWRebirthChar(CALMENO.MWRebirthKey eID)
	{
		return dictMWRebirthChar[eID];
	}

	public static CALMENO.BossBattleData GetBossBattleData(int nCount)
	{
		return dictBossBattle[nCount];
	}

	public static CALMENO.ActionStoreData GetActionStoreData(CALMENO.ActionStoreKey eKey)
	{
		return dictActionStore[eKey];
	}

	public static CALMENO.DifficultData GetDifficultData(int nLevel)
	{
		return dictDifficult[nLevel];
	}

	public static CALMENO.RebirthStorePackData GetRebirthStorePackData(CALMENO.ValueKey eKey)
	{
		return dictRebirthStorePack[eKey];
	}

	/// <summary>
	/// Unlocked rare equipment minus every ID in GC.current.listBanUnlockEquip, built fresh on each
	/// read.
	/// </summary>
	public static List<CALMENO.EquipmentData> listRareEquipment
	{
		get {
			List<CALMENO.EquipmentData> listReturn = new List<CALMENO.EquipmentData>();
			listReturn.AddRange(listUnlockRareEquip);
			for(int i = 0; i < GC.current.listBanUnlockEquip.Count; ++i)
			{
				listReturn.Remove(GetEquipment(GC.current.listBanUnlockEquip[i]));
			}
			return listReturn;
		}
	}

	/// <summary>
	/// Merges rare and normal unlocked equipment, keeps one exact grade, then drops any entry named
	/// in GC.listAbsentEquipment.
	/// </summary>
	public static List<CALMENO.EquipmentData> GetUnlockEquipmentByGrade(byte byGrade)
	{
		List<CALMENO.EquipmentData> listAll = new List<CALMENO.EquipmentData>();
		listAll.AddRange(listUnlockRareEquip);
		listAll.AddRange(listUnlockEquipment);

		List<CALMENO.EquipmentData> listReturn = new List<CALMENO.EquipmentData>();
		for(int i = 0; i < listAll.Count; ++i)
		{
			if(listAll[i].byGrade == byGrade)
				listReturn.Add(listAll[i]);
		}

		for(int i = 0; i < GC.listAbsentEquipment.Count; ++i)
		{
			CALMENO.EquipmentData data = GetEquipment(GC.listAbsentEquipment[i]);
			if(listReturn.Contains(data))
				listReturn.Remove(data);
		}

		return listReturn;
	}

	/// <summary>
	/// Linear search for the first rebirth-store entry whose strValue equals the skin's enum name;
	/// returns eNone when none matches.
	/// </summary>
	public static CALMENO.ValueKey GetRebirthStoreSkinIitem(CALMENO.UnitSkinKey eKey)
	{
		List<CALMENO.RebirthStoreData> listData = new List<CALMENO.RebirthStoreData>(dictRebirthStore.Values);
		for(int i = 0; i < listData.Count; ++i)
		{
			if(listData[i].strValue == eKey.ToString())
				return listData[i].eKey;
		}

		return CALMENO.ValueKey.eNone;
	}

	// 전체 가격을 받아옴, 각성, 스킨해금권 둘다.
	public static int GetSkinPrice(CALMENO.UnitSkinKey eKey)
	{
		// The companion entry is named after the first entry plus Dummy, as eX and eXDummy, and
		// Enum.Parse throws if that member does not exist; this includes eNoneDummy when no store
		// entry names the skin. Each part costs the nCost of a pack that lists it, or 0 if none
		// does.
		CALMENO.ValueKey eFront = GetRebirthStoreSkinIitem(eKey);
		CALMENO.ValueKey eback = (CALMENO.ValueKey)System.Enum.Parse(typeof(CALMENO.ValueKey), eFront.ToString() + "Dummy");
		return GetItemCostInRebirthStoreMaseogPack(eFront) + GetItemCostInRebirthStoreMaseogPack(eback);
	}

	// 이건 한 팩에서 받아옴
	public static int GetItemCostInRebirthStoreMaseogPack(CALMENO.ValueKey eKey)
	{
		// eNone costs nothing; any other key takes the nCost of the first pack whose listDetail
		// contains it, or 0 when no pack does.
		if(eKey == CALMENO.ValueKey.eNone)
		{
			return 0;
		}
		else
		{
			CALMENO.RebirthStorePackData data = GetRebirthPackOfItem(eKey);
			
			if(data != null)
				return data.nCost;
			else
				return 0;
		}
	}

	/// <summary>
	/// Returns the first pack in dictionary enumeration order whose listDetail holds the key, or
	/// null; a key listed in several packs resolves to one of them only.
	/// </summary>
	public static CALMENO.RebirthStorePackData GetRebirthPackOfItem(CALMENO.ValueKey eKey)
	{
		List<CALMENO.RebirthStorePackData> list = new List<CALMENO.RebirthStorePackData>(dictRebirthStorePack.Values);
		for(int i = 0; i < list.Count; ++i)
		{
			if(list[i].listDetail.Contains(eKey))
				return list[i];
		}
		
		return null;
	}

	public static CALMENO.BookData GetBook(CALMENO.BookKey eKey)
	{
		return dictBook[eKey];
	}

	/// <summary>
	/// Returns nClear minus one while GC.CheckRelic reports eReduceReadCount, unless bOriginal asks
	/// for the sheet value: nClear 5 gives 4 with the relic, and 5 without it or with bOriginal.
	/// </summary>
	public static int GetMaxBookReadCnt(CALMENO.BookKey eKey, int nNowClearRead, bool bOriginal = false)
	{
		return GetBook(eKey).nClear + (!bOriginal && GC.CheckRelic(CALMENO.RelicKey.eReduceReadCount) ? -1 : 0);
	}

	/// <summary>
	/// Matches on each pack's own category; the categories of the items inside are not consulted.
	/// </summary>
	public static List<CALMENO.RebirthStorePackData> GetRebirthStorePackByCategory(CALMENO.RebirthStoreCategory eKey)
	{
		List<CALMENO.RebirthStorePackData> listTemp = new List<CALMENO.RebirthStorePackData>(dictRebirthStorePack.Values);
		List<CALMENO.RebirthStorePackData> listReturn = new List<CALMENO.RebirthStorePackData>();
		for(int i = 0; i < listTemp.Count; ++i)
		{
			if(listTemp[i].eCategory == eKey)
				listReturn.Add(listTemp[i]);
		}

		return listReturn;
	}

	public static CALMENO.UnitSkinData GetUnitSkinData(CALMENO.UnitSkinKey eKey)
	{
		return dictUnitSkin[eKey];
	}

	public static CALMENO.HeroUpgradeCardData GetHeroUpgradeData(CALMENO.HeroUpgradeKey eKey)
	{
		return dictHeroUpgrade[eKey];
	}

	/// <summary>
	/// Returns the first skin in dictionary order that belongs to the unit and has type eWake, or
	/// eNone.
	/// </summary>
	public static CALMENO.UnitSkinKey GetUnitWakeSkin(short sID)
	{
		List<CALMENO.UnitSkinData> listTemp = new List<CALMENO.UnitSkinData>(dictUnitSkin.Values);
		for(int i = 0; i < listTemp.Count; ++i)
		{
			if(listTemp[i].sUnitIdx == sID && listTemp[i].eType == CALMENO.UnitSkinType.eWake)
				return listTemp[i].eKey;
		}

		return CALMENO.UnitSkinKey.eNone;
	}

	/// <summary>
	/// Collects the keys of all rebirth entries for one mawang, in dictionary enumeration order.
	/// </summary>
	public static List<CALMENO.MWRebirthKey> GetMWRebirthChar(CALMENO.MawangKey eKey)
	{
		List<CALMENO.MWRebirthCharData> listMWData = new List<CALMENO.MWRebirthCharData>();
		listMWData.AddRange(dictMWRebirthChar.Values);
		List<CALMENO.MWRebirthKey> listReturn = new List<CALMENO.MWRebirthKey>();
		for(int i = 0; i < listMWData.Count; ++i)
		{
			if(listMWData[i].eMawang == eKey)
				listReturn.Add(listMWData[i].eID);
		}
		return listReturn;
	}

	public static CALMENO.ChallengeBattleData GetChallengeBattle(CALMENO.ChallengeBattleKey eKey)
	{
		return dictChallengeBattle[eKey];
	}

	public static CALMENO.TortureToolData GetTortureToolData(CALMENO.TortureToolKey eKey)
	{
		return dictTortureTool[eKey];
	}

	/// <summary>
	/// Returns -1 when the hero has no torture row. Otherwise it returns the code of the first list
	/// holding the tool, in the order immune 1, fail 2, bad 3, normal 4, nice 5, best 6, or 0 when
	/// the tool is in none. A tool listed twice takes the earlier code.
	/// </summary>
	public static int GetTortureEffect(short sHeroID, CALMENO.TortureToolKey eTortureKey)
	{
		if(!dictTortureEffect.ContainsKey(sHeroID))
			return -1;

		CALMENO.TortureEffectData data = dictTortureEffect[sHeroID];
		if(data.listImmune.Contains(eTortureKey))
			return 1;
		if(data.listFail.Contains(eTortureKey))
			return 2;
		if(data.listBad.Contains(eTortureKey))
			return 3;
		if(data.listNormal.Contains(eTortureKey))
			return 4;
		if(data.listNice.Contains(eTortureKey))
			return 5;
		if(data.listBest.Contains(eTortureKey))
			return 6;
		return 0;
	}

	/// <summary>
	/// Picks the template for the effect code, and -1 or 0 leaves it empty. [V2] becomes the hero's
	/// name and [V1] the tool's name. GetUnit still runs for a hero without a torture row, so an ID
	/// absent from dictUnit throws.
	/// </summary>
	public static string GetTortureEffectDesc(short sHeroID, CALMENO.TortureToolKey eTortureKey)
	{
		int nEffect = GetTortureEffect(sHeroID, eTortureKey);
		string strReturn = string.Empty;
		switch(nEffect)
		{
		case 1:
			strReturn = GetStrings("ui_torture_effect_immune");
			break;
		case 2:
			strReturn = GetStrings("ui_torture_effect_fail");
			break;
		case 3:
			strReturn = GetStrings("ui_torture_effect_bad");
			break;
		case 4:
			strReturn = GetStrings("ui_torture_effect_normal");
			break;
		case 5:
			strReturn = GetStrings("ui_torture_effect_nice");
			break;
		case 6:
			strReturn = GetStrings("ui_torture_effect_best");
			break;
		}

		strReturn = strReturn.Replace("[V2]", GetUnit(sHeroID).strName).Replace("[V1]", GetTortureToolData(eTortureKey).strName);
		return strReturn;
	}

	public static CALMENO.GoddessData GetGoddessData(CALMENO.GoddessType eKey)
	{
		return dictGoddress[eKey];
	}

	public static CALMENO.WorldData GetWorld(CALMENO.WorldKey eKey)
	{
		return dictWorld[eKey];
	}

}
