// Stand-in for the Particle2DUGUI component (2D particles drawn in the UI): Play and Stop only switch
// isPlaying; no particle is emitted or drawn.
using System;
using UnityEngine;

public class Particle2DUGUI : MonoBehaviour
{
	public bool playOnAwake;

	bool m_isPlaying;

	public bool isPlaying { get { return m_isPlaying; } }

	void Awake()
	{
		if (playOnAwake)
			m_isPlaying = true;
	}

	public void Play()
	{
		m_isPlaying = true;
	}

	public void Stop()
	{
		m_isPlaying = false;
	}
}
