using System;

// Strategy: tactics and formation (issue #13).
public partial class gameSystem
{
	void menu_senryaku_init(GameLib app)
	{
		throw new NotImplementedException("#13");
	}
	void menu_narabi_ret(GameLib app)
	{
		throw new NotImplementedException("#13");
	}
}
