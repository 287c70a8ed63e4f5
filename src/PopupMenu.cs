/*
 * In-run menu page whose entries open other pages or forward to the defence page. Awake labels
 * every entry with a localized string, and Start locks the monster and prisoner entries while the
 * dungeon UI is in battle mode. Each handler plays the click sound first, except the three
 * confirmation actions, which open a yes/no message instead. Escape and OnClose remove this page.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class PopupMenu : UIPage
{
    #region UI
    public RectTransform rtBG;

    public ScrollItemMenu itemMonster;
    public ScrollItemMenu itemBattleInfo;
    public ScrollItemMenu itemPrisoner;
    public ScrollItemMenu itemTortureTool;
    public ScrollItemMenu itemRecipe;
    public ScrollItemMenu itemDifficult;
    public ScrollItemMenu itemQuest;
    public ScrollItemMenu itemRelic;
    public ScrollItemMenu itemOption;

    public ScrollItemMenu itemGiveUp;
    public ScrollItemMenu itemGotoTitle;
    public ScrollItemMenu itemExit;
    public ScrollItemMenu itemBook;

    #endregion

    protected override void Awake()
    {
        base.Awake();

        itemMonster.Init(BData.GetStrings("UI0112"));
        itemBattleInfo.Init(BData.GetStrings("ui_battleinfo"));
        itemPrisoner.Init(BData.GetStrings("ui_have_prisoner"));
        itemTortureTool.Init(BData.GetStrings("ui_torturetool"));
        itemRecipe.Init(BData.GetStrings("UI0294"));
        itemDifficult.Init(BData.GetStrings("UI0347"));
        itemQuest.Init(BData.GetStrings("UI0047"));
        itemRelic.Init(BData.GetStrings("UI0200"));
        itemOption.Init(BData.GetStrings("UI0119"));

        itemGiveUp.Init(BData.GetStrings("UI0142"));
        itemGotoTitle.Init(BData.GetStrings("UI0135"));
        itemExit.Init(BData.GetStrings("UI0120"));
        itemBook.Init(BData.GetStrings("ui_book"));

        // The exit entry is always made visible and the background is given a fixed height of 600.
        itemExit.gameObject.SetActive(true);
        rtBG.sizeDelta = new Vector2(rtBG.sizeDelta.x, 600);
    }
    protected override void Start()
    {
        base.Start();
        UIMgr.PlaySoundOneShot("DropScroll02");

        // Monster and prisoner lists cannot be opened during battle; in any other UI state they
        // are re-enabled.
        if(GC.eDungeonUIType == CALMENO.UIActionType.eBattle)
        {
            itemMonster.interactable = false;
            itemPrisoner.interactable = false;
        }
        else
        {
            itemMonster.interactable = true;
            itemPrisoner.interactable = true;
        }
    }
    protected override void Update()
    {
        base.Update();
        if(Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this)
        {
            OnClose();
        }
    }

    public void OnClick()
    {
        UIMgr.PlaySoundOneShot("Pickup&Clicks114_btClick");
    }
    public void ShowTortureToolList()
    {
        OnClick();
        UIMgr.AddPage("PopupTortureTool");
    }
    public void ShowMonsterList()
    {
        OnClick();
        PopupCardList popup = UIMgr.AddPage("PopupCardList") as PopupCardList;
        popup.Init(GC.GetPlayerMonsterList(), true);
    }
    /// <summary>
    /// Handlers that forward to pageDefence do nothing but the click sound when no defence page
    /// exists.
    /// </summary>
    public void ShowBattleInfo()
    {
        OnClick();

        if(pageDefence.obj != null)
        {
            pageDefence.obj.ShowBattleInfo();
        }
    }
    public void ShowPrisonerList()
    {
        OnClick();
        PopupCardList popup = UIMgr.AddPage("PopupCardList") as PopupCardList;
        popup.Init(GC.GetPlayerPrisonerList());
    }
    public void ShowRecipe()
    {
        OnClick();
        if(pageDefence.obj != null)
        {
            pageDefence.obj.OnClickRecipeMenu();
        }
    }

    public void ShowDifficult()
    {
        OnClick();
        if(pageDefence.obj != null)
        {
            pageDefence.obj.OnClickDifficultMenu();
        }
    }

    public void ShowQuest()
    {
        OnClick();

        if(pageDefence.obj != null)
        {
            pageDefence.obj.OnClickQuestInvenMenu();
        }
    }

    public void ShowOption()
    {
        OnClick();
        UIMgr.AddPage("PopupOption");
    }

    public void ShowBook()
    {
        OnClick();
        PopupBook popup = UIMgr.AddPage("PopupBook") as PopupBook;
        popup.Init(false);
    }

    /// <summary>
    /// Each confirmation passes a key together with its localized prompt, and none of them plays
    /// the click sound.
    /// </summary>
    public void GotoMain()
    {
        UIMgr.GetMsg().SetYesNo("GoToMain", BData.GetStrings("UI0136"));
    }

    public void OnQuit()
    {
        UIMgr.GetMsg().SetYesNo("Quit", BData.GetStrings("UI0131"));
    }

    public void OnRetire()
    {
        UIMgr.GetMsg().SetYesNo("Retire", BData.GetStrings("UI0143"));
    }

    public void ShowRelic()
    {
        OnClick();

        if(pageDefence.obj != null)
        {
            pageDefence.obj.OnClickRelicInvenMenu();
        }
    }
    /// <summary>
    /// Plays the click sound, then removes the top page, as Escape does while this menu has focus.
    /// </summary>
    public void OnClose()
    {
        OnClick();
        UIMgr.RemoveTop();
    }
}
