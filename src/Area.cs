/*
 * Represents one map tile. InitArea must run first: it computes the tile's world centre and
 * rounded road waypoints, and registers both with pageDefence.obj. GetMovePoint and
 * GetNearRoomInoutPos read listWayPointPos by index alongside the placed room's listRoomInoutPos,
 * so the two lists must line up. Clicks that are drags or land on UI are ignored; the rest are
 * routed by GC.eDungeonUIType to building, monster placement, room modification, exchange, upgrade
 * or the info card. MonsterBatch raises a flag that LateUpdate consumes once to play the spawn
 * sound and particle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using CALMENO;
public class Area : MonoBehaviour
{
    public SpriteRenderer srArea;
    public GameObject goBuildChk;
    public SpriteRenderer srBuildChk;
    [HideInInspector]
    public Vector2 vBuildChkScale;
    public SpriteRenderer srAreaFrame;
    public long uAreaUID;
    [HideInInspector]
    public Room scRoom;
    public Room scTempRoom;
    public Vector2 vCenterWorld;
    public List<Vector2> listWayPointDir;
    public List<Vector2> listWayPointPos;
    public BoxCollider boxCollider;
    /// <summary>
    /// Phase of the build-check pulse, kept in the range 0 to 1 by Update.
    /// </summary>
    private float fTime;
    private bool bAutoBatch; 
    private bool bMonsterBatch; 

    /// <summary>
    /// Distance from the tile centre to each waypoint along its entry in listWayPointDir.
    /// </summary>
    protected float fRoadDist = 45.2f; 
    protected float fRoomIntervalDist = 15; 
    public float fRoomInterval { get { return fRoomIntervalDist; } }
    /// <summary>
    /// Rightmost waypoint found by InitArea, using the unrounded position.
    /// </summary>
    public Vector2 vPortal = Vector2.zero;
    /// <summary>
    /// Screen position at press time, used by OnMouseUpAsButton to tell a tap from a drag.
    /// </summary>
    private Vector3 vTouchStartPos = Vector2.zero;
    public bool isAdjacentAlter { get { return GC.listAdjacentAlter.Contains(uAreaUID); }  }
    
    public void InitArea(long uID)
    {
        uAreaUID = uID;

        listWayPointPos = new List<Vector2>();
        
        vCenterWorld = GC.MapLocalPosToWorldPos(transform.position, new Vector2(0, 0));
        
        srAreaFrame.enabled = true;
        for (int i = 0; i < listWayPointDir.Count; ++i)
        {
            // For example, centre (100, 50) and direction (1, 0) give (145.2, 50).
            Vector2 vPos = vCenterWorld + new Vector2(fRoadDist * listWayPointDir[i].x,
                                                        fRoadDist * listWayPointDir[i].y);
            // Rounding to hundredths keeps the exact comparisons done later (Equals, Contains,
            // IndexOf) stable, e.g. 145.2049 becomes 145.2.
            Vector2 vRoundPos = new Vector2(Mathf.Round(vPos.x * 100) / 100, Mathf.Round(vPos.y * 100) / 100);
            listWayPointPos.Add(vRoundPos);
            pageDefence.obj.AddAreaInout(uAreaUID, vRoundPos);

            // Vector2.zero counts as unset, so the first waypoint always replaces the starting
            // value.
            if (vPortal == Vector2.zero || vPos.x > vPortal.x)
                vPortal = vPos;
        }
        RefreshBuilChk(); 
        
        // The temporary room stays hidden and unassigned until SetRoom promotes it to scRoom.
        scTempRoom.gameObject.SetActive(false);
        scRoom = null;
        pageDefence.obj.AddAreaCenter(vCenterWorld, this);
        
    }
    
    /// <summary>
    /// Chooses the pulse's base scale, doubled for the MW room, then hides the marker and resets
    /// its colour to dark red.
    /// </summary>
    public void RefreshBuilChk(bool bMWRoom = false)
    {
        if (bMWRoom)
        {
            vBuildChkScale = new Vector2(2, 2);
        }
        else
        {
            vBuildChkScale = new Vector2(1, 1);
        }
        
        goBuildChk.SetActive(false);
        srBuildChk.color = new Color(114.0f / 255.0f, 0, 0);
    }
    
    public void SetRoom()
    {
        scRoom = scTempRoom;
    }

    // Update is called once per frame
    void Update()
    {
        // The pulse animates only while the marker is visible.
        if (!goBuildChk.activeInHierarchy)
            return;

        // fTime gains 2 per unscaled second and wraps at 1, so one pulse lasts half a second and
        // keeps running even when the time scale is zero.
        fTime += Time.unscaledDeltaTime * 2.0f;
        if(fTime > 1.0f)
            fTime -= 1.0f;

        // sin(fTime·π) rises from 0 to 1 and back, so the scale swings between 1× and 1.2× the
        // base; at fTime 0.5 it is 1.2 × vBuildChkScale.
        goBuildChk.transform.localScale = vBuildChkScale * (1 + Mathf.Sin(fTime * Mathf.PI) * 0.2f);

    }
    
    private void LateUpdate()
    {
        // Consumes the flag set by MonsterBatch. The sound always plays; the particle plays at the
        // room only while the main view is focused.
        if(bMonsterBatch)
        {
            UIMgr.PlaySoundOneShot("se_101_onbattle");
            
            if (pageDefence.obj.isFocusedMain)
                ParticleMgr.Play("Spawn", scRoom.transform.position);
            bMonsterBatch = false;
        }       
    }
     
    /// <summary>
    /// The route starts at the tile centre. Waypoints are skipped if they equal the current point
    /// or are a start position. A waypoint to the right of the current point is skipped with
    /// probability GC.fHeroRoamingRate. A waypoint shared with the MW room's area ends the route at
    /// once.
    /// </summary>
    public List<Vector3> GetMovePoint(Vector2 vNowPoint)
    {
        List<Vector3> listMove = new List<Vector3>();
        List<Vector3> listNear = new List<Vector3>();

        listMove.Add(vCenterWorld);
        for (int i = 0; i < listWayPointPos.Count; ++i)
        {
            if (listWayPointPos[i].Equals(vNowPoint))
                continue;

            if (pageDefence.obj.dictStartPos.ContainsValue(listWayPointPos[i]) == true)
                continue;


            if (vNowPoint.x < listWayPointPos[i].x 
                && UnityEngine.Random.Range(0.0f, 1.0f) < GC.fHeroRoamingRate)
                continue;
            
            if(pageDefence.obj.MWRoom.scArea.listWayPointPos.Contains(listWayPointPos[i]))
            {
                listMove.Add(listWayPointPos[i]);

                return listMove;
            }

            listNear.Add(new Vector3(listWayPointPos[i].x, listWayPointPos[i].y, 0));
        }

        // This second pass drops the random skip, so the random skips alone cannot leave the hero
        // without an exit.
        if(listNear.Count == 0)
        {
            for (int i = 0; i < listWayPointPos.Count; ++i)
            {
                if (listWayPointPos[i].Equals(vNowPoint))
                    continue;

                if (pageDefence.obj.dictStartPos.ContainsValue(listWayPointPos[i]) == true)
                    continue;


                if (pageDefence.obj.MWRoom.scArea.listWayPointPos.Contains(listWayPointPos[i]))
                {
                    listMove.Add(listWayPointPos[i]);

                    return listMove;
                }

                listNear.Add(new Vector3(listWayPointPos[i].x, listWayPointPos[i].y, 0));
            }
        }
        


        // When every waypoint is the current point or a start position, the hero turns back to
        // the current point; without even that, the route ends at the tile centre.
        if (listNear.Count == 0 && listWayPointPos.Contains(vNowPoint))
            listNear.Add(new Vector3(vNowPoint.x, vNowPoint.y, 0));
        if (listNear.Count == 0)
            return listMove;
        // Picks one candidate uniformly at random.
        Vector3 vNear = listNear[UnityEngine.Random.Range(0, listNear.Count)];
        
        if (scRoom != null)
        {
            // Inserts the room's entry point at the same index as the chosen waypoint, between the
            // centre and the exit.
            listMove.Add(scRoom.listRoomInoutPos[listWayPointPos.IndexOf(new Vector2(vNear.x, vNear.y))]);

        }

        listMove.Add(vNear);
        
        return listMove;
    }

    /// <summary>
    /// Returns the room entry point at the index of the matching waypoint, ignoring z, or
    /// Vector2.zero when no waypoint matches. It needs scRoom to be set once a match is found.
    /// </summary>
    public Vector2 GetNearRoomInoutPos(Vector3 vAreaInout)
    {
        Vector2 vPos = new Vector2(vAreaInout.x, vAreaInout.y);
        for (int i = 0; i < listWayPointPos.Count; ++i)
        {
            if (listWayPointPos[i].Equals(vPos))
            {
                return scRoom.listRoomInoutPos[i];
            }
        }
        return Vector2.zero;
    }
    
    /// <summary>
    /// The automatic path skips refreshing and re-sorting the batch list.
    /// </summary>
    public void OnAutoMonsterBatch()
    {
        bAutoBatch = true;
        MonsterBatch(false);
    }
    /// <summary>
    /// Needs scRoom to be set. A room that is not a fight room, or not open for placement, gets a
    /// message; an empty list or a selection out of range returns silently.
    /// </summary>
    public void MonsterBatch(bool bRefreshList = true)
    {
        if (!scRoom.eType.Equals(RoomType.eFight))
        {
            UIMgr.SetMsg(BData.GetStrings("UI0084"), true); 

            bAutoBatch = false;
            return; 
        }
        if (!scRoom.isPossibleBatch)
        {
            UIMgr.SetMsg(BData.GetStrings("UI0044"), true);  

            return;
        }
        
        if (pageDefence.obj.listNonLocPlayerMon.Count == 0)
        {
            return;
        }

        if (pageDefence.obj.nSelectBatchMonsterPos < 0)
        {
            return;
        }
        
        if (pageDefence.obj.listNonLocPlayerMon.Count == 0)
        {
            return;
        }
        
        if (pageDefence.obj.nSelectBatchMonsterPos >= pageDefence.obj.listNonLocPlayerMon.Count)
        {
            return;
        }       

        // The selected monster is bound to this area and removed from the unplaced list.
        PlayerMonsterData scPlayerMon = pageDefence.obj.listNonLocPlayerMon[pageDefence.obj.nSelectBatchMonsterPos]; 
        

        scPlayerMon.uBattleArea = uAreaUID;
        pageDefence.obj.listNonLocPlayerMon.Remove(scPlayerMon);   
        
        // Clamps the selection after removal: with 3 monsters and index 2, the count drops to 2
        // and the index to 1; an emptied list gives -1, which the earlier check then rejects.
        if (pageDefence.obj.nSelectBatchMonsterPos >= pageDefence.obj.listNonLocPlayerMon.Count)
            pageDefence.obj.nSelectBatchMonsterPos = pageDefence.obj.listNonLocPlayerMon.Count - 1;
        
        if(bRefreshList)
        {
            pageDefence.obj.RefreshBatchMonster();
            pageDefence.obj.RefreshBatchMonsterListSort(true);
        }
        
        // Consumed by LateUpdate on this frame to play the spawn feedback once.
        bMonsterBatch = true;   
        
        // Placing a monster marks the eSurvivalNoMonster quest as failed.
        GC.SetQuestFail(QuestType.eSurvivalNoMonster);
         
        bAutoBatch = false;
    }
    
    public void OnMouseDown()
    {
        vTouchStartPos = Input.mousePosition;
    }

    public void OnMouseUpAsButton()
    {
        // Movement over 10 pixels on either axis counts as a drag; a press at x = 100 and release
        // at x = 111 is ignored.
        if(vTouchStartPos.x + 10 < Input.mousePosition.x || vTouchStartPos.x - 10 > Input.mousePosition.x)
            return; 
        if(vTouchStartPos.y + 10 < Input.mousePosition.y || vTouchStartPos.y - 10 > Input.mousePosition.y)
        return; 
        
    
        
        // Clicks only act while the defence page exists and its main view is focused.
        if (pageDefence.obj == null)
            return; 
        if (pageDefence.obj != null && !pageDefence.obj.isFocusedMain)
            return;
        
        
        // Pointer 0, pointer -1 (the left mouse button) and the first touch's finger are each
        // checked; if any is over UI, the click is dropped.
        if (EventSystem.current.IsPointerOverGameObject(0))
        {
            return;
        }
        if (EventSystem.current.IsPointerOverGameObject(-1))
        {
            return;
        }
        if (Input.touchCount > 0)
        {
            if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
            {
                return;
            }
        }

            
        // Build mode: a dark road is left alone, a shrine shows a message, and any other tile
        // becomes the build target with its marker shown.
        if (GC.eDungeonUIType.Equals(UIActionType.eDungeonSet))
        {             
            if (scRoom == null || !scRoom.eRoom.Equals(RoomKey.eDarkRoad))
                pageDefence.obj.itemRightCard.gameObject.SetActive(false);
            
            if(scRoom != null && scRoom.eRoom.Equals(RoomKey.eDarkRoad))
                return; 
            
            if (scRoom != null && BData.GetRoom(scRoom.eRoom).eRoomType == RoomType.eShrine)
            {
                UIMgr.SetMsg(BData.GetStrings("UI0102"), true); 
                return;
            }
            
            pageDefence.obj.itemLeftCard.gameObject.SetActive(false);


            pageDefence.obj.SetBuildArea(uAreaUID);
            goBuildChk.SetActive(true);
        }

        else if (GC.eDungeonUIType.Equals(UIActionType.eMonsterSet) && scRoom != null)
        {
            MonsterBatch(); 
        }
        else if (GC.eDungeonUIType.Equals(UIActionType.eRoomSpecialModi) && scRoom != null)
        {
            if(scRoom.eRoom.Equals(RoomKey.eDarkRoad))
                return; 
            if (BData.GetRoom(scRoom.eRoom).eRoomType == RoomType.eShrine)
                return; 
            
            
            // Modification and exchange only accept tiles whose marker is already shown; exchange
            // also skips tiles already selected.
            if(goBuildChk.activeSelf)
                pageDefence.obj.SelectSpecialModiMaterial(uAreaUID); 

        }
        else if (GC.eDungeonUIType.Equals(UIActionType.eRoomExchange) && scRoom != null)
        {
            if(scRoom.eRoom.Equals(RoomKey.eDarkRoad))
                return; 
            if (BData.GetRoom(scRoom.eRoom).eRoomType == RoomType.eShrine)
                return;

            if (goBuildChk.activeSelf && pageDefence.obj.dictSelectRoomExchange.ContainsKey(uAreaUID) == false)
                pageDefence.obj.SelectExchangeRoom(uAreaUID);
        }
        else if (GC.eDungeonUIType.Equals(UIActionType.eRoomUpgrade))
        {
            pageDefence.obj.SelectRoomUpgrade(uAreaUID);
        }
        else if (GC.eDungeonUIType.Equals(UIActionType.eNone))
        {
            // The info card shows the player's data for this tile only when a room with a key
            // other than eNone is placed; otherwise it gets null.
            if(scRoom != null && scRoom.eRoom != RoomKey.eNone && scRoom.eRoom != RoomKey.eNone)
                pageDefence.obj.SettingLeftCard(ItemType.eRoom, GC.GetPlayerAreaData(uAreaUID));
            else
                pageDefence.obj.SettingLeftCard(ItemType.eRoom, null);  
            
        }
    }

    public void SetCollider(bool bEnable)
    {
        boxCollider.enabled = bEnable; 
        
    }
}
