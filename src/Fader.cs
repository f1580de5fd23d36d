/*
 * Singleton screen fader that tweens a TextureUI's alpha. fade records a start, target, duration
 * and optional delay, and Update advances the factor each frame through alphaCurve. When the time
 * runs out, onFinish is called and a fully transparent fader deactivates itself. factor runs from
 * 0 for transparent to 1 for opaque.
 */
using UnityEngine;

public class Fader : MonoBehaviour {

	public delegate void onFinishDelegate();
	public onFinishDelegate onFinish;

	public float duration = 1; // seconds
	public AnimationCurve alphaCurve = AnimationCurve.Linear(0, 0, 1, 1);
	public bool timeScaleReactive = true;
	
	private TextureUI _texture;
	
	private float _to = 1;
	private bool _running = false;
	private float _f = 0; // 0 = transparent, 1 = opaque
	
	private float _time;
	private float _duration;
	private float _from;
	private float _delay;
	
	
	// singleton :
	private static Fader _instance = null;
	public static Fader Instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType(typeof(Fader)) as Fader;
			}
			
			return _instance;
		}
	}
	
	
	private void Awake() {
		if(_instance == null) {
			_instance = this;
		}
		
		_texture = GetComponent<TextureUI>();
		
		// Starting transparent and inactive keeps the fader from covering the screen until a fade
		// is requested.
		setTransparent();
		
		gameObject.SetActive(false);
	}
	
	
	private void Update() {
		if(!_running)return;
		
		if(_delay > 0) {
			// The delay counts down before any progress is made, using scaled or unscaled time the
			// same way as the fade itself; with timeScaleReactive off, a fade still advances while
			// the time scale is zero.
			_delay -= (timeScaleReactive)? Time.deltaTime : Time.unscaledDeltaTime;
			return;
		}
		
		_time -= (timeScaleReactive)? Time.deltaTime : Time.unscaledDeltaTime;
		
		// Progress is 1 - remaining/duration of this fade. Example: fadeIn with duration 1 and 0.25s
		// left gives progress 0.75, so _f is 0.75.
		_f = Mathf.Lerp(_from, _to, 1 - Mathf.Clamp01(_time / _duration));
		
		applyFade(_f);
		
		if(_time <= 0) {
			_time = 0;
			_running = false;
			
			if(onFinish != null) {
				onFinish();
			}
			
			// Only a fade that ends at exactly 0 deactivates the object; one that ends opaque
			// leaves it active and covering the screen.
			if(isTransparent()) {
				gameObject.SetActive(false);
			}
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
	
	
	public void fadeIn() {
		fade(0, 1);
	}
	
	public void fadeOut() {
		fade(1, 0);
	}
	
	public void fade(float from, float to, float duration = 0, float delay = 0) {
		gameObject.SetActive(true);
		
		// Only start values at the endpoints snap the factor at once; a start between 0 and 1
		// keeps the current factor on screen until the first Update.
		if(from >= 1) setOpaque();
		if(from <= 0) setTransparent();
		
		// Zero or negative durations fall back to the duration field.
		if(duration <= 0) duration = this.duration;
		
		gameObject.SetActive(true);
		
		_from = Mathf.Clamp01(from);
		_to = Mathf.Clamp01(to);
		_time = duration;
		_duration = duration;
		_delay = delay;
		_running = true;
	}
	
	
	public void setOpaque() {
		factor = 1;
	}
	
	public void setTransparent() {
		factor = 0;
	}
	
	
	public bool isRunning() {
		return _running;
	}
	
	public bool isOpaque() {
		return _f == 1;
	}
	
	public bool isTransparent() {
		return _f == 0;
	}
	
	
	private void applyFade(float f) {
		_texture.alpha = alphaCurve.Evaluate(f);
	}
}
