/*
 * Defines plain data records for waypoints, units, buffs, mawang, powers, skills, blueprints,
 * shops, rooms, level-up choices and start options. Most text and art is not stored in these
 * records. On every read, a property builds a lookup key from a prefix plus the record's enum or
 * id, then asks BData.GetStrings or ResourceMgr for the string or Sprite. So display names and
 * icons depend on those lookups having an entry for the built key. UnitData and MawangData also
 * read other unit records through BData.GetUnit.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CALMENO
{
    /// <summary>
    /// Position record for one waypoint. aryNearPos stays null until something assigns a neighbour
    /// list.
    /// </summary>
    public class WayPointData
    {
        public short sID = 0;
        public string strWayPosIdx;          //웨이 포인트 위치 인덱스
        public string strSbiArea;
        public Vector2 vLocalPosition = Vector2.zero;
        public PositionType ePosType;
        public string[] aryNearPos = null;
        public string strInputPos;
    }
    /// <summary>
    /// Static stats for one unit id. HP, ATK and DEF each come as a base value and a grow value.
    /// The Sprite fields are filled from outside and are not loaded here.
    /// </summary>
    public class UnitData
    {
        public short sID = 0;
        public bool bLock;
        public bool bShowDic;
        public bool bInherit;
        public bool bBeEquip = false;
        public string strController;
        public UnitType eUnitType;
        public Element eElement;
        public Race eRace;
        public string strSprite;
        public string strSpriteDead;
        public string strIcon;
        public string strAtk;
        public byte byGrade = 0;
        public byte byShowGrade = 0;
        public int nMetal = 0;

        public float fHPBase = 0;
        public float fHPGrow = 0;
        public float fATKBase = 0;
        public float fATKGrow = 0;
        public float fDEFBase = 0;
        public float fDEFGrow = 0;

        public List<SkillKey> listStartSkill;
        public List<short> listRecipe;
        public Dictionary<short, int> dictRecipe;

        public bool bHero = false;
        public string strPrisoner;
        public int nMinDifficult = 0;
        public bool bEvent = false;
        /// <summary>
        /// True for four unit types: eMonGeneral, eMonGirl, eMonster and eHeroFallen. It does not
        /// look at bHero, so isMonster and isHero are independent and a unit can satisfy both.
        /// </summary>
        public bool isMonster
        {
            get
            {
                return eUnitType == UnitType.eMonGeneral
                    || eUnitType == UnitType.eMonGirl
                    || eUnitType == UnitType.eMonster
                    || eUnitType == UnitType.eHeroFallen;
            }
        }
        public bool isHero
        {
            get
            {
                return bHero;
            }
        }
        //기본 정보
        public string strName
        {
            get
            {
                // A fallen hero's sID is its source unit id plus 10000. For sID 10005, the name is
                // the ui_fallen text with [V1] replaced by the name of unit 5.
                if(eUnitType == UnitType.eHeroFallen)
                {
                    return BData.GetStrings("ui_fallen").Replace("[V1]", BData.GetUnit((short)(sID-10000)).strName);
                }
                else 
                {
                    // Other units use UNIT_ followed by the numeric id, for example UNIT_12.
                    return BData.GetStrings("UNIT_" + sID);
                }
            }
        }
        public Sprite imgIcon = null;
        public Sprite imgDie = null;
        public Sprite imgPrisoner = null;
        public Sprite imgAtk = null;
        public Sprite imgIdle = null;
        public Sprite imgSymbol
        {
            get
            {
                // Builds the key on every read, as mi plus the id (for example mi12). Nothing is
                // cached here.
                return ResourceMgr.GetEtcSprite("mi"+sID);
            }
        }
    }
    public class BuffData
    {
        public BuffKey eID;
        public string strReplace;
        public float fDiminish = 0.0F;
        public bool bBuff = false;
        public bool bDispel;
        public string strName
        {
            get
            {
                // Concatenating an enum gives its member name, so the key is BUFF_ followed by the
                // name of eID, not its number.
                return BData.GetStrings("BUFF_" + eID);
            }
        }
        //기본 정보
        public string strDesc
        {
            get
            {
                return BData.GetStrings("BUFDSC_" + eID);
            }
        }
        public Sprite icon
        {
            get
            {
                // Square brackets are stripped from strReplace before the icon lookup, so a value
                // of [X] looks up X.
                return ResourceMgr.GetBuffIcon(strReplace.Replace("[", string.Empty).Replace("]", string.Empty));
            }
        }
    }
    public class MawangData
    {
        public MawangKey eID = MawangKey.eNone;
        public short sMonID;
        public string strName
        {
            get
            {
                // The name comes from the unit record that sMonID points to. It therefore follows
                // that unit's naming rules, including the fallen-hero format.
                return BData.GetUnit(sMonID).strName;
            }
        }
        public string strDesc
        {
            get
            {
                return BData.GetStrings("MWDSC_" + eID);
            }
        }
        public List<PowerKey> listPower;
        public UnitSkinKey eDefSkinKey;
        public List<UnitSkinKey> listSkin;
        public List<UnitSkinKey> listPreviewSkin;
        public List<UnitSkinKey> listSaleSkin;
        public List<UnitSkinKey> listNoneSaleSkin;
    }
    public class PowerData
    {
        public PowerKey eID;
        public string strReplace;
        public TargetFindType eTarget;
        public int nMinLevel = 0;
        public int nCost = 0;
        public float fDmg = 0;
        public float fAtk = 0;
        public float fValueAtk = 0;
        public float fValue01 = 0;
        public float fValue02 = 0;
        public float fValue03 = 0;
        /// <summary>
        /// These buff arrays default to null, unlike the empty arrays in BattleAreaData, so code
        /// that reads them has to check for null first.
        /// </summary>
        public BuffKey[] arrBuffKey = null;
        public int[] arrBuffValue = null;
        public string strSound;
        public string strEffect;
        public short sUserID = 0;
        public string strName
        {
            get
            {
                return BData.GetStrings("POWER_" + eID);
            }
        }
        public string strDesc
        {
            get
            {
                return BData.GetStrings("PWRDSC_" + eID);
            }
        }
        public Sprite sprite
        {
            get
            {
                // Looks up the sprite by the bare enum name, with no prefix.
                return ResourceMgr.GetPowerSprite(eID.ToString());
            }
        }
    }
    public class SkillData
    {
        //기본 정보
        public SkillKey eID;
        public UnitType eUnit;
        public SkillType eType;
        public TargetFindType eTarget;
        public bool bLearnable = false;
        public int nGrade = 0;
        public int nCharge = 0;
        public int nRepeat = 0;
        public int nCooldown = 0;
        public float fDamage = 0;
        public float fHeal = 0;
        public float fAtkFac = 0;
        public float fValueAtk = 0;
        public float fValue01 = 0;
        public float fV1LvFac = 0;
        public float fValue02 = 0;
        /// <summary>
        /// These skill buff arrays also default to null, as do the start-buff arrays below them.
        /// </summary>
        public BuffKey[] arrBuffKey = null;
        public int[] arrBuffValue = null;
        public float[] arrBuffAtkFac = null;
        public BuffKey[] arrStartBuffKey = null;
        public int[] arrStartBuffValue = null;
        public float[] arrStartBuffAtkFac = null;
        public List<BuffKey> listRemoveBuff;
        public List<BuffKey> listImmuneBuff;
        public string strSound;
        public string strEffect;
        public bool bLock;
        public string strName
        {
            get
            {
                return BData.GetStrings("SKILL_" + eID);
            }
        }
        public string strDesc
        {
            get
            {
                return BData.GetStrings("SKLDSC_" + eID);
            }
        }
    }

    /// <summary>
    /// Unlike the other records, stores its name and description directly and builds no lookup key.
    /// </summary>
    public class BlueprintData
    {
        public string strID;
        public string strName;
        public string strDesc;
    }
    public class ShopData
    {
        public ShopID eID;
        public string strName
        {
            get
            {
                return BData.GetStrings("SHOP_" + eID);
            }
        }
        public string strDesc
        {
            get
            {
                return BData.GetStrings("SHOPDSC_" + eID);
            }
        }
    }
    public class RoomData
    {
        public RoomKey eRoomKey = RoomKey.eNone;
        public RoomType eRoomType;
        public MawangKey eMawang;
        public bool bLock;
        public bool bShowDic;
        public bool bInherit;
        public string strName
        {
            get
            {
                return BData.GetStrings("ROOM_" + eRoomKey);
            }
        }
        //기본 정보
        public string strDesc
        {
            get
            {
                // The description key uses the RUMDSC_ prefix, which must match the string table
                // exactly.
                return BData.GetStrings("RUMDSC_" + eRoomKey);
            }
        }
        public string strIconSprite;
        public Sprite imgRoom
        {
            get
            {
                // Looks up by the enum name. The stored strIconSprite is a separate value and is
                // not used by this property.
                return ResourceMgr.GetRoomSprite(eRoomKey.ToString());
            }
        }
        public int nExp = 0;
        public float fExpPow = 0;

        public byte byGrade = 0;
        public int nPrice = 0;
        public int nMaxLevel = 0;
        public int nBatchHero = 0;
        public int nBatchMonster = 0;
        public float fDamage = 0;
        public float fDamageGrow = 0;
        public float fDamageBonus = 0;
        public float fValue01 = 0;
        public float fGrow01 = 0;
        public float fValue02 = 0;
        public float fGrow02 = 0;
        public TargetFindType eBuffTarget;
        /// <summary>
        /// Null by default, like the other record types' buff arrays.
        /// </summary>
        public BuffKey[] arrBuffKey = null;
        public int[] arrBuffValue = null;     //방 버프 값

        public int[] arrBuffGrow = null;     //방 버프 성장값 
        public string strSound;
        public string strEffect;

        public List<RoomKey> listRecipe;
        public Dictionary<RoomKey, int> dictRecipe;

        public bool bSlowTrap = false;
        public bool bTrap = false;
        public bool bPrison = false;
        public bool bAlter = false;
        public int nMinDifficult = 0;
        public bool bEvent = false;
    }
    public class LevelUpData
    {
        public LevelUpKey eID;
        public string strName
        {
            get
            {
                return BData.GetStrings("LVUP_" + eID);
            }
        }
        //기본 정보
        public string strDesc
        {
            get
            {
                return BData.GetStrings("LVUPDSC_" + eID);
            }
        }
        public int nRate = 0;
        public float fValue = 0.0F;
        public int nCost = 0;
    }

    public class StartOptionData    
    {
        public EventKey eKey;
        /// <summary>
        /// arrCmd starts null. arrSubDist has no initializer, so it is also null until set.
        /// </summary>
        public string[] arrCmd = null;
        public EventKey[] arrSubDist;
    }
}
