/*
 * Handles battle events and screen UI for the defence page. When a unit dies, it updates the room,
 * the unit lists and the kill scores, then applies the skill, relic, rebirth, book and goddess
 * effects that react to that death. Target queries read the rooms in dictRoom and the shared unit
 * lists to choose units for skills. Floating battle text and game message boxes come from pools
 * that grow by cloning their first entry. The top-bar menu handlers share one UI backup: the first
 * menu opened calls BackupUI, and RollbackUI restores the saved active flags, cursors, button
 * states and previous UI type.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public partial class pageDefence : UIMgr 
{
    #region EventCallback
    /// <summary>
    /// Runs the whole reaction to one death. The dead unit leaves its room and the shared lists
    /// before any effect loop runs, so loops over listAllHero or listAllMonster never reach it. The
    /// effects then split by side. A monster death feeds listDeadMonster and the monster-side
    /// triggers. A hero death feeds kill scores, mana and soul collection. The death of a unit
    /// flagged isMW also resets the state of every remaining unit, at the very end.
    /// </summary>
    public void OnUnitDead(Unit unit)
    {
        // -1 is the value used when nowArea is null; the ContainsKey check below then skips the
        // room call unless dictRoom holds a -1 key.
        long lTempAreaIdx = -1;

        if (unit.nowArea != null)
        {
            lTempAreaIdx = unit.nowArea.uAreaUID;
        }
        if (dictRoom.ContainsKey(lTempAreaIdx))
            dictRoom[lTempAreaIdx].OnUnitDeadInRoom(unit);

        // Removal happens before the effect loops so the dead unit is excluded from them;
        // List.Remove does nothing if the unit is already gone.
        listAllUnit.Remove(unit);
        if (unit.isHero)
            listAllHero.Remove(unit);
        else
            listAllMonster.Remove(unit);

        // Each death skill is checked on the dead unit itself. These are separate ifs, so several
        // can fire in one call.
        if (unit.CheckSkill(CALMENO.SkillKey.eSeraphim))
        {
            for (int i = 0; i < listAllHero.Count; i++)
            {
                if (listAllHero[i].isDead) continue;
                // Heals every living hero by its own fFixMaxHP, passing the dead unit and the
                // skill key as the heal's source.
                OnUnitHeal(listAllHero[i], listAllHero[i].fFixMaxHP, unit, CALMENO.SkillKey.eSeraphim);
            }
        }

        if (unit.CheckSkill(CALMENO.SkillKey.eFallenEliteAngel))
        {
            // The second skill value is the number of eCorrupt stacks added to each living hero.
            int nBuffMaxStack = unit.GetSkillValue02ToInt(CALMENO.SkillKey.eFallenEliteAngel);
            for (int i = 0; i < listAllHero.Count; i++)
            {
                if (listAllHero[i].isDead) continue;
                listAllHero[i].AddBuff(CALMENO.BuffKey.eCorrupt, nBuffMaxStack);
            }
        }

        if (unit.CheckSkill(CALMENO.SkillKey.eFallenSeraphim))
        {
            for (int i=0; i < listAllMonster.Count; i++)
            {
                if (listAllMonster[i].isDead) continue;
                listAllMonster[i].AddBuff(CALMENO.SkillKey.eFallenSeraphim, unit);
            }
        }

        if (unit.CheckSkill(CALMENO.SkillKey.eValkyrie))
        {
            // This loop and the next have no isDead check, so every entry still in the list gets
            // the buff.
            int abc = unit.GetSkillValue01ToInt(CALMENO.SkillKey.eValkyrie);
            for (int i = 0; i < listAllHero.Count; i++)
            {
                listAllHero[i].AddBuff(CALMENO.BuffKey.eHate, abc);
            }
        }

        if (unit.CheckSkill(CALMENO.SkillKey.eFallenEliteValkyrie))
        {
            int abc = unit.GetSkillValue01ToInt(CALMENO.SkillKey.eFallenEliteValkyrie);
            for (int i = 0; i < listAllMonster.Count; i++)
            {
                listAllMonster[i].AddBuff(CALMENO.BuffKey.eCorrupt, abc);
            }
        }

        // Runs on every death, whatever side died. Each monster that has eFallenEliteNecromancer
        // adds eUndead to itself, with stacks set by its own second skill value.
        for (int i = 0; i < listAllMonster.Count; i++)
        {
            if (!listAllMonster[i].CheckSkill(CALMENO.SkillKey.eFallenEliteNecromancer)) continue;
            listAllMonster[i].AddBuff(CALMENO.BuffKey.eUndead, listAllMonster[i].GetSkillValue02ToInt(CALMENO.SkillKey.eFallenEliteNecromancer));
        }
        

        if (unit.isHero == false)
        {
            // Dead monsters are kept in listDeadMonster instead of being dropped. A non-hero isMW
            // unit is added here as well.
            listDeadMonster.Add(unit);

            // 마왕 정성 어그로 증가 
            if (!unit.isMW)
            {
                // Skipped when the dead monster is flagged isMW. Otherwise a positive
                // GC.nMWHateOnMonDead adds that many eHate to MWUnit.
                if (GC.nMWHateOnMonDead > 0)
                    MWUnit.AddBuff(CALMENO.BuffKey.eHate, GC.nMWHateOnMonDead);
            }
            
            // 유물 몬스터 사망시 효과
            if (GC.CheckRelic(CALMENO.RelicKey.eRegenManaMonDead))
                GC.fMana += GC.GetRelicValue01(CALMENO.RelicKey.eRegenManaMonDead);
            // 그림자 탈리스만 사망시
            if (GC.CheckRelic(CALMENO.RelicKey.eGhostCharm))
            {
                // Damage is the dead monster's fFixMaxHP times the relic value. For example, 500
                // max HP and 0.1 deal 50 to each living hero.
                var dmg = unit.fFixMaxHP * GC.GetRelicValue01(CALMENO.RelicKey.eGhostCharm);
                for (int i = 0; i < listAllHero.Count; i++)
                {
                    if (!listAllHero[i].isDead)
                        listAllHero[i].SetDamage(dmg);
                }
            }            
            // 레베카 죽지않는 몬스터 사망시
            if (GC.CheckMWRebirth(CALMENO.MWRebirthKey.eRebeccaUndeadOnMonDead))
                MWUnit.AddBuff(CALMENO.BuffKey.eUndead, GC.GetMWRebirthValueToInt(CALMENO.MWRebirthKey.eRebeccaUndeadOnMonDead));            
            // 에마 격노
            if (GC.CheckMWRebirth(CALMENO.MWRebirthKey.eEmmaRageOnMonDead))
                MWUnit.AddBuff(CALMENO.BuffKey.eRage, MWUnit.fFixAtk * GC.GetMWRebirthValue(CALMENO.MWRebirthKey.eEmmaRageOnMonDead));            
            // 불결한 분노 - 우연의 몬스터 사망시
            if (GC.isBookRead(CALMENO.BookKey.eHatredRevenge1))
            {
                for (int i = 0; i < listAllMonster.Count; i++)
                {
                    // Null and dead entries are skipped, so only living monsters gain the book
                    // buff.
                    if (listAllMonster[i] == null || listAllMonster[i].isDead) continue;
                    listAllMonster[i].AddBuff(CALMENO.BookKey.eHatredRevenge1);
                }
            }
            // 불결한 분노 - 불요의 몬스터 사망시
            if (GC.isBookRead(CALMENO.BookKey.eHatredRevenge2))
            {
                MWUnit.AddBuff(CALMENO.BookKey.eHatredRevenge2);
            }
        }
        else
        {
            // 영혼 수집 
            if (GC.bHaveAlter && unit.nowArea != null)
            {
                // One random roll per hero death. Next to the altar the chance is
                // GC.fSoulCollectChance; anywhere else it is GC.fSoulCollectChanceOutAlter, and a
                // zero outside chance skips the roll. With a chance of 0.3, a roll of 0.25
                // succeeds and 0.3 fails.
                var bSoulCollect = false;
                // 제단 특정 범위 있을 경우
                if (unit.nowArea.isAdjacentAlter)
                    bSoulCollect = Random.Range(0f, 1f) < GC.fSoulCollectChance;
                // 아니면 던전 내 모두 체크
                else if (GC.fSoulCollectChanceOutAlter > 0)
                    bSoulCollect = Random.Range(0f, 1f) < GC.fSoulCollectChanceOutAlter;
                if ( bSoulCollect)
                {
                    // uBattleSoul counts souls collected in this battle. Each success can also
                    // raise monster and trap aggro below.
                    uBattleSoul++;

                    // 영혼 수집 성공시 몬스터 어그로 증가
                    if (GC.nHateOnSoulCollect > 0)
                    {
                        for (int i = 0; i < listAllMonster.Count; i++)
                        {
                            if (listAllMonster[i] != null && !listAllMonster[i].isDead)
                                listAllMonster[i].AddBuff(CALMENO.BuffKey.eHate, GC.nHateOnSoulCollect);
                        }                        
                    }
                    // 영혼 수집 성공시 함정 어그로 증가
                    if (GC.nHateTrapOnSoulCollect > 0)
                    {
                        // The room values are copied into a list so they can be walked by index.
                        // Every room gets eHate, not only the room where the hero died.
                        var newRoomList = new List<Room>(dictRoom.Values);
                        for (int i = 0; i < newRoomList.Count; i++)
                        {                            
                            newRoomList[i].AddBuff(CALMENO.BuffKey.eHate, GC.nHateTrapOnSoulCollect);
                        }
                    }

                    ParticleMgr.Play("DeathCoilHit", unit.transform.position);
                }
            }

            // Every hero death queues the hero's unit ID in listTempPrisoner, whether or not a
            // soul was taken.
            listTempPrisoner.Add(unit.sUnitID);

            // Scores and mana depend on hero rank, checked in this order. A boss adds a boss kill
            // and 1 mana, an eHeroSpecial unit adds an elite kill and 0.4 mana, and any other hero
            // adds a hero kill and 0.2 mana. Two normal heroes and one boss add 1.4 mana.
            if (unit.isBoss)
            {
                fBossKillScore++;
                GC.fMana += 1;
            }
            else if (BData.GetUnit(unit.sUnitID).eUnitType == CALMENO.UnitType.eHeroSpecial)
            {
                fEliteKillScore++;
                GC.fMana += 0.4f;
            }
            else
            {
                fHeroKillScore++;
                GC.fMana += 0.2f;
            }              

            // 유물 사망 카운트 해골 매혹
            if (GC.CheckRelic(CALMENO.RelicKey.eHealCharmDead) && unit.CheckBuff(CALMENO.BuffKey.eCharm))
                OnUnitHeal(MWUnit, MWUnit.fFixMaxHP * GC.GetRelicValue01(CALMENO.RelicKey.eHealCharmDead));
            // 타니아 몬스터 사망시 마왕 가속
            if (GC.CheckMWRebirth(CALMENO.MWRebirthKey.eTaniaGiveHaste))
                MWUnit.AddBuff(CALMENO.BuffKey.eHaste, GC.GetMWRebirthValueToInt(CALMENO.MWRebirthKey.eTaniaGiveHaste));
            
            // The outer check avoids walking the list when neither goddess option is on. Each
            // living monster then gets eWeak, eVulnerable or both, depending on which options are
            // active.
            if (GC.CheckGoddess(CALMENO.GoddessType.eGoddessWeakOnDead) || GC.CheckGoddess(CALMENO.GoddessType.eGoddessVulnerableOnDead))
            {
                for (int i = 0; i < listAllMonster.Count; i++)
                {
                    if(listAllMonster[i] == null) continue; 
                    if(listAllMonster[i].isDead) continue;
                    if (GC.CheckGoddess(CALMENO.GoddessType.eGoddessWeakOnDead))
                        listAllMonster[i].AddBuff(CALMENO.BuffKey.eWeak, GC.GetGoddessValue01ToInt(CALMENO.GoddessType.eGoddessWeakOnDead));
                    if (GC.CheckGoddess(CALMENO.GoddessType.eGoddessVulnerableOnDead))
                        listAllMonster[i].AddBuff(CALMENO.BuffKey.eVulnerable, GC.GetGoddessValue01ToInt(CALMENO.GoddessType.eGoddessVulnerableOnDead));
                }
            }

            // Each hero still alive gains eUndead, with stacks set by the goddess value.
            if (GC.CheckGoddess(CALMENO.GoddessType.eGoddessHeroDieUndead))
            {
                for (int i = 0; i < listAllHero.Count; i++)
                {
                    if (listAllHero[i] == null) continue;
                    if (listAllHero[i].isDead) continue;
                    listAllHero[i].AddBuff(CALMENO.BuffKey.eUndead, GC.GetGoddessValue01ToInt(CALMENO.GoddessType.eGoddessHeroDieUndead));
                }
            }
        }

        // When the isMW unit dies, every unit left in listAllUnit is set to State.eNone. This
        // comes after all the side-specific effects.
        if (unit.isMW)
        {
            for (int i = 0; i < listAllUnit.Count; i++)
            {
                listAllUnit[i].SetState(Unit.State.eNone);
            }
        }
    }

    // 몬스터 이탈
    public void OnUnitBattleLeave(Unit _unit, long _areaIdx)
    {
        // 향가의 쌍검 : 정지 상태로 등록하고, 이탈함
        if (GC.CheckRelic(CALMENO.RelicKey.eDazeRdcMoveSpd))
            _unit.AddBuff(CALMENO.BuffKey.eDaze, GC.GetRelicValue01ToInt(CALMENO.RelicKey.eDazeRdcMoveSpd));

        // 던전에 등록된 방에서 관련 유닛 데이터 삭제
        dictRoom[_areaIdx].OnUnitBattleLeave(_unit);
    }
    #endregion

    #region MotionCoroutine
    /// <summary>
    /// Slides the unit 10 units to the left while fading its child sprite. fTime grows by seven
    /// times deltaTime per frame, so the motion lasts about 1/7 second of scaled time. At the end a
    /// hero's GameObject is destroyed, while a monster's is only deactivated.
    /// </summary>
    private IEnumerator UnitRereatMotion(Unit _unit)
    {
        float fTime = 0;
        Vector2 vDeflutPos = _unit.transform.position;
        Vector2 vTargetPos = vDeflutPos + new Vector2(-10, 0);
        Color c = new Color();
        while (true)
        {
            fTime += Time.deltaTime * 7;

            // Vector2.Lerp clamps t to 1, so a last frame that pushes fTime past 1 still lands
            // exactly on vTargetPos.
            _unit.transform.position = Vector2.Lerp(vDeflutPos, vTargetPos, fTime);
            c.a = 1 - fTime;
            _unit.srChildSprite.color = c;

            if (fTime >= 1)
            {
                if (_unit.isHero)
                    Destroy(_unit.gameObject);
                else
                    _unit.gameObject.SetActive(false);
                yield break;
            }

            yield return null;
        }
    }
    #endregion

    #region ShowText
    /// <summary>
    /// The text is shown only when damage text is turned on and the dungeon is in battle. A rise of 60
    /// lifts it above damage numbers. An empty string shows nothing.
    /// </summary>
    public void ShowUnitStateText(string _text, Vector3 _pos)
    {
    if (!GC.option.bShowDmageText) return;
        if (GC.eDungeonUIType != CALMENO.UIActionType.eBattle) return;
        if(_text.Length > 0)
            nextBattleText.SetUnitText(_text, _pos, Color.white, 0, 60);
    }

    /// <summary>
    /// Unlike ShowUnitStateText, there is no option or UI-type gate here, and the text rises 50
    /// instead of 60.
    /// </summary>
    public void ShowUnitActionText(string _text, Vector3 _pos)
    {
        if (_text.Length > 0)
            nextBattleText.SetUnitText(_text, _pos, Color.white, 0, 50);
    }

    /// <summary>
    /// Builds the label from up to three parts: the absolute damage with thousand separators, a
    /// block part from strBlockDmg when nBlock is positive, and a hit-count part from strCountDmg
    /// when there are two or more hits. The colour shows the sign of fDmg: gray for zero, red for
    /// positive, green for negative.
    /// </summary>
    public void ShowBattleText(float fDmg, long nBlock, int nCount, Unit unit)
    {
        if (!GC.option.bShowDmageText) return;
        var fRandom = GC.GetRandom(50f, 100f);

        // sb is a field that is replaced on every call, so each label is built from scratch.
        sb = new System.Text.StringBuilder();
        // A zero fDmg adds no number, so a pure block shows only the block part.
        if (fDmg != 0) 
            sb.Append(Mathf.Abs(fDmg).ToString("N0"));
        if (nBlock > 0) 
            sb.AppendFormat(strBlockDmg, nBlock);
        if (nCount > 1) 
            sb.AppendFormat(strCountDmg, nCount);


        // One random value between 50 and 100 sets both drifts. Hero text moves right by it and
        // monster text moves left, and the rise is 50 minus 40% of it. A roll of 75 gives an x
        // drift of ±75 and a rise of 20.
        ShowBattleText(sb.ToString(),
                    unit.transform.position,
                    fDmg == 0 ? Color.gray : fDmg > 0 ? Color.red : Color.green,
                    (unit.isHero) ? fRandom : -fRandom,
                    50 - (fRandom * 0.4f));
    }

    /// <summary>
    /// With the defaults the text moves straight up by 50, with no sideways drift.
    /// </summary>
    public void ShowBattleText(string strText, Vector3 vPos, Color crText, float fMoveX = 0, float fMoveY = 50)
    {
        nextBattleText.SetUnitText(strText, vPos, crText, fMoveX, fMoveY);
    }

    /// <summary>
    /// Pools BattleText objects. It returns the first one that is inactive in the hierarchy.
    /// Otherwise it clones listBattleText[0] under the same parent, resets the clone's local
    /// position and scale, and adds it to the pool. The pool grows only while every existing entry
    /// is showing, and it needs at least one entry to clone from.
    /// </summary>
    public BattleText nextBattleText
    {
        get
        {
            var tmp = default(BattleText);
            for (int i = 0; i < listBattleText.Count; i++)
            {
                if (!listBattleText[i].gameObject.activeInHierarchy)
                {
                    tmp = listBattleText[i];
                    break;
                }
            }

            if (tmp == null)
            {
                var newObj = Object.Instantiate<GameObject>(listBattleText[0].gameObject);
                newObj.transform.SetParent(listBattleText[0].transform.parent, false);
                newObj.transform.localPosition = Vector3.zero;
                newObj.transform.localScale = Vector3.one;

                tmp = newObj.GetComponent<BattleText>();
                listBattleText.Add(tmp);
            }
            return tmp;
        }
    }
    #endregion

    #region TargetProc    
    /// <summary>
    /// Returns a new list on each call: the rooms adjacent to uAreaIdx for eNearTrap, every room
    /// for eDungeonTrap, and an empty list for any other type.
    /// </summary>
    public List<Room> GetTargetRoom(long uAreaIdx, CALMENO.TargetFindType eType)
    {
        var newList = new List<Room>();

        switch (eType)
        {
            case CALMENO.TargetFindType.eNearTrap:
                newList.AddRange(GetAdjacentRoom(uAreaIdx));
                break;
            case CALMENO.TargetFindType.eDungeonTrap:
                newList.AddRange(dictRoom.Values);
                break;
            default:
                break;
        }


        return newList;
    }

    /// <summary>
    /// Puts candidates for eType into listGetTarget. For the types that break out of the switch, it
    /// then draws up to nTarget distinct units at random into listGetTargetMulti. Both lists are
    /// fields cleared at the start, so the next call overwrites any list returned earlier.
    /// eDungeonEnemies and eDungeonAllies return listAllMonster or listAllHero themselves.
    /// </summary>
    public List<Unit> GetTarget(long uAreaIdx, bool isHero, CALMENO.TargetFindType eType, int nTarget = 1, Unit unit = null, bool bCanReverse = true)
    {
        listGetTarget.Clear();
        listGetTargetMulti.Clear();

        // A reverse makes an enemy search aim at the unit's own side. eCharm always reverses;
        // eConfuse and eBetray reverse only when a random roll falls below their matching chance.
        // Each buff is checked on its own, so a unit with both eConfuse and eBetray gets two
        // rolls.
        var bReverse = false;
        if (unit != null && bCanReverse)
        {
            if (unit.CheckBuff(CALMENO.BuffKey.eCharm)) bReverse = true;
            if (unit.CheckBuff(CALMENO.BuffKey.eConfuse) && GC.GetRandom(0f, 1f) < GC.fConfuseReverseChance) bReverse = true;
            if (unit.CheckBuff(CALMENO.BuffKey.eBetray) && GC.GetRandom(0f, 1f) < GC.fBetrayReverseChance) bReverse = true;
        }        

        // An unknown area returns the empty multi list before any type is handled, including types
        // that ignore the room, such as eMawang or eDungeonEnemies.
        if (!dictRoom.ContainsKey(uAreaIdx))
            return listGetTargetMulti;

        switch (eType)
        {
            // 마지막 격은 대상 
            case CALMENO.TargetFindType.eLastDeal:
                // Reads unit.lastDealTarget, so this type needs a non-null unit. The entry then
                // goes through the random draw below.
                listGetTarget.Add(unit.lastDealTarget);
                break;
            // 곁에 있는 아군(흠)
            case CALMENO.TargetFindType.eAlly:
                {
                    // Same-side units in the room go to the random draw, so eAlly yields at most
                    // nTarget of them.
                    listGetTarget.AddRange(isHero ? GetRoom(uAreaIdx).listHero : GetRoom(uAreaIdx).listMonster);
                }
                break;
            // 곁에 있는 모든 아군
            case CALMENO.TargetFindType.eAllAllies:
                {
                    // eAllAllies returns every same-side unit in the room, with no random draw and
                    // no nTarget limit.
                    listGetTarget.AddRange(isHero ? GetRoom(uAreaIdx).listHero : GetRoom(uAreaIdx).listMonster);
                    return listGetTarget;
                }
            // 던전에 있는 모든 적군 
            case CALMENO.TargetFindType.eDungeonEnemies:
                return isHero ? listAllMonster : listAllHero;
            // 던전에 있는 모든 아군
            case CALMENO.TargetFindType.eDungeonAllies:
                return isHero ? listAllHero : listAllMonster;
            // 마왕
            case CALMENO.TargetFindType.eMawang:
                listGetTarget.Add(MWUnit);
                return listGetTarget;
            case CALMENO.TargetFindType.eBattleHero:
                listGetTarget.AddRange(listUnitBattleHero);
                return listGetTarget;
            case CALMENO.TargetFindType.eEnemy:
                {
                // 적으로 돌림
                if (bReverse)
                    isHero = !isHero;
                // isHero is the searcher's side, so a hero searches listMonster. After a reverse,
                // the unit searches its own side.
                listGetTarget.AddRange(isHero ? GetRoom(uAreaIdx).listMonster : GetRoom(uAreaIdx).listHero);                
                //  도발 체크
                for (int i = 0; i < listGetTarget.Count; i++)
                {
                    // The first taunting unit found is returned alone, and nTarget is ignored.
                    if (listGetTarget[i].CheckBuff(CALMENO.BuffKey.eTaunt))
                    {
                        listGetTargetMulti.Clear();                            
                        listGetTargetMulti.Add(listGetTarget[i]);
                        return listGetTargetMulti;
                    }
                }
                // 방에 적이 있다면 그 중 하나만 
                if (listGetTargetMulti.Count > 0)
                    {
                    listGetTarget.Clear();
                    listGetTarget.Add(listGetTargetMulti[GC.GetRandom(0, listGetTargetMulti.Count)]);
                    return listGetTarget;
                }
                }
                // With no taunt, the candidates fall through to the random draw below.
                break;

            case CALMENO.TargetFindType.eAllEnemies:
                {
                    // 적으로 돌림
                    if (bReverse)
                        isHero = !isHero;
                    listGetTarget.AddRange(isHero ? GetRoom(uAreaIdx).listMonster : GetRoom(uAreaIdx).listHero);
                    return listGetTarget;
                }
            case CALMENO.TargetFindType.eNearEnemies:
                {
                    // eNearEnemies and eNearAllies ignore the reverse and return every unit that
                    // GetAdjacentUnit finds.
                    listGetTarget.AddRange(GetAdjacentUnit(uAreaIdx, !isHero));
                    return listGetTarget;
                }
            case CALMENO.TargetFindType.eNearAllies:
                {
                    listGetTarget.AddRange(GetAdjacentUnit(uAreaIdx, isHero));
                    return listGetTarget;
                }            
            case CALMENO.TargetFindType.eSelf:
            {
                listGetTarget.Add(unit);
                return listGetTarget;
            }
        }

        // Each pick removes the chosen unit from listGetTarget, so no unit is picked twice. With 3
        // candidates and nTarget 5, the loop stops after 3 picks.
        for (int i = 0; i < nTarget; i++)
        {
            if (listGetTarget.Count < 1) return listGetTargetMulti;
            var t = listGetTarget[GC.GetRandom(0, listGetTarget.Count)];
            listGetTargetMulti.Add(t);
            listGetTarget.Remove(t);
        }

        return listGetTargetMulti;
    }

    /// <summary>
    /// Returns true for the six types whose candidates come from the units of uAreaIdx's room or
    /// its adjacent areas. Every other type returns false.
    /// </summary>
    public bool IsAreaTarget(CALMENO.TargetFindType eType)
    {
        switch (eType)
        {
            case CALMENO.TargetFindType.eAlly:
            case CALMENO.TargetFindType.eAllAllies:
            case CALMENO.TargetFindType.eEnemy:
            case CALMENO.TargetFindType.eAllEnemies:
            case CALMENO.TargetFindType.eNearEnemies:
            case CALMENO.TargetFindType.eNearAllies:
                return true;
            default:
                return false;
        }
    }
    #endregion

    /// <summary>
    /// The indexer throws KeyNotFoundException for an unknown uID.
    /// </summary>
    public Area GetArea(long uID)
    {
        return dictArea[uID];
    }

    /// <summary>
    /// Cycles through listAttackSpd, and the index wraps to 0 after the last entry; with three
    /// speeds it goes 0, 1, 2, 0. The chosen speed is saved in PlayerPrefs under the BattleSpeed
    /// key.
    /// </summary>
    public void ChageAttach()
    {
        nAttackSpdIdx++;
        if (nAttackSpdIdx > listAttackSpd.Count - 1) nAttackSpdIdx = 0;
        fBattleSpeed = listAttackSpd[nAttackSpdIdx];
        PlayerPrefs.SetFloat("BattleSpeed", fBattleSpeed);
     }

    public void OnClickNightMenu(string _strPopupPrefeb)
    {
        PlaySoundOneShot("Sword confirm");
        AddPage(_strPopupPrefeb);
    }

    public void OnClickOptionMenu()
    {
        // Ignored unless this page is the focused one.
        if (focused != this) return;
        AddPage("PopupMenu");
    }

    /// <summary>
    /// Undoes BackupUI. It clears every top-menu flag, reapplies the saved active states of panels
    /// and build cursors and the saved interactable flags, then restores the UI type and card
    /// command. It reads whatever the backup dictionaries hold at that moment.
    /// </summary>
    public void RollbackUI()
    {
        // Clearing bUIActiveSave lets the next menu click take a fresh backup.
        bUIActiveSave = false;

        // 상단 버튼 활성화 설정
        bTopActionCardMenu = false;
        bTopDungeonMenu = false;
        bTopPlayerMonMenu = false;
        bTopQuestMenu = false;
        bTopRelicInvenMenu = false;
        bTopPlayerPrisonerMenu = false;

        // 백업한거 인게임 UI 다시 활성화
        foreach (var key in dictUIActive)
            key.Key.SetActive(key.Value);

        // 외부/내부 설치 활성화 다시 설정
        foreach (var key in dictAreaCursor)
            key.Key.SetActive(key.Value);

        foreach (var key in dictTopButton)
        {            
            key.Key.interactable = key.Value;            
        }

        GC.eDungeonUIType = eTempUIAction;
        eCardSelectCmd = eCardSelectCmdBak;
        topMenuRollbackButton.SetActive(false);
        PlaySoundOneShot("DropScroll02");

        // Some restored UI types refresh their lists. Monster placement re-sorts the batch list,
        // and the compare view clears card selection before sorting.
        switch (GC.eDungeonUIType)
        {
            case CALMENO.UIActionType.eMonsterSet:
                RefreshBatchMonsterListSort(true);
                break;
            case CALMENO.UIActionType.eCompareAndList:
                AllCardUnClick();
                SortCompareMonster(true);
                break;
        }
    }

    public void OnBack()
    {
        RollbackUI();
    }

    // UI 백업
    private void BackupUI(bool bFlag = true)
    {
        // bFlag only controls the rollback button; the snapshot is taken either way.
        topMenuRollbackButton.SetActive(bFlag);

        // dictUIActive 초기화
        var listKey = new List<GameObject>(dictUIActive.Keys);
        for (int i = 0; i < listKey.Count; i++)
            dictUIActive[listKey[i]] = listKey[i].activeSelf;

        //  dictAreaCursor 초기화
        dictAreaCursor.Clear();
        // dictAreaCursor is rebuilt from every area's goBuildChk, so it is cleared first to avoid
        // duplicate-key errors from Add.
        var listArea = new List<Area>(dictArea.Values);
        for (int i = 0; i < listArea.Count; i++)
            dictAreaCursor.Add(listArea[i].goBuildChk, listArea[i].goBuildChk.activeSelf);

        // 상단 버튼 상태 백업
        dictTopButton.Clear();
        // Only the action card button and the dungeon button are saved and later restored.
        dictTopButton.Add(btnTopBarActionCard, btnTopBarActionCard.interactable);
        dictTopButton.Add(btnTopBarDungeon, btnTopBarDungeon.interactable);

        // 이전 UI 타입 백업
        bUIActiveSave = true;
        // The current UI type and card command are saved so RollbackUI can return to them.
        eTempUIAction = GC.eDungeonUIType;
        eCardSelectCmdBak = eCardSelectCmd;
    }
    #region TopButtonEnable
    /// <summary>
    /// Any running title animation is stopped before a new one starts, so two never move the same
    /// transform. strText is a key passed to BData.GetStrings.
    /// </summary>
    public void SetMenuTitle(bool bEnable, string strText)
    {
        if (crMenuTitle != null) StopCoroutine(crMenuTitle);
        goMenuTitle.SetActive(bEnable);
        if (!bEnable) return;

        txtMenuTitle.text = BData.GetStrings(strText);
        crMenuTitle = StartCoroutine(ShowMenuTitle());
    }

    /// <summary>
    /// Runs for one second of unscaled time, so it still plays when Time.timeScale is zero. The
    /// title rises from y -166 to -76 with exponential ease-out while its text scales from 0 to 1.
    /// </summary>
    private IEnumerator ShowMenuTitle()
    {
        float fTime = 0;
        float fRate = 0f;
        var rt = goMenuTitle.transform as RectTransform;
        while (fTime < 1)
        {
            fTime = Mathf.Clamp(fTime + Time.unscaledDeltaTime, 0, 1);
            fRate = Easing.Exponential.Out(fTime);
            rt.anchoredPosition = new Vector2(0, -166 + (90 * fRate));
            txtMenuTitle.transform.localScale = Vector3.one * fRate;
            yield return null;
        }
    }

    public void SetTopDesc(bool bEnable, string strText = "")
    {
        goTopDesc.SetActive(bEnable);
        if (!bEnable) return;
        txtTopDesc.text = strText;
    }

    public void SetTopWorldDesc(bool bEnable, string strText = "", Sprite imgThumb = null)
    {
        if (crTopWorld != null) StopCoroutine(crTopWorld);
        goTopWorldDesc.SetActive(bEnable);
        if (!bEnable) return;

        rtTopWorld.localScale = new Vector2(0, 1);
        rtTopWorld.anchoredPosition = new Vector2(0, -230);
        textTopWorldDesc.text = strText;
        imgTopWorldThumb.sprite = imgThumb;

        StartCoroutine(ShowTopWorldDesc());
    }

    /// <summary>
    /// Waits one second, then widens the banner over a quarter second of unscaled time. After
    /// holding for 1.5 seconds, it slides the banner up by 240, from y -230 to 10, with quintic
    /// ease-out over a third of a second. The WaitForSeconds delays use scaled time, unlike the
    /// unscaled steps.
    /// </summary>
    private IEnumerator ShowTopWorldDesc()
    {
        yield return new WaitForSeconds(1f);

        float fTime = 0;
        while (true)
        {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 4f, 1f);
            rtTopWorld.localScale = new Vector2(fTime, 1);
            Debug.Log(rtTopWorld.localScale);

            // Mathf.Min caps fTime at exactly 1, so this equality check ends the loop.
            if (fTime == 1) break;
            yield return null;
        }
        yield return new WaitForSeconds(1.5f);

        fTime = 0;
        float fRate = 0;
        var fDefY = -230f;
        var fMoveY = 240f;
        while (true)
        {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 3f, 1f);
            fRate = Easing.Quintic.Out(fTime);
            rtTopWorld.anchoredPosition = new Vector2(0, fDefY + (fMoveY * fRate));
            if (fRate == 1) break;
            yield return null;
        }
    }

    public void SetMiddleDesc(bool bEnable, string strText = "")
    {
        goMiddleDesc.SetActive(bEnable);
        if (!bEnable) return;
        txtMiddleDesc.text = strText;
    }
    #endregion

    //  메뉴 활성화 리스트
    // 던전 메뉴
    public void OnClickDungeonMenu()
    {
        // Only the first menu opened since the last rollback takes a snapshot. Switching straight
        // to another menu keeps that first snapshot, so a rollback returns to the state before any
        // menu was opened.
        if (bUIActiveSave == false)
            BackupUI(true);

        // 다른 버튼들 비선택
        bTopPlayerMonMenu = false;
        bTopActionCardMenu = false;
        bTopQuestMenu = false;
        bTopRelicInvenMenu = false;
        bTopPlayerPrisonerMenu = false;

        // 버튼 활성화
        if(bTopDungeonMenu == false)
        {
            // Opening this menu hides every area's build cursor; the cursors come back from
            // dictAreaCursor on rollback.
            PlaySoundOneShot("DropScroll02");
            var list = new List<Area>(dictArea.Values);
            for (int i = 0; i < list.Count; i++)
            { 
                list[i].goBuildChk.SetActive(false);
            }

            SettingUI(CALMENO.UIActionType.eNone, true);
            SetMenuTitle(true, "UI0089");
            bTopDungeonMenu = true;
        }
        // 이전 윈도우로 되돌리기
        else
        {
            // Clicking the same menu again works as a toggle back to the saved UI.
            RollbackUI();
        }
    }

    // 몬스터 목록
    public void OnClickMonsterListMenu()
    {
        if (bUIActiveSave == false) 
            BackupUI(true);

        // 다른 버튼들 비선택
        bTopDungeonMenu = false;
        bTopActionCardMenu = false;
        bTopQuestMenu = false;
        bTopRelicInvenMenu = false;
        bTopPlayerPrisonerMenu = false;

        // The scroll is reset to the start whether the menu opens or closes.
        srTopbarMonListScroll.horizontalNormalizedPosition = 0;
        // 버튼 활성화
        if (bTopPlayerMonMenu == false)
        {
            PlaySoundOneShot("DropScroll02");
            SettingUI(CALMENO.UIActionType.eTopbarViewCard , true);
            InitMonsterList();            
            bTopPlayerMonMenu = true;
        }
        // 이전 윈도우로 되돌리기
        else
        {
            RollbackUI();
        }
    }
    // 포로 목록
    public void OnClickPrisonerListMenu()
    {
        if (bUIActiveSave == false)
            BackupUI(true);

        // 다른 버튼들 비선택
        bTopDungeonMenu = false;
        bTopActionCardMenu = false;
        bTopQuestMenu = false;
        bTopRelicInvenMenu = false;
        bTopPlayerMonMenu = false;
        srTopbarMonListScroll.horizontalNormalizedPosition = 0;
        // 버튼 활성화
        if (bTopPlayerPrisonerMenu == false)
        {
            PlaySoundOneShot("DropScroll02");
            // Uses the same eTopbarViewCard view as the monster list; only the list that gets
            // filled differs.
            SettingUI(CALMENO.UIActionType.eTopbarViewCard , true);
            InitPrisonerList();
            bTopPlayerPrisonerMenu = true;
        }
        // 이전 윈도우로 되돌리기
        else
        {
            RollbackUI();
        }
    }

    // 액션 카드 및 미니맵 메뉴
    public void OnClickActionCardMenu()
    {
        if (bUIActiveSave == false)
            BackupUI(true);

        // 다른 버튼들 비선택
        bTopDungeonMenu = false;
        bTopPlayerMonMenu = false;
        bTopQuestMenu = false;
        bTopRelicInvenMenu = false;
        bTopPlayerPrisonerMenu = false;
        // 버튼 활성화
        if (bTopActionCardMenu == false)
        {
            PlaySoundOneShot("DropScroll02");
            SettingUI(CALMENO.UIActionType.eMiniMap , true);

            bTopActionCardMenu = true;
        }
        // 이전 윈도우로 되돌리기
        else
        {
            RollbackUI();
        }
    }

    public void OnClickDifficultMenu()
    {
        // eNone and eRaid open the difficulty popup, with a flag that says whether any hero
        // upgrade exists. eChallenge opens the challenge view. Any other mode opens nothing.
        if (GC.current.eBattleMode == CALMENO.BattleMode.eNone || GC.current.eBattleMode == CALMENO.BattleMode.eRaid)
        {
            var ui = AddPage("PopupDifficult") as PopupDifficult;
            ui.Init(GC.nDifficult, GC.current.dictHeroUpgrade.Count > 0);
        }
        else if(GC.current.eBattleMode == CALMENO.BattleMode.eChallenge)
        {
            var ui = AddPage("PopupChallengeBattle") as PopupChallengeBattle;
            ui.InitViewChallenge(GC.current.eChallengeBatteKey, GC.current.nChallengeBattleDiff);
        }
    }

    // 유물 인벤토리
    public void OnClickRelicInvenMenu()
    {
        AddPage("PopupRelicInven");
    }

    // 퀘스트
    public void OnClickQuestInvenMenu()
    {
        AddPage("PopupQuest");
    }

    // 레시피
    public void OnClickRecipeMenu()
    {
        AddPage("PopupRecipe");
    }

    /// <summary>
    /// The indexer throws for an unknown area. GetTarget calls this only after its ContainsKey
    /// check.
    /// </summary>
    public Room GetRoom(long uAreaIdx)
    {
        return dictRoom[uAreaIdx];
    }

    // 사운드 설정
    public void SetOptionValue()
    {
        // Mute sets both volumes to zero without changing the saved option values.
        if (GC.option.bMute)
        {
            aBgmAudio.volume = 0;
            aEffectAudio.volume = 0;
        }
        else
        {
            aBgmAudio.volume = GC.option.fBgmVolume;
            aEffectAudio.volume = GC.option.fEffectVolume;
        }
    }

    public void GameOver()
    {
        bGameOver = true;
        fBattleSpeed = listAttackSpd.Count - 1;

        var ui = AddPage("PopupGameOver") as PopupGameOver;
        ui.Init(false);
    }

    public void CallDungeonInfo()
    {
        AddPage("PopupDungeonInfo");
    }

    // Content
    void ShowGameMsg(string strMsg)
    {
        // Messages appear only while the dungeon UI is in battle.
        if (!GC.eDungeonUIType.Equals(CALMENO.UIActionType.eBattle)) return;
        GetGameMsgBox().InitMsg(strMsg);
    }

    /// <summary>
    /// Pools message boxes the same way nextBattleText pools text. A free box is returned from
    /// inside the loop, so tmp is still null when the loop ends. A clone of listGameMsgBox[0] then
    /// takes its parent and scale and is added to the pool.
    /// </summary>
    GameMsgBox GetGameMsgBox()
    {
        GameMsgBox tmp = default(GameMsgBox);
        for (int i = 0; i < listGameMsgBox.Count; i++)
        {
            if (!listGameMsgBox[i].gameObject.activeInHierarchy)
                return listGameMsgBox[i];
        }

        if (tmp == null)
        {
            GameObject newObj = Instantiate<GameObject>(listGameMsgBox[0].gameObject);
            RectTransform rt = newObj.transform as RectTransform;
            rt.SetParent(listGameMsgBox[0].transform.parent, false);
            rt.localScale = listGameMsgBox[0].transform.localScale;

            tmp = newObj.transform.GetComponent<GameMsgBox>();
            listGameMsgBox.Add(tmp);
        }

        return tmp;
    }

    public Area OpenPortal()
    {
        // Always returns null.
        return null;
    }
}
