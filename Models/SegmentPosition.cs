/*
 * Marks a segment as start, middle or end, numbered from 1.
 */
namespace Tool.Models
{
    internal enum SegmentPosition
    {
        Start = 1,
        Mid = 2,
        End = 3,
    }
}
