/*
 * Holds a name, text and code triple; the internal constructor fills all three, and each stays
 * writable after construction.
 */
namespace Tool.Models
{
    class ContentItem
    {
        internal ContentItem(string name, string text, string code)
        {
            Name = name;
            Text = text;
            Code = code;
        }

        public string Name { get; set; }

        public string Text { get; set; }

        public string Code { get; set; }
    }
}
