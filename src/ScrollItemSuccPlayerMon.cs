/*
 * A succession list entry for a player monster. It shows the monster's card with its button
 * disabled, plus a state badge. The badge is chosen from nState and the unit's bInherit flag.
 */
using UnityEngine;
using UnityEngine.UI;
using CALMENO;

public class ScrollItemSuccPlayerMon : MonoBehaviour {

    public ScrollItemCard itemCard;
    public Image imgState;
    public PlayerMonsterData data;    
    
    public void InitItem(PlayerMonsterData _data, int nState = 0)
    {
        this.data = _data;
        // SetState reads data.sID, so data must be assigned first.
        SetState(nState);

        itemCard.InitUnitCard(CardCmd.eMonSucc, this.data, null, false, 0, 0, 0, 0, -1f, 0.8f, null, null);
        

        itemCard.btnCard.enabled = false;
        gameObject.SetActive(true);
    }

    public void SetState(int nState)
    {
        if (imgState != null)
        {
            // The badge is hidden only when nState is 0 and the unit can be inherited.
            imgState.gameObject.SetActive(!(nState == 0 && BData.GetUnit(data.sID).bInherit));
            // A unit that cannot be inherited always gets the gray "succession_x" badge whatever
            // nState is. With inheritance, 1 gives orange "succession" and 2 gives blue "keep".
            // Any other non-zero state leaves the previous sprite.
            if (!BData.GetUnit(data.sID).bInherit)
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
