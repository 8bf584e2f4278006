/*
 * Starts from a save in room 3 holding the key. Selecting the key and tapping the door opens it
 * and uses the key up. Three seconds later the loop ends (state 7000), loop 0 is saved as cleared,
 * and the progress event and retention call are sent. The title afterwards offers only the next
 * loop.
 */
using UnityEngine;
using Xunit;

public class EndingTests
{
	[Fact]
	public void Door_WithTheKeyEndsTheLoop_AndTheTitleOffersTheNextLoop()
	{
		Session game = new Session().Title();
		PlayerPrefs.SetString("data_camera_name", "CAMERA_ROOM3");
		PlayerPrefs.SetString("data_item[0]", "KEY");
		game.Start();
		// The item popup that selecting the key opens must be closed with NO before the door tap
		// reaches the stage.
		string screen = game.Play().Do("tap INPUT_BUTTON_ITEM_0", "tap INPUT_BUTTON_NO", "tap COLLIDER_DOOR", "show");
		Assert.Contains("prefabModelStage(Clone)/Objects/door anim=door_open", screen);
		Assert.DoesNotContain("KEY", MainProcessCode.data_item);

		game.Do("wait 3");
		Assert.Equal(7000, MainProcessCode.main_state);
		Assert.Equal(1, PlayerPrefs.GetInt("data_loop_clear[0]"));
		Assert.Contains("Analytics.CustomEvent GameProgress progress_78=True", game.Output);
		Assert.Contains("IgaworksAOS retention0", game.Output);

		// Enter after twenty seconds does not yet leave the ending; after five seconds more it
		// does.
		game.Do("wait 20", "tap INPUT_BUTTON_ENTER", "wait 1");
		Assert.Equal(7000, MainProcessCode.main_state);
		screen = game.Do("wait 5", "tap INPUT_BUTTON_ENTER", "wait 1", "show");
		Assert.Contains("prefabIntroBase(Clone)/anim/base/intro_img1", screen);

		screen = game.Do("tap INPUT_BUTTON_NEWGAME", "tap INPUT_BUTTON_YES", "show");
		// With loop 0 cleared, the loop popup offers cell 1 and no cell 2.
		Assert.Contains("prefabIntroBase(Clone)/popupLoop/anim/base/INPUT_BUTTON_CELL_1", screen);
		Assert.DoesNotContain("INPUT_BUTTON_CELL_2", screen);

		game.Do("tap INPUT_BUTTON_CELL_1", "wait 1");
		Assert.Equal(3000, MainProcessCode.main_state);
		Assert.Equal(1, MainProcessCode.data_loop_now);
	}
}
