/*
 * Turns the first touch on screen into a button code. Each frame Update casts a ray from the UI
 * camera through that touch. When the touch begins or ends, it records the code of any hit object
 * whose name maps to one, together with 3000 for "a touch happened". The results go into shared
 * static arrays, which stay set until clearInput zeroes them. Names map to codes through the
 * paired tables, or through a number suffix for item and cell buttons.
 */
using UnityEngine;

[System.Serializable] public class InputCode : MonoBehaviour
{
	//UI用のカメラ
	public Camera cameraUI;
	
	//レイ
	[System.NonSerialized] public static Ray ray;
	
	//ボタンのコード [0]:ボタン [1]:タッチ(3000)
	[System.NonSerialized] public static int[] input_status = new int[2];
	/// <summary>
	/// Filled when a touch begins; input_status is filled when it ends.
	/// </summary>
	[System.NonSerialized] public static int[] input_down_status = new int[2];
	
	//ボタン名とコード
	[System.NonSerialized] public static string[] button_names = new string[] {
		"INPUT_BUTTON_REVIEW", "INPUT_BUTTON_SOUND_ON", "INPUT_BUTTON_SOUND_OFF", "INPUT_BUTTON_NEWGAME", "INPUT_BUTTON_CONTINUE",
		"INPUT_BUTTON_YES", "INPUT_BUTTON_CLEAR", "INPUT_BUTTON_NO", "INPUT_BUTTON_LEFT", "INPUT_BUTTON_RIGHT",
		"INPUT_BUTTON_DOWN", "INPUT_BUTTON_ITEM_RIGHT", "INPUT_BUTTON_ITEM_LEFT", "INPUT_BUTTON_ENTER", "INPUT_BUTTON_RESET",
		"INPUT_BUTTON_CONFIG", "INPUT_BUTTON_CLOSE", "INPUT_BUTTON_TRAP_CLOSE", "INPUT_BUTTON_REVIEW_CLOSE", "INPUT_BUTTON_REVIEW_SELECT0",
		"INPUT_BUTTON_REVIEW_SELECT1", "INPUT_BUTTON_REVIEW_LATER", "INPUT_BUTTON_REVIEW_STAR", "INPUT_BUTTON_SHARE", "INPUT_BUTTON_GUARD_TOP",
		"INPUT_BUTTON_GUARD_DOWN", "INPUT_BUTTON_BONUS", "INPUT_BUTTON_OSUSUME0", "INPUT_BUTTON_OSUSUME1", "INPUT_BUTTON_OSUSUME2",
		"INPUT_BUTTON_ENEMY", "INPUT_BUTTON_PRIVACY"
	};
	/// <summary>
	/// Paired by index with button_names; both tables have 32 entries in the same order.
	/// </summary>
	[System.NonSerialized] public static int[] button_codes = new int[] {
		10000000, 10000010, 10000020, 10000030, 10000040,
		10000050, 10000060, 10000080, 10000090, 10000100,
		10000110, 10000120, 10000130, 10000140, 10000150,
		10000160, 10000170, 10000180, 10000190, 10000200,
		10000210, 10000220, 10000230, 10000240, 10000250,
		10000260, 10000270, 10000280, 10000281, 10000282,
		10000290, 10000300
	};
	
	public static void clearInput()
	{
		input_status[0] = 0;
		input_status[1] = 0;
		input_down_status[0] = 0;
		input_down_status[1] = 0;
	}
	
	//ボタン名からコードを求める (ボタンでなければ 0)
	public static int getButtonCode(string name)
	{
		int i = 0;
		
		for(i = 0 ; i < button_names.Length ; i++)
		{
			if(name == button_names[i])
			{
				return button_codes[i];
			}
		}
		
		// The prefix is 18 characters long. "INPUT_BUTTON_ITEM_3" gives 20000030, while named
		// buttons such as INPUT_BUTTON_ITEM_RIGHT have already matched in the table above.
		if(name.StartsWith("INPUT_BUTTON_ITEM_") && int.TryParse(name.Substring(18), out i))
		{
			return 20000000 + i * 10;
		}
		
		if(name.StartsWith("INPUT_BUTTON_CELL_") && int.TryParse(name.Substring(18), out i))
		{
			// "INPUT_BUTTON_CELL_12" gives 30000012.
			return 30000000 + i;
		}
		
		return 0;
	}
	
	//レイの当たったボタンのコードと、タッチ(3000)を入れる
	public static void setStatus(int[] status, RaycastHit[] hits)
	{
		int i = 0;
		
		// The touch flag is set even when nothing is hit, so a tap on empty space gives {0, 3000}.
		status[0] = 0;
		status[1] = 3000;
		
		// If several hit objects are buttons, the last one in the hits array wins. The order of
		// RaycastAll results is not sorted by distance.
		for(i = 0 ; i < hits.Length ; i++)
		{
			if(getButtonCode(hits[i].collider.gameObject.name) != 0)
			{
				status[0] = getButtonCode(hits[i].collider.gameObject.name);
			}
		}
	}
	
	//Update
	public virtual void Update()
	{
		if(cameraUI == null)
		{
			return;
		}
		
		// Only touch 0 counts, and its Moved and Stationary phases change nothing.
		if(Input.touchCount >= 1)
		{
			//レイを作り
			ray = cameraUI.ScreenPointToRay(Input.GetTouch(0).position);
			
			//タッチ開始
			if (Input.GetTouch(0).phase == TouchPhase.Began) {
				setStatus(input_down_status, Physics.RaycastAll(ray, 1000));
			}else if (Input.GetTouch(0).phase == TouchPhase.Ended) {
				setStatus(input_status, Physics.RaycastAll(ray, 1000));
			}
		}
	}
}
