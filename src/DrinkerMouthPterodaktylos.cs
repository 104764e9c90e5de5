/// <summary>
/// Caches the parent Pterodaktylos under key 3 at init and returns it as the character whose
/// expression changes.
/// </summary>
public class DrinkerMouthPterodaktylos : DrinkerMouth
{
    public override void InitComponents()
    {
        base.InitComponents();
        m_Components.Add(3, GetComponentInParent<Pterodaktylos>());
    }

    protected override CharacterBase m_Char
    {
        get { return Get<Pterodaktylos>(3); }
    }
}
