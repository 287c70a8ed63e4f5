namespace CALMENO
{
    // 스킬 타입
    public enum SkillType
    {
        /// <summary>
        /// eNone is -1, so trigger values run from eActive 0 to eDungeonVisit 9. Inserting a member
        /// shifts every trigger after it.
        /// </summary>
        eNone = -1, // 기본
        eActive, // 즉발 
        ePassive, // 패시브
        eDamaged, // 피격시
        eDeal, // 피해 발생시 (↔받은 자)
        eAttack, // 공격시
        eDead, // 사망시
        eVisit, // 인카운터(입장)시
        eImmune, // 면역
        eStart, // 등장 연출 시작
        eDungeonVisit // 던전 입장시
    }

    // 스킬 효과를 받는 대상 타입
    public enum TargetFindType
    {
        /// <summary>
        /// eNone is -1, then eSelf 0 through eTopHpEnemies 19, counted by position.
        /// </summary>
        eNone = -1, // 기본
        eSelf, // 자신
        eAlly, // 아군 1명
        eAllAllies, // 모든 아군
        eEnemy, // 적 1명
        eAllEnemies, // 모든 적
        eAttacker, // 공격자
        eLastDeal, // 마지막 피해를 준 유닛(딜량 측정)
        eVisitor, // 방문자(인카운터 유닛) 
        eAreaAllies, // 방 주변 유닛들 (특수방/몬스터)
        eAreaEnemies, // 방 주변 용사들 (특수방/몬스터)
        eDungeonEnemies, // 던전 내부의 용사들
        eDungeonAllies, // 던전 내부의 유닛들
        eBattleHero, // 전장의 용사
        eMawang, // 던전의 마왕
        /// <summary>
        /// eNearEnemies and eNearTrap measure adjacency from the trap's range. eNearAllies gives no
        /// such reference point.
        /// </summary>
        eNearEnemies, // 함정 범위 기준 인접 3칸의 용사들
        eNearAllies, // 인접 3칸의 유닛들
        eNearTrap, // 함정 범위 기준 인접 3칸의 함정들
        eDungeonTrap, // 던전 내부의 함정들
        eTopHpNear,
        eTopHpEnemies
    }

    // 스킬 키 값 정의
    public enum SkillKey
    {
        /// <summary>
        /// Only eNone is pinned. Every other skill value is its position counted from eSlime at 0,
        /// so removing or inserting an entry renumbers every skill below it.
        /// </summary>
        eNone = -1,
        /// <summary>
        /// Between here and eFallenSeraphim there are no gaps, so the values run straight: eSlime
        /// 0, eVampireGirl 55, eAttack 56, eFallenSeraphim 270.
        /// </summary>
        eSlime,
        eDarkSlime, // 다크슬라임
        eKingSlime, // 킹슬라임
        eImp, // 임프
        eGoblin, // 고블린
        eSkeleton, // 스켈레톤
        eSkeletonKnight, // 스켈레톤나이트
        eZombie, // 좀비
        eMummy, // 미이라
        eSalamander, // 샐러맨더
        eLizardman, // 리자드맨
        eHarpy, // 하피
        eOrc, // 오크
        eHighOrc, // 하이오크
        eHellHound, // 헬하운드
        eCerberos, // 케르베로스
        eGargoyle, // 가고일
        eDireWolf, // 다이어울프
        eWerewolf, // 늑대인간
        eGolem, // 골렘
        eIceGolem, // 아이스골렘
        eBat, // 박쥐
        eSahagin, // 사하진
        eNightmare, // 나이트메어
        eMinotaur, // 미노타우로스
        eMinotaurKing, // 미노타우로스킹
        eOgre, // 오거
        eCyclops, // 키클롭스
        eLich, // 리치
        eReaper, // 리퍼
        eEnt, // 엔트
        ePheonix, // 피닉스
        eDullahan, // 듀라한
        eMimic, // 미미크
        eMinotaurGirl, // 미노타우로스걸
        eOrcGirl, // 오크걸
        eGoblinGirl, // 고블린걸
        eEntGirl, // 엔트걸
        eNymphGirl, // 님프걸
        eImpGirl, // 임프걸
        eHellhoundGirl, // 헬하운드걸
        eSalamanderGirl, // 샐러맨더걸
        eNightmareGirl, // 나이트메어걸
        eSlimeGirl, // 슬라임걸
        eLizardmanGirl, // 리자드맨걸
        eSuccubusGirl, // 서큐버스걸
        eDeathknightGirl, // 데스나이트걸
        ePheonixGirl, // 피닉스걸
        eMedusaGirl, // 메두사걸
        eIfritGirl, // 이프리트걸
        eNagaGirl, // 나가걸
        eReaperGirl, // 리퍼걸
        eGhoulGirl, // 구울걸
        eGargoyleGirl, // 가고일걸
        eLichGirl, // 리치걸
        eVampireGirl, // 뱀파이어걸
        /// <summary>
        /// The non-unit skills start at 56. Hero, equipment and fallen entries follow in one
        /// continuous count.
        /// </summary>
        eAttack, // 공격
        eHide, // 숨기
        eTeleport, // 순간이동
        eTownPortal, // 귀환
        eInvisibility, // 투명화
        eSurvivalInstinct, // 생존 본능
        eNarrowEscape, // 위기 대처
        eIntuition, // 직감
        eVanguard, // 선봉
        eJuggernaut, // 저거너트
        eMagicWeapon, // 마법무기
        eAntiMagicRune, // 마법내성 룬
        eSilverWeapon, // 은 무기
        eLegendWeapon, // 전설의 무기
        eHolyWeapon, // 신성한 무기
        eSilverArmor, // 은 갑옷
        eLegendArmor, // 전설의 갑옷
        eGraceofGoddness, // 여신의 은총
        eBlindingLight, // 눈부신 빛
        eJudgementLight, // 심판의 빛
        eMassDispel, // 광역 해제
        eHolySplendor, // 신성한 위엄
        eGodBless, // 신성한 축복
        eHolySacrifice, // 신성한 희생
        eHolyResponse, // 신의 응답
        eDivinity, // 신성
        eSafeGuard, // 수호
        eMysticOne, // 신비
        eCommander, // 지휘관
        eParry, // 받아넘기기
        eStonSkin, // 바위 피부
        eStealSkin, // 강철 피부
        eDiamondSkin, // 다이아몬드 피부
        eRunewardSkin, // 룬 보호 피부
        eBreakArmor, // 관통
        eExposeArmor, // 노출
        eBreakWeapon, // 무기 파괴
        eDisarm, // 무장 해제
        eDemoralShout, // 사기 저하 함성
        eCorrosion, // 침식
        eSwift, // 신속함
        eReflexes, // 기민함
        ePrescience, // 예지
        eFightPower, // 전투력
        eTaunt, // 도발
        eChallengingShout, // 도발 함성
        eSmash, // 강타
        eEarthQuake, // 지진
        eTenacity, // 끈질김
        eCleave, // 가르기
        eShank, // 일격
        eBladeStorm, // 칼날 폭풍
        eMultistrike, // 연타
        eGarrote, // 교살
        eMagicMissile, // 마력탄
        eFirebolt, // 화염탄
        eFrostNova, // 냉기 폭발
        eFrostBolt, // 냉기 화살
        eRunePrison, // 룬 감옥
        eMagicBlade, // 마검
        eAmplifyMagic, // 마력증폭
        eMagicExplosion, // 마력폭주
        eForceShield, // 마력 방어
        eForceWall, // 마력 장벽
        eHaste, // 질주
        eMassHaste, // 집단 질주
        eVamp, // 흡혈
        eBloodyFang, // 선혈
        eBloodlust, // 피의 갈망
        eRedMoon, // 붉은 달
        eExecutioner, // 처형자
        eExcute, // 처형
        eBodyofUndeath, // 언데드 신체
        eUnnaturalRegen, // 언데드 재생
        eDemonCunning, // 악마의 간교
        eHeal, // 치유
        eCircleofHealing, // 치유의 원
        eFeint, // 견제
        eShieldBlock, // 방어
        eShieldWall, // 방어진
        eAbsoluteBarrier, // 강철 방벽
        eSmokeBomb, // 자욱한 연막
        eSandSpray, // 모래 분사
        eSandStorm, // 모래 폭풍
        eBlind, // 실명
        eMindEye, // 심안
        eThetis, // 테티스
        eArachne, // 아라크네
        eCleopatra, // 클레오파트라
        eSuparna, // 슈파르나
        eFairy, // 페어리
        eWhiteFang, // 흰송곳니
        eShiva, // 시바
        eSephiroth, // 세피로스
        eBaphomet, // 바포메트
        eDeathknight, // 데스나이트
        eRedWyvern, // 레드와이번
        eDryad, // 드라이어드
        eBoneDragon, // 본드래곤
        eFireImp, // 파이어임프
        eFlameHound, // 플레임하운드
        eFireGolem, // 파이어골렘
        eSkullHound, // 스컬하운드
        eShadowmare, // 섀도우메어
        eAcientMummy, // 고대의 미이라
        eFetish, // 페티시
        eDruid, // 드루이드
        eHoneyBee, // 허니비
        eMermaid, // 머메이드
        eWaterGolem, // 워터골렘
        eSeaDrake, // 시드레이크
        eNun, // 수녀
        eBiologist, // 생물학자
        eGunner, // 거너
        eEngineer, // 엔지니어
        eSamurai, // 사무라이
        eMaid, // 메이드
        eBerseker, // 버서커
        eLancer, // 랜서
        eAssasin, // 어새신
        eEskimo, // 에스키모
        eTamer, // 테이머
        eDancer, // 댄서
        eBlackknight, // 블랙나이트
        eSaint, // 성자
        eSeraphim, // 세라핌
        eEqConfuseStaff, // 혼란의 지팡이
        eEqCurseStaff, // 저주의 지팡이
        eEqRulerStaff, // 지배의 지팡이
        eEqSpikeGlove, // 가시의 장갑
        eEqDarkGlove, // 어둠의 장갑
        eEqRulerGlove, // 지배의 장갑
        eEqSunSeeker, // 태양추적자
        eEqDarkSeeker, // 어둠추적자
        eEqEarthGuardian, // 대지의 수호자
        eEqBlackAxe, // 검은 도끼
        eEqFrostAxe, // 서리 도끼
        eEqFallenAxe, // 타락한 도끼
        eEqAbyssHammer, // 심연의 망치
        eEqCharmHammer, // 매혹의 망치
        eEqBoneHammer, // 해골 망치
        eEqCrystalHammer, // 수정 망치
        eOverspeed, // 오버 스피드
        eProtectRune, // 수호의 룬
        eBattleRage, // 전투의 광기
        eElectricWeapon, // 전기 무기
        ePoisonedWeapon, // 독 무기
        eElectricArmor, // 전기 갑옷
        eInitiative, // 선제
        ePlateArmor, // 플래이트 갑옷
        eChainMailArmor, // 체인 메일 갑옷
        eLeatherArmor, // 가죽 갑옷
        eBigbang, // 빅뱅
        eHolyFlame, // 신성한 불꽃
        eValor, // 용맹
        eEqVolcano, // 화산의 기운
        eEqVenom, // 맹독의 기운
        eEqDeathGrip, // 사신의 손길
        eEqAvalanche, // 눈사태의 기운
        eShieldBash, // 방패 강타
        eRegenSteel, // 강철로의 재련
        eEqRuneAxe, // 룬 도끼
        eEqBowofLight, // 광휘의 활
        eEqLightGrip, // 빛의손길
        eEqSunScepter, // 태양의 권능
        eFallenMagician, //타락한 마법사
        eFallenPriest, //타락한 사제
        eFallenArcher, //타락한 궁수
        eFallenSwordman, //타락한 검사
        eFallenGuard, //타락한 호위병
        eFallenBerserker, //타락한 광전사
        eFallenAssasin, //타락한 암살가
        eFallenThief, //타락한 도둑
        eFallenFarmer, //타락한 농부
        eFallenAdventurer, //타락한 모험가
        eFallenVillager, //타락한 마을사람
        eFallenMinstrel, //타락한 악사
        eFallenMonk, //타락한 수도승
        eFallenKnight, //타락한 기사
        eFallenRoyalGuard, //타락한 왕실근위병
        eFallenPaladin, //타락한 성기사
        eFallenAngel, //타락한 천사
        eFallenEliteMagician, //타락한 정예 마법사
        eFallenElitePriest, //타락한 정예 사제
        eFallenEliteArcher, //타락한 정예 궁수
        eFallenEliteSwordman, //타락한 정예 검사
        eFallenEliteGuard, //타락한 정예 호위병
        eFallenEliteBerserker, //타락한 정예 광전사
        eFallenEliteAssasin, //타락한 정예 암살가
        eFallenEliteThief, //타락한 정예 도둑
        eFallenEliteFarmer, //타락한 정예 농부
        eFallenEliteAdventurer, //타락한 정예 모험가
        eFallenEliteVillager, //타락한 정예 마을사람
        eFallenEliteMinstrel, //타락한 정예 악사
        eFallenEliteMonk, //타락한 정예 수도승
        eFallenEliteKnight, //타락한 정예 기사
        eFallenEliteRoyalGuard, //타락한 정예 왕실근위병
        eFallenElitePaladin, //타락한 정예 성기사
        eFallenEliteAngel, //타락한 정예 천사
        eFallenNun, //타락한 수녀
        eFallenBiologist, //타락한 생물학자
        eFallenGunner, // 타락한 거너
        eFallenRoyalKnight, //타락한 왕실기사
        eFallenLancer, // 타락한 랜서
        eFallenBerseker, // 타락한 버서커
        eFallenKingSlayer, // 타락한 킹슬레이어
        eFallenSamurai, // 타락한 사무라이
        eFallenEngineer, // 타락한 엔지니어
        eFallenEskimo, // 타락한 에스키모
        eFallenMaid, //타락한 메이드
        eFallenTamer, //타락한 테이머
        eFallenDancer, //타락한 댄서
        eFallenBlackknight, //타락한 블랙나이트
        eFallenSaint, //타락한 성자
        eFallenSeraphim, //타락한 세라핌

        // 요리사
        eChef,                  // 요리사
        /// <summary>
        /// Each base class is followed directly by its elite. eChef is 271 and eEliteChef 272, up
        /// to eEliteValkyrie 280.
        /// </summary>
        eEliteChef,             // 정예 요리사

        // 연금술사
        eAlchemist,             // 연금술사
        eEliteAlchemist,        // 정예 연금술사

        // 헤비 거너
        eHeavyGunner,           // 헤비 거너
        eEliteHeavyGunner,      // 정예 헤비 거너

        // 네크로맨서
        eNecromancer,           // 네크로맨서
        eEliteNecromancer,      // 정예 네크로맨서

        // 발키리
        eValkyrie,              // 발키리
        eEliteValkyrie,         // 정예 발키리

        // 타락한 요리사
        eFallenChef,            // 타락한 요리사
        /// <summary>
        /// The fallen pairs repeat the base order, from eFallenChef 281 to eFallenEliteValkyrie
        /// 290.
        /// </summary>
        eFallenEliteChef,       // 타락한 정예 요리사

        // 타락한 연금술사
        eFallenAlchemist,       // 타락한 연금술사
        eFallenEliteAlchemist,  // 타락한 정예 연금술사

        // 타락한 헤비 거너
        eFallenHeavyGunner,     // 타락한 헤비 거너
        eFallenEliteHeavyGunner,// 타락한 정예 헤비 거너

        // 타락한 네크로맨서
        eFallenNecromancer,     // 타락한 네크로맨서
        eFallenEliteNecromancer,// 타락한 정예 네크로맨서

        // 타락한 발키리
        eFallenValkyrie,        // 타락한 발키리
        eFallenEliteValkyrie,   // 타락한 정예 발키리

        /// <summary>
        /// eEqUndeadSword sits between the class blocks at 291.
        /// </summary>
        eEqUndeadSword,	// 언데드의 검
        
        // 아수라 계열
        eAsura,                  // 아수라
        /// <summary>
        /// The asura line runs from eAsura 292 to eEliteJudicator 297, and its fallen copies from
        /// 298 to 303.
        /// </summary>
        eMiko,                   // 무녀
        eJudicator,              // 심판자
        eEliteAsura,             // 정예 아수라
        eEliteMiko,              // 정예 무녀
        eEliteJudicator,         // 정예 심판자

        eFallenAsura,       // 타락한 아수라
        eFallenMiko,        // 타락한 무녀
        eFallenJudicator,   // 타락한 심판자
        eFallenEliteAsura,  // 타락한 정예 아수라
        eFallenEliteMiko,   // 타락한 정예 무녀
        eFallenEliteJudicator, // 타락한 정예 심판자

        /// <summary>
        /// eDeepSeaShaman is 304, eSoulReaper 309 and eHermes 310.
        /// </summary>
        eDeepSeaShaman, // 딥씨 샤먼 
        eDeathCrow, // 죽음의 까마귀
        eAcientDruid, // 고대의 드루이드
        eIgnis, // 이그니스
        eDimensionGirl, // 차원의 소녀
        eSoulReaper, // 영혼 사신

        eHermes, // 헤르메스

        //한정 몬스터
        eFireSeed, // 불의 씨앗
        /// <summary>
        /// The seeds take 311 to 315, the elementals 316 to 320 and the great elementals 321 to
        /// 325, each in the order fire, water, nature, light, dark.
        /// </summary>
        eWaterSeed, // 물의 씨앗
        eNatureSeed, // 나무의 씨앗
        eLightSeed, // 빛의씨앗
        eDarkSeed, // 어둠의씨앗

        eFireElemental, // 불의정령
        eWaterElemental, // 물의정령
        eNatureElemental, // 나무의정령
        eLightElemental, // 빛의정령
        eDarkElemental, // 어둠의정령

        eFireGreatElemental, // 진 불의 정령
        eWaterGreatElemental, // 진 물의 정령
        eNatureGreatElemental, // 진 나무의 정령
        eLightGreatElemental, // 진 빛의 정령
        eDarkGreatElemental, // 진 어둠의 정령

        /// <summary>
        /// eImmortalOne is 326. The list ends with eHigherOne 327, eDragonSlayer 328 and
        /// eFallenDragonSlayer 329.
        /// </summary>
        eImmortalOne, // 불멸자

        eHigherOne, // 상위 존재
        eDragonSlayer, // 드래곤 슬레이어
        eFallenDragonSlayer, // 타락한 드래곤 슬레이어
    }
}
