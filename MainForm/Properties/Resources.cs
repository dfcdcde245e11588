using System.Drawing;

namespace Tool.MainForm.Properties
{
    /// <summary>
    /// 界面用到的图片。原图没有随代码提供，这里每个名称都给一张透明的空白图（占位）。
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Each read creates a new, fully transparent 16x16 bitmap. Two reads never share an
        /// object, and whoever keeps one owns it.
        /// </summary>
        private static Bitmap Blank() => new Bitmap(16, 16);

        /// <summary>
        /// These are properties, not cached fields: every access allocates again.
        /// </summary>
        internal static Bitmap add => Blank();
        internal static Bitmap back2 => Blank();
        internal static Bitmap bdsl => Blank();
        internal static Bitmap chrome => Blank();
        internal static Bitmap clean => Blank();
        internal static Bitmap deallink => Blank();
        internal static Bitmap dir => Blank();
        internal static Bitmap download => Blank();
        internal static Bitmap downloadActived => Blank();
        internal static Bitmap extLink => Blank();
        internal static Bitmap genelink => Blank();
        internal static Bitmap hand => Blank();
        internal static Bitmap help => Blank();
        internal static Bitmap integrity => Blank();
        internal static Bitmap jiarujiazu => Blank();
        internal static Bitmap json => Blank();
        internal static Bitmap link => Blank();
        internal static Bitmap next => Blank();
        internal static Bitmap start => Blank();
        internal static Bitmap tip => Blank();
        internal static Bitmap upgrade => Blank();
        internal static Bitmap vip => Blank();
        internal static Bitmap yanzhengma => Blank();
        internal static Bitmap yiwen => Blank();
        internal static Bitmap zhuce => Blank();
    }
}
