using System;

namespace Tool.Models
{
    /// <summary>
    /// A downloaded page or file and where it was saved.
    /// </summary>
    class FileItem : IDownloadObject, IDu
    {
        public int _id { get; set; }

        public Guid Guid { get; set; } = Guid.NewGuid();

        public string ObjectUrl { get; set; }

        public string TempFilePath { get; set; }

        public string TempFileName { get; set; }

        public int HttpStatusCode { get; set; }

        public string ContentType { get; set; }

        public Boolean IsDown { get; set; }

        public string FilePath { get; set; }

        public string FileName { get; set; }

        public string Md5Value { get; set; }

        public int Depth { get; set; }

        public string FileExtensionName { get; set; }

        public int FileCustomType { get; set; }

        public string ResUrl { get; set; }

        public string PageUrl { get; set; }

        public string FileHeaderName { get; set; }
    }
}
