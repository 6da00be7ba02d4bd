using System;

// The paid shop (issue #15) and the shop list it shares with the field shop (issue #19).
public partial class gameSystem
{
	void kakin_menu_save_init(GameLib app, int mode)
	{
		throw new NotImplementedException("#15");
	}
	void shop_menu_make(GameLib app, int shop, int mode)
	{
		throw new NotImplementedException("#15");
	}
	void select_shop_item(GameLib app, int shop)
	{
		throw new NotImplementedException("#15");
	}
	int gatya_play(GameLib app, int flg, out int sel, bool mode)
	{
		throw new NotImplementedException("#15");
	}
	void web_view_req(string url, int x, int y, int w, int h)
	{
		throw new NotImplementedException("#15");
	}
	int web_view_ctrl(GameLib app)
	{
		throw new NotImplementedException("#15");
	}
	void web_view_ctrl_draw(GameLib app)
	{
		throw new NotImplementedException("#15");
	}
	void review_jump_set(GameLib app)
	{
		throw new NotImplementedException("#15");
	}
	// The field's script opens field shop no.
	void shop_open(GameLib app, int no)
	{
		throw new NotImplementedException("#19");
	}
	// The field's script opens the paid shop.
	void kakin_shop_open(GameLib app)
	{
		throw new NotImplementedException("#15");
	}
}
