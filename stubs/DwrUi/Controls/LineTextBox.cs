// Stand-in for the maker's DwrUi.Controls library (not served): the titled multi-line text box its forms use.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DwrUi.Controls
{
    /// <summary>
    /// A multi-line text box (rtb) with a title above it, a hint line below it and a border that
    /// takes HotColor while the box has the focus.
    /// </summary>
    public class LineTextBox : UserControl
    {
        /// <summary>The text box itself.</summary>
        public RichTextBox rtb;

        private readonly Label _title;
        private readonly Label _msg;
        private Color _borderColor = Color.FromArgb(200, 200, 200);
        private Color _hotColor = Color.FromArgb(170, 185, 205);

        public LineTextBox()
        {
            rtb = new RichTextBox { Dock = DockStyle.Fill, BorderStyle = BorderStyle.None, DetectUrls = false };
            _msg = new Label { Dock = DockStyle.Bottom, AutoSize = false, Height = 22, TextAlign = ContentAlignment.MiddleLeft, Visible = false };
            _title = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 24, TextAlign = ContentAlignment.MiddleLeft, Visible = false };
            Controls.Add(rtb);
            Controls.Add(_msg);
            Controls.Add(_title);
            rtb.Enter += (s, e) => Invalidate();
            rtb.Leave += (s, e) => Invalidate();
        }

        /// <summary>Text above the box; hidden when empty.</summary>
        public string Title
        {
            get => _title.Text;
            set
            {
                _title.Text = value;
                _title.Visible = !string.IsNullOrEmpty(value);
            }
        }

        /// <summary>Hint below the box; hidden when empty.</summary>
        public string Msg
        {
            get => _msg.Text;
            set
            {
                _msg.Text = value;
                _msg.Visible = !string.IsNullOrEmpty(value);
            }
        }

        public Color MsgForeColor
        {
            get => _msg.ForeColor;
            set => _msg.ForeColor = value;
        }

        /// <summary>Border colour while the box has the focus.</summary>
        public Color HotColor
        {
            get => _hotColor;
            set
            {
                _hotColor = value;
                Invalidate();
            }
        }

        public Color BorderColor
        {
            get => _borderColor;
            set
            {
                _borderColor = value;
                Invalidate();
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get => rtb.Text;
            set => rtb.Text = value;
        }

        public string[] Lines
        {
            get => rtb.Lines;
            set => rtb.Lines = value;
        }

        public bool ReadOnly
        {
            get => rtb.ReadOnly;
            set => rtb.ReadOnly = value;
        }

        public bool WordWrap
        {
            get => rtb.WordWrap;
            set => rtb.WordWrap = value;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, rtb.Focused ? HotColor : BorderColor, ButtonBorderStyle.Solid);
        }
    }
}
