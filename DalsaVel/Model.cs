namespace DalsaVel
{
	public enum FileTypeEnum
	{
		Html = 1,
		Js = 2,
		Css = 3,
		Image = 4,
		Icon = 5,
		Font = 6,
		Json = 7,
		Other = 100
	}

    /// <summary>
    /// Values 4 and 5 match the HTML version each meta form comes from.
    /// </summary>
    internal enum CodeTypeEnum
    {
        /// <summary>
        /// 文档类型 - HTML4
        /// </summary>
        Html4 = 4,
        /// <summary>
        /// 文档类型 - HTML5
        /// </summary>

        Html5 = 5,
    }
}
