using UnityEngine;
using Xunit;

// Counters: a farm harvest counts in scr_hensu[1049]; its tiers (10, 50, 100) in
// scr_flg[166] report achievements 25-27 once.
public class CounterTests
{
	// The farm open on pot 0, ripe with 3 of crop 38, after harvests harvests so far.
	static GameHost harvest(int harvests)
	{
		GameHost host = FarmTests.open(app =>
		{
			app.scr_hensu[1049] = (short)harvests;
			app.scr_hensu[3594] = 28;
			app.scr_hensu[3597] = 38;
			app.scr_hensu[3600] = 3;
		});
		host.key(KeyCode.Return);
		host.wait(40);
		Assert.True(host.drew("Crop 1 (x3) harvested!"));
		return host;
	}

	[Fact]
	public void FirstTierReportedOnce()
	{
		Social.reported.Remove("25");
		GameHost host = harvest(9);
		Assert.Equal(10, host.app.scr_hensu[1049]);
		Assert.Equal(1, host.app.scr_flg[166]);
		Assert.True(Social.reported.ContainsKey("25"));
		// The same tier crossed again (an older save loaded): not reported twice.
		Social.reported.Remove("25");
		host.key(KeyCode.Return);
		host.app.scr_hensu[1049] = 9;
		host.app.scr_flg[166] = 0;
		host.app.scr_hensu[3594] = 28;
		host.app.scr_hensu[3600] = 3;
		host.key(KeyCode.Return);
		host.wait(40);
		Assert.Equal(1, host.app.scr_flg[166]);
		Assert.False(Social.reported.ContainsKey("25"));
	}

	// Straight to the top tier: the lower tiers are reported too.
	[Fact]
	public void TopTierReportsLowerTiers()
	{
		Social.reported.Remove("25");
		Social.reported.Remove("26");
		Social.reported.Remove("27");
		GameHost host = harvest(99);
		Assert.Equal(3, host.app.scr_flg[166]);
		Assert.True(Social.reported.ContainsKey("25") && Social.reported.ContainsKey("26") && Social.reported.ContainsKey("27"));
	}
}
