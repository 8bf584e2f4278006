/*
 * Plays each of the five mini-games from the room. Enter starts play, makes the given moves, taps
 * the game's collider and waits two seconds. Until steps the game until a condition holds and
 * fails after 20000 steps instead of hanging. BackToTheRoom leaves the result screen and checks
 * that the medal is held exactly when the game was won. The states are 4000 to 6200 per game, with
 * sub_state or each game's own state telling win from loss.
 */
using System;
using UnityEngine;
using Xunit;

public class MiniGameTests
{
	// from the room, through the game's event, to the mini-game's start
	static Session Enter(string collider, params string[] moves)
	{
		Session game = new Session().Play();
		// Moves are button suffixes, so "RIGHT" taps INPUT_BUTTON_RIGHT.
		foreach (string move in moves) game.Do("tap INPUT_BUTTON_" + move);
		game.Do("tap COLLIDER_" + collider, "wait 2");
		return game;
	}

	static void Until(Session game, Func<bool> done, Action step)
	{
		// Counts steps, not frames; a step may run many frames.
		for (int frame = 0; !done(); frame++)
		{
			Assert.True(frame < 20000, "the mini-game did not end");
			step();
		}
	}

	static void BackToTheRoom(Session game, string medal, bool won)
	{
		// The result screen needs about 1.6 seconds before Enter, and one more second to get back
		// to play (3000).
		game.Do("wait 1.6", "tap INPUT_BUTTON_ENTER", "wait 1");
		Assert.Equal(3000, MainProcessCode.main_state);
		Assert.Equal(won, Array.IndexOf(MainProcessCode.data_item, medal) >= 0);
	}

	[Fact]
	public void Game0_ShootingTheBossTenTimesWins()
	{
		Session game = Enter("GAME0");
		Assert.Equal(4000, MainProcessCode.main_state);
		game.Do("tap INPUT_BUTTON_ENTER");
		// Enter fires; tapping it every 0.3 seconds ends the game in sub_state 2, a win.
		Until(game, () => MainProcessCode.sub_state != 1, () => game.Do("tap INPUT_BUTTON_ENTER", "wait 0.3"));

		Assert.Equal(2, MainProcessCode.sub_state);
		BackToTheRoom(game, "MEDAL0", true);
	}

	[Fact]
	public void Game0_AnEnemyReachingThePlayerLoses()
	{
		Session game = Enter("GAME0");
		// Without firing, thirty seconds let an enemy through, giving sub_state 3.
		game.Do("tap INPUT_BUTTON_ENTER", "wait 30");

		Assert.Equal(3, MainProcessCode.sub_state);
		BackToTheRoom(game, "MEDAL0", false);
	}

	[Fact]
	public void Game1_TheRightFaceWins_AnyOtherLoses()
	{
		// Target values for the parts face, eye, nose, mouse and hair: face3 and hair1 appear on
		// screen below.
		int[] answer = { 3, 2, 3, 4, 1 };
		Session game = Enter("GAME1", "RIGHT");
		Assert.Equal(5000, MainProcessCode.main_state);
		for (int part = 0; part < 5; part++)
			while (Game1Code.parts[part] != answer[part]) game.Do("tap INPUT_BUTTON_CELL_" + (part * 2 + 1));
		string screen = game.Do("show");
		Assert.Contains("prefabGame1Base(Clone)/anim/base/face sprite=face3", screen);
		Assert.Contains("prefabGame1Base(Clone)/anim/base/hair sprite=hair1", screen);

		// Cell 0 moves the face off 3, so Enter shows the wrong-answer clip.
		game.Do("tap INPUT_BUTTON_CELL_0", "tap INPUT_BUTTON_ENTER");
		Assert.Contains("anim=game1_batu", game.Do("show"));
		BackToTheRoom(game, "MEDAL1", false);

		// The view is still on the game's room, so the collider can be tapped again with no moves.
		game.Do("tap COLLIDER_GAME1", "wait 2");
		for (int part = 0; part < 5; part++)
			while (Game1Code.parts[part] != answer[part]) game.Do("tap INPUT_BUTTON_CELL_" + part * 2);
		game.Do("tap INPUT_BUTTON_ENTER");
		BackToTheRoom(game, "MEDAL1", true);
	}

