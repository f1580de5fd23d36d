/*
 * Singleton title bar whose visibility and back-strip color are set by each GameStage when it is
 * shown; Awake leaves it active unless hideOnAwake is set.
 */
using UnityEngine;

public class TitleBar : MonoBehaviour {
	
	public bool hideOnAwake;
	
	public SpriteUI frontBar;
	public SpriteUI backBar;
		
	
	private static TitleBar _instance = null;
	public static TitleBar Instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType(typeof(TitleBar)) as TitleBar;
			}
			
			return _instance;
		}
	}
	
	private void Awake() {
		if(_instance == null) {
			_instance = this;
		}
		
		gameObject.SetActive(!hideOnAwake);
	}
	
	
	public bool visible {
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}
	
	/// <summary>
	/// Maps to backBar only; frontBar keeps its own color.
	/// </summary>
	public Color color {
		get { return backBar.color; }
		set { backBar.color = value; }
	}
}
