// Stand-in for the Unity Ads rewarded-video plug-in (UnityAdsBuildIn): ready once initialized; show plays a
// video that is watched to the end, so checkIncentive is true until setIncentive(false). No ad is shown.
using UnityEngine;

public static class UnityAdsBuildIn
{
	static bool initialized, incentive;

	public static void initialize(string gameId) { initialized = true; Debug.Log("UnityAdsBuildIn initialize " + gameId); }
	public static bool checkIsReady() => initialized;
	public static void show() { Debug.Log("UnityAdsBuildIn show: the video is watched to the end"); incentive = true; }
	public static bool isShowing() => false;
	public static bool checkIncentive() => incentive;
	public static void setIncentive(bool flag) { incentive = flag; }
}
