/*
 * Count choices with Description labels; None is 0 and the default, One to Four equal their
 * counts, and TwoToFour is 5, a range rather than a count.
 */
namespace Tool.Models
{
    internal enum ItemCountOption
    {
        [System.ComponentModel.Description("-")]
        None = 0,

        [System.ComponentModel.Description("1个")]
        One = 1,

        [System.ComponentModel.Description("2个")]
        Two = 2,

        [System.ComponentModel.Description("3个")]
        Three = 3,

        [System.ComponentModel.Description("4个")]
        Four = 4,

        [System.ComponentModel.Description("2-4个")]
        TwoToFour = 5,
    }
}
