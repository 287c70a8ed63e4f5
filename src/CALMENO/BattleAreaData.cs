/*
 * Holds one battle area's room type, level, upgrade state and combat modifiers, most of them
 * stored as ObscuredBool or ObscuredFloat. The copy property builds a separate duplicate whose
 * buff arrays are new arrays, not shared references.
 */
using CodeStage.AntiCheat.ObscuredTypes;
namespace CALMENO
{
    public class BattleAreaData
    {
        public long uID = 0;
        public RoomKey  eRoomID     = RoomKey.eNone;             //칸 종류
        public int      nLevel      = 0;                //칸 레벨
        public int      nUpgrade    = 0;

        /// <summary>
        /// Obscured fields keep their value in masked form. Reading or assigning them works like
        /// the plain bool or float they wrap.
        /// </summary>
        public ObscuredBool bUpgrade = false;
        public ObscuredFloat fHitDmgToRage = 0.0F;
        public ObscuredFloat fAtkDmgToArmor = 0.0F;
        public ObscuredFloat fTrapDmgBonus = 0.0F;
        public ObscuredFloat fBurnBonus = 0.0F;
        public ObscuredFloat fShockBonus = 0.0F;
        public ObscuredFloat fPoisonBonus = 0.0F;
        public ObscuredFloat fSlowBonus = 0.0F;
        public ObscuredFloat fCorpsebombBonus = 0.0F;
        public ObscuredFloat fMonsterAtkBonus = 0F;
        public ObscuredFloat fMonsterDefBonus = 0F;
        public ObscuredFloat fMonsterHPBonus = 0F;
        /// <summary>
        /// These rate fields start at 1 while the flat bonus fields above start at 0.
        /// fMonsterAspBonusRate is the one rate that starts at 0.
        /// </summary>
        public ObscuredFloat fMonsterAtkBonusRate = 1F;
        public ObscuredFloat fMonsterAtkBonusRate2 = 1F;
        public ObscuredFloat fMonsterAtkBonusRate3 = 1F;
        public ObscuredFloat fMonsterDefBonusRate = 1F;
        public ObscuredFloat fMonsterHPBonusRate = 1F;
        public ObscuredFloat fMonsterAspBonusRate = 0F;

        public ObscuredFloat fValue1 = 0.0F;
        public ObscuredFloat fValue2 = 0.0F;
        public ObscuredFloat fDamage = 0.0F;
        /// <summary>
        /// copy reads arrBuffValue with the same index as arrBuffKey. Both start as empty arrays,
        /// not null.
        /// </summary>
        public BuffKey[] arrBuffKey = new BuffKey[0];
        public int[] arrBuffValue = new int[0];
        
        /// <summary>
        /// Each read allocates a new BattleAreaData, so changing the result never alters this
        /// instance's fields or arrays.
        /// </summary>
        public BattleAreaData copy
        {
            get
            {
                // nUpgrade is copied along with the level, so the copy keeps its upgrade count.
                BattleAreaData newData = new BattleAreaData();
                newData.uID = uID;
                newData.eRoomID = eRoomID;
                newData.bUpgrade = bUpgrade;
                newData.nLevel = nLevel;
                newData.nUpgrade = nUpgrade;
                newData.fHitDmgToRage = fHitDmgToRage;
                newData.fAtkDmgToArmor = fAtkDmgToArmor;
                newData.fTrapDmgBonus = fTrapDmgBonus;
                newData.fBurnBonus = fBurnBonus;
                newData.fShockBonus = fShockBonus;
                newData.fPoisonBonus = fPoisonBonus;
                newData.fSlowBonus = fSlowBonus;
                newData.fCorpsebombBonus = fCorpsebombBonus;
                newData.fMonsterAtkBonus = fMonsterAtkBonus;
                newData.fMonsterDefBonus = fMonsterDefBonus;
                newData.fMonsterHPBonus = fMonsterHPBonus;

                newData.fMonsterAtkBonusRate = fMonsterAtkBonusRate;
                newData.fMonsterAtkBonusRate2 = fMonsterAtkBonusRate2;
                newData.fMonsterAtkBonusRate3 = fMonsterAtkBonusRate3;
                newData.fMonsterDefBonusRate = fMonsterDefBonusRate;
                newData.fMonsterHPBonusRate = fMonsterHPBonusRate;
                newData.fMonsterAspBonusRate = fMonsterAspBonusRate;
                newData.fValue1 = fValue1;
                newData.fValue2 = fValue2;
                newData.fDamage = fDamage;

                // New arrays stop the copy from sharing buff entries with the source. The loop
                // runs to arrBuffKey.Length, so arrBuffValue must be at least that long. Any
                // values past that length stay 0 in the copy.
                newData.arrBuffKey = new BuffKey[arrBuffKey.Length];
                newData.arrBuffValue = new int[arrBuffValue.Length];
                for(int i = 0; i < arrBuffKey.Length; i++)
                {
                    newData.arrBuffKey[i] = arrBuffKey[i];
                    newData.arrBuffValue[i] = arrBuffValue[i];
                }

                return newData;
            }
        }




    }
}
