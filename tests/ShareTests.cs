using System.IO;
using UnityEngine;
using Xunit;

// Share: the main menu's share button, Tweet for 10 Alchemy Stones once a day, Cancel.
public class ShareTests
{
	// The share window from the main menu's share button (sharing on in the options).
	static void share(GameHost host)
	{
		host.tap(820, 490);
		host.wait(6);
		Assert.True(host.drew("Tweet"));
	}

	static GameHost open()
	{
		GameHost host = new GameHost();
		host.app.sys_save[72] = 1;
		host.wait(25);
		host.key(KeyCode.Space);
		host.wait(15);
		return host;
	}

	[Fact]
	public void TweetOnceADayAndCancel()
	{
		GameHost host = open();
		int urls = Application.openedURLs.Count;
		share(host);
		host.key(KeyCode.Return);
		Assert.Equal(urls + 1, Application.openedURLs.Count);
		Assert.StartsWith("https://twitter.com/intent/tweet?&text=", Application.openedURLs[urls]);
		Assert.Equal(10, host.app.kakin_hensu[0]);
		Assert.Equal(10, File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "data_06.dat"))[1]);
		// Again the same day: the tweet, no stones.
		share(host);
		host.key(KeyCode.Return);
		Assert.Equal(urls + 2, Application.openedURLs.Count);
		Assert.Equal(10, host.app.kakin_hensu[0]);
		// Cancel: nothing.
		share(host);
		host.key(KeyCode.Escape);
		Assert.Equal(urls + 2, Application.openedURLs.Count);
		Assert.Equal(10, host.app.kakin_hensu[0]);
		Assert.False(host.drew("Tweet"));
	}

	// The last reward yesterday: today's tweet gives 10 again.
	[Fact]
	public void NextDayRewardsAgain()
	{
		GameHost host = open();
		System.DateTime d = System.DateTime.Now.AddDays(-1);
		host.app.sys_save[73] = (sbyte)(d.Year >> 8);
		host.app.sys_save[74] = (sbyte)d.Year;
		host.app.sys_save[75] = (sbyte)d.Month;
		host.app.sys_save[76] = (sbyte)d.Day;
		share(host);
		host.key(KeyCode.Return);
		Assert.Equal(10, host.app.kakin_hensu[0]);
		Assert.Equal((sbyte)System.DateTime.Now.Day, host.app.sys_save[76]);
	}
}
