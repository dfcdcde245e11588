/*
 * Describes a span of an object between long Begin and End values, with int type and state codes
 * and a media description.
 */
namespace Tool.Models
{
    class TimedSegment
    {
        public string ObjectId { get; set; }

        public long Begin { get; set; }

        public long End { get; set; }

        public int SegmentType { get; set; }

        public string MediaDescription { get; set; }

        public int State { get; set; }

    }
}
