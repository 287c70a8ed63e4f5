/*
 * Builds a preview of the task tree from the player's current cell, using pooled ActionCards in
 * four depth rows: the next row as choices and up to three further rows as previews.
 * InitActionTree resets the pool, fills the rows through SetRandomAction and GetActionItem, and
 * then handles challenge-mode clearing, earthquake room removal and relic changes over time. The
 * tree slides in whenever it is enabled. The depth 1 cards pulse until SelectActionCard freezes
 * them, and moveCards animates a chosen card before handing the choice to the defence page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CALMENO;

public class ActionTreeCanvas : MonoBehaviour {
	public Canvas canvas;
	public RectTransform rtActionTree;

	public List<ActionCard> listActionCardD1;
	public List<ActionCard> listActionCardD2;
	public List<ActionCard> listActionCardD3;
	public List<ActionCard> listActionCardD4;

	public Canvas cvTree1;
	public CanvasGroup cgTree1;
	public Canvas cvTree2;
	public Canvas cvTree3;
	public Canvas cvTree4;

	private bool bActionReset;
	public RectTransform actionTreertTransform;

	private Vector2 vActionCardMotionAni = new Vector2(0.02f, 0.02f);
	private float fActionCardMotionTime;

	public void Update() {
		// The timer climbs at twice real time to 1 and then snaps back to 0. Every half second the
		// scale rises from 1 to about 1.017 (1 + 0.02 * sin 1) and then drops back at once.
		if(isMove == false) {
			fActionCardMotionTime = Mathf.Min(fActionCardMotionTime + Time.deltaTime * 2f, 1f);
			for(int i = 0; i < listActionCardD1.Count; i++) {
				listActionCardD1[i].rtTransform.localScale = new Vector2(1f + vActionCardMotionAni.x * Mathf.Sin(fActionCardMotionTime), 1f + vActionCardMotionAni.y * Mathf.Sin(fActionCardMotionTime));
			}
			if(fActionCardMotionTime == 1f) {
				fActionCardMotionTime = 0f;
			}
		}
	}

	public void InitActionTree(bool bChkChallenge = true) {
		// Each pooled card is hidden first because GetActionItem only hands out inactive cards;
		// otherwise cards from the last tree would stay visible.
		for(int i = 0; i < listActionCardD1.Count; i++) {
			listActionCardD1[i].transform.localScale = new Vector2(1f, 1f);
			listActionCardD1[i].gameObject.SetActive(false);
		}
		for(int i = 0; i < listActionCardD2.Count; i++) {
			listActionCardD2[i].transform.localScale = new Vector2(1f, 1f);
			listActionCardD2[i].gameObject.SetActive(false);
		}
		for(int i = 0; i < listActionCardD3.Count; i++) {
			listActionCardD3[i].transform.localScale = new Vector2(1f, 1f);
			listActionCardD3[i].gameObject.SetActive(false);
		}
		for(int i = 0; i < listActionCardD4.Count; i++) {
			listActionCardD4[i].transform.localScale = new Vector2(1f, 1f);
			listActionCardD4[i].gameObject.SetActive(false);
		}

		// Nearer depths draw on top, from base + 4 for depth 1 down to base + 1 for depth 4.
		// Raycasts come back on after SelectActionCard disabled them.
		cvTree1.sortingOrder = canvas.sortingOrder + 4;
        cvTree2.sortingOrder = canvas.sortingOrder + 3;
        cvTree3.sortingOrder = canvas.sortingOrder + 2;
        cvTree4.sortingOrder = canvas.sortingOrder + 1;
        cgTree1.blocksRaycasts = true;

        SetRandomAction();
		if(bChkChallenge && GC.current.eBattleMode == BattleMode.eChallenge) {
			// The challenge counts as cleared once the current day reaches the day required for
			// its difficulty.
			if(GC.GetChallengeBattleClear(GC.current.nChallengeBattleDiff) <= GC.current.nDay) {
				GC.ChallengeBattleClear();
								
				PopupChallengeClear ppChallenge = UIMgr.AddPage("PopupChallengeClear") as PopupChallengeClear;
				ppChallenge.Init(GC.current.eChallengeBatteKey, GC.current.nChallengeBattleDiff);

			}
			if(GC.current.eChallengeBatteKey == ChallengeBattleKey.eEarthquake) {
				Debug.Log(GC.GetLog(LogKey.eChallengeEarthquakeRemoveRoom));
				// At most one room is removed per boss battle: the log counts removals so far.
				// Empty slots, the entrance and shrines are never chosen.
				if(GC.nBossBattle > GC.GetLog(LogKey.eChallengeEarthquakeRemoveRoom)) {
					List<PlayerAreaData> listRoom = new List<PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
					List<PlayerAreaData> listRemoveAble = new List<PlayerAreaData>();

					for(int i = 0; i < listRoom.Count; i++) {
						if(listRoom[i].eRoomID == RoomKey.eNone || listRoom[i].eRoomID == RoomKey.eEntrance) {
							continue;
						}
						if(BData.GetRoom(listRoom[i].eRoomID).eRoomType == RoomType.eShrine) {
							continue;
						}
						listRemoveAble.Add(listRoom[i]);
					}

					if(listRemoveAble.Count > 0) {
						PlayerAreaData paRemove = listRemoveAble[GC.GetRandom(0, listRemoveAble.Count)];
						string strRoomName = BData.GetRoom(paRemove.eRoomID).strName;
						GC.RemovePlayerArea(paRemove.uID, true, 0.5f);
						GC.AddLog(LogKey.eChallengeEarthquakeRemoveRoom, 1);

						UIMgr.SetMsg(BData.GetStrings("UI0355").Replace("[V1]", strRoomName), true);
						if(pageDefence.obj != null) {
							pageDefence.obj.RefreshDungeon(false);
						}
					}
					else {
						// With no removable room left the game ends, and the return skips the
						// relic checks.
						if(pageDefence.obj != null) {
							pageDefence.obj.GameOver();
						}
						return;
					}
				}
			}
		}
		// The dragon egg becomes the elder dragon 100 days after it was obtained; the anger statue
		// is freed after the number of days set by its own relic value.
		if(GC.CheckRelic(RelicKey.eDragonEgg) && GC.nRefDay - GC.GetInt(ValueKey.eGetDragonEggDay) >= 100) {
			GC.OnChangeRelic(RelicKey.eDragonEgg, RelicKey.eElderDragon);
		}
		if(GC.CheckRelic(RelicKey.eLockAngerStatue) && GC.nRefDay - GC.GetInt(ValueKey.eGetLockAngerStatueDays) >= GC.GetRelicValue01ToInt(RelicKey.eLockAngerStatue)) {
			GC.OnChangeRelic(RelicKey.eLockAngerStatue, RelicKey.eLiberatedAngerStatue);
		}
	}

	private void SetRandomAction() {
		int nSizeX = GC.current.eTaskTree.GetLength(0);
		int nSizeY = GC.current.eTaskTree.GetLength(1);
		int nNowX = GC.nNowTaskTreeX;
		int nNowY = GC.nNowTaskTreeY;

		// Nothing is shown once the current row is at or past the last row.
		if(nSizeY <= nNowY) {
			return;
		}
		
		List<int> listStartIdx = new List<int>();
		if(nSizeY > nNowY + 1) {
			// If the cell straight below is empty, the start column moves right when the left
			// neighbour is missing or empty, otherwise left when the right one is. For example, at
			// column 2 with columns 1 and 2 empty, it becomes column 3. This shifted column is the
			// nStanX used to centre every row.
			if(GC.current.eTaskTree[nNowX, nNowY + 1].Equals(TaskKey.eUnDeploy)) {
				if(nNowX - 1 < 0 || GC.current.eTaskTree[nNowX - 1, nNowY + 1].Equals(TaskKey.eUnDeploy)) {
					nNowX++;
				}
				else if(nSizeX <= nNowX + 1 || GC.current.eTaskTree[nNowX + 1, nNowY + 1].Equals(TaskKey.eUnDeploy)) {
					nNowX--;
				}
			}
			listStartIdx.Add(nNowX);
			// Diagonal neighbours are offered only when the next row is not the last; on the last
			// row the start column is the only choice.
			if(nNowY + 1 < nSizeY - 1) {
				if(nNowX > 0 && GC.current.eTaskTree[nNowX - 1, nNowY + 1].Equals(TaskKey.eUnDeploy) == false) {
					listStartIdx.Add(nNowX - 1);
				}
				if(nSizeX > nNowX + 1 && GC.current.eTaskTree[nNowX + 1, nNowY + 1].Equals(TaskKey.eUnDeploy) == false) {
					listStartIdx.Add(nNowX + 1);
				}
			}

			// count numbers the shown choices from left to right (0, 1, 2) and becomes each card's
			// loc.
			int count = 0;
			for(int i = 0; i < nSizeX; i++) {
				if(GC.current.eTaskTree[i, nNowY + 1].Equals(TaskKey.eUnDeploy)) {
					continue;
				}
				if(listStartIdx.Contains(i)) {
					GetActionItem(1).InitActionCard(CardCmd.eAction, BData.GetAction(GC.current.eTaskTree[i, nNowY + 1]), nNowX, i, nNowY + 1, count, false);
					count++;
				}
			}
		}
		// Deeper rows show every deployed cell with loc 1. Under the unknown fate challenge their
		// faces are hidden, while the depth 1 choices stay visible.
		if(nSizeY > nNowY + 2) {
			for(int i = 0; i < nSizeX; i++) {
				if(GC.current.eTaskTree[i, nNowY + 2].Equals(TaskKey.eUnDeploy)) {
					continue;
				}
				if(GC.current.eChallengeBatteKey == ChallengeBattleKey.eUnknownFate) {
					GetActionItem(2).InitActionCard(CardCmd.eAction, BData.GetAction(GC.current.eTaskTree[i, nNowY + 2]), nNowX, i, nNowY + 2, 1, true);
				}
				else {
					GetActionItem(2).InitActionCard(CardCmd.eAction, BData.GetAction(GC.current.eTaskTree[i, nNowY + 2]), nNowX, i, nNowY + 2, 1, false);
				}
			}
		}
		if(nSizeY > nNowY + 3) {
			for(int i = 0; i < nSizeX; i++) {
				if(GC.current.eTaskTree[i, nNowY + 3].Equals(TaskKey.eUnDeploy)) {
					continue;
				}
				if(GC.current.eChallengeBatteKey == ChallengeBattleKey.eUnknownFate) {
					GetActionItem(3).InitActionCard(CardCmd.eAction, BData.GetAction(GC.current.eTaskTree[i, nNowY + 3]), nNowX, i, nNowY + 3, 1, true);
				}
				else {
					GetActionItem(3).InitActionCard(CardCmd.eAction, BData.GetAction(GC.current.eTaskTree[i, nNowY + 3]), nNowX, i, nNowY + 3, 1, false);
				}
			}
		}
		if(nSizeY > nNowY + 4) {
			for(int i = 0; i < nSizeX; i++) {
				if(GC.current.eTaskTree[i, nNowY + 4].Equals(TaskKey.eUnDeploy)) {
					continue;
				}
				if(GC.current.eChallengeBatteKey == ChallengeBattleKey.eUnknownFate) {
					GetActionItem(4).InitActionCard(CardCmd.eAction, BData.GetAction(GC.current.eTaskTree[i, nNowY + 4]), nNowX, i, nNowY + 4, 1, true);
				}
				else {
					GetActionItem(4).InitActionCard(CardCmd.eAction, BData.GetAction(GC.current.eTaskTree[i, nNowY + 4]), nNowX, i, nNowY + 4, 1, false);
				}
			}
		}
	}

	private ActionCard GetActionItem(int nDepth) {
		ActionCard item = null;
		List<ActionCard> listActionCard = null;
		
		if(nDepth == 1) {
			listActionCard = listActionCardD1;
		}
		else if(nDepth == 2) {
			listActionCard = listActionCardD2;
		}
		else if(nDepth == 3) {
			listActionCard = listActionCardD3;
		}
		else {
			listActionCard = listActionCardD4;
		}

		// The first inactive card is reused. InitActionCard activates it, so the next call gets a
		// different card.
		for(int i = 0; i < listActionCard.Count; i++) {
			if(listActionCard[i].gameObject.activeSelf == false) {
				return listActionCard[i];
			}
		}
		// With no free card, the first one is cloned under the same parent and added to the pool,
		// so each list needs at least one card.
		GameObject goTemp = Instantiate(listActionCard[0].gameObject);
		goTemp.transform.SetParent(listActionCard[0].transform.parent);
		goTemp.transform.localScale = new Vector2(1f, 1f);
		goTemp.transform.localRotation = Quaternion.Euler(Vector2.zero);
		goTemp.transform.localPosition = listActionCard[0].transform.localPosition;
		item = goTemp.GetComponent<ActionCard>();
		listActionCard.Add(item);
		return item;
	}

    Coroutine crSlideAllTree;

    IEnumerator ClickAni(TaskKey eKey, int loc, int nIdxX, int nIdxY) {
		float fTime = 0f;
		RectTransform rt = actionTreertTransform;
		// The tree moves 160 down and (loc - 1) * 120 sideways: loc 2 goes 120 right, 1 stays
		// centred, 0 goes 120 left. The choice reaches the defence page only after this one-second
		// slide.
		Vector2 vMove = new Vector2((loc - 1) * 120, -160f);
		
		while(fTime < 1f) {
			fTime = Mathf.Min(1f, fTime + Time.unscaledDeltaTime);
			rt.anchoredPosition = vMove * Easing.Exponential.Out(fTime);
			yield return null;
		}
		pageDefence.obj.SelectActionCard(eKey, nIdxX, nIdxY);
	}

	public void moveCards(TaskKey eKey, int nIdxX, int nIdxY, int loc, ActionCard _itemSeleCard) {
        // The slide-in is stopped so that it does not fight ClickAni over the tree's position.
        if(crSlideAllTree != null) {
            StopCoroutine(crSlideAllTree);
        }
        UIMgr.PlaySoundOneShot("se_097_actioncardselect");
        _itemSeleCard.StartActionCardSelectAni();
        StartCoroutine(ClickAni(eKey, loc, nIdxX, nIdxY));
	}

	private void OnEnable() {
        if(crSlideAllTree != null) {
            StopCoroutine(crSlideAllTree);
        }
        // On each enable the tree drops from y = 2048 to 0 over about 1.25 seconds, because
        // unscaled time is slowed by 0.8.
        crSlideAllTree = StartCoroutine(SlideAllTree());
	}

	IEnumerator SlideAllTree() {
		float fTime = 0f;
		RectTransform rt = actionTreertTransform;
        while(fTime < 1f) {
			fTime = Mathf.Min(1f, fTime + Time.unscaledDeltaTime * 0.8f);
            rt.anchoredPosition = new Vector2(0f, 2048f - 2048f * Easing.Exponential.Out(fTime));
            yield return null;
        }
    }

    private bool isMove = false;
	public void SelectActionCard()
	{
		// Stops clicks on the depth 1 cards and freezes their pulse.
		cgTree1.blocksRaycasts = false;
		isMove = true;
    }
}
