/// <summary>
/// The Water theme's end level, the component of the WaterLevelEnd prefab.
/// </summary>
public class WaterEndLevel : LevelState
{
}
