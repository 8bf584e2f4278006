/*
 * Checks the ad and review popups through typed commands. Opening settings repeatedly shows one
 * interstitial and then the trap center, which the trap close button removes. Thirty moves bring
 * up the review prompt, whose star button opens the store page and records the review, while later
 * closes the prompt without recording it.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class AdsTests
{
	[Fact]
	public void Popups_ShowTheBanner_TheInterstitialByItsCount_AndTheTrapCenterAtItsCount()
	{
		Session game = new Session().Play();
		Assert.Contains("AdMobSmartBannerCode show 1", game.Output);

		// Opens and closes settings from the current trap_count up to 9, and none of these
		// openings shows the trap center.
		for (int popup = MainProcessCode.trap_count; popup < 9; popup++)
		{
			Assert.DoesNotContain("prefabTrapCenterBase(Clone)", game.Do("tap INPUT_BUTTON_CONFIG", "wait 1.1", "show"));
			game.Do("tap INPUT_BUTTON_NO");
		}
		Assert.Single(Regex.Matches(game.Output, "AdMobInterstitialCode show"));

		// The next opening brings the trap center on top of the settings popup, which stays open
		// below it.
		Assert.Contains("prefabTrapCenterBase(Clone)", game.Do("tap INPUT_BUTTON_CONFIG", "wait 1.1", "show"));
		game.Do("tap INPUT_BUTTON_NO");
		Assert.True(PlayCode.popupConfig);

		// Closing the trap center also destroys smart banner 0, while settings remain open until
		// NO.
		Assert.DoesNotContain("prefabTrapCenterBase(Clone)", game.Do("tap INPUT_BUTTON_TRAP_CLOSE", "show"));
		Assert.Contains("AdMobSmartBannerCode destroy 0", game.Output);
		game.Do("tap INPUT_BUTTON_NO");
		Assert.False(PlayCode.popupConfig);
	}

	[Fact]
	public void ReviewPrompt_AfterThirtyMoves_StarsOpenTheReview()
	{
		Session game = new Session().Play();
		// Twenty-nine moves are one short of the prompt; the thirtieth brings it up.
		for (int move = 0; move < 29; move++) game.Do("tap INPUT_BUTTON_RIGHT");
		Assert.DoesNotContain("prefabReviewSelectBase(Clone)", game.Do("show"));

		Assert.Contains("prefabReviewSelectBase(Clone)", game.Do("tap INPUT_BUTTON_RIGHT", "show"));
		string screen = game.Do("tap INPUT_BUTTON_REVIEW_SELECT0", "show");
		Assert.Contains("prefabReviewStarBase(Clone)", screen);
		Assert.DoesNotContain("prefabReviewSelectBase(Clone)", screen);

		Assert.DoesNotContain("prefabReviewStarBase(Clone)", game.Do("tap INPUT_BUTTON_REVIEW_STAR", "show"));
		Assert.Contains("Application.OpenURL https://play.google.com/store/apps/details?id=com.example.escaperoom", game.Output);
		Assert.Equal(1, MainProcessCode.data_is_review);
	}

	[Fact]
	public void ReviewPrompt_LaterHidesItWithoutReviewing()
	{
		Session game = new Session().Title();
		// The move count is written between Title and Start, so the second start loads it and a
		// single LEFT move reaches thirty.
		PlayerPrefs.SetInt("data_review_move_count", 29);
		game.Start();
		Assert.Contains("prefabReviewSelectBase(Clone)", game.Play().Do("tap INPUT_BUTTON_LEFT", "show"));

		Assert.DoesNotContain("prefabReviewSelectBase(Clone)", game.Do("tap INPUT_BUTTON_REVIEW_LATER", "show"));
		Assert.Equal(0, MainProcessCode.data_is_review);
		Assert.DoesNotContain("Application.OpenURL", game.Output);
	}
}
