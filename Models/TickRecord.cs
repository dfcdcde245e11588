/*
 * Stores a long tick count per object id; McId is the same value as ObjectId.
 */
namespace Tool.Models
{
    class TickRecord
    {
        public string ObjectId { get; set; }

        public long Ticks { get; set; }

        /// <summary>Other name of ObjectId.</summary>
        public string McId { get => ObjectId; set => ObjectId = value; }
    }
}
