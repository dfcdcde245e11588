namespace Tool.Models
{
    /// <summary>
    /// A downloaded page or file and where it was saved.
    /// </summary>
    class FileItem : DownloadRecord
    {
    }
}
