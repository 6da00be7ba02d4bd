using System;

// Achievements and analytics (issue #22), and the share request (issue #17).
public partial class gameSystem
{
	// The counter, the flag index and the flag's prior tier that tropy_data_analytics_achivement_req
	// keeps for the following exec.
	int trppy_data_ana_ach_hidx = -1;
	int trppy_data_ana_ach_fidx;
	int trppy_data_ana_ach_fmem = -1;
	// One bit per achievement already reported (KEY_DIR_20 achievements).
	byte[] game_center_save = new byte[(KEY_DIR_20 + 7) / 8];

	void scr_trophy_set(GameLib app, int mode, int idx)
	{
		throw new NotImplementedException("#22");
	}
	void analytics_send_idx(GameLib app, long idx, long num)
	{
		throw new NotImplementedException("#22");
	}
	void analytics_send_idx_label_num(GameLib app, int idx, int label, int num)
	{
		throw new NotImplementedException("#22");
	}
	void twitter_req(GameLib app, int mode)
	{
		throw new NotImplementedException("#17");
	}
}
