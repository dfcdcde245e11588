namespace Tool.Models
{
    /// <summary>
    /// One character and the character it is swapped with.
    /// </summary>
    class CharMapping
    {
        public char A { get; set; }

        public char B { get; set; }
    }

    /// <summary>
    /// A character that can be rewritten in place.
    /// </summary>
    class MutableChar
    {
        public char Value { get; set; }
    }
}
