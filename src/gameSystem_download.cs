using System;
using UnityEngine;

// The data check and download before the field: each file of data_download_tbl is
// checked against the server's hash (coroutine_data_chk writes it over dataNN_hs.bin when it
// differs), then locally (chk_md5 of dataNN.ext against dataNN_hs.bin under mem_path); one absent or wrong is
// fetched (coroutine_data_download, gameSystem_coroutine.cs) with its progress shown; when all pass the
// game starts. It runs only when a download source is set (env GAME_DOWNLOAD_DIR, which the WWW
// stand-in serves from); without one the game starts at once.
public partial class gameSystem
{
	public partial class GameLib
	{
		// 0 off, 1 checking, 2 fetching, 3 failed (SELECT checks again), 4 the server's hash, 5 the local check.
		public int data_dl_pha;
	}

	// At the start: true when the check runs (the game then starts from data_download_ctrl).
	bool data_download_start(GameLib app)
	{
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_DOWNLOAD_DIR")))
		{
			return false;
		}
		mem_path = Application.persistentDataPath + "/";
		dl_fname = "data";
		data_download_max = data_download_tbl.Length;
		data_download_idx = 0;
		app.data_dl_pha = 1;
		return true;
	}

	// The local file of table entry idx: the data (hs false) or its MD5 file.
	string data_download_file(int idx, bool hs)
	{
		int no = data_download_tbl[idx];
		return string.Format(hs ? "{0}data{1:d2}_hs.bin" : "{0}data{1:d2}.{2}", storage_mode == 1 ? sdcard_path : mem_path, no, download_file_ext_tbl[no]);
	}

	bool data_download_chk(int idx)
	{
		return chk_md5(data_download_file(idx, false), data_download_file(idx, true));
	}

	// Each frame while the check runs (after paint_scr): check, fetch, show the progress or the failure.
	void data_download_ctrl(GameLib app)
	{
		if (app.data_dl_pha == 2 && data_download_end_flg != 0)
		{
			app.data_dl_pha = 3;
			if (data_download_end_flg == 1 && data_download_chk(data_download_idx))
			{
				data_download_idx++;
				app.data_dl_pha = 1;
			}
		}
		else if (app.data_dl_pha == 4 && data_download_end_flg != 0)
		{
			app.data_dl_pha = data_download_end_flg == 1 ? 5 : 3;
		}
		else if (app.data_dl_pha == 3 && (app.joyTrg & _KEY_DIR_SELECT) != 0)
		{
			app.data_dl_pha = 1;
		}
		while (app.data_dl_pha == 1 || app.data_dl_pha == 5)
		{
			if (data_download_idx >= data_download_max)
			{
				app.data_dl_pha = 0;
				game_start(app);
				return;
			}
			data_download_end_flg = 0;
			data_download_progress_add = 0;
			if (app.data_dl_pha == 1)
			{
				app.data_dl_pha = 4;
				StartCoroutine(coroutine_data_chk(app));
				break;
			}
			if (data_download_chk(data_download_idx))
			{
				data_download_idx++;
				app.data_dl_pha = 1;
				continue;
			}
			app.data_dl_pha = 2;
			StartCoroutine(coroutine_data_download(app));
		}
		draw_now_loading(app, 0, 100);
		string str;
		if (app.data_dl_pha == 3)
		{
			str = data_download_end_flg == 2 ? (japan ? "ダウンロードに失敗しました" : "The download failed.")
				: data_download_end_flg == 3 ? (japan ? "データを保存できません" : "The data could not be saved.")
				: (japan ? "データが壊れています" : "The data is broken.");
			drawString_sub(app, str, 480, 360, 9);
			drawString_sub(app, japan ? "決定でやり直します" : "SELECT: try again", 480, 400, 9);
		}
		else
		{
			drawString_sub(app, string.Format(japan ? "データ {0}/{1}  {2}%" : "Data {0}/{1}  {2}%", get_all_data_download_idx(0) + 1, get_all_data_download_max(), data_download_progress_add), 480, 360, 9);
		}
	}
}
