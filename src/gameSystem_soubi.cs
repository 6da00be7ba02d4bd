using System;

// The equipment screen (issue #9).
public partial class gameSystem
{
	void menu_soubi_ret(GameLib app)
	{
		throw new NotImplementedException("#9");
	}
	void menu_soubi_sub_init(GameLib app)
	{
		throw new NotImplementedException("#9");
	}
	void soubi_param_draw(GameLib app, int x, int y, int chr)
	{
		throw new NotImplementedException("#9");
	}
}
