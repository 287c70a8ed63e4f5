/*
 * Plays the defence page's card and equipment effects as coroutines, and pairs monster data with
 * computed stats for sorting. The effects cover merging several cards into one, a grow-and-shrink
 * pulse, equipping an item, a level-up bought in the store, and swapping equipment between two
 * monsters. Each coroutine shows the shared goShowCardBG overlay while it runs and hides it at the
 * end. Each coroutine runs as a chain of phases, and in each phase a normalized time goes from 0
 * to 1 through an Easing curve or a sine. Phases advance on Time.unscaledDeltaTime, so they do not
 * depend on Time.timeScale. The objects a caller passes in are left hidden when the coroutine
 * ends. Only ToBigAnimation starts its own coroutine; the rest must be passed to StartCoroutine.
 */
using CALMENO;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class pageDefence : UIMgr {
    #region ShowCard
    /// <summary>
    /// Chooses the key that CompareTo(other, SortType) compares by. Numbering starts at 1, so eHP
    /// is 1 and eGrade is 6; a value of 0 is not a member and falls to the switch's default branch.
    /// </summary>
    public enum SortType {
        eHP = 1,
        eAtk,
        eDef,
        eLv,
        eGet,
        eGrade,
    }

    /// <summary>
    /// 카드 합성 애니메이션.
    /// </summary>
    /// <param name="listRectTransform">합쳐질 대상.</param>
    /// <param name="rtAfterCard">변화된 대상.</param>
    private IEnumerator CombineAnimation(List<RectTransform> listRectTransform, RectTransform rtAfterCard, bool OnBG = false) {
        // The dimmed background appears only when OnBG is true. The result card stays hidden until
        // the merge phase ends.
        goShowCardBG.SetActive(OnBG);
        rtAfterCard.gameObject.SetActive(false);

        var listPos = new List<float>();
        var listPos2 = new List<float>();

        // Each source card is made visible and non-interactive at full scale, and its start
        // position is recorded for the collapse phase.
        for (int i = 0; i < listRectTransform.Count; i++) {
            var cg = listRectTransform[i].GetComponent<CanvasGroup>();
            if (cg != null) {
                cg.blocksRaycasts = false;
                cg.interactable = false;
                cg.alpha = 1f;
            }

            if (listRectTransform.Count > 1) {
                // Spaces the cards 300 units apart, centred on x = 0. With 3 cards, i = 0..2 gives
                // x = -300, 0 and 300. A single card keeps the position it already has.
                listRectTransform[i].anchoredPosition = new Vector2(-150 * (listRectTransform.Count - 1) + 300 * i, 0);
            }

            listRectTransform[i].localScale = Vector3.one;
            // The start x and y are kept separately because only x is animated. The y value is
            // rewritten unchanged on each frame.
            listPos.Add(listRectTransform[i].anchoredPosition.x);
            listPos2.Add(listRectTransform[i].anchoredPosition.y);
            listRectTransform[i].gameObject.SetActive(true);
        }

        float fA = 1.0f;
        float fTime = 0.0f;
        float fRate = 0.0f;

        while (true) {
            // With fA at 1 the collapse lasts about one second. fTime is not clamped, so the last
            // frame can pass 1 before the break.
            fTime += Time.unscaledDeltaTime * fA;
            fRate = Easing.Exponential.In(fTime);

            for (int i = 0; i < listRectTransform.Count; i++) {
                // Pulls each card's x toward 0 by the eased rate. For example, a start x of -300
                // at fRate 0.5 gives -150.
                listRectTransform[i].anchoredPosition = new Vector2((1f - fRate) * listPos[i], listPos2[i]);
            }

            if (fTime >= 1.0f) {
                break;
            }

            yield return null;
        }

        for (int i = 0; i < listRectTransform.Count; i++) {
            listRectTransform[i].gameObject.SetActive(false);
        }

        rtAfterCard.gameObject.SetActive(true);
        // Needs at least one source card. The particle is placed at the first card's position
        // after the collapse, which is near the centre.
        ShowUpgradeParticle(listRectTransform[0].anchoredPosition);

        float fMaxRo = 720f;
        fTime = 0;

        // The result card must carry a CanvasGroup, because its alpha drives the fade-out below.
        var cgAfter = rtAfterCard.GetComponent<CanvasGroup>();
        cgAfter.alpha = 1f;
        ParticleMgr.Play("UICardSelect", rtAfterCard.transform.position);

        while (true) {
            // fTime is clamped to 1, and the loop ends only when Quartic.Out returns exactly 1.
            // fMaxRo of 720 makes the card spin twice about Y over about one second.
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1f);
            fRate = Easing.Quartic.Out(fTime);
            rtAfterCard.localRotation = Quaternion.Euler(0f, fMaxRo * fRate, 0f);
            if (fRate == 1f) {
                break;
            }

            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        fTime = 0;

        while (true) {
            // Doubling the step makes the fade last about half a second. The card and the overlay
            // are hidden on the frame that fTime reaches 1.
            fTime += Time.unscaledDeltaTime * 2f;
            cgAfter.alpha = 1f - fTime;
            if (fTime >= 1f) {
                rtAfterCard.gameObject.SetActive(false);
                goShowCardBG.SetActive(false);
                yield break;
            }
            yield return null;
        }
    }
    /// <summary>
    /// 점점 크게 재생.
    /// </summary>
    /// <param name="rt">대상.</param>
    /// <param name="fMinScale">최소 크기.</param>
    /// <param name="fMaxScale">확대시킬 크기.</param>
    /// <param name="fSpeed">속도.</param>
    public UnityEngine.Coroutine ToBigAnimation(RectTransform rt, float fMinScale, float fMaxScale, float fSpeed) {
        // Returns Unity's Coroutine handle so a caller can yield on it until the pulse ends.
        return StartCoroutine(ToBigAnimationThread(rt, fMinScale, fMaxScale, fSpeed));
    }

    /// <summary>
    /// 점점 크게 재생.
    /// </summary>
    /// <param name="rt">대상.</param>
    /// <param name="fMinScale">최소 크기.</param>
    /// <param name="fMaxScale">확대시킬 크기.</param>
    /// <param name="fSpeed">속도.</param>
    private IEnumerator ToBigAnimationThread(RectTransform rt, float fMinScale, float fMaxScale, float fSpeed) {
        // Grows from fMinScale to fMaxScale, then eases back, and each leg lasts about 1/fSpeed
        // seconds. For example, min 1, max 1.2 and speed 4 give 0.25 s per leg and a size of 1.1
        // when fRate is 0.5. fSpeed must be positive or fTime never reaches 1.
        var fDefSize = fMinScale;
        var fDifSize = fMaxScale - fDefSize;
        float fTime = 0f;
        float fRate = 0f;

        rt.localScale = new Vector2(fDefSize, fDefSize);

        while (true) {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * fSpeed, 1);
            fRate = Easing.Cubic.Out(fTime);
            var fSize = fDefSize + fDifSize * fRate;
            // The loop breaks before the last size is applied. The exact end scale is set after
            // the loop.
            if (fTime == 1) {
                break;
            }
            rt.localScale = new Vector2(fSize, fSize);
            yield return null;
        }

        rt.localScale = new Vector2(fMaxScale, fMaxScale);
        fTime = 0f;
        fRate = 0f;

        while (true) {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * fSpeed, 1);
            fRate = Easing.Cubic.Out(fTime);
            // Using 1 - fRate runs the same Cubic.Out curve in reverse, from max back to min.
            var fSize = fDefSize + fDifSize * (1 - fRate);
            if (fTime == 1) {
                break;
            }
            rt.localScale = new Vector2(fSize, fSize);
            yield return null;
        }

        // Ends at exactly fMinScale, whatever size the last frame left.
        rt.localScale = new Vector2(fDefSize, fDefSize);
    }

    /// <summary>
    /// 장비 착용 애니메이션.
    /// </summary>
    /// <param name="rtEquipment">장비 대상.</param>
    /// <param name="rtMonster">몬스터 대상.</param>
    /// <param name="imgEquipment">이미지 대상.</param>
    private IEnumerator SetEquipmentAnimation(RectTransform rtEquipment, RectTransform rtMonster, Image imgEquipment) {
        goShowCardBG.SetActive(true);
        // The target image starts fully transparent and fades in only after the item has vanished.
        imgEquipment.color = new Color(0f, 0f, 0f, 0f);
        rtEquipment.localScale = Vector2.one;
        var vSize = new Vector2(0.2f, 0.2f);
        var fTime = 0f;

        while (true) {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 2f, 1f);
            // A sine bump over about 0.5 s. Scale peaks at 1.2 at the midpoint and returns to 1.
            rtEquipment.localScale = Vector2.one + vSize * Mathf.Sin(fTime * Mathf.PI);
            if (fTime >= 1f) {
                break;
            }
            yield return null;
        }

        var bChange = false;
        fTime = 0f;
        var fRate = 0f;
        // A top-left pivot puts the item half the monster's width to the left and half its height
        // up. The shrink below then collapses it toward that corner.
        rtEquipment.pivot = new Vector2(0f, 1f);
        rtEquipment.anchoredPosition = new Vector2(-rtMonster.sizeDelta.x * 0.5f, rtMonster.sizeDelta.y * 0.5f);

        while (true) {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 1.5f, 1f);
            fRate = Easing.Quartic.In(fTime);
            // Quartic.In keeps the item near full size at first and then shrinks it to zero in
            // about 0.67 s.
            rtEquipment.localScale = Vector2.one * (1f - fRate);

            // bChange makes the particle play once, on the first frame the eased rate reaches
            // half.
            if (fRate >= 0.5f && !bChange) {
                ParticleMgr.Play("UICardSelect", rtEquipment.transform.position);
                bChange = true;
            }

            if (fTime >= 1f) {
                break;
            }
            yield return null;
        }

        rtEquipment.gameObject.SetActive(false);

        fTime = 0f;
        // The image fades in over about one second, from transparent white to opaque white. The
        // equip sound plays once at the halfway point.
        var co = Color.white;
        co.a = 0f;

        bChange = false;

        while (true) {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1f);
            co.a = fTime;
            imgEquipment.color = co;

            if (fTime >= 0.5f && !bChange) {
                PlaySoundOneShot("DropGauntlets01_setEq");
                bChange = true;
            }

            if (fTime >= 1f) {
                break;
            }

            yield return null;
        }

        co.a = 1f;
        imgEquipment.color = co;

        yield return new WaitForSeconds(1f);

        // After a one-second hold the monster card and the overlay are hidden. imgEquipment keeps
        // its opaque white colour.
        rtMonster.gameObject.SetActive(false);

        goShowCardBG.SetActive(false);
    }

    /// <summary>
    /// 상점 아이템 구매 레벨업 연출
    /// </summary>
    /// <param name="rtBefore">레벨업 이전 몬스터</param>
    /// <param name="rtAfter">레벨 업 이후 몬스터</param>
    /// <param name="listGoods">파괴될 실물 끝부분에 있는 버튼</param>
    private IEnumerator LevelUpFromStore(RectTransform rtBefore, RectTransform rtAfter, List<RectTransform> listGoods) {
        goShowCardBG.SetActive(true);

        rtAfter.gameObject.SetActive(false);
        // listGoods must not be empty, because its last element is indexed directly in the later
        // phases.
        rtBefore.gameObject.SetActive(true);

        var listGoodsPos = new List<Vector2>();
        for (int i = 0; i < listGoods.Count; i++) {
            // The integer Random.Range excludes its maximum, so each axis gets a multiple of 10
            // from -200 to 190.
            listGoods[i].anchoredPosition = new Vector2(UnityEngine.Random.Range(-20, 20) * 10, UnityEngine.Random.Range(-20, 20) * 10);
            listGoodsPos.Add(listGoods[i].anchoredPosition);
        }

        var fTime = 0f;
        var fRate = 0f;
        var fSpd = 0f;

        // The goods fly to the origin one after another. Each one waits for the one before it to
        // finish.
        for (int i = 0; i < listGoods.Count; i++) {
            fTime = 0f;
            // Later goods move faster. Item 0 takes about 1/1.6 = 0.625 s, and item 1 takes about
            // 1/2.4 = 0.42 s.
            fSpd = 1.6f + 0.8f * i;
            while (true) {
                fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * fSpd, 1);
                fRate = Easing.Quartic.In(fTime);
                listGoods[i].anchoredPosition = listGoodsPos[i] * (1f - fRate);
                if (fTime == 1f) {
                    break;
                }
                yield return null;
            }
            // Every good except the last is hidden on arrival. The last stays visible so the next
            // phase can shrink it.
            if (i != (listGoods.Count - 1)) {
                listGoods[i].gameObject.SetActive(false);
            }
        }

        fTime = 0f;

        while (true) {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 2.5f, 1);
            // The monster swells to 1.1 at the midpoint and back over about 0.4 s.
            fRate = Mathf.Sin(fTime * Mathf.PI);
            rtBefore.localScale = Vector2.one + new Vector2(0.1f, 0.1f) * fRate;
            if (fTime <= 0.5f) {
                // During the first half the last good's scale is 1 - sin. At fTime 0.5 the sine is
                // 1, so the scale falls to about 0, and the x > 0 check stops further writes.
                if (listGoods[listGoods.Count-1].localScale.x > 0) {
                    listGoods[listGoods.Count - 1].localScale = new Vector3(1f - fRate, 1f - fRate);
                }
            }
            if (fTime == 1f) {
                break;
            }
            yield return null;
        }

        rtBefore.gameObject.SetActive(false);
        rtAfter.gameObject.SetActive(true);

        // The particle appears at the upgraded card, which then stays on screen for 1.5 s before
        // it and the last good are hidden.
        ParticleMgr.Play("UICardSelect", rtAfter.transform.position);

        yield return new WaitForSeconds(1.5f);
        rtAfter.gameObject.SetActive(false);
        listGoods[listGoods.Count - 1].gameObject.SetActive(false);

        goShowCardBG.SetActive(false);
    }

    /// <summary>
    /// 장비 원점대칭으로 스왑.
    /// </summary>
    /// <param name="rt1">몬스터 대상.</param>
    /// <param name="img1">몬스터.</param>
    /// <param name="rtEquip1">장비 대상.</param>
    /// <param name="rt2">몬스터 대상.</param>
    /// <param name="img2">몬스터.</param>
    /// <param name="rtEquip2">장비 대상.</param>
    private IEnumerator ChangeEquipment(RectTransform rt1, Image img1, RectTransform rtEquip1, RectTransform rtAfter1, Image imgAfter1, RectTransform rt2, Image img2, RectTransform rtEquip2, RectTransform rtAfter2, Image imgAfter2) {
        // Swaps equipment between two monsters. rtEquip1 and rtEquip2 may each be null, and every
        // step on an item is skipped for a null one.
        goShowCardBG.SetActive(true);
        rt1.gameObject.SetActive(true);
        rt2.gameObject.SetActive(true);

        float fEquipSizeX = 0f;

        var vDef1 = Vector2.one;
        var vDef2 = Vector2.one;

        if (rtEquip1 != null) {
            // When both items are present, fEquipSizeX ends up as the second item's width. That
            // width is the slide distance for both items.
            fEquipSizeX = rtEquip1.sizeDelta.x;
            rtEquip1.pivot = new Vector2(0.5f, 0.5f);
            rtEquip1.localScale = Vector2.zero;
            // Item 1 starts at scale 0, half the first card's width to the left. Item 2 mirrors
            // this to the right of the second card.
            rtEquip1.anchoredPosition = new Vector2(-rt1.sizeDelta.x * 0.5f, 0);
            img1.color = Color.white;
            vDef1 = rtEquip1.anchoredPosition;
        }

        if (rtEquip2 != null) {
            fEquipSizeX = rtEquip2.sizeDelta.x;
            rtEquip2.pivot = new Vector2(0.5f, 0.5f);
            rtEquip2.localScale = Vector2.zero;
            rtEquip2.anchoredPosition = new Vector2(rt2.sizeDelta.x * 0.5f, 0);
            img2.color = Color.white;
            vDef2 = rtEquip2.anchoredPosition;
        }

        rtAfter1.gameObject.SetActive(false);
        rtAfter2.gameObject.SetActive(false);
        imgAfter1.color = new Color(0f, 0f, 0f, 0f);
        imgAfter2.color = new Color(0f, 0f, 0f, 0f);
        // With these pivots the first cards extend left from their positions and the second cards
        // extend right.
        rt1.pivot = new Vector2(1f, 0.5f);
        rt2.pivot = new Vector2(0f, 0.5f);
        rtAfter1.pivot = new Vector2(1f, 0.5f);
        rtAfter2.pivot = new Vector2(0f, 0.5f);
        var fTime = 0f;
        var fRate = 0f;

        var vSize = new Vector2(0.2f, 0.2f);

        float shake_decay = 0.3f;
        float shake_intensity = 10f;
        // Both images jitter around img1's starting position. Intensity drops by 0.3 each frame,
        // so the shake lasts about 34 frames however long each frame takes.
        Vector3 vEquip = img1.rectTransform.anchoredPosition;
        while (shake_intensity > 0) {
            img1.rectTransform.anchoredPosition = vEquip + UnityEngine.Random.insideUnitSphere * shake_intensity;
            img2.rectTransform.anchoredPosition = vEquip + UnityEngine.Random.insideUnitSphere * shake_intensity;
            shake_intensity -= shake_decay;
            yield return null;
        }

        var co = Color.white;
        co.a = 1f;

        // Over about one second both monster images fade out on Quintic.In while each item scales
        // from 0 to full size.
        while (fTime < 1f) {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1f);
            fRate = Easing.Quintic.In(fTime);
            co.a = 1f - fRate;
            img1.color = co;
            img2.color = co;

            if (rtEquip1 != null) {
                rtEquip1.localScale = Vector2.one * fRate;
            }
            if (rtEquip2 != null) {
                rtEquip2.localScale = Vector2.one * fRate;
            }
            yield return null;
        }

        yield return new WaitForSeconds(0.1f);
        fTime = 0;

        // The items slide toward each other, item 1 right and item 2 left, each by fEquipSizeX.
        // For example, a width of 100 moves item 1 from -w/2 to -w/2 + 100.
        while (fTime < 1f) {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1f);
            fRate = Easing.Cubic.In(fTime);
            if (rtEquip1 != null) {
                rtEquip1.anchoredPosition = new Vector2(vDef1.x + fEquipSizeX * fRate, rtEquip1.anchoredPosition.y);
            }
            if (rtEquip2 != null) {
                rtEquip2.anchoredPosition = new Vector2(vDef2.x - fEquipSizeX * fRate, rtEquip2.anchoredPosition.y);
            }
            yield return null;
        }

        // The before cards are swapped for the after cards. The after images are still transparent
        // from the setup above.
        rt1.gameObject.SetActive(false);
        rtAfter1.gameObject.SetActive(true);
        rt2.gameObject.SetActive(false);
        rtAfter2.gameObject.SetActive(true);

        vSize = new Vector2(0.2f, 0.2f);
        fTime = 0f;

        while (fTime < 1f) {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 2, 1f);
            if (rtEquip1 != null) {
                // Gives both items the same 0.5 s sine pulse, up to 1.2 scale, as the single-equip
                // effect.
                rtEquip1.localScale = Vector2.one + vSize * Mathf.Sin(fTime * Mathf.PI);
            }
            if (rtEquip2 != null) {
                rtEquip2.localScale = Vector2.one + vSize * Mathf.Sin(fTime * Mathf.PI);
            }
            yield return null;
        }

        var bChange = false;
        fTime = 0f;

        // Each item moves to the top-left corner of the opposite after card. Item 1 goes to
        // rtAfter2, and item 2 goes to rtAfter1, which extends left from its right-edge pivot.
        if (rtEquip1 != null) {
            rtEquip1.pivot = new Vector2(0f, 1f);
            rtEquip1.anchoredPosition = new Vector2(0f, rtAfter2.sizeDelta.y * 0.5f);
        }
        if (rtEquip2 != null) {
            rtEquip2.pivot = new Vector2(0f, 1f);
            rtEquip2.anchoredPosition = new Vector2(-rtAfter1.sizeDelta.x, rtAfter1.sizeDelta.y * 0.5f);
        }

        while (true) {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 1.5f, 1f);
            fRate = Easing.Quartic.In(fTime);
            if (rtEquip1 != null) {
                rtEquip1.localScale = Vector2.one * (1f - fRate);
            }
            if (rtEquip2 != null) {
                rtEquip2.localScale = Vector2.one * (1f - fRate);
            }

            // The bChange flag plays one particle per present item, at half the eased shrink.
            if (fRate >= 0.5f && !bChange) {
                if (rtEquip1 != null) {
                    ParticleMgr.Play("UICardSelect", rtEquip1.transform.position);
                }
                if (rtEquip2 != null) {
                    ParticleMgr.Play("UICardSelect", rtEquip2.transform.position);
                }
                bChange = true;
            }

            if (fTime >= 1f) {
                break;
            }
            yield return null;
        }

        if (rtEquip1 != null) {
            rtEquip1.gameObject.SetActive(false);
        }
        if (rtEquip2 != null) {
            rtEquip2.gameObject.SetActive(false);
        }


        fTime = 0f;
        co = Color.white;
        co.a = 0f;

        bChange = false;

        while (true) {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1f);
            co.a = fTime;
            // The mapping is crossed: item 1 lands on the second monster, so imgAfter2 fades in
            // when rtEquip1 exists, and the reverse for item 2.
            if (rtEquip1 != null) {
                imgAfter2.color = co;
            }
            if (rtEquip2 != null) {
                imgAfter1.color = co;
            }


            if (fTime >= 0.5f && !bChange) {
                PlaySoundOneShot("DropGauntlets01_setEq");
                bChange = true;
            }

            if (fTime >= 1f) {
                break;
            }
            yield return null;
        }

        yield return new WaitForSeconds(1f);

        // After a one-second hold, every card and item used by the swap is hidden along with the
        // overlay.
        rt1.gameObject.SetActive(false);
        rt2.gameObject.SetActive(false);
        rtAfter1.gameObject.SetActive(false);
        rtAfter2.gameObject.SetActive(false);

        if (rtEquip1 != null) {
            rtEquip1.gameObject.SetActive(false);
        }
        if (rtEquip2 != null) {
            rtEquip2.gameObject.SetActive(false);
        }
        goShowCardBG.SetActive(false);
    }

    /// <summary>
    /// Shared tag, prefab and status labels for the partial class. The format strings take one
    /// argument, so string.Format(strCountDmg, 3) gives "(x3)" and strBlockDmg wraps a value in
    /// parentheses.
    /// </summary>
    static readonly string HeroTag = "Hero";
    static readonly string HeroPrefabName = "HeroUnit";

    static readonly string StunMsg = "STUN";

    static readonly string EntangleMsg = "ENTANGLE";

    static readonly string MissMsg = "MISS";

    static readonly string strHitLine = "HitLine";
    static readonly string strRandHit1 = "010_01";
    static readonly string strRandHit2 = "010_02";

    static readonly string strRandHit3 = "011_01";
    static readonly string strRandHit4 = "011_02";

    static readonly string strBlockDmg = "({0})";

    static readonly string strCountDmg = "(x{0})";

    /// <summary>
    /// Pairs a player's monster with its base battle stats so lists can be compared by one of the
    /// SortType keys. Two instances count as equal when their data.uID matches.
    /// </summary>
    public class MonsterDataAddBattleStat : IEquatable<MonsterDataAddBattleStat>, IComparable<MonsterDataAddBattleStat> {

        public PlayerMonsterData data;
        public BattleStat battleStat;
        public MonsterDataAddBattleStat(PlayerMonsterData _data) {
            data = _data;
            // The stats are computed once, at construction. Later changes to data are not
            // reflected in battleStat.
            battleStat = GC.GetBaseStat(data);
        }
        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }

            // Objects of any other type are never equal. A matching instance is handed to the
            // typed overload.
            MonsterDataAddBattleStat otherObj = obj as MonsterDataAddBattleStat;
            if (otherObj == null) {
                return false;
            } else {
                return this.Equals(otherObj);
            }
        }

        public bool Equals(MonsterDataAddBattleStat other) {
            if (other == null) {
                return false;
            }
            // data must be non-null on both sides, because uID is read from each.
            return (this.data.uID == other.data.uID);
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }
        public override string ToString() {
            return string.Format("[MonsterDataAddBattleStat: battleStat={0}]", battleStat);
        }

        public int CompareTo(MonsterDataAddBattleStat other) {
            // The default order, used by List.Sort with no comparer, is ascending by computed HP.
            return CompareTo(other, SortType.eHP);
        }
        public int CompareTo(MonsterDataAddBattleStat other, SortType monsterSort) {
            // A null value compares as less than any non-null value.
            if (other == null)
                return 1;

            // Each key compares ascending. eGet orders by uID, and an undefined SortType value
            // always returns 1.
            switch (monsterSort) {
                case SortType.eHP:
                    return this.battleStat.fCalcHP.CompareTo(other.battleStat.fCalcHP);
                case SortType.eAtk:
                    return this.battleStat.fCalcAtk.CompareTo(other.battleStat.fCalcAtk);
                case SortType.eDef:
                    return this.battleStat.fCalcDef.CompareTo(other.battleStat.fCalcDef);
                case SortType.eLv:
                    return this.data.nLevel.CompareTo(other.data.nLevel);
                case SortType.eGet:
                    return this.data.uID.CompareTo(other.data.uID);
                case SortType.eGrade:
                    return this.data.byGrade.CompareTo(other.data.byGrade);
                default:
                    return 1;
            }
        }
    }
    #endregion
}
