// Stand-in for the Unity engine: Animation plays a named state for its length in game time; nothing moves.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationState
	{
		public string name { get; internal set; }
		public float length { get; internal set; } = 1f;
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationState current;
		float startedAt;

		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState { name = name };
				return s;
			}
		}

		public bool isPlaying
		{
			get
			{
				if (current == null) return false;
				if (current.wrapMode == WrapMode.Loop || current.wrapMode == WrapMode.PingPong || current.wrapMode == WrapMode.ClampForever) return true;
				float speed = Mathf.Abs(current.speed);
				return speed > 0f && (Time.time - startedAt) * speed < current.length;
			}
		}

		public bool Play() => Play("");
		/// <summary>
		/// Unity returns false when there is no clip of that name, and its indexer gives null; this
		/// stub makes a one-second state and returns true.
		/// </summary>
		public bool Play(string animation)
		{
			current = this[animation];
			current.time = 0f;
			startedAt = Time.time;
			return true;
		}
		public bool Play(string animation, PlayMode mode) => Play(animation);
		public bool Play(string animation, AnimationPlayMode mode) => Play(animation);
		public void Stop() { current = null; }
	}
}
