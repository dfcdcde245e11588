// Stand-in for the maker's DwrUi.Forms library (not served): the base window its forms derive from.
using System.Drawing;
using System.Windows.Forms;

namespace DwrUi.Forms
{
    /// <summary>A Form with a coloured band along its top edge.</summary>
    public class BaseForm : Form
    {
        private const int TitleBandHeight = 3;

        private Color _titleBackColor = Color.FromArgb(27, 123, 210);

        /// <summary>Colour of the band along the top edge; setting it repaints the band.</summary>
        public Color TitleBackColor
        {
            get => _titleBackColor;
            set
            {
                _titleBackColor = value;
                Invalidate(new Rectangle(0, 0, ClientSize.Width, TitleBandHeight));
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var brush = new SolidBrush(TitleBackColor))
            {
                e.Graphics.FillRectangle(brush, 0, 0, ClientSize.Width, TitleBandHeight);
            }
        }
    }
}
