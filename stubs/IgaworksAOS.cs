// Stand-in for the IGAWorks analytics plug-in object: prints what it is asked.
using UnityEngine;

public class IgaworksAOS : MonoBehaviour
{
	public void init() { Debug.Log("IgaworksAOS init"); }
	public void suspend() { Debug.Log("IgaworksAOS suspend"); }
	public void resume() { Debug.Log("IgaworksAOS resume"); }
	public void retention0() { Debug.Log("IgaworksAOS retention0"); }
	public void retention1() { Debug.Log("IgaworksAOS retention1"); }
	public void retention2() { Debug.Log("IgaworksAOS retention2"); }
}
