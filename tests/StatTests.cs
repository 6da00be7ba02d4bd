using UnityEngine;
using Xunit;

// Status: main menu entry 2, its pages, the member switch, the magic and skill list.
public class StatTests
{
	[Fact]
	public void PagesMembersAndSkills()
	{
		GameHost host = new GameHost();
		gameSystem.GameLib app = host.app;
		host.wait(30);
		// Member 1 at level 5 with 777 of his HP and 4321 STR.
		app.scr_hensu[738] = 4;
		app.scr_hensu[394] = 777;
		app.scr_hensu[474] = 4321;
		host.key(KeyCode.Space);
		host.wait(15);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		int depth = gameSystem.delegate_idx;
		host.wait(3);
		Assert.True(host.drew("text \"5\" 322 101") && host.drew("text \"777\" 278 181") && host.drew("text \"4321\" 256 261"));

		// Page 2; with the story below 120 the next page is page 1 again, from 120 on the Brave Art.
		host.key(KeyCode.RightArrow);
		host.wait(8);
		Assert.True(host.drew("Height: "));
		host.key(KeyCode.RightArrow);
		host.wait(8);
		Assert.Equal(0, app.selGrp);
		app.scr_hensu[20] = 120;
		host.key(KeyCode.LeftArrow);
		host.wait(8);
		Assert.Equal(2, app.selGrp);
		Assert.True(host.drew("Brave Art"));

		// The members' row: Member 2.
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.RightArrow);
		host.wait(3);
		Assert.Equal(1, app.show_chr);
		Assert.True(host.drew("text \"Member 2\" 139 22"));

		// The skill list: the next element tab, the list's next page; back keeps page and member.
		host.key(KeyCode.LeftArrow);
		host.key(KeyCode.UpArrow);
		host.key(KeyCode.Return);
		Assert.Equal(depth + 1, gameSystem.delegate_idx);
		host.key(KeyCode.UpArrow);
		host.key(KeyCode.RightArrow);
		Assert.Equal(1, app.selGrp);
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.RightArrow);
		host.wait(8);
		Assert.Equal(8, app.itemIdxSta);
		Assert.True(host.drew("Type 2Lv9 needed"));
		host.key(KeyCode.Escape);
		Assert.Equal(depth, gameSystem.delegate_idx);
		Assert.Equal(2, app.selGrp);
		host.key(KeyCode.Escape);
		Assert.Equal(depth - 1, gameSystem.delegate_idx);
	}
}
