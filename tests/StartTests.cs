/*
 * A fresh launch with no saved prefs: Start, and four seconds later the startboard is gone and the
 * first hint shows.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void StartFromAFreshLaunchLeadsToTheFirstHint ()
	{
		using (var play = new Play ().Launch ()) {
			play.Do ("click Start_OnClick", "wait 4");
			Assert.DoesNotContain ("startboard", play.Show ("panels"));
			Assert.StartsWith ("点击屏幕", play.Show ("hint"));
		}
	}
}
