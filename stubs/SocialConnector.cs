// Stand-in for the SocialConnector share plug-in: prints what it is asked to share.
using UnityEngine;

public static class SocialConnector
{
	public static void Share(string text, string url) { Debug.Log("SocialConnector.Share " + text + " " + url); }
}
