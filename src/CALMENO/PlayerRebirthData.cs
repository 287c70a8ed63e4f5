/*
 * Stores rebirth level and experience in obscured fields. Reading nExp changes state: it adds
 * pending nRebirthExp into nNewExp, resets nRebirthExp to 0, and raises a negative total to 0.
 */
using CodeStage.AntiCheat.ObscuredTypes;
namespace CALMENO
{
    [System.Serializable]
    public class PlayerRebirthData
    {
        public ObscuredInt nRebirthLv = 0;
        public ObscuredInt nRebirthExp = 0;
        public ObscuredLong nNewExp = 0;
        public long nExp
        {
            get
            {
                nNewExp += (int)nRebirthExp;
                nRebirthExp = 0;
                if (nNewExp < 0) nNewExp = 0;
                return nNewExp;
            }
            set
            {
                nNewExp = value;
            }
        }
    }
}
