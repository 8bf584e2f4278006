/*
 * Runs the game's play screen. init builds the UI base and the 3D stage, and process is then
 * called repeatedly, since it counts down with Time.deltaTime. Each call either runs an event
 * delay, serves the one open popup, or turns touches and buttons into events, camera moves and
 * item selection. Progress lives in MainProcessCode's static data (data_event, data_item,
 * data_camera_name) and in DataCode's per-index tables. eventSuccess and the switch logic write
 * data_event, then setStatus and setStage redraw the buttons, inventory and stage from it, and
 * setCamera and eventSuccess save after each change. init relies on Start having already found
 * mainProcessCode.
 */
using UnityEngine;

public partial class PlayCode : MonoBehaviour
{

	/// <summary>
	/// Found once in Start; init and every instance method below call through it.
	/// </summary>
	public static MainProcessCode mainProcessCode;

	/// <summary>
	/// Instantiated only while objectModelStage is null, so the stage survives repeated init calls
	/// until destroy clears it.
	/// </summary>
	public GameObject prefabModelStage;
	public static GameObject objectPlayBase;
	public static GameObject objectModelStage;

	/// <summary>
	/// Event index whose after-wait expiry stops the BGM and switches to the ending state instead
	/// of resyncing the stage.
	/// </summary>
	public const int ENDING_INDEX = 78;

	/// <summary>
	/// Item bar page: 0 shows the left shift button, 1 shows the right one; process slides back to
	/// 0 by itself once five or fewer items remain.
	/// </summary>
	public static int item_sift;

    /// <summary>
    /// Countdown before a SWITCH_COMPLETE event's eventSuccess runs; while nonzero, process handles
    /// nothing else. The index is -1 when nothing is pending.
    /// </summary>
    public static float before_wait_timer;
    public static int before_wait_index;

    /// <summary>
    /// Countdown after eventSuccess; while nonzero it also blocks all input handling in process,
    /// and at zero it resyncs the stage or starts the ending.
    /// </summary>
    public static float after_wait_timer;
    public static int after_wait_index;

	/// <summary>
	/// Set when a touch triggered an event this frame and reset at the end of touch handling;
	/// event_switch_flag asks for one SWITCH_COMPLETE scan after a switch changed.
	/// </summary>
	public static bool event_flag;
	public static bool event_switch_flag;
	/// <summary>
	/// Open-popup flags: process serves at most one per frame, in the order config, add item, hint
	/// check, review check, hint, info, and only takes stage input when all are false.
	/// </summary>
	public static bool popupAddItem;
	public static bool popupConfig;
	public static bool popupHintCheck;
    public static bool popupReviewCheck;
	public static bool popupHint;
	public static bool popupInfo;

	/// <summary>
	/// Tag of the selected inventory item, "" for none; matched against an event's USE_ITEM and
	/// cleared by removeItem.
	/// </summary>
	public static string item_selected = "";
	
	// Use this for initialization
	void Start ()
	{
		// The lookup is by scene path, so a MainProcessCode component must exist at
		// System/MainProcessCode before this object starts.
		mainProcessCode = (MainProcessCode)GameObject.Find("System/MainProcessCode").GetComponent(typeof(MainProcessCode));
	}
	
	public void init()
	{
		// The previous screen is torn down and the play state entered before anything of this
		// screen is created.
		mainProcessCode.destroyAll();
		MainProcessCode.main_state = MainProcessCode.STATE_PLAY;
		MainProcessCode.sub_state = 0;
		MainProcessCode.wait_timer = 0;
		
		// ベースの生成
		objectPlayBase = Instantiate(Resources.Load("Prefabs/prefabPlayBase", typeof(GameObject))) as GameObject;
		// Each popup root is enabled while its inner base is disabled, so every popup starts
		// hidden; popup_in and popup_out are later played on the popup's anim child.
		objectPlayBase.transform.FindChild("popupAddItem").gameObject.SetActive(true);
		objectPlayBase.transform.FindChild("popupConfig").gameObject.SetActive(true);
		objectPlayBase.transform.FindChild("popupHint").gameObject.SetActive(true);
		objectPlayBase.transform.FindChild("popupHintCheck").gameObject.SetActive(true);
		objectPlayBase.transform.FindChild("popupReviewCheck").gameObject.SetActive(true);
		objectPlayBase.transform.FindChild("popupInfo").gameObject.SetActive(true);
		objectPlayBase.transform.FindChild("popupAddItem/anim/base").gameObject.SetActive(false);
		objectPlayBase.transform.FindChild("popupConfig/anim/base").gameObject.SetActive(false);
		objectPlayBase.transform.FindChild("popupHintCheck/anim/base").gameObject.SetActive(false);
		objectPlayBase.transform.FindChild("popupReviewCheck/anim/base").gameObject.SetActive(false);
		objectPlayBase.transform.FindChild("popupHint/anim/base").gameObject.SetActive(false);
		objectPlayBase.transform.FindChild("popupInfo/anim/base").gameObject.SetActive(false);
		
		// モデルの生成
		if (objectModelStage == null) {
			// Reused when already present, so a stage left from an earlier init is not duplicated.
			objectModelStage = Instantiate(prefabModelStage) as GameObject;
	    }
		
        // 最初のカメラを設定
		setCamera(MainProcessCode.data_camera_name);
		
		// グローバル変数の初期化
		item_sift = 0;
		// Reset together with the other statics so no selection, wait or open popup leaks from a
		// previous session on this screen.
		item_selected = "";
		
		before_wait_timer = 0;
        // -1 marks no pending event for both wait slots.
        before_wait_index = -1;

        after_wait_timer = 0;
        after_wait_index = -1;

		event_flag = false;
		event_switch_flag = false;
		popupAddItem = false;
		popupConfig = false;
		popupHintCheck = false;
        popupReviewCheck = false;
		popupHint = false;
		popupInfo = false;

        // Both need the camera set above, because setStatus reads data_camera_name for the
        // direction buttons; setStage(false) snaps each completed event's animation to its last
        // frame so saved progress shows at once.
        setStatus();
        setStage(false);

        // The info popup opens only when arriving straight from the intro state and
        // data_loop_clear[2] is not 1.
        if (MainProcessCode.change_state_old == MainProcessCode.STATE_INTRO && MainProcessCode.data_loop_clear[2] != 1)
		{
			popupInfo = true;
			mainProcessCode.setAnimation((Animation)objectPlayBase.transform.FindChild("popupInfo/anim").GetComponent(typeof(Animation)), "popup_in");
			mainProcessCode.showTrap();
		}
		
		// A minigame reports success through game_event_clear; it is cleared before eventSuccess
		// so the same result is not applied on a later init.
		if (MainProcessCode.game_event_clear == true)
		{
			MainProcessCode.game_event_clear = false;
			eventSuccess(MainProcessCode.game_event_index);
			Debug.Log("### game success!!! ###");
		}

	}
	
