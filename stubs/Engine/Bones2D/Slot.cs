// Stand-in for Bones2D's Slot (a DragonBones slot as a GameObject): displayIndex picks which child display
// is shown; setting it activates that child and deactivates the others (a slot without children just keeps it).
using System;
using UnityEngine;

namespace Bones2D
{
	public class Slot : MonoBehaviour
	{
		[SerializeField]
		int m_DisplayIndex;

		public int displayIndex
		{
			get { return m_DisplayIndex; }
			set
			{
				m_DisplayIndex = value;
				UpdateDisplay();
			}
		}

		void UpdateDisplay()
		{
			int n = transform.childCount;
			for (int i = 0; i < n; i++)
				transform.GetChild(i).gameObject.SetActive(i == m_DisplayIndex);
		}
	}
}
