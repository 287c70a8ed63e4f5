namespace CALMENO {
    /// <summary>
    /// Screen command codes for the card views. eNone is 0, so a zero-initialised field reads as
    /// "no command". Every later entry is numbered implicitly from 1 in declaration order.
    /// Inserting or removing a line renumbers everything after it, so any value already saved or
    /// sent as a number would be read as a different screen. Add new entries at the end.
    /// </summary>
    public enum CardCmd {
        eNone = 0,
        eSpAstrologerMon,        // 점성 학자 스페셜 몬스터 (타로카드 통  확률형 구조 구현) 보상
        eMonComposeChoice,       // 몬스터 도감 합성 (Choice)
        eRebirthStoreUnlock,     // 몬스터 도감 부활 상점
        eRebirthStoreDetail,     // 몬스터 도감 부활 상점 상세
        eMonModiMaterial,        // 몬스터 개조 재료
        eMonModi,                // 몬스터 개조
        eMonSucc,                // 몬스터 승급
        eRoomSucc,               // 함정 승급
        eRoomModi,               // 함정 개조

        eBuildDeck,              // 몬스터 편성
        eEquipmentDetail,        // 신화 인벤토리 아이템 상세
        eMonEquipmentSet,        // 몬스터 신화 인벤토리 선택 장착
        eEquipment,              // 신화 인벤토리
        eRareEquipment,          // 유물 신화 인벤토리 보상
        eMWComposeItem,          // 신화 합성 가능한 아이템
        eMWCompose,              // 신화 합성 레시피
        eMonCompose,             // 몬스터 합성 레시피
        eMonComposeItem,         // 몬스터 합성 재료
        eUserLvUpUnlockRoom,     // 영주 레벨업 언락 함정
        eUserLvUpUnlockRelic,    // 영주 레벨업 언락 유물
        eUserLvUpUnlockUnit,     // 영주 레벨업 언락 몬스터
        eBattleReward,           // 전투 보상
        eMonDestroy,             // 몬스터 파괴
        eMonChange,              // 몬스터 교환
        eRoomDestroy,            // 함정 파괴
        eRoomDetail,             // 함정 상세
        eRoom,                   // 함정
        eAction,                 // 행동
        eRelicDetail,            // 유물 상세
        eRelic,                  // 유물
        eRareRelic,              // 유물 레어 보상
        eEgg,                    // 영입
        eUnitDetail,             // 몬스터 상세
        eCulture,                // 컬쳐
        ePlayerMonsterDetail,    // 플레이어 몬스터 인벤 상세
        ePlayerRoomDetail,       // 플레이어 함정 인벤 상세
        eDungeon,                // 던전 오픈
        eRest,                   // 쉬어가기
        eRoomUpgrade,            // 함정 업그레이드
        eMonUpgrade,             // 몬스터 업그레이드
        eRoomUpgradeItem,        // 함정 업그레이드 아이템
        eRoomChangeItem,         // 함정 교체 아이템
        eRoomDestroyItem,        // 함정 파괴 아이템
        ePlayerMonView,          // 플레이어 몬스터 상세
        eMonUpgradeItem,         // 몬스터 강화 선택 아이템
        eMonChangeItem,          // 몬스터 교체 선택 아이템
        eMonDestroyItem,         // 몬스터 파괴 선택 아이템
        eStore,                  // 거점 상인
        eActionSelect,           // 액션 선택
        eMonPromote,             // 몬스터 성장
        eMonPromoteItem,         // 몬스터 성장 선택 아이템
        eRelicDestroy,           // 유물 파괴
        eRelicDestroyItem,       // 유물 파괴 선택 아이템
        eMonSkillChange,         // 몬스터 스킬 교체
        eRoomExchange,           // 이벤트 함정 교체
        eHeroUpgrade,            // 영웅 업그레이드
        eMonSale,                // 몬스터 판매
        eMonSaleItem,            // 몬스터 판매 선택 아이템
        eReadBook,               // 책 읽기
        eBook,                   // 책
        eConsciousness,          // 자각
        eMonConsciousness,       // 몬스터 자각
        ePrisoner,               // 포로
        ePlayerPrisonerView,     // 플레이어 포로 열람
        eTorture,                // 고문
        eMaterialPrisoner,       // 고문 선택 포로
        eMaterialTortureTool,    // 고문 선택 고문도구
        eMaterialTortureMonster, // 고문 선택 몬스터
        eDecadence,              // 타락
        ePrisonerDeca,           // 플레이어 포로 타락
        eSacrifice,              // 희생
        ePrisonerSacrifice,      // 플레이어 포로 희생
        ePrisonerDestroy,        // 포로 파괴
        /// <summary>
        /// These later entries keep counting on from the ones above. Reordering them changes their
        /// numbers just as it does for the earlier block.
        /// </summary>
        eMonsterLvUp, // 몬스터 레벨업
        eMonsterLvUpItem, // 몬스터 레벨업 선택 아이템
        eRoomLvUp, // 함정 레벨업
        eRoomLvUpItem, // 함정 레벨업 선택 아이템
        eEquipPack, // 몬스터 신화 꾸러미
        eEquipChange, // 몬스터 신화 교체
        eEquipRemove, // 몬스터 신화 해제
        eEquipChangeItem, // 몬스터 신화 교체 대상 아이템
        eEquipSaleItem, // 신화 인벤 판매 대상 아이템
        eRoomPromote, // 함정 승급
        eRoomPromoteItem, // 함정 승급 선택 아이템
        eRoomDestroyPromoteFail, //승급 실패로 인한 함정 파괴
        eRoomDestroyPromoteFailItem, //승급 실패로 인한 함정 파괴 선택 아이템
        ePrisonerNowFallen, // 타락한 용사 설명
    }
    /// <summary>
    /// eNone is -1, so a zero-initialised field reads as eNormal, not as "unset". Code that needs
    /// "no mode" must assign eNone explicitly.
    /// </summary>
    public enum BattleMode {
        eNone = -1,
        eNormal = 0,
        eChallenge = 1,
        eRaid = 2,
    }
    /// <summary>
    /// Encyclopedia sections. eNone is -1, so the real sections run 0 to 7 (eMonster 0 through
    /// eWorld 7). That lets them index an array of length 8, provided eNone is checked first.
    /// </summary>
    public enum DicKinds {
        eNone = -1,
        eMonster,
        eHero,
        eRelic,
        eRoom,
        eEquipment,
        eFallenHero,
        eSkill,
        eWorld,
    }
    /// <summary>
    /// Buff and status keys. eNone is -1, so real keys start at eAttack = 0 and run without gaps.
    /// eMax always equals the number of real keys, which makes it usable as an array length or loop
    /// bound. Keep eMax last: an entry added after it would fall outside such bounds.
    /// </summary>
    public enum BuffKey {
        eNone = -1,
        eAttack,
        eDefence,
        eHP,
        eArmor,
        eRage,
        eBurn,
        eBerserk,        // 긴급 : 광란 (피해 강화)
        eVamp,
        eHaste,            // 신속
        eSlow,              // 둔화
        eFocus,            // 집중
        eConfuse,          // 혼란
        eStun,             // 기절
        eVulnerable,
        eBlock,            // 방어
        eWeak,              // 약화
        eFeeble,            // 쇠약
        eShield,          // 보호막
        eEvade,            // 회피
        eRegen,            // 재생
        eShock,            // 감전
        ePoison,           // 중독
        eImmune,           // 면역
        eFear,             // 공포
        eEntangle,           // 속박
        eCorpsebomb,         // 시체 폭파
        eCharm,              // 매혹
        eTrapevade,          // 함정 무효화 (회피)
        eTaunt,              // 조롱 (도발) 아직 미사용
        eBlind,              // 암흑 (실명)
        eThorns,         // 가시
        eDispel,     //디스펠
        eHardSkin,       // 경화
        eUndead,    //부활
        eAbsorb,             // 흡수
        eDaze,               // 현혹
        eSeed,               // 씨앗 (전투 종료 후 딴 물체로 변화)
        eHide,               // 은신 (타겟팅 당하지 않음)
        eCurse,              // 저주 (-힐 효과, 부활 금지)
        eRemove,             // 제거 (노출된 버프, 상태이상 제거)
        eRecharge,           // 충전 (스킬 비용 자동 충전)
        eObey,               // 복종
        eBetray,             // 배신
        eFrostbite,            // 동상
        eElastic,              // 탄력
        eMirror,               // 반사
        eUnforgiving,          // 원한
        eBloodlust,            // 흡혈충동
        eHate,                 // 증오
        eCorrupt,              // 타락
        eLivingBomb,           // 살아있는 시한폭탄
        eRebound,              // 리바운드
        eImmortalRage,             // 불사의 격노
        eLeakage,              // 구멍
        eStiff,                // 경직
        eSwift,                // 날렵함
        eOverweight,                // 과체중
        eSacrifice,
        eRegenSacrifice,
        /// <summary>
        /// Sentinel only, not a real buff. Any new key must go above this line so the count stays
        /// correct.
        /// </summary>
        eMax,
    }
    /// <summary>
    /// eNone is -1, so the first real value, eHeroBuff, is 0.
    /// </summary>
    public enum BuffInvoke {
        eNone = -1,
        eHeroBuff,
        eMonsterDebuff,
        eHeroImmune,
    }
    /// <summary>
    /// No eNone here. eOneLast is 0, so a zero-initialised value already means eOneLast.
    /// </summary>
    public enum BuffStackType {
        eOneLast = 0,
        eStack,
        eMerge,
    }
    /// <summary>
    /// Hero upgrade keys, with explicit 0 on the first real entry. Most effects come as three
    /// consecutive tiers (1, 2, 3). Tier n of a group is the group's first value plus n - 1; for
    /// example eHUHeroArmorByHP3 is 2. Inserting inside a group breaks that arithmetic for every
    /// group after it.
    /// </summary>
    public enum HeroUpgradeKey {
        eNone = -1,
        eHUHeroArmorByHP1 = 0,    //Armor By HP
        eHUHeroArmorByHP2,
        eHUHeroArmorByHP3,
        eHUHeroRageByDays1,       //Rage By Days
        eHUHeroRageByDays2,
        eHUHeroRageByDays3,
        eHUMonBurnByHP1,           //Burn By HP
        eHUMonBurnByHP2,
        eHUMonBurnByHP3,
        eHUHeroBerserk,           //Berserk
        eHUHeroVampByHP1,          //Vamp By HP
        eHUHeroVampByHP2,
        eHUHeroVampByHP3,
        eHUHeroHaste1,            //Haste
        eHUHeroHaste2,
        eHUHeroHaste3,
        eHUMonSlow1,              //Slow
        eHUMonSlow2,
        eHUMonSlow3,
        eHUHeroFocus1,            //Focus
        eHUHeroFocus2,
        eHUHeroFocus3,
        eHUMonConfuse1,              //Confuse
        eHUMonConfuse2,
        eHUMonConfuse3,
        eHUMonStun1,              //Stun
        eHUMonStun2,
        eHUMonStun3,
        eHUMonVulnerable1,        //Vulnerable
        eHUMonVulnerable2,
        eHUMonVulnerable3,
        eHUHeroBlock1,            //Block
        eHUHeroBlock2,
        eHUHeroBlock3,
        eHUMonWeak1,              //Weak
        eHUMonWeak2,
        eHUMonWeak3,
        eHUMonFeeble1,            //Feeble
        eHUMonFeeble2,
        eHUMonFeeble3,
        /// <summary>
        /// A second Block group numbered 4 to 6. It is not adjacent to eHUHeroBlock1 to 3, so Block
        /// tiers do not form one contiguous range of six.
        /// </summary>
        eHUHeroBlock4,            //Block
        eHUHeroBlock5,
        eHUHeroBlock6,
        eHUHeroEvade1,            //Evade
        eHUHeroEvade2,
        eHUHeroEvade3,
        eHUHeroRegenByHP1,        //Regen By HP
        eHUHeroRegenByHP2,
        eHUHeroRegenByHP3,
        eHUMonShockByHPMax1,      //Shock By HPMax
        eHUMonShockByHPMax2,
        eHUMonShockByHPMax3,
        eHUMonPoisonHPMax1,       //Posion HP Max
        eHUMonPoisonHPMax2,
        eHUMonPoisonHPMax3,
        eHUHeroImmune1,           //Immune
        eHUHeroImmune2,
        eHUHeroImmune3,
        eHUMonFear1,              //Fear
        eHUMonFear2,
        eHUMonFear3,
        eHUMonCharm1,             //Charm
        eHUMonCharm2,
        eHUMonCharm3,
        eHUHeroTrapevade1,      //Trapevade
        eHUHeroTrapevade2,
        eHUHeroTrapevade3,
        eHUMonBlind1,         //Blind
        eHUMonBlind2,
        eHUMonBlind3,
        eHUHeroThornsByHP1,         //Thorns By HP
        eHUHeroThornsByHP2,
        eHUHeroThornsByHP3,
        eHUHeroUndead1,           //Undead
        eHUHeroUndead2,
        eHUHeroUndead3,
        eHUHeroAbsorb1,           //Absorb
        eHUHeroAbsorb2,
        eHUHeroAbsorb3,

        /// <summary>
        /// Single-entry immunities, one per status, with no tiers. Values follow on implicitly from
        /// eHUHeroAbsorb3.
        /// </summary>
        eHUHeroBurnImm,           //Align Immune
        eHUHeroSlowImm,
        eHUHeroConfuseImm,
        eHUHeroStunImm,
        eHUHeroVulnerableImm,
        eHUHeroWeakImm,
        eHUHeroShockImm,
        eHUHeroPoisonImm,
        eHUHeroFearImm,
        eHUHeroEntangleImm,
        eHUHeroCorpsebombImm,
        eHUHeroCharmImm,
        eHUHeroBlindImm,
        eHUHeroDazeImm,

        eHUHeroTrapIgnore,

        /// <summary>
        /// Only two tiers here and in the next group, unlike the three-tier groups above.
        /// </summary>
        eHUMonActionSpdRed1,  //마지막 공격 후 액션 행동까지 시간 X초 증가
        eHUMonActionSpdRed2,

        eHUHeroActionSpdInc1,  //마지막 공격 후 액션 행동까지 시간 X초 감소
        eHUHeroActionSpdInc2,

        eHUMonAttackMiss, //공격 실패
        eHUInstallShrine, //제단 설치

        eHURemoveRoom, //함정 제거
        eHUPowerCostInc, //권능의 비용 증사
        eHURemoveMonster, // 몬스터 제거
        eHUHalfSoulGold, // 영혼, 금화 획득량 감소
        eHURemoveSoulGold, // 영혼, 금화 획득 불가
        eHUReduceMWHP, // 신화아이템 체력 감소

        /// <summary>
        /// Each of these groups has three tiers that share the same Korean note.
        /// </summary>
        eHUHeroHPUp1, // 용사 체력 증가
        eHUHeroHPUp2, // 용사 체력 증가
        eHUHeroHPUp3, // 용사 체력 증가

        eHUHeroAtkUp1, // 용사 공격력 증가
        eHUHeroAtkUp2, // 용사 공격력 증가
        eHUHeroAtkUp3, // 용사 공격력 증가

        eHUHeroDamageDown1, // 용사  공격력 감소
        eHUHeroDamageDown2, // 용사  공격력 감소
        eHUHeroDamageDown3, // 용사  공격력 감소
    }
    /// <summary>
    /// Story event keys. eBattle is -2, below eNone (-1), so a test such as "key &gt; eNone"
    /// excludes both. Story events are numbered implicitly from eAmber = 0.
    /// </summary>
    public enum EventKey {
        eBattle = -2,  // 이벤트 전투
        eNone = -1,
        eAmber,
        eAmberMining,
        eAmberAwaken,
        eGremlin,
        eGremlinLeave,
        eMonsterGate,
        eMonsterGateUse,
        eMonsterGateLost,
        eEggDealer,
        eEggDealerBuy,
        eBlacksmith,
        eBlacksmithShrine,
        eBlacksmithEquip,
        eMysteryEgg,
        eMysteryEggFry,
        eMysteryEggHatch,
        /// <summary>
        /// Each event's follow-up steps come right after its opening key in declaration order.
        /// Moving a line renumbers that step and every later story key.
        /// </summary>
        eHammer,
        eHammerUse,
        eBladeTrap,
        eBladeTrapAcquire,
        eBladeTrapAcquireMon,
        eDream,
        eDreamAfter,
        eBloodPortal,
        eBloodPortalPray,
        eBloodPortalStay,
        eGiologist,
        eGiologistSimple,
        eGiologistDetail,
        eLostSword,
        eLostSwordGet,
        eLostSwordSmelt,
        eTrade,
        eTradeEnd,
        eSpider,
        eSpiderKill,
        eNatureGift,
        eNatureGiftGet,
        eNatureGiftLeave,
        eFallenShrine,
        eFallenShrineActivate,
        eFallenShrineOffer,
        eRoamingGiant,
        eRoamingGiantKill,
        eRoamingGiantStay,
        eSlimeRace,
        eSlimeRaceAccept,
        eSlimeRaceWin,
        eSlimeRaceLose,
        eSlimeRaceLeave,
        eTrapMaster,
        eTrapMasterAccept,
        eTrapMasterRefuse,
        eDeathKnight,
        eDeathKnightDig,
        eDeathKnightDig2,
        eDeathKnightRevive,
        eDeathKnightLeave,
        eFreeSelectItem,
        eHammerLost,
        eDeathKnightSword,
        eRemodelingEntrance,
        eRemodelingSuccess,
        eRemodelingLeave,
        eTrapResearcher,
        eTrapResearcherSuccess,
        eTrapResearcherFail,
        eTrapResearcherLeave,
        eTrapResearcherSub1,
        eTrapResearcher2,
        eTrapResearcher2UpgradeCube,
        eTrapResearcher2Leave,
        eTrapResearcher2Invest,
        eTrapResearcher3,
        eTrapResearcher3UpgradeCube,
        eTrapResearcher3Leave,
        eTrapResearcher3Invest,
        eTrapResearcher3Kill,
        eTrapResearcher4,
        eTrapResearcher4Success,
        eTrapResearcher4Leave,
        eTrapResearcher4Sub1,
        eTrapResearcher4Sub1ShowCube,
        eTrapResearcher4Sub1AbandonCube,
        eTrapResearcher4Sub1Finish,
        eGeneResearch,
        eGeneResearchGetTool,
        eGeneResearchLeave,
        eGeneResearchSeeYouNext,
        eGeneResearch2,
        eGeneResearch2Thanks,
        eAncientMonk,
        eAncientMonkGetMark,
        eAncientMonkUserLeave,
        eAncientMonkFight,
        eAncientMonkCarveMark,
        eAncientMonkManyDamage,
        eWatchMaster,
        eWatchMasterGivePotion,
        eWatchMasterLeave,
        eWatchMaster2,
        eWatchMaster2Invest,
        eWatchMaster2Fail,
        eWatchMaster2Upgrade,
        eWatchMaster2Leave,
        eWatchMaster3,
        eWatchMaster3Hire,
        eWatchMaster3Leave,
        eShadeGoddess,
        eShadeGoddessShowGoddess,
        eShadeGoddessGetMark,
        eShadeGoddessLeave,
        eShadeGoddessLastPropose,
        eShadeGoddess2,
        eShadeGoddess2Blessing,
        eShadeGoddess2Loyal,
        eSwampMonster,
        eSwampMonsterGet,
        eSwampMonsterNotGet,
        eSwampMonsterRest,
        eSwampMonsterFire,
        eSwampMonster2,
        eSwampMonster2MakePlayRoom,
        eSwampMonster2MakeBigDungeon,
        eSwampMonster2MakeConfine,
        eHolyGrailMaker,
        eHolyGrailMakerMake,
        eHolyGrailMakerLeave,
        eHolyGrailMakerContinue,
        eHolyGrailMaker2,
        eHolyGrailMaker2Restore,
        eHolyGrailMaker2Leave,
        eHolyGrailMaker2Continue,
        eHolyGrailMaker3,
        eHolyGrailMaker3B,
        eHolyGrailMaker3C,
        eHolyGrailMaker3D,
        eHolyGrailMaker3E,
        eHolyGrailMaker3F,
        eHolyGrailMaker3G,
        eHolyGrailMaker3H,
        eHolyGrailMaker3J,
        eAncientFallenAngel,
        eAncientFallenAngelB,
        eAncientFallenAngelC,
        eAncientFallenAngel2,
        eAncientFallenAngel2B,
        eAncientFallenAngel2C,
        eAncientFallenAngel2D,
        eAncientFallenAngel3,
        eAncientFallenAngel3B,
        eAncientFallenAngel3C,
        eAncientFallenAngel3D,
        eAncientFallenAngel4,
        eAncientFallenAngel4B,
        eAncientFallenAngel4C,
        eAncientFallenAngel4D,
        eAnotherDream,
        eAnotherDreamB,
        eAnotherDreamC,
        eAnotherDreamD,
        eSoullackReaper,
        eSoullackReaperB,
        eSoullackReaperC,
        eFallenBlood,
        eFallenBloodB,
        eFallenBloodC,
        eFallenBloodD,
        eAngerEcho,
        eAngerEchoB,
        eAngerEchoC,
        eAngerEcho2,
        eAngerEcho2B,
        eAngerEcho2C,
        eAngerEcho3,
        eAngerEcho3B,
        eAngerEcho3C,
        eAngerEcho3D,
        eAngerEcho3E,
        eVisitDragonHunter,
        eVisitDragonHunterB,
        eVisitDragonHunterC,
        eVisitDragonHunterD,
        ePrisonerDealer,
        ePrisonerDealerB,
        ePrisonerDealerC,
        eSoulFountain,
        eSoulFountainB,
        eSoulFountainC,
        eSoulFountainD,
        eRescueGirl,
        eRescueGirlB,
        eRescueGirlC,
        eInviteDeepSea,
        eInviteDeepSeaB,
        eInviteDeepSeaC,
        eInviteDeepSeaD,
        eInviteDeepSeaE,
        eInviteDeepSeaF,
        eInviteDeepSeaG,
        eInviteDeepSeaH,
        eInviteDeepSeaI,
        eTreeGranches,
        eTreeGranchesB,
        eTreeGranchesC,
        eTreeGranchesD,
        eVolcanoHeart,
        eVolcanoHeartB,
        eVolcanoHeartC,
        eVolcanoHeartD,
        eVolcanoHeartE,
        eSoulGap,
        eSoulGapB,
        eSoulGapC,
        eSoulGapD,
        eDangerDimensionDoor,
        eDangerDimensionDoorB,
        eDangerDimensionDoorC,
        eDangerDimensionDoorD,
        eDangerDimensionDoorE,
        eDangerDimensionDoorF,
        eDangerDimensionDoorG,
        eDangerDimensionDoorH,
        eFireContract1A,
        eFireContract1B,
        eFireContract1C,
        eFireContract2A,
        eFireContract2B,
        eFireContract2C,
        eFireContract2D,
        eWaterContract1A,
        eWaterContract1B,
        eWaterContract1C,
        eWaterContract2A,
        eWaterContract2B,
        eWaterContract2C,
        eWaterContract2D,
        eNatureContract1A,
        eNatureContract1B,
        eNatureContract1C,
        eNatureContract2A,
        eNatureContract2B,
        eNatureContract2C,
        eNatureContract2D,
        eLightContract1A,
        eLightContract1B,
        eLightContract1C,
        eLightContract2A,
        eLightContract2B,
        eLightContract2C,
        eLightContract2D,
        eDarkContract1A,
        eDarkContract1B,
        eDarkContract1C,
        eDarkContract2A,
        eDarkContract2B,
        eDarkContract2C,
        eDarkContract2D,

        /// <summary>
        /// Start options jump to 1000, so story keys must stay below 1000 or they would collide
        /// with this block. The block runs eStartOption1 = 1000 to eStartOption11 = 1010.
        /// eStartOptionEnd is 1011, and End - Option1 gives the count, 11.
        /// </summary>
        eStartOption1 = 1000,
        eStartOption2,
        eStartOption3,
        eStartOption4,
        eStartOption5,
        eStartOption6,
        eStartOption7,
        eStartOption8,
        eStartOption9,
        eStartOption10,
        eStartOption11,
        /// <summary>
        /// Sentinel after the last start option. Add new options above it so the count stays right.
        /// </summary>
        eStartOptionEnd,
    }
    /// <summary>
    /// Event preconditions. eNone is -1. From eNeedEvent (0) to eUnNeedReadBook (15) each "Need" is
    /// even and its "UnNeed" counterpart is the next odd value. That pairing stops at
    /// eNeedRelicCount (16): later entries are not paired.
    /// </summary>
    public enum EventTerms {
        eNone = -1,
        eNeedEvent,
        eUnNeedEvent,
        eNeedRelic,
        eUnNeedRelic,
        eNeedRoom,
        eUnNeedRoom,
        eNeedMonster,
        eUnNeedMonster,
        eNeedGold,
        eUnNeedGold,
        eNeedSoul,
        eUnNeedSoul,
        eNeedDays,
        eUnNeedDays,
        eNeedReadBook,
        eUnNeedReadBook,
        /// <summary>
        /// From here on there is no strict Need/UnNeed alternation. Don't assume value ^ 1 gives
        /// the opposite condition.
        /// </summary>
        eNeedRelicCount,
        eNeedMonsterCount,
        eNeedGoldSlimeTicket,
        eNeedGoldBuyRelic,
        eNeedPrisonerCount,
        eNeedGoldPrisonerBuy5,
        eNeedGoldPrisonerBuy10,
        eUnNeedMonsterRecipe,
        eUnNeedRoomRecipe,
        eUnNeedBook,
        eNeedMonsterNoTorture,
        eNeedPrisoner,
        eUnNeedPrisoner,
        eNeedSoulBuyDream,
        eNeedNoneUpgradeRoom,
        eNeedRoomCount,
        eNeedAlter,
        eNeedPrison,
    }
    /// <summary>
    /// Event effect commands. eNext is -2 and eNone is -1, so real effects start at
    /// eRandomGainMonster = 0. Blank lines between groups do not affect numbering.
    /// </summary>
    public enum EventCmd {
        eNext = -2,
        eNone = -1,
        eRandomGainMonster,  // 랜덤 몬스터
        eRandomGainTrap,     // 랜덤 트랩

        eLoseHP,        // 체력 라이프 소모
        eLoseHPRate,    // 체력 스테미너 소모
        /// <summary>
        /// The Hp and HpRate variants are separate values even where their notes match. Changing
        /// one never changes the other.
        /// </summary>
        eHealHP,        // 체력 회복 (Hp 일단 FullHp 기준 20%)
        eHealHPRate,    // 체력 회복 (Hp 일단 FullHp 기준 20%)

        eLoseMaxHP,     // 최대 체력 감소 (Max Hp 일단 FullHp * 0.96 만큼 하락 정밀값 아님)
        eGainMaxHP,     // 최대 체력 증가 (Max Hp 일단 FullHp * 1.04 만큼 증가 정밀값 아님)
        eHealMaxHP,     // 체력이 닳아서 최대치 감소량 회복

        eGainAtk,       // 공격력 증가
        eGainDef,       // 방어력 증가

        eLoseGold,      // 금화 감소 (0.8배)
        eGainGold,      // 금화 획득 (1.2배)

        eGainRelic,     // 아무 유물 획득
        eGainSpecificRelic, // 특정 유물 획득

        eGainMonster,   // 몬스터 선택 아예 몬스터 냥 획득
        eGainMonsters,  // 복수개의 몬스터 획득
        eGainSpecificMonster,
        eGainRareMonster, // 레어 몬스터 획득
        eGainRoom,      // 아무 트랩 획득
        eGainTrap,
        eGainSpecificRoom, // 특정 트랩 획득
        eRandom,
        eRandomShrine,  // 랜덤 제단
        eShrine,  // 제단


        eSealRoom,    // 함정 봉인
        eChangeRoom, // 함정 교체
        eChangeRandRoom, // 보유중인 무작위 함정 교체
        eDestroyRoom,  // 함정 파괴
        eDestroyRandRoom,    // 무작위 함정 파괴
        eUpgradeRoom,    // 함정 고품
        eUpgradeRandRoom,    // 무작위 함정 고품

        eChangeMonster,  // 선택 몬스터 교체
        eChangeRandMonster,  // 보유중인 무작위 몬스터 교체
        eDestroyMonster,  // 선택 몬스터 파괴
        eDestroyRandMonster,  // 무작위 몬스터 파괴
        eUpgradeMonster,  // 선택 몬스터 고품
        eUpgradeRandMonster,  // 무작위 몬스터 고품

        eUpgradeTrapAll,     // 모든 보유중인 트랩 한단계 업그레이드
        eUpgradeMonsterAll,  // 모든 보유중인 몬스터 한단계 업그레이드



        eMWLevelUp,   // 신화 아이템 레벨업 과도한 성장 방지 감소할 수도
        eDungeonExpand, // 던전 확장
        eGainAmber,     // 푸른 수호자의 결정 획득
        ePromoteMonster, // 선택 몬스터 성장
        eEquipAllMonster, // 모든 몬스터 신화 착용(가능하면)
        eGainEquip, // 신화인벤토리 아이템 획득
        eGainRareEquip, // 신화인벤토리 아이템 획득 (일반 인벤 가득차면 임시 인벤에서 획득)
        eMonsterLevel, // 몬스터 레벨
        eMonsterHP, // 선택 몬스터 체력 up
        eMonsterHPRate, //랜덤 몬스터 체력 up
        eMonsterATK, // 선택 몬스터 공격력 up
        eMonsterATKRate, //랜덤 몬스터 공격력 up
        eMonsterDEF, // 선택 몬스터 방어력 up
        eMonsterDEFRate, // 랜덤 몬스터 방어력 up
        eTrapDamage, // 선택 트랩 공격력 up
        eTrapDamageRate, // 랜덤 트랩 공격력 up
        eDestroyRelic, // 지도 유물 제외 보유 아무 유물 제거
        eChooseFacility, // 함정 선택
        eChooseMonster, // 몬스터 선택
        eBuyRelic, // 유물 구입
        eSlimeTicket, // 슬라임 티켓
        eSlimeHigh, // 고등 슬라임
        eSlimeLow, // 기초 슬라임
        /// <summary>
        /// eLoseSoul/eLoseSoulRate and eGainSoul/eGainSoulRate carry identical notes but are
        /// distinct values, 2 apart in each pair's order.
        /// </summary>
        eLoseSoul, // 영혼 감소 (0.8배)
        eLoseSoulRate, // 영혼 감소 (0.8배)
        eGainSoul, // 영혼 획득 (1.2배)
        eGainSoulRate, // 영혼 획득 (1.2배)
        eGainSpecificEquip, // 특정 신화 획득
        ePromoteRoom, // 선택 트랩 성장
        eRemoveSpecialRelic, // 특정 유물 제거
        eBuyPrisoner5, // 포로 : 5명 구입
        eBuyPrisoner10, // 포로 : 10명 구입
        eGainMonsterRecipe, // 몬스터 레시피
        eGainRoomRecipe, //함정 레시피
        eGainSpecificBook, // 특정 책
        eRemoveSpecificMonster, // 특정 몬스터 제거
        eGainMWEquipment, // 신화아이템 (몬스터 자동장착 예외 - auto false)
        eAllRoomLevelDown, // 모든방 함정 레벨 하락
        eRemovePrisoner, // 포로 파괴
        eRemoveSpecificPrisoner, // 특정 포로 파괴
        eBuyDream, // 이벤트 :: 템플릿별 드림 넘버 구매
        eGainGoldBuyDream, // 이벤트 :: 골드로 영혼 구매
        eAllTrapAdditiveEffectRate, // 모든 함정 부가효과 발동 확률 업
        eSelectPrisonerToFallenHero, // 포로 1명 선택해서 타락한 용사로 드는 이벤트
        eRemoveAllPrisoner, // 포로 전체 파괴
        eRemoveSpecificRoom, // 특정 함정 파괴
    }
    /// <summary>
    /// Store actions. eNone is -1, and its note names the dungeon store itself, so -1 stands for
    /// that store rather than an empty choice. Real actions start at eEgg = 0.
    /// </summary>
    public enum ActionStoreKey {
        eNone = -1, // 던전상점
        eEgg,        // 몬스터 영입
        eMonCompose, // 몬스터 합성
        eMWCompose,  // 신화 합성
        eBuildPack,  // 몬스터 편성
        eRoomModi,   // 함정 개조
        eMonModi,    // 몬스터 개조
        eMonSale,    // 몬스터 판매
        eMonLvUp,    // 몬스터 레벨업
        eRoomLvUp,   //함정 레벨업
        eEquipPack, // 신화 인벤
        eEquipChange, // 신화 교체
        eEquipRemove, // 신화 해제
    }
    /// <summary>
    /// eNone is -1 and eDark is pinned to 0. The five elements are 0 to 4 in the order dark, light,
    /// fire, water, nature, so they can index an array of length 5.
    /// </summary>
    public enum Element {
        eNone = -1,
        eDark = 0,
        eLight,
        eFire,
        eWater,
        eNature
    }
    /// <summary>
    /// No eNone. eNormal is 0, so a zero-initialised value means eNormal. Values run 0 to 3.
    /// </summary>
    public enum DifficultType {
        eNormal = 0,
        eHard,
        eOrdeal,
        eLegend
    }
    /// <summary>
    /// eNone is -1, and the real challenge battles are 0 (eMetronome) to 6 (eEarthquake).
    /// </summary>
    public enum ChallengeBattleKey {
        eNone = -1,
        eMetronome,            //전투:메트로놈
        eChoiceAB,            //전투:자신의선택
        eCareMawang,            //전투:마왕님선물   
        ePoorTenant,            //전투:다음월세도밀린다
        eBreakIllusion,            //전투:부숴버려 L7_Illusion
        eUnknownFate,            //전투:까삐답
        eEarthquake,            //전투:그늘신의강림
    }
    /// <summary>
    /// Goddess blessings, with no eNone. eGoddessGiant is 0, so a zero-initialised field reads as
    /// that goddess and cannot mark "none chosen". Values follow declaration order, so insert new
    /// goddesses at the end.
    /// </summary>
    public enum GoddessType {
        eGoddessGiant,     // 거신의 여신.               Buff:: 몬스터 액션 횟수 초당 1 ~ 3회.
        eGoddessRage,      // 분노의 여신                Buff:: 수면 상태의 몬스터가 전투 중에 파괴되면 광역 버프.
        eGoddessBlock,     // 철벽의 여신                Buff:: 모든 몬스터의 이동 속도 1.1배. 신체 크기 변화. 몬스터 방어+1
        eGoddessSpeed,     // 전쟁의 여신                Buff:: 몬스터 이동 속도 1.2 배, 액션 추가 10% 확률 → 20퍼.
        eGoddessTrap,      // 독재자의 여신              Buff:: 모든 함정 액션 간격+2초 ,  10% 확률로 또 함정 가동
        eGoddessBomb,      // 폭탄의 여신                ▶ 몬스터 파괴시 폭발 피해 : 몬스터 공격력 +10
        eGoddessEvade,     // 미끌미끌의 여신            ▶ 몬스터 캐릭터에 회피 : 버프 10회, 보호막 5회
        eGoddessImmune,    // 면역의 여신.               연금술 버프 면역, 5초마다 랜덤 디버프 해제.
        eGoddessShield,    // 보호의 여신                ▶ 몬스터 캐릭터 보호막버프가 풀리지 않음.
        eGoddessRegen,     // 재생의 여신                ▶ 몬스터들의 체력 회복률 +10%
        eGoddessConfuse,   // 혼돈의 여신                ▶ 몬스터 혼란 버프로 인한 아군을 공격할때 공격력 +50%
        eGoddessPoison,    // 원독의 여신                ▶ 몬스터 모든 중독 상태 1단계 업
        eGoddessAbsorb,    // 블랙홀의 여신              ▶ 몬스터 흡수버프 제거시 10의 체력을 회복
        eGoddessUndead,    // 어둠의 여신                ▶ 인간형 몬스터 사망후 공격력+5%, 피해량 -5% 부활
        eGoddessAttack,    // 무력의 여신                ▶ 평타 데미지+10
        eGoddessSealEntrance, // 폐쇄의 여신             ▶ 몬스터 진입시 트랩효과발동
        eGoddessReflect,      // 환영의 여신.            ▶ 용사 스킬 대상이 몬스터 10%확률 중복 몬스터 사망시 미러이미지 생성
        eGoddessWeakOnDead,   // 치유의 여신             ▶ 몬스터의 사망과 함케 약화 2개 씩 부여. Debuff:: 부여되는 약화 버프 지속 시간+1초 증가
        eGoddessVulnerableOnDead, // 허무의 여신.        ▶ 몬스터의 사망과 함께 취약 1단계씩 부여 ::Debuff:: 중독, 연금술 1단계씩 감소
        eGoddessNoSkill,          // 카오스의 여신       ▶ 당신의 포로가 떠오릅니다.
        eGoddessDeepPoison,       // 불멸의 여신         ▶ 몬스터의 절반의 체력 힐량 100% 복구
        eGoddessLimitTrap,        // 둔감의 여신         ▶ 트랩 습득 효과 종료 (기존에 필드에 있는거에 적용)
        eGoddessPenetrate,        // 파멸의 여신         ▶ 용사 단일 대상 스킬 2명한테 적용 버프 4초 감소 , 방어 버프 효과 - 20%
        eGoddessNoHeal,           // 슬픔의 여신         ▶ 용사 버프부여 회복 효과 무시 하지 않지만 몬스터 피해 + 20% 발동
        eGoddessPowerCostInc,     // 착취의 여신         ▶ 모든 권능 비용 증가 + 5씩.
        eGoddessPowerCostHP,      // 대리만족의 여신     ▶ 모든 권능 사용시 체력 1% 소모
        /// <summary>
        /// From here the notes describe a conditional pair: one effect on monsters that already
        /// hold the named buff, another on all other monsters.
        /// </summary>
        eGoddessMonUndeadToCorrupt,  // 강림의 여신      ▶ UI Message :: 부활 버프를 지닌 몬스터, 타락 버프 그외 몬스터, 코럽션 버프 [초당 체력 소모]
        eGoddessMonShieldToCorrupt,  // 대재앙의 여신    ▶ UI Message :: 보호막 버프를 지닌 몬스터, 타락 버프 [그외 몬스터, 힐량 50% 감소] 파멸의 여신 - 단일대상 스킬 2명 적용 
        eGoddessMonHasteToSlow,  //부정의 여신          ▶ UI Message :: 감속 버프를 지닌 몬스터, 신속 버프 / 그외 몬스터, 감속 라인 주 버프 + 2초 
        eGoddessMonFocusToWeak,   //냉혈의 여신         ▶ UI Message :: 집중 버프를 지닌 몬스터, 약화 버프 / 그외 몬스터, 집중 라인 주 버프 + 2초 
        eGoddessMonBlockToVulnerable,   //부식의 여신      ▶ UI Message :: 방어 버프를 지닌 몬스터, 취약 버프 / 그외 몬스터, 방어 버프 +1 
        eGoddessMonArmorToShock,     //변이의 여신        ▶ UI Message :: 용사의 힘 버프를 지닌 몬스터, 감전 버프 / 그외 몬스터, 용사의 힘 버프 -5 [20% 디버프 적중률 감소 / 파멸의 여신 스킬 대상 2명 적용 초당 피해로 변경]
        eGoddessMonRegenToPoison,    //죽음의 여신      ▶ UI Message :: 재생 버프를 지닌 몬스터, 중독 버프 / 그외 몬스터, 재생 버프 2초 지속
        eGoddessMonEvadeToCorrupt,   //직관의 여신      ▶ UI Message :: 몬스터의 알파이자 오메가, 발키리 회피 버프 해제, 타락 주버프 [파멸의 여신 스킬 대상 2명 적용]
        eGoddessMonImmuneToCurse,    //도전의 여신      ▶ UI Message :: 면역 버프를 지닌 몬스터, 저주 70% 확률 디버프[실패시 해당 몬스터 버프 기능 비활성화] / 그외 몬스터, 버프 해제 70% 확률로 면역버프 3초 지속
        eGoddessMonThornsToCorpsebomb,    //복수의 여신       ▶ UI Message :: 가시 버프를 지닌 몬스터 시체폭발 주버프 + 가시 버프 +2 / 그외 몬스터 파괴시 1초 후 발동 "6개" 는 함정 몬스터에 포함
        eGoddessMonAbsorbToCorrupt,  //가난의 여신       ▶ UI Message :: 흡수 버프를 지닌 몬스터, 타락 주버프 / 그외 몬스터, [초당 체력 소모 수비의 여신 참조]
        eGoddessMonMirrorToBetray,   //불균형의 여신     ▶ UI Message :: 미러이미지 버프를 지닌 몬스터, 배신 버프 [3회획득 제거 불가, 회피 버프 해제, 해제시 미러 이미지가 해제, 배신의 여신 연계효과 적용 안됨/ 그외 몬스터, 미러 이미지 1개 1초 획득]
        eGoddessMonHateToCorrupt,    //광기의 여신       ▶ UI Message :: 증오심 버프를 지닌 몬스터, 주버프 타락, 증오 버프 3
        eGoddessMonBerserkAddDmg,    //발악의 여신      ▶ UI Message ::      체력이 75% 이하인 몬스터 공격력+10
        eGoddessHeroBurnToRegen,     //무지의 여신      ▶ UI Message :: 용사의 중독 버프 지속시간 +10초
        eGoddessHeroStunToHate,      //순응의 여신      ▶ UI Message :: 용사의 기절 버프 지속시간 +1초
        eGoddessHeroPoisonToRegen,   //무예의 여신      ▶ UI Message ::      용사의 중독 지속 시간 해제
        eGoddessHeroShockToArmor,    //함몰의 여신      ▶ UI Message ::      용사의 감전 버프가 올라갈 때 용사의 힘 피해량 +2
        eGoddessHeroWeakToFocus,     //호기의 여신      ▶ UI Message :: 용사의 약화 버프를 지닌 몬스터, 용사의 집중 버프 / 그외 몬스터, 용사의 집중 라인 주 버프 + 2초
        eGoddessHeroConfuseToFocus,  //궤멸의 여신      ▶ UI Message :: 용사의 혼란 버프를 지닌 몬스터, 집중버프 30초/ 그외 몬스터, 용사의 집중 라인 주 버프 + 20초
        eGoddessHeroVulnerableToblock,   //원조의 여신  ▶ UI Message :: 용사의 취약 버프를 지닌 몬스터, 방어 버프+1/ 그외 몬스터, 용사의 방어 1
        eGoddessHeroFearToImmune,        //단죄의 여신   ▶ UI Message :: 용사의 공포 버프를 지닌 몬스터, 면역 버프[그 외 몬스터, 접근 속도 50% 감소]
        eGoddessHeroCorpsebombToRegen,   //자폭의 여신   ▶ UI Message :: 용사의 시체폭발 버프 지닌 몬스터, 재생 버프 2초 / 그외 몬스터, 용사의 시체폭발 버프가 사라졌을때, 용사의 재생을 2초 부여
        eGoddessHeroCharmToHaste,        //쾌락의 여신   ▶ UI Message :: 용사의 매혹 버프를 지닌 몬스터, 신속 버프 / 그외 몬스터, 용사의 신속 버프 +2
        eGoddessHeroBlindToFocus,        //윤회의 여신   ▶ UI Message :: 용사의 암흑 버프를 지닌 몬스터, 집중 버프 1초 / 그외 몬스터, 용사의 집중 세운 라인 주버프 + 2초
        eGoddessHeroCurseToImmune,       //결계의 여신   ▶ UI Message :: 용사의 저주 버프를 지닌 몬스터, 면역 버프, 저주 버프 해제 / 그외 몬스터, 용사의 저주 버프[부활금지]
        eGoddessHeroBetrayToHate,        //용서의 여신   ▶ UI Message :: 용사의 배신 버프를 지닌 몬스터, 증오 버프 2초 / 그외 몬스터, 용사의 배신 버프 2초
        eGoddessHeroFrostbiteToHate,     //성화의 여신   ▶ UI Message :: 용사의 동상 버프를 지닌 몬스터, 증오 버프 / 그외 몬스터, 용사의 동상 버프를 2개 획득하면 용사의 증오 버프를 10초 획득
        eGoddessHeroCorruptToHate,       //이해의 여신   ▶ UI Message :: 용사의 타락 버프를 지닌 몬스터, 증오 버프 / 그외 몬스터, 용사의 타락 버프 2초 지속 타락 버프가 증가할때마다 이 효과가 발동한다
        eGoddessHeroObeyAddDmg,          //관용의 여신   ▶ UI Message :: 용사의 복종 버프를 지닌 몬스터, 공격력 +10 / 그 외 몬스터, 용사의 공격력 -10
        eGoddessHeroDmgToRage,           //열기의 여신   ▶ UI Message :: 용사의 광역마법에 피해를 입었을때 용사의 분노 버프 +3초 
        eGoddessHeroDmgToArmor,          //진정의 여신   ▶ UI Message :: 용사의 단일마법에 피해를 입은면 용사의 힘 버프 +2 획득
        eGoddessMonBloodlustVamp,        //진혈의 여신   ▶ UI Message :: 흡혈 충동 버프를 지닌 몬스터, 흡혈 버프 / 그외 몬스터, 흡혈 버프 3초 부여
        eGoddessMonUnforgivingRage,      //파괴의 여신   ▶ UI Message :: 원한 버프를 지닌 몬스터, 원한 버프 해제 / 그외 몬스터, 원한 버프 3 
        eGoddessHeroDieUndead,           //황혼의 여신   ▶ UI Message :: 용사의 사망시, 용사 자동부활
    }
    /// <summary>
    /// Hero upgrade effect kinds. eNone is -1, so eUpgHeroGiveStat is 0. These are separate from
    /// HeroUpgradeKey, and their numbers do not line up with it.
    /// </summary>
    public enum HeroUpgradeCmd {
        eNone = -1,
        eUpgHeroGiveStat,        //용사 스텟 변화
        eUpgHeroGiveBuff,        //용사에게 직접 버프 부여
        eUpgHeroBuffByHP,        //용사의 체력 비율 도달시 버프 시전 ex) 체력30%이하시 === UpgHeroStatus, UpgMonGiveBuff, UpgHeroBuffByHP
        eUpgHeroBuffByDay,       //용사의 생존 일수 도달시
        eUpgHeroStatus,          //용사에게 버프 부여 x초마다
        eUpgHeroImmune,          //면역
        eUpgMonGiveBuff,         //몬스터에게 버프 부여 x초마다
        eUpgMonBuffByHP,

        eUpgHeroTrapIgnore,     //함정 무시
        eUpgMonActiveSpdRed,    //몬스터 액션 행동 감소 마지막 공격 후 액션 행동까지 시간 X초 증가
        eUpgHeroActiveSpdInc,   //용사 액션 행동 증가 마지막 공격 후 액션 행동까지 시간 X초 감소
        eUpgMonAttackMiss,      //몬스터 공격 실패
        eUpgInstallShrine,      //제단 설치

        eUpgRemoveRoom,     //랜덤 함정제거
        eUpgPowerCostInc,   //권능의 비용 증사
        eUpgRemoveMon,      //몬스터 삭제
        eUpgHalfSoulGold,   //영혼, 금화 획득량 감소
        eUpgRemoveSoulGold, //영혼, 금화 획득 불가
        eUpgMWHPRedByPower,  //권능에 의한 신화아이템 체력 감소
    }
    /// <summary>
    /// Book keys. eNone is -1, so eMWImperial1 is 0. Numbered volumes of one title are consecutive,
    /// so volume n is the first volume's value plus n - 1. For example, eSurvivalDiary5 =
    /// eSurvivalDiary1 + 4 = 13.
    /// </summary>
    public enum BookKey {
        eNone = -1,
        eMWImperial1,
        eMWImperial2,
        eMWImperial3,
        eDungeonDefence1,
        eDungeonDefence2,
        eDungeonDefence3,
        eSurvivalTraining1,
        eSurvivalTraining2,
        eSurvivalTraining3,
        eSurvivalDiary1,
        eSurvivalDiary2,
        eSurvivalDiary3,
        eSurvivalDiary4,
        eSurvivalDiary5,
        eAtkIsBestDef1,
        eAtkIsBestDef2,
        eAtkIsBestDef3,
        eAtkIsBestDef4,
        eAtkIsBestDef5,
        eDefIsBestAtk1,
        eDefIsBestAtk2,
        eDefIsBestAtk3,
        eDefIsBestAtk4,
        eDefIsBestAtk5,
        eChemiBioWeapon1,
        eChemiBioWeapon2,
        eChemiBioWeapon3,
        eChemiBioWeapon4,
        eWayRich1,
        eWayRich2,
        eWayRich3,
        eWayRich4,
        eWayRich5,
        eLifeGoliath,
        eHatredRevenge1,
        eHatredRevenge2,
        eGodPromotion1,
        eGodPromotion2,
        eGodPromotion3,
        eGodPromotion4,
        eGodPromotion5,
        ePrincipleOfElectricity,
        eMakingPoison,
        eMurderWeapon,
        eRageKing,
        eGuiltyFeeling,
        eManaUnderstan1,
        eManaUnderstan2,
        eManaUnderstan3,
        eDistriRevolution,
        eRealization,
        eArtOfWar,
        eArchitecture,
        eDeadManCity,
        eImmortal,
        eTrapBurn,
        eTrapShock,
        eTrapPoison,
        eTrapSlow,
        eFireSong,
        eSoulSummoner,
        eUnknownCryptogram,
        eVolcanoSummonor,
        eLightningGlyph,
    }

}
