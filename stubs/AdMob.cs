// Stand-ins for the AdMob plug-in objects (banner, smart banners, interstitial): each prints what it is asked.
using UnityEngine;

public class AdMobBannerCode : MonoBehaviour
{
	public void init() { Debug.Log("AdMobBannerCode init"); }
	public void show() { Debug.Log("AdMobBannerCode show"); }
	public void hide() { Debug.Log("AdMobBannerCode hide"); }
}

public class AdMobSmartBannerCode : MonoBehaviour
{
	public void init(int banner) { Debug.Log("AdMobSmartBannerCode init " + banner); }
	public void show(int banner) { Debug.Log("AdMobSmartBannerCode show " + banner); }
	public void hide(int banner) { Debug.Log("AdMobSmartBannerCode hide " + banner); }
	public void destroy(int banner) { Debug.Log("AdMobSmartBannerCode destroy " + banner); }
}

public class AdMobInterstitialCode : MonoBehaviour
{
	public void init() { Debug.Log("AdMobInterstitialCode init"); }
	public void show() { Debug.Log("AdMobInterstitialCode show"); }
	public void destroy() { Debug.Log("AdMobInterstitialCode destroy"); }
}
