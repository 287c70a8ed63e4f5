namespace CALMENO
{
    // UI 액션 종류
    public enum UIActionType
    {
        /// <summary>
        /// Only eNone is pinned. The rest count up from 0, so eMonsterSpeicalModi is 0 and eBattle
        /// is 7. Inserting or removing a member shifts every later value.
        /// </summary>
        eNone = -1,
        eMonsterSpeicalModi, // 몬스터 특수 개조
        eMonsterSpeicalModiList, // 몬스터 특수 개조 사용가능 여부
        eRoomSpecialModi, // 방 특수 개조
        eRoomSpecialModiList, // 방 특수 개조 사용가능 여부
        eCompareAndList, // 유닛 비교
        eStartOption, // 시작 옵션
        eQuest, // 몬스터 상점 퀘스트
        eBattle, // 전투
        eBattleReward, // 전투 보상
        eBattleResult, // 전투 결과
        eActionCardTree, // 액션카드 트리
        eCardSelector, // 던전지식 카드 선택창
        eViewCardList, // 던전지식 카드리스트
        eTopbarViewCard, // 탑바 던전지식 카드 확인
        eActionDealer, // 몬스터 상점
        eActionEvent, // 이벤트

        /// <summary>
        /// The blank lines and group comments don't affect numbering. eDungeonSet continues
        /// straight on from eActionEvent (15) as 16.
        /// </summary>
        eDungeonSet, // 던전 셋
        eMonsterSet, // 몬스터 셋(룸 매니페스트)
        eEndBossBattle, // 최종보스 전투

        eMonsterCompose, // 몬스터 합성창
        eUnitSkillChange, // 유닛 스킬 강화창 (고문 받은 유닛 - 해금 몬스터 등등)

        // custom action_type
        eRoomExchange, // 특수방 1회 무료
        eHeroUpgrade, // 평범한 용사 강화
        eRoomUpgrade, // 방 강화
        eMonsterSale, // 몬스터 구매

        // add
        eFreeSelectItem, // 자유 선택 아이템
        eMiniMap, // 미니맵
        eTorture, // 고문
        eDarkDealerSub, // 밤의 상점 서브창
        eDarkDealer, // 밤의 상점

        /// <summary>
        /// eEquipmentChange is 30 and eEquipmentSale is 31. New members belong at the end to keep
        /// existing numbers stable.
        /// </summary>
        eEquipmentChange, // 장비 강화
        eEquipmentSale, // 장비 판매
    }

    /// <summary>
    /// There is no "none" member, so a default value is eDefault (0). Values run 0 to 6 in source
    /// order.
    /// </summary>
    public enum UnitSkinType // 스킨 결정 하는 것
    {
        eDefault, // 일반
        eWake, // 정화
        eAsia, // 국가별 스킨
        eBikini, // 비키니
        eHalloween, // 할로윈
        eWinter, // 겨울
        eLittle, // 꼬마
    }

    public enum UnitSkinKey
    {
        /// <summary>
        /// Only eNone is pinned at -1. Each skin's number comes from its position, so the blocks
        /// below must stay in order.
        /// </summary>
        eNone = -1,

        /// <summary>
        /// The seven default skins take 0 to 6.
        /// </summary>
        eLilithDef = 0, // 릴리스 기본
        eElizabethDef, // 엘리자베스 기본
        eRebeccaDef, // 레베카 기본
        eEmmaDef, // 엠마 기본
        eTaniaDef, // 타니아 기본
        eFlorialDef, // 플로리아 기본
        eMaryelleDef, // 마리엘 기본

        /// <summary>
        /// The wake skins follow on from 7 to 13, in the same character order as the default block.
        /// </summary>
        eLilithWake, // 릴리스 정화
        eElizabethWake, // 엘리자베스 정화
        eRebeccaWake, // 레베카 정화
        eEmmaWake, // 엠마 정화
        eTaniaWake, // 타니아 정화
        eFlorialWake, // 플로리아 정화
        eMaryelleWake, // 마리엘 정화

        /// <summary>
        /// The country skins run three per character (Kor, Jpn, Chn) from 14 to 34.
        /// </summary>
        eLilithKor, // 릴리스 한국
        eLilithJpn, // 릴리스 일본
        eLilithChn, // 릴리스 중국

        eElizabethKor, // 엘리자베스 한국
        eElizabethJpn, // 엘리자베스 일본
        eElizabethChn, // 엘리자베스 중국

        eRebeccaKor, // 레베카 한국
        eRebeccaJpn, // 레베카 일본
        eRebeccaChn, // 레베카 중국

        eEmmaKor, // 엠마 한국
        eEmmaJpn, // 엠마 일본
        eEmmaChn, // 엠마 중국

        eTaniaKor, // 타니아 한국
        eTaniaJpn, // 타니아 일본
        eTaniaChn, // 타니아 중국

        eFloriaKor, // 플로리아 한국
        eFloriaJpn, // 플로리아 일본
        eFloriaChn, // 플로리아 중국

        eMaryelleKor, // 마리엘 한국
        eMaryelleJpn, // 마리엘 일본
        eMaryelleChn, // 마리엘 중국

        /// <summary>
        /// The Irea skins were added as one block after the country skins: Def 35, Kor 36, Jpn 37,
        /// Chn 38, Wake 39.
        /// </summary>
        eIreaDef, // 이레아 기본
        eIreaKor, // 이레아 한국 
        eIreaJpn, // 이레아 일본
        eIreaChn, // 이레아 중국 
        eIreaWake, // 이레아 정화

        /// <summary>
        /// Each seasonal block holds eight entries in the same character order: Bikini 40 to 47,
        /// Halloween 48 to 55, Winter 56 to 63, Little 64 to 71.
        /// </summary>
        eLilithBikini, // 릴리스 비키니
        eElizabethBikini, // 엘리자베스 비키니
        eRebeccaBikini, // 레베카 비키니
        eEmmaBikini, // 엠마 비키니
        eTaniaBikini, // 타니아 비키니
        eFloriaBikini, // 플로리아 비키니
        eMaryelleBikini, // 마리엘 비키니
        eIreaBikini, // 이레아 비키니

        eLilithHalloween, // 릴리스 할로윈
        eElizabethHalloween, // 엘리자베스 할로윈
        eRebeccaHalloween, // 레베카 할로윈
        eEmmaHalloween, // 엠마 할로윈
        eTaniaHalloween, // 타니아 할로윈
        eFloriaHalloween, // 플로리아 할로윈
        eMaryelleHalloween, // 마리엘 할로윈
        eIreaHalloween, // 이레아 할로윈

        eLilithWinter, // 릴리스 겨울
        eElizabethWinter, // 엘리자베스 겨울
        eRebeccaWinter, // 레베카 겨울
        eEmmaWinter, // 엠마 겨울
        eTaniaWinter, // 타니아 겨울
        eFloriaWinter, // 플로리아 겨울
        eMaryelleWinter, // 마리엘 겨울
        eIreaWinter, // 이레아 겨울

        eLilithLittle, // 릴리스 꼬마
        eElizabethLittle, // 엘리자베스 꼬마
        eRebeccaLittle, // 레베카 꼬마
        eEmmaLittle, // 엠마 꼬마
        eTaniaLittle, // 타니아 꼬마
        eFloriaLittle, // 플로리아 꼬마
        eMaryelleLittle, // 마리엘 꼬마
        eIreaLittle, // 이레아 꼬마
    }
}