	[Fact]
	public void Game2_GuardingEachAttackWinsTheDuel()
	{
		Session game = Enter("GAME2", "RIGHT", "RIGHT");
		Assert.Equal(6000, MainProcessCode.main_state);
		game.Do("tap INPUT_BUTTON_ENTER");
		Until(game, () => MainProcessCode.sub_state == 2, () =>
		{
			// Guards only while an attack is under way and the player is idle, choosing top for
			// enemy_action 3000 and down otherwise. Winning this way keeps full life, 10.
			if (Game2Code.enemy_attack && Game2Code.player_action == 0)
				game.Do(Game2Code.enemy_action == 3000 ? "tap INPUT_BUTTON_GUARD_TOP" : "tap INPUT_BUTTON_GUARD_DOWN");
			else game.Do("wait 0.05");
		});

		Assert.True(Game2Code.result);
		Assert.Equal(10, Game2Code.player_life);
		BackToTheRoom(game, "MEDAL2", true);
	}

	[Fact]
	public void Game2_BonusDuelLost_ShowsTheResultThenTheLevels()
	{
		Session game = new Session().Title();
		// The bonus duel is opened from the title, not the room. Waiting without guarding loses
		// it.
		game.Do("tap INPUT_BUTTON_BONUS", "wait 1", "tap INPUT_BUTTON_ENTER");
		Until(game, () => MainProcessCode.sub_state == 2, () => game.Do("wait 0.5"));

		string screen = game.Do("tap INPUT_BUTTON_ENTER", "show");
		Assert.Contains("text=\"初段戦の結果：負け", screen);

		screen = game.Do("tap INPUT_BUTTON_NO", "show");
		Assert.Contains("prefabGame2Base(Clone)/popupLevel/anim anim=popup_in", screen);

		// Level cell 1 sets level 1 with a base of 1.3 and returns to the start screen (sub_state
		// 0).
		screen = game.Do("tap INPUT_BUTTON_CELL_1", "show");
		Assert.Equal(0, MainProcessCode.sub_state);
		Assert.Equal(1, Game2Code.level);
		Assert.Equal(1.3f, Game2Code.game_level_base);
		Assert.Contains("prefabGame2Base(Clone)/anim/base/start", screen);

		game.Do("tap INPUT_BUTTON_ENTER");
		Until(game, () => MainProcessCode.sub_state == 2, () => game.Do("wait 0.5"));
		Assert.Contains("text=\"二段戦の結果：負け", game.Do("tap INPUT_BUTTON_ENTER", "show"));
		// After the second loss, CLEAR leaves the game for the title (2000).
		game.Do("tap INPUT_BUTTON_NO", "tap INPUT_BUTTON_CLEAR", "wait 1");
		Assert.Equal(2000, MainProcessCode.main_state);
	}

	[Theory]
	[InlineData(0, "game3_success", true)]
	[InlineData(1, "game3_miss", false)]
	public void Game3_TheCodeAfterAResetWins_AWrongCodeLoses(int last, string clip, bool won)
	{
		Session game = Enter("GAME3", "LEFT");
		Assert.Equal(6100, MainProcessCode.main_state);
		// Cell 9 and then reset show that an entered digit is cleared before the seven-digit code.
		game.Do("tap INPUT_BUTTON_CELL_9", "tap INPUT_BUTTON_RESET");
		foreach (int digit in new[] { 2, 7, 3, 3, 1, 3, last }) game.Do("tap INPUT_BUTTON_CELL_" + digit);

		Assert.Contains("anim=" + clip, game.Do("show"));
		// Game 3 returns straight to play after 2.6 seconds, without the result screen of the
		// other games.
		game.Do("wait 2.6");
		Assert.Equal(3000, MainProcessCode.main_state);
		Assert.Equal(won, Array.IndexOf(MainProcessCode.data_item, "MEDAL3") >= 0);
	}

	[Fact]
	public void Game4_HittingEachEnemyWins()
	{
		Session game = Enter("GAME4", "RIGHT", "RIGHT");
		Assert.Equal(6200, MainProcessCode.main_state);
		game.Do("tap INPUT_BUTTON_ENTER");
		// The enemy is tapped only in state 4. State 9 is the win, reached here with hp still at
		// 10.
		Until(game, () => Game4Code.state == 9, () => game.Do(Game4Code.state == 4 ? "tap INPUT_BUTTON_ENEMY" : "wait 0.1"));

		Assert.Equal(10, Game4Code.player_hp);
		BackToTheRoom(game, "MEDAL4", true);
	}

	[Fact]
	public void Game4_TenShotsTakenLoses()
	{
		Session game = Enter("GAME4", "RIGHT", "RIGHT");
		game.Do("tap INPUT_BUTTON_ENTER");
		// Without taps the game reaches state 10, a loss.
		Until(game, () => Game4Code.state == 10, () => game.Do("wait 0.5"));

		BackToTheRoom(game, "MEDAL4", false);
	}
}
