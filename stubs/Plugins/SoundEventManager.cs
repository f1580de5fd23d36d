// A plain stand-in of the maker's sound engine: plays nothing, logs each play, keeps the loops and runs finish callbacks in frame time.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RefAudioClip {
	public string name;
	public float length;
}

public class SoundEventManager : MonoBehaviour {

	public readonly List<RefAudioClip> loops = new List<RefAudioClip>();

	private float _time;
	private readonly List<Tuple<float, Action>> _finishes = new List<Tuple<float, Action>>();

	private static SoundEventManager _instance;
	public static SoundEventManager I {
		get {
			if(_instance == null) {
				_instance = GameObject.FindObjectOfType<SoundEventManager>();
			}
			return _instance;
		}
	}

	void Awake() {
		if(_instance == null) {
			_instance = this;
			DontDestroyOnLoad(this);
		} else if(_instance != this) {
			DestroyImmediate(this.gameObject);
		}
	}

	void Update() {
		_time += Time.deltaTime;
		List<Tuple<float, Action>> due = _finishes.FindAll(f => f.Item1 <= _time);
		_finishes.RemoveAll(f => f.Item1 <= _time);
		foreach(Tuple<float, Action> f in due) f.Item2();
	}

	public void Play(RefAudioClip clip, float delay) {
		Debug.Log("sound " + clip.name);
	}

	public void Play(RefAudioClip clip, Action onFinish, float delay) {
		Play(clip, delay);
		_finishes.Add(Tuple.Create(_time + delay + clip.length, onFinish));
	}

	public void PlayLoop(RefAudioClip clip, float delay, float x) {
		Play(clip, delay);
		loops.Add(clip);
	}

	public void StopLoop(RefAudioClip clip, float vol) {
		StopLoopNow(clip);
	}

	public void StopLoopNow(RefAudioClip clip) {
		loops.RemoveAll(c => c == clip);
	}

	public RefAudioClip findcfg(RefAudioClip clip) {
		return clip;
	}
}
