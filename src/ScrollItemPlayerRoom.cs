/*
 * Shows one room slot, either as an empty placeholder with its icon and frame hidden or filled
 * with the room icon from BData.GetRoom.
 */
using UnityEngine;
using UnityEngine.UI;
using CALMENO;

public class ScrollItemPlayerRoom : MonoBehaviour
{
    public Image imgRoomIcon;
    public Image imgFrame;
    public Image imgBG;
    public PlayerAreaData data;

    public void ItemActive()
    {
        if (imgBG != null)
        {
            // Color takes 0 to 1 components, so dividing by 255 gives the light warm tone (255,
            // 237, 198); the background is hidden when empty and shown when filled.
            imgBG.color = new Color(255f / 255f, 237f / 255f, 198f / 255f);
            imgBG.gameObject.SetActive(false);
        }
        this.gameObject.SetActive(true);
        imgRoomIcon.gameObject.SetActive(false);
        imgFrame.gameObject.SetActive(false);
    }

    public void InitItem(PlayerAreaData _data)
    {
        data = _data;
        imgRoomIcon.gameObject.SetActive(true);
        imgFrame.gameObject.SetActive(true);
        imgRoomIcon.sprite = BData.GetRoom(data.eRoomID).imgRoom;
        if (imgBG != null)
        {
            imgBG.color = new Color(255f / 255f, 237f / 255f, 198f / 255f);
            imgBG.gameObject.SetActive(true);
        }
        this.gameObject.SetActive(true);
    }
}
