/*
 * Shows edge arrows on a ScrollRect, marking that more content lies in a direction. Start reads
 * the scroll axis, sizes the arrows and shows the pair for that axis, with vertical taking
 * precedence. It then leaves a single refresh for the next LateUpdate. OnChangeScroll hides each
 * arrow once its edge is reached, or both when the content fits. MoveMax and MoveMin animate the
 * position toward an end through one shared coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CALMENO;

public class ScrollPickMgr : MonoBehaviour {

    public RectTransform rt;
    public Image img;

    public RectTransform rtTopPick;
    public RectTransform rtBottomPick;
    public RectTransform rtLeftPick;
    public RectTransform rtRightPick;

    public ScrollRect sr;

    private bool bLoading = false;
    private bool bVertical = false;
    private bool bHorizontal = false;

    public Vector2 vPickScale = Vector2.zero;
    private void Awake()
    {
        // Turns off raycasts on the overlay image so it does not block input to the scroll view
        // beneath.
        img.raycastTarget = false;

        rtTopPick.gameObject.SetActive(false);
        rtBottomPick.gameObject.SetActive(false);
        rtLeftPick.gameObject.SetActive(false);
        rtRightPick.gameObject.SetActive(false);
    }

    void Start()
    {
        // Without a ScrollRect the setup stops, all arrows stay hidden and no refresh is queued.
        if (sr == null)
        {
            Debug.Log("[Error]참조할 ScrollRect를 지정해주세요.");
            return;
        }

        bVertical = sr.vertical;
        bHorizontal = sr.horizontal;

        // A zero size counts as unset, and the default of 25 by 25 is used.
        if (vPickScale == Vector2.zero)
        {
            vPickScale = new Vector2(25, 25);
        }


        if (bVertical)
        {
            if (sr.vertical == false)
            {
                gameObject.SetActive(false);
                return;
            }
            gameObject.SetActive(true);
        }
        else if (bHorizontal)
        {
            if (sr.horizontal == false)
            {
                gameObject.SetActive(false);
                return;
            }
            gameObject.SetActive(true);
        }

        rtTopPick.sizeDelta = vPickScale;
        rtBottomPick.sizeDelta = vPickScale;
        rtLeftPick.sizeDelta = vPickScale;
        rtRightPick.sizeDelta = vPickScale;

        if (bVertical)
        {
            rtTopPick.gameObject.SetActive(true);
            rtBottomPick.gameObject.SetActive(true);
        }
        else if (bHorizontal)
        {
            rtLeftPick.gameObject.SetActive(true);
            rtRightPick.gameObject.SetActive(true);
        }


        // Defers the first refresh to LateUpdate, which runs it once and clears the flag.
        bLoading = true;
    }

    public void LateUpdate()
    {
        if (bLoading)
        {
            OnChangeScroll();
            bLoading = false;
        }
    }

    public void OnChangeScroll()
    {
        if (sr == null)
            return;

        if (bVertical)
        {
            OnChangeScrollVertical(sr);
        }
        else if (bHorizontal)
        {
            OnChangeScrollHorizontal(sr);
        }
        
    }

    private void OnChangeScrollVertical(ScrollRect rect)
    {
        if (rect == null)
            return;

        // When the content fits inside the viewport there is nothing to scroll, so both arrows
        // hide.
        if (rect.viewport.rect.height >= rect.content.rect.height)
        {
            rtTopPick.gameObject.SetActive(false);
            rtBottomPick.gameObject.SetActive(false);
            return;
        }

        // In a ScrollRect a vertical position of 1 is the top and 0 the bottom. Each arrow hides
        // at its own end.
        if (rect.verticalNormalizedPosition >= 1f)
        {
            rtTopPick.gameObject.SetActive(false);
        }
        else
        {
            rtTopPick.gameObject.SetActive(true);
        }

        if (rect.verticalNormalizedPosition <= 0f)
        {
            rtBottomPick.gameObject.SetActive(false);
        }
        else
        {
            rtBottomPick.gameObject.SetActive(true);
        }
    }

    private void OnChangeScrollHorizontal(ScrollRect rect)
    {
        if (rect == null)
            return;

        if (rect.viewport.rect.width >= rect.content.rect.width)
        {
            rtLeftPick.gameObject.SetActive(false);
            rtRightPick.gameObject.SetActive(false);
            return;
        }


        // Normalized 0 is the left edge and 1 the right.
        if (rect.horizontalNormalizedPosition <= 0f)
        {
            rtLeftPick.gameObject.SetActive(false);
        }
        else
        {
            rtLeftPick.gameObject.SetActive(true);
        }

        if (rect.horizontalNormalizedPosition >= 1f)
        {
            rtRightPick.gameObject.SetActive(false);
        }
        else
        {
            rtRightPick.gameObject.SetActive(true);
        }
    }


    Coroutine crMove;

    /// <summary>
    /// Moves the position linearly from fDef by fDiff over about 0.2 seconds of unscaled time. It
    /// then snaps to fFinish, which lies slightly past the end, at -0.05 or 1.05. A zero fDiff
    /// exits at once without snapping.
    /// </summary>
    IEnumerator MoveScroll(float fDiff, float fDef, float fFinish)
    {
        float fTime = 0f;        

        if (fDiff == 0)
            yield break;

        while (true)
        {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 5.0f, 1f);

            if (bVertical)
            {
                sr.verticalNormalizedPosition = fDef + (fDiff * fTime);
            }
            else if (bHorizontal)
            {                
                sr.horizontalNormalizedPosition = fDef + (fDiff * fTime);
            }

            if (fTime == 1.0f)
                break;

            yield return null;

        }

        if (bVertical)
        {
            sr.verticalNormalizedPosition = fFinish;
        }
        else if (bHorizontal)
        {           
            sr.horizontalNormalizedPosition = fFinish;
        }
    }

    public void MoveMax()
    {
        if (sr == null)
            return;

        // Stops any running move so two moves do not fight over the position.
        if (crMove != null)
            StopCoroutine(crMove);

        float a = 0;
        if (bVertical)
        {
            a = sr.verticalNormalizedPosition;
            // MoveMax heads for 0 (the bottom) when vertical and for 1 (the right) when
            // horizontal. It does nothing when already within 0.01 of that end. For example, from
            // 0.6 vertically it passes fDiff -0.6 and finishes at -0.05.
            if (0f <= a && a <= 0.01f)
                return;

            crMove = StartCoroutine(MoveScroll(-a, a, -0.05f));
        }
        else if (bHorizontal)
        {
            a = sr.horizontalNormalizedPosition;
            if (0.99f <= a && a <= 1f)
                return;

            crMove = StartCoroutine(MoveScroll(1f - a, a, 1.05f));
        }

        
    }

    public void MoveMin()
    {
        if (sr == null)
            return;

        if (crMove != null)
            StopCoroutine(crMove);

        float a = 0;
        if (bVertical)
        {
            a = sr.verticalNormalizedPosition;
            // MoveMin heads the opposite way: to the top when vertical and to the left when
            // horizontal. It does nothing within 0.01 of that end.
            if (0.99f <= a && a <= 1f)
                return;

            crMove = StartCoroutine(MoveScroll(1f - a, a, 1.05f));
        }
        else if (bHorizontal)
        {
            a = sr.horizontalNormalizedPosition;
            if (0f <= a && a <= 0.01f)
                return;

            crMove = StartCoroutine(MoveScroll(-a, a, -0.05f));
        }

        
    }
}
