namespace Tool.Common
{
    // 授权数据：本提交中没有这些数据，全部为空，所以每一项授权校验都不通过。

    /// <summary>
    /// 授权校验用的文本项；数据不在本提交中，每一项都为空（null），包含判断都不成立。
    /// </summary>
    internal static class TextEntrySource
    {
        internal static string[] GetGs { get; } = new string[IntValues.ValueTen];
    }

    /// <summary>
    /// KeyGenerator 解码用的字符码；数据不在本提交中，为空。
    /// </summary>
    internal static class CharCodeSource
    {
        internal static int[] Z1() => new int[0];

        internal static int[] Z2() => new int[0];
    }

    /// <summary>
    /// TokenCipher 用的常量；数据不在本提交中，为空。
    /// </summary>
    internal static class SwValues
    {
        internal static string ChunkKey => string.Empty;

        internal static string LeafName => string.Empty;

        internal static string NoteCount => string.Empty;

        internal static string DisplayHeading => string.Empty;

        internal static string GenreName => string.Empty;

        internal static string HashAlgorithm => string.Empty;

        internal static string IdentityKey => string.Empty;

        internal static string RevisionId => string.Empty;
    }

    /// <summary>
    /// 机器码、存储路径前后缀等编码文本；编码数据不在本提交中，解出的文本都为空。
    /// </summary>
    internal static class PrimaryCodeDecoder
    {
        internal static string DecodeFirstCharacter() => string.Empty;

        internal static string DecodeSecondSet() => string.Empty;

        internal static string RepeatFirstCharacter() => string.Empty;

        internal static string DecodeFirstSet() => string.Empty;
    }

    /// <summary>
    /// 编码的文件名；编码数据不在本提交中，解出的文件名为空。
    /// </summary>
    internal static class FileNameDecoder
    {
        internal static string DecodeFileNameTwo() => string.Empty;
    }
}
