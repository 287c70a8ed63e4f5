/*
 * Runs one dungeon room. InitRoom binds it to its Area, loads its table row and sprites, and
 * builds its entry points. After that, OnUnitRoomEnter applies the room's effect each time a unit
 * arrives: fight rooms run a battle join, function and shrine rooms give a one-off service, and
 * trap rooms deal damage to chosen targets. Units inside are tracked in listHero and listMonster.
 * Changes to those lists only raise flags, and LateUpdate later lays out the fighters and settles
 * the battle state. The room also holds its own stack counters in arrRoomBuff; these scale trap
 * damage, and several of them drop by one at the end of each full entry.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The component only has meaningful state after InitRoom has run. Before that, eRoom and eType
/// keep their eNone defaults and scArea may be unset.
/// </summary>
public class Room : MonoBehaviour
{
    public CALMENO.RoomKey eRoom = CALMENO.RoomKey.eNone;
    public CALMENO.RoomType eType = CALMENO.RoomType.eNone;

    /// <summary>
    /// Indexed by (int)CC.BuffKey, so every buff key used on a room must be below BuffKey.eMax. InitRoom
    /// zeroes the whole array.
    /// </summary>
    protected long[] arrRoomBuff = new long[(int)CALMENO.BuffKey.eMax];

    /// <summary>
    /// These accessors all read through bData, so the first use of any of them triggers the lazy
    /// lookup and needs scArea to be assigned. Depending on the room key, fValue1 serves as a
    /// multiplier, a stack count or a target count in OnUnitRoomEnter and CalcGiveDamage.
    /// </summary>
    public float fValue1 { get { return (float)bData.fValue1; } }
    public float fValue2 { get { return (float)bData.fValue2; } }
    public float fDamage { get { return (float)bData.fDamage; } }
    public CALMENO.BuffKey[] arrBuffKey { get { return bData.arrBuffKey; } }
    public int[] arrBuffValue { get { return bData.arrBuffValue; } }
    /// <summary>
    /// Text shown over a unit whenever a trap entry counts as evaded, whichever evasion check
    /// caused it.
    /// </summary>
    private static readonly string strEvadeTrap = "EVADE";

    public Area scArea;
    public SpriteRenderer srRoomImage;
    
    /// <summary>
    /// Counts the trap activations since the last InitRoom that were not evaded. It gates the
    /// eGoddessLimitTrap cut-off and scales the eUnknowRelic14 bonus in CalcGiveDamage.
    /// </summary>
    private int nTrapAtkUpgCnt;

    /// <summary>
    /// Holds one point per Area waypoint. InitRoom fills it by stepping back from each waypoint
    /// along its direction.
    /// </summary>
    public List<Vector3> listRoomInoutPos;
    public List<Unit> listMonster;
    public List<Unit> listHero;

    /// <summary>
    /// Placeholder capacities that InitRoom overwrites with the room table values. nBatchHero caps
    /// how many heroes can join a fight here.
    /// </summary>
    private int nBatchHero = 3;
    private int nBatchMonster = 3;

    private CALMENO.BattleAreaData _battleData;
    /// <summary>
    /// Fetched on first access using scArea.uAreaUID and cached in _battleData, so later reads
    /// reuse the same object.
    /// </summary>
    public CALMENO.BattleAreaData bData
    {
        get
        {
            if (_battleData == null)
            {
                _battleData = GC.GetBattleAreaData(scArea.uAreaUID);
            }
            return _battleData;
        }
    }

    /// <summary>
    /// Counts monsters for capacity checks. In an eMWFight room, pageDefence.obj.MWUnit is left out
    /// when it is in listMonster. Example: MWUnit plus two others gives 2, and isPossibleBatch
    /// compares that with the table's nBatchMonster.
    /// </summary>
    public int nMonsterCntInRoom
    {
        get
        {
            if (eRoom == CALMENO.RoomKey.eMWFight && pageDefence.obj.MWUnit != null && listMonster.Contains(pageDefence.obj.MWUnit))
            {
                return listMonster.Count - 1;
            }
            return listMonster.Count;
        }
    }

    public int nMaxBatchMonster
    {
        get
        {
            // Reads the limit from the room table on every call rather than from the nBatchMonster
            // field.
            return BData.GetRoom(eRoom).nBatchMonster;
        }
    }

    public bool isPossibleBatch
    {
        get
        {
            return nMonsterCntInRoom < nMaxBatchMonster;
        }
    }

    /// <summary>
    /// Vertical span over which fighters are spread. With these defaults, slots run upward from -45
    /// toward 40. InitRoom switches to 80 down to -90 for eMWFight rooms.
    /// </summary>
    private float fightPosStartY = -45f;
    private float fightPosEndY = 40f;

    private bool bTrapAllStop = false;

    /// <summary>
    /// Value of pageDefence.obj.fBuffTimer up to which the room counts as broken. SetBroken only
    /// ever moves it later.
    /// </summary>
    private float fBrokenEndTime = 0f;
    private bool isBroken 
    {
        get
        {
            return pageDefence.obj.fBuffTimer < fBrokenEndTime;
        }
    }

    private bool isFightable
    {
        get
        {
            return this.eType == CALMENO.RoomType.eFight;
        }
    }

    /// <summary>
    /// Counter for eReturn traps. It advances once per targeted unit and goes back to zero when a
    /// return fires.
    /// </summary>
    private int nCharge = 0;

    private float fHeroPosX
    {
        get
        {
            // Hero column x offset in room-local space. In eMWFight, heroes stand at 0 while
            // monsters use -115; units not flagged isMW get +55 in the monster layout, which puts
            // them at -60.
            return eRoom == CALMENO.RoomKey.eMWFight ? 0f : 25f;
        }
    }

    private float fMonsterPosX
    {
        get
        {
            return eRoom == CALMENO.RoomKey.eMWFight ? -115f : -25f;
        }
    }

    /// <summary>
    /// Dirty flags raised by entry, death, retreat and creation. LateUpdate consumes them, so
    /// several changes in one frame lead to a single layout or state pass.
    /// </summary>
    private bool bRefreshFightPosHero = false;
    private bool bRefreshFightPosMonster = false;
    private bool bRefreshBattleState = false;
    /// <summary>
    /// Multiplier on the jail-break chance. It halves after each successful release and InitRoom
    /// sets it back to 1.
    /// </summary>
    private float fJailBreakRate = 1f;

    /// <summary>
    /// Runs after all Update calls each frame. Battle state is settled first because
    /// RefreshBattleState may clear listHero, and the hero layout then works on the emptied list.
    /// The monster layout touches only listMonster and the hero layout only listHero.
    /// </summary>
    public void LateUpdate()
    {
        if (bRefreshBattleState)
            RefreshBattleState();
        if (bRefreshFightPosMonster)
            RefreshFightPosForMonster();
        if (bRefreshFightPosHero)
            RefreshFightPosForHero();
    }

    /// <summary>
    /// Must run before the room is used. It binds scArea, which bData needs, zeroes the room buffs
    /// and trap counter, replaces both unit lists with empty ones, and finally activates the
    /// GameObject. bUsable only greys the room sprite; OnUnitRoomEnter checks usability separately
    /// through the player area data.
    /// </summary>
    public void InitRoom(Area _area, CALMENO.RoomKey _type, bool bUsable)
    {
        scArea = _area;
        scArea.RefreshBuilChk(_type == CALMENO.RoomKey.eDarkRoad);

        // The eMWFight room gets a larger selection box, shifted left, and its area sprite is
        // hidden; these layout values apply to that room only.
        if(_type == CALMENO.RoomKey.eMWFight)
        {
            scArea.srArea.enabled = false;

            scArea.goBuildChk.transform.localPosition = new Vector2(-60, 5);
            scArea.vBuildChkScale = new Vector2(2, 2);
            scArea.boxCollider.size = new Vector3(200, 180);
            scArea.boxCollider.center = new Vector3(-60, 0);
            scArea.srBuildChk.sprite = ResourceMgr.GetEtcSprite("roomSelectSquare2");
        }
        eRoom = _type;
        nTrapAtkUpgCnt = 0;
        for (int i = 0; i < arrRoomBuff.Length; i++)
            arrRoomBuff[i] = 0;

        // The dark road keeps its frame visible. Every other room picks one of Room0 to Room2 at
        // random (the int overload of Random.Range excludes 3), then hides that frame. It shows
        // room art found by the key name, falling back to eFightRoom when no sprite has that name.
        if (eRoom.Equals(CALMENO.RoomKey.eDarkRoad))
        {
            scArea.srAreaFrame.sprite = ResourceMgr.GetEtcSprite("MWRoom");
        }
        else
        {
            scArea.srAreaFrame.sprite = ResourceMgr.GetEtcSprite("Room" + UnityEngine.Random.Range(0, 3));
            scArea.srAreaFrame.enabled = false;
            Sprite spriteForRoomName = ResourceMgr.GetRoomSprite(eRoom.ToString());
            if (spriteForRoomName == null)
            {
                this.srRoomImage.sprite = ResourceMgr.GetRoomSprite("eFightRoom");
            }
            else
            {
                this.srRoomImage.sprite = ResourceMgr.GetRoomSprite(eRoom.ToString());
            }
        }

        if (!bUsable)
            this.srRoomImage.color = Color.gray;

        this.transform.localPosition = UnityEngine.Vector3.zero;

        // Capacities and room type come from the table row for eRoom. eType decides which branch
        // OnUnitRoomEnter takes.
        CALMENO.RoomData roomData = BData.GetRoom(this.eRoom);
        this.nBatchHero = roomData.nBatchHero;
        this.nBatchMonster = roomData.nBatchMonster;
        this.eType = roomData.eRoomType;
        if (roomData.eRoomKey == CALMENO.RoomKey.eMWFight)
        {
            this.fightPosStartY = 80f;
            this.fightPosEndY = -90f;
        }

        fJailBreakRate = 1f;
        this.listMonster = new List<Unit>();
        this.listHero = new List<Unit>();
        this.listRoomInoutPos = new List<Vector3>();
        // Each entry point steps back from its waypoint against the waypoint's direction. Example:
        // waypoint (100, 20), direction (1, 0) and fRoomInterval 30 give (70, 20, 0).
        // listWayPointDir needs at least as many entries as listWayPointPos.
        for (int i = 0; i < this.scArea.listWayPointPos.Count; i++)
        {
            float posX = this.scArea.listWayPointPos[i].x + -this.scArea.listWayPointDir[i].x * this.scArea.fRoomInterval;
            float posY = this.scArea.listWayPointPos[i].y + -this.scArea.listWayPointDir[i].y * this.scArea.fRoomInterval;
            this.listRoomInoutPos.Add(new Vector3(posX, posY, 0));
        }

        this.scArea.SetRoom();
        base.gameObject.SetActive(true);
    }

    // 몬스터 추가
    public Unit CreateMonster(CALMENO.PlayerMonsterData mon)
    {
        // A reference comparison: only the exact PlayerMonsterData object held in
        // GC.current.dataMW is spawned with the isMW flag.
        bool isMW = (mon == GC.current.dataMW);
        Unit unit = pageDefence.obj.GetMonsterPrefab();
        unit.gameObject.SetActive(true);
        // The name uses listMonster.Count before the Add, so the suffix equals the new unit's
        // index; the third monster ends in _Monster_2.
        unit.transform.name = this.scArea.uAreaUID + "_Monster_" + this.listMonster.Count;
        unit.transform.localScale = Vector2.one;
        this.listMonster.Add(unit);
        // Fight rooms defer placement to RefreshFightPosForMonster on the next LateUpdate, so all
        // monsters are re-spaced together. Other rooms put the monster at the room's position and
        // record that as its default position.
        if (this.eType == CALMENO.RoomType.eFight)
        {
            this.bRefreshFightPosMonster = true;
        }
        else
        {
            Vector3 pos = this.transform.position;
            unit.transform.position = pos;
            unit.vMyObjDefalutPos = pos;
        }
        // SetUnit runs after the unit is already in listMonster, with this room's Area passed in.
        unit.SetUnit(mon.sID, (int)mon.nLevel, mon.byGrade, this.scArea, mon.uID, isMW, false, mon.eSkinKey);
        return unit;
    }

    /// <summary>
    /// Main entry handler. Null or dead units are ignored. One eSlow stack is consumed before the
    /// usability check. A unit entering an unusable area just stops, and no room effect applies.
    /// Otherwise the handler branches on eType and then runs the shared tail: the dark-road hook,
    /// the sound, a possible jail break and EndActivate.
    /// </summary>
    public void OnUnitRoomEnter(Unit unit)
    {
        if (unit == null || unit.isDead)
            return;

        if(unit.CheckBuff(CALMENO.BuffKey.eSlow))
        {
            unit.ReduceBuff(CALMENO.BuffKey.eSlow, 1);
        }

        if (!GC.GetPlayerAreaData(scArea.uAreaUID).isUsable)
        {
            unit.eMoving = Unit.MovingState.eNone;
            return;
        }

        // Sets a flag on pageDefence.obj for every entry into the eWorldSeedling room, whatever
        // the unit's side.
        if (eRoom == CALMENO.RoomKey.eWorldSeedling && pageDefence.obj != null)
        {
            pageDefence.obj.bEnterWorldTreeSeed = true;
        }

        // arrTarget is reused. Monster visit skills overwrite it, and the fight branch clears it
        // before collecting the room-buff targets.
        CALMENO.RoomData data = BData.GetRoom(this.eRoom);
        CALMENO.SkillData skillData;
        List<Unit> arrTarget = new List<Unit>();
        switch (this.eType)
        {
            case CALMENO.RoomType.eFight:
                {
                    if (unit.isHero)
                    {
                        // Each hero entering the dark road gives MWUnit eRage while the
                        // eLastResort relic is held.
                        if (GC.CheckRelic(CALMENO.RelicKey.eLastResort) && eRoom.Equals(CALMENO.RoomKey.eDarkRoad))
                        {
                            pageDefence.obj.MWUnit.AddBuff(CALMENO.BuffKey.eRage, GC.GetRelicValue01ToInt(CALMENO.RelicKey.eLastResort));
                        }

                        // Hero join rules, checked in order. With no monsters, the hero just
                        // stops. If the room already holds nBatchHero heroes (eMWFight has no
                        // cap), the hero is put back on its current move point with fMoveTimer 1
                        // and is not added. A hero with eHide is treated the same way but spends
                        // one stack and returns, skipping the rest of this method, including
                        // EndActivate.
                        if (this.listMonster.Count < 1)
                            unit.eMoving = Unit.MovingState.eNone;
                        else if (listHero.Count >= this.nBatchHero && eRoom != CALMENO.RoomKey.eMWFight)
                        {
                            unit.fMoveTimer = 1f;
                            unit.transform.position = unit.listMovePoint[unit.nMovePointIdx];
                            unit.eMoving = Unit.MovingState.eNone;
                        }
                        else
                        {
                            if(unit.CheckBuff(CALMENO.BuffKey.eHide) && eRoom != CALMENO.RoomKey.eMWFight)
                            {
                                unit.fMoveTimer = 1f;
                                unit.transform.position = unit.listMovePoint[unit.nMovePointIdx];
                                unit.ReduceBuff(CALMENO.BuffKey.eHide, 1);
                                unit.eMoving = Unit.MovingState.eNone;
                                return;
                            }

                            this.listHero.Add(unit);

                            // Effects applied per monster when a hero joins. Monsters with
                            // fHealByLostHPRateOnHeroEnter heal that share of their missing HP;
                            // for example, max 100, current 40 and rate 0.5 heals 30. eVisit
                            // skills buff their targets, nStiffToVisitor stiffens the hero, and
                            // the hero's elite skills poison or stiffen each monster.
                            bool bSkillEliteAlchemist = unit.CheckSkill(CALMENO.SkillKey.eEliteAlchemist);
                            int nSkillEliteAsura = unit.GetSkillValue01ToInt(CALMENO.SkillKey.eEliteAsura);
                            // eUndead stacks are summed before eNecromancer converts them, so
                            // eEliteNecromancer gets the full total. Monsters with 3 and 2 stacks
                            // give the hero 5; with eNecromancer, those monsters also swap their
                            // eUndead for 3 and 2 eVulnerable.
                            long nBuffUndeadSum = 0;

                            for (int i = 0; i < listMonster.Count; i++)
                            {
                                if(this.listMonster[i].fHealByLostHPRateOnHeroEnter > 0)
                                {
                                    pageDefence.obj.OnUnitHeal(this.listMonster[i], (this.listMonster[i].fFixMaxHP - this.listMonster[i].fCurrentHP) *  this.listMonster[i].fHealByLostHPRateOnHeroEnter, this.listMonster[i], CALMENO.SkillKey.eFallenSaint);
                                }

                                for (int j = 0; j < listMonster[i].listSkill.Count; j++)
                                {
                                    if (BData.GetSkill(listMonster[i].listSkill[j]).eType == CALMENO.SkillType.eVisit)
                                    {
                                        arrTarget = pageDefence.obj.GetTarget(listMonster[i].nowArea.uAreaUID, listMonster[i].isHero, BData.GetSkill(listMonster[i].listSkill[j]).eTarget, 1, listMonster[i]);
                                        for (int k = 0; k < arrTarget.Count; k++)
                                        {
                                            arrTarget[k].AddBuff(listMonster[i].listSkill[j], listMonster[i]);
                                        }
                                    }
                                }

                                if (this.listMonster[i].nStiffToVisitor > 0)
                                {
                                    unit.AddBuff(CALMENO.BuffKey.eStiff, this.listMonster[i].nStiffToVisitor);
                                }

                                if (bSkillEliteAlchemist)
                                {
                                    listMonster[i].AddBuff(CALMENO.BuffKey.ePoison, listMonster[i].fCurrentHP * unit.GetSkillValue01(CALMENO.SkillKey.eEliteAlchemist));
                                }

                                if (nSkillEliteAsura > 0)
                                {
                                    listMonster[i].AddBuff(CALMENO.BuffKey.eStiff, nSkillEliteAsura);
                                }

                                if (listMonster[i].CheckBuff(CALMENO.BuffKey.eUndead))
                                {
                                    nBuffUndeadSum += listMonster[i].GetBuffStack(CALMENO.BuffKey.eUndead);

                                    if(unit.CheckSkill(CALMENO.SkillKey.eNecromancer))
                                    {
                                        listMonster[i].AddBuff(CALMENO.BuffKey.eVulnerable, listMonster[i].GetBuffStack(CALMENO.BuffKey.eUndead));
                                        listMonster[i].RemoveBuffByType(CALMENO.BuffKey.eUndead);
                                    }
                                }
                            }

                            if (unit.CheckSkill(CALMENO.SkillKey.eEliteNecromancer))
                            {
                                unit.AddBuff(CALMENO.BuffKey.eUndead, nBuffUndeadSum);
                            }

                            // Layout waits for LateUpdate. The hero, and any monster not already
                            // in battle, switch to eBattle now.
                            this.bRefreshFightPosHero = true;
                            if (unit != null)
                            {
                                unit.SetState(Unit.State.eBattle);
                                for (int i = 0; i < listMonster.Count; i++)
                                {
                                    if (!listMonster[i].eState.Equals(Unit.State.eBattle))
                                    {
                                        listMonster[i].SetState(Unit.State.eBattle);
                                    }
                                }
                            }

                            // Frostbite from this relic lands only on heroes that actually joined
                            // the fight.
                            if (GC.CheckRelic(CALMENO.RelicKey.eFrostbiteEnterRoom))
                            {
                                unit.AddBuff(CALMENO.BuffKey.eFrostbite, GC.GetRelicValue01ToInt(CALMENO.RelicKey.eFrostbiteEnterRoom));
                            }
                        }

                        // The hero's own eVisit skills fire on every fight-room entry that was not
                        // stopped by eHide, including when the room was full or empty.
                        for (int i = 0; i < unit.listSkill.Count; i++)
                        {
                            skillData = BData.GetSkill(unit.listSkill[i]);
                            if (skillData.eType != CALMENO.SkillType.eVisit)
                                continue;
                            if (pageDefence.obj.IsAreaTarget(skillData.eTarget) && unit.nowArea == null)
                                continue;
                            List<Unit> listSkillTarget = pageDefence.obj.GetTarget(unit.nowArea.uAreaUID, unit.isHero, skillData.eTarget, 1, unit);
                            for (int ii = 0; ii < listSkillTarget.Count; ii++)
                            {
                                listSkillTarget[ii].AddBuff(unit.listSkill[i], unit);
                            }
                        }
                    }

                    // Room-buff targets. eVisitor means only the entering unit; otherwise
                    // GetTarget picks them around this area. Each target gets AddBuff(this) and,
                    // when effects are on, the room particle.
                    arrTarget.Clear();
                    if (data.eBuffTarget == CALMENO.TargetFindType.eVisitor)
                    {
                        arrTarget.Add(unit);
                    }
                    else
                    {
                        arrTarget.AddRange(pageDefence.obj.GetTarget(this.scArea.uAreaUID, unit.isHero, data.eBuffTarget, 1, unit));
                    }
                    for (int i = 0; i < arrTarget.Count; i++)
                    {
                        arrTarget[i].AddBuff(this);
                        if (!string.IsNullOrEmpty(data.strEffect) && GC.option.bShowEffect)
                        {
                            ParticleMgr.Play(data.strEffect, arrTarget[i].transform.position);
                        }
                    }

                    // Spike relic: requests a share of the unit's current HP as damage, at least
                    // 1, before CalcTakeDamage. With value 0.1, 50 HP requests 5 and 5 HP requests
                    // max(1, 0.5) = 1. Monsters entering a fight room are hit as well.
                    if(GC.CheckRelic(CALMENO.RelicKey.eSpike))
                    {
                        unit.SetDamage(unit.CalcTakeDamage(Mathf.Max(1, unit.fCurrentHP * GC.GetRelicValue01(CALMENO.RelicKey.eSpike))), false);
                    }

                    // Mirror and prism rooms give every living monster ceil(fValue1) eMirror
                    // stacks on each entry, so fValue1 of 1.2 gives 2.
                    if (data.eRoomKey.Equals(CALMENO.RoomKey.eMirror) || data.eRoomKey.Equals(CALMENO.RoomKey.ePrism))
                    {
                        for (int i = 0; i < this.listMonster.Count; i++)
                        {
                            if (this.listMonster[i].isDead)
                                continue;
                            this.listMonster[i].AddBuff(CALMENO.BuffKey.eMirror, Mathf.CeilToInt(this.fValue1));
                        }
                    }

                    // eBiologist and eBerseker pull all eRegen or eRage stacks from the living
                    // opposite side in this room into the entering unit.
                    if (!unit.isDead)
                    {
                        if (unit.CheckSkill(CALMENO.SkillKey.eBiologist))
                        {
                            StealBuffFromEnemy(unit, CALMENO.BuffKey.eRegen);
                        }

                        if (unit.CheckSkill(CALMENO.SkillKey.eBerseker))
                        {
                            StealBuffFromEnemy(unit, CALMENO.BuffKey.eRage);
                        }
                    }
                }
                break;
            // Function and shrine rooms share this branch. The room key picks a one-off service,
            // then the room buff is applied as in fight rooms, with an extra eMawang option. The
            // unit stops moving if it is still alive.
            case CALMENO.RoomType.eFunction:
            case CALMENO.RoomType.eShrine:
                {
                    switch (this.eRoom)
                    {
                        // Research works on a global counter. Each entry adds 1; on reaching 200
                        // it subtracts 200 and takes the first saved monster whose byGrade is 3 or
                        // less, raising its nGrade by one.
                        case CALMENO.RoomKey.eResearch:
                            {
                                GC.AddInt(CALMENO.ValueKey.eResearch, 1);
                                if (GC.GetInt(CALMENO.ValueKey.eResearch) >= 200)
                                {
                                    GC.AddInt(CALMENO.ValueKey.eResearch, -200);
                                    this.listResearchMonster.Clear();
                                    for (int i = 0; i < pageDefence.obj.listSaveMonster.Count; i++)
                                    {
                                        if (pageDefence.obj.listSaveMonster[i].byGrade > 3)
                                            continue;
                                        this.listResearchMonster.Add(pageDefence.obj.listSaveMonster[i]);
                                        break;
                                    }
                                    if (this.listResearchMonster.Count > 0)
                                    {
                                        CALMENO.PlayerMonsterData mon = this.listResearchMonster[UnityEngine.Random.Range(0, this.listResearchMonster.Count)];
                                        // The copy is taken before nGrade++, so ShowChangeMonster
                                        // gets the old state next to the changed one.
                                        CALMENO.PlayerMonsterData monCopy = mon.copy;
                                        mon.nGrade++;
                                        pageDefence.obj.ShowChangeMonster(monCopy, mon);
                                    }
                                }
                            }
                            break;
                        case CALMENO.RoomKey.ePower:
                            {
                                // Example: fFixAtk 37 with fValue1 0.1 adds ceil(3.7) = 4 eAttack.
                                // eBless does the same for attack and defence after a full heal.
                                unit.AddBuff(CALMENO.BuffKey.eAttack, Mathf.CeilToInt(unit.fFixAtk * fValue1));
                            }
                            break;
                        case CALMENO.RoomKey.eHeal:
                            {
                                unit.fCurrentHP = unit.fFixMaxHP;
                            }
                            break;
                        case CALMENO.RoomKey.ePurify:
                            {
                                unit.fCurrentHP = unit.fFixMaxHP;
                                unit.RemoveDebuffAll();
                            }
                            break;
                        case CALMENO.RoomKey.eBless:
                            {
                                unit.fCurrentHP = unit.fFixMaxHP;
                                unit.AddBuff(CALMENO.BuffKey.eAttack, Mathf.CeilToInt(unit.fFixAtk * fValue1));
                                unit.AddBuff(CALMENO.BuffKey.eDefence, Mathf.CeilToInt(unit.fFixDef * fValue1));
                            }
                            break;
                    }

                    // eMawang targets MWUnit no matter who entered.
                    if (data.eBuffTarget == CALMENO.TargetFindType.eVisitor)
                    {
                        arrTarget.Add(unit);
                    }
                    else if(data.eBuffTarget == CALMENO.TargetFindType.eMawang)
                    {
                        arrTarget.Add(pageDefence.obj.MWUnit);
                    }
                    else
                    {
                        arrTarget.AddRange(pageDefence.obj.GetTarget(scArea.uAreaUID, unit.isHero, data.eBuffTarget, 1, unit));
                    }
                    for (int i = 0; i < arrTarget.Count; i++)
                    {
                        arrTarget[i].AddBuff(this);
                        if (string.IsNullOrEmpty(data.strEffect))
                            continue;
                        if (!GC.option.bShowEffect)
                            continue;
                        ParticleMgr.Play(data.strEffect, arrTarget[i].transform.position);
                    }

                    if (!unit.isDead)
                        unit.eMoving = Unit.MovingState.eNone;
                }
                break;
            // Trap entry. Evasion is decided first, and an evaded trap only stops the unit.
            // Otherwise, extra global effects hit the entering unit, the room key picks the
            // targets, each target takes damage and the room buffs, and nTrapAtkUpgCnt advances.
            case CALMENO.RoomType.eTrap:
                {
                    bool bBeforeDead = false;
                    bool bTrapEvade = false;

                    // eFear from this relic lands once per unit, guarded by unit.bTrapIn.
                    if(GC.CheckRelic(CALMENO.RelicKey.ePopBox) && !unit.bTrapIn)
                    {
                        unit.AddBuff(CALMENO.BuffKey.eFear, GC.GetRelicValue01ToInt(CALMENO.RelicKey.ePopBox));
                        unit.bTrapIn = true;
                    }

                    // Several checks can mark the trap as evaded. The first two only show text and
                    // set the flag. The eTrapevade check runs only if nothing has evaded yet, so a
                    // stack is spent only when no earlier check succeeded.
                    if (GC.GetRandom(0f, 1f) <= GC.GetDifficultValue(4))
                    {
                        pageDefence.obj.ShowUnitStateText(strEvadeTrap, unit.transform.position);
                        bTrapEvade = true;
                    }

                    if(GC.fHeroTrapIgnore > 0 && GC.GetRandom(0f, 1f) < GC.fHeroTrapIgnore)
                    {
                        pageDefence.obj.ShowUnitStateText(strEvadeTrap, unit.transform.position);
                        bTrapEvade = true;
                    }

                    if (!bTrapEvade && unit.CheckBuff(CALMENO.BuffKey.eTrapevade))
                    {
                        if (!GC.CheckRelic(CALMENO.RelicKey.eGuideMap) || 
                            !(UnityEngine.Random.Range(0, 1f) < GC.GetRelicValue01(CALMENO.RelicKey.eGuideMap)))
                        {
                            pageDefence.obj.ShowUnitStateText(strEvadeTrap, unit.transform.position);
                            unit.ReduceBuff(CALMENO.BuffKey.eTrapevade, 1);
                            bTrapEvade = true;
                        }
                    }

                    // Once this room's non-evaded activations exceed the goddess value, further
                    // entries count as evaded. With value 5, entries one to six act (the sixth
                    // sees 5 > 5 false), and from the seventh on the count is 6 > 5.
                    if(!bTrapEvade && GC.CheckGoddess(CALMENO.GoddessType.eGoddessLimitTrap) &&
                        nTrapAtkUpgCnt > GC.GetGoddessValue01ToInt(CALMENO.GoddessType.eGoddessLimitTrap))
                    {
                        bTrapEvade = true;
                    }

                    if (bTrapEvade)
                            unit.eMoving = Unit.MovingState.eNone;
                    else
                    {
                        // These global extras hit only the entering unit, or MWUnit for eSeed,
                        // before any target is chosen.
                        if(GC.fMWSeedChanceOnTrapEnter > 0 && UnityEngine.Random.Range(0,1f) < GC.fMWSeedChanceOnTrapEnter)
                        {
                            pageDefence.obj.MWUnit.AddBuff(CALMENO.BuffKey.eSeed, 1);
                        }

                        if(GC.nCorruptOnTrap > 0)
                        {
                            unit.AddBuff(CALMENO.BuffKey.eCorrupt, GC.nCorruptOnTrap);
                        }
                        
                        if(GC.nCurseWeakVulnerableOnTrap > 0)
                        {
                            unit.AddBuff(CALMENO.BuffKey.eCurse, GC.nCurseWeakVulnerableOnTrap);
                            unit.AddBuff(CALMENO.BuffKey.eWeak, GC.nCurseWeakVulnerableOnTrap);
                            unit.AddBuff(CALMENO.BuffKey.eVulnerable, GC.nCurseWeakVulnerableOnTrap);
                        }

                        // Target choice by room key; keys not listed hit only the entering unit.
                        // eMultishot takes up to round(fValue1) units in the order GetUnitInArea
                        // returns them, so fValue1 of 3 with two units present hits both.
                        switch (eRoom)
                        {
                            case CALMENO.RoomKey.eThunder: arrTarget.AddRange(pageDefence.obj.GetRandomUnit(true, 1)); break;
                            case CALMENO.RoomKey.eChainLightning: arrTarget.AddRange(pageDefence.obj.GetRandomUnit(true, Mathf.RoundToInt(fValue1))); break;
                            case CALMENO.RoomKey.ePhosgene:
                            case CALMENO.RoomKey.eStaticField:
                            case CALMENO.RoomKey.eElectricLeakage:
                            case CALMENO.RoomKey.eFrostStorm:
                            case CALMENO.RoomKey.eFireStorm:
                            case CALMENO.RoomKey.eHugeMeteor:
                            case CALMENO.RoomKey.eExplode:
                            case CALMENO.RoomKey.ePlague:
                            {
                                arrTarget.AddRange(pageDefence.obj.GetAdjacentUnit(scArea.uAreaUID, true));
                                break;
                            }
                            case CALMENO.RoomKey.eMeteor:
                            case CALMENO.RoomKey.eSkewer:
                            case CALMENO.RoomKey.eArrowrain:
                            case CALMENO.RoomKey.eRainOfChaos:
                            case CALMENO.RoomKey.eIceHole:
                            case CALMENO.RoomKey.eFireStrike:
                            case CALMENO.RoomKey.eInfect:
                            {
                                arrTarget.AddRange(pageDefence.obj.GetUnitInArea(scArea.uAreaUID, isHero: true));
                                break;
                            }
                            case CALMENO.RoomKey.eMultishot:
                                {
                                    List<Unit> arr = pageDefence.obj.GetUnitInArea(scArea.uAreaUID, isHero: true);
                                    for (int ii = 0; ii < Mathf.RoundToInt(fValue1); ii++)
                                    {
                                        if (arr.Count < 1)
                                            break;
                                        if (arr.Count - 1 < ii)
                                            break;
                                        arrTarget.Add(arr[ii]);
                                    }
                                }
                                break;
                            case CALMENO.RoomKey.eExploit: arrTarget.Add(pageDefence.obj.MWUnit); break;
                            case CALMENO.RoomKey.eWorldTree: arrTarget.AddRange(pageDefence.obj.listAllMonster); break;
                            case CALMENO.RoomKey.eInfiniteWatch: arrTarget.AddRange(pageDefence.obj.GetAdjacentUnit(this.scArea.uAreaUID, false)); break;
                            default: arrTarget.Add(unit); break;
                        }
                        for (int i = 0; i < arrTarget.Count; i++)
                        {
                            if (arrTarget[i] == null)
                                continue;

                            // bBeforeDead records each target's state beforehand, so the kill
                            // hooks fire only for units this activation killed.
                            bBeforeDead = arrTarget[i].isDead;

                            // Damage pipeline: the table fDamage (for eElectricLeakage, the
                            // entering unit's eShock stacks times fValue1) goes through
                            // CalcGiveDamage. Unless GC.bTrapMaxDmg, a random roll from 1 up to
                            // that value follows. Then come the target's CalcTakeDamage, eDaze
                            // scaling that spends one stack, a chance to double, and finally
                            // SetDamage.
                            float fTrapDmg = data.fDamage > 0 ? fDamage : 0;
                            if(eRoom.Equals(CALMENO.RoomKey.eElectricLeakage))
                            {
                                fTrapDmg = unit.GetBuffStack(CALMENO.BuffKey.eShock) * fValue1;
                            }
                            if(fTrapDmg > 0)
                            {
                                float dmg = CalcGiveDamage(arrTarget[i], fTrapDmg, unit == arrTarget[i]);
                                if(!GC.bTrapMaxDmg)
                                {
                                    // The float overload of Random.Range includes both ends, so a
                                    // computed 12.5 becomes any value from 1 to 12.5.
                                    dmg = UnityEngine.Random.Range(1, dmg);
                                }
                                dmg = arrTarget[i].CalcTakeDamage(dmg);
                                
                                if(arrTarget[i].CheckBuff(CALMENO.BuffKey.eDaze))
                                {
                                    dmg *= GC.fDazeEffect;
                                    arrTarget[i].ReduceBuff(CALMENO.BuffKey.eDaze, 1);

                                    if (GC.CheckMWRebirth(CALMENO.MWRebirthKey.eMaryelleDazeAddWeak))
                                    {
                                        arrTarget[i].AddBuff(CALMENO.BuffKey.eWeak, GC.GetMWRebirthValueToInt(CALMENO.MWRebirthKey.eMaryelleDazeAddWeak));
                                    }
                                }

                                if (GC.fTrapDoubleDmgChance > 0 && UnityEngine.Random.Range(0f, 1f) < GC.fTrapDoubleDmgChance)
                                {
                                    dmg *= 2;
                                }

                                dmg = arrTarget[i].SetDamage(dmg);
                                // Burn and poison bonuses use the value SetDamage returns.
                                // Example: 20 applied with rebirth value 0.25 adds 5 eBurn, and
                                // GC.fTrapDmgToPoison of 0.3 adds 6 ePoison.
                                if(dmg > 0 && GC.CheckMWRebirth(CALMENO.MWRebirthKey.eTaniaBurnByTrapDmg))
                                {
                                    arrTarget[i].AddBuff(CALMENO.BuffKey.eBurn, Mathf.CeilToInt(dmg * GC.GetMWRebirthValue(CALMENO.MWRebirthKey.eTaniaBurnByTrapDmg)));
                                }

                                if(dmg > 0 && GC.fTrapDmgToPoison > 0f)
                                {
                                    arrTarget[i].AddBuff(CALMENO.BuffKey.ePoison, Mathf.CeilToInt(dmg * GC.fTrapDmgToPoison));
                                }

                                if (GC.option.bShowEffect)
                                {
                                    ParticleMgr.Play("HitLine", arrTarget[i].transform.position);
                                }
                                if (arrTarget[i].CheckBuff(CALMENO.BuffKey.eVulnerable))
                                {
                                    arrTarget[i].ReduceBuff(CALMENO.BuffKey.eVulnerable, 1);
                                }
                            }

                            if (!bBeforeDead && arrTarget[i].isDead)
                            {
                                pageDefence.obj.OnTrapKillUnit(this, arrTarget[i]);

                                if(GC.CheckRelic(CALMENO.RelicKey.eTrapCoin))
                                {
                                    // Each trap kill adds the eTrapCoin relic value, cast to long,
                                    // to pageDefence.obj.nBattleGold, so fractions are dropped.
                                    pageDefence.obj.nBattleGold += (long)GC.GetRelicValue01(CALMENO.RelicKey.eTrapCoin);
                                }
                            }
                            // Every target gets the room buffs even when fTrapDmg is 0, so traps
                            // that only buff still act through this loop.
                            arrTarget[i].AddBuff(this);
                            if (!string.IsNullOrEmpty(data.strEffect) && GC.option.bShowEffect)
                            {
                                ParticleMgr.Play(data.strEffect, arrTarget[i].transform.position);
                            }

                            switch (eRoom)
                            {
                                case CALMENO.RoomKey.eReturn:
                                    {
                                        // Example with fValue1 3: the first three targets raise
                                        // nCharge to 3, and the fourth is sent to a random start
                                        // position in state eStart. bReturned keeps a unit from
                                        // being sent back again by this room or by eOldPicture.
                                        if (this.nCharge >= Mathf.Round(this.fValue1) && !arrTarget[i].bReturned)
                                        {
                                            List<Transform> list = new List<Transform>(pageDefence.obj.dictStartPos.Keys);
                                            Transform t = list[GC.GetRandom(0, list.Count)];
                                            arrTarget[i].transform.position = t.position;
                                            arrTarget[i].SetState(Unit.State.eStart, t);
                                            arrTarget[i].bReturned = true;
                                            this.nCharge = 0;
                                        }
                                        else
                                        {
                                            this.nCharge++;
                                        }
                                    }
                                    break;
                                case CALMENO.RoomKey.eExtract:
                                    {
                                        // Same global-counter pattern as eResearch. Every 100
                                        // counted targets upgrade the first saved monster whose
                                        // isUpgradable is true.
                                        GC.AddInt(CALMENO.ValueKey.eExtract, 1);
                                        if (GC.GetInt(CALMENO.ValueKey.eExtract) >= 100)
                                        {
                                            GC.AddInt(CALMENO.ValueKey.eExtract, -100);

                                            for (int j = 0; j < pageDefence.obj.listSaveMonster.Count; j++)
                                            {
                                                if (!pageDefence.obj.listSaveMonster[j].isUpgradable)
                                                    continue;
                                                GC.UpgradePlayerMonster(pageDefence.obj.listSaveMonster[j]);
                                                pageDefence.obj.ShowUpgradeMonster(pageDefence.obj.listSaveMonster[j]);
                                                break;
                                            }
                                        }
                                    }
                                    break;
                            }
                        }

                        // The eOldPicture chance applies to the entering unit only, after all
                        // targets are processed, and skips units already returned.
                        if(GC.CheckRelic(CALMENO.RelicKey.eOldPicture) && !unit.bReturned)
                        {
                            if(GC.GetRandom(0, 1f) < GC.GetRelicValue01(CALMENO.RelicKey.eOldPicture))
                            {
                                List<Transform> list = new List<Transform>(pageDefence.obj.dictStartPos.Keys);
                                Transform t = list[GC.GetRandom(0, list.Count)];
                                unit.transform.position = t.position;
                                unit.SetState(Unit.State.eStart, t);
                                unit.bReturned = true;
                            }
                        }

                        if(this.eRoom == CALMENO.RoomKey.eElectricLeakage)
                        {
                            // The entering unit's eShock stacks are cleared only after they have
                            // set the eElectricLeakage damage.
                            unit.RemoveBuffByType(CALMENO.BuffKey.eShock);
                        }

                        if (!unit.isDead)
                            unit.eMoving = Unit.MovingState.eNone;
                        
                        // Only non-evaded activations reach this point, which feeds the goddess
                        // limit and the eUnknowRelic14 bonus.
                        nTrapAtkUpgCnt++;
                    }

                }
                break;
        }

        // Shared tail for every room type; it is reached unless an earlier return left the method.
        if(data.eRoomKey.Equals(CALMENO.RoomKey.eDarkRoad))
        {
            pageDefence.obj.OnMWRoomEnter(unit);
        }

        if (!string.IsNullOrEmpty(data.strSound)) { UIMgr.PlaySoundOneShot(data.strSound); }

        // Example: fJailBreakChance 0.2 gives a 20% roll, then 10% after one release and 5% after
        // two. Only prisoners passing GC.isRemovablePrisoner can be picked.
        if (data.bPrison && GC.current.dictPrisoner.Count > 0 &&
            UnityEngine.Random.Range(0f, 1f) < GC.fJailBreakChance * this.fJailBreakRate)
        {
            List<CALMENO.PlayerPrisonerData> list = new List<CALMENO.PlayerPrisonerData>(GC.current.dictPrisoner.Values);
            List<long> canRelease = new List<long>();
            for(int i = 0; i < list.Count; i++)
            {
                if (!GC.isRemovablePrisoner(list[i].uID))
                    continue;
                canRelease.Add(list[i].uID);
            }
            if(canRelease.Count > 0)
            {
                GC.RemovePlayerPrisoner(canRelease[UnityEngine.Random.Range(0, canRelease.Count)], true);
                fJailBreakRate *= 0.5f;
            }
        }

        EndActivate();
    }

    /// <summary>
    /// Spends one stack of each listed room buff at the end of every full entry. ReduceBuff ignores
    /// keys already at zero, so a listed buff with N stacks lasts N full entries. Keys not listed,
    /// such as eHate or eImmune, are not reduced here.
    /// </summary>
    public void EndActivate()
    {
        ReduceBuff(CALMENO.BuffKey.eHaste);
        ReduceBuff(CALMENO.BuffKey.eSlow);
        ReduceBuff(CALMENO.BuffKey.eConfuse);
        ReduceBuff(CALMENO.BuffKey.eStun);
        ReduceBuff(CALMENO.BuffKey.eFocus);
        ReduceBuff(CALMENO.BuffKey.eWeak);
        ReduceBuff(CALMENO.BuffKey.eFeeble);
        ReduceBuff(CALMENO.BuffKey.eFear);
        ReduceBuff(CALMENO.BuffKey.eEntangle);
        ReduceBuff(CALMENO.BuffKey.eCharm);
        ReduceBuff(CALMENO.BuffKey.eTaunt);
        ReduceBuff(CALMENO.BuffKey.eBlind);
    }

    /// <summary>
    /// Outgoing trap damage before the target's own reduction. Multipliers come first, then the
    /// per-key changes, so the eIgnite and eCombust burn additions are not scaled. Example: 10 base
    /// on a hero with GC.fTrapBonusDmgRateToHero 1.5 and 20 eHate gives 10 × 1.5 × 1.2 = 18, plus 4
    /// burn stacks in eIgnite = 22.
    /// </summary>
    public float CalcGiveDamage(Unit unit, float fStartDmg, bool isActivator = false)
    {
        float fDmg = fStartDmg;
        if (unit.isHero)
            fDmg *= GC.fTrapBonusDmgRateToHero;

        if(GC.CheckRelic(CALMENO.RelicKey.eUnknowRelic14))
        {
            // The bonus grows with nTrapAtkUpgCnt and is capped by the second relic value. With
            // value01 0.1 and value02 0.5, it is ×1.3 at count 3 and ×1.5 from count 5 on.
            fDmg *= 1 + Mathf.Min(GC.GetRelicValue02(CALMENO.RelicKey.eUnknowRelic14), this.nTrapAtkUpgCnt * GC.GetRelicValue01(CALMENO.RelicKey.eUnknowRelic14));
        }

        if (this.CheckBuff(CALMENO.BuffKey.eFocus))
            fDmg *= GC.fMonsterFocusBonusDmg;
        // Checks the room's own buffs, not the target's; eWeak cuts damage to 65%.
        if (this.CheckBuff(CALMENO.BuffKey.eWeak))
            fDmg *= 0.65f;
        if (this.CheckBuff(CALMENO.BuffKey.eHate))
            fDmg *= 1f + this.GetBuffStack(CALMENO.BuffKey.eHate) * 0.01f;

        switch (this.eRoom)
        {
            case CALMENO.RoomKey.eIgnite:
                fDmg += unit.GetBuffStack(CALMENO.BuffKey.eBurn);
                break;
            case CALMENO.RoomKey.eCombust:
                fDmg += unit.GetBuffStack(CALMENO.BuffKey.eBurn) * 2;
                break;
            case CALMENO.RoomKey.eGillotin:
                // Scales with missing HP: fHpRate 1 keeps the damage, 0.5 gives ×2.5 and 0 gives
                // ×4.
                fDmg *= 4f - unit.fHpRate * 3f;
                break;
            case CALMENO.RoomKey.eMeteor: case CALMENO.RoomKey.eHugeMeteor:
                {
                    if (unit.CheckBuff(CALMENO.BuffKey.eSlow))
                        fDmg *= 2;
                }

                break;
            case CALMENO.RoomKey.eRock:
                if (unit.CheckBuff(CALMENO.BuffKey.eSlow))
                    fDmg *= 3;
                break;
            // These cases stiffen the target as a side effect of the calculation itself. On
            // eSkewer and eIceHole, the unit that triggered the trap is stiffened longer than the
            // others.
            case CALMENO.RoomKey.eHole:
                unit.SetStiffTime(0.5f);
                break;
            case CALMENO.RoomKey.eSkewer:
                if (isActivator) { unit.SetStiffTime(0.25f); } else { unit.SetStiffTime(0.15f); } break;
            case CALMENO.RoomKey.eIceHole:
                if (isActivator) { unit.SetStiffTime(0.2f); } else { unit.SetStiffTime(0.1f); } break;
            case CALMENO.RoomKey.eBlitz:
                // Only a confused or charmed target takes the fValue1 multiplier.
                if (unit.CheckBuff(CALMENO.BuffKey.eConfuse) || unit.CheckBuff(CALMENO.BuffKey.eCharm)) { fDmg *= fValue1; break; } break;
        }

        return fDmg;
    }

    /// <summary>
    /// Spreads heroes evenly over the fight span at x = fHeroPosX. With the default span of -45 to
    /// 40 and three heroes, the step is -21.25 and posY is -23.75, -2.5 and 18.75. One hero in
    /// eMWFight (80 to -90) sits at -5. Sorting order falls as y rises, and the -1 keeps a hero
    /// just behind a monster at the same height.
    /// </summary>
    public void RefreshFightPosForHero()
    {
        this.bRefreshFightPosHero = false;

        float posY = 0f;
        float fightPosIntervalY = (this.fightPosStartY - this.fightPosEndY) / (this.listHero.Count + 1);
        for (int i = 0; i < this.listHero.Count; i++)
        {
            if (this.listHero[i] == null)
            {
                this.listHero.RemoveAt(i);
                continue;
            }

            posY = this.fightPosStartY - fightPosIntervalY * (i + 1);
            Unit unit = this.listHero[i];
            Vector3 pos = GC.MapLocalPosToWorldPos(this.transform.position, new Vector3(fHeroPosX, posY, 1));
            this.listHero[i].transform.position = pos;
            unit.vMyObjDefalutPos = pos;
            this.listHero[i].srChildSprite.sortingOrder = (int)(this.listHero[i].nDefalutSortOrder - this.listHero[i].vMyObjDefalutPos.y * 10f) - 1;          
        }
    }

    /// <summary>
    /// Monsters use the same spacing, but units flagged isMW sit at y 0 on fMonsterPosX and take no
    /// slot, while the step still divides by the full count plus one. Example in eMWFight with the
    /// flagged unit and two others: the step is 170/4 = 42.5, so the others stand at x -60, y 37.5
    /// and -5.
    /// </summary>
    public void RefreshFightPosForMonster()
    {
        this.bRefreshFightPosMonster = false;

        float posY = 0f;
        float posX = 0f;
        float fightPosIntervalY = (this.fightPosStartY - this.fightPosEndY) / (this.listMonster.Count + 1);
        int nPosIndex = 0;

        for (int i = 0; i < this.listMonster.Count; i++)
        {
            posY = 0;
            posX = 0;

            if (listMonster[i].isMW)
            {
                posY = 0;
                posX = fMonsterPosX;
            }
            else
            {
                posY = this.fightPosStartY - fightPosIntervalY * (nPosIndex + 1);
                posX = fMonsterPosX + (eRoom == CALMENO.RoomKey.eMWFight ? 55 : 0);
                nPosIndex++;
            }

            Unit unit = this.listMonster[i];
            Vector3 pos = GC.MapLocalPosToWorldPos(this.transform.position, new Vector3(posX, posY, 1));
            this.listMonster[i].transform.position = pos;
            unit.vMyObjDefalutPos = pos;
            this.listMonster[i].srChildSprite.sortingOrder = (int)(this.listMonster[i].nDefalutSortOrder - this.listMonster[i].vMyObjDefalutPos.y * 10f) + 1;
        }
    }

    /// <summary>
    /// Only deactivates the monster objects; listMonster keeps its entries.
    /// </summary>
    public void DeleteAllMosnter()
    {
        for (int i = 0; i < this.listMonster.Count; i++)
        {
            listMonster[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Removes the unit and flags the layout, then returns unless the UI is in battle mode, so room
    /// death effects and the battle-state flag apply only in battle. Every remaining unit in the
    /// room gets OnUnitDead, eCorpsebomb is triggered for the dead unit, and the room key may add
    /// an effect.
    /// </summary>
    public void OnUnitDeadInRoom(Unit unit)
    {
        if (unit.isHero)
        {
            this.listHero.Remove(unit);
            this.bRefreshFightPosHero = true;
        }
        else
        {
            this.listMonster.Remove(unit);
            this.bRefreshFightPosMonster = true;
        }

        if (GC.eDungeonUIType != CALMENO.UIActionType.eBattle)
            return;

        if (unit.isHero && eRoom.Equals(CALMENO.RoomKey.eSacrifice))
        {
            // Heals MWUnit by fValue1 of its fixed max HP, for example 0.05 × 2000 = 100.
            pageDefence.obj.OnUnitHeal(pageDefence.obj.MWUnit, pageDefence.obj.MWUnit.fFixMaxHP * fValue1);
        }

        for (int i = 0; i < this.listHero.Count; i++)
        {
            this.listHero[i].OnUnitDead();
        }
        for (int i = 0; i < this.listMonster.Count; i++)
        {
            this.listMonster[i].OnUnitDead();
        }

        pageDefence.obj.OnBuffActive(unit, CALMENO.BuffKey.eCorpsebomb);

        List<Unit> arrTargetUnit;
        switch (eRoom)
        {
            // Each death in a scream room gives every living hero round(fValue1) eFear.
            case CALMENO.RoomKey.eScream:
                {
                    arrTargetUnit = new List<Unit>();
                    arrTargetUnit.AddRange(pageDefence.obj.listAllHero);
                    for (int ii = 0; ii < arrTargetUnit.Count; ii++)
                    {
                        if (arrTargetUnit[ii] == null)
                            continue;
                        if (arrTargetUnit[ii].isDead)
                            continue;
                        arrTargetUnit[ii].AddBuff(CALMENO.BuffKey.eFear, Mathf.RoundToInt(fValue1));
                        if (GC.option.bShowEffect)
                        {
                            ParticleMgr.Play("DeathHowl", arrTargetUnit[ii].transform.position);
                        }
                    }
                }
                break;
            case CALMENO.RoomKey.ePrism:
                {
                    pageDefence.obj.MWUnit.AddBuff(CALMENO.BuffKey.eMirror, 1);
                }
                break;
            case CALMENO.RoomKey.eDynamite:
                // Only a hero that dies while burning explodes. Damage is fValue1 per eBurn stack,
                // for example 2 × 6 = 12, before each adjacent target's CalcTakeDamage.
                if (unit.isHero && unit.CheckBuff(CALMENO.BuffKey.eBurn))
                {
                    float dmg = fValue1 * unit.GetBuffStack(CALMENO.BuffKey.eBurn);
                    arrTargetUnit = new List<Unit>();
                    arrTargetUnit.AddRange(pageDefence.obj.GetAdjacentUnit(this.scArea.uAreaUID, true));
                    for (int ii = 0; ii < arrTargetUnit.Count; ii++)
                    {
                        if (arrTargetUnit[ii] == null)
                            continue;
                        if (arrTargetUnit[ii].isDead)
                            continue;
                        arrTargetUnit[ii].SetDamage(arrTargetUnit[ii].CalcTakeDamage(dmg), false);
                        if (GC.option.bShowEffect)
                        {
                            ParticleMgr.Play("Explosion", arrTargetUnit[ii].transform.position);
                        }
                    }
                }
                break;
            case CALMENO.RoomKey.eGraveyard:
                // Each monster death here gives every living monster round(fValue1) eUndead.
                if (!unit.isHero)
                {
                    arrTargetUnit = new List<Unit>();
                    arrTargetUnit.AddRange(pageDefence.obj.listAllMonster);
                    for (int ii = 0; ii < arrTargetUnit.Count; ii++)
                    {
                        if (arrTargetUnit[ii] == null)
                            continue;
                        if (arrTargetUnit[ii].isDead)
                            continue;
                        arrTargetUnit[ii].AddBuff(CALMENO.BuffKey.eUndead, Mathf.RoundToInt(fValue1));
                        if (GC.option.bShowEffect)
                        {
                            ParticleMgr.Play("DeathCorps", arrTargetUnit[ii].transform.position);
                        }
                    }
                }
                break;
        }

        bRefreshBattleState = true;
    }

    /// <summary>
    /// Copies the side's list first, so the loop is unaffected if listHero or listMonster change
    /// while damage lands. Dead units are skipped. With bBookDeadManCity, the damaged heroes also
    /// receive that book buff.
    /// </summary>
    public void GiveDamageToSide(bool isHero, float fDmg, bool bBookDeadManCity = false)
    {
        List<Unit> arrTargetUnit = new List<Unit>();
        if (isHero)
        {
            arrTargetUnit.AddRange(this.listHero);
        }
        else
        {
            arrTargetUnit.AddRange(this.listMonster);
        }
        for (int i = 0; i < arrTargetUnit.Count; i++)
        {
            if (arrTargetUnit[i].isDead)
                continue;
            arrTargetUnit[i].SetDamage(arrTargetUnit[i].CalcTakeDamage(fDmg), false);
            if (arrTargetUnit[i].isHero && bBookDeadManCity)
            {
                arrTargetUnit[i].AddBuff(CALMENO.BookKey.eDeadManCity);
            }
        }
    }

    /// <summary>
    /// For heroes only. Unlike OnUnitRetreat, it also calls BattleLeave on the unit.
    /// </summary>
    public void OnUnitBattleLeave(Unit _unit)
    {
        this.listHero.Remove(_unit);
        _unit.BattleLeave();
        this.bRefreshFightPosHero = true;
        this.bRefreshBattleState = true;
    }

    public void OnUnitRetreat(Unit _unit)
    {
        if(_unit.isHero)
        {
            this.listHero.Remove(_unit);
            this.bRefreshFightPosHero = true;
        }
        else
            {
            this.listMonster.Remove(_unit);
            this.bRefreshFightPosMonster = true;
        }
        bRefreshBattleState = true;
    }

    /// <summary>
    /// With no heroes left, monsters go back to eIdle. With no monsters left, every hero leaves
    /// battle and listHero is emptied. Both can apply in one pass.
    /// </summary>
    private void RefreshBattleState()
    {
        bRefreshBattleState = false;

        if (this.listHero.Count <= 0)
        {
            for (int i = 0; i < this.listMonster.Count; i++)
            {
                this.listMonster[i].SetState(Unit.State.eIdle);
            }
        }
        if (this.listMonster.Count <= 0)
        {
            for (int i = 0; i < this.listHero.Count; i++)
            {
                this.listHero[i].BattleLeave();
            }
            this.listHero.Clear();
        }
    }

    /// <summary>
    /// Filters on fCurrentHP &gt; 0 rather than isDead.
    /// </summary>
    public List<Unit> GetLiveMonsterInRoom()
    {
        List<Unit> liveMonster = new List<Unit>();
        for (int i = 0; i < listMonster.Count; i++)
        {
            if (listMonster[i].fCurrentHP > 0)
            {
                liveMonster.Add(listMonster[i]);
            }
        }
        return liveMonster;
    }

    /// <summary>
    /// Example: at timer 10, SetBroken(5) sets the end to 15. A later SetBroken(1) at timer 12 aims
    /// for 13 and leaves 15 in place.
    /// </summary>
    public void SetBroken(float fTime)
    {
        float fAfterTime = pageDefence.obj.fBuffTimer + fTime;
        if (fBrokenEndTime < fAfterTime)
        {
            fBrokenEndTime = fAfterTime;
        }
    }

    /// <summary>
    /// Neighbour counts by room type, written by CalcAdjacentRoomCount and hidden from the
    /// Inspector.
    /// </summary>
    [HideInInspector]
    public int nAdjacentBattle;
    [HideInInspector]
    public int nAdjacentTrap;
    [HideInInspector]
    public int nAdjacentFunction;

    public void CalcAdjacentRoomCount()
    {
        List<CALMENO.RoomKey> arrAdjacentRoom = pageDefence.obj.GetAdjacentRoomKey(scArea.uAreaUID);

        // Counts are reset before counting. Shrine and other room types fall into none of the
        // three.
        nAdjacentBattle = nAdjacentTrap = nAdjacentFunction = 0;
        for(int i = 0; i < arrAdjacentRoom.Count; i++)
        {
            switch(BData.GetRoom(arrAdjacentRoom[i]).eRoomType)
            {
                case CALMENO.RoomType.eFight: nAdjacentBattle++; break;
                case CALMENO.RoomType.eTrap: nAdjacentTrap++; break;
                case CALMENO.RoomType.eFunction: nAdjacentFunction++; break;
            }
        }
    }

    /// <summary>
    /// Sums the stacks of the living opposite side in this room, clears them, and gives the total
    /// to unit in one AddBuff. Enemies with 4 and 3 eRage give 7. Nothing is added when the sum is
    /// 0.
    /// </summary>
    public void StealBuffFromEnemy(Unit unit, CALMENO.BuffKey eKey)
    {
        List<Unit> arrTargetUnit = new List<Unit>();
        if (unit.isHero)
        {
            arrTargetUnit.AddRange(listMonster);
        }
        else
        {
            arrTargetUnit.AddRange(listHero);
        }

        long nStackSum = 0;
        for (int ii = 0; ii < arrTargetUnit.Count; ii++)
        {
            if (arrTargetUnit[ii].isDead)
                continue;
            if (!arrTargetUnit[ii].CheckBuff(eKey))
                continue;

            nStackSum += arrTargetUnit[ii].GetBuffStack(eKey);
            arrTargetUnit[ii].RemoveBuffByType(eKey);
        }

        if(nStackSum > 0)
        {
            unit.AddBuff(eKey, nStackSum);
        }
    }

    /// <summary>
    /// Scratch list for the eResearch pick, cleared before each use.
    /// </summary>
    private List<CALMENO.PlayerMonsterData> listResearchMonster = new List<CALMENO.PlayerMonsterData>();

    public bool CheckBuff(CALMENO.BuffKey eID)
    {
        // Nonzero means active. AddBuff and ReduceBuff both floor at zero, so these methods never
        // leave a negative stack.
        return this.arrRoomBuff[(int)eID] == 0 ? false : true;
    }

    /// <summary>
    /// Spends uValue stacks, flooring at 0, so 2 stacks reduced by 5 become 0.
    /// </summary>
    public void ReduceBuff(CALMENO.BuffKey eID, long uValue = 1)
    {
        if (!this.CheckBuff(eID))
            return;
        arrRoomBuff[(int)eID] -= uValue;
        if (arrRoomBuff[(int)eID] < 0)
            arrRoomBuff[(int)eID] = 0;
    }

    /// <summary>
    /// Each listed buff gets its base value plus ceil(factor × fCasterAtk) when the factor is
    /// positive. Value 5, factor 0.5 and caster attack 11 give 5 + 6 = 11 stacks. The removal
    /// entries run after all additions.
    /// </summary>
    public void AddBuff(CALMENO.SkillKey eSkill, float fCasterAtk = 0)
    {
        CALMENO.SkillData data = BData.GetSkill(eSkill);
        for (int i = 0; i < data.arrBuffKey.Length; i++)
        {
            AddBuff(data.arrBuffKey[i], data.arrBuffValue[i] + (data.arrBuffAtkFac[i] > 0 ? Mathf.CeilToInt(data.arrBuffAtkFac[i] * fCasterAtk) : 0));
        }

        for (int i = 0; i < data.listRemoveBuff.Count; i++)
        {
            RemoveBuffByType(data.listRemoveBuff[i]);
        }
    }

    public void RemoveBuffByType(CALMENO.BuffKey eID)
    {
        // Clears the stack directly, bypassing the eImmune and eCurse checks in AddBuff.
        arrRoomBuff[(int)eID] = 0;
    }

    public long GetBuffStack(CALMENO.BuffKey eID)
    {
        return arrRoomBuff[(int)eID];
    }

    /// <summary>
    /// Zero is ignored. A debuff added to a room with eImmune spends one immune stack instead of
    /// landing, and a buff added to a room with eCurse spends one curse stack; BData decides which
    /// keys count as buffs or debuffs. A negative uValue lowers the stack, floored at 0.
    /// </summary>
    public void AddBuff(CALMENO.BuffKey eID, long uValue)
    {
        if (uValue == 0)
            return;
        if (BData.IsDebuff(eID) && CheckBuff(CALMENO.BuffKey.eImmune))
        {
            ReduceBuff(CALMENO.BuffKey.eImmune);
            return;
        }
        if (BData.IsBuff(eID) && CheckBuff(CALMENO.BuffKey.eCurse))
        {
            ReduceBuff(CALMENO.BuffKey.eCurse);
            return;
        }
                
        arrRoomBuff[(int)eID] += uValue;
        if (arrRoomBuff[(int)eID] < 0)
            arrRoomBuff[(int)eID] = 0;
    }
}
