// Stand-in for the Spine runtime's Skeleton and Slot: no bones or attachments; slots are made on demand by
// name and keep their colour and visibility, which SetToSetupPose / SetSlotsToSetupPose restore.
using System;
using System.Collections.Generic;

namespace Spine
{
	public class Slot
	{
		readonly string name;
		public float r = 1f, g = 1f, b = 1f, a = 1f;
		bool visible = true;

		public Slot(string name)
		{
			this.name = name;
		}

		public string Name { get { return name; } }
		public float R { get { return r; } set { r = value; } }
		public float G { get { return g; } set { g = value; } }
		public float B { get { return b; } set { b = value; } }
		public float A { get { return a; } set { a = value; } }
		public bool Visible { get { return visible; } set { visible = value; } }

		public void SetToSetupPose()
		{
			r = g = b = a = 1f;
			visible = true;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public class Skeleton
	{
		readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot>();

		public IEnumerable<Slot> Slots { get { return slots.Values; } }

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
			SetBonesToSetupPose();
			SetSlotsToSetupPose();
		}

		public void SetBonesToSetupPose()
		{
		}

		public void SetSlotsToSetupPose()
		{
			foreach (var slot in slots.Values)
				slot.SetToSetupPose();
		}
	}
}
