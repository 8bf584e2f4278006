// Stand-in for the Android image share plug-in object: prints the text and image it is asked to share.
using UnityEngine;

public class AndroidImageShare : MonoBehaviour
{
	public void setText(string text) { Debug.Log("AndroidImageShare setText " + text); }
	public void setImage(string image) { Debug.Log("AndroidImageShare setImage " + image); }
	public void share() { Debug.Log("AndroidImageShare share"); }
}
