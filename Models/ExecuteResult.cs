namespace Tool.Models
{
    /// <summary>
    /// A job's result message: a title, the text and an error when there is one.
    /// </summary>
    class ExecuteResult
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public string Error { get; set; }
    }
}
