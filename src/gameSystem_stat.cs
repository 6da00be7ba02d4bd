using System;

// The status screen and the world map overlay (issue #10).
public partial class gameSystem
{
	void menu_stat_init(GameLib app)
	{
		throw new NotImplementedException("#10");
	}
	void world_map_show(GameLib app)
	{
		throw new NotImplementedException("#10");
	}
}
