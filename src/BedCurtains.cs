/// <summary>
/// Curtain toggle that replaces ManageCollider with an empty override.
/// </summary>
public class BedCurtains : CurtainToggle
{
    protected override void ManageCollider() { }
}
