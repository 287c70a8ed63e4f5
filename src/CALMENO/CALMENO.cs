/*
 * Holds the saved per-player records for placed monsters, their equipment, torture sessions and
 * placed rooms. All of them except the equipment record offer a copy property that builds a new
 * record field by field. Values such as grade, stat values, experience rate and upgrade limits are
 * not stored; they are worked out on each read through BData table lookups and GC formulas.
 * Experience is split across two fields, and reading nNewExp merges nExp into lExp, so even a read
 * changes state.
 */
namespace CALMENO
{
    #region player area and monster
    // 배치된 몬스터
    [System.Serializable]
    public class PlayerMonsterData
    {
        public long uID = -1;
        // 몬스터 종류
        public short sID;
        /// <summary>
        /// A non-negative nGrade overrides the unit table; the default of -1 falls back to
        /// BData.GetUnit(sID).byGrade.
        /// </summary>
        public byte byGrade{ get{ return (nGrade < 0) ? BData.GetUnit(sID).byGrade : (byte)nGrade; } }
        // 전투 지역 ID
        public long uBattleArea;
        // 현재 경험치, 레벨
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt nExp = 0;
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt nLevel = 0;
        public bool bUpgrade;
        public int nUpgrade;

        // 스킬
        public System.Collections.Generic.List<SkillKey> listSkill = new System.Collections.Generic.List<SkillKey>();
        // ~= 스킬 개수
        public System.Collections.Generic.Dictionary<LevelUpKey, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> dictLevelUp = new System.Collections.Generic.Dictionary<LevelUpKey, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt>();

        // 이펙트용
        public int nGrade = -1;

        // 장비 목록
        public System.Collections.Generic.List<PlayerEquipmentData> listEquipment = new System.Collections.Generic.List<PlayerEquipmentData>();
        public PlayerMonsterData copy
        { 
            get
            {
                PlayerMonsterData pmd = new PlayerMonsterData();
                pmd.uID = uID;
                pmd.sID = sID;
                // Assigning byGrade stores the resolved grade, so the copy no longer falls back to
                // the unit table even when the source does.
                pmd.nGrade = byGrade;
                pmd.uBattleArea = uBattleArea;
                pmd.nExp = nExp;
                pmd.nLevel = nLevel;
                pmd.bUpgrade = bUpgrade;
                pmd.nUpgrade = nUpgrade;

                pmd.listSkill = new System.Collections.Generic.List<SkillKey>();
                pmd.listSkill.AddRange (listSkill);
                pmd.dictLevelUp = new System.Collections.Generic.Dictionary<LevelUpKey, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt>();
                System.Collections.Generic.List<LevelUpKey> listKey = new System.Collections.Generic.List<LevelUpKey> (dictLevelUp.Keys);
                for (int i = 0; i < listKey.Count; i++)
                    pmd.dictLevelUp.Add (listKey [i], dictLevelUp [listKey [i]]);

                // AddRange copies references, so the copy and the source share the same
                // PlayerEquipmentData objects.
                pmd.listEquipment = new System.Collections.Generic.List<PlayerEquipmentData>();
                pmd.listEquipment.AddRange (listEquipment);

                pmd.eSkinKey = eSkinKey;
                pmd.lExp = lExp;
				pmd.isTorture = isTorture;
                return pmd; 
            } 
        }

        // 몬스터 슬롯 적용을 위한 장비 데이터
        // 마이그레이션 안타는 문제 대비용.
        public System.Collections.Generic.List<PlayerEquipmentData> listNewEquipment 
        {
            get
            {
                // Replaces a null list with an empty one, so callers can always add to what is
                // returned.
                if (listEquipment == null)
                    listEquipment = new System.Collections.Generic.List<PlayerEquipmentData>();

                return listEquipment;
            }
            set
            {
                listEquipment = value;
            }
        }

        public UnitSkinKey eSkinKey = UnitSkinKey.eNone;
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong lExp = 0;
        public long nNewExp
        {
            get
            {
                // Reading folds nExp into lExp and zeroes nExp. With nExp 30 and lExp 100, the
                // first read returns 130, and later reads keep returning 130 until nExp grows
                // again.
                lExp += (nExp);
                nExp = 0;
                return lExp;
            }
            set
            {
                lExp = value;
            }
        }
        /// <summary>
        /// Reads nNewExp, which also triggers the merge, then divides by the experience that
        /// GC.CalcNeedExpMonster requires for this level and grade.
        /// </summary>
        public float fNewExpRate{ get{ return (float)nNewExp / GC.CalcNeedExpMonster (nLevel, byGrade); } }
		public bool isTorture;

