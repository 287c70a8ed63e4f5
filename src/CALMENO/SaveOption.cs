/*
 * Serializable player settings: audio, display toggles, recipe view grades, the last power used
 * and sort types keyed by string. isAutoMWAtk gates bAutoMWAtk behind
 * GC.CheckBuyRebirthStoreItem(ValueKey.eAutoPower).
 */
using System.Collections.Generic;

namespace CALMENO
{
    [System.Serializable]
    public class SaveOption
    {
        public int nLanguage = 0;
        public bool bMute = false;
        public bool bAutoMWAtk = false;
        public float fBgmVolume = 1.0F;
        public float fEffectVolume = 1.0F;
        public float fRecoverStanHP = 0.1F;
        public bool bShowDmageText = true;
        public bool bGentleman = false;
        public bool bAutoGold = false;
        public bool bAutoSoul = false;
        /// <summary>
        /// Without that purchase, reads return false and writes store false. A true already held in
        /// bAutoMWAtk stays until the next write, so reading the field directly can differ from
        /// this property.
        /// </summary>
        public bool isAutoMWAtk
        {
            get
            {
                return GC.CheckBuyRebirthStoreItem(ValueKey.eAutoPower) ? bAutoMWAtk : false;
            }
            set
            {
                if(GC.CheckBuyRebirthStoreItem(ValueKey.eAutoPower))
                    bAutoMWAtk = value; 
                else
                    bAutoMWAtk = false; 
                
            }
        }
        public bool bShowPowerDesc = true;
        public PowerKey eLastPower = PowerKey.eNone;
        public int nViewRecipeGradeMon = 100;
        public int nViewRecipeGradeRoom = 100;
        public bool bShowBuffText = true;
        public bool bShowEffect = true;
        public Dictionary<string, SortMgr.SortType> dictSorting = new Dictionary<string, SortMgr.SortType>();
    }
}
