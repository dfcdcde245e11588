/*
 * Builds one ProgressItem row per slot counted by DisplayHelper.Total and installs
 * DisplayHelper.SetValue, so each progress update reaches the row for its slot. Rows are docked to
 * the top of the group box in an order that makes them read 1, 2, 3 from the top.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Tool.Common;
using Tool.Models;
namespace Tool.MainForm
{
    /// <summary>
    /// 进度列表
    /// </summary>
    internal class ProgressPanel : UserControl
    {
        private IContainer components;
        private GroupBox gbx;

        public ProgressPanel()
        {
            InitializeComponent();
            var length = DisplayHelper.Total;
            List<ProgressItem> pcss = new List<ProgressItem>() { };
            // With Total = 3, the loop creates items with TabIndex 2, 1, 0 and labels "3", "2",
            // "1"; the last Top-docked control added sits highest, so "1" ends up on top.
            for (var i = 0; i < length; i++)
            {
                //tabindex顺序是正序的，要让倒序显示出来
                ProgressItem pcs = CreateItem(length - 1 - i);
                pcss.Add(pcs);
            }
            // Reversing makes pcss[k] the item with TabIndex k, so a slot number indexes its own
            // row: [2,1,0] becomes [0,1,2].
            pcss.Reverse();
            // Assigning replaces any handler set earlier, so only the most recently built
            // ProgressPanel receives updates.
            DisplayHelper.SetValue = pm =>
            {
                // Updates for slots at or beyond the row count are dropped silently.
                if (pm.Slot >= pcss.Count) return;
                pcss[pm.Slot].SetValue(pm);
            };
        }
        private ProgressItem CreateItem(int index)
        {
            ProgressItem pcs = new ProgressItem()
            {
                Dock = DockStyle.Top,
                TabIndex = index,
                Name = "pcs" + index
            };
            //正序显示文件名（此时index已经是倒序的值,所以加上1就变正序了）
            pcs.Tag = (index + 1).ToString();
            pcs.lblLink.Text = pcs.Tag.ToString();
            gbx.Controls.Add(pcs);
            return pcs;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.gbx = new GroupBox();
            this.SuspendLayout();
            // 
            // gbx
            // 
            this.gbx.BackColor = Color.White;
            this.gbx.Dock = DockStyle.Fill;
            this.gbx.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(134)));
            this.gbx.Location = new Point(8, 8);
            this.gbx.Margin = new Padding(3, 4, 3, 4);
            this.gbx.Name = "gbx";
            this.gbx.Padding = new Padding(8);
            this.gbx.Size = new Size(1002, 658);
            this.gbx.TabIndex = 0;
            this.gbx.TabStop = false;
            this.gbx.Text = "进度列表";
            // 
            // ProgressPanel
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.Controls.Add(this.gbx);
            this.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(134)));
            this.Margin = new Padding(3, 4, 3, 4);
            this.Name = "ProgressPanel";
            this.Padding = new Padding(8);
            this.Size = new Size(1018, 674);
            this.ResumeLayout(false);
        }
    }
}
