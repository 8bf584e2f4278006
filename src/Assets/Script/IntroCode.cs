/*
 * Runs the intro screen. Start caches the MainProcessCode component, and every other method
 * reaches it through that static, so Start must run before them. init spawns the intro prefab,
 * resets the main state to STATE_INTRO and calls setStatus to fit the buttons to the saved data.
 * process reads input through mainProcessCode and routes it by which popup flag is set: the
 * new-game popup, the loop-select popup or the main screen. goPlay clears the run data, saves and
 * switches to STATE_PLAY.
 */
using System;
using UnityEngine;
[Serializable]
public class IntroCode : MonoBehaviour
{
	[NonSerialized]
	public static MainProcessCode mainProcessCode;
	[NonSerialized]
	public static GameObject objectIntroBase;
	[NonSerialized]
	public static bool popupNewGame;
	[NonSerialized]
	public static bool popupLoop;
	public virtual void Start()
	{
		// Looks the object up by its scene path. If that object is missing, Find returns null and
		// the GetComponent call throws.
		mainProcessCode = (MainProcessCode)GameObject.Find("System/MainProcessCode").GetComponent(typeof(MainProcessCode));
	}

	public virtual void init()
	{
		mainProcessCode.destroyAll();
		MainProcessCode.main_state = MainProcessCode.STATE_INTRO;
		MainProcessCode.sub_state = 0;
		MainProcessCode.wait_timer = 0;
		objectIntroBase = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/prefabIntroBase", typeof(GameObject))) as GameObject;
		// The popup roots are turned on while their inner base content starts hidden, so each
		// popup can appear later through its popup_in animation.
		objectIntroBase.transform.FindChild("popupNewGame").gameObject.SetActive(true);
		objectIntroBase.transform.FindChild("popupLoop").gameObject.SetActive(true);
		objectIntroBase.transform.FindChild("popupNewGame/anim/base").gameObject.SetActive(false);
		objectIntroBase.transform.FindChild("popupLoop/anim/base").gameObject.SetActive(false);
		popupNewGame = false;
		popupLoop = false;
		setStatus();
		// Track 2 starts only when checkBGM does not already report it, so coming back to the
		// intro does not restart music that is already playing.
		if (SoundCode.checkBGM() != 2)
		{
			SoundCode.playBGM(2, true);
		}
	}

	public virtual void destroy()
	{
		UnityEngine.Object.Destroy(objectIntroBase);
		objectIntroBase = null;
		Resources.UnloadAsset(objectIntroBase);
	}

	public virtual void setStatus()
	{
		// A DataCode.OSUSUME of 0 hides all three buttons, and any other value shows them.
		if (DataCode.OSUSUME == 0)
		{
			objectIntroBase.transform.FindChild("anim/base/INPUT_BUTTON_OSUSUME0").gameObject.SetActive(false);
			objectIntroBase.transform.FindChild("anim/base/INPUT_BUTTON_OSUSUME1").gameObject.SetActive(false);
			objectIntroBase.transform.FindChild("anim/base/INPUT_BUTTON_OSUSUME2").gameObject.SetActive(false);
		}
		else
		{
			objectIntroBase.transform.FindChild("anim/base/INPUT_BUTTON_OSUSUME0").gameObject.SetActive(true);
			objectIntroBase.transform.FindChild("anim/base/INPUT_BUTTON_OSUSUME1").gameObject.SetActive(true);
			objectIntroBase.transform.FindChild("anim/base/INPUT_BUTTON_OSUSUME2").gameObject.SetActive(true);
		}
		// intro_img1 appears once loop 0 is marked cleared, that is when data_loop_clear[0] is not
		// zero.
		if (MainProcessCode.data_loop_clear[0] == 0)
		{
			objectIntroBase.transform.FindChild("anim/base/intro_img1").gameObject.SetActive(false);
		}
		else
		{
			objectIntroBase.transform.FindChild("anim/base/intro_img1").gameObject.SetActive(true);
		}
		// An exact float compare. The toggles in process write only 0 or 1.0f, so 1.0f shows
		// SOUND_ON and anything else shows SOUND_OFF.
		if (MainProcessCode.data_volume == 1.0f)
		{
			objectIntroBase.transform.FindChild("anim/base/INPUT_BUTTON_SOUND_ON").gameObject.SetActive(true);
			objectIntroBase.transform.FindChild("anim/base/INPUT_BUTTON_SOUND_OFF").gameObject.SetActive(false);
		}
		else
		{
			objectIntroBase.transform.FindChild("anim/base/INPUT_BUTTON_SOUND_ON").gameObject.SetActive(false);
			objectIntroBase.transform.FindChild("anim/base/INPUT_BUTTON_SOUND_OFF").gameObject.SetActive(true);
		}
	}

