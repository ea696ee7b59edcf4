// Plain stand-in for Unity's audio and animation types (not the engine): nothing sounds or moves;
// sources, animators and animations keep their state so scripts and tests can read it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; } = 1f;
		public AudioClip() { }
		public AudioClip(string name, float length = 1f) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, spatialBlend, minDistance = 1f, maxDistance = 500f;
		public bool loop, mute, playOnAwake = true;
		[NonSerialized] bool playing;
		[NonSerialized] float started;
		// Playing from Play until Stop, or until the clip's length has passed when not looping.
		public bool isPlaying => playing && clip != null && enabled && go.activeInHierarchy && (loop || Time.time - started < clip.length);
		public void Play() { playing = true; started = Time.time; }
		public void Stop() => playing = false;
		public void Pause() => playing = false;
	}

	public class Animator : Behaviour
	{
		[NonSerialized] readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		[NonSerialized] readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		[NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		// A trigger stays set until ResetTrigger (there is no state machine to consume it).
		public void SetTrigger(string name) => bools[name] = true;
		public void ResetTrigger(string name) => bools[name] = false;
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
		public void SetInteger(string name, int value) => ints[name] = value;
		public int GetInteger(string name) => ints.TryGetValue(name, out var v) ? v : 0;
		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
	}

	// An AnimationState tests true when present, as Unity's tracked reference does.
	[Serializable]
	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public static implicit operator bool(AnimationState s) => !(s is null);
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public List<AnimationState> states = new List<AnimationState>();
		[NonSerialized] string playing;
		public AnimationState this[string name] => states.Find(s => s.name == name);
		public void AddClip(AnimationClip clip, string newName) { RemoveClip(newName); states.Add(new AnimationState { name = newName, clip = clip }); }
		public void RemoveClip(string clipName) => states.RemoveAll(s => s.name == clipName);
		public bool Play() => clip != null && Play(clip.name);
		public bool Play(string animation) { if (!this[animation]) return false; playing = animation; return true; }
		public void CrossFade(string animation, float fadeLength = 0.3f) => Play(animation);
		public void Stop() => playing = null;
		public bool IsPlaying(string name) => playing == name;
		public bool isPlaying => playing != null;
	}
}
