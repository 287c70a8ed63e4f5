namespace CALMENO
{
    /// <summary> 태스크에서 쓰이는 상태 값 정의</summary>
    public enum TaskKey
    {
        /// <summary> 기본 </summary>
        eNone = -1,

        /// <summary> 배치되지 않음(인카운터) </summary>
        eUnDeploy = 0,

        /// <summary> 일반 전투</summary>
        eGeneralBattle = 1,

        /// <summary>
        /// Every member here has an explicit value, so reordering lines never changes a stored
        /// number. Source order is not value order: eSacrifice is 19 and eDecadence is 18. Each new
        /// member needs an unused number.
        /// </summary>
        eSpecialBattle = 2,

        /// <summary> 보스전투 				</summary>
        eBossBattle = 3,

        /// <summary> 휴식 					</summary>
        eRest = 4,

        /// <summary> 던전 진입 			</summary>
        eDungeon = 5,

        /// <summary> 특수 방 업그레이드 				</summary>
        eRoomUpgrade = 6,

        /// <summary> 특수 몬스터 업그레이드 				</summary>
        eMonUpgrade = 7,

        /// <summary>
        /// 몬스터 판매</summary>
        eDealer = 8,

        /// <summary> 이벤트 				</summary>
        eEvent = 9,

        /// <summary> 보물 상자				</summary>
        eTreasure = 10,

        /// <summary>
        /// 방 복불복				</summary>
        eAstrologer = 11,

        /// <summary> 특수 방 무료 선택 				</summary>
        eRoomExchange = 12,

        /// <summary> 일반 용사 강화				</summary>
        eHeroUpgrade = 13,

        /// <summary> 던전 지식 </summary>
        eReadBook = 14,

        /// <summary> 밤의 상인 </summary>
        eDarkDealer = 15,
        
        /// <summary> 의식(용사 강화) </summary>
        eConsciousness = 16,

        /// <summary> 고문(고문 지식) </summary>
        eTorture = 17,

        /// <summary> 희생(마력 제단) </summary>
        eSacrifice = 19,

        /// <summary> 퇴폐의 방 </summary>
        eDecadence = 18,

        /// <summary> 몬스터 상인 </summary>
        eMonsterDealer = 20,

        /// <summary> 룸 상인 </summary>
        eRoomDealer = 21,
        

        /// <summary> 장비 상점 </summary>
        eEquipmentDealer = 22,

        eNull = 23
    }

    /// <summary> 태스크에서 쓰이는 타입 값 정의</summary>
    public enum TaskType
    {
        /// <summary>
        /// These values are explicit, starting at 0 with no "none" member, so a default-initialised
        /// TaskType reads as eEvent.
        /// </summary>
        eEvent = 0,
        eNormal = 1,
        eSub = 2
    }

    /// <summary> 튜토리얼에서 쓰이는 종류 값 정의 </summary>
    public enum TutorialKinds
    {
        /// <summary> 액션카드 튜토리얼</summary> 
        eActionCard,

        /// <summary> 상단바 튜토리얼</summary>
        eTopBar,

        /// <summary> 던전 튜토리얼</summary>
        eDungeon,

        /// <summary> 전투 보상 튜토리얼</summary>
        eBattleReward,

        /// <summary> 몬스터 셋 튜토리얼 </summary>
        eMonsterSet,

        /// <summary> 전투 인카운트 튜토리얼 </summary> 
        eBattle,

        /// <summary> 던전 셋 튜토리얼 </summary>
        eDungeonSet,

        /// <summary> 방 특수개조 사용가능 여부 튜토리얼 </summary>
        eRoomSpecialModiList,

        /// <summary> 방 특수개조 튜토리얼 </summary>
        eRoomSpecialModi,

        /// <summary> 몬스터 특수개조 튜토리얼 </summary>
        eMonsterSpeicalModi,

        /// <summary> 몬스터 특수개조 사용가능 여부 튜토리얼 </summary>
        eMonsterSpeicalModiList,

        /// <summary> 전장 모드 튜토리얼 </summary>
        eBattleMode,

        /// <summary> 정화된 용사 튜토리얼 </summary>
        eCorruptedHero
    }
}
