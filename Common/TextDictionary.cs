namespace Tool.Common
{
    /// <summary>
    /// 网页判断标记、键值提取的字符集、扩展名和激活检查的反射目标。
    /// </summary>
    internal static class TextDictionary
    {
        // 激活检查：程序集
        internal const string ConstantText20 = "Tool";
        // 激活检查：类型。该类型没有下面的属性，检查一律不通过
        internal const string ConstantText21 = "Tool.Common.ActivationCheck";
        internal const string ConstantText22 = "Activated";
        internal const string ConstantText23 = "";
        // 键名前允许的起始字符
        internal const string ConstantText33 = "{,;\r\n";
        // 键名前可跳过的字符
        internal const string ConstantText34 = "\"' \t";
        // 键名后的赋值符
        internal const string ConstantText35 = ":=";
        // 键名后可跳过的字符
        internal const string ConstantText36 = "\"' \t";
        internal const string ConstantText37 = "=";
        // 值前可跳过的字符
        internal const string ConstantText38 = " \t\r\n";
        // 遇到即放弃的字符（对象、数组）
        internal const string ConstantText39 = "{[,}]";
        // 无引号值的结束字符
        internal const string ConstantText40 = ",}] \t\r\n;";
        // 耗时格式，{0} 为天数
        internal const string ConstantText41 = "{0}天 HH:mm:ss";
        internal const string ConstantText42 = "<html";
        internal const string ConstantText43 = "<p";
        internal const string ConstantText44 = "<span";
        internal const string ConstantText45 = "<a ";
        internal const string ConstantText46 = "<img";
        internal const string ConstantText47 = "<table";
        internal const string ConstantText48 = "<ul";
        internal const string ConstantText49 = "<li";
        internal const string ConstantText50 = "<form";
        internal const string ConstantText51 = "<input";
        internal const string ConstantText52 = "<script";
        internal const string ConstantText53 = "<style";
        internal const string ConstantText54 = "<link";
        internal const string ConstantText55 = "<iframe";
        internal const string ConstantText56 = "<h1";
        internal const string ConstantText57 = "<h2";
        internal const string ConstantText58 = "<br";
        internal const string ConstantText59 = "<meta";
        // 至少出现两个才算网页
        internal const string ConstantText64 = "<div|<p>|<span|<a |<img|<table|<ul|<li|<script|<style|<br";
        // {0} 为 BaseFolder，{1} 为临时目录
        internal const string ConstantText70 = "{0}{1}/SaveDir.txt";
        // 长度 7
        internal const string ConstantText73 = "mailto:";
        // 长度 11
        internal const string ConstantText74 = "javascript:";
        internal const string ConstantText79 = ".ico";
        internal const string ConstantText80 = ".php";
        internal const string ConstantText81 = ".asp";
        internal const string ConstantText82 = ".aspx";
        internal const string ConstantText83 = ".jsp";
        /// <summary>
        /// The negative lookahead keeps &lt;!--[if …]&gt; conditional comments out of the match.
        /// </summary>
        internal const string ConstantText85 = @"<!--(?!\[if).*?-->";
    }
}