	// オブジェクトを破棄
	public void destroy()
	{
		// Both static references are nulled so init builds a fresh stage next time.
		Destroy(objectPlayBase);
		objectPlayBase = null;
		Resources.UnloadAsset(objectPlayBase);
		
		Destroy(objectModelStage);
		objectModelStage = null;
		Resources.UnloadAsset(objectModelStage);
	}
	
	public void setStatus()
	{
		// Redraws the play UI from state: item bar page buttons, the ten inventory slots with
		// their selection background, and the direction buttons the current camera allows.
		int i = 0;
		int index = 0;
		
		// アイテムのシフト
		if (item_sift == 1)
		{
			objectPlayBase.transform.FindChild("anim/base/INPUT_BUTTON_ITEM_LEFT").gameObject.SetActive(false);
			objectPlayBase.transform.FindChild("anim/base/INPUT_BUTTON_ITEM_RIGHT").gameObject.SetActive(true);
		}
		else if (item_sift == 0)
		{
			objectPlayBase.transform.FindChild("anim/base/INPUT_BUTTON_ITEM_LEFT").gameObject.SetActive(true);
			objectPlayBase.transform.FindChild("anim/base/INPUT_BUTTON_ITEM_RIGHT").gameObject.SetActive(false);
		}
		
		// アイテムの表示
		for (i = 0; i < 10; i++)
		{
			// A slot is hidden only when getItemName yields an empty name; a tag absent from the
			// 32-entry item table yields "E", so that slot stays visible.
			if (getItemName(MainProcessCode.data_item[i]) == "") {
				objectPlayBase.transform.FindChild("anim/base/items/anim/base/INPUT_BUTTON_ITEM_" + i).gameObject.SetActive(false);
				((SpriteRenderer)objectPlayBase.transform.FindChild("anim/base/items/anim/base/INPUT_BUTTON_ITEM_" + i + "/item").GetComponent(typeof(SpriteRenderer))).sprite = null;
			}
			else
			{
				// A visible slot shows the icon spriteItem[INDEX of the tag] over spriteBgItem[1]
				// when it holds item_selected, otherwise over spriteBgItem[0].
				objectPlayBase.transform.FindChild("anim/base/items/anim/base/INPUT_BUTTON_ITEM_" + i).gameObject.SetActive(true);
				((SpriteRenderer)objectPlayBase.transform.FindChild("anim/base/items/anim/base/INPUT_BUTTON_ITEM_" + i + "/item").GetComponent(typeof(SpriteRenderer))).sprite = mainProcessCode.spriteItem[getItemIndex(MainProcessCode.data_item[i])];
				
				if (item_selected == MainProcessCode.data_item[i])
					((SpriteRenderer)objectPlayBase.transform.FindChild("anim/base/items/anim/base/INPUT_BUTTON_ITEM_" + i).GetComponent(typeof(SpriteRenderer))).sprite = mainProcessCode.spriteBgItem[1];
				else
					((SpriteRenderer)objectPlayBase.transform.FindChild("anim/base/items/anim/base/INPUT_BUTTON_ITEM_" + i).GetComponent(typeof(SpriteRenderer))).sprite = mainProcessCode.spriteBgItem[0];
			}
		}
		
		// ボタンの表示
		objectPlayBase.transform.FindChild("anim/base/INPUT_BUTTON_LEFT").gameObject.SetActive(false);
		// All three direction buttons are hidden first and re-shown only for neighbours the
		// current camera row defines; an unknown camera (index -1) leaves them all hidden.
		objectPlayBase.transform.FindChild("anim/base/INPUT_BUTTON_RIGHT").gameObject.SetActive(false);
		objectPlayBase.transform.FindChild("anim/base/INPUT_BUTTON_DOWN").gameObject.SetActive(false);
		
		index = getNowCameraIndex(MainProcessCode.data_camera_name);
		
		if (index != -1)
		{
			if (DataCode.getDataCamera_LEFT(index) != "")
				objectPlayBase.transform.FindChild("anim/base/INPUT_BUTTON_LEFT").gameObject.SetActive(true);
			
			if (DataCode.getDataCamera_RIGHT(index) != "")
				objectPlayBase.transform.FindChild("anim/base/INPUT_BUTTON_RIGHT").gameObject.SetActive(true);
			
			if (DataCode.getDataCamera_DOWN(index) != "")
				objectPlayBase.transform.FindChild("anim/base/INPUT_BUTTON_DOWN").gameObject.SetActive(true);
		}
	}

    /// <summary>
    /// Fills the add-item popup's text and icon; used both when an event grants an item and when
    /// the player selects one.
    /// </summary>
    public void setStatusPopupAddItem(string str, int index)
	{
		((TextMesh)objectPlayBase.transform.FindChild("popupAddItem/anim/base/text").GetComponent(typeof(TextMesh))).text = str;
		((SpriteRenderer)objectPlayBase.transform.FindChild("popupAddItem/anim/base/item").GetComponent(typeof(SpriteRenderer))).sprite = mainProcessCode.spriteItem[index];
	}
	
