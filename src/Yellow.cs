/// <summary>
/// Aims, fires and prices its upgrades as Black does; only its prefab sets it apart.
/// </summary>
public class Yellow : Black
{
}
