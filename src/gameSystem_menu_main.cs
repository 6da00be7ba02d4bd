using System;

// The main menu (issue #8): its grid, the item and skill menus, memo and help.
public partial class gameSystem
{
	void menu_main_draw(GameLib app, int mode, int flg)
	{
		throw new NotImplementedException("#8");
	}
	int main_menu_lock_chk(GameLib app, int sel)
	{
		throw new NotImplementedException("#8");
	}
	void menu_ckpt_item_draw(GameLib app, int mode, int x, int y, int a, int b, int c)
	{
		throw new NotImplementedException("#8");
	}
	void menu_item_init(GameLib app)
	{
		throw new NotImplementedException("#8");
	}
	void menu_skill_init(GameLib app)
	{
		throw new NotImplementedException("#8");
	}
	void menu_memo_init(GameLib app)
	{
		throw new NotImplementedException("#8");
	}
	void menu_help_init(GameLib app)
	{
		throw new NotImplementedException("#8");
	}
	// The field's menu key opens the main menu.
	void menu_open(GameLib app)
	{
		throw new NotImplementedException("#8");
	}
}
