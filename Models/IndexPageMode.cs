/*
 * Chooses page scope, either only pages not named index.html or every page; 0 is the default.
 */
namespace Tool.Models
{
    internal enum IndexPageMode
    {
        [System.ComponentModel.Description("仅非index.html页面")]
        ExceptIndexPages = 0,

        [System.ComponentModel.Description("所有页面")]
        AllPages = 1,
    }
}
