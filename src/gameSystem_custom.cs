using System;

// Weapon customisation (issue #12).
public partial class gameSystem
{
	void menu_custom_init(GameLib app)
	{
		throw new NotImplementedException("#12");
	}
}
