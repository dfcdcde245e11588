using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DwrUi.Forms;
using Tool.Common;
using Tool.Models;

namespace Tool.MainForm
{
    /// <summary>
    /// 规则列表：开头、中间的各段（字符与次数、字符串、常用正则）、结尾，合成的代码显示在 tbxRegex。
    /// 列表的编辑与删除在 PatternGrid。
    /// </summary>
    internal class PatternBuilderForm : BaseForm
    {
        internal DataGridView dgvData;
        internal ComboBox cbxAlign;
        internal Button btnAddStart;
        internal Button btnAddEnd;
        internal Button btnAddChar;
        internal Button btnAddStr;
        internal Button btnAddFunc;
        internal TextBox tbxRegex;
        internal Button btnOk;

        /// <summary> 规则行（由打开者传入，关闭后仍由打开者持有） </summary>
        internal List<RuleRow> Rows { get; set; }

        /// <summary>
        /// A null list becomes an empty one. A non-null list is kept by reference, so rows added
        /// here end up in the caller's list.
        /// </summary>
        public PatternBuilderForm(List<RuleRow> gvms)
        {
            Rows = gvms ?? new List<RuleRow>();
            InitializeComponent();

            // DisplayMember and ValueMember are set before DataSource so the first binding already
            // uses them.
            cbxAlign.DisplayMember = "Value";
            cbxAlign.ValueMember = "Key";
            cbxAlign.DataSource = new List<KeyValuePair<int, string>>
            {
                new KeyValuePair<int, string>(0, "不限定位置"),
                new KeyValuePair<int, string>(1, "从开头匹配（^）"),
                new KeyValuePair<int, string>(2, "匹配到结尾（$）"),
                new KeyValuePair<int, string>(3, "完全匹配（^…$）"),
            };
            // The code box is rebuilt whenever the position option changes.
            cbxAlign.SelectedIndexChanged += (s, e) => { tbxRegex.Text = PatternGrid.GetReg(this); };

            PatternGrid.Init(this);
            // Start and end rows are added ungrouped; the three kinds of middle rows are grouped.
            btnAddStart.Click += (s, e) => { UiHelper.OpenChild(this, new TextRuleForm(Add(RuleRowType.Start, false)), null, true); };
            btnAddEnd.Click += (s, e) => { UiHelper.OpenChild(this, new TextRuleForm(Add(RuleRowType.End, false)), null, true); };
            btnAddChar.Click += (s, e) => { UiHelper.OpenChild(this, new CharRepeatRuleForm(Add(RuleRowType.Match, true)), null, true); };
            btnAddStr.Click += (s, e) => { UiHelper.OpenChild(this, new TextRuleForm(Add(RuleRowType.Match, true)), null, true); };
            btnAddFunc.Click += (s, e) => { UiHelper.OpenChild(this, new CommonRegexForm(Add(RuleRowType.Match, true)), null, true); };
            btnOk.Click += (s, e) => { Close(); };

            // 已有的行显示出来（选中第一行）
            if (Rows.Count > 0) PatternGrid.UpdateRow(this, PatternGrid.GetList(this).First());
        }

        private RuleEditArgs Add(RuleRowType type, bool akh)
        {
            // Model null marks a new row; the editing form hands its result to Action, which adds
            // it to the grid.
            return new RuleEditArgs { Model = null, Type = type, Grouped = akh, Action = m => { PatternGrid.AddRow(this, m); } };
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return UiHelper.Esc(this, msg, keyData);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            dgvData = new DataGridView
            {
                Name = "dgvData",
                Location = new Point(12, 50),
                Size = new Size(660, 300),
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false,
                ReadOnly = true,
                MultiSelect = false,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                BackgroundColor = Color.White,
            };
            dgvData.Columns.Add(new DataGridViewTextBoxColumn { Name = "colCode", HeaderText = "代码", Width = 200 });
            dgvData.Columns.Add(new DataGridViewTextBoxColumn { Name = "colChar", HeaderText = "说明", Width = 240 });
            dgvData.Columns.Add(new DataGridViewTextBoxColumn { Name = "colLong", HeaderText = "次数", Width = 110 });
            var colEdit = new DataGridViewLinkColumn { Name = ToolTexts.EditColumnName, HeaderText = "", Width = 50 };
            var colDel = new DataGridViewLinkColumn { Name = ToolTexts.DeleteColumnName, HeaderText = "", Width = 50 };
            dgvData.Columns.Add(colEdit);
            dgvData.Columns.Add(colDel);
            // 列加入表格后再设文字（Mono 在此之前设 Text 会出错）
            colEdit.Text = "编辑";
            colEdit.UseColumnTextForLinkValue = true;
            colDel.Text = "删除";
            colDel.UseColumnTextForLinkValue = true;
            // Mono 新加的行不带列的 UseColumnTextForLinkValue（链接不显示、点不到）：逐格设上
            dgvData.RowsAdded += (s, e) => { for (var i = e.RowIndex; i < e.RowIndex + e.RowCount; i++) foreach (var c in new[] { colEdit, colDel }) ((DataGridViewLinkCell)dgvData.Rows[i].Cells[c.Index]).UseColumnTextForLinkValue = true; };

            btnAddStart = new Button { Name = "btnAddStart", Text = "添加开头", Location = new Point(12, 12), Size = new Size(100, 30) };
            btnAddChar = new Button { Name = "btnAddChar", Text = "添加字符与次数", Location = new Point(118, 12), Size = new Size(130, 30) };
            btnAddStr = new Button { Name = "btnAddStr", Text = "添加字符串", Location = new Point(254, 12), Size = new Size(100, 30) };
            btnAddFunc = new Button { Name = "btnAddFunc", Text = "添加常用正则", Location = new Point(360, 12), Size = new Size(110, 30) };
            btnAddEnd = new Button { Name = "btnAddEnd", Text = "添加结尾", Location = new Point(476, 12), Size = new Size(100, 30) };

            var lblAlign = new Label { Text = "匹配位置", AutoSize = true, Location = new Point(12, 364) };
            cbxAlign = new ComboBox { Name = "cbxAlign", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(80, 360), Size = new Size(180, 25) };
            tbxRegex = new TextBox { Name = "tbxRegex", ReadOnly = true, Location = new Point(12, 394), Size = new Size(660, 23) };
            btnOk = new Button { Name = "btnOk", Text = "确定", Location = new Point(572, 426), Size = new Size(100, 30) };

            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(684, 468);
            Controls.AddRange(new Control[] { btnAddStart, btnAddChar, btnAddStr, btnAddFunc, btnAddEnd, dgvData, lblAlign, cbxAlign, tbxRegex, btnOk });
            Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Grx";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "链接规则";
            ResumeLayout(false);
        }
    }
}
