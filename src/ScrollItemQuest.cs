/*
 * Shows one quest row. nPlayerStep is the player's completed step count and indexes listMax and
 * listReward, clamped to the last entry once every step is done. InitItem fills the label,
 * progress gauge, reward, icon and status marks; CompleteQuest claims the reward once GC reports
 * full progress, hides the row and refreshes the quest popup.
 */
using UnityEngine;
using UnityEngine.UI;
using CALMENO;

public class ScrollItemQuest : MonoBehaviour
{
    public Text txtName;
    public Text txtQuestVal;
    public Image imgQuestRate;
    public Text txtQuestReward;
    public Button btnQuestReward;
    public Image imgQuestIcon;
    public Image imgMaseog;
    public RectTransform rtGageMask;
    public CanvasGroup cg;
    public Image imgCompleteChk;
    public QuestData data;
    int nPlayerStep;

    /// <summary>
    /// A quest with 3 steps and nPlayerStep 3 is complete, and its target and reward then come from
    /// index 2.
    /// </summary>
    bool bPlayerComplete { get { return data.listMax.Count <= nPlayerStep; } }
    bool bQuestFail { get { return GC.CheckQuestFail(data.eType); } }

    public void InitItem(QuestData data)
    {
        this.data = data;
        nPlayerStep = GC.GetPlayerQuestCompleteStep(data.eType);
        int nMax = bPlayerComplete ? data.listMax[data.listMax.Count - 1] : data.listMax[nPlayerStep];
        int nReward = bPlayerComplete ? data.listReward[data.listMax.Count - 1] : data.listReward[nPlayerStep];

        string str = string.Empty;
        // Difficulty 0 uses one label, 1 to 10 append the number, and 11 to 20 use another label
        // with the number minus 10 (13 shows 3); any other value leaves the brackets empty.
        if (data.nDifficult == 0)
        {
            str = BData.GetStrings("UI0191");
        }
        else if (1 <= data.nDifficult && data.nDifficult <= 10)
        {
            str = BData.GetStrings("UI0192") + " " + data.nDifficult.ToString("N0");
        }
        else if (11 <= data.nDifficult && data.nDifficult <= 20)
        {
            str = BData.GetStrings("UI0305") + " " + (data.nDifficult - 10).ToString("N0");
        }

        // The "[V1]" placeholder in the description is replaced with the current step's target.
        txtName.text = "[" + str + "] " + data.strDesc.Replace("[V1]", nMax.ToString());
        txtQuestReward.text = nReward.ToString();
        imgQuestIcon.sprite = ResourceMgr.GetQuestIcon(data.eType + "_" + nMax);

        // The rate sets the gauge width through anchorMax.x and enables the reward button at 1 or
        // more.
        float fRate = bPlayerComplete ? 1f : GC.CheckQuest(this.data, nPlayerStep);
        rtGageMask.anchorMax = new Vector2(fRate, rtGageMask.anchorMax.y);
        txtQuestVal.text = "(" + (bPlayerComplete ? nMax.ToString("N0") : GC.GetQuestStatus(data).ToString("N0")) + "/" + nMax.ToString("N0") + ")";
        btnQuestReward.interactable = fRate >= 1f;

        imgMaseog.sprite = fRate >= 1f ? ResourceMgr.GetEtcSprite("maseog") : ResourceMgr.GetEtcSprite("maseog_b");
        cg.alpha = bPlayerComplete ? 0.3f : 1f;
        // A check mark shows when the quest is complete, a cross when GC reports it failed,
        // otherwise no mark.
        if (fRate >= 1f && bPlayerComplete)
        {
            imgCompleteChk.gameObject.SetActive(true);
            imgCompleteChk.sprite = ResourceMgr.GetEtcSprite("blushv");
        }
        else if (bQuestFail)
        {
            imgCompleteChk.gameObject.SetActive(true);
            imgCompleteChk.sprite = ResourceMgr.GetEtcSprite("blushx");
        }
        else
        {
            imgCompleteChk.gameObject.SetActive(false);
        }
        this.gameObject.SetActive(true);
    }

    public void CompleteQuest()
    {
        if (GC.CheckQuest(data) >= 1f)
        {
            GC.CompleteQuest(data);
            this.gameObject.SetActive(false);
            PopupQuest.single.RefreshQuestList();
        }
    }
}
