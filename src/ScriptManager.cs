/*
 * Marks this component to persist across scene loads when it wakes.
 */
using UnityEngine;

public class ScriptManager : MonoBehaviour {
	void Awake () {
		DontDestroyOnLoad(this);
	}
}
