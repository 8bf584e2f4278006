/*
 * Pausing at the title cancels old local notifications, schedules three new ones at short, medium
 * and long delays, and suspends analytics; resuming resumes analytics.
 */
using Xunit;

public class BackgroundTests
{
	[Fact]
	public void Pause_SchedulesTheThreeNotifications_AndResumeTellsTheAnalytics()
	{
		Session game = new Session().Title();
		game.Do("pause");

		Assert.Contains("SimpleAndroidNotificationsCode CancelAll", game.Output);
		Assert.Contains("SimpleAndroidNotificationsCode ScheduleNormal_short 部屋の謎があなたを待っています。", game.Output);
		Assert.Contains("SimpleAndroidNotificationsCode ScheduleNormal_midium まだ脱出できていません。続きに挑戦しよう！", game.Output);
		Assert.Contains("SimpleAndroidNotificationsCode ScheduleNormal_long 久しぶりに部屋へ戻って、脱出を目指そう！", game.Output);
		Assert.Contains("IgaworksAOS suspend", game.Output);

		game.Do("resume");
		Assert.Contains("IgaworksAOS resume", game.Output);
	}
}
