using UnityEngine;

/// <summary>
/// Single-text tooltip; callers only hide it, through GC.tooltip.
/// </summary>
public class Tooltip : MonoBehaviour
{
	void Awake()
	{
		GC.tooltip = this;
	}
}
