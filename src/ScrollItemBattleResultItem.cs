/*
 * Shows one unit or room icon in the battle result, with before-and-after experience bars. Each
 * Init records the level and experience, applies the gain through GC and reads the result back
 * from the same data object. It then turns the old and new experience into fractions of the
 * requirement at their levels, and those fractions set anchorMax.x on the two bar rects.
 */
using CALMENO;
using UnityEngine;
using UnityEngine.UI;

public class ScrollItemBattleResultItem : MonoBehaviour 
{
	public CanvasGroup cg;

	public Image imgThumb;
	public Image imgCrown;

	public Image imgFrame;
	public Image imgBG;

	public RectTransform rtCalcExp;
	public RectTransform rtDefExp;
    
	public Text textCalcLv;

	[HideInInspector] public bool bAniEnd;

    private int nDefLevel;
    private long nDefExp;

    private int nCalcLevel;
    private long nCalcExp;

    private double dCalcPer;
    private double dDefPer;

    private string strName;

    private float fParentSizeX;

    public void InitUnit(PlayerMonsterData data, long nExp)
    {
		imgFrame.sprite = ResourceMgr.GetEtcSprite("frame_gold");
		imgBG.gameObject.SetActive(false);

        nDefLevel = (int)data.nLevel;
        nDefExp = data.nNewExp;

        GC.AddExpPlayerMonster(data, nExp);

        // Keeps levelling up while the stored experience meets the need at the current level, so
        // one large gain can cross several levels.
        while (GC.CalcNeedExpMonster((int)data.nLevel, data.byGrade) <= data.nNewExp)
        {
            GC.LevelUpPlayerMonster(data, true);
        }

        nCalcLevel = (int)data.nLevel;
        nCalcExp = data.nNewExp;

        // The old-progress bar is emptied when any level was gained; otherwise it shows the old
        // experience over the old level's need. Example: 50 of 100 rising to 80 without a level-up
        // gives 0.5 and 0.8.
        dDefPer = (float)(nCalcLevel - nDefLevel > 0 ? 0 : (double)nDefExp / GC.CalcNeedExpMonster(nDefLevel, data.byGrade));
        dCalcPer = (double)nCalcExp / GC.CalcNeedExpMonster(nCalcLevel, data.byGrade);

        // The level is shown as nLevel plus one, so a stored 3 reads as 4.
        textCalcLv.text = (nCalcLevel + 1).ToString("N0");

        rtCalcExp.anchorMax = new Vector2((float)dCalcPer, 1);
        rtDefExp.anchorMax = new Vector2((float)dDefPer, 1);

        // Zero offsets make each bar span exactly its anchors, so its width is that fraction of
        // the parent.
        rtCalcExp.offsetMax = Vector2.zero;
        rtCalcExp.offsetMin = Vector2.zero;

		rtDefExp.offsetMax = Vector2.zero;
		rtDefExp.offsetMin = Vector2.zero;

        strName = BData.GetUnit(data.sID).strName;

		// The MW unit uses its skin icon only when a skin is set and matches its sID.
		if (data == GC.current.dataMW && GC.current.dataMW.eSkinKey != UnitSkinKey.eNone && GC.IsSkinMatch(GC.current.dataMW.eSkinKey, GC.current.dataMW.sID))
		{
			imgThumb.sprite = BData.GetUnitSkinData(GC.current.dataMW.eSkinKey).imgIcon;
		}
		else
		{
			imgThumb.sprite = BData.GetUnit(data.sID).imgIcon;
		}

		imgThumb.rectTransform.offsetMax = new Vector2(-10, -10);
		imgThumb.rectTransform.offsetMin = new Vector2(10, 10);

		imgCrown.gameObject.SetActive(data.uID == 0);

		cg.alpha = 1;
    }

    public void InitRoom(PlayerAreaData data, long nExp)
    {
		gameObject.SetActive(true);

		imgFrame.sprite = ResourceMgr.GetEtcSprite("frame_purple");
		imgBG.gameObject.SetActive(true);
		imgBG.color = new Color(255f / 255f, 237f / 255f, 198f / 255f);

        nDefLevel = (int)data.nLevel;
        nDefExp = data.nNewExp;

        GC.AddExpPlayerRoom(data, nExp);
        GC.AutoLevelUpRoom(data);
        
        nCalcExp = data.nNewExp;
        nCalcLevel = (int)data.nLevel;

        // Unlike the unit case, the old bar keeps its ratio at the old level even when the room
        // levelled up.
        dDefPer = (float)nDefExp / GC.CalcNeedExpRoom(data.eRoomID, nDefLevel);
        dCalcPer = (float)nCalcExp / GC.CalcNeedExpRoom(data.eRoomID, nCalcLevel);

        textCalcLv.text = (nCalcLevel + 1).ToString("N0");

        rtCalcExp.anchorMax = new Vector2((float)dCalcPer, 1);
        rtDefExp.anchorMax = new Vector2((float)dDefPer, 1);
        rtCalcExp.offsetMax = Vector2.zero;
        rtCalcExp.offsetMin = Vector2.zero;

		rtDefExp.offsetMax = Vector2.zero;
		rtDefExp.offsetMin = Vector2.zero;

        strName = BData.GetRoom(data.eRoomID).strName;
        imgThumb.sprite = BData.GetRoom(data.eRoomID).imgRoom;

		imgThumb.rectTransform.offsetMax = new Vector2(-20, -20);
		imgThumb.rectTransform.offsetMin = new Vector2(20, 20);

		cg.alpha = 1;

		imgCrown.gameObject.SetActive(false);
	}
}
