// Stand-in for the Particle2DUGUI component (2D particles drawn in the UI): Play does nothing;
// no particle is emitted or drawn.
using System;
using UnityEngine;

public class Particle2DUGUI : MonoBehaviour
{
	public void Play()
	{
	}
}
