/*
 * Stores sizes and top-left points for several layout elements as plain System.Drawing values;
 * nothing is computed here, so each pair is only as consistent as the code that fills it.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Tool.Common;
using Tool.MainForm;
using Tool.Handler;

namespace Tool.MainForm
{
    internal class LayoutMetrics
    {
        /// <summary>
        /// Size and Point are structs, so reading a property returns a copy; changing Width on that
        /// copy does not update the stored value.
        /// </summary>
        public Size SmallSize { get; set; }

		 /// <summary>
        /// 更多录入按钮
        /// </summary>
        public Size LargeSize { get; set; }
		
		 /// <summary>
        /// 之前的位置
        /// </summary>
        public Point ButtonLocation { get; set; }
        /// <summary>
        /// 列表大小
        /// </summary>
        public Size ThumbnailSize { get; set; }
        /// <summary>
        /// PreviewSize, CardSize and FullSize each pair with the Location property that follows
        /// them.
        /// </summary>
        public Size PreviewSize { get; set; }
        /// <summary>
        /// 列表左上角位置
        /// </summary>
        public Point PreviewLocation { get; set; }
        public Size CardSize { get; set; }
        /// <summary>
        /// 提交按钮左上角位置
        /// </summary>
        public Point CardLocation { get; set; }
        public Size FullSize { get; set; }
        /// <summary>
        /// 加密恢复提示文本左上角位置
        /// </summary>
        public Point FullLocation { get; set; }


    }
}
