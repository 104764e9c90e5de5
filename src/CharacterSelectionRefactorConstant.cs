/// <summary>
/// Holds a single compile-time float constant, which callers read through the class name.
/// </summary>
public class CharacterSelectionRefactorConstant
{
    public const float PrePostWidth = 0.4f;
}
