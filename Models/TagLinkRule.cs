namespace Tool.Models
{
    /// <summary>
    /// 标签链接的一条自定义规则：C2 为种类（与 CrawlWorkflow.GetSetting 中的 Limits 值对应），
    /// C3 为“选择器:属性”，例如 "a:href"。
    /// </summary>
    class TagLinkRule
    {
        public int C2 { get; set; }

        public string C3 { get; set; }
    }
}
