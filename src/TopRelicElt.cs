using UnityEngine;
using UnityEngine.UI;
using CALMENO;

/// <summary>
/// One relic row of the relic inventory: icon, name and count. A tap selects it and shows its
/// tooltip.
/// </summary>
public class TopRelicElt : MonoBehaviour {

	public Image	imgRelic;
	public Image	imgSelect;
	public Text		txtName;
	public Text		txtCount;

	RelicKey	eKey = RelicKey.eNone;
	bool		bClick = false;

	public bool isClick {
		get { return bClick; }
		set {
			bClick = value;
			imgSelect.gameObject.SetActive(value);
		}
	}

	public void SetRelic(RelicKey eKey, int nCount, bool bClick) {
		this.eKey = eKey;
		RelicData data = BData.GetRelic(eKey);
		imgRelic.sprite = data.sprite;
		txtName.text = data.strName;
		txtCount.text = nCount > 1 ? "x" + nCount.ToString("N0") : string.Empty;
		isClick = bClick;
	}

	public void OnClick() {
		bool bSelect = !isClick;
		popupRelicInven.single.resetRelicList();
		isClick = bSelect;
		if (isClick)
			GC.SetTooltip("RelicKey" + eKey, (RectTransform)transform, popupRelicInven.single.rt);
		UIMgr.PlaySoundOneShot("DropBones01_selectCard");
	}
}
