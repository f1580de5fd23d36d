/*
 * Shows an integer amount in a child Text2D; setValue relies on Awake having found the label
 * first.
 */
using UnityEngine;

public class MoneyCredit : MonoBehaviour {

	public enum Align {
		Left,
		Centered,
		Right
	}
	
	public Align align;

	private Text2D _label;
	
	private bool _iconAtLeft;
	
	
	private void Awake() {
		_label = GetComponentInChildren<Text2D>();
	}
	
	public void setValue(int value) {
		_label.text = value.ToString();
		
		refresh();
	}
	
	private void refresh() {
	}
}
