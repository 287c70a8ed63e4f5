/*
 * Defines read-only table entries, plus a few serializable per-player records such as book
 * progress, prisoners, challenge clears, hero upgrades and rebirth store purchases. Most display
 * text is not stored. Name and description getters build a key from a fixed prefix and an entry
 * field, for example WORLD_ plus the WorldKey name, and resolve it through BData.GetStrings. Icon
 * getters ask ResourceMgr for a sprite by a similar name. A few getters join tables, such as a
 * player book clamping to its book entry or a store pack summing its items' limits.
 */
namespace CALMENO
{
    #region www
    public class WorldData
    {
        public WorldKey eKey;
        public float fValue;
        public BuffKey eBuff;
        public int nChance;
        public bool bReduceNormal;
        public bool bLock;

        /// <summary>
        /// A WorldKey named eX resolves the name key WORLD_eX and the description key WORLDDSC_eX.
        /// The icon is loaded from the rebirth store icon set under the same name with an Icon
        /// suffix.
        /// </summary>
        public string strName { get{ return BData.GetStrings("WORLD_" + eKey.ToString()); } }
        public string strDesc { get{ return BData.GetStrings("WORLDDSC_" + eKey.ToString()); } }
        public UnityEngine.Sprite sprite { get{ return ResourceMgr.GetEtcSprite(eKey.ToString()); } }
        public UnityEngine.Sprite icon { get{ return ResourceMgr.GetRebirthStoreIcon(eKey.ToString()+"Icon"); } }
    }
    #endregion

    #region torture
    public class TortureEffectData
    {
        // 몇번째 몬스터
        public short sHeroID;
        // 결과에 따른 고문도구 리스트
        public System.Collections.Generic.List<TortureToolKey> listBest;
        public System.Collections.Generic.List<TortureToolKey> listNice;
        public System.Collections.Generic.List<TortureToolKey> listNormal;
        public System.Collections.Generic.List<TortureToolKey> listBad;
        public System.Collections.Generic.List<TortureToolKey> listFail;
        public System.Collections.Generic.List<TortureToolKey> listImmune;
    }
    public class TortureToolData
    {
        public TortureToolKey eKey;
        public bool bBasic;
        public int nDay;
        public float fValue;

        public UnityEngine.Sprite icon { get{ return ResourceMgr.GetTortureToolIcon(eKey.ToString()); } }
        public string strName { get { return BData.GetStrings("TORTURETOOL_" + eKey.ToString()); } }
        public string strDesc { get { return BData.GetStrings("TORTURETOOLDSC_" + eKey.ToString()); } }
    }
    #endregion
    #region book
    public class BookData
    {
        public BookKey eKey;
        public int nClear;
        public int nClearInc;
        public bool bLock;
        /// <summary>
        /// PlayerBookData.isAllRead compares its nReadClearCnt with this value for exact equality.
        /// </summary>
        public int nMaxRead;
        public byte byGrade;
        /// <summary>
        /// Serves as the upper bound for PlayerBookData.nTotalReadCnt, applied in that setter.
        /// </summary>
        public int nTotalReadCnt;
        public int nVolume;
        public BookKey ePreRead;
        public string strNameKey;
        public string strDescKey;
        public BuffKey[] arrBuffKey;
        public int[] arrBuffVal;
        public float fValue;

        public string strName {
            get {
                // The name and description keys come from strNameKey and strDescKey rather than
                // eKey, so several books can share one text.
                return BData.GetStrings("BOOK_" + strNameKey);
            }
        }

        public string strDesc {
            get {
                return BData.GetStrings("BOOKDSC_" + strDescKey);
            }
        }

        /// <summary>
        /// The icon depends only on grade: grade 2 loads the sprite named Book2.
        /// </summary>
        public UnityEngine.Sprite icon { get{ return ResourceMgr.GetEtcSprite("Book" + byGrade); } }
    }

