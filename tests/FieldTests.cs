using System.Reflection;
using UnityEngine;
using Xunit;

// The field: the first map, walking, a talk with its message and log, a warp, the stops.
public class FieldTests
{
	// A new game on map 1, input open (the map loads over 14 frames, then input waits 8).
	static GameHost start()
	{
		GameHost host = new GameHost();
		host.wait(25);
		return host;
	}

	static void keys(GameHost host, KeyCode k, int n)
	{
		for (int i = 0; i < n; i++)
		{
			host.key(k);
		}
	}

	[Fact]
	public void WalkTalkWarp()
	{
		GameHost host = start();
		host.app.sys_save[65] = 1;
		host.wait(1);
		Assert.True(host.drew("img 50 "));
		Assert.True(host.drew("img 57 "));
		Assert.True(host.drew("fill -65536 9 15 3 3"));

		// Up to the elder at 5,3 and talk: name, portrait, text and arrow; the page goes to the log.
		keys(host, KeyCode.RightArrow, 2);
		host.key(KeyCode.UpArrow);
		host.key(KeyCode.Return);
		Assert.True(host.drew("text \"Elder\""));
		Assert.True(host.drew(" 26 430 362 48"));	// the name's window (name_window_draw)
		Assert.True(host.drew("Welcome to the village, Member 1."));
		Assert.True(host.drew("ptn 675 "));
		Assert.True(host.drew("ptn 225 "));
		Assert.False(host.drew("img 57 "));
		host.key(KeyCode.Return);
		Assert.Equal("Elder", host.app.scr_keep_msg[0]);
		Assert.Equal(1, host.app.scr_keep_name_idx[0]);
		Assert.Equal("Welcome to the village, Member 1.", host.app.scr_keep_msg[1]);

		// The name entry: "A", then End; the elder says the new name.
		host.key(KeyCode.Return);
		Assert.True(host.drew("Enter a name"));
		host.key(KeyCode.Return);
		keys(host, KeyCode.DownArrow, 5);
		keys(host, KeyCode.RightArrow, 3);
		host.key(KeyCode.Return);
		Assert.Equal("A", host.app.ply_name_tbl[0]);
		Assert.True(host.drew("So you are A. A fine name."));
		host.key(KeyCode.Return);
		Assert.False(host.drew("A fine name."));

		// Through the warp at 15,5: map 2 and its script.
		keys(host, KeyCode.DownArrow, 2);
		keys(host, KeyCode.RightArrow, 9);
		host.key(KeyCode.UpArrow);
		host.key(KeyCode.RightArrow);
		host.wait(25);
		Assert.Equal(2, host.app.scr_hensu[299]);
		Assert.Equal(1, host.app.scr_hensu[296]);
		keys(host, KeyCode.RightArrow, 4);
		host.key(KeyCode.Return);
		Assert.True(host.drew("The village is just to the west."));
	}

	// The lookout on map 2: a camera move (view) the talk waits for, then the story word (set).
	[Fact]
	public void ScriptViewAndStory()
	{
		GameHost host = start();
		host.key(KeyCode.DownArrow);
		keys(host, KeyCode.RightArrow, 11);
		host.key(KeyCode.UpArrow);
		host.key(KeyCode.RightArrow);
		host.wait(25);
		keys(host, KeyCode.UpArrow, 2);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		Assert.True(host.drew("img 11 126 178 "));
		host.key(KeyCode.Return);
		Assert.True(host.drew("img 11 114 178 "));
		host.wait(1);
		Assert.True(host.drew("img 11 102 178 "));
		host.wait(100);
		Assert.False(host.drew("It is clear now."));
		host.wait(15);
		Assert.True(host.drew("It is clear now."));
		Assert.True(host.drew("img 11 126 178 "));
		host.key(KeyCode.Return);
		Assert.Equal(120, host.app.scr_hensu[20]);
	}

	[Fact]
	public void StopsBlock()
	{
		GameHost host = start();
		// The wall at 0,5: the third step left leaves the player at 1,5, turned left.
		keys(host, KeyCode.LeftArrow, 3);
		Assert.Equal(1, host.app.scr_hensu[296]);
		Assert.Equal(3, host.app.scr_hensu[298]);
		// A character stands in the way too: the colosseum guard at 3,8.
		keys(host, KeyCode.RightArrow, 2);
		keys(host, KeyCode.DownArrow, 3);
		Assert.Equal(3, host.app.scr_hensu[296]);
		Assert.Equal(7, host.app.scr_hensu[297]);
		Assert.Equal(2, host.app.scr_hensu[298]);
	}

	static void call(GameHost host, string name, params object[] args)
	{
		typeof(gameSystem).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(host.game, args);
	}

	// The elder (at 306 168) as a ship (image 105) facing right with an angle: trans_mode angle + 4,
	// drawn mirrored, opaque or faded (then turned too). A mirrored monster wholly off the left edge
	// draws nothing and leaves the next sprite, the elder as a tile (image 82), unmirrored.
	[Fact]
	public void MirroredSprites()
	{
		GameHost host = start();
		host.app.gchr_image_num[1] = 105;
		host.app.gchr_muki[1] = 0;
		host.app.gchr_ang[1] = 1;
		host.wait(1);
		Assert.True(host.drew("img 11 306 168 -48 64"));
		host.app.gchr_alpha[1] = 50;
		host.wait(1);
		Assert.True(host.drew("img 11 306 168 -64 48"));

		host.app.gchr_image_num[1] = 82;
		host.app.gchr_alpha[1] = 100;
		host.app.img_type_tbl[14] = 2;
		Graphics.frame.Clear();
		call(host, "draw_chr_trans", host.app, 14, -100, 300, new short[] { 0, 0, 48, 64, 0, 0 }, 8, 0);
		call(host, "gchr_disp", host.app, 1);
		Assert.Equal(new[] { "img 11 306 168 48 64" }, Graphics.frame);
	}
}
