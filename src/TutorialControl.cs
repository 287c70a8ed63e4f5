/*
 * Drives a paged tutorial panel. ShowTutorial fills a list of text pages for the chosen kind,
 * using strings looked up by key through BData.GetStrings, and for one kind also a matching list
 * of sprites. It then shows the first page and decides whether Next is visible. The Next and Back
 * handlers move one shared page index through those lists, swap text, image and alignment, and
 * toggle the buttons. They close the panel when the index leaves the range. ClickTutorialButton
 * reopens the kind that was shown last.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialControl : FontMgr
{
    public GameObject goTutorial;
    public GameObject goTutoBackButton;
    public GameObject goTutoNextButton;
    public Text textTitle;
    public Text TextTutorial;
    public Image imgTutorial;
    public GameObject goTutorialButton;
    /// <summary>
    /// Text pages and images for the current tutorial, paired by index: image i belongs to page i.
    /// The image list may be shorter, and pages past its end are shown without an image.
    /// </summary>
    List<string> tutorialTextList = new List<string>();
    List<Sprite> tutorialImageList = new List<Sprite>();
    /// <summary>
    /// Index of the page on screen. ShowTutorial resets it to 0, and it can briefly reach -1 or
    /// Count just before the panel closes.
    /// </summary>
    int tutorialTextListPos;
    /// <summary>
    /// Kept so ClickTutorialButton can reopen the same tutorial; it holds the enum's default value
    /// until ShowTutorial first runs.
    /// </summary>
    CALMENO.TutorialKinds nowTutorialKind;

    public void Start()
    {
        // Both labels must be in listText before FontConvert runs, or they would not get the
        // converted font.
        listText.Add(textTitle);
        listText.Add(TextTutorial);

        FontConvert();
    }

    public void ClickTutorialButton()
    {
        // Rebuilds the pages from scratch, so the tutorial always reopens on its first page.
        ShowTutorial(nowTutorialKind);
    }

    public void ShowTutorial(CALMENO.TutorialKinds tutorialKind)
    {
        nowTutorialKind = tutorialKind;
        if(goTutorialButton != null)
        {
            goTutorialButton.SetActive(true);
        }

        goTutorial.SetActive(true);
        goTutoBackButton.SetActive(false);
        goTutoNextButton.SetActive(false);
        // Clearing both lists drops the previous tutorial's pages; without this, pages would pile
        // up across calls.
        tutorialTextList.Clear();
        tutorialImageList.Clear();
        // The image starts hidden and is shown again below only when the chosen kind supplies
        // sprites.
        if (imgTutorial != null)
        {
            imgTutorial.gameObject.SetActive(false);
        }
        tutorialTextListPos = 0;
        // Each case sets the title and appends pages; only eCorruptedHero adds images, two sprites
        // paired with its two texts. A kind with no case leaves both lists empty: the panel opens
        // with the previous title and text, and Next stays hidden.
        switch (tutorialKind)
        {
            case CALMENO.TutorialKinds.eBattleMode:
                tutorialTextListPos = 0;
                goTutoNextButton.SetActive(false);
                goTutoBackButton.SetActive(false);
                textTitle.text = BData.GetStrings("UI0356");
                tutorialTextList.Add(BData.GetStrings("UI0357"));
                TextTutorial.text = tutorialTextList[0];
                break;
            case CALMENO.TutorialKinds.eCorruptedHero:
                textTitle.text = BData.GetStrings("ui_fallen_hero");
                tutorialTextList.Add(BData.GetStrings("ui_tutorial_corruptedhero"));
                tutorialTextList.Add(BData.GetStrings("ui_tutorial_corruptedhero2"));
                tutorialImageList.Add(ResourceMgr.GetEtcSprite("prisonertuto01"));
                tutorialImageList.Add(ResourceMgr.GetEtcSprite("prisonertuto02"));
                TextTutorial.text = tutorialTextList[0];
                break;
            case CALMENO.TutorialKinds.eActionCard:
                textTitle.text = BData.GetStrings("UI0225");
                tutorialTextList.Add(BData.GetStrings("UI0226"));
                tutorialTextList.Add(BData.GetStrings("UI0227"));
                tutorialTextList.Add(BData.GetStrings("UI0228"));
                TextTutorial.text = tutorialTextList[0];
                break;
            case CALMENO.TutorialKinds.eDungeon:
                textTitle.text = BData.GetStrings("UI0231");
                tutorialTextList.Add(BData.GetStrings("UI0232"));
                TextTutorial.text = tutorialTextList[0];
                break;
            case CALMENO.TutorialKinds.eBattleReward:
                textTitle.text = BData.GetStrings("UI0240");
                tutorialTextList.Add(BData.GetStrings("UI0241"));
                tutorialTextList.Add(BData.GetStrings("UI0242"));
                TextTutorial.text = tutorialTextList[0];
                break;
            case CALMENO.TutorialKinds.eMonsterSet:
                textTitle.text = BData.GetStrings("UI0243");
                tutorialTextList.Add(BData.GetStrings("UI0244"));
                TextTutorial.text = tutorialTextList[0];
                break;
            case CALMENO.TutorialKinds.eBattle:
                textTitle.text = BData.GetStrings("UI0245");
                tutorialTextList.Add(BData.GetStrings("UI0246"));
                TextTutorial.text = tutorialTextList[0];
                break;
            case CALMENO.TutorialKinds.eDungeonSet:
                textTitle.text = BData.GetStrings("UI0247");
                tutorialTextList.Add(BData.GetStrings("UI0248"));
                TextTutorial.text = tutorialTextList[0];
                break;
            case CALMENO.TutorialKinds.eRoomSpecialModiList:
                textTitle.text = BData.GetStrings("UI0249");
                tutorialTextList.Add(BData.GetStrings("UI0250"));
                TextTutorial.text = tutorialTextList[0];
                break;
            case CALMENO.TutorialKinds.eRoomSpecialModi:
                textTitle.text = BData.GetStrings("UI0249");
                tutorialTextList.Add(BData.GetStrings("UI0251"));
                TextTutorial.text = tutorialTextList[0];
                break;
            case CALMENO.TutorialKinds.eMonsterSpeicalModiList:
                textTitle.text = BData.GetStrings("UI0252");
                tutorialTextList.Add(BData.GetStrings("UI0253"));
                TextTutorial.text = tutorialTextList[0];
                break;
            case CALMENO.TutorialKinds.eMonsterSpeicalModi:
                textTitle.text = BData.GetStrings("UI0252");
                tutorialTextList.Add(BData.GetStrings("UI0254"));
                break;
        }

        // Sets the first page for every kind that added pages, including eMonsterSpeicalModi,
        // whose case does not set the text itself.
        if (tutorialTextList.Count > 0)
        {
            TextTutorial.text = tutorialTextList[0];
        }

        if(tutorialImageList.Count > 0)
        {
            imgTutorial.sprite = tutorialImageList[0];
            // UpperCenter leaves room for the image; the Next and Back handlers switch to
            // MiddleCenter on pages without one.
            TextTutorial.alignment = TextAnchor.UpperCenter;
            imgTutorial.gameObject.SetActive(true);
        }

        // Next appears only when there is a second page. For example, eActionCard has three texts
        // and shows Next, while eDungeon has one and hides it.
        if (tutorialTextList.Count > 1 ||
            tutorialImageList.Count > 1)
        {
            goTutoNextButton.SetActive(true);
        }
        else
        {
            goTutoNextButton.SetActive(false);

        }
        goTutoBackButton.SetActive(false);
    }

    public void CloseTutorial()
    {
        goTutorial.SetActive(false);
    }

    /// <summary>
    /// Moves forward one page. With eActionCard's three pages, the index goes 0 to 1, then to 2,
    /// where Next is hidden because 2 == Count - 1. The close branch therefore runs only if Next is
    /// triggered on the last page.
    /// </summary>
    public void OnClickTutorialNextButton()
    {
        tutorialTextListPos++;
        if (tutorialTextListPos >= tutorialTextList.Count)
        {
            CloseTutorial();
            return;
        }

        TextTutorial.text = tutorialTextList[tutorialTextListPos];

        // The image is shown only when a sprite exists at this index; otherwise it is hidden and
        // the text is centred vertically.
        if(tutorialImageList.Count > tutorialTextListPos)
        {
            imgTutorial.sprite = tutorialImageList[tutorialTextListPos];
            imgTutorial.gameObject.SetActive(true);
            TextTutorial.alignment = TextAnchor.UpperCenter;
        }
        else
        {
            imgTutorial.gameObject.SetActive(false);
            TextTutorial.alignment = TextAnchor.MiddleCenter;
        }

        // After any forward step the index is at least 1, so Back becomes available.
        if(tutorialTextListPos > 0)
        {
            goTutoBackButton.SetActive(true);
        }
        if (tutorialTextListPos == tutorialTextList.Count - 1)
        {
            goTutoNextButton.SetActive(false);
        }
    }

    /// <summary>
    /// Moves back one page; going below 0 closes the panel. Next is always shown again because a
    /// later page exists, and Back hides on page 0.
    /// </summary>
    public void OnClickTutorialBackButton()
    {
        tutorialTextListPos--;
        if (tutorialTextListPos < 0)
        {
            CloseTutorial();
            return;
        }

        TextTutorial.text = tutorialTextList[tutorialTextListPos];

        if (tutorialImageList.Count > tutorialTextListPos)
        {
            imgTutorial.sprite = tutorialImageList[tutorialTextListPos];
            imgTutorial.gameObject.SetActive(true);
            TextTutorial.alignment = TextAnchor.UpperCenter;
        }
        else
        {
            imgTutorial.gameObject.SetActive(false);
            TextTutorial.alignment = TextAnchor.MiddleCenter;
        }

        goTutoNextButton.SetActive(true);
        if (tutorialTextListPos == 0)
        {
            goTutoBackButton.SetActive(false);
        }
    }
}
