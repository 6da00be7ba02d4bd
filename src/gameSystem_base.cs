using UnityEngine;

// The base class behind the game's base.X calls: the MonoBehaviour that gameSystem extends.
public partial class gameBase : MonoBehaviour
{
	public SharedData shared_data = new SharedData();
}

public partial class gameSystem : gameBase
{
	public delegate void Delegate(gameSystem.GameLib app);
}
