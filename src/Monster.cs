
/*
 * Extends Unit's state handling by mirroring the dead state into the animator's bool_die flag.
 */
using CALMENO;

using UnityEngine.UI;
using UnityEngine;


public class Monster : Unit
{
    public override void OnStateChanged(State _eState, Transform trStart = null)
    {
        base.OnStateChanged(_eState);

        animator.SetBool("bool_die", eState == State.eDead);
    }

}
