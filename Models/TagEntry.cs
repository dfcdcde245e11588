/*
 * Pairs a tag string with a string Id.
 */
namespace Tool.Models
{
    class TagEntry
    {
        public string Tag { get; set; }

        public string Id { get; set; }
    }
}
