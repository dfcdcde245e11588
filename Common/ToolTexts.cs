namespace Tool.Common
{
    /// <summary>
    /// 主窗口各工具的文字：正则生成器、链接搜索、输入页和清除配置用的文件名。
    /// </summary>
    internal static class ToolTexts
    {
        // 次数：任意次
        internal const string AnyCountCode = "*";
        /// <summary>
        /// Each count comes as a regex code, a description and a short label.
        /// </summary>
        internal const string AnyCountDescription = "匹配任意次（0 次或多次）";
        internal const string AnyCountShort = "≥0";
        internal const string OneOrMoreCode = "+";
        internal const string OneOrMoreDescription = "匹配 1 次或多次";
        internal const string OneOrMoreShort = "≥1";
        internal const string ZeroOrOneCode = "?";
        internal const string ZeroOrOneDescription = "匹配 0 次或 1 次";
        internal const string ZeroOrOneShort = "0~1";
        /// <summary>
        /// Example: 3 gives "匹配 3 次".
        /// </summary>
        internal const string ExactCountDescription = "匹配 {0} 次";
        internal const string MinCountDescription = "至少匹配 {0} 次";
        // 生成 {m,n}
        internal const string RangeCountCode = "{{{0},{1}}}";
        internal const string RangeCountDescription = "匹配 {0} 到 {1} 次";
        internal const string RangeCountShort = "{0}~{1}";
        // 非贪婪
        internal const string LazyCode = "{0}?";
        internal const string LazyDescription = "，尽可能少地匹配";
        internal const string LazyShort = " 非贪婪";
        internal const string NonNegativeIntegerPrompt = "请输入大于或等于 0 的整数";
        internal const string MinAboveMaxMessage = "最少次数不能大于最多次数";
        internal const string ChooseCountPrompt = "请选择匹配次数";
        internal const string DescriptionLabel = "说明：";
        internal const string ExpressionDescriptionLabel = "表达式说明：";
        internal const string MatchWord = "匹配";
        // 简写时去掉的字
        internal const string CharacterWord = "字符";
        internal const string ChooseCharTypePrompt = "请选择字符类型";
        internal const string ChooseCommonRegexPrompt = "请选择一个常用正则";
        internal const string ChooseCharsPrompt = "请至少选择一种字符或填写自定义字符";
        /// <summary>
        /// Joins character type names. Example: "数字、字母中的任一字符".
        /// </summary>
        internal const string ListSeparator = "、";
        // 勾选排除时
        internal const string ExceptCharsDescription = "除{0}以外的字符";
        internal const string AnyOfCharsDescription = "{0}中的任一字符";
        internal const string ExceptCharsShort = "非{0}";
        /// <summary>
        /// {0} is inserted as written. Callers must escape ], \, ^ and -.
        /// </summary>
        internal const string NegatedClassCode = "[^{0}]";
        internal const string CharClassCode = "[{0}]";
        internal const string StartAnchor = "^";
        internal const string EndAnchor = "$";
        // 表格中编辑列的列名
        internal const string EditColumnName = "colEdit";
        // 表格中删除列的列名
        internal const string DeleteColumnName = "colDel";
        internal const string CaseSensitiveNote = "（区分大小写）";
        internal const string WholeNote = "（整体）";
        /// <summary>
        /// The pipe-separated values are split into separate items.
        /// </summary>
        internal const string CustomValueTip = "选择“自定义”后填写识别内容，多个用 | 分隔";
        internal const string SelectAllTip = "双击或按 Ctrl+A 全选";
        internal const string OptionsMenuTip = "配置选项";
        internal const string CleanMenuTip = "清理日志、缓存、设置和已下载的网站";
        internal const string LoadingText = "正在加载...";
        internal const string PipeSeparatedTip = "多个用 | 分隔";
        internal const string Zt = "试用版限制：";
        // 输入页保存的文字，接在 AppSettings.DataFolderTrimmed + PathNames.SettingFolder 之后
        internal const string InputFolder = "Input/";
        internal const string InputFileExtension = ".txt";
        internal const string LogFileExtension = ".txt";
        // 以下四项相对 AppSettings.DataFolder，由 Clean.ClearConfig 删除
        internal const string SettingDbFile = "Setting/Setting.db";
        internal const string TranslationDbFile = "Setting/Tsl.db";
        internal const string SettingIniFile = "Setting/Setting.ini";
        internal const string ModeFile = "Setting/Mode.dat";
        internal const string KeywordsTip = "多个关键词用 | 分隔";
        internal const string FindingFilesText = "正在查找文件...";
        /// <summary>
        /// {0} is the number of files found.
        /// </summary>
        internal const string FilesFoundText = "共找到 {0} 个文件";
        /// <summary>
        /// {0} is the current position, {1} the total and {2} the file.
        /// </summary>
        internal const string SearchProgressText = "正在搜索 {0}/{1}：{2}";
        // 链接搜索结果目录，接在 AppSettings.DataFolder 之后
        internal const string WebsiteFolder = "Website/";
        /// <summary>
        /// Example: folder "…/Website/abc" and 1 give "…/Website/abc/1.txt", the same file
        /// FirstResultFile names.
        /// </summary>
        internal const string ResultFileFormat = "{0}/{1}.txt";
        internal const string LinksFoundText = "共找到 {0} 个链接，已保存到：{1}";
        internal const string FirstResultFile = "/1.txt";
        internal const string StartSearchText = "开始搜索";
        internal const string SearchingText = "正在搜索...";
        internal const string ChooseFileTypePrompt = "请至少选择一种文件类型";
        internal const string FolderMissingText = "文件夹不存在";
        internal const string EnterKeywordPrompt = "请输入要搜索的关键词";
        // 以下各项只由 ResourceNames.LabelOne…LabelNineteen 转发，这些标签没有调用者；取值为空
        internal const string Ud = "";
        internal const string Nk = "";
        internal const string Pd = "";
        internal const string Tf = "";
        internal const string Sm = "";
        internal const string Gw = "";
        internal const string Vw = "";
        internal const string Sk = "";
        internal const string Wf = "";
        internal const string Oh = "";
        internal const string Wo = "";
        internal const string Zb = "";
        internal const string As = "";
        internal const string Ph = "";
        internal const string Ue = "";
        internal const string Le = "";
        internal const string Qx = "";
        internal const string Iw = "";
        internal const string Xc = "";
    }
}
