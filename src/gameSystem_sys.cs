using System;

// The system menu's screens: save, load, history, options (issue #14).
public partial class gameSystem
{
	void menu_save_init(GameLib app)
	{
		throw new NotImplementedException("#14");
	}
	void menu_load_init(GameLib app)
	{
		throw new NotImplementedException("#14");
	}
	void menu_rireki_init(GameLib app)
	{
		throw new NotImplementedException("#14");
	}
	void menu_option_init(GameLib app)
	{
		throw new NotImplementedException("#14");
	}
	void save_item_make(GameLib app)
	{
		throw new NotImplementedException("#14");
	}
}
