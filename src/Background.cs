/*
 * Singleton that owns the menu backdrop. setBackground picks a BackgroundData entry by stage type
 * and paints a colored background plus a tiled, scrolling foreground, while start and stop drive
 * the child texture scroller.
 */
using UnityEngine;

public class Background : MonoBehaviour {

	[Header("Textures de Fond/Avant plan :")]
	public TextureUI background;
	public TextureUI foreground;

	[Header("Données des Backgrounds :")]
	public BackgroundData[] datas;

	private TextureScrollerUI _scroller;


	public enum BGTypes {
		None = -1,
		Quit,
		Home,
		Settings
	}


	private static Background _instance = null;
	public static Background Instance {
		get {
			// The lazy lookup covers callers that run before Awake; Awake keeps whichever instance
			// was assigned first.
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(Background)) as Background;
			}
			
			return _instance;
		}
	}
	
	
	private void Awake() {
		if(_instance == null) {
			_instance = this;
		}
		
		_scroller = GetComponentInChildren<TextureScrollerUI>();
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
	
	
	public void start() {
		_scroller.start();
	}
	
	public void stop() {
		_scroller.stop();
	}
	
	
	public void setBackground(BGTypes type) {
		// None hides the whole backdrop instead of indexing datas, since its value of -1 is not a
		// valid index.
		if(type == BGTypes.None) {
			visible = false;
			return;
		}
		
		// Enum values index datas directly, so datas must follow the order Quit, Home, Settings;
		// for example Home is 1 and reads datas[1].
		int i = (int)type;
		
		visible = true;
		
		background.color = datas[i].color1;
		
		foreground.texture = datas[i].texture;
		foreground.color = datas[i].color2;
		foreground.tileScale = datas[i].scale;
		foreground.GetComponent<TextureScrollerUI>().scroll = datas[i].scroll;
	}
	
	public void setColors(Color bgColor, Color scrollColor) {
	}
}
