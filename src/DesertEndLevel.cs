/// <summary>
/// The Desert theme's end level, the component of the DesertLevelEnd prefab.
/// </summary>
public class DesertEndLevel : LevelState
{
}
