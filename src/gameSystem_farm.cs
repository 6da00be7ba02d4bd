using System;

// The farm's clock (issue #16).
public partial class gameSystem
{
	int ueki_time_get(GameLib app, int pot, int part)
	{
		throw new NotImplementedException("#16");
	}
	void set_ueki_time(GameLib app, int pot)
	{
		throw new NotImplementedException("#16");
	}
	void ueki_time_reset_chk(GameLib app)
	{
		throw new NotImplementedException("#16");
	}
	void use_seichouzai(GameLib app, int pot)
	{
		throw new NotImplementedException("#16");
	}
	void syuukaku_time_keep(GameLib app)
	{
		throw new NotImplementedException("#16");
	}
	void syuukaku_time_err_chk(GameLib app)
	{
		throw new NotImplementedException("#16");
	}
}
