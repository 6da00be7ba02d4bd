using System;

// The colosseum (issue #18).
public partial class gameSystem
{
	// The field's script opens the colosseum.
	void tougijyou_init(GameLib app)
	{
		throw new NotImplementedException("#18");
	}
}
