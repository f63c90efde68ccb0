// Stand-in for WPresage (Ogury's Presage ad network SDK, a third-party library): not the real SDK but a plain
// replacement written from the game's calls. There is no network here: a load finds a blank ad, and showing
// it displays and closes it at once, each answered through the handler's callbacks.
public static class WPresage
{
	public interface IEulaHandler
	{
		void OnEulaClosed();
		void OnEulaFound();
		void OnEulaNotFound();
	}

	public interface IADHandler
	{
		void OnAdNotFound();
		void OnAdFound();
		void OnAdClosed();
		void OnAdError(int code);
		void OnAdDisplayed();
	}

	static bool adLoaded;

	public static void Initialize()
	{
	}

	public static void LoadInterstitial(IADHandler handler)
	{
		adLoaded = true;
		handler.OnAdFound();
	}

	/// <summary>
	/// Shows the loaded ad (displayed, then closed), which uses it up; with none loaded, OnAdNotFound.
	/// </summary>
	public static void ShowInterstitial(IADHandler handler)
	{
		if (!adLoaded)
		{
			handler.OnAdNotFound();
			return;
		}
		adLoaded = false;
		handler.OnAdDisplayed();
		handler.OnAdClosed();
	}
}
