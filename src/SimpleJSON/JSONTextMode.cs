/*
 * Output style for JSON text: compact or indented.
 */
namespace SimpleJSON
{
    public enum JSONTextMode
    {
        Compact,
        Indent,
    }
}
