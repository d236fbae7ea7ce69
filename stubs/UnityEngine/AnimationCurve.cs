// Stand-in of the game engine's AnimationCurve and Keyframe (the engine cannot be had here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	// Evaluated with straight lines between neighbouring keys (tangents are kept but not used).
	public class AnimationCurve
	{
		List<Keyframe> list = new List<Keyframe>();

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys
		{
			get { return list.ToArray(); }
			set
			{
				list = value == null ? new List<Keyframe>() : new List<Keyframe>(value);
				list.Sort((p, q) => p.time.CompareTo(q.time));
			}
		}

		public float Evaluate(float time)
		{
			int n = list.Count;
			if (n == 0) return 0f;
			if (time <= list[0].time) return list[0].value;
			if (time >= list[n - 1].time) return list[n - 1].value;
			for (int i = 1; i < n; i++)
			{
				Keyframe k1 = list[i];
				if (time > k1.time) continue;
				Keyframe k0 = list[i - 1];
				float span = k1.time - k0.time;
				if (span <= 0f) return k1.value;
				return k0.value + (k1.value - k0.value) * ((time - k0.time) / span);
			}
			return list[n - 1].value;
		}

		/// <summary>
		/// With only these two keys, the straight line gives the same values as the engine's curve,
		/// because each inner tangent equals the slope.
		/// </summary>
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float slope = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
		}
	}
}
