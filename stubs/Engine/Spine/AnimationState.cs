// Stand-in for the Spine runtime's AnimationState, TrackEntry and Animation: tracks that play named
// animations without skeleton data. Every animation lasts one second; a TrackEntry's Complete fires
// each time its time passes the end (once for a non-looping entry, on every loop for a looping one).
using System;
using System.Collections.Generic;

namespace Spine
{
	public class Animation
	{
		public string name;
		public float duration;

		public Animation(string name, float duration)
		{
			this.name = name;
			this.duration = duration;
		}
	}

	public class TrackEntry
	{
		internal Animation animation;
		internal float trackTime;
		internal int completions;

		public bool Loop;

		public event AnimationState.TrackEntryDelegate Complete;

		public Animation Animation { get { return animation; } }

		internal void OnComplete() { if (Complete != null) Complete(this); }
	}

	public class AnimationState
	{
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);

		/// <summary>The stand-in has no skeleton data: every animation lasts this long.</summary>
		public const float AnimationDuration = 1f;

		// Frame times summed in float fall just short of whole seconds: sixty 1/60 s frames make one second.
		const float TimeEpsilon = 1e-4f;

		internal object owner;
		readonly List<TrackEntry> tracks = new List<TrackEntry>();

		public float TimeScale = 1f;

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			return SetAnimation(trackIndex, new Animation(animationName, AnimationDuration), loop);
		}

		public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
		{
			if (animation == null)
				throw new ArgumentNullException("animation");
			EndTrack(trackIndex);
			var entry = new TrackEntry();
			entry.animation = animation;
			entry.Loop = loop;
			while (tracks.Count <= trackIndex)
				tracks.Add(null);
			tracks[trackIndex] = entry;
			return entry;
		}

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null;
		}

		public void ClearTrack(int trackIndex)
		{
			EndTrack(trackIndex);
		}

		void EndTrack(int trackIndex)
		{
			var entry = GetCurrent(trackIndex);
			if (entry == null)
				return;
			tracks[trackIndex] = null;
		}

		/// <summary>Advances every track by delta seconds (times this state's TimeScale).</summary>
		public void Update(float delta)
		{
			delta *= TimeScale;
			for (int i = 0; i < tracks.Count; i++)
			{
				var entry = tracks[i];
				if (entry == null)
					continue;
				entry.trackTime += delta;
				float duration = entry.animation.duration;
				// A handler may replace or clear the track: stop with this entry then.
				while (tracks.Count > i && tracks[i] == entry && (entry.Loop || entry.completions == 0)
					&& duration > 0f && entry.trackTime >= duration * (entry.completions + 1) - TimeEpsilon)
				{
					entry.completions++;
					entry.OnComplete();
				}
			}
		}
	}
}
