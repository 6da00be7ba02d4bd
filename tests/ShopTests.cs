using UnityEngine;
using Xunit;

public class ShopTests
{
	[Fact]
	public void Dbg()
	{
		GameHost host = new GameHost();
		host.wait(30);
		var a = host.app;
		System.Console.WriteLine("bag0 " + a.scr_hensu[1700] + " " + a.scr_hensu[1701] + " wep " + a.scr_hensu[514] + " " + a.scr_hensu[515] + " party " + a.scr_hensu[269] + "," + a.scr_hensu[270] + "," + a.scr_hensu[271] + "," + a.scr_hensu[272]);
		Assert.True(false);
	}
}
