/*
 * Two step values, First = 1 and Second = 2; 0 is unnamed.
 */
namespace Tool.Models
{
    internal enum StepKind
    {
        First = 1,

        Second = 2,
    }
}