        public bool isUpgradable
        {
            get
            {
                // Upgrading is blocked only for a monster already upgraded whose nUpgrade has
                // reached GC.nMonUpgradableCount; every other state allows it.
                if (bUpgrade == true && nUpgrade >= GC.nMonUpgradableCount)
                    return false;

                return true;
            }
        }
    }
    [System.Serializable]
    public class PlayerEquipmentData
    {
        public short sID;
        public System.Collections.Generic.List<SkillKey> listSkill = new System.Collections.Generic.List<SkillKey>();
    }
    #endregion


    // 고문 데이터 - 세이브 대상
    [System.Serializable]
    public class PlayerTortureData
    {
        public long uID;
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt nStartDay;
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt nEndDay;
        public long uPrisonerID;
        public long uTortureMonsterID;
        public TortureToolKey eTortureKey = TortureToolKey.eNone;

        public PlayerTortureData copy
        { get{ return new PlayerTortureData(){ uID = uID, nStartDay = nStartDay, nEndDay = nEndDay, uPrisonerID = uPrisonerID, eTortureKey = eTortureKey, uTortureMonsterID = uTortureMonsterID }; } }
    }

    #region RoomArea
    // 배치된 시설물
    [System.Serializable]
    public class PlayerAreaData
    {
        public long uID = -1;
        public RoomKey eRoomID = RoomKey.eNone;
        public bool bRoomUpgrade;
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt nLevel = 0;
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt nExp = 0;
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong lExp = 0;
        public int nGridX;
        public int nGridY;
        public int nDisuseTimes;
        public int nUpgrade;

        /// <summary>
        /// Grid cells are 90.4 units apart, and X decreases from 229.5 at column 0. Column 2 gives
        /// 229.5 - 180.8 = 48.7, and row 2 gives a Y of 180.8.
        /// </summary>
        public float fAreaPositionX{ get{ return 229.5f - 90.4f * nGridX; } }
        public float fAreaPositionY{ get{ return 90.4f * nGridY; } }
        /// <summary>
        /// Any positive nDisuseTimes makes the room unusable; zero or a negative value allows use.
        /// </summary>
        public bool isUsable { get{ return nDisuseTimes <= 0; } }
        public bool isUpgradable
        {
            get{
                // An upgraded room stays upgradable only while its table entry is a trap and
                // nUpgrade is still below GC.nRoomUpgradableCount.
                if (bRoomUpgrade == true &&
                    (BData.GetRoom (eRoomID).bTrap == false || nUpgrade >= GC.nRoomUpgradableCount))
                    return false;

                return true;
            }
        }
        /// <summary>
        /// An upgraded room is looked up two levels higher, so level 3 with bRoomUpgrade reads the
        /// formulas at level 5. The value, damage and buff getters all use the same offset.
        /// </summary>
        public float fValue1{ get{ return GC.GetRoomValue1 (eRoomID, nLevel + (bRoomUpgrade ? 2 : 0), nUpgrade); } }
        public float fValue2{ get{ return GC.GetRoomValue2 (eRoomID, nLevel + (bRoomUpgrade ? 2 : 0)); } }
        public float fDamage{ get{ return GC.GetRoomDamage (eRoomID, nLevel + (bRoomUpgrade ? 2 : 0), nUpgrade); } }

        public BuffKey[] arrBuffKey{ get{ return GC.GetRoomBuffKey (eRoomID, nLevel + (bRoomUpgrade ? 2 : 0)); } }
        public int[] arrBuffValue{ get{ return GC.GetRoomBuffValue (eRoomID, nLevel + (bRoomUpgrade ? 2 : 0), nUpgrade); } }
        /// <summary>
        /// Copies nExp and lExp as they stand, without merging them through nNewExp.
        /// </summary>
        public PlayerAreaData copy
        { get{ return new PlayerAreaData(){ uID = uID, eRoomID = eRoomID, bRoomUpgrade = bRoomUpgrade, nUpgrade = nUpgrade, nLevel = nLevel, nExp = nExp, lExp = lExp, nGridX = nGridX, nGridY = nGridY, nDisuseTimes = nDisuseTimes }; } }

        public long nNewExp
        {
            get
            {
                lExp += (nExp);
                nExp = 0;
                return lExp;
            }
            set
            {
                lExp = value;
            }
        }
        /// <summary>
        /// Returns 0 unless both the required experience and nNewExp are positive, which keeps the
        /// division from running with a zero divisor.
        /// </summary>
        public float fNewExpRate{ get
            { return GC.CalcNeedExpRoom (eRoomID, nLevel) > 0 && nNewExp > 0 ? (float)nNewExp / GC.CalcNeedExpRoom (eRoomID, nLevel) : 0f; } }
    }

    #endregion
}
