/*
 * Holds the full serializable save state: current mawang, day and mana, owned monsters and areas
 * keyed by long id, quest, skill, relic and stat counters, unlock, log and ban lists, and
 * challenge, prisoner and torture progress. Many counters are ObscuredInt, ObscuredFloat or
 * ObscuredLong. Collections start empty so callers can add to them without null checks. The
 * exceptions are dataMW, eTaskTree and arrLastActionPoint, which start null.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
namespace CALMENO
{
    [System.Serializable]
    public class SaveData
    {
        public bool bActive = false;
        public bool bBossKill = false;
        public MawangKey eMawang = MawangKey.eNone;
        public ObscuredInt nDay = 0;
        public ObscuredFloat fMWHP = 0;
        public ObscuredFloat fMana = 0;
        public ObscuredFloat fMaxMana = 0;
        public PlayerMonsterData dataMW = null;
        /// <summary>
        /// One PlayerRebirthData per mawang. Reading an entry's nExp changes that entry, so a read
        /// has the same effect as a write before saving.
        /// </summary>
        public Dictionary<MawangKey, PlayerRebirthData> dictRebirth = new Dictionary<MawangKey, PlayerRebirthData>();
        public Dictionary<long, PlayerMonsterData> dictMonster = new Dictionary<long, PlayerMonsterData>();
        public Dictionary<long, PlayerAreaData> dictAreaBlueprint = new Dictionary<long, PlayerAreaData>();
        public Dictionary<long, PlayerHeroUpgradeData> dictHeroUpgrade = new Dictionary<long, PlayerHeroUpgradeData>();
        public Dictionary<ChallengeBattleKey, PlayerChallengeBattle> dictChallenge = new Dictionary<ChallengeBattleKey, PlayerChallengeBattle>();
        /// <summary>
        /// A missing key means no entry yet. The Dictionary indexer throws on a missing key, so
        /// reads need TryGetValue or ContainsKey.
        /// </summary>
        public Dictionary<QuestType, ObscuredInt> dictQuest = new Dictionary<QuestType, ObscuredInt>();
        public List<QuestType> listQuestFail = new List<QuestType>();
        public Dictionary<SkillKey, ObscuredInt> dictMWSkill = new Dictionary<SkillKey, ObscuredInt>();
        public Dictionary<RelicKey, ObscuredInt> dictRelic = new Dictionary<RelicKey, ObscuredInt>();
        public Dictionary<BuffKey, ObscuredInt> dictMWStat = new Dictionary<BuffKey, ObscuredInt>();
        public List<EventKey> listEvent = new List<EventKey>();
        public List<LevelUpKey> listLevelUp = new List<LevelUpKey>();
        public List<SkillKey> listNextSkill = new List<SkillKey>();
        public BattleMode eBattleMode;
        /// <summary>
        /// Both two-dimensional arrays start null. listTaskTreePoint starts as an empty list of
        /// further 2D point grids.
        /// </summary>
        public TaskKey[,] eTaskTree = null;
        public int[,] arrLastActionPoint = null;
        public List<int[,]> listTaskTreePoint = new List<int[,]>();
        public List<RoomKey> listUnlockRoom = new List<RoomKey>();
        public List<RelicKey> listUnlockRelic = new List<RelicKey>();
        public List<short> listUnlockUnit = new List<short>();
        public List<UnitSkinKey> listUnlockUnitSkin = new List<UnitSkinKey>();
        public List<SkillKey> listUnlockSkill = new List<SkillKey>();
        public List<short> listUnlockEquip = new List<short>();
        public List<EventKey> listUnlockEvent = new List<EventKey>();
        public List<WorldKey> listUnlockWorld = new List<WorldKey>();
        public List<short> listUnlockUnitForEvent = new List<short>();
        public List<RoomKey> listUnlockRoomForEvent = new List<RoomKey>();
        /// <summary>
        /// The five ValueKey stores are independent dictionaries, so each lookup must use the store
        /// that matches the value's type.
        /// </summary>
        public Dictionary<ValueKey, ObscuredBool> dictBoolValues = new Dictionary<ValueKey, ObscuredBool>();
        public Dictionary<ValueKey, ObscuredInt> dictIntValues = new Dictionary<ValueKey, ObscuredInt>();
        public Dictionary<ValueKey, ObscuredLong> dictLongValues = new Dictionary<ValueKey, ObscuredLong>();
        public Dictionary<ValueKey, ObscuredFloat> dictFloatValues = new Dictionary<ValueKey, ObscuredFloat>();
        public Dictionary<ValueKey, ObscuredDouble> dictDoubleValues = new Dictionary<ValueKey, ObscuredDouble>();
        public Dictionary<LogKey, ObscuredInt> dictLog = new Dictionary<LogKey, ObscuredInt>();
        public List<RoomKey> listLogRoom = new List<RoomKey>();
        public List<RelicKey> listLogRelic = new List<RelicKey>();
        public List<short> listLogUnit = new List<short>();
        public List<short> listLogHero = new List<short>();
        public List<short> listLogEquipment = new List<short>();
        public List<PlayerMonsterData> listSuccMonster = new List<PlayerMonsterData>();
        public List<PlayerAreaData> listSuccRoom = new List<PlayerAreaData>();
        public List<PlayerMonsterData> listSaveMonster = new List<PlayerMonsterData>();
        public List<PlayerAreaData> listSaveRoom = new List<PlayerAreaData>();
        public Dictionary<ValueKey, PlayerRebirthStoreData> dictRebirthStore = new Dictionary<ValueKey, PlayerRebirthStoreData>();
        /// <summary>
        /// These dictionaries use PlayerMonsterData and PlayerAreaData objects as keys. A lookup
        /// matches by the key type's equality, which is reference equality unless those classes
        /// override it.
        /// </summary>
        public Dictionary<PlayerMonsterData, int> dictSaveMonster = new Dictionary<PlayerMonsterData, int>();
        public Dictionary<PlayerAreaData, int> dictSaveRoom = new Dictionary<PlayerAreaData, int>();
        public Dictionary<ShopID, ObscuredInt> dictShop = new Dictionary<ShopID, ObscuredInt>();
        public ActionStoreKey eLastActionStoreItem = ActionStoreKey.eNone;
        public EventKey eLastActionEventKey = EventKey.eNone;
        //밴 모드
        public List<short> listBanMonster = new List<short>();
        /// <summary>
        /// Monster, relic and room bans each come as a pair, listBanX and listBanUnlockX. The
        /// equipment and skill pairs are split across the lines further down.
        /// </summary>
        public List<short> listBanUnlockMonster = new List<short>();
        public List<RelicKey> listBanRelic = new List<RelicKey>();
        public List<RelicKey> listBanUnlockRelic = new List<RelicKey>();
        public List<RoomKey> listBanRoom = new List<RoomKey>();
        public List<RoomKey> listBanUnlockRoom = new List<RoomKey>();
        //도전 모드
        public ChallengeBattleKey eChallengeBatteKey = ChallengeBattleKey.eNone;
        /// <summary>
        /// Starts at -1, with eChallengeBatteKey at eNone, which keeps the starting state apart
        /// from difficulty 0.
        /// </summary>
        public int nChallengeBattleDiff = -1;
        public long uDLRoom = 0;
        public bool bFinishMonsterCompose = false;
        public Dictionary<BookKey, PlayerBookData> dictBook = new Dictionary<BookKey, PlayerBookData>();
        /// <summary>
        /// Starts as an empty string, not null, as strAccountID does.
        /// </summary>
        public ObscuredString strVersion = string.Empty;
        public Dictionary<long, PlayerPrisonerData> dictPrisoner = new Dictionary<long, PlayerPrisonerData>();
        public ObscuredString strAccountID = string.Empty;
        //고문 모드
        public List<TortureToolKey> listUnlockTortureTool = new List<TortureToolKey>();
        public Dictionary<long, PlayerTortureData> dictTorture = new Dictionary<long, PlayerTortureData>();
        public List<TortureToolKey> listUseTortureTool = new List<TortureToolKey>();
        public Dictionary<short, List<int>> dictTortureEffect = new Dictionary<short, List<int>>(); //공격효과,공격횟수
        public List<short> listLogPrisoner = new List<short>(); //수감 기록
        public List<short> listBanUnlockEquip = new List<short>();
        public List<SkillKey> listBanUnlockSkill = new List<SkillKey>();
        public List<ObscuredString> listAttend = new List<ObscuredString>();
        //월드, 이벤트
        public List<short> listBanEquip = new List<short>();
        public List<SkillKey> listBanSkill = new List<SkillKey>();
        public WorldKey eNowWorld = WorldKey.eNone;
        /// <summary>
        /// Holds plain int counts, unlike the ObscuredInt values in dictLog.
        /// </summary>
        public Dictionary<WorldKey, int> dictLogWorld = new Dictionary<WorldKey, int>();
    }
}
