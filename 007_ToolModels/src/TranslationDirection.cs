namespace Tool.Models
{
    /// <summary>
    /// Each member carries its source and target language codes in LanguagePairAttribute.
    /// </summary>
    internal enum TranslationDirection
    {
        [LanguagePairAttribute("en", "zh")]
        [System.ComponentModel.Description("英文翻译中文")]
        EnToZh = 0,

        [LanguagePairAttribute("zh", "en")]
        [System.ComponentModel.Description("中文翻译英文")]
        ZhToEn = 1,
    }
}
