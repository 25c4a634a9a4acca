using Xunit;

public class StartTests
{
	[Fact]
	public void FreshLaunchShowsTheTitleAndStartLeadsToTheFirstHint ()
	{
		using (var play = new Play ().Launch ()) {
			Assert.Equal ("startboard", play.Show ("panels"));
			Assert.Equal ("cannot click Shop_OnClick now\n", play.Do ("click Shop_OnClick").Replace ("\r", ""));
			play.Do ("click Start_OnClick", "wait 4");
			Assert.Equal ("1", play.Show ("stage"));
			Assert.DoesNotContain ("startboard", play.Show ("panels"));
			Assert.StartsWith ("点击屏幕", play.Show ("hint"));
		}
	}
}
