/*
 * Four translation directions; each member carries a language-code pair in LanguagePairAttribute
 * and a Description label. As the labels show, the first code is the source and the second the
 * target. EnToZh is 0 and the default.
 */
namespace Tool.Models
{
    internal enum TranslationDirection
    {
        [LanguagePairAttribute("en", "zh")]
        [System.ComponentModel.Description("英文翻译中文")]
        EnToZh = 0,

        [LanguagePairAttribute("zh", "en")]
        [System.ComponentModel.Description("中文翻译英文")]
        ZhToEn = 1,

        // 简繁互译（配置选项“简繁互译”页）
        [LanguagePairAttribute("zh", "cht")]
        [System.ComponentModel.Description("简体翻译繁体")]
        ZhToCht = 2,

        [LanguagePairAttribute("cht", "zh")]
        [System.ComponentModel.Description("繁体翻译简体")]
        ChtToZh = 3,
    }
}
