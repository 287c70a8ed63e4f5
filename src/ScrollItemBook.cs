/*
 * Fills one entry in the book list. Awake registers the three texts with the FontMgr base, and
 * Start converts their fonts. Init fills in the name, description, icon and reading progress for a
 * book key. The button is locked until the prerequisite book is fully read. OnClick opens the
 * detail popup for the stored key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollItemBook : FontMgr
{
	private CALMENO.PlayerBookData data;

	private CALMENO.BookKey eKey;

	public Image imgBookIcon;

	public Text textName;

	public RectTransform rtName;

	public Text textDesc;

	public Text textReadPer;

	public RectTransform rtReadPerFill;

	public Button btnBook;

	public Image imgNameBG;

	public Image imgDescBG;

	public void Awake()
	{
		this.listText = new List<Text>();
		this.listText.Add(this.textName);
		this.listText.Add(this.textDesc);
		this.listText.Add(this.textReadPer);
	}

	public void Start()
	{
		this.FontConvert();
	}

	public void Init(CALMENO.BookKey eKey)
	{
		this.eKey = eKey;
		this.data = GC.GetPlayerBook(eKey);
		CALMENO.BookData book = BData.GetBook(eKey);
		this.textName.text = GC.GetBookName(eKey, true);
		// The name background follows the text's preferred width, plus 100 units of padding.
		this.rtName.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, this.textName.preferredWidth + 100f);
		this.textDesc.text = GC.GetBookDesc(eKey);
		this.imgBookIcon.sprite = book.icon;
		// Progress is reads divided by the maximum read count, forced to 1 once all reads are
		// done; 3 of 12 gives 0.25, shown as "25%" by P0.
		float fReadPer = (!this.data.isAllRead) ? ((float)this.data.nTotalReadCnt / (float)BData.GetMaxBookReadCnt(this.data.eKey, this.data.nReadClearCnt, false)) : 1f;
		this.textReadPer.text = fReadPer.ToString("P0");
		// The fill bar grows by moving anchorMax.x, and the zero offsets make the rect fill its
		// anchors exactly.
		this.rtReadPerFill.anchorMax = new Vector2(fReadPer, 1f);
		this.rtReadPerFill.offsetMax = Vector2.zero;
		this.rtReadPerFill.offsetMin = Vector2.zero;
		// A prerequisite of eNone leaves the book always clickable.
		this.btnBook.interactable = ((book.ePreRead != CALMENO.BookKey.eNone) ? GC.GetPlayerBook(book.ePreRead).isAllRead : true);
		Color color = new Color(0.22352941f, 0.16470589f, 0.13725491f);
		// Locked entries get grey backgrounds in place of the brown ones.
		if (!this.btnBook.interactable)
		{
			color = new Color(0.1254902f, 0.1254902f, 0.1254902f);
		}
		this.imgNameBG.color = color;
		this.imgDescBG.color = color;
		base.gameObject.SetActive(true);
	}

	public void OnClick()
	{
		PopupBook.single.OpenDetail(this.eKey);
	}
}
