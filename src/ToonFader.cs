/*
 * Singleton screen transition that drives a cutout shader on a TextureUI. fade records a start,
 * target, duration and delay, and Update moves the factor each frame, writing _Cutoff and _Alpha
 * from two curves. When the time runs out, onFinish fires and a fully transparent fader
 * deactivates itself. Its factor is inverted compared with Fader: 0 is opaque and 1 is
 * transparent. GameStage subscribes to onFinish to activate stages or leave them.
 */
using UnityEngine;

public class ToonFader : MonoBehaviour {
	
	public delegate void onFinishDelegate();
	public onFinishDelegate onFinish;
	
	public float duration = 1; // seconds
	public AnimationCurve fadeCurve = AnimationCurve.Linear(0, 0, 1, 1);
	public AnimationCurve alphaCurve = AnimationCurve.Linear(0, 0, 1, 1);
	public bool timeScaleReactive = true;
	
	private TextureUI _texture;
	
	private float _to = 1;
	private bool _running = false;
	private bool _inverted;
	private float _f = 0; // 0 = opaque, 1 = transparent
	
	private float _time;
	private float _duration;
	private float _from;
	private float _delay;
	
	
	// singleton :
	private static ToonFader _instance = null;
	public static ToonFader Instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType(typeof(ToonFader)) as ToonFader;
			}
			
			return _instance;
		}
	}
	
	
	private void Awake() {
		if(_instance == null) {
			_instance = this;
		}
		
		_texture = GetComponent<TextureUI>();
		_texture.shader = Shader.Find("Unlit/Transparent Colored Cutout");
		
		gameObject.SetActive(false);
	}
	
	
	private void Update() {
		if(!_running)return;
		
		if(_delay > 0) {
			_delay -= (timeScaleReactive)? Time.deltaTime : Time.unscaledDeltaTime;
			return;
		}
		
		_time -= (timeScaleReactive)? Time.deltaTime : Time.unscaledDeltaTime;
		
		// The factor starts at _to and ends at _from as the remaining time drops to zero; fadeIn
		// (0, 1) goes from 1, transparent, to 0, opaque, and fadeOut runs the other way.
		_f = Mathf.Lerp(_from, _to, Mathf.Clamp01(_time / _duration));
		
		applyFade(_f);
		
		if(_time <= 0) {
			_time = 0;
			_running = false;
			
			if(onFinish != null) {
				onFinish();
			}
			
			if(isTransparent()) {
				gameObject.SetActive(false);
			}
		}
	}
	
	
	public bool inverted {
		get { return _inverted; }
		set {
			// Skips the material write when the flag is unchanged.
			if(_inverted == value)return;
			
			_inverted = value;
			
			_texture.renderer.material.SetInt("_Inverted", (value)? 1 : 0);
		}
	}
	
	public float factor {
		get { return _f; }
		set {
			_f = Mathf.Clamp01(value);
			applyFade(_f);
		}
	}
	
	public bool visible {
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}
	
	public void show() {
		gameObject.SetActive(true);
	}
	
	public void hide() {
		gameObject.SetActive(false);
	}
	
	
	public void fadeIn(bool inverted = false) {
		fade(0, 1, 0, 0, inverted);
	}
	
	public void fadeOut(bool inverted = false) {
		fade(1, 0, 0, 0, inverted);
	}
	
	public void fade(float from, float to, float duration = 0, float delay = 0, bool inverted = false) {
		gameObject.SetActive(true);
		
		if(from >= 1) setOpaque();
		if(from <= 0) setTransparent();
		
		// Activation is repeated because Awake, which may run on first activation or from
		// applyFade, deactivates the object.
		gameObject.SetActive(true);
		
		this.inverted = inverted;
		
		_from = Mathf.Clamp01(from);
		_to = Mathf.Clamp01(to);
		// Zero or negative durations use the duration field.
		_duration = (duration <= 0)? this.duration : duration;
		_time = _duration;
		_delay = delay;
		_running = true;
	}
	
	
	public void setOpaque() {
		factor = 0;
	}
	
	public void setTransparent() {
		factor = 1;
	}
	
	
	public bool isRunning() {
		return _running;
	}
	
	public bool isOpaque() {
		return _f == 0;
	}
	
	public bool isTransparent() {
		return _f == 1;
	}
	
	
	private void applyFade(float f) {
		// Lets factor be set before Awake has cached the texture.
		if(_texture == null) {
			Awake();
		}
		
		_texture.renderer.material.SetFloat("_Cutoff", fadeCurve.Evaluate(f));
		_texture.renderer.material.SetFloat("_Alpha", alphaCurve.Evaluate(f));
	}
}
