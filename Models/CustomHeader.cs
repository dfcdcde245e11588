namespace Tool.Models
{
    /// <summary>
    /// One request header a user adds; SiteSettings.CustomHeaders keeps them.
    /// </summary>
    class CustomHeader
    {
    }
}