	public void setStatusPopupConfig()
	{
		// Only the button matching the current volume is shown: SOUND_ON when data_volume is 1,
		// SOUND_OFF otherwise, so pressing it flips the setting.
		if (MainProcessCode.data_volume == 1)
		{
			objectPlayBase.transform.FindChild("popupConfig/anim/base/INPUT_BUTTON_SOUND_ON").gameObject.SetActive(true);
			objectPlayBase.transform.FindChild("popupConfig/anim/base/INPUT_BUTTON_SOUND_OFF").gameObject.SetActive(false);
		}
		else
		{
			objectPlayBase.transform.FindChild("popupConfig/anim/base/INPUT_BUTTON_SOUND_ON").gameObject.SetActive(false);
			objectPlayBase.transform.FindChild("popupConfig/anim/base/INPUT_BUTTON_SOUND_OFF").gameObject.SetActive(true);
		}
	}

    public void setStatusPopupHint()
	{
		int i = 0;
		// Fallback text shown when no hint applies.
		string str = "ヒントはありません。";
		
		// Picks the hint of the lowest-index unfinished event that has one. Example: events 0–4
		// done, 5 unfinished with no hint, 6 unfinished with a hint → hint 6 is shown.
		for (i = 0; i < 128; i++)
		{
			if (MainProcessCode.data_event[i] == 0)
			{
				str = DataCode.getDataEvent_HINT(i);
				
				if (str != "")
				{
					break;
				}
			}
		}
		// If no unfinished event has a hint, str is left holding the last empty hint read, so the
		// fallback is restored here.
		if (str == "") str = "ヒントはありません。";
		
		((UnityEngine.UI.Text)objectPlayBase.transform.FindChild("popupHint/anim/base/Canvas/Text").GetComponent(typeof(UnityEngine.UI.Text))).text = str;
	}
	
	// カメラを設定
	public void setCamera(string name)
	{
		// Makes name the only enabled stage camera, passes it to Input3DCode for touch picking,
		// switches the BGM to the camera's track, and saves.
		int i = 0;
		int index = 0;

		// 全てのカメラを一度OFFにする
		for (i = 0; i < 64; i++)
		{
			// Each camera named in the 64-row camera table is disabled, so only the one enabled
			// below renders.
			if (DataCode.getDataCamera_NAME(i) != "") ((Camera)objectModelStage.transform.FindChild("Cameras/" + DataCode.getDataCamera_NAME(i)).GetComponent(typeof(Camera))).enabled = false;
		}
		
		// 対象のカメラをONにする
		((Camera)objectModelStage.transform.FindChild("Cameras/" + name).GetComponent(typeof(Camera))).enabled = true;
		
		// インプット用のカメラに反映する
		Input3DCode.setCamera(((Camera)objectModelStage.transform.FindChild("Cameras/" + name).GetComponent(typeof(Camera))));
		
		// BGMをこのカメラに合ったものに変更する
		index = getNowCameraIndex(name);
		
		// The camera's BGM field holds a track number as text; an empty field stops the music
		// instead.
		if (DataCode.getDataCamera_BGM(index) != "")
		{
			// int.Parse throws on a field that is not a whole number.
			i = int.Parse(DataCode.getDataCamera_BGM(index));

            // 同じ時は鳴らし直さない
            if (SoundCode.checkBGM() != i)
				SoundCode.playBGM(i, true);
		}
		else
		{
			SoundCode.stopBGM();
		}
		
		// 保存する
		mainProcessCode.saveData();
	}
	
	// カメラをチェンジ
	// names はタイプ=タッチ(-1)で使われる
	public string changeCamera(int type, string name, string[] names)
	{
		// Returns the camera to move to from camera name, or "" when name is unknown, nothing
		// matches, or type is none of the handled codes.
		int i = 0;
		int index = 0;
		string str = "";
		
		index = getNowCameraIndex(name);
		
		if (index != -1) {
			// Touch mode: each touched collider name is compared with the current camera's five
			// collider slots, and the linked target camera is returned.
			if (type == -1)
			{
				// The first touched name that matches wins, and for one name slot 0 is tried
				// before 1–4; a name equal to COLLIDER_2 returns CAMERA_2.
				for (i = 0; i < names.Length; i++)
				{
					if (names[i] == DataCode.getDataCamera_COLLIDER_0(index)) {
						str = DataCode.getDataCamera_CAMERA_0(index);
						
						break;
					}
					else if (names[i] == DataCode.getDataCamera_COLLIDER_1(index)) {
						str = DataCode.getDataCamera_CAMERA_1(index);
						
						break;
					}
					else if (names[i] == DataCode.getDataCamera_COLLIDER_2(index)) {
						str = DataCode.getDataCamera_CAMERA_2(index);
						
						break;
					}
					else if (names[i] == DataCode.getDataCamera_COLLIDER_3(index)) {
						str = DataCode.getDataCamera_CAMERA_3(index);
						
						break;
					}
					else if (names[i] == DataCode.getDataCamera_COLLIDER_4(index)) {
						str = DataCode.getDataCamera_CAMERA_4(index);
						
						break;
					}
				}
			}
			else if (type == 10000090)	// 左ボタン
			{
				str = DataCode.getDataCamera_LEFT(index);
			}
			else if (type == 10000100)	// 右ボタン
			{
				str = DataCode.getDataCamera_RIGHT(index);
			}
			else if (type == 10000110)	// 下ボタン
			{
				str = DataCode.getDataCamera_DOWN(index);
			}
		}

		return str;
	}
	
	// 今のカメラ (name) から インデックスを求める
	public static int getNowCameraIndex(string name)
	{
		// Linear scan of the 64 camera rows; returns the first row whose NAME equals name, or -1.
		int i = 0;
		int index = -1;
		
		for (i = 0; i < 64; i++)
		{
			if (DataCode.getDataCamera_NAME(i) == name)
			{
				index = i;
				break;
			}
		}
		
		return index;
	}
	
	// イベント発生条件のフラグをチェック
	public static bool checkEventFlag(string @event)
	{
		// Requires every listed event index to equal 1. Example: "3,7" is true only when
		// data_event[3] and data_event[7] are both 1; an empty string is always true.
		int i = 0;
		string[] eventList = null;
		bool isCheck = true;
		
		if (@event != "")
		{
			eventList = @event.Split(',');
			
			for (i = 0; i < eventList.Length; i++)
			{
				// Each entry must parse as an int and be a valid data_event index, or this throws.
				if (MainProcessCode.data_event[int.Parse(eventList[i])] != 1)
					isCheck = false;
			}
		}
		
        return isCheck;
	}
	
