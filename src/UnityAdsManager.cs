/*
 * Relays a rewarded video's result to the onFinish, onSkip and onFail delegates, as a singleton
 * kept across loads. Callers attach handlers before showing and detach them in those handlers.
 * Each result is also tracked with the retry count.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsManager : MonoBehaviour {

	[Header("Nombre de continue disponible par partie")]
	public int continueNb;

	public delegate void onStateDelegate ();
	public onStateDelegate onFinish;
	public onStateDelegate onSkip;
	public onStateDelegate onFail;

	public static int unityAdsRetrys = 0;

	private static UnityAdsManager _instance;
	public static UnityAdsManager Instance {
		get {
			if(_instance == null) {
				_instance = GameObject.FindObjectOfType<UnityAdsManager>();
			}
			return _instance;
		}
	}

	public void Awake() {
		if(_instance == null)
		{
			_instance = this;
		}
		else if(_instance != this)
		{
			// Only the first instance is kept across loads.
			DestroyImmediate(this.gameObject);
		}
	}
	
	public void Start() {
		// Start runs only on the instance Awake kept, so only that instance is marked persistent.
		DontDestroyOnLoad(this);
	}

	public void UnityAdsResult(ShowResult result){
		Debug.Log("OnVideoFinish");
		switch (result) {
			
		case ShowResult.Finished:
			PluginScript.Instance.track("unityads/videofinished/"+unityAdsRetrys);
			// Each delegate may have no subscribers, hence the null checks.
			if(onFinish != null) onFinish ();
			break;
			
		case ShowResult.Skipped:
			PluginScript.Instance.track("unityads/videoskipped/"+unityAdsRetrys);
			if(onSkip != null) onSkip ();
			break;
		
		case ShowResult.Failed:
			PluginScript.Instance.track("unityads/videofailed/"+unityAdsRetrys);
			if(onFail != null) onFail ();
			break;
		}
	}

	public bool hasRetryLeft() {
		// With continueNb at 0, this always returns false.
		return unityAdsRetrys < continueNb;
	}
}
