/*
 * Plays the room through typed commands and reads the "show" output. It covers moving between
 * cameras and saving the camera, starting a new game, events that give or take items, item
 * selection and list shifting, wrapping switches, the safe, sound settings, and hints. Line picks
 * one object's line from the screen, and Saved writes a save between two starts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
	/// <summary>
	/// Matching the path alone or followed by a space skips deeper children such as path + "/anim".
	/// "" means the object is not shown, which several tests use to check that a button is hidden.
	/// </summary>
	static string Line(string screen, string path) => screen.Split('\n').FirstOrDefault(l => l.StartsWith(path + " ") || l == path) ?? "";

	// a saved game, as an earlier start would have left it; then the second start continues from it
	static Session Saved(string camera, params string[] items)
	{
		// Title before writing the prefs; the caller must call Start afterwards to load them.
		Session game = new Session().Title();
		PlayerPrefs.SetString("data_camera_name", camera);
		for (int i = 0; i < items.Length; i++) PlayerPrefs.SetString("data_item[" + i + "]", items[i]);
		return game;
	}

	[Fact]
	public void Continue_RightMovesToRoom1_AndASecondStartContinuesThere()
	{
		Session game = new Session().Play();
		string screen = game.Do("tap INPUT_BUTTON_RIGHT", "show");

		// The active camera's line ends in "camera".
		Assert.EndsWith("camera", Line(screen, "prefabModelStage(Clone)/Cameras/CAMERA_ROOM1"));
		Assert.DoesNotContain("camera", Line(screen, "prefabModelStage(Clone)/Cameras/CAMERA_ROOM0"));

		game.Start();
		screen = game.Play().Do("show");
		Assert.EndsWith("camera", Line(screen, "prefabModelStage(Clone)/Cameras/CAMERA_ROOM1"));
	}

	[Fact]
	public void LookingAround_ColliderMovesToItsCamera_ButtonsAndBgmFollowTheTable()
	{
		Session game = new Session().Play();
		string screen = game.Do("tap COLLIDER_DESK", "show");

		Assert.EndsWith("camera", Line(screen, "prefabModelStage(Clone)/Cameras/CAMERA_DESK"));
		Assert.Contains("bgm=bgm1", screen);
		Assert.NotEqual("", Line(screen, "prefabPlayBase(Clone)/anim/base/INPUT_BUTTON_DOWN"));
		Assert.Equal("", Line(screen, "prefabPlayBase(Clone)/anim/base/INPUT_BUTTON_LEFT"));

		// At the desk LEFT is hidden, and tapping it leaves the camera where it is.
		game.Do("tap INPUT_BUTTON_LEFT");
		Assert.Equal("CAMERA_DESK", MainProcessCode.data_camera_name);

		screen = game.Do("tap INPUT_BUTTON_DOWN", "show");
		Assert.EndsWith("camera", Line(screen, "prefabModelStage(Clone)/Cameras/CAMERA_ROOM0"));
		Assert.Contains("bgm=bgm0", screen);
		Assert.Equal("CAMERA_ROOM0", PlayerPrefs.GetString("data_camera_name"));
	}

	[Fact]
	public void NewGame_ClearsEventsAndItems_AndStartsLoop0InRoom0()
	{
		Session game = Saved("CAMERA_SAFE", "KEY");
		PlayerPrefs.SetInt("data_event[0]", 1);
		game.Start();
		// NO on the first confirmation cancels; the second NEWGAME with YES resets and enters play
		// after one second.
		game.Do("wait 4", "tap INPUT_BUTTON_NEWGAME", "tap INPUT_BUTTON_NO", "tap INPUT_BUTTON_NEWGAME", "tap INPUT_BUTTON_YES", "wait 1");

		Assert.Equal(3000, MainProcessCode.main_state);
		Assert.Equal("CAMERA_ROOM0", MainProcessCode.data_camera_name);
		Assert.Equal(0, MainProcessCode.data_loop_now);
		Assert.Equal(0, PlayerPrefs.GetInt("data_event[0]"));
		Assert.All(MainProcessCode.data_item, item => Assert.Equal("", item));
	}

	[Fact]
	public void Events_DrawerGivesTheDriver_AndTheBoxNeedsItSelected()
	{
		Session game = new Session().Play();
		// The box gives nothing without an item selected; only the drawer gives the driver. Hence
		// progress_0 but no progress_10.
		string screen = game.Do("tap COLLIDER_DESK", "tap COLLIDER_BOX", "tap COLLIDER_DRAWER", "wait 0.2", "show");

		Assert.Contains("text=\"ドライバーを入手した。\"", Line(screen, "prefabPlayBase(Clone)/popupAddItem/anim/base/text"));
		Assert.Equal(new[] { "DRIVER" }, MainProcessCode.data_item.Where(i => i != "").ToArray());
		Assert.Contains("Analytics.CustomEvent GameProgress progress_0=True", game.Output);
		Assert.DoesNotContain("progress_10", game.Output);

		screen = game.Do("tap INPUT_BUTTON_NO", "tap INPUT_BUTTON_ITEM_0", "show");
		// bg_item1 marks the selected slot, and selecting also opens the item popup again.
		Assert.Contains("sprite=bg_item1", Line(screen, "prefabPlayBase(Clone)/anim/base/items/anim/base/INPUT_BUTTON_ITEM_0"));
		Assert.Contains("anim=popup_in", Line(screen, "prefabPlayBase(Clone)/popupAddItem/anim"));

		// With the driver selected, the box takes it and gives the memo.
		game.Do("tap INPUT_BUTTON_NO", "tap COLLIDER_BOX", "wait 0.2", "tap INPUT_BUTTON_NO");
		Assert.Equal(new[] { "MEMO" }, MainProcessCode.data_item.Where(i => i != "").ToArray());
	}

	[Fact]
	public void Items_SelectingTwiceDeselects()
	{
		Session game = Saved("CAMERA_ROOM0", "DRIVER");
		game.Start();
		string screen = game.Play().Do("tap INPUT_BUTTON_ITEM_0", "tap INPUT_BUTTON_NO", "tap INPUT_BUTTON_ITEM_0", "show");

		Assert.Equal("", PlayCode.item_selected);
		Assert.Contains("sprite=bg_item0", Line(screen, "prefabPlayBase(Clone)/anim/base/items/anim/base/INPUT_BUTTON_ITEM_0"));
	}

	[Fact]
	public void Items_ListShiftsPastFiveItems_AndBackByItselfAtFive()
	{
		Session game = Saved("CAMERA_DESK", "DRIVER", "MEMO", "MEDAL0", "MEDAL1", "MEDAL2", "MEDAL3");
		game.Start();
		// Six items do not fit in five slots, so the list shifts left, showing ITEM_RIGHT and
		// hiding ITEM_LEFT.
		string screen = game.Play().Do("tap INPUT_BUTTON_ITEM_LEFT", "wait 1", "show");

		Assert.Contains("anim=item_sift_left", Line(screen, "prefabPlayBase(Clone)/anim/base/items/anim"));
		Assert.NotEqual("", Line(screen, "prefabPlayBase(Clone)/anim/base/INPUT_BUTTON_ITEM_RIGHT"));
		Assert.Equal("", Line(screen, "prefabPlayBase(Clone)/anim/base/INPUT_BUTTON_ITEM_LEFT"));

		// the box takes the driver: five items remain
		screen = game.Do("tap INPUT_BUTTON_ITEM_0", "tap INPUT_BUTTON_NO", "tap COLLIDER_BOX", "wait 1", "show");
		Assert.Contains("anim=item_sift_right", Line(screen, "prefabPlayBase(Clone)/anim/base/items/anim"));
		Assert.Equal(0, PlayCode.item_sift);
	}

	[Fact]
	public void Switches_StepWrapAtTheirMax_AndTheStageShowsTheirValue()
	{
		Session game = Saved("CAMERA_SAFE");
		game.Start();
		// Two taps give value 2, shown as dial0_2 and saved as event 1.
		string screen = game.Play().Do("tap COLLIDER_DIAL0", "tap COLLIDER_DIAL0", "show");

		Assert.Contains("anim=dial0_2", Line(screen, "prefabModelStage(Clone)/Objects/dial0"));
		Assert.Equal(2, PlayerPrefs.GetInt("data_event[1]"));

		// Eight more taps make ten in all, and the value wraps back to 0.
		for (int i = 0; i < 8; i++) game.Do("tap COLLIDER_DIAL0");
		Assert.Equal(0, MainProcessCode.data_event[1]);
	}

	[Fact]
	public void Safe_OpensOnThreeOneFourAfterItsWait_AndStaysOpenOnANewStage()
	{
		Session game = Saved("CAMERA_SAFE");
		game.Start();
		game.Play();
		// Sets the dials to 3, 1 and 4; the key arrives only after the wait that follows.
		foreach (string dial in new[] { "DIAL0", "DIAL0", "DIAL0", "DIAL1", "DIAL2", "DIAL2", "DIAL2", "DIAL2" }) game.Do("tap COLLIDER_" + dial);

		Assert.DoesNotContain("KEY", MainProcessCode.data_item);
		string screen = game.Do("wait 1.1", "show");
		Assert.Contains("KEY", MainProcessCode.data_item);
		Assert.Contains("anim=safe_open", Line(screen, "prefabModelStage(Clone)/Objects/safe"));

		// the dials no longer turn once the safe is open
		game.Do("tap INPUT_BUTTON_NO", "tap COLLIDER_DIAL0");
		Assert.Equal(3, MainProcessCode.data_event[1]);

		// back from a mini-game the stage is made anew
		screen = game.Do("tap INPUT_BUTTON_DOWN", "tap INPUT_BUTTON_RIGHT", "tap INPUT_BUTTON_RIGHT", "tap INPUT_BUTTON_RIGHT", "tap COLLIDER_GAME3", "wait 2",
			"tap INPUT_BUTTON_CELL_0", "tap INPUT_BUTTON_CELL_0", "tap INPUT_BUTTON_CELL_0", "tap INPUT_BUTTON_CELL_0", "tap INPUT_BUTTON_CELL_0", "tap INPUT_BUTTON_CELL_0", "tap INPUT_BUTTON_CELL_0",
			"wait 3", "show");
		Assert.Equal(3000, MainProcessCode.main_state);
		Assert.Contains("anim=safe_open", Line(screen, "prefabModelStage(Clone)/Objects/safe"));
		Assert.Contains("anim=dial2_4", Line(screen, "prefabModelStage(Clone)/Objects/dial2"));
	}

	[Fact]
	public void Settings_SoundOff_ClearGoesToTheTitle()
	{
		Session game = new Session().Play();
		// SOUND_ON is the toggle that turns sound off. Afterwards SOUND_OFF shows, the music plays
		// at volume 0, and 0 is saved.
		string screen = game.Do("tap INPUT_BUTTON_CONFIG", "tap INPUT_BUTTON_SOUND_ON", "show");

		Assert.NotEqual("", Line(screen, "prefabPlayBase(Clone)/popupConfig/anim/base/INPUT_BUTTON_SOUND_OFF"));
		Assert.Contains("bgm=bgm0 volume=0", screen);
		Assert.Equal(0f, PlayerPrefs.GetFloat("data_volume"));

		game.Do("tap INPUT_BUTTON_CLEAR", "wait 1");
		Assert.Equal(2000, MainProcessCode.main_state);
	}

	[Fact]
	public void Hint_CloseSettingsThenYes_WatchesTheVideoAndShowsTheFirstUnsolvedHint()
	{
		Session game = new Session().Play();
		// Closing settings offers the hint prompt.
		string screen = game.Do("tap INPUT_BUTTON_CONFIG", "tap INPUT_BUTTON_CLOSE", "show");
		Assert.Contains("anim=popup_in", Line(screen, "prefabPlayBase(Clone)/popupHintCheck/anim"));

		// The video stub counts as watched, so the hint for the first unsolved event, the desk
		// drawer, shows and the hint count becomes 1.
		screen = game.Do("tap INPUT_BUTTON_YES", "wait 0.1", "show");
		Assert.Contains("UnityAdsBuildIn show", game.Output);
		Assert.Contains("text=\"机の引き出しを調べてみよう。\"", Line(screen, "prefabPlayBase(Clone)/popupHint/anim/base/Canvas/Text"));
		Assert.Equal(1, PlayerPrefs.GetInt("data_hint_look_count"));
	}

	[Fact]
	public void Hint_AfterThreeHintsTheReviewComesFirst_AndNoHintIsLeftOnceAllAreSolved()
	{
		Session game = Saved("CAMERA_ROOM0");
		// A hint count of 2 makes this the third hint, so the review prompt comes first. Events 0,
		// 4 and 78 solved leave no hint.
		PlayerPrefs.SetInt("data_hint_look_count", 2);
		foreach (int solved in new[] { 0, 4, 78 }) PlayerPrefs.SetInt("data_event[" + solved + "]", 1);
		game.Start();
		string screen = game.Play().Do("tap INPUT_BUTTON_CONFIG", "tap INPUT_BUTTON_CLOSE", "show");
		Assert.Contains("anim=popup_in", Line(screen, "prefabPlayBase(Clone)/popupReviewCheck/anim"));

		screen = game.Do("tap INPUT_BUTTON_YES", "wait 0.1", "show");
		Assert.Contains("Application.OpenURL https://play.google.com/store/apps/details?id=com.example.escaperoom", game.Output);
		Assert.Equal(1, MainProcessCode.data_is_review);
		Assert.Contains("text=\"ヒントはありません。\"", Line(screen, "prefabPlayBase(Clone)/popupHint/anim/base/Canvas/Text"));
	}
}
