/*
 * Turns a tap on the battle background into pageDefence.obj.OnClickBackground. Three things cancel
 * a release: bDrag being set, the pointer being over UI, or the pointer having moved more than 10
 * pixels from the press.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BattleBackground : MonoBehaviour
{
    public BoxCollider2D boxCollider;
    public bool bDrag;
    private Vector3 vTouchStartPos = Vector2.zero; 
    
    public void OnMouseDown()
    {
        // bDrag is cleared on each press; if it is true at release, the click is dropped.
        bDrag = false;
        vTouchStartPos = Input.mousePosition; 
    }

    public void OnMouseUpAsButton()
    {
        if (bDrag)
        {
            return;
        }

        // Pointer 0, pointer -1 and the first touch's finger are each tested against UI.
        if (EventSystem.current.IsPointerOverGameObject(0))
        {
            return;
        }

        if (EventSystem.current.IsPointerOverGameObject(-1))
        {
            return;
        }
        if (Input.touchCount > 0)
        {
            if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
            {
                return;
            }
        }


            
        // For example, a press at y = 200 and release at y = 211 counts as a drag.
        if(vTouchStartPos.x + 10 < Input.mousePosition.x || vTouchStartPos.x - 10 > Input.mousePosition.x)
            return; 
        if(vTouchStartPos.y + 10 < Input.mousePosition.y || vTouchStartPos.y - 10 > Input.mousePosition.y)
            return; 
        
        
        
        pageDefence.obj.OnClickBackground();
    }
}
