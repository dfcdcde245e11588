namespace Tool.Models
{
    /// <summary>
    /// The number arrays EncodedStrings decodes. They are left empty here, so every text decodes
    /// to an empty string.
    /// </summary>
    class EncodedData
    {
        internal int[] Us() => new int[0];

        internal int[] Xv() => new int[0];

        internal int[] Gj() => new int[0];

        internal int[] Ng() => new int[0];

        internal int[] Gf() => new int[0];

        internal int[] Jl() => new int[0];

        internal int[] Fa() => new int[0];

        internal int[] Aj() => new int[0];
    }
}
