using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Tool.Models;

namespace Tool.MainForm
{
    /// <summary>
    /// Controls and callbacks for one input page set up by ControlBinder.
    /// </summary>
    public class InputPageControls
    {
        public TextBox Tbx { get; set; }
        public Button Btn { get; set; }


        public Label Lbl { get; set; }


        public UserControl Uc { get; set; }

        public Action DownloadLicense { get; set; }

        /// <summary>
        /// Returns true when the step went ahead; the input is saved only then.
        /// </summary>
        public Func<bool> Next { get; set; }

        /// <summary>
        /// Optional; when null no clear button is wired.
        /// </summary>
        public Control Clear { get; set; }


        public ComboBox Dte { get; set; }

        public Action<List<string>, int> Qpgc { get; set; }
    }


    /// <summary>
    /// One menu entry; the two Deconstruct overloads allow taking the factory or the page type.
    /// </summary>
    internal class ModeMenuItem
    {

        public void Deconstruct(out ToolStripMenuItem t, out Func<UserControl> uc)
        {
            t = Tsmi;
            uc = Uc;
        }

        public void Deconstruct(out ToolStripMenuItem t, out DownloadMode dt)
        {
            t = Tsmi;
            dt = Dt;
        }

        public ToolStripMenuItem Tsmi { get; set; }
        public Func<UserControl> Uc { get; set; }
        public DownloadMode Dt { get; set; }

        public ModeMenuItem(ToolStripMenuItem tsmi, DownloadMode dt, Func<UserControl> uc)
        {
            Tsmi = tsmi;
            Dt = dt;
            Uc = uc;
        }
    }

}
