/*
 * A torture tool slot. It always shows the tool icon. When player torture data is given, it also
 * shows the prisoner and monster icons and a day countdown. The three tooltip methods show names
 * through the PopupTortureTool singleton. The prisoner and monster tooltips do nothing when no
 * player data was given.
 */
using UnityEngine;
using UnityEngine.UI;
using CALMENO;

public class ScrollItemTortureTool : MonoBehaviour {

    public Image imgTorture;
    public Image imgPrisoner;
    public Image imgMonster;
    public Text textDDay;

    public GameObject goChain;
    public GameObject goChain2;

    public GameObject goPrisonerSlot;
    public GameObject goMosnterSlot;
    public GameObject goCalenderSlot;

    TortureToolKey eKey;
    PlayerTortureData dataPlayer;

    public void Init(TortureToolKey _eKey, PlayerTortureData _dataPlayer = null)
    {
        eKey = _eKey;
        dataPlayer = _dataPlayer;
        // The prisoner and monster slots are shown only when player data is given.
        goPrisonerSlot.SetActive(_dataPlayer != null);
        goMosnterSlot.SetActive(_dataPlayer != null);

        // Cleared first so a slot reused without player data shows no leftover countdown.
        textDDay.text = "";

        imgTorture.sprite = BData.GetTortureToolData(eKey).icon;       

        if (dataPlayer != null)
        {
            imgPrisoner.sprite = BData.GetUnit(GC.GetPlayerPrisoner(dataPlayer.uPrisonerID).sID).imgIcon;
            imgMonster.sprite = BData.GetUnit(GC.GetPlayerMonster(dataPlayer.uTortureMonsterID).sID).imgIcon;

            // The countdown is end day minus current day. For example, nEndDay 12 on day 9 gives
            // "D-3". The "N0" format adds group separators for large values.
            textDDay.text = "D-" + ((int)dataPlayer.nEndDay - GC.nRefDay).ToString("N0");
        }

        gameObject.SetActive(true);
    }

    public void ShowTortureToolTooltip()
    {
        PopupTortureTool.single.ShowTooltip(BData.GetStrings("ui_torturetool") + " : " + BData.GetTortureToolData(eKey).strName, BData.GetTortureToolData(eKey).strDesc, this.imgTorture.rectTransform);
    }

    public void ShowPrisonerTooltip()
    {
        // Without player data there is no prisoner to look up, so the tooltip is skipped.
        if (dataPlayer == null)
            return;        

        PopupTortureTool.single.ShowTooltip(BData.GetStrings("ui_prisoner") + " : " + BData.GetUnit(GC.GetPlayerPrisoner(dataPlayer.uPrisonerID).sID).strName, "", this.imgPrisoner.rectTransform);
    }

    public void ShowTortureMosnterTooltip()
    {
        if (dataPlayer == null)
            return;

        // The label for the monster tooltip comes from the "UI0012" string key.
        PopupTortureTool.single.ShowTooltip(BData.GetStrings("UI0012") + " : " + BData.GetUnit(GC.GetPlayerMonster(dataPlayer.uTortureMonsterID).sID).strName, "", this.imgMonster.rectTransform);
    }
}