    [System.Serializable]
    public class PlayerBookData
    {
        public BookKey eKey;
        private int nTotalReadCntVal;
        public int nTotalReadCnt
        {
            get{ return nTotalReadCntVal; }
            set{
                // Setting clamps to the book table total. With a total of 10, assigning 15 stores
                // 10; values at or below the total, negatives included, are stored unchanged.
                int nTotal = BData.GetBook(eKey).nTotalReadCnt;
                if (value > nTotal)
                    value = nTotal;

                nTotalReadCntVal = value;
            }
        }
        public int nReadClearCnt;
        /// <summary>
        /// True only when nReadClearCnt equals nMaxRead exactly, so a count past the maximum reads
        /// as false.
        /// </summary>
        public bool isAllRead{ get{ return BData.GetBook(eKey).nMaxRead == nReadClearCnt; } }
    } 
    #endregion

    // 고문 데이터 - 세이브 대상
    [System.Serializable]
    public class PlayerPrisonerData
    {
        public long uID = -1;
        public short sID;
        public bool isTorture;
        public int nMaxMental;
        public int nDmgMental;

        /// <summary>
        /// Remaining mental is max minus damage, floored at 0. Max 50 with damage 20 gives 30 and a
        /// rate of 0.6; damage 70 gives 0 and a rate of 0.
        /// </summary>
        public int nMental{ get{ return nMaxMental - nDmgMental > 0 ? nMaxMental - nDmgMental : 0; } }
        /// <summary>
        /// The zero check comes first, so a prisoner with nothing left yields 0 without reaching
        /// the division.
        /// </summary>
        public float fMentalPer{ get{ return nMental > 0 ? (float)nMental / nMaxMental : 0; } }
        public PlayerPrisonerData copy
        { get{ return new PlayerPrisonerData(){ uID = uID, sID = sID, isTorture = isTorture, nMaxMental = nMaxMental, nDmgMental = nDmgMental }; } }
    }

    // 마왕 캐릭터 환생 정보
    public class MWRebirthCharData
    {
        public MWRebirthKey eID;
        public MawangKey eMawang;
        public int nLv;
        public float fValue01;
        public float fValue02;

        public string strName { get { return BData.GetStrings("MWRC_" + eID.ToString()); } }
        public string strDesc { get { return BData.GetStrings("MWRCDSC_" + eID.ToString()); } }
    }

    // 보스 배틀 데이터
    public class BossBattleData
    {
        public int nBBCount;
        public short sBossID;
        public short sHeroID;
        public System.Collections.Generic.List<short> listMinionSID;
        public System.Collections.Generic.List<GoddessType> listGoddess;
        public System.Collections.Generic.List<float> listValue01;
        public System.Collections.Generic.List<float> listValue02;
    }

    public class EquipmentData
    {
        public short sID;
        /// <summary>
        /// The name key is EQUIP_ followed by the numeric sID, so sID 12 reads EQUIP_12.
        /// </summary>
        public string strName { get { return BData.GetStrings("EQUIP_" + sID.ToString()); } }
        public string strIcon;
        public int nHP;
        public int nAttack;
        public int nDefence;

        public System.Collections.Generic.List<SkillKey> listSkill = new System.Collections.Generic.List<SkillKey>();
        public bool bRandomSkill;
        public byte byGrade;
        /// <summary>
        /// Each read rolls again, so two reads can return different skills; keep the result when
        /// one pick must be reused.
        /// </summary>
        public SkillKey skill
        {
            get
            {
                if (bRandomSkill == true)
                {
                    // With bRandomSkill set, the local list shadows the field, so the configured
                    // listSkill is ignored and the pick comes from the list that
                    // BData.GetSkillByUnitType returns.
                    System.Collections.Generic.List<SkillKey> listSkill = new System.Collections.Generic.List<SkillKey>();
                    listSkill = BData.GetSkillByUnitType (listSkill, false);
                    return listSkill [GC.GetRandom (0, listSkill.Count)];
                }
                else
                {
                    // A fixed list with no entries yields SkillKey.eNone instead of being indexed.
                    if (listSkill.Count > 0)
                        return listSkill [GC.GetRandom (0, listSkill.Count)];
                    else
                        return SkillKey.eNone;
                }
            }
        }
        public UnityEngine.Sprite sprite
        {
            get
            {
                // The sprite is found by the strIcon resource name, independent of sID.
                return ResourceMgr.GetEquipment(strIcon);
            }
        }
        public short sOriginMonID;
        public bool bLock;
		public bool bShowDic;
		public bool bEvent;
    }
    #region ChallengeBattle
    public class ChallengeBattleData
    {
        public ChallengeBattleKey eKey;
        public UnityEngine.Sprite thumb
        {
            get
            {
                return ResourceMgr.GetChallengeBattle(eKey.ToString());
            }
        }
        public string strName { get { return BData.GetStrings("CHALLENGEBATTLE_" + eKey.ToString()); } }
        public string strDesc { get { return BData.GetStrings("CHALLENGEBATTLEDSC_" + eKey.ToString()); } }

