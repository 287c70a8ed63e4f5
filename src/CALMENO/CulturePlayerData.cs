/*
 * Serializable record pairing an id and a unit id with culture point and base level counts.
 */
namespace CALMENO
{
    [System.Serializable]
    public class CulturePlayerData
    {
        public long uID = 0;
        public int nCulturePoint = 0;
        public short sUnitsId = 0;
        public int nUnitBaseLevel = 0;
    }
}