	// SWICH_COMPLETE用のイベントがアクティブかチェック
	public static bool checkSwitchCompleteEvent(string comp)
	{
		// A switch stays usable only while the event named by comp is still 0; once that event is
		// no longer 0 it is locked. Empty comp means always usable.
		bool isCheck = true;
		
		if (comp != "" && MainProcessCode.data_event[int.Parse(comp)] != 0)
			isCheck = false;
		
		return isCheck;
	}
	
	// SWICH_COMPLETE用にインデックス以下の数値をチェック
	public static bool checkSwitchCompleteClear(string comp)
	{
		// The first field is a start index and the rest are required values for consecutive
		// events. Example: "5,2,0,1" is true only if data_event[5]==2, [6]==0 and [7]==1.
		int i = 0;
		int j = 0;
		int index = 0;
		string[] comps = null;
		bool isCheck = true;
		
		if (comp != "")
		{
			comps = comp.Split(',');
			index = int.Parse(comps[0]);

            for (i = 1; i < comps.Length; i++)
            {
                // j steps from 0, so the i-th required value is checked against data_event[index +
                // i - 1].
                if (MainProcessCode.data_event[index + j] != int.Parse(comps[i]))
					isCheck = false;
				
				j++;
			}
		}
		
		return isCheck;
	}
	
	// cameras の中に camera があるかチェック
	public static bool checkInCameras(string cameras, string camera)
	{
		// Exact match of camera against a comma-separated list; an empty list never matches.
		int i = 0;
		bool isCheck = false;
		string[] camerasList = null;
		
		if (cameras != "")
		{
			camerasList = cameras.Split(',');
			
			for (i = 0; i < camerasList.Length; i++)
			{
				if (camera == camerasList[i])
					isCheck = true;
			}
		}
		
		return isCheck;
	}
	
	// 選択されているアイテム (item_selected) が (item) と一緒かチェック(useItem に必要)
	public static bool checkItemSelected(string item)
	{
		// An event with no USE_ITEM passes with any selection or none; otherwise the selected tag
		// must equal it exactly.
		bool isCheck = true;
		
		if (item != "")
		{
			if (item == item_selected)
				isCheck = true;
			else
				isCheck = false;
		}
		
		return isCheck;
	}
	
	// アイテムを追加
	public static void addItem(string item)
	{
		// Puts item in the first empty slot of the ten; an item already held is ignored.
		int i = 0;
		
		for (i = 0; i < 10; i++)
		{
			if (MainProcessCode.data_item[i] == item)
			{
				return;
			}
		}
		
		// With all ten slots full the new item is not stored.
		for (i = 0; i < 10; i++)
		{
			if (MainProcessCode.data_item[i] == "")
			{
				MainProcessCode.data_item[i] = item;
				
				break;
			}
		}
	}
	
	// アイテムを削除
	public static void removeItem(string item)
	{
		// Empties every slot holding item, then shifts later entries forward to close the gap.
		int i = 0;
		
		for (i = 0; i < 10; i++)
		{
			if (MainProcessCode.data_item[i] == item)
			{
				Debug.Log("is remove?");
				MainProcessCode.data_item[i] = "";
			}
		}
		
		// One forward pass pulls the next entry into each empty slot. Example: ["a","b","c",""]
		// after removing "b" is ["a","","c",""], then i=1 takes "c" → ["a","c","",""].
		for (i = 0; i < 9; i++)
		{
			if (MainProcessCode.data_item[i] == "")
			{
				MainProcessCode.data_item[i] = MainProcessCode.data_item[i + 1];
				MainProcessCode.data_item[i + 1] = "";
			}
		}
		
        // The selection is cleared even when a different item was selected.
        item_selected = "";
	}
	
	// アイテムの名前を取得
	public static string getItemName(string item)
	{
		int i = 0;
		// "E" is returned for a tag not found in the 32-entry item table.
		string str = "E";
		
		for (i = 0; i < 32; i++)
		{
			if (DataCode.getDataItem_TAG(i) == item)
			{
				str = DataCode.getDataItem_NAME(i);
				break;
			}
		}
		
		return str;
	}
	
	// アイテムのインデックスを取得
	public static int getItemIndex(string item)
	{
		int i = 0;
		// -1 is returned for a tag not found in the item table.
		int index = -1;
		
		for (i = 0; i < 32; i++)
		{
			if (DataCode.getDataItem_TAG(i) == item)
			{
				index = DataCode.getDataItem_INDEX(i);
				break;
			}
		}
		
		return index;
	}
	
	// アイテムの数を取得
	public static int checkItemNum()
	{
		// Counts non-empty inventory slots; process uses it to decide when to slide the item bar
		// back.
		int i = 0;
		int num = 0;
		
		for (i = 0; i < 10; i++)
		{
			if (MainProcessCode.data_item[i] != "")
			{
				num++;
			}
		}
		
		return num;
	}

	// ステージにイベントの状態を反映する (flag: true=最初から再生 false=最後の状態にする)
	public void setStage(bool flag)
	{
		// Applies the stage animation of every one of the 128 events; flag true plays them from
		// the start, false jumps to their final frame.
		int i = 0;
		string[] list = null;
		
		for (i = 0; i < 128; i++)
		{
			// Events without a USE_ANIM entry never affect the stage.
			if (DataCode.getDataEvent_USE_ANIM(i) == "")
				continue;
			
			list = DataCode.getDataEvent_USE_ANIM(i).Split(',');
			
			// SWITCH は今の値のアニメーション (dial0_ + 3 → dial0_3)
			if ("SWITCH" == DataCode.getDataEvent_TYPE(i))
			{
				setStageAnimation(list[0], list[1] + MainProcessCode.data_event[i], flag);
			}
			// 終わったイベントは eventSuccess と同じアニメーション
			else if (MainProcessCode.data_event[i] != 0)
			{
				// A finished event plays its first object/animation pair, plus the second pair
				// when USE_ANIM has four or more fields.
				setStageAnimation(list[0], list[1], flag);
				
				if (list.Length >= 4)
					setStageAnimation(list[2], list[3], flag);
			}
		}
	}
	