        public System.Collections.Generic.List<int> listDifficult;
        public int nClear;
        public System.Collections.Generic.List<ItemType> listRewardType;
        public System.Collections.Generic.List<string> listReward;
        public System.Collections.Generic.List<int> listRewardCnt;
        public float fExpBonus;
    }
    // 유저 도전 과제 데이터. 챌린지 기준 하나의 모드로...
    [System.Serializable]
    public class PlayerChallengeBattle
    {
        public ChallengeBattleKey eKey;
        /// <summary>
        /// Keeps one clear count per difficulty tier for the challenge named by eKey.
        /// </summary>
        public int nEasyClear;
        public int nNormalClear;
        public int nHardClear;
    }
    #endregion
    #region HeroUpgrade
    // 용왕 업그레이드 지원
    public class HeroUpgradeCardData
    {
        public HeroUpgradeKey eKey;
        /// <summary>
        /// The name key uses strSprite and the description key uses str, so a card's text depends
        /// on two separate fields. strSprite also selects the icon.
        /// </summary>
        public string strName { get { return BData.GetStrings("HEROUPG_" + strSprite); } }
        public string strDesc { get { return BData.GetStrings("HEROUPGDSC_" + str); } }
        public UnityEngine.Sprite icon
        {
            get{ return ResourceMgr.GetHeroUpgradeIcon(strSprite); }
        }
        public float fValue;
        public int nBonus;
        public BuffKey eBuffkey;
        public BuffKey eBuffIcon;
        public UnitType eUserType;
        public BuffInvoke eInvokeType;
        public HeroUpgradeCmd eCmd;
        public string str;
        public bool bActive;
        public string strSprite;
        public int nStep;
    }
    // 유저 용왕 업그레이드
    [System.Serializable]
    public class PlayerHeroUpgradeData
    {
        public long uID;
        public HeroUpgradeKey eKey;
        public int nStartDay;
    }
    #endregion
    #region UnitSkin
    public class UnitSkinData
    {
        public UnitSkinKey eKey;
        public UnitSkinType eType;
        public short sUnitIdx;
        public string strSprite;
        public string strController;

        /// <summary>
        /// Both sprites derive from strSprite: Foo gives Foo_icon and Foo_idle01 from the MW sprite
        /// set.
        /// </summary>
        public UnityEngine.Sprite imgIcon { get{ return ResourceMgr.GetMWSprite(strSprite + "_icon"); } }
        public UnityEngine.Sprite imgIdle { get{ return ResourceMgr.GetMWSprite(strSprite + "_idle01"); } }
        public string strName { get{ return BData.GetStrings("UNITSKIN_" + eKey.ToString()); } }
    }
    #endregion
    #region History
    public class KillData
    {
        public short sID;
        public int nLv;
        public RoomKey eRoomType;
    }
    #endregion
    #region difficult 난이도
    public class DifficultData
    {
        public int nLevel;
        public DifficultType eType;
        public float fValue;
        public float fExp;
        /// <summary>
        /// The description key uses the numeric level, so level 3 reads DIFFDSC_3.
        /// </summary>
        public string strDesc { get { return BData.GetStrings("DIFFDSC_" + nLevel.ToString()); } }
    }
    #endregion
    #region Event
    public class EventData
    {
        public EventKey eKey;
        public EventKey eStartKey;
        public bool bLock;
        public bool bRepeat;

