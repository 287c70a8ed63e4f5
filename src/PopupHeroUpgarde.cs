/*
 * Popup that lists hero upgrades as cards: on Start it hides every pooled card, counts the
 * player's upgrades by key and shows one card per key with its count. Cards come from a pool that
 * clones the first card when none is free. Escape or OnClose removes the top page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CALMENO;

public class PopupHeroUpgarde : UIPage
{
    public Text textTitle;

    public RectTransform rtTopBoard;
    public RectTransform rtPopup;

    public List<ScrollItemHeroUpgrade> listCard;

    /// <summary>
    /// Returns the first inactive card, otherwise clones listCard[0]. The list must hold at least
    /// one card.
    /// </summary>
    public ScrollItemHeroUpgrade nextCard
    {
        get
        {
            for(int n = 0; n < listCard.Count; ++n)
            {
                if(!listCard[n].gameObject.activeSelf) return listCard[n];
            }
            GameObject obj = Instantiate(listCard[0].gameObject);

            RectTransform rt = obj.transform as RectTransform;

            // Parenting with worldPositionStays false keeps the clone's local layout values; it is
            // then placed at the first card's local position.
            obj.transform.SetParent(listCard[0].transform.parent, false);
            obj.transform.localScale = new Vector2(1, 1);
            obj.transform.localPosition = listCard[0].transform.localPosition;
            ScrollItemHeroUpgrade item = obj.GetComponent<ScrollItemHeroUpgrade>();

            listCard.Add(item);
            return item;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        textTitle.text = BData.GetStrings("UI0305");
    }
    protected override void Start()
    {
        base.Start();

        // Resizes the title to fit its localized text, set in Awake, before the cards are built.
        textTitle.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textTitle.preferredWidth);
        RefreshHeroCard();
    }
    protected override void Update()
    {
        base.Update();
        if(Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this)
        {
            UIMgr.RemoveTop();
        }
    }

    public void RefreshHeroCard()
    {
        for(int n = 0; n < listCard.Count; ++n)
        {
            listCard[n].gameObject.SetActive(false);
        }

        List<PlayerHeroUpgradeData> list = new List<PlayerHeroUpgradeData>(GC.current.dictHeroUpgrade.Values);
        // Keys equal to eNone sort first, the rest in enum order.
        list.Sort((x, y) =>
        {
            if(x.eKey == HeroUpgradeKey.eNone && y.eKey == HeroUpgradeKey.eNone) return 0;

            if(x.eKey == HeroUpgradeKey.eNone) return -1;
            if(y.eKey == HeroUpgradeKey.eNone) return 1;

            return x.eKey.CompareTo(y.eKey);
        });

        // Counts upgrades per key, so three entries with the same key give one card with a count
        // of 3.
        Dictionary <HeroUpgradeKey, int> dicUpgrade = new Dictionary<HeroUpgradeKey, int>();
        for(int n = 0; n < list.Count; ++n)
        {
            if(dicUpgrade.ContainsKey(list[n].eKey))
            {
                dicUpgrade[list[n].eKey]++;
            }
            else
            {
                dicUpgrade.Add(list[n].eKey, 1);
            }
        }
        foreach(var data in dicUpgrade)
        {
            ScrollItemHeroUpgrade item = nextCard;
            item.InitHeroUpgradeCard(data.Key, rtTopBoard, rtPopup, data.Value);
        }
    }

    public void OnClose()
    {
        UIMgr.RemoveTop();
    }
}
