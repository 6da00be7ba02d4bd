using System;

// The colosseum: tougijyou_ctrl / tougijyou_draw (gameSystem_tougijyou_ctrl.cs) pick the cup
// (selEqu), the level (selMnu) and Yes/No (selAsk) over selGrp 0-3. Leaving sets
// scr_hensu[18] = 99; Yes sets scr_hensu[18] / [19] (cup, level), [28] = 0 (the round) and
// scr_flg[142] = 1: the match, a battle with the team of that cup, level and round; the rounds
// go on in tougijyou_btl_end.
public partial class gameSystem
{
	public partial class GameLib
	{
		// The colosseum is open: phase_ctrl runs it in the field's place.
		public int tougijyou_flg;
	}

	// The field's script opens the colosseum: the cup list, the Maid Cup with scr_flg[128].
	void tougijyou_init(GameLib app)
	{
		app.tougijyou_flg = 1;
		app.scr_hensu[18] = 0;
		app.scr_flg[142] = 0;
		app.selGrp = 0;
		app.selEqu = 0;
		sel_ctrl_init(app, 0, app.selEqu, app.scr_flg[128] == 0 ? 3 : 4);
	}

	// Each frame while open: the choice, then back to the field or into the match.
	void tougijyou_main(GameLib app)
	{
		tougijyou_ctrl(app);
		if (app.scr_hensu[18] == 99)
		{
			app.tougijyou_flg = 0;
		}
		else if (app.scr_flg[142] != 0)
		{
			app.tougijyou_flg = 0;
			btl_start(app, 16 + app.scr_hensu[18] * 12 + app.scr_hensu[19] * 4 + app.scr_hensu[28]);
		}
	}

	// A battle of the match over (fld_reload): a won round (btl_pha_result_ini_set sets
	// btl_result_flg) starts the next round's team; the Final won gives the prize tougijyou_draw
	// shows and the level's cleared flag, which tougijyou_ctrl's locks read. A defeat or a retreat
	// ends the match. True when the next round starts.
	bool tougijyou_btl_end(GameLib app)
	{
		int idx = app.scr_hensu[18] * 3 + app.scr_hensu[19];
		if (app.scr_flg[142] == 0 || !app.btl_result_flg)
		{
			return false;
		}
		if (app.scr_hensu[28] < 3)
		{
			app.scr_hensu[28]++;
			btl_start(app, app.btl_grp + 1);
			return true;
		}
		app.scr_hensu[255] += (short)(tougijyou_syouhin_coin_num[idx] * (get_have_item_num(app, 346, 1) + 1));
		app.scr_flg[KEY_ALL_WORK_IDX + idx] = 1;
		return false;
	}
}