        /// <summary>
        /// The name comes from eStartKey and the message from eKey, so entries sharing a start key
        /// share one name while each keeps its own message.
        /// </summary>
        public string strName { get { return BData.GetStrings("EVENTNAME_" + eStartKey.ToString()); } }
        public string strMsg { get { return BData.GetStrings("EVENT_" + eKey.ToString()); } }
        public UnityEngine.Sprite sprite{ get{ return ResourceMgr.GetEventSprite(strSprite); } }

        /// <summary>
        /// Three parallel groups of fields, suffixed 01 to 03, each hold a strDist string,
        /// condition and command arrays, sub-event keys, and command term and term value arrays.
        /// </summary>
        public string strDist01;
        public string[] arrCon01;
        public string[] arrCmd01;

        public EventKey[] arrSubDist01;
        public EventTerms[] arrCmdTerms01;
        public string[] arrCmdTermsValue01;

        public string strDist02;
        public string[] arrCon02;
        public string[] arrCmd02;
        public EventKey[] arrSubDist02;
        public EventTerms[] arrCmdTerms02;
        public string[] arrCmdTermsValue02;

        public string strDist03;
        public string[] arrCon03;
        public string[] arrCmd03;
        public EventKey[] arrSubDist03;
        public EventTerms[] arrCmdTerms03;
        public string[] arrCmdTermsValue03;

        public EventTerms[] arrTerms;
        public string[] arrTermsValue;

        public string strSprite;
    }

    public class EventCmdData
    {
        public EventCmd eCmdKey;
        public string strMsg;
    }
    #endregion
    #region RebirthStore
    public class RebirthStorePackData
    {
        public ValueKey eKey;
        public string strName {
            get {
                // The forbidden and skin-pack categories read their name under the SHOP_ prefix;
                // all other categories use REBSTOREPACK_.
                if (eCategory == RebirthStoreCategory.eForbidden
                 || eCategory == RebirthStoreCategory.eSkinPack)
                    return BData.GetStrings("SHOP_" + eKey.ToString()); 
                else
                    return BData.GetStrings("REBSTOREPACK_" + eKey.ToString()); 
            } 
        }
        public UnityEngine.Sprite icon{ get { return ResourceMgr.GetRebirthStoreIcon(eKey.ToString()); } }
        public bool bLock;

        public int nNeedOpen;
        public int nCost;
        public int nRefund;
        public RebirthStoreCategory eCategory;
        public System.Collections.Generic.List<ValueKey> listDetail;
        public System.Collections.Generic.Dictionary<RebirthStoreCategory, System.Collections.Generic.List<ValueKey>> dictDetail;
        /// <summary>
        /// Sums the nMax of each listed store item from the rebirth store table, so items with
        /// limits 3 and 5 give 8.
        /// </summary>
        public int nTotalCnt
        {
            get
            {
                int nTotal = 0;
                for (int i = 0; i < listDetail.Count; i++)
                    nTotal += BData.GetRebirthStore (listDetail [i]).nMax;
                return nTotal;
            }
        }

        // 출시 당시 new 표시해줄 것들을 위한 코드
        public bool bNew;
    }
    // 여신 달성
    public class GoddessData
    {
        public GoddessType eType;
        public string strDesc { get { return BData.GetStrings("GODDESS_" + eType.ToString()); } }

        public bool bRepeat;
        public float fValue01;
        public float fValue02;
    }

    [System.Serializable]
    public class PlayerRebirthStoreData
    {
        public ValueKey eKey;
        /// <summary>
        /// Kept apart from dictDetail and not counted in nNow.
        /// </summary>
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt nBuyCnt = 0;
        public int nNow
        {
            get
            {
                int nTotal = 0;
                // Copies the values of dictDetail into a list and sums them. Counts 2 and 4 give
                // 6, and an empty dictionary gives 0.
                System.Collections.Generic.List<int> listValue = new System.Collections.Generic.List<int> (dictDetail.Values);
                for (int i = 0; i < listValue.Count; i++)
                    nTotal += listValue [i];

                return nTotal;
            }
        }
        public System.Collections.Generic.Dictionary<ValueKey, int> dictDetail = new System.Collections.Generic.Dictionary<ValueKey, int> ();
    }
    #endregion
    #region ActionStore
    // 태스크
    public class ActionStoreData
    {
        public ActionStoreKey eKey;
        public TaskKey eType;

