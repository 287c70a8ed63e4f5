/*
 * Holds one power key and shows that power's sprite from BData on its image.
 */
using CALMENO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;


public class PowerMenuElt : MonoBehaviour
{
    public PowerKey eID;
    public Image imgPower;

    public void SetPower(CALMENO.PowerKey _eID)
    {
        this.eID = _eID;
        this.imgPower.sprite = BData.GetPower(eID).sprite;
    }

    public void OnClick()
    {}

}
