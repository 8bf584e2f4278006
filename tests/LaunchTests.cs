/*
 * Launch loads the room data and shows the title with bgm2 at full volume. Renaming the "Items"
 * key in the data file opens the error popup, and NO then leads on to the title.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class LaunchTests
{
	[Fact]
	public void Launch_LoadsTheRoomAndShowsTheTitle()
	{
		Session game = new Session();
		string screen = game.Do("wait 4", "show");

		Assert.Contains("prefabIntroBase(Clone)/anim/base/INPUT_BUTTON_SOUND_ON", screen);
		Assert.Contains("bgm=bgm2 volume=1", screen);
		Assert.Equal("CAMERA_SAFE", DataCode.getDataCamera_NAME(5));
		Assert.Equal("ドライバー", DataCode.getDataItem_NAME(0));
		Assert.Equal(1, PlayerPrefs.GetInt("check"));
	}

	[Fact]
	public void BadData_OpensTheErrorPopup_AndNoRetries()
	{
		string data = Path.Combine(AppContext.BaseDirectory, "Resources", "Data", "dataJson.txt");
		string room = File.ReadAllText(data);
		Session game;
		try
		{
			// The finally block restores the file even when an assertion fails, so later reads and
			// other tests see the real data.
			File.WriteAllText(data, room.Replace("\"Items\"", "\"Things\""));
			game = new Session();
			Assert.Contains("prefabResourceBase(Clone)/popupError/anim anim=popup_in", game.Do("wait 4", "show"));
		}
		finally
		{
			File.WriteAllText(data, room);
		}

		// By now the file is restored, so after NO the title shows and the item table holds its
		// first item.
		string screen = game.Do("tap INPUT_BUTTON_NO", "wait 4", "show");
		Assert.Contains("prefabIntroBase(Clone)", screen);
		Assert.Equal("ドライバー", DataCode.getDataItem_NAME(0));
	}
}
