using System;
using UnityEngine;

// The start: gameSystem is the component Unity attaches. Start creates the game state and puts the
// game on the field of the first map; each Update reads the input, runs the control of the current
// phase and draws the frame.
public partial class gameSystem
{
	public GameLib app;

	void Start()
	{
		app = new GameLib();
		japan = Application.systemLanguage == SystemLanguage.Japanese;
		data_idx_load(app);
		game_start(app);
	}

	void Update()
	{
		key_ctrl(app);
		if (coroutine_pha == 0)
		{
			phase_ctrl(app);
		}
		paint_scr(app);
		dialog_draw(app);
	}

	void phase_ctrl(GameLib app)
	{
		switch (app.gamPha)
		{
		case 5:
			fld_reload(app);
			break;
		case 10:
			if (app.mnuFlg != 0 || app.kakin_shop_flg != 0)
			{
				kakin_chk_ctrl(app);
			}
			else
			{
				fld_ctrl(app);
			}
			break;
		case 49:
			pha_btl_ini(app);
			break;
		case 33:
			pha_btl_retry_ini(app);
			break;
		case 52:
			pha_btl_ini_map(app);
			break;
		case 34:
			pha_btl_ini_map2(app);
			break;
		case 75:
			btl_ctrl(app);
			break;
		}
	}

	// The first playable state: the party on the first map.
	void game_start(GameLib app)
	{
		throw new NotImplementedException("#7");
	}

	// Back to the field with the map loaded again (after a battle, or the system menu's quit).
	void fld_reload(GameLib app)
	{
		throw new NotImplementedException("#7");
	}

	// The field phase: moving, talking, the menu key.
	void fld_ctrl(GameLib app)
	{
		throw new NotImplementedException("#7");
	}
}
