/// <summary>
/// UM for metals called MetalAUM
/// </summary>
public class MetalAUM : ArmsUpMount
{
	public override bool CanMount(CharacterTrigger ct)
	{
		// A red-hot piece cannot be mounted.
		return !m_MetalSnapper.m_IsRed;
	}

	Metal m_MetalSnapper => Get<Metal>(1);

	public override void InitComponents()
	{
		base.InitComponents();
		m_Components.Add(1, GetComponent<Metal>());
	}
}