        public int nPrice;
        // 재화 별 값
        public int nInc;
        // 활성화 여부
        public bool bActive;
    }
    #endregion
    #region task data
    public class RebirthStoreData
    {
        public ValueKey eKey;
        public RebirthStoreCategory eCategory;
        public RebirthStoreCategory eSubCategory;
        /// <summary>
        /// The name and description keys come from strNameVal and strDescVal, while the icon uses
        /// the eKey name.
        /// </summary>
        public string strName { get { return BData.GetStrings("REBSTORE_" + strNameVal); } }
        public string strDesc { get { return BData.GetStrings("REBSTOREDSC_" + strDescVal); } }
        public UnityEngine.Sprite icon { get{ return ResourceMgr.GetRebirthStoreIcon(eKey.ToString()); } }

        public string strNameVal;
        public string strDescVal;
        public int nRate;
        public string strValue;
        public float fValue;
        public int nMax;
    }


    // 태스크 - 종류 결정 기준값
    public class ActionData 
    {
        public TaskKey eKey;
        public TaskType eType;

        /// <summary>
        /// The full and mini sprites are looked up as Action_ and Mini_ plus the task key name.
        /// </summary>
        public UnityEngine.Sprite sprite{ get{ return ResourceMgr.GetEtcSprite("Action_" + eKey.ToString()); } }
        public UnityEngine.Sprite spriteMini{ get{ return ResourceMgr.GetEtcSprite("Mini_" + eKey.ToString()); } }
        public string strName { get { return BData.GetStrings("ACTION_" + eKey.ToString()); } }
        public string strDesc { get { return BData.GetStrings("ACTDSC_" + eKey.ToString()); } }
        public int nRate;
    }
    #endregion
    #region Relic
    public class RelicData
    {
        public RelicKey eKey;
        public UnityEngine.Sprite sprite{ get{ return ResourceMgr.GetRelicSprite(eKey.ToString()); } }
        public string strName { get { return BData.GetStrings("RELIC_" + eKey.ToString()); } }
        public string strDesc { get { return BData.GetStrings("RLCDSC_" + eKey.ToString()); } }

        public float fValue01;
        public float fV1Lv;
        public float fValue02;
        public float fV2Lv;
        public byte byGrade;
        public MawangKey eMawang;
        public bool bLock;
		public bool bShowDic;
		public bool bRepaet;
        public bool bLoop;
		public bool bEvent;
    }
    #endregion


    public class EggData
    {
        public short sID;
        public string strName
        {
            get
            {
                // The text keys are fixed, so every egg shows the same name and description
                // whatever its sID.
                return BData.GetStrings("UI0204");
            }
        }

        public string strDesc
        {
            get
            {
                return BData.GetStrings("UI0205");// Random하게 몬스터 나온다.
            }
        }
        public string strSprite;
    }

    public class CultureData
    {
        public short sID;
        /// <summary>
        /// The name is held as a plain string, not looked up through BData.GetStrings as most
        /// entries here are.
        /// </summary>
        public string strName;
        public int nCost;
        public int nPotential;
        public int nPotentialRate;
        public System.Collections.Generic.List<short> listMakeMonster;
    }
    #region QUEST
    // 업적 개념.
    public class QuestData
    {
        public QuestType eType;
        public QuestCategory eCategory;
        public int nDifficult;
        public int nStep;
        public System.Collections.Generic.List<int> listMax;
        public System.Collections.Generic.List<int> listReward;
        /// <summary>
        /// The description is keyed by quest type only, so all steps and difficulties of a type
        /// share one text.
        /// </summary>
        public string strDesc { get { return BData.GetStrings("QUEST_" + eType.ToString()); } }
    }
    #endregion

    // duel을 위한 스텟 계산값 임시 저장소
    public class BattleStat
    {
        public float fCalcHP;
        public float fCalcAtk;
        public float fCalcDef;
        public float fActionSpd;
    }
}
