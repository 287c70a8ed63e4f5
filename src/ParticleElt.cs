/*
 * Places one effect object and starts all of its particle systems together. isPlaying then tells
 * whether the longest start lifetime has passed in real time. Each Play overload sets the pose
 * first and then calls the parameterless Play.
 */
using UnityEngine;

public class ParticleElt : MonoBehaviour {

	public ParticleSystem[] ps;
	/// <summary>
	/// Holds the largest startLifetime.constantMax in ps. It is found on the first Play and reused
	/// after that. While every lifetime is zero it stays zero and is searched again on each call.
	/// </summary>
	float fPlaytime = 0.0f;
	float fEndTime = 0.0f;

	public void Play(Vector3 vPos)
	{
		transform.localPosition = vPos;
		transform.localRotation = Quaternion.identity;

		Play();
	}

	public void Play(Transform tr)
	{
		transform.localPosition = tr.localPosition;
		transform.localRotation = tr.localRotation;

		Play();
	}

	public void Play(Vector3 vPos, Vector3 vSca)
	{
		// Unlike the other overloads, this one sets the world position rather than the local one.
		transform.position = vPos;
		transform.localRotation = Quaternion.identity;
		transform.localScale = vSca;

		Play();
	}

	public void Play(Vector3 vPos, Quaternion qRot, Vector3 vSca)
	{
		transform.localPosition = vPos;
		transform.localRotation = qRot;
		transform.localScale = vSca;

		Play();
	}

	public void Play()
	{
		if (fPlaytime == 0.0f)
		{
			for (int i = 0; i < ps.Length; i++)
			{
				if (fPlaytime < ps[i].main.startLifetime.constantMax)
					fPlaytime = ps[i].main.startLifetime.constantMax;
			}
		}

		// realtimeSinceStartup ignores Time.timeScale, so isPlaying still turns false on schedule
		// while the game is paused.
		fEndTime = Time.realtimeSinceStartup + fPlaytime;
		for (int i = 0; i < ps.Length; i++)
			ps[i].Play();
	}

	public bool isPlaying
	{
		get
		{
			return Time.realtimeSinceStartup < fEndTime;
		}
	}
}
