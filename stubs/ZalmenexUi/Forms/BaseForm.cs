// Stand-in for the maker's ZalmenexUi.Forms library (not served): the base window of the forms that name this namespace.
namespace ZalmenexUi.Forms
{
    /// <summary>
    /// The same window as DwrUi.Forms.BaseForm, so these forms go wherever the callers expect that
    /// one.
    /// </summary>
    public class BaseForm : DwrUi.Forms.BaseForm
    {
    }
}
