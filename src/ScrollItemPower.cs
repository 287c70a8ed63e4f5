/*
 * Shows one power's thumbnail from BData.GetPower with a lock overlay, then activates the slot.
 */
using UnityEngine;
using UnityEngine.UI;
using CALMENO;

public class ScrollItemPower : MonoBehaviour
{
    public Image imgThumb;
    public Image imgFrame;
    public Image imgLock;
    public PowerKey eKey;

    public void InitItem(PowerKey _eKey, bool bLock)
    {
        eKey = _eKey;
        imgThumb.sprite = BData.GetPower(eKey).sprite;
        imgLock.gameObject.SetActive(bLock);
        this.gameObject.SetActive(true);
    }
}
