/*
 * Keeps a static reference to the instance on which AWake runs.
 */
using UnityEngine;

public class ColorMgr : MonoBehaviour
{
    public static ColorMgr single = null;
    public void AWake()
    {
        single = this;
    }
}
