using System;
using System.Collections.Generic;

// Achievements and analytics, and the share request.
public partial class gameSystem
{
	// The counter, the flag index and the flag's prior tier that tropy_data_analytics_achivement_req
	// keeps for the following exec.
	int trppy_data_ana_ach_hidx = -1;
	int trppy_data_ana_ach_fidx;
	int trppy_data_ana_ach_fmem = -1;
	// One bit per achievement already reported (KEY_DIR_20 achievements).
	byte[] game_center_save = new byte[(KEY_DIR_20 + 7) / 8];

	// Reports achievement idx as done to the platform's service (UnityEngine.Social), once.
	void scr_trophy_set(GameLib app, int mode, int idx)
	{
		if (bit_data_get(game_center_save, idx, KEY_DIR_20) != 0)
		{
			return;
		}
		game_center_save[idx / 8] |= (byte)(1 << (idx % 8));
		UnityEngine.Social.ReportProgress(idx.ToString(), 100.0, null);
	}

	// Analytics event idx with a count.
	void analytics_send_idx(GameLib app, long idx, long num)
	{
		UnityEngine.Analytics.Analytics.CustomEvent(idx.ToString(), new Dictionary<string, object> { { "num", num } });
	}

	// Analytics event idx with a label and a value.
	void analytics_send_idx_label_num(GameLib app, int idx, int label, int num)
	{
		UnityEngine.Analytics.Analytics.CustomEvent(idx.ToString(), new Dictionary<string, object> { { "label", label }, { "num", num } });
	}

	// Opens the share window (twitter_ctrl / twitter_draw) for mode: 0 the main menu's share
	// button, 1–2 a rare refining, 4–7 a one-time reward.
	// Nothing opens while the share option (sys_save[72]) is off.
	void twitter_req(GameLib app, int mode)
	{
		if (app.sys_save[72] == 0)
		{
			return;
		}
		twitter_req_mode = mode;
		twitter_req_stat = 1;
		twitter_req_time = 0;
		twitter_sel_idx = 1;
	}
}
