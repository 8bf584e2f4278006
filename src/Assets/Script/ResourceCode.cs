/*
 * Runs the resource-loading step of the game. init clears the scene, enters STATE_RESOURCE and
 * builds the base prefab with its error popup. process then advances through sub_state: it
 * requests the data table, waits for the connection result, and either moves to the intro state or
 * shows an error popup that retries on input. Start must run before init and process, because they
 * use the component references it caches in static fields.
 */
using UnityEngine;

[System.Serializable]
public class ResourceCode : MonoBehaviour
{
	public static MainProcessCode mainProcessCode;
	public static ConnectionCode connectionCode;
	public static GameObject objectResourceBase;

	public virtual void Start()
	{
		mainProcessCode = (MainProcessCode)GameObject.Find("System/MainProcessCode").GetComponent(typeof(MainProcessCode));
		connectionCode = (ConnectionCode)GameObject.Find("System/ConnectionCode").GetComponent(typeof(ConnectionCode));
	}

	public virtual void init()
	{
		mainProcessCode.destroyAll();

		MainProcessCode.main_state = MainProcessCode.STATE_RESOURCE;
		MainProcessCode.sub_state = 0;
		MainProcessCode.wait_timer = 0;

		objectResourceBase = Object.Instantiate(
		Resources.Load("Prefabs/prefabResourceBase", typeof(GameObject))) as GameObject;
		objectResourceBase.transform.FindChild("popupError").gameObject.SetActive(true);
		objectResourceBase.transform.FindChild("popupError/anim/base").gameObject.SetActive(false);

		MainProcessCode.wait_timer = 2.0f;
	}

	public virtual void destroy()
	{
		Object.Destroy(objectResourceBase);
		objectResourceBase = null; Resources.UnloadAsset(objectResourceBase);
	}

	public virtual void process()
	{
		switch(MainProcessCode.sub_state)
		{
		case 0:
			// The coroutine runs independently; sub_state 1 then checks the static
			// connection_status on each call until it reports success or error.
			StartCoroutine(connectionCode.connectionDataTable());
			MainProcessCode.sub_state = 1;
			break;
		case 1:
			if(ConnectionCode.connection_status == ConnectionCode.CONNECTION_SUCCESS)
			{
				MainProcessCode.sub_state = 2;
				MainProcessCode.wait_timer = 0;
				connectionCode.connectionNull();
			}
			else if(ConnectionCode.connection_status == ConnectionCode.CONNECTION_ERROR)
			{
				MainProcessCode.sub_state = 3;
				connectionCode.connectionNull();
				mainProcessCode.setAnimation(
				objectResourceBase.transform.Find("popupError/anim").GetComponent(typeof(Animation)) as Animation, "popup_in");
			}
			break;
		case 2:
			// Random.Range with int arguments excludes the upper bound, so the +1 makes it
			// inclusive; for example, a value of 3 gives 0 to 3.
			MainProcessCode.trap_count = Random.Range(0,DataCode.TRAP_CENTER_COUNT_RAND+1);
			mainProcessCode.setChangeState(MainProcessCode.STATE_INTRO,0);
			break;
		case 3:
			if(mainProcessCode.checkInput(10000080))
			{
				SoundCode.playSE(17,true);
				// Going back to sub_state 0 starts the whole data-table request again on the next
				// call.
				MainProcessCode.sub_state = 0;
				mainProcessCode.setAnimation(
				objectResourceBase.transform.Find("popupError/anim").GetComponent(typeof(Animation)) as Animation, "popup_out");
			}
			break;
		}
	}

	public virtual void Main()
	{
	}
}