	public void setStageAnimation(string name, string anim_str, bool flag)
	{
		// name is a child path under Objects on the stage, and anim_str must be a clip on its
		// Animation component.
		Animation anim = (Animation)objectModelStage.transform.FindChild("Objects/" + name).GetComponent(typeof(Animation));
		
		if (flag)
		{
			mainProcessCode.setAnimation(anim, anim_str);
		}
		else
		{
			// Setting normalizedTime to 1 before Play shows the clip's end pose immediately.
			anim[anim_str].normalizedTime = 1.0f;
			anim.Play(anim_str);
		}
	}

    // イベントが発生したときの処理(成功)
    public void eventSuccess(int index)
	{
		string[] list = null;

        // The event is marked done first, then items, camera, sound and animations are applied and
        // everything is saved once at the end.
        MainProcessCode.data_event[index] = 1;
        mainProcessCode.sendUnityAnalytics(index);

        // The removal runs before the grant, so an event that swaps items frees a slot before the
        // new item needs one.
        if (DataCode.getDataEvent_REMOVE_ITEM(index) != "")
			removeItem(DataCode.getDataEvent_REMOVE_ITEM(index));
		
		if (DataCode.getDataEvent_ADD_ITEM(index) != "")
		{
			SoundCode.playSE(20, false);
			addItem(DataCode.getDataEvent_ADD_ITEM(index));
			// The popup text is the item's table name followed by a fixed suffix.
			setStatusPopupAddItem(getItemName(DataCode.getDataEvent_ADD_ITEM(index)) + "を入手した。", getItemIndex(DataCode.getDataEvent_ADD_ITEM(index)));
			popupAddItem = true;
			mainProcessCode.setAnimation((Animation)objectPlayBase.transform.FindChild("popupAddItem/anim").GetComponent(typeof(Animation)), "popup_in");
			mainProcessCode.showTrap();
		}
		
		if (DataCode.getDataEvent_CHANGE_CAMERA(index) != "")
		{
			MainProcessCode.data_camera_name = DataCode.getDataEvent_CHANGE_CAMERA(index);
			// setCamera also switches BGM and saves.
			setCamera(MainProcessCode.data_camera_name);
		}
		
		if (DataCode.getDataEvent_USE_SE(index) != "")
			SoundCode.playSE(int.Parse(DataCode.getDataEvent_USE_SE(index)), false);

		if (DataCode.getDataEvent_USE_ANIM(index) != "")
		{
			list = DataCode.getDataEvent_USE_ANIM(index).Split(',');
			
			// USE_ANIM's pairs are tried under both Objects and Cameras; each attempt is wrapped
			// so a missing path, component or list field skips only that attempt.
			try {
				mainProcessCode.setAnimation((Animation)objectModelStage.transform.FindChild("Objects/" + list[0]).GetComponent(typeof(Animation)), list[1]);
			}catch (System.Exception) {
				
			}
			
			try {
				mainProcessCode.setAnimation((Animation)objectModelStage.transform.FindChild("Objects/" + list[2]).GetComponent(typeof(Animation)), list[3]);
			}catch (System.Exception) {
				
			}
			
			try {
				mainProcessCode.setAnimation((Animation)objectModelStage.transform.FindChild("Cameras/" + list[0]).GetComponent(typeof(Animation)), list[1]);
			}catch (System.Exception) {
				
			}
			
			try {
				mainProcessCode.setAnimation((Animation)objectModelStage.transform.FindChild("Cameras/" + list[2]).GetComponent(typeof(Animation)), list[3]);
			}catch (System.Exception) {
				
			}
		}
		
		mainProcessCode.saveData();
		
		// With no AFTER_WAIT a 0.1 s wait is still set, but with index -1, so at expiry the stage
		// is resynced and the ending is never triggered.
		if (DataCode.getDataEvent_AFTER_WAIT(index) != "")
		{
			after_wait_timer = float.Parse(DataCode.getDataEvent_AFTER_WAIT(index));
            after_wait_index = index;
		}
		else
		{
			after_wait_timer = 0.1f;
            after_wait_index = -1;
		}

        setStatus();
	}
	
