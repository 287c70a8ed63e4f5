/*
 * Shows one relic slot, either as an empty placeholder with its icon, frame and optional black
 * background hidden, or filled with the relic's sprite and the background shown.
 */
using UnityEngine;
using UnityEngine.UI;
using CALMENO;

public class ScrollItemRelic : MonoBehaviour
{
    public Image imgRelicIcon;
    public Image imgFrame;
    public Image imgBG;
    public RelicData data;

    public void ItemActive()
    {
        if (imgBG != null)
        {
            imgBG.color = Color.black;
            imgBG.gameObject.SetActive(false);
        }
        this.gameObject.SetActive(true);
        imgRelicIcon.gameObject.SetActive(false);
        imgFrame.gameObject.SetActive(false);
    }

    public void InitItem(RelicData _data)
    {
        data = _data;
        imgRelicIcon.gameObject.SetActive(true);
        imgFrame.gameObject.SetActive(true);
        imgRelicIcon.sprite = _data.sprite;
        if (imgBG != null)
        {
            imgBG.color = Color.black;
            imgBG.gameObject.SetActive(true);
        }
        this.gameObject.SetActive(true);
    }
}
