/*
 * Tests the title screen through Session, where each test builds a fresh game, waits until the
 * title, taps buttons by name, then checks the printed screen, the captured console output and
 * PlayerPrefs. The tests cover the sound toggle and its survival across a restart, the link and
 * share buttons, and a remote setting that removes the recommended-app buttons.
 */
using UnityEngine;
using Xunit;

public class TitleTests
{
	[Fact]
	public void Sound_OnButtonTurnsItOff_SavedForTheNextStart_AndTheHiddenOffButtonDoesNothing()
	{
		Session game = new Session().Title();
		game.Do("tap INPUT_BUTTON_SOUND_OFF");
		// Tapping the off button first leaves the volume at 1, since only the on button changes
		// it.
		Assert.Equal(1f, MainProcessCode.data_volume);

		string screen = game.Do("tap INPUT_BUTTON_SOUND_ON", "show");
		Assert.Contains("prefabIntroBase(Clone)/anim/base/INPUT_BUTTON_SOUND_OFF", screen);
		Assert.DoesNotContain("INPUT_BUTTON_SOUND_ON", screen);
		Assert.Equal(0f, PlayerPrefs.GetFloat("data_volume"));

		// Start runs in the same directory, so the saved volume of 0 is read back and shows on the
		// bgm line.
		game.Start();
		screen = game.Title().Do("show");
		Assert.Contains("bgm=bgm2 volume=0", screen);
		Assert.Contains("prefabIntroBase(Clone)/anim/base/INPUT_BUTTON_SOUND_OFF", screen);
	}

	[Fact]
	public void Links_ReviewShareRecommendedAndPrivacy()
	{
		Session game = new Session().Title();
		game.Do("tap INPUT_BUTTON_REVIEW", "tap INPUT_BUTTON_SHARE", "tap INPUT_BUTTON_OSUSUME1", "tap INPUT_BUTTON_PRIVACY");

		Assert.Contains("Application.OpenURL https://play.google.com/store/apps/details?id=com.example.escaperoom", game.Output);
		Assert.Equal(1, PlayerPrefs.GetInt("data_is_review"));
		Assert.Contains("AndroidImageShare setText 脱出ゲームで遊んでいます！ https://play.google.com/store/apps/details?id=com.example.escaperoom", game.Output);
		Assert.Contains("AndroidImageShare setImage share_image.png", game.Output);
		Assert.Contains("AndroidImageShare share", game.Output);
		Assert.Contains("Application.OpenURL https://play.google.com/store/apps/details?id=com.example.nandakore", game.Output);
		Assert.Contains("Application.OpenURL http://www.studio.example/web/pp.html", game.Output);
	}

	[Fact]
	public void RemoteSettings_OsusumeZeroHidesTheRecommendedApps()
	{
		// The JSON is written to RemoteSettings.json before the first start.
		Session game = new Session("{\"AndroidOsusume\": 0}").Title();
		string screen = game.Do("show");

		Assert.Contains("prefabIntroBase(Clone)", screen);
		Assert.DoesNotContain("INPUT_BUTTON_OSUSUME", screen);
		Assert.Equal(10, DataCode.TRAP_CENTER_COUNT);

		// With the setting at 0, this tap opens no link to that app.
		game.Do("tap INPUT_BUTTON_OSUSUME0");
		Assert.DoesNotContain("com.example.pixelmap", game.Output);
	}
}
