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
}
