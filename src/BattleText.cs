/*
 * Shows floating battle text. SetUnitText places and colours the text, then restarts a coroutine
 * that eases it toward the given offset while it shrinks from 4× to normal size; once the offset
 * is reached, the object is deactivated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleText : MonoBehaviour
{
    #region
    
    private UnityEngine.Coroutine crShow = null; 
    public TextMesh damageTxt;
    float fMoveY = 32; 
    float fMoveX = 32;
    
    private Vector2 vDiffPos;
    private Vector2 vOriPos;
    
    #endregion
    public void SetUnitText(string strText, Vector3 _vPos, Color clText, float _fMoveX, float _fMoveY)
    {
        transform.position = vOriPos = _vPos;
        // The animation starts 16 units above the given position; the first frame moves the text
        // there.
        vOriPos.y += 16; 
        GetComponent<MeshRenderer>().sortingOrder = 10000; 

        damageTxt.color = clText;
        damageTxt.text = strText;
        fMoveX = _fMoveX;
        fMoveY = _fMoveY;
        vDiffPos = Vector3.zero;
        
        gameObject.SetActive(true);
        // Stopping any running animation lets a reused text object restart cleanly rather than run
        // two animations at once.
        if (crShow != null)
            StopCoroutine(crShow);
        crShow = StartCoroutine(StartTextShow());
    }
    
    private IEnumerator StartTextShow()
    {
        float fTime = 0;

        while (true)
        {
            // The step shrinks as fTime grows: it is 3.6 per second at the start and 0.6 near the
            // end, so the movement eases out; the clamp stops it at 1.
            fTime = Mathf.Clamp(fTime + Time.deltaTime * (3.6f - fTime * 3), 0, 1);
            vDiffPos.y = fMoveY * fTime;
            vDiffPos.x = fMoveX * fTime;
            
            
            Vector3 vRealPos = vOriPos + vDiffPos;
            vRealPos.z = 0; 
            transform.position = vRealPos;

            // The scale falls from 4 at fTime 0 to 1 at fTime 0.75, then holds at 1.
            transform.localScale = Vector3.one * Mathf.Max(1.0f, 4 - fTime * 4);

            if (fTime >= 1.0f)
            {
                break;
            }
                
            yield return null;
        }
        gameObject.SetActive(false);
    }
}