	public virtual void setStatusPopupLoop()
	{
		// Cells unlock one at a time, and cell n+1 appears once loop n is cleared. For example,
		// clear flags {1, 0, …} fall into the second branch and show cells and texts 0 and 1. If
		// indexes 0, 1 and 2 are all nonzero, no branch runs and visibility stays as it was.
		if (MainProcessCode.data_loop_clear[0] == 0)
		{
			objectIntroBase.transform.FindChild("popupLoop/anim/base/INPUT_BUTTON_CELL_0").gameObject.SetActive(true);
			objectIntroBase.transform.FindChild("popupLoop/anim/base/INPUT_BUTTON_CELL_1").gameObject.SetActive(false);
			objectIntroBase.transform.FindChild("popupLoop/anim/base/INPUT_BUTTON_CELL_2").gameObject.SetActive(false);
			objectIntroBase.transform.FindChild("popupLoop/anim/base/text0").gameObject.SetActive(true);
			objectIntroBase.transform.FindChild("popupLoop/anim/base/text1").gameObject.SetActive(false);
			objectIntroBase.transform.FindChild("popupLoop/anim/base/text2").gameObject.SetActive(false);
		}
		else if (MainProcessCode.data_loop_clear[1] == 0)
		{
			objectIntroBase.transform.FindChild("popupLoop/anim/base/INPUT_BUTTON_CELL_0").gameObject.SetActive(true);
			objectIntroBase.transform.FindChild("popupLoop/anim/base/INPUT_BUTTON_CELL_1").gameObject.SetActive(true);
			objectIntroBase.transform.FindChild("popupLoop/anim/base/INPUT_BUTTON_CELL_2").gameObject.SetActive(false);
			objectIntroBase.transform.FindChild("popupLoop/anim/base/text0").gameObject.SetActive(true);
			objectIntroBase.transform.FindChild("popupLoop/anim/base/text1").gameObject.SetActive(true);
			objectIntroBase.transform.FindChild("popupLoop/anim/base/text2").gameObject.SetActive(false);
		}
		else if (MainProcessCode.data_loop_clear[2] == 0)
		{
			objectIntroBase.transform.FindChild("popupLoop/anim/base/INPUT_BUTTON_CELL_0").gameObject.SetActive(true);
			objectIntroBase.transform.FindChild("popupLoop/anim/base/INPUT_BUTTON_CELL_1").gameObject.SetActive(true);
			objectIntroBase.transform.FindChild("popupLoop/anim/base/INPUT_BUTTON_CELL_2").gameObject.SetActive(true);
			objectIntroBase.transform.FindChild("popupLoop/anim/base/text0").gameObject.SetActive(true);
			objectIntroBase.transform.FindChild("popupLoop/anim/base/text1").gameObject.SetActive(true);
			objectIntroBase.transform.FindChild("popupLoop/anim/base/text2").gameObject.SetActive(true);
		}
	}

