/*
 * Four file kinds numbered from 1, so the zero default has no name.
 */
namespace Tool.Models
{
    internal enum FileTypeKind
    {
        Page = 1,
        Css = 2,
        Js = 3,
        Other = 4,
    }
}
