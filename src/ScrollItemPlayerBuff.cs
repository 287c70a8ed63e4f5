/*
 * Shows one buff's icon, its count with group separators and a pick marker, skipping keys absent
 * from BData.dictBuff without activating the item.
 */
using UnityEngine;
using UnityEngine.UI;
using CALMENO;

public class ScrollItemPlayerBuff : MonoBehaviour
{
    public Image imgBuffIcon;
    public Text textBuffCnt;
    public Image imgPick;
    public BuffKey eKey;

    public void Refresh(BuffKey eKey, long nCnt, bool bPick = false)
    {
        if (!BData.dictBuff.ContainsKey(eKey))
            return;

        this.gameObject.SetActive(true);
        this.eKey = eKey;

        imgBuffIcon.sprite = BData.GetBuff(eKey).icon;
        textBuffCnt.text = nCnt.ToString("N0");
        imgPick.gameObject.SetActive(bPick);
    }
}
