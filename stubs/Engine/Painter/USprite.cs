// Stand-in for the USprite renderer component (a sprite drawn by a custom mesh renderer): it only keeps
// its sprite; nothing is drawn.
using System;
using UnityEngine;

public class USprite : MonoBehaviour
{
	public Sprite sprite;
}