	public virtual void process()
	{
		int input = 0;
		// The order of the branches gives the new-game popup priority over the loop popup. The
		// main-screen buttons are polled only when neither popup is open.
		if (popupNewGame)
		{
			// The close input used by both popups plays SE 17, runs popup_out and calls hideTrap,
			// the pair of the showTrap call made when the popup opened.
			if (mainProcessCode.checkInput(10000080))
			{
				SoundCode.playSE(17, true);
				popupNewGame = false;
				mainProcessCode.setAnimation((Animation)objectIntroBase.transform.FindChild("popupNewGame/anim").GetComponent(typeof(Animation)), "popup_out");
				mainProcessCode.hideTrap();
			}
			// Confirming a new game starts loop 0 at once if it was never cleared. Otherwise this
			// popup is swapped for the loop popup, and setStatusPopupLoop runs before popup_in so
			// the right cells already show.
			if (mainProcessCode.checkInput(10000050))
			{
				if (MainProcessCode.data_loop_clear[0] == 0)
				{
					goPlay(0);
				}
				else
				{
					SoundCode.playSE(17, true);
					popupNewGame = false;
					mainProcessCode.setAnimation((Animation)objectIntroBase.transform.FindChild("popupNewGame/anim").GetComponent(typeof(Animation)), "popup_out");
					mainProcessCode.hideTrap();
					setStatusPopupLoop();
					popupLoop = true;
					mainProcessCode.setAnimation((Animation)objectIntroBase.transform.FindChild("popupLoop/anim").GetComponent(typeof(Animation)), "popup_in");
					mainProcessCode.showTrap();
				}
			}
		}
		else if (popupLoop)
		{
			if (mainProcessCode.checkInput(10000080))
			{
				SoundCode.playSE(17, true);
				popupLoop = false;
				mainProcessCode.setAnimation((Animation)objectIntroBase.transform.FindChild("popupLoop/anim").GetComponent(typeof(Animation)), "popup_out");
				mainProcessCode.hideTrap();
			}
			// A value of -1 means no cell was pressed. Values 0 to 2 map straight to goPlay's loop
			// argument, and any other value is ignored.
			input = mainProcessCode.checkCellInput();
			if (input != -1)
			{
				if (input == 0)
				{
					goPlay(0);
				}
				else if (input == 1)
				{
					goPlay(1);
				}
				else if (input == 2)
				{
					goPlay(2);
				}
			}
		}
		else
		{
			// Each check here stands alone, so more than one action could run in the same call.
			if (mainProcessCode.checkInput(10000040))
			{
				SoundCode.playSE(0, true);
				SoundCode.stopBGM();
				// Continue enters STATE_PLAY with the saved event, item and camera data left as
				// they are, unlike goPlay, which resets them.
				mainProcessCode.setChangeState(MainProcessCode.STATE_PLAY, 0);
				mainProcessCode.hideTrap();
			}
			if (mainProcessCode.checkInput(10000030))
			{
				SoundCode.playSE(0, true);
				popupNewGame = true;
				mainProcessCode.setAnimation((Animation)objectIntroBase.transform.FindChild("popupNewGame/anim").GetComponent(typeof(Animation)), "popup_in");
				mainProcessCode.showTrap();
			}
			if (mainProcessCode.checkInput(10000010))
			{
				// The volume applies to both BGM and SE and is saved before SE 0 plays, so the
				// click sounds at the new level. setStatus then swaps the ON/OFF buttons.
				MainProcessCode.data_volume = 0;
				SoundCode.setBGMVolume(MainProcessCode.data_volume);
				SoundCode.setSEVolume(MainProcessCode.data_volume);
				mainProcessCode.saveData();
				SoundCode.playSE(0, true);
				setStatus();
			}
			if (mainProcessCode.checkInput(10000020))
			{
				MainProcessCode.data_volume = 1.0f;
				SoundCode.setBGMVolume(MainProcessCode.data_volume);
				SoundCode.setSEVolume(MainProcessCode.data_volume);
				mainProcessCode.saveData();
				SoundCode.playSE(0, true);
				setStatus();
			}
			if (mainProcessCode.checkInput(10000000))
			{
				SoundCode.playSE(0, true);
				mainProcessCode.reviewCall();
			}
			if (mainProcessCode.checkInput(10000240))
			{
				SoundCode.playSE(0, true);
				mainProcessCode.shareCall(DataCode.SOCIAL_MESSAGE, "share_image.png");
			}
			if (mainProcessCode.checkInput(10000270))
			{
				SoundCode.playSE(0, true);
				SoundCode.stopBGM();
				// game_event_index is set to -1 before the change to STATE_GAME2.
				MainProcessCode.game_event_index = -1;
				mainProcessCode.setChangeState(MainProcessCode.STATE_GAME2, 0);
				mainProcessCode.hideTrap();
			}
			if (mainProcessCode.checkInput(10000280))
			{
				SoundCode.playSE(0, true);
				// These inputs open fixed external pages after the click sound.
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.pixelmap");
			}
			if (mainProcessCode.checkInput(10000281))
			{
				SoundCode.playSE(0, true);
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.nandakore");
			}
			if (mainProcessCode.checkInput(10000282))
			{
				SoundCode.playSE(0, true);
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.pixelmap2");
			}
			if (mainProcessCode.checkInput(10000300))
			{
				SoundCode.playSE(0, true);
				Application.OpenURL("http://www.studio.example/web/pp.html");
			}
		}
	}

	public virtual void goPlay(int loop)
	{
		// The run state is wiped before the state change: the camera is reset to CAMERA_ROOM0, all
		// 128 event entries are set to 0 and all 10 item slots are emptied.
		int cnt = 0;
		SoundCode.playSE(0, true);
		MainProcessCode.data_camera_name = "CAMERA_ROOM0";
		for (cnt = 0; cnt < 128; cnt++)
		{
			MainProcessCode.data_event[cnt] = 0;
		}
		for (cnt = 0; cnt < 10; cnt++)
		{
			MainProcessCode.data_item[cnt] = string.Empty;
		}
		MainProcessCode.data_loop_now = loop;
		// Saving happens after data_loop_now is set, so the saved data already holds the fresh run
		// for the chosen loop.
		mainProcessCode.saveData();
		SoundCode.stopBGM();
		mainProcessCode.setChangeState(MainProcessCode.STATE_PLAY, 0);
	}
}
