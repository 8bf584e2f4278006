// Stand-in for the Simple Android Notifications plug-in object: prints the local notifications it is asked for.
using UnityEngine;

public class SimpleAndroidNotificationsCode : MonoBehaviour
{
	public void CancelAll() { Debug.Log("SimpleAndroidNotificationsCode CancelAll"); }
	public void ScheduleNormal_short(string text) { Debug.Log("SimpleAndroidNotificationsCode ScheduleNormal_short " + text); }
	public void ScheduleNormal_midium(string text) { Debug.Log("SimpleAndroidNotificationsCode ScheduleNormal_midium " + text); }
	public void ScheduleNormal_long(string text) { Debug.Log("SimpleAndroidNotificationsCode ScheduleNormal_long " + text); }
}
