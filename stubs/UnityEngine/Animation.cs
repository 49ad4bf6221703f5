// Stand-in for the Unity engine's legacy Animation and ParticleSystem: plain data holders, nothing moves.
// A placeholder model has no animation states; a clip asked for by name is a blank one of no length.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();

		public bool Play(string animation)
		{
			return states.Exists(s => s.name == animation);
		}

		public void Stop()
		{
		}

		public void Sample()
		{
		}

		public AnimationClip GetClip(string name)
		{
			return new AnimationClip { name = name };
		}

		public IEnumerator GetEnumerator()
		{
			return states.GetEnumerator();
		}
	}

	public sealed class AnimationClip : Object
	{
		public float length { get { return 0f; } }
	}

	public sealed class AnimationState
	{
		public string name { get; set; }
		public float length { get; set; }
		public float time { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	public sealed class ParticleSystem : Component
	{
		public bool loop { get; set; }
		public float startDelay { get; set; }
		public float duration { get; set; }
		public float startLifetime { get; set; }

		public void Play(bool withChildren)
		{
		}

		public void Pause(bool withChildren)
		{
		}

		public void Clear(bool withChildren)
		{
		}
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8,
	}
}
