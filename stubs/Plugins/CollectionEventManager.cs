// A plain stand-in of the maker's plugin event hub: the sign-in results of the game services.
using System;

public static class CollectionEventManager {
	public static event Action eventGameServices_onSignInSucceeded;
	public static event Action eventGameServices_onSignInCanceled;
	public static event Action eventGameServices_onSignInFailed;

	public static void signInSucceeded() {
		if(eventGameServices_onSignInSucceeded != null) eventGameServices_onSignInSucceeded();
	}
}