	public void process()
	{
		// One frame of play logic: the before-wait, after-wait and input branches exclude each
		// other, so while either countdown is running no popup or touch input is read.
		int i = 0;
		int index = 0;
		
		if (before_wait_timer != 0)
		{
			// When the timer drops to or below zero, it is zeroed and the pending SWITCH_COMPLETE
			// event succeeds.
			before_wait_timer -= Time.deltaTime * 1;
			
			if (before_wait_timer <= 0)
			{
				before_wait_timer = 0;
				eventSuccess(before_wait_index);
			}
		}
		else if (after_wait_timer != 0)
		{
			after_wait_timer -= Time.deltaTime * 1;
			
			if (after_wait_timer <= 0)
            {
                // Only ENDING_INDEX leads to the ending; any other expiry resyncs the stage with
                // setStage(false).
                if (after_wait_index == ENDING_INDEX) {
                    SoundCode.stopBGM();
                    mainProcessCode.setChangeState(MainProcessCode.STATE_ENDING, 0);
                } else {
                    setStage(false);
                }
                
                after_wait_timer = 0;
				after_wait_index = -1;
			}
		}
		else
		{
			// アイテムがシフト側になったとき、アイテムが５つ以下になった場合、自動的に戻す
			if (item_sift == 1 && checkItemNum() <= 5)
			{
				// Runs before the popup checks, so the bar slides back even while a popup is open.
				mainProcessCode.setAnimation((Animation)objectPlayBase.transform.Find("anim/base/items/anim").GetComponent(typeof(Animation)), "item_sift_right");
				item_sift = 0;
				setStatus();
				MainProcessCode.wait_timer = 0.5f;
			}
			
			// 設定 用のポップアップが開いている時
			if (popupConfig)
			{
				// INPUT_BUTTON_CLEAR[1] --------- データ初期化
				if (mainProcessCode.checkInput(10000060))
				{
					// This button leaves play for the intro state with state 0.
					SoundCode.playSE(0, true);
					mainProcessCode.setChangeState(MainProcessCode.STATE_INTRO, 0);
					mainProcessCode.hideTrap();
				}
				
				// INPUT_BUTTON_CLOSE ------------- 設定 を閉じる
				if (mainProcessCode.checkInput(10000170))
				{
					SoundCode.playSE(17, true);
					popupConfig = false;
					mainProcessCode.setAnimation((Animation)objectPlayBase.transform.FindChild("popupConfig/anim").GetComponent(typeof(Animation)), "popup_out");
					mainProcessCode.hideTrap();
					
					// Closing config opens the review check instead of the hint check only when no
					// review is recorded, REVIEW_TO_HINT is 1 and hints seen ≥
					// REVIEW_TO_HINT_COUNT − 1 (with a count of 3, after two hints).
					if (MainProcessCode.data_is_review == 0 && DataCode.REVIEW_TO_HINT == 1 && DataCode.REVIEW_TO_HINT_COUNT - 1 <= MainProcessCode.data_hint_look_count)
					{
						popupReviewCheck = true;
						mainProcessCode.setAnimation((Animation)objectPlayBase.transform.FindChild("popupReviewCheck/anim").GetComponent(typeof(Animation)), "popup_in");
						mainProcessCode.showTrap();
					}
					else
					{
						popupHintCheck = true;
						mainProcessCode.setAnimation((Animation)objectPlayBase.transform.FindChild("popupHintCheck/anim").GetComponent(typeof(Animation)), "popup_in");
						mainProcessCode.showTrap();
					}
				}
				
				// INPUT_BUTTON_SOUND_ON --------- 音声を OFF にする
				if (mainProcessCode.checkInput(10000010))
				{
					// Volume changes are saved at once and the popup buttons redrawn so the
					// opposite button appears.
					MainProcessCode.data_volume = 0;
					SoundCode.setBGMVolume(MainProcessCode.data_volume);
					SoundCode.setSEVolume(MainProcessCode.data_volume);
					mainProcessCode.saveData();
					SoundCode.playSE(0, true);
					setStatusPopupConfig();
				}
				
				// INPUT_BUTTON_SOUND_OFF -------- 音声を ON にする
				if (mainProcessCode.checkInput(10000020))
				{
					MainProcessCode.data_volume = 1;
					SoundCode.setBGMVolume(MainProcessCode.data_volume);
					SoundCode.setSEVolume(MainProcessCode.data_volume);
					mainProcessCode.saveData();
					SoundCode.playSE(0, true);
					setStatusPopupConfig();
				}
				
				// Input 10000080 closes config without opening another popup; the same code closes
				// every popup below.
				if (mainProcessCode.checkInput(10000080))
				{
					SoundCode.playSE(17, true);
					popupConfig = false;
					mainProcessCode.setAnimation((Animation)objectPlayBase.transform.FindChild("popupConfig/anim").GetComponent(typeof(Animation)), "popup_out");
					mainProcessCode.hideTrap();
				}
			}
			// Got Item 用のポップアップが開いている時
			else if (popupAddItem)
			{
				if (mainProcessCode.checkInput(10000080))
				{
					SoundCode.playSE(17, true);
					popupAddItem = false;
					mainProcessCode.setAnimation((Animation)objectPlayBase.transform.FindChild("popupAddItem/anim").GetComponent(typeof(Animation)), "popup_out");
					mainProcessCode.hideTrap();
				}
			}
			// 広告を見るか確認するポップアップが開いている時
			else if (popupHintCheck)
			{
                // The ad is shown only when UnityAdsBuildIn reports ready; otherwise the press is
                // ignored and the popup stays open.
                if (mainProcessCode.checkInput(10000050) && UnityAdsBuildIn.checkIsReady())
                {
					SoundCode.playSE(0, true);
					popupHintCheck = false;
					mainProcessCode.setAnimation((Animation)objectPlayBase.transform.FindChild("popupHintCheck/anim").GetComponent(typeof(Animation)), "popup_out");
					mainProcessCode.hideTrap();
					
					UnityAdsBuildIn.show();
				}
				
				if (mainProcessCode.checkInput(10000080))
				{
					SoundCode.playSE(17, true);
					popupHintCheck = false;
					mainProcessCode.setAnimation((Animation)objectPlayBase.transform.FindChild("popupHintCheck/anim").GetComponent(typeof(Animation)), "popup_out");
					mainProcessCode.hideTrap();
				}
			}
			// レビューを見るか確認するポップアップが開いている時
			else if (popupReviewCheck)
			{
				if (mainProcessCode.checkInput(10000050))
				{
					SoundCode.playSE(0, true);
					popupReviewCheck = false;
					mainProcessCode.setAnimation((Animation)objectPlayBase.transform.FindChild("popupReviewCheck/anim").GetComponent(typeof(Animation)), "popup_out");
					mainProcessCode.hideTrap();
					// Accepting the review request opens the hint directly, without an ad.
					mainProcessCode.reviewCall();
					
					callPopupHint();
				}
				
				if (mainProcessCode.checkInput(10000080))
				{
					SoundCode.playSE(17, true);
					popupReviewCheck = false;
					mainProcessCode.setAnimation((Animation)objectPlayBase.transform.FindChild("popupReviewCheck/anim").GetComponent(typeof(Animation)), "popup_out");
					mainProcessCode.hideTrap();
				}
			}
			// ヒント 用のポップアップが開いている時
			else if (popupHint)
			{
				if (mainProcessCode.checkInput(10000080))
				{
					SoundCode.playSE(17, true);
					popupHint = false;
					mainProcessCode.setAnimation((Animation)objectPlayBase.transform.FindChild("popupHint/anim").GetComponent(typeof(Animation)), "popup_out");
					mainProcessCode.hideTrap();
				}
			}
			// 説明 用のポップアップが開いている時
			else if (popupInfo)
			{
				if (mainProcessCode.checkInput(10000080))
				{
					SoundCode.playSE(17, true);
					popupInfo = false;
					mainProcessCode.setAnimation((Animation)objectPlayBase.transform.FindChild("popupInfo/anim").GetComponent(typeof(Animation)), "popup_out");
					mainProcessCode.hideTrap();
				}
			}
			else
			{
				// 3Dオブジェクトがタッチされたとき
				if (Input3DCode.checkInputNotNull())
				{
					// タッチ
					for (i = 0; i < 128; i++)
					{
						// TYPE = SWITCH
						if ("SWITCH" == DataCode.getDataEvent_TYPE(i) && DataCode.getDataEvent_CAMERA(i) == MainProcessCode.data_camera_name && Input3DCode.checkInputName(DataCode.getDataEvent_COLLIDER(i)) && checkEventFlag(DataCode.getDataEvent_EVENT_FLAG(i)) && checkSwitchCompleteEvent(DataCode.getDataEvent_SWITCH_COMPLETE(i)))
						{
							// A SWITCH matched: on the current camera, its collider touched, its
							// EVENT_FLAG prerequisites done and its SWITCH_COMPLETE event still 0.
							Debug.Log("### switch success!!! ###");
							
							if (DataCode.getDataEvent_USE_SE(i) != "")
								SoundCode.playSE(int.Parse(DataCode.getDataEvent_USE_SE(i)), false);

							event_flag = true;
							
							// The value cycles through 0..SWITCH_MAX−1; with SWITCH_MAX 4 the
							// sequence is 1, 2, 3, 0.
							MainProcessCode.data_event[i] += 1;
							
							// 上限以上になったら 0 に戻す
							if (MainProcessCode.data_event[i] >= DataCode.getDataEvent_SWITCH_MAX(i))
								MainProcessCode.data_event[i] = 0;
							
							mainProcessCode.saveData();
							
							// ステータスの変更、ステージの再生成
							setStatus();
							// Redrawing with setStage(false) shows the switch's new position clip.
							setStage(false);
							
							event_switch_flag = true;
							
							break;
						}
						// TYPE = GAME
						else if ("GAME0" == DataCode.getDataEvent_TYPE(i) || "GAME1" == DataCode.getDataEvent_TYPE(i) || "GAME2" == DataCode.getDataEvent_TYPE(i) || "GAME3" == DataCode.getDataEvent_TYPE(i) || "GAME4" == DataCode.getDataEvent_TYPE(i))
						{
							// Minigame events fire at most once (data_event still 0) and also need
							// the USE_ITEM selection.
							if (DataCode.getDataEvent_CAMERA(i) == MainProcessCode.data_camera_name && Input3DCode.checkInputName(DataCode.getDataEvent_COLLIDER(i)) && checkEventFlag(DataCode.getDataEvent_EVENT_FLAG(i)) && checkItemSelected(DataCode.getDataEvent_USE_ITEM(i)) && MainProcessCode.data_event[i] == 0)
							{
								event_flag = true;
								
								Debug.Log("### game0-2 success!!! ###");
								
								// Stored so init can call eventSuccess for this index when the
								// minigame returns with game_event_clear set.
								MainProcessCode.game_event_index = i;
								MainProcessCode.game_event_clear = false;
								
								if ("GAME0" == DataCode.getDataEvent_TYPE(i))
									mainProcessCode.setChangeState(MainProcessCode.STATE_GAME0, 0);
								
								if ("GAME1" == DataCode.getDataEvent_TYPE(i))
									mainProcessCode.setChangeState(MainProcessCode.STATE_GAME1, 0);
								
								if ("GAME2" == DataCode.getDataEvent_TYPE(i))
									mainProcessCode.setChangeState(MainProcessCode.STATE_GAME2, 0);

								if ("GAME3" == DataCode.getDataEvent_TYPE(i))
									mainProcessCode.setChangeState(MainProcessCode.STATE_GAME3, 0);

								if ("GAME4" == DataCode.getDataEvent_TYPE(i))
									mainProcessCode.setChangeState(MainProcessCode.STATE_GAME4, 0);

								break;
							}
						}
						// TYPE = NORMAL
						else if ("NORMAL" == DataCode.getDataEvent_TYPE(i))
						{
							// Same conditions as a minigame event, but success is applied
							// immediately.
							if (DataCode.getDataEvent_CAMERA(i) == MainProcessCode.data_camera_name && Input3DCode.checkInputName(DataCode.getDataEvent_COLLIDER(i)) && checkEventFlag(DataCode.getDataEvent_EVENT_FLAG(i)) && checkItemSelected(DataCode.getDataEvent_USE_ITEM(i)) && MainProcessCode.data_event[i] == 0)
							{
								eventSuccess(i);
								event_flag = true;

								Debug.Log("### normal success!!! ###");

								break;
							}
						}
					}
					
					// SWITCH_COMPLETE の判定
					// 全ての SWITCH が成功し終わったらイベント発生
					if (event_switch_flag)
                    {
						// After a switch change, the first unfinished SWITCH_COMPLETE event
						// visible from this camera whose switch values all match is scheduled
						// through before_wait.
						for (i = 0; i < 128; i++)
						{
							if ("SWITCH_COMPLETE" == DataCode.getDataEvent_TYPE(i) && checkInCameras(DataCode.getDataEvent_CAMERA(i), MainProcessCode.data_camera_name) && checkSwitchCompleteClear(DataCode.getDataEvent_SWITCH_COMPLETE(i)) && MainProcessCode.data_event[i] == 0)
							{
								if (DataCode.getDataEvent_BEFORE_WAIT(i) != "")
								{
									before_wait_timer = float.Parse(DataCode.getDataEvent_BEFORE_WAIT(i));
									before_wait_index = i;
								}
								else
								{
									// The countdown only runs while nonzero, so 0.01 s makes the
									// event fire on a following frame.
									before_wait_timer = 0.01f;
									before_wait_index = i;
								}
								
								event_flag = true;
								
								Debug.Log("### switch complete success!!! ###");
								
								break;
							}
						}
						
						event_switch_flag = false;
                    }

					// event_flag: イベントが発生したかどうか
					// event_switch_flag: SWITCH_COMPLETE の判定
					if (event_flag)
					{
						// Both input buffers are cleared once an event has used the touch.
						InputCode.clearInput();
						Input3DCode.clearInput();
					}
					else
					{
						// No event fired: a touch on one of the camera's five navigation colliders
						// moves to the linked camera.
						index = getNowCameraIndex(MainProcessCode.data_camera_name);
						
						if (index != -1)
						{
							if (Input3DCode.checkInputName(DataCode.getDataCamera_COLLIDER_0(index)) || Input3DCode.checkInputName(DataCode.getDataCamera_COLLIDER_1(index)) || Input3DCode.checkInputName(DataCode.getDataCamera_COLLIDER_2(index)) || Input3DCode.checkInputName(DataCode.getDataCamera_COLLIDER_3(index)) || Input3DCode.checkInputName(DataCode.getDataCamera_COLLIDER_4(index)))
							{
								MainProcessCode.data_camera_name = changeCamera(-1, MainProcessCode.data_camera_name, Input3DCode.input_names);
								setCamera(MainProcessCode.data_camera_name);
								setStatus();
							
								InputCode.clearInput();
								Input3DCode.clearInput();
							}
						}
					}
					
					// Reset so the next touch starts unflagged.
					event_flag = false;
				}
				// タッチ以外の処理
                
				// アイテムを選択する
				for (i = 0; i < 10; i++)
				{
					// Slot i answers input code 20000000 + i*10, so slot 3 is 20000030; empty
					// slots ignore presses.
					if (mainProcessCode.checkInput(20000000 + i * 10) && MainProcessCode.data_item[i] != "")
					{
						// 既に選択されているアイテムをタッチしたら、選択解除する
						if (item_selected == MainProcessCode.data_item[i])
						{
							SoundCode.playSE(17, true);
							item_selected = "";
							setStatus();
						}
						// 何も選択されていなかったら選択する
						else
						{
							item_selected = MainProcessCode.data_item[i];
							SoundCode.playSE(0, true);
							setStatus();
							setStatusPopupAddItem(getItemName(MainProcessCode.data_item[i]), getItemIndex(MainProcessCode.data_item[i]));
							popupAddItem = true;
							mainProcessCode.setAnimation((Animation)objectPlayBase.transform.FindChild("popupAddItem/anim").GetComponent(typeof(Animation)), "popup_in");
							mainProcessCode.showTrap();
						}
						
						// Redraws the bar in both branches so the selection background follows
						// item_selected.
						setStatus();
					}
				}
				
				// 設定
				if (mainProcessCode.checkInput(10000160))
				{
					// The sound buttons are set before the popup opens so it shows the current
					// volume.
					SoundCode.playSE(0, true);
					setStatusPopupConfig();
					popupConfig = true;
					mainProcessCode.setAnimation((Animation)objectPlayBase.transform.FindChild("popupConfig/anim").GetComponent(typeof(Animation)), "popup_in");
					mainProcessCode.showTrap();
				}
				
				// アイテムリストをスライドさせる右ボタン
				if (mainProcessCode.checkInput(10000120))
				{
					SoundCode.playSE(17, true);
					// Both slide buttons play the bar animation, set the page and set
					// MainProcessCode.wait_timer to 0.5.
					mainProcessCode.setAnimation((Animation)objectPlayBase.transform.Find("anim/base/items/anim").GetComponent(typeof(Animation)), "item_sift_right");
					item_sift = 0;
					setStatus();
					MainProcessCode.wait_timer = 0.5f;
				}
				
				// アイテムリストをスライドさせる左ボタン
				if (mainProcessCode.checkInput(10000130))
				{
					SoundCode.playSE(17, true);
					mainProcessCode.setAnimation((Animation)objectPlayBase.transform.Find("anim/base/items/anim").GetComponent(typeof(Animation)), "item_sift_left");
					item_sift = 1;
					setStatus();
					MainProcessCode.wait_timer = 0.5f;
				}
                
				// 左ボタン 方向指示EVENT発生
				if (mainProcessCode.checkInput(10000090))
				{
					SoundCode.playSE(17, true);
					
					// Each direction press counts toward the review prompt: on reaching
					// REVIEW_MOVE_COUNT the count resets to 0, and the review is shown if not yet
					// given.
					MainProcessCode.data_review_move_count++;
					
					if (MainProcessCode.data_review_move_count >= DataCode.REVIEW_MOVE_COUNT)
					{
						MainProcessCode.data_review_move_count = 0;
						
						if (MainProcessCode.data_is_review == 0)
							mainProcessCode.showReview();
					}
					
					// names can be null here because only type -1 reads it.
					MainProcessCode.data_camera_name = changeCamera(10000090, MainProcessCode.data_camera_name, null);
					setCamera(MainProcessCode.data_camera_name);
					setStatus();
				}
				
				// 右ボタン 方向指示EVENT発生
				if (mainProcessCode.checkInput(10000100))
				{
					SoundCode.playSE(17, true);
					
					MainProcessCode.data_review_move_count++;
					
					if (MainProcessCode.data_review_move_count >= DataCode.REVIEW_MOVE_COUNT)
					{
						MainProcessCode.data_review_move_count = 0;
						
						if (MainProcessCode.data_is_review == 0)
							mainProcessCode.showReview();
					}
					
					MainProcessCode.data_camera_name = changeCamera(10000100, MainProcessCode.data_camera_name, null);
					setCamera(MainProcessCode.data_camera_name);
					setStatus();
				}
				
				// 下ボタン 方向指示EVENT発生
				if (mainProcessCode.checkInput(10000110))
				{
					SoundCode.playSE(17, true);
					
					MainProcessCode.data_review_move_count++;
					
					if (MainProcessCode.data_review_move_count >= DataCode.REVIEW_MOVE_COUNT)
					{
						MainProcessCode.data_review_move_count = 0;
						
						if (MainProcessCode.data_is_review == 0)
							mainProcessCode.showReview();
					}
					
					MainProcessCode.data_camera_name = changeCamera(10000110, MainProcessCode.data_camera_name, null);
					setCamera(MainProcessCode.data_camera_name);
					setStatus();
				}
			}
		}
	}
	
	// ポップアップHintを開く
	public void callPopupHint()
	{
		// Each opened hint is counted and saved at once; that count decides when the review check
		// replaces the hint check.
		MainProcessCode.data_hint_look_count++;
        mainProcessCode.saveData();
        setStatusPopupHint();
		popupHint = true;
		mainProcessCode.setAnimation((Animation)objectPlayBase.transform.FindChild("popupHint/anim").GetComponent(typeof(Animation)), "popup_in");
		mainProcessCode.showTrap();
	}
	
}
