/*
 * A world thumbnail cell. In blind mode a world that is not unlocked is drawn black. Locked worlds
 * show a lock icon, and the rest show an unknown icon.
 */
using UnityEngine;
using UnityEngine.UI;
using CALMENO;

public class ScrollItemWorld : MonoBehaviour {

    public Image imgWorldThumb;
    public Image imgUnknown;
    public Image imgLock;

    [HideInInspector]
    public WorldKey eKey;
    public bool bBlind;
    protected bool bUnlock;
    protected bool bLock;

    /// <summary>
    /// True when not in blind mode, or when the world has been unlocked.
    /// </summary>
    public bool isViewable
    {
        get
        {
            return bBlind == false || bUnlock;
        }        
    }

    public void Init(WorldKey _eKey, bool isBlind = false)
    {
        this.eKey = _eKey;

        var worldData = BData.GetWorld(eKey);
        bBlind = isBlind;
        // bUnlock holds only for worlds with the bLock flag that are in listUnlockWorld. bLock
        // holds only in blind mode, for a flagged world not yet unlocked.
        bUnlock = worldData.bLock && BData.listUnlockWorld.Contains(worldData);
        bLock = isBlind && worldData.bLock && (BData.listUnlockWorld.Contains(worldData) == false);

        imgWorldThumb.sprite = BData.GetWorld(eKey).sprite;
        imgWorldThumb.color = (isBlind && !bUnlock) ? Color.black : Color.white;
        
        // The unknown icon appears for blind worlds that have no bLock flag. Such a world also
        // stays black, because bUnlock is false for it.
        imgUnknown.gameObject.SetActive(isBlind && !bLock && !bUnlock);
        imgLock.gameObject.SetActive(bLock);

        gameObject.SetActive(true);
    }    
}
