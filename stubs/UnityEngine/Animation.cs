// Stand-in for the Unity engine: legacy Animation (clips played for their length, events sent), audio and particles as timed state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	[Serializable]
	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public string function { get => functionName; set => functionName = value; }  // the prefab JSON's name
	}

	public class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
	}

	public class AnimationState : TrackedReference
	{
		internal AnimationClip clip;
		internal bool playing, fresh;
		public string name { get; set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public float length => clip.length;
		public WrapMode wrapMode { get; set; }

		// Advances the clip; sends the events passed; a clip that is not looping stops (and rewinds) at its end.
		internal void Advance(GameObject go, float dt)
		{
			float prev = time, now = time + dt * speed;
			var mode = wrapMode != WrapMode.Default ? wrapMode : clip.wrapMode;
			bool forward = speed >= 0, end = forward ? now >= length : now <= 0;
			float stop = end ? (forward ? length : 0) : now;
			foreach (var e in clip.events.OrderBy(e => forward ? e.time : -e.time).ToArray())
				if (forward ? (e.time > prev || fresh && e.time == prev) && e.time <= stop : (e.time < prev || fresh && e.time == prev) && e.time >= stop)
					go.SendMessage(e.functionName, e, SendMessageOptions.RequireReceiver);
			fresh = false;
			// A PingPong clip stops and rewinds at its end here, as Once does, unlike Unity, which
			// plays it back and forth.
			if (!end) time = now;
			else if (mode == WrapMode.Loop) { time = forward ? now - length : now + length; fresh = true; }
			else if (mode == WrapMode.ClampForever) time = stop;
			else { time = 0; playing = false; }
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		[NonSerialized] List<AnimationState> m_States = new List<AnimationState>();
		public List<AnimationClip> clips { get; set; } = new List<AnimationClip>();
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;

		List<AnimationState> states
		{
			get
			{
				foreach (var c in clips)
					if (c != null && !m_States.Any(s => s.clip == c))
						m_States.Add(new AnimationState { clip = c, name = c.name });
				return m_States;
			}
		}

		public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);
		public IEnumerator GetEnumerator() => states.ToArray().GetEnumerator();
		public bool isPlaying => states.Any(s => s.playing);
		public bool IsPlaying(string name) => this[name]?.playing == true;

		public bool Play()
		{
			var c = clip ?? clips.FirstOrDefault();
			return c != null && Play(c.name);
		}

		public bool Play(string animation)
		{
			var s = this[animation];
			if (s == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (var o in states) if (o != s && o.playing) { o.playing = false; o.time = 0; }
			if (!s.playing) { s.playing = true; s.fresh = true; }
			if (!Host.animations.Contains(this)) Host.animations.Add(this);
			return true;
		}

		public void Stop() { foreach (var s in states) { s.playing = false; s.time = 0; } }
		public void Stop(string name) { var s = this[name]; if (s != null) { s.playing = false; s.time = 0; } }

		internal void Tick()
		{
			if (destroyed || !isPlaying) { Host.animations.Remove(this); return; }
			if (!enabled || !go.activeInHierarchy) return;
			foreach (var s in states.ToArray())
				if (s.playing) s.Advance(go, Time.deltaTime);
		}

		internal override void OnLive(bool on)
		{
			if (on && playAutomatically && !isPlaying) Play();
		}
	}

	public class Animator : Behaviour { }

	public class AudioClip : Object
	{
		public float length { get; set; } = 1f;
	}

	// Plays for the clip's length in real time; nothing is heard.
	public class AudioSource : Behaviour
	{
		[NonSerialized] bool playing;
		[NonSerialized] double end;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public int priority { get; set; } = 128;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying => playing && (loop || Time.real < end);

		public void Play()
		{
			if (clip == null) return;
			playing = true;
			end = Time.real + clip.length / Math.Max(Math.Abs(pitch), 0.01f);
		}
		/// <summary>
		/// Does nothing here, unlike Unity, which plays the clip once on this source.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public void Stop() => playing = false;
		public void Pause() => playing = false;

		internal override void OnLive(bool on)
		{
			if (on && playOnAwake) Play();
			else if (!on) playing = false;
		}
	}

	public class ParticleSystem : Component
	{
		[NonSerialized] bool playing;
		[NonSerialized] double end;
		public float duration { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying => playing && (loop || Time.now < end);
		public void Play() { playing = true; end = Time.now + duration; }
		public void Stop() => playing = false;
		/// <summary>
		/// Turns false as soon as Stop is called, unlike Unity, where IsAlive stays true while
		/// emitted particles live on.
		/// </summary>
		public bool IsAlive() => isPlaying;
	}
}
