// Stand-in for the maker's DwrUi.Forms library (not served): the short self-closing message window its callers show.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DwrUi.Forms
{
    /// <summary>A small borderless window with one line of text that closes itself after a time.</summary>
    public class Toast : Form
    {
        private readonly Timer _timer;

        private Toast(string msg, int time)
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(new Label
            {
                AutoSize = true,
                MaximumSize = new Size(480, 0),
                Padding = new Padding(18, 12, 18, 12),
                ForeColor = Color.White,
                Text = msg
            });
            _timer = new Timer { Interval = Math.Max(1, time) };
            _timer.Tick += (s, e) =>
            {
                _timer.Stop();
                Close();
            };
            Shown += (s, e) => _timer.Start();
        }

        /// <summary>Makes a toast for msg that closes time milliseconds after it is shown; the caller shows it.</summary>
        public static Toast MakeText(Form owner, string msg, int time)
        {
            return new Toast(msg, time) { Font = owner?.Font ?? DefaultFont };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
