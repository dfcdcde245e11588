/*
 * Ten progress steps whose value counts tenths: Percent10 is 1 and Percent100 is 10, so the
 * percent is value times 10, e.g. Percent70 = 7 gives 70. No member is 0, so the default value has
 * no name or Description.
 */
namespace Tool.Models
{
    internal enum ProgressPercent
    {
        [System.ComponentModel.Description("10%")]
        Percent10 = 1,

        [System.ComponentModel.Description("20%")]
        Percent20 = 2,

        [System.ComponentModel.Description("30%")]
        Percent30 = 3,

        [System.ComponentModel.Description("40%")]
        Percent40 = 4,

        [System.ComponentModel.Description("50%")]
        Percent50 = 5,

        [System.ComponentModel.Description("60%")]
        Percent60 = 6,

        [System.ComponentModel.Description("70%")]
        Percent70 = 7,

        [System.ComponentModel.Description("80%")]
        Percent80 = 8,

        [System.ComponentModel.Description("90%")]
        Percent90 = 9,

        [System.ComponentModel.Description("100%")]
        Percent100 = 10,
    }
}
