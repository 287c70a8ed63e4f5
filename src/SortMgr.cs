using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CALMENO;

/// <summary>
/// Sort button of a card list. The order chosen is kept per key through GC.AddSorting.
/// </summary>
public class SortMgr : MonoBehaviour
{
	// Same numbers as pageDefence.SortType, whose comparer does the stat orders. The values are
	// saved in SaveOption.dictSorting.
	public enum SortType
	{
		eNone = -1,
		eHP = 1,
		eAtk,
		eDef,
		eLv,
		eGet,
		eGrade,
		eNonBatch,
	}

	public Text txtSort;

	public List<SortType> listMonsterSortStan = new List<SortType>() { SortType.eHP, SortType.eAtk, SortType.eDef, SortType.eLv, SortType.eGet, SortType.eGrade };
	public List<SortType> listPrisonerSrotStan = new List<SortType>() { SortType.eGet, SortType.eGrade };

	List<SortType>	listSort = new List<SortType>();
	SortType		eSort = SortType.eNone;
	string			strKey = string.Empty;

	/// <summary>
	/// The stored order is used when the list offers it, else eDefault, else the list's first.
	/// </summary>
	public void Init(List<SortType> list, SortType eDefault, string strKey)
	{
		listSort = list;
		this.strKey = strKey;
		eSort = GC.GetSorting(strKey);
		if (!listSort.Contains(eSort))
			eSort = listSort.Contains(eDefault) || listSort.Count == 0 ? eDefault : listSort[0];
		RefreshText();
	}

	public void Next()
	{
		if (listSort.Count == 0)
			return;
		int nIdx = listSort.IndexOf(eSort) + 1;
		eSort = listSort[nIdx >= listSort.Count ? 0 : nIdx];
		GC.AddSorting(strKey, eSort);
		RefreshText();
	}

	/// <summary>
	/// Highest first, as the other card lists show; eNonBatch puts monsters not placed in a room
	/// first.
	/// </summary>
	public void Sort(List<PlayerMonsterData> list)
	{
		if (eSort == SortType.eNone)
			return;
		List<pageDefence.MonsterDataAddBattleStat> listStat = list.ConvertAll(x => new pageDefence.MonsterDataAddBattleStat(x));
		if (eSort == SortType.eNonBatch)
			listStat.Sort((x, y) => (x.data.uBattleArea != 0).CompareTo(y.data.uBattleArea != 0));
		else
			listStat.Sort((x, y) => y.CompareTo(x, (pageDefence.SortType)eSort));
		for (int i = 0; i < list.Count; i++)
			list[i] = listStat[i].data;
	}

	public void Sort(List<PlayerPrisonerData> list)
	{
		switch (eSort)
		{
			case SortType.eGrade:	list.Sort((x, y) => BData.GetUnit(y.sID).byGrade.CompareTo(BData.GetUnit(x.sID).byGrade)); break;
			case SortType.eGet:		list.Sort((x, y) => y.uID.CompareTo(x.uID)); break;
		}
	}

	void RefreshText()
	{
		switch (eSort)
		{
			case SortType.eHP:			txtSort.text = BData.GetStrings("UI0149"); break;
			case SortType.eAtk:			txtSort.text = BData.GetStrings("UI0150"); break;
			case SortType.eDef:			txtSort.text = BData.GetStrings("UI0151"); break;
			case SortType.eLv:			txtSort.text = BData.GetStrings("UI0173"); break;
			case SortType.eGet:			txtSort.text = BData.GetStrings("UI0174"); break;
			case SortType.eGrade:		txtSort.text = BData.GetStrings("UI0175"); break;
			case SortType.eNonBatch:	txtSort.text = BData.GetStrings("ui_sort_nonbatch"); break;
			default:					txtSort.text = string.Empty; break;
		}
	}
}
