// Stand-in for the Spine runtime's Skeleton and Slot: no bones or attachments; slots are made on demand by
// name and keep their alpha and visibility, which SetToSetupPose / SetSlotsToSetupPose restore.
using System;
using System.Collections.Generic;

namespace Spine
{
	public class Slot
	{
		float a = 1f;
		bool visible = true;

		public Slot(string name)
		{
		}

		public float A { get { return a; } set { a = value; } }
		public bool Visible { get { return visible; } set { visible = value; } }

		public void SetToSetupPose()
		{
			a = 1f;
			visible = true;
		}
	}

	public class Skeleton
	{
		readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot>();

		/// <summary>There is no skeleton data: any slot name is found (made on first use).</summary>
		public Slot FindSlot(string slotName)
		{
			if (slotName == null)
				throw new ArgumentNullException("slotName");
			Slot slot;
			if (!slots.TryGetValue(slotName, out slot))
			{
				slot = new Slot(slotName);
				slots[slotName] = slot;
			}
			return slot;
		}

		public void SetToSetupPose()
		{
			SetSlotsToSetupPose();
		}

		public void SetSlotsToSetupPose()
		{
			foreach (var slot in slots.Values)
				slot.SetToSetupPose();
		}
	}
}
