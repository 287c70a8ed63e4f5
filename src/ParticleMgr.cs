using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays effects by name through pooled ParticleElt objects, one pool per name. An element is
/// reused once it has stopped playing; pools made in an earlier scene are dropped as they go.
/// </summary>
public static class ParticleMgr
{
	static Dictionary<string, List<ParticleElt>> dictPool = new Dictionary<string, List<ParticleElt>>();

	public static void Play(string strName, Vector3 vPos)
	{
		ParticleElt elt = GetElt(strName);
		if (elt != null)
			elt.Play(vPos);
	}

	public static void Play(string strName, Vector3 vPos, Vector3 vScale)
	{
		ParticleElt elt = GetElt(strName);
		if (elt != null)
			elt.Play(vPos, vScale);
	}

	static ParticleElt GetElt(string strName)
	{
		if (string.IsNullOrEmpty(strName))
			return null;

		if (!dictPool.ContainsKey(strName))
			dictPool.Add(strName, new List<ParticleElt>());
		List<ParticleElt> list = dictPool[strName];
		list.RemoveAll(x => x == null);
		for (int i = 0; i < list.Count; i++)
		{
			if (!list[i].isPlaying)
				return list[i];
		}

		GameObject go = new GameObject(strName);
		ParticleElt elt = go.AddComponent<ParticleElt>();
		elt.ps = go.GetComponentsInChildren<ParticleSystem>();
		list.Add(elt);
		return elt;
	}
}
