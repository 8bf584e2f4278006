/*
 * Turns taps or mouse clicks into the names of objects under the pointer, using physics raycasts
 * from the camera passed to setCamera. While the pointer is held, Update stores the nearest hit's
 * name in input_downing_name. On release it stores every hit name along the ray in input_names,
 * which other code reads through checkInputNotNull and checkInputName. input_type chooses touch
 * (1, set in Start) or mouse (0).
 */
using UnityEngine; 
using System;

[System.Serializable] public class Input3DCode : MonoBehaviour
{
	//レイ
	[System.NonSerialized] public static Ray ray;
	
	//レイの当たったオブジェクト
	[System.NonSerialized] public static RaycastHit[] hits;
	
	//レイの当たったオブジェクト
	[System.NonSerialized] public static RaycastHit hit;
	
	//当たったオブジェクト名を保存するための配列
	[System.NonSerialized] public static int input_type = 0;
	/// <summary>
	/// Filled on release and kept until clearInput, the next release, or a frame that reaches an
	/// else branch below.
	/// </summary>
	[System.NonSerialized] public static string[] input_names;
	[System.NonSerialized] public static string input_downing_name;
	
	//選択されたオブジェクト(単体タッチ)
	[System.NonSerialized] public static GameObject selectedGameObject;
	
	[System.NonSerialized] public static Camera Camera;
	
	//モード
	[System.NonSerialized] public const int MODE_SINGLE = 0;
	/// <summary>
	/// setMode stores any value, but only these two change multi-touch.
	/// </summary>
	[System.NonSerialized] public const int MODE_DOUBLE = 1000;

	[System.NonSerialized] public static int mode = 0;
	
	public virtual void Start()
	{
		input_type = 1;
		setMode(MODE_SINGLE);
	}
	
	//初期化
	public static void setCamera(Camera camera)
	{
		Camera = camera;
	}
	
	public static void setMode(int mode_param)
	{
		if(mode_param == MODE_SINGLE)
		{
			Input.multiTouchEnabled = false;
		}else if(mode_param == MODE_DOUBLE)
		{
			Input.multiTouchEnabled = true;
		}
		mode = mode_param;
	}
		
	public static void clearInput()
	{
		input_names = null;
	}
	
	public static bool checkInputNotNull()
	{		
		if(input_names == null)
		{
			return false;
		}else{
			return true;
		}
	}
		
	/// <summary>
	/// Callers must check checkInputNotNull first, because the loop reads input_names.Length;
	/// duplicate names still just return true.
	/// </summary>
	public static bool checkInputName(string name)
	{
		int i = 0;
		bool status = false;
		
		for(i = 0 ; i < input_names.Length ; i++)
		{
			if(name == input_names[i])
			{
				status = true;
				break;	
			}
		}
		
		return status;
	}
		
	//Update
	public virtual void Update()
	{
		int i = 0;
		
		// Nothing is read until setCamera has been called.
		if(Camera == null)
		{
			return;
		}
		
		//スマートフォン用
		if(input_type == 1)
		{
			// Only the first touch is read, even when MODE_DOUBLE enables multi-touch.
			if(Input.touchCount >= 1)
			{
				//タッチ開始
				if (Input.GetTouch(0).phase == TouchPhase.Began) {
					
				}else if (Input.GetTouch(0).phase == TouchPhase.Moved) {
					
					//レイを作り
					ray = Camera.ScreenPointToRay( Input.GetTouch(0).position);
					
					//レイは1000まで伸びます
					if(Physics.Raycast(ray, out hit, 1000))
					{
						// If the ray hits nothing, the previous name stays.
						input_downing_name = hit.collider.gameObject.name;
					}
									
				}else if (Input.GetTouch(0).phase == TouchPhase.Ended) {
					
					//レイを作り
					ray = Camera.ScreenPointToRay(Input.GetTouch(0).position);
					// RaycastAll returns every collider within 1000 units, in no guaranteed order.
					hits = Physics.RaycastAll(ray, 1000);
					
					input_names = new String[hits.Length];
					
					for(i = 0 ; i < hits.Length ; i++)
					{
						input_names[i] = hits[i].collider.gameObject.name;
					}
				}else{
					// A stationary or cancelled touch clears both results.
					input_names = null;
					input_downing_name = null;
				}
				
			}
		}
		
		//ローカル(開発中のPC)用
		if(input_type == 0)
		{
			if(Input.GetMouseButtonDown(0))
			{
				
			}else if(Input.GetMouseButton(0)){
				
				//レイを作り
				ray = Camera.ScreenPointToRay(Input.mousePosition);
			
				//レイは1000まで伸びます
				if(Physics.Raycast(ray, out hit, 1000))
				{
					input_downing_name = hit.collider.gameObject.name;
				}
				
			}else if(Input.GetMouseButtonUp(0)){
				//レイを作り
				ray = Camera.ScreenPointToRay(Input.mousePosition);
				hits = Physics.RaycastAll(ray, 1000);
				
				input_names = new String[hits.Length];
				
				for(i = 0 ; i < hits.Length ; i++)
				{
					input_names[i] = hits[i].collider.gameObject.name;
				}
			}else{
				// With no button activity both results are cleared every frame, so in mouse mode a
				// release's names last only until the next frame.
				input_names = null;
				input_downing_name = null;
			}
		}
	}
	
	
		
	public virtual void Main() {}
}
