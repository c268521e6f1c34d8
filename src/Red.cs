/// <summary>
/// Aims, fires and prices its upgrades as Black does; its prefab's bullet does area damage.
/// </summary>
public class Red : Black
{
}
