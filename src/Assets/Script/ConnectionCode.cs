/*
 * Loads the game's data tables from one JSON text, either downloaded over HTTP with a timeout or
 * read from a bundled resource, and copies its values into the static arrays and fields of
 * DataCode. connectionDataTable is the coroutine that does the load; it moves the static
 * connection_status from START to SUCCESS or ERROR. While a download runs, startWWWTimeout updates
 * the static connection_progress each frame. connectionNull and resetConnectionProgress set that
 * shared state back to zero, and Start caches the MainProcessCode component found at
 * System/MainProcessCode.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using MiniJSON_Old;

public class ConnectionCode : MonoBehaviour {
	/// <summary>
	/// Compile-time switch: with false, connectionDataTable reads the Data/dataJson resource
	/// instead of downloading.
	/// </summary>
	public const bool USE_SERVER = false;
	public const string API_OUT_DATA = "http://www.gamedata.example/School/php/dataJson.txt";
	public static MainProcessCode mainProcessCode = null;
	
	/// <summary>
	/// Static, so every instance shares one status and callers can read it without a reference.
	/// </summary>
	public static int connection_status = CONNECTION_NULL;
	public const int CONNECTION_NULL = 0;
	public const int CONNECTION_START = 1000;
	public const int CONNECTION_SUCCESS = 2000;
	public const int CONNECTION_ERROR = 3000;
	
	public static float connection_progress = 0;
	
	public virtual void Start () {
		mainProcessCode = (MainProcessCode)GameObject.Find ("System/MainProcessCode").GetComponent (typeof(MainProcessCode));
	}
	
	/// <summary>
	/// Sets START, gets the JSON text, fills the camera, event and item tables and then the single
	/// string fields, and ends with SUCCESS or ERROR.
	/// </summary>
	public virtual IEnumerator connectionDataTable () {
		int i = 0;
		
		connection_status = CONNECTION_START;
		WWW www = null;
		TextAsset textAsset = null;
		
		if(USE_SERVER) {
			www = new WWW (API_OUT_DATA);
			// Resumes once the download finishes or 10.1 seconds of Time.time have passed,
			// whichever comes first.
			yield return StartCoroutine (startWWWTimeout (www, 10.1f));
		} else {
			textAsset = Instantiate (Resources.Load("Data/dataJson")) as TextAsset;
		}

		try {
			string json_str = string.Empty;
			if(USE_SERVER) {
				if (!String.IsNullOrEmpty (www.error))
					throw new Exception ();
				json_str = www.text;
			} else {
				json_str = textAsset.text;
			}
			// Every backslash is stripped from the text before parsing.
			json_str = json_str.Replace ("\\", string.Empty);
			Dictionary<string, object> dict = Json.Deserialize (json_str) as Dictionary<string, object>;
			Dictionary<string, object> dict_cameras = dict ["Cameras"] as Dictionary<string, object>;
			
			// Each of element0 to element63 fills 16 consecutive slots starting at i*16, so
			// element 3's BGM lands at 15 + 48 = 63. A missing element or key throws, which ends
			// the load in ERROR.
			for (i = 0; 64 > i; i++) {
				Dictionary<string, object> dict_cameras_element = dict_cameras ["element" + i] as Dictionary<string, object>;
				DataCode.DATA_CAMERA_TABLE [0 + i * 16] =  dict_cameras_element ["INDEX"] as string;
				DataCode.DATA_CAMERA_TABLE [1 + i * 16] =  dict_cameras_element ["CAMERA"] as string;
				DataCode.DATA_CAMERA_TABLE [2 + i * 16] =  dict_cameras_element ["LEFT"] as string;
				DataCode.DATA_CAMERA_TABLE [3 + i * 16] =  dict_cameras_element ["DOWN"] as string;
				DataCode.DATA_CAMERA_TABLE [4 + i * 16] =  dict_cameras_element ["RIGHT"] as string;
				DataCode.DATA_CAMERA_TABLE [5 + i * 16] =  dict_cameras_element ["COLLIDER_0"] as string;
				DataCode.DATA_CAMERA_TABLE [6 + i * 16] = dict_cameras_element ["CAMERA_0"] as string;
				DataCode.DATA_CAMERA_TABLE [7 + i * 16] = dict_cameras_element ["COLLIDER_1"] as string;
				DataCode.DATA_CAMERA_TABLE [8 + i * 16] = dict_cameras_element ["CAMERA_1"] as string;
				DataCode.DATA_CAMERA_TABLE [9 + i * 16] = dict_cameras_element ["COLLIDER_2"] as string;
				DataCode.DATA_CAMERA_TABLE [10 + i * 16] = dict_cameras_element ["CAMERA_2"] as string;
				DataCode.DATA_CAMERA_TABLE [11 + i * 16] = dict_cameras_element ["COLLIDER_3"] as string;
				DataCode.DATA_CAMERA_TABLE [12 + i * 16] = dict_cameras_element ["CAMERA_3"] as string;
				DataCode.DATA_CAMERA_TABLE [13 + i * 16] = dict_cameras_element ["COLLIDER_4"] as string;
				DataCode.DATA_CAMERA_TABLE [14 + i * 16] = dict_cameras_element ["CAMERA_4"] as string;
				DataCode.DATA_CAMERA_TABLE [15 + i * 16] = dict_cameras_element ["BGM"] as string;
			}
			
			Dictionary<string, object> dict_events = dict ["Events"] as Dictionary<string, object>;
			
			
			// Each event takes 20 slots, and slots 16 to 18 all receive the same DUMMY value. For
			// example, element 2's HINT lands at 19 + 40 = 59.
			for (i = 0; 128 > i; i++) {
				Dictionary<string, object> dict_events_element = dict_events ["element" + i] as Dictionary<string, object>;
				DataCode.DATA_EVENT_TABLE [0 + i * 20] = dict_events_element ["INDEX"] as string;
				DataCode.DATA_EVENT_TABLE [1 + i * 20] = dict_events_element ["TYPE"] as string;
				DataCode.DATA_EVENT_TABLE [2 + i * 20] = dict_events_element ["CAMERA"] as string;
				DataCode.DATA_EVENT_TABLE [3 + i * 20] = dict_events_element ["COLLIDER"] as string;
				DataCode.DATA_EVENT_TABLE [4 + i * 20] = dict_events_element ["EVENT_FLAG"] as string;
				DataCode.DATA_EVENT_TABLE [5 + i * 20] = dict_events_element ["SWITCH_MAX"] as string;
				DataCode.DATA_EVENT_TABLE [6 + i * 20] = dict_events_element ["SWITCH_COMPLETE"] as string;
				DataCode.DATA_EVENT_TABLE [7 + i * 20] = dict_events_element ["USE_ITEM"] as string;
				DataCode.DATA_EVENT_TABLE [8 + i * 20] = dict_events_element ["ADD_ITEM"] as string;
				DataCode.DATA_EVENT_TABLE [9 + i * 20] = dict_events_element ["REMOVE_ITEM"] as string;
				DataCode.DATA_EVENT_TABLE [10 + i * 20] = dict_events_element ["USE_ANIM"] as string;
				DataCode.DATA_EVENT_TABLE [11 + i * 20] = dict_events_element ["USE_SE"] as string;
				DataCode.DATA_EVENT_TABLE [12 + i * 20] = dict_events_element ["WAIT_SE"] as string;
				DataCode.DATA_EVENT_TABLE [13 + i * 20] = dict_events_element ["CHANGE_CAMERA"] as string;
				DataCode.DATA_EVENT_TABLE [14 + i * 20] = dict_events_element ["AFTER_WAIT"] as string;
				DataCode.DATA_EVENT_TABLE [15 + i * 20] = dict_events_element ["BEFORE_WAIT"] as string;
				DataCode.DATA_EVENT_TABLE [16 + i * 20] = dict_events_element ["DUMMY"] as string;
				DataCode.DATA_EVENT_TABLE [17 + i * 20] = dict_events_element ["DUMMY"] as string;
				DataCode.DATA_EVENT_TABLE [18 + i * 20] = dict_events_element ["DUMMY"] as string;
				DataCode.DATA_EVENT_TABLE [19 + i * 20] = dict_events_element ["HINT"] as string;
			}
			
			Dictionary<string, object> dict_items = dict ["Items"] as Dictionary<string, object>;
			
			// Items take 4 slots each, so element 5's NAME lands at 2 + 20 = 22.
			for (i = 0; 32 > i; i++) {
				Dictionary<string, object> dict_items_element = dict_items ["element" + i] as Dictionary<string, object>;
				DataCode.DATA_ITEM_TABLE [0 + i * 4] = dict_items_element ["INDEX"] as string;
				DataCode.DATA_ITEM_TABLE [1 + i * 4] = dict_items_element ["TAG"] as string;
				DataCode.DATA_ITEM_TABLE [2 + i * 4] = dict_items_element ["NAME"] as string;
				DataCode.DATA_ITEM_TABLE [3 + i * 4] = dict_items_element ["DUMMY"] as string;
			}
			
			DataCode.IOS_STORE_URL = dict ["ios_store_url"] as string;
			DataCode.ANDROID_STORE_URL = dict ["android_store_url"] as string;
			DataCode.IOS_REVIEW_URL = dict ["ios_review_url"] as string;
			DataCode.ANDROID_REVIEW_URL = dict ["android_review_url"] as string;
			
			DataCode.LOCAL_PUSH_SHORT = dict ["local_push_short"] as string;
			DataCode.LOCAL_PUSH_MIDIUM = dict ["local_push_midium"] as string;
			DataCode.LOCAL_PUSH_LONG = dict ["local_push_long"] as string;
			
			DataCode.SOCIAL_MESSAGE = dict ["social_message"] as string;
			
			// Reached only when every lookup above succeeded.
			connection_status = CONNECTION_SUCCESS;
		} catch (Exception) {
			connection_status = CONNECTION_ERROR;
		}
		
		// Only the download path creates a WWW, so the local path skips this cleanup.
		if(null != www) {
			www.Dispose();
			www = null;
			System.GC.Collect();
		}
		
		yield break;
	}
	
	//	タイムアウト付きwwwコルーチン
	public virtual IEnumerator startWWWTimeout (WWW www, float timeout) {
		var requestTime = Time.time;
		// Polls once per frame while the request is still running.
		while (!www.isDone) {
			connection_progress = www.progress;
			if(Mathf.Approximately(connection_progress, 0.5f)) connection_progress = 0;			
			if (www.isDone) {
				Debug.Log ("www isDone");
				break;
			}
			if (Time.time - requestTime < timeout) {
				yield return null;
			} else {
				Debug.Log ("www Timeout");
				break;
			}
		}
		// Waits one more frame before the coroutine finishes.
		yield return null;
	}
	
	/// <summary>
	/// Puts the status back to CONNECTION_NULL so the next load starts from a known state.
	/// </summary>
	public virtual void connectionNull() {
		connection_status = CONNECTION_NULL;
	}
	
	public virtual float connectionProgress() {
		return connection_progress;
	}
	
	public virtual void resetConnectionProgress() {
		connection_progress = 0;
	}
	
	public virtual void Main(){
	}
}
