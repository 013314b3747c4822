using Xunit;

public class BootTests
{
	[Fact]
	public void BootsThroughTheSplashToTheTitleWithItsStartButtonAndMusic()
	{
		using (GameRun run = new GameRun().Start())
		{
			Assert.Contains("scene: SceneSplash", run.Do("show"));
			string shown = run.Do("wait 8", "show");
			Assert.True(shown.Contains("scene: SceneTitle"), shown);
			Assert.Contains("music: TITLE", shown);
			Assert.Contains("SceneTitle/root/btn_start", shown);
		}
	}
}
