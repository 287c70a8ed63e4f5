namespace CALMENO
{
	/// <summary>
	/// Every enum here except LogKey and RandomKey starts at eNone = -1, so the first real entry is
	/// 0. That means default(ItemType) and any zero-initialised field read as eHero, not eNone.
	/// </summary>
	public enum ItemType
	{
		/// <summary>
		/// Entries take their numbers from their position. Inserting or reordering entries shifts
		/// every value after them, so new entries belong at the end.
		/// </summary>
		eNone = -1,
		eHero,
		eMW,
		eEtc,
		eRoom,
		eUnit,
		eRelic,
		eRareRelic,
		eEgg,
		eUID,
		ePlayerMonster,
		eGold,
		eLevelUp,
		eEquipment,
		eStoreItem,
		eBattleReward,
		eRelicOne,
		eRareRelics,
		eMaseog,
		eRebirthStoreItem,
		eSkin,
		eMWWake,
		eBook,
        eSoul,
        ePrisoner,
		ePlayerPrisoner,
	}

	/// <summary>
	/// eNone is -1, so a default or zero-initialised Race field holds eHuman.
	/// </summary>
	public enum Race
	{
		eNone = -1,
		eHuman,
		eNonHuman,
		eUndead,
		eDemon,
		eElemental,
		eArtifact,
		eBeast
	}

	/// <summary>
	/// default(PowerKey) is eWhip, not eNone. Treat eNone as set only where it is assigned
	/// explicitly.
	/// </summary>
	public enum PowerKey
	{
		eNone = -1,
		eWhip,
		eCharm,
		eLove,
		eBite,
		eBatswarm,
		eBloodlord,
		eSplit,
		eShout,
		eRagebomb,
		eDarkbolt,
		eScream,
		eLifedeath,
		eIgnite,
		eBurning,
		eLivingbomb,
		eDrain,
		eNature,
		ePurify,
		eFrostbolt,
		eCrushingwave,
		eTidalwave,
		eObey,		
		eBloodflow,
		eEncourage,
		eDecay,
		eCombust,
		eHarvest,
        eSpindrift,
        eThunderbolt,
		eBlindingFlash,
		eElectricCharge,
		eThunderBranding,
	}

	public enum SkillActionType
	{
		eNone = -1,
		eAttack,
		eHeal,
		eBuff,
		eSpecial,
	}

	public enum QuestCategory
	{
		eNone = -1,
		eTutorial,
		eMission,
		eAchievement	
	}

	/// <summary>
	/// eSurvivalDays is 0 and eSurvivalDaysDiff1 to eSurvivalDaysDiff10 are 1 to 10, so for those
	/// ten the value equals the difficulty number.
	/// </summary>
	public enum QuestType
	{
		eNone = -1,
		eSurvivalDays,
		eSurvivalDaysDiff1,
		eSurvivalDaysDiff2,
		eSurvivalDaysDiff3,
		eSurvivalDaysDiff4,
		eSurvivalDaysDiff5,
		eSurvivalDaysDiff6,
		eSurvivalDaysDiff7,
		eSurvivalDaysDiff8,
		eSurvivalDaysDiff9,
		eSurvivalDaysDiff10,
		eLilithRebirthLv,
		eElizabethRebirthLv,
		eRebeccaRebirthLv,
		eEmmaRebirthLv,
		eTaniaRebirthLv,
		eFloriaRebirthLv,
		eMaryElleRebirthLv,
		eNoCultureSurvival,
		eNoDearlerSurvival,
		eSpecialModiRoomOneGame,
		eSpecialModiMonsterOneGame,
		eNoSpecialModiRoomSurvival,
		eMonsterBatch,
		eBuildTrap,
		eNoMWUpgradeSurvival,
		eNoBuildFunctionSurvival,
		eOneMonsterAccRage,
		eMWLv,

		// add 10 days
		eSurvivalDaysDiff11,
		eSurvivalDaysDiff12,
		eSurvivalDaysDiff13,
		eSurvivalDaysDiff14,
		eSurvivalDaysDiff15,
		eSurvivalDaysDiff16,
		eSurvivalDaysDiff17,
		eSurvivalDaysDiff18,
		eSurvivalDaysDiff19,
		eSurvivalDaysDiff20,

		// NoBook
		eSurvivalNoRest,
		eSurvivalLeastGradeMonster5,
		eSurvivalLeastGradeMonster4,
		eSurvivalLeastGradeMonster3,
		eSurvivalLeastGradeMonster2,
		eSurvivalNoTrap,
		eSurvivalNoEvent,
		eHighestDamage,
		eMaxDebuffCount,
		eSurvivalNoSpecial,
		eSurvivalNoMonster,
		eMaxGold,
		/// <summary>
		/// Values after this must be appended here to keep the numbers of existing quests.
		/// </summary>
		ePerfectGame,          // Day 1, 30 0 damage
	}

	/// <summary>
	/// This has no eNone, and its numbers are split into blocks (10 to 14, then 100 to 126). The
	/// entries after eMonsterRage carry on from 126 without explicit values.
	/// </summary>
	public enum LogKey
	{
		eAccGold					= 10,
		eAccMonCnt					= 11,
		eMonNoDieAlive				= 12,
		eMonNoBatchDays				= 13,
		eChallengeEarthquakeRemoveRoom = 14,

		eReBuildRoom				= 100,
		eReCultureMon				= 101,
		eReCultureGirlMon			= 102,
		eReAllRoomInDungeon			= 103,
		eReAccMaseog				= 104,

		/// <summary>
		/// eDaysMaxDiff0 to eDaysMaxDiff10 are contiguous at 105 to 115, so eDaysMaxDiff0 + d works
		/// for d from 0 to 10 only.
		/// </summary>
		eDaysMaxDiff0				= 105,
		eDaysMaxDiff1				= 106,
		eDaysMaxDiff2				= 107,
		eDaysMaxDiff3				= 108,
		eDaysMaxDiff4				= 109,
		eDaysMaxDiff5				= 110,
		eDaysMaxDiff6				= 111,
		eDaysMaxDiff7				= 112,
		eDaysMaxDiff8				= 113,
		eDaysMaxDiff9				= 114,
		eDaysMaxDiff10				= 115,
		eNoCultureDays				= 116,
		eNoDealerDays				= 117,
		eNoSpecialModiRoomDays		= 118,
		eNoMWComposeDays			= 119,
		eNoBuildFunctionDays		= 120,
		eSpecialModiRoomOneGame		= 121,
		eSpecialModiMonOneGame		= 122,
		eMWLvMax					= 123,
		eBuildTrapCnt				= 124,
		eBatchMonsterCnt			= 125,
		eMonsterRage				= 126,

		//Add Difficult
		eDaysMaxDiff11,
		eDaysMaxDiff12,
		eDaysMaxDiff13,
		eDaysMaxDiff14,
		eDaysMaxDiff15,
		eDaysMaxDiff16,
		eDaysMaxDiff17,
		eDaysMaxDiff18,
		eDaysMaxDiff19,
		eDaysMaxDiff20,

		// NoBook
		eNoRestDays,
		eNoTrapDays,
		eBatchMonster4,
		eBatchMonster3,
		eBatchMonster2,
		eBatchMonster1,
		eNoEventDays,
		eOneAtkDamage,          // current Game
		eNoSpecialBattleDays,
		eNoMonsterAddBatchDays,
		eMaxGold,               // current Game
		eNoMWRoomEnter,
		eMaxHeroDebuff,         // current Game

		// Add Difficult
		eDaysMaxDiff21,
		eDaysMaxDiff22,
		eDaysMaxDiff23,
		eDaysMaxDiff24,
		eDaysMaxDiff25,
		eDaysMaxDiff26,
		eDaysMaxDiff27,
		eDaysMaxDiff28,
		eDaysMaxDiff29,
		eDaysMaxDiff30,
	}

	/// <summary>
	/// The entries are grouped per character in the order of PowerKey. Each group of ten starts
	/// with the unlock of that character's first power. The later groups of five each add one
	/// further power, such as eLilithUnlockObey for eObey.
	/// </summary>
	public enum MWRebirthKey
	{
		eNone = -1,
		eLilithUnlockWhip,
		eLilithWhipHaste,
		eLilithUnlockCharm,
		eLilithWhipCharm,
		eLilithSuccubus,
		eLilithUnlockLove,
		eLilithWhipTwo,
		eLilithCharmHeal,
		eLilithSuccubus2,
		eLilithMWRoomCharm,
		eElizabethUnlockBite,
		eElizabethBiteWeak,
		eElizabethUnlockBatswarm,
		eElizabethBiteVampDmg,
		eElizabethVampire,
		eElizabethUnlockBloodlord,
		eElizabethVampRage,
		eElizabethBloodlordVamp,
		eElizabethVampire2,
		eElizabethMWRoomVamp,
		eRebeccaUnlockDarkbolt,
		eRebeccaDkbtVulnerable,
		eRebeccaUnlockScream,
		eRebeccaScrVulnerable,
		eRebeccaReaper,
		eRebeccaUnlockLifeDeath,
		eRebeccaFearCorpsebomb,
		eRebeccaUndead,
		eRebeccaRich,
		eRebeccaMWRoomFear,
		eEmmaUnlockSplit,
		eEmmaSplitRage,
		eEmmaUnlockShout,
		eEmmaSplitDmg2,
		eEmmaMino,
		eEmmaUnlockRagebomb,
		eEmmaSplitVulnerable,
		eEmmaRagebombArmor,
		eEmmaMino2,
		eEmmaMWRoomStun,
		eTaniaUnlockIgnite,
		eTaniaIgniteBurn,
		eTaniaUnlockBurning,
		eTaniaGiveHaste,
		eTaniaPhoenix,
		eTaniaUnlockLivingbomb,
		eTaniaHasteDmg2,
		eTaniaHasteFocus,
		eTaniaIfrit,
		eTaniaMWRoomHaste,
		eFlorialUnlockDrain,
		eFlorialDrainSeed,
		eFlorialUnlockNature,
		eFlorialSeedShield,
		eFlorialNymph,
		eFlorialUnlockPurify,
		eFlorialSeedDmg,
		eFlorialPurifySeed,
		eFlorialEnt,
		eFlorialMWRoomSeed,
		eMaryelleUnlockFrostBolt,
		eMaryelleFrostBoltHaste,
		eMaryelleUnlockCrushingWave,
		eMaryelleCrushingWaveMWLV,
		eMaryelleIceGolem,
		eMaryelleUnlockTidalWave,
		eMaryelleTidalWaveDbfRemove,
		eMaryelleTidalWaveMonHpMax,
		eMaryelleIceGolem2,
		eMaryelleMWRoomEvade,
		eLilithUnlockObey,
		eLilithCharmAddDamage,
		eLilithCharmAddVulnerable,
		eLilithArmorOnMonDead,
		eLilithObeyAddCharm,
		eElizabethUnlockBloodflow,
		eElizabethVampArmor,
		eElizabethPreventVampRdc,
		eElizabethBatswarmDmgByVamp,
		eElizabethBloodflowNoCost,
		eRebeccaUnlockDecay,
		eRebeccaUndeadOnMonDead,
		eRebeccaDarboltDmgByUndead,
		eRebeccaCorpsebombExpand,
		eRebeccaDecayIncDmg,
		eEmmaUnlockEncourage,
		eEmmaRageOnMonDead,
		eEmmaHealOnRage,
		eEmmaMoreRageOnFocus,
		eEmmaEncourageToMon,
		eTaniaUnlockCombust,
		eTaniaRageOnHaste,
		eTaniaIncSpeedByHaste,
		eTaniaBurnByTrapDmg,
		eTaniaCombustMoreBurn,
		eFloriaUnlockHarvest,
		eFloriaAbsorbAllMonster,
		eFloriaSeedByBattleroom,
		eFloriaBetterAbsorb,
		eFloriaSeedOnMonDead,
		eMaryelleUnlockSpindrift,
		eMaryelleFrostboltStun,
		eMaryelleDazeAddWeak,
		eMaryelleFrostboltIncDmgBySlow,
		eMaryelleSpindriftRepeat,
		/// <summary>
		/// The eIrea entries unlock eThunderbolt, eBlindingFlash, eElectricCharge and
		/// eThunderBranding, the last four PowerKey entries.
		/// </summary>
		eIreaUnlockThunderbolt,
		eIreaThunderboltAddStun,
		eIreaUnlockBlindingFlash,
		eIreaThunderboltConsumeSlow,
		eIreaReflectShockWithShield,
		eIreaUnlockElectricCharge,
		eIreaBlindingFlashAddShock,
		eIreaShockAddImmobilize,
		eIreaBlindingFlashConsumeSlow,
		eIreaMWRoomBlind,
		eIreaUnlockThunderBranding,
		eIreaShockTrapIncDmg,
		eIreaAttackAddShock,
		eIreaShockToNearOnDead,
		eIreaThunderBrandingAddStun,
	}


	/// <summary>
	/// The Korean comments on each entry describe what the category sells or unlocks.
	/// </summary>
	public enum RebirthStoreCategory
	{
		eNone = -1,
		eAbility,                   // 월왕 : 리롤되지 않는 어빌리티
		eFunction,					// 월왕 : 리버스덱 기능 해금
		ePack,						// 월왕 : 초기 스텟 및 던전,룸,몬스터등의 잠금 해제 묶음 상품
		eUnlock,                    // 잠금 해제
		eUnlockMW,					// 월왕 : 잠금해제
		eUnlockUnit,				// 몬스터 : 잠금해제
		eUnlockRoom,				// 룸 : 잠금해제
		eUnlockRelic,				// 유물 : 잠금해제
		eUnlockSkill,				// 설정 : 잠금해제
		eUnlockEquip,				// 장비 : 잠금해제
		eUnlockEvent,				// 이벤트(유물) : 잠금해제
		eUnlockWorld,               // 세계관 : 잠금해제
		eMaseog,                    // 마석
		eForbidden,                 // 금단의 아이템
		eWakeMW,					// 월왕 : 각성
		eUnlockSkin,				// 스킨 : 잠금해제
		eSkinPack,					// 월왕 : 스킨 패키지
		eUnlockTorture,             // Torture
	}

	public enum LevelUpKey
	{
		eNone = -1,
		eLVHP1,
		eLVHP2,
		eLVHP3,
		eLVHP4,
		eLVATK1,
		eLVATK2,
		eLVATK3,
		eLVATK4,
		eLVDEF1,
		eLVDEF2,
		eLVDEF3,
		eLVDEF4,
		eLVSKILL1,
		eLVSKILL2,
		eLVSKILL3,
		eLVSKILL4,
	}

	/// <summary>
	/// The eUnknowRelic numbers skip 19, so eUnknowRelic20 directly follows eGirlPanties.
	/// </summary>
	public enum RelicKey
	{
		eNone = -1,
		eTransDeed,
		eWetPurse,
		eOldPicture,
		eBlackBox,
		eGrindingLamp,
		eFancyBed,
		eSpanner,
		eGuideMap,
		eRose,
		eBrokenPromise,
		eBluePrint,
		eApple,
		eGrape,
		eOrange,
		eLifePotion,
		eBiscuit,
		eUnknowRelic1,
		eUnknowRelic2,
		eUnknowRelic3,
		eUnknowRelic4,
		eUnknowRelic5,
		eUnknowRelic6,
		eTreasureMap,
		eBloodParchment,
		eAromaticVinegar,
		eSharpThorn,
		eMonocle,
		eRustyBlade,
		eUnknowRelic7,
		eUnknowRelic8,
		eUnknowRelic9,
		eUnknowRelic10,
		eUnknowRelic11,
		eUnknowRelic12,
		eUnknowRelic13,
		eUnknowRelic14,
		eBubblingBlood,
		eSteelBoomerang,
		eSteelThorn,
		eTraitordagger,
		eBookSale,
		ePopBox,
		eUnknowRelic15,
		eUnknowRelic16,
		eUnknowRelic17,
		eUnknowRelic18,
		eGhostCharm,
		ePhoenixFeather,
		eMassageParlor,
		eBiography,
		eLastResort,
		eMonkShood,
		eMorningStar,
		eGirlPanties,
		eUnknowRelic20,
		eMonsterNest,
		eUnknowRelic21,
		eSpike,
		eBloodyMask,
		eIceFire,
		eHammer,
		ePlate,
		eDumbbell,
		eTrapCoin,
		eEmerald,

		// MaryEllie Relic
		eRegenManaMonDead,
		eBattleStartMana1,
		eBattleStartMana2,
		eBattleStartMana3,
		eKeepMana,
		eRestRegenMana,
		eRestGetMana,
		eGetMana1,
		eGetMana2,
		eGetMana3,

		// Lilith Relic
		eCharmPlusFocus,
		eConfusePlus,
		eCharmAddDamage,
		eWhipPlus,
		eWhipKillReturnMana,
		eAdorCostReduce,
		eObeyCostReduce,
		eDarkHealCostReduce,

		// Elizabeth Relic
		eDoubleVamp,
		eVampLimit,
		eBiteKillBonus,
		eBiteNoHeal,
		eBiteVampAffect,
		eVampPlusRage,
		eBatSwarmPlusVamp,
		eBatSwarmCostReduce,
		eBloodMoonCostReduce,
		eBloodLordCostReduce,

		// MWRoom Relic
		eDungeonExpand,
		eVampBatchMonster,

		eHealCharmDead,
		eCharmMawangRoom,
		eHealBattleEndByMana,
		eMawangAtkByTrapCnt,
		eMawangAtkByBattleCnt,
		eMawangAtkByShrineCnt,
		eMawangDefByShrineCnt,
		eRemoveAllShrine,
		eDungeonExpand2,
		eDungeonExpand3,
		ePerfectAmber,
		eFlawedAmber,
		eCursedAmber,
		eShieldMWRoom,
		eDefMWRoomHero,

		eRdcDmgToMW,
		eRdcDmgAllMonster,
		eRdcAtkAllHero,

		eFearIncDmg,
		eUndeadAddShield,
		eAddUndeadOnKill,
		eDeadlyIncAtk,
		eUndeadOnStart,
		eUndeadIncAtk,

		eSplitAddRage,
		eRagebombRemainRage,
		eRageRdcDmg,
		eSplitVulAddRage,
		eRageOnStart,
		eShoutHealMW,

		eBurnIncDmg,
		eBurnDealDmg,

		eHasteRdcDmg,
		eHasteIncEffectByStack,
		eBurnGiveHasteByAttack,
		eBurnAddDmgByHP,

		eAbsorbAddBlock,
		eDmgToRegen,
		eAbsorbAddFocusOnActive,
		eRegenDecRdc,
		eRegenToArmor,
		eRegenToRage,

		eSlowIncTrapDmg,
		eDazeOnStart,
		eSlowIncDmgByStack,
		eDazeAddSlow,
		eStunIncDmg,
		eDazeRdcMoveSpd,
		eDungeonExpandTop,
		eDungeonExpandBottom,
		eLittleCoin,

		eBetrayIncChance,
		eObeyIncDmg,
		ePowerAddObeyInRate,
		eBloodflowAddBloodlust,
		eStunAddUnforgiving,
		ePoisonWithBurnDmg,
		eCorpsebombWithBurn,

		eFrostbiteEnterRoom,
		eMirrorOnStart,
		eElasticOnStart,
		eFrostboltAddFrostbite,
		eHarvestAddElastic,
		eFriendshipSeal,

		eShockAddStun,
		eShockDmgInc,
		eBlindAddRecharge,

		eCompleteRandomBook,
		eCompleteNextRead,
		eReadAddMWLv,
		eReadCompleteAddMonLv,
		eReduceReadCount,
		eReduceAllPowerCost,

		eCorruptOnEnter,
		eAltarRangeInc,
		eBreakenSoul,
		eRoomExp,
		eMonsterExp,
		eMWLvInc,
		eRemoveShrine,
		eGetManaCriystal,
		eMaxSoulInc,

		eDragonEgg,
		eElderDragon,
		eBrokenEgg,

		eTrapCriticalChance,
		eHeroDontRoam,
		eHeroMoreRoam,
		eMWVampGiveHate,
		eHateOnMonsterDead,

		eBigDimensionDoor,
		eSmallDimensionDoor,
		eCrudeCube,
		eUpgradeCube,
		eShiningCube,
		eDarkCube,
		eIncompleteGene,
		eCompleteGene,
		eRulerGene,
		eTutelarGene,
		eAccelerationWatch,
		eCursedWatch,
		eShadowMark,
		eShiningShadowMark,
		eFullMoonNecklace,
		eHalfMoonNecklace,
		eCrescentNecklace,
		eUpgradeGene,
		eAsceticMark,

		eAsceticToken1,
		eAsceticToken2,
		eAsceticToken3,
		eAsceticToken4,

		// 가혹한 사막
		eStickyNet,
		eLittleSwampMonster,	// 늪 괴물
		eSwampMonsterCurse,
		eWallSwampMonster,
		// 영웅 유물 (성배)
		eBrokenHolyGrail,
		eRestoreHolyGrail,
		eBlackHolyGrail,

		// 마지막 용사
		eSoulPot,
		eBlackMask,
		eFallenController,
		eFallenSoulMarble,
		eReaperSoulPiece,
		eFallenDragonEgg,
		eFallenDragon,

		eLockAngerStatue,
		eLiberatedAngerStatue,
		eTemperateAngerStatue,

		// 폐허된 마을
		eRuinedTownPicture,
		eDragonHunterMark,
	}

	public enum MawangKey
	{
		eNone = -1,
		eMWTest,
		eMWTest2,
		eMWTest3,
		eMWTest4,
		eMWTest5,
		eMWTest6,
		eMWTest7,
		eMWTest8,
	}

	/// <summary>
	/// default(ShopID) is eOriMawangPack, so an unset field reads as a real pack rather than eNone.
	/// </summary>
	public enum ShopID
	{
		eNone = -1,
		eOriMawangPack,
		eOriAutoPack,
		eOriMawangFullPack,
		eOriBoostPack,
		eOriMonsterPack,
		eOriMonsterFullPack,
		eOriRoomPack,
		eOriDungeonPack,
		eOriRebecca,
		eOriEmma,
		eOriTania,
		eOriFloria,
		eOriMeriel,
		eOriInheritMonster,
		eAwkMawangPack,
		eAwkMawangFullPack,
		eAwkEquipPack,
		eAwkSkillPack,
		eAwkRoomPack,
		eAwkDungeonPack,
		eAwkMonContainer,
		eAwkRoomContainer,
		eKrMWSkinPack,
		eCnMWSkinPack,
		eJpMWSkinPack,
		eBeachSkinPack,
		eTortureBasicPack,      // 기악단
		eTortureAdvancedPack,
		eTortureFullPack,
		eHalloweenSkinPack,
		eWinterSkinPack,
		eLittleSkinPack,            // 리틀 스킨
		eAdventureBasicPack,        // 모험가팩
		eAdventureMasterPack,       // 모험가팩 (전문가용)
	}

	public enum PositionType
	{
		eNone = -1,
		eInout,
		eRoom,
		eRoad,
		eRoomCenter,
	}

	public enum RoomType
	{
		eNone = -1,
		eFight,
		eTrap,
		eFunction,
		eShrine,
	}

	public enum RoomKey
	{
		eNone = -1,
		eDarkRoad,
		eHeal,
		ePurify,
		eBless,
		ePower,
		eProtect,
		eLuck,
		eDoubleTrap,
		eLounge,
		eHatchery,
		eMeditate,
		eBattle,
		eArena,
		eFury,
		eBarrier,
		eExcess,
		eLazy,
		eDarkness,
		eAmbush,
		eSolitude,
		eSwordShield,
		eFrenzy,
		eAmplify,
		eGiant,
		eIronMaiden,
		eRock,
		eHole,
		eArrow,
		eReturn,
		eCurse,
		eGillotin,
		eIce,
		eVenom,
		eThunder,
		eExplode,
		eTwisted,
		eHungry,
		eIncinerate,
		eIgnite,
		eExtract,
		eBetray,
		eTempt,
		eBlitz,
		eVamp,
		eExploit,
		eSacrifice,
		eOpertaion,
		eDoubleGiant,
		eTripleGiant,
		eBallista,
		eResearch,
		eCombust,
		eGunpowder,
		eMeteor,
		eSkewer,
		ePhosgene,
		eMultishot,
		eArrowrain,
		ePoisonArrow,
		eIceBolt,
		eLightning,
		eStaticField,
		eChainLightning,
		eElectricLeakage,
		eHaste,
		eTailwind,
		eWarHorn,
		eFear,
		eScream,
		eDarkVeil,
		eChaosbolt,
		eRainOfChaos,
		eOverawe,
		eFrostwind,
		eIceHole,
		eFrostStorm,
		eFireStrike,
		eFireStorm,
		eDynamite,
		eHugeMeteor,
		eBloodAltar,
		eBloodlust,
		eBloodpool,
		eSprout,
		eTreeofLife,
		eHealingWind,
		eHugeRoom,
		eSmashBattle,
		eDisease,
		eInfect,
		ePlague,
		eCemetery,
		eGraveyard,
		eMirror,
		ePrism,
		eSteelShield,
		eIronWall,
		eIronCurtain,
		eIronSpike,
		eThornbush,
		eRevenge,
		eBloodShield,
		eAbsolute,
		eFlameBlossom,
		ePoisonousWeed,
		eThunderBlossom,
		eSpecialOperation,
		eBlacksmith,
		eFoundry,
		ePrison,
		ePrisonUpg1,
		ePrisonUpg2,
		ePrisonUpg3,
		ePrisonWork1,
		ePrisonWork2,
		ePrisonBattle1,
		ePrisonBattle2,
		ePrisonFear1,
		ePrisonFear2,
		eAltar,
		eAltarUpg1,
		eAltarUpg2,
		eAltarUpg3,
		eCorrupt,
		eInfiniteWatch,
		eSwampMonster,  // 늪 괴물
		eWorldTree,
		eWorldSeedling,
	}

	public enum SceneType
	{
		eNone = -1,
		eMonsterEquipmentSetting,
		eMawangCompose,
		eMonsterCompose,
		eMonsterSkillChange,
		eMonsterLevelUp,
		eRoomLevelUp,
		eMonsterEquipmentChange,
		eEvent,
		eDealers,
		eStartOption,
	}

	/// <summary>
	/// Unlike the other enums here, eNone is 0, so default(RandomKey) is eNone. The first real
	/// context, eBattleRewardRelicOne, is 1.
	/// </summary>
	public enum RandomKey
	{
		eNone = 0,
		eBattleRewardRelicOne,
		eBattleRewardBossRelic,
		eMonComposeSkill,
		eRebirthStoreUnlock,
		eMonSpecialModiSkill,
		eGameOverUnlockCard,
		/// <summary>
		/// The Korean comments on these entries give the game situation in which each draw is made.
		/// </summary>
		eBattleReward, // 전투보상에서 선택
		eActionStoreEgg, // 월왕상점(액션) Egg 구매 시 슬기우턴
		eActionStoreBuildPack, //월왕상점(액션) 함정 팩 구매 시 슬기우턴
		eTreasure,
		eHeroUpgrade, // 영웅 강화(Upgrade) 팩 열 때
		eDecadence, // 몬스터 타락 시 스킬선택 카드
		eChangeSkill, // 몬스터에게 스킬 부여 시 스킬선택 카드
		eSpecialBattleGoddess,
		eGeneralBattleGoddess,
		eReadBook,
		eMonLvUpFromStore,
		eActionStoreEquip,
		eWorld,     // world open card
		eSetHeroUpgradeCard,        // set new upgrade card
		eComposeUnit,       // 몬스터 조합 중 유닛
		eEventGetRandomRelic,
	}
}
