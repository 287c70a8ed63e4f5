
/*
 * Hero derives from Unit and adds no members of its own.
 */
using CALMENO;

using UnityEngine.UI;
using UnityEngine;


public class Hero : Unit
{
}
