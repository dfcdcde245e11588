namespace Tool.Models
{
    /// <summary>
    /// A record kept in the temp folder's Dm.db (MainStore): saved temp files and failed addresses.
    /// </summary>
    interface IDm : IRecord
    {
    }

    /// <summary>
    /// A record kept in the temp folder's Dt.db (TableStore): the crawled pages and their links.
    /// </summary>
    interface IDt : IRecord
    {
    }

    /// <summary>
    /// A record kept in the temp folder's Du.db (UrlStore): the links found in pages and the files they
    /// point at.
    /// </summary>
    interface IDu : IRecord
    {
    }
}
