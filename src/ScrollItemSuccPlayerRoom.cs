/*
 * A succession list entry for a player room. It shows the room card with its button disabled, plus
 * a state badge. The badge is chosen from nState and the room's bInherit flag, the same way as for
 * monsters.
 */
using UnityEngine;
using UnityEngine.UI;
using CALMENO;

public class ScrollItemSuccPlayerRoom : MonoBehaviour {

    public ScrollItemCard itemCard;
    public Image imgState;
    public PlayerAreaData data;    

    public void InitItem(PlayerAreaData _data, int nState = 0)
    {
        this.data = _data;
        // SetState reads data.eRoomID, so data is assigned first.
        SetState(nState);

        itemCard.InitRoomCard(CardCmd.eRoomSucc, this.data, false, 0, 0f, 0.8f);       

        itemCard.btnCard.enabled = false;
        gameObject.SetActive(true);
    }

    public void SetState(int nState)
    {
        if (imgState != null)
        {
            // The badge is hidden only when nState is 0 and the room can be inherited.
            imgState.gameObject.SetActive(!(nState == 0 && BData.GetRoom(data.eRoomID).bInherit));
            // A room that cannot be inherited always gets the gray "succession_x" badge. Otherwise
            // 1 gives orange "succession" and 2 gives blue "keep". Other non-zero states keep the
            // previous sprite.
            if (!BData.GetRoom(data.eRoomID).bInherit)
            {
                imgState.sprite = ResourceMgr.GetEtcSprite("succession_x");
                imgState.color = Color.gray;
            }
            else if (nState == 1)
            {
                imgState.sprite = ResourceMgr.GetEtcSprite("succession");
                imgState.color = new Color(255.0f / 255.0f, 102.0f / 255.0f, 0.0f / 255.0f);
            }
            else if (nState == 2)
            {
                imgState.sprite = ResourceMgr.GetEtcSprite("keep");
                imgState.color = new Color(0.0f / 255.0f, 140.0f / 255.0f, 189.0f / 255.0f);
            }
        }
    }
}
