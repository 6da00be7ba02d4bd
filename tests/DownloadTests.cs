using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

// The data check and download before the field, served from a folder (GAME_DOWNLOAD_DIR).
public class DownloadTests
{
	// A served folder with data01/02.bin and the MD5 files of "first" and "second"; file 2 holds data2.
	static string serve(string data2)
	{
		string dir = Path.Combine(Path.GetTempPath(), "game_dl_" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		put(dir, "01", "first");
		put(dir, "02", "second");
		File.WriteAllBytes(Path.Combine(dir, "data02.bin"), Encoding.ASCII.GetBytes(data2));
		return dir;
	}

	static void put(string dir, string no, string data)
	{
		byte[] b = Encoding.ASCII.GetBytes(data);
		File.WriteAllBytes(Path.Combine(dir, "data" + no + ".bin"), b);
		File.WriteAllBytes(Path.Combine(dir, "data" + no + "_hs.bin"), MD5.HashData(b));
	}

	// Both files fetched over https, both pass, then the field.
	[Fact]
	public void BothFetchedThenTheField()
	{
		Environment.SetEnvironmentVariable("GAME_DOWNLOAD_DIR", serve("second"));
		TextWriter out_ = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			GameHost host = new GameHost();
			host.wait(3);
			Assert.True(host.drew("Data 1/2  100%"));
			Assert.NotEqual(10, host.app.gamPha);
			host.wait(30);
			Assert.Equal(10, host.app.gamPha);
			Assert.Equal(0, host.app.data_dl_pha);
			Assert.Equal(1, host.game.data_download_end_flg);
			Assert.Equal("second", File.ReadAllText(Path.Combine(Application.persistentDataPath, "data02.bin")));
			Assert.Contains("WWW https://files.example/apk_files/AD01030010/data02.bin", log.ToString());
			Assert.DoesNotContain("WWW http:", log.ToString());
		}
		finally
		{
			Console.SetOut(out_);
			Environment.SetEnvironmentVariable("GAME_DOWNLOAD_DIR", null);
		}
	}

	// A wrong hash and an absent file stop the start with the failure shown; SELECT checks again.
	[Fact]
	public void WrongHashAndAbsentFileStop()
	{
		string dir = serve("changed");
		Environment.SetEnvironmentVariable("GAME_DOWNLOAD_DIR", dir);
		try
		{
			GameHost host = new GameHost();
			host.wait(30);
			Assert.True(host.drew("The data is broken."));
			Assert.NotEqual(10, host.app.gamPha);
			put(dir, "02", "changed");
			host.key(KeyCode.Return);
			host.wait(30);
			Assert.Equal(10, host.app.gamPha);

			host = new GameHost();
			File.Delete(Path.Combine(dir, "data02.bin"));
			host.wait(30);
			Assert.Equal(2, host.game.data_download_end_flg);
			Assert.True(host.drew("The download failed."));
			Assert.NotEqual(10, host.app.gamPha);
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_DOWNLOAD_DIR", null);
		}
	}

	// A game holding an older pair of file 2 (data and its hash) takes the server's newer one; a
	// served hash of the wrong size fails.
	[Fact]
	public void ServerHashCheckedFirst()
	{
		string dir = serve("second");
		Environment.SetEnvironmentVariable("GAME_DOWNLOAD_DIR", dir);
		try
		{
			GameHost host = new GameHost();
			put(Application.persistentDataPath, "02", "old");
			host.wait(30);
			Assert.Equal("second", File.ReadAllText(Path.Combine(Application.persistentDataPath, "data02.bin")));

			File.WriteAllBytes(Path.Combine(dir, "data02_hs.bin"), new byte[15]);
			host = new GameHost();
			host.wait(30);
			Assert.True(host.drew("The download failed."));
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_DOWNLOAD_DIR", null);
		}
	}
}
