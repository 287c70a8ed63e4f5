
/*
 * Binds a menu entry to a key and shows the icon of the unit that key's entry refers to; clicking
 * only plays a sound.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;



public class MawangMenuElt : MonoBehaviour
{
    public CALMENO.MawangKey eID;
    public Image imgMawang;

    public void SetMawang(CALMENO.MawangKey _eID)
    {
        eID = _eID;

        imgMawang.sprite = ResourceMgr.GetMWSprite(BData.GetUnit(BData.GetMawang(eID).sMonID).strIcon);
    }

    public void OnClick()
    {
		UIMgr.PlaySoundOneShot("DropScroll02");
    }
}
