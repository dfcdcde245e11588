using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DwrUtility;
using Tool.Common;
using Tool.Models;

namespace Tool.MainForm;

/// <summary>
/// Owns the grid of pattern pieces and rebuilds the combined pattern whenever rows change.
/// </summary>
internal class PatternGrid
{
    internal static void Init(PatternBuilderForm self)
    {
        self.dgvData.CellContentClick += (s, e) =>
        {
            // Header clicks report row index -1 and are ignored.
            if (e.RowIndex >= 0)
            {
                if (self.dgvData.Columns[e.ColumnIndex].Name == ToolTexts.EditColumnName)
                {
                    var gvm = (RuleRow)self.dgvData.Rows[e.RowIndex].Tag;
                    RuleEditArgs tep = new RuleEditArgs
                    {
                        Model = gvm,
                        Action = c => { UpdateRow(self, c); },
                        Type = gvm.Type,
                        Grouped = true
                    };
                    // The editor is chosen from which parts the row holds; a Match row with none
                    // of them opens nothing.
                    if (gvm.Type is RuleRowType.Start or RuleRowType.End)
                    {
                        UiHelper.OpenChild(self, new TextRuleForm(tep), null, true);
                    }
                    else if (gvm.Type == RuleRowType.Match)
                    {
                        if (gvm.CharSet != null && gvm.Repeat != null)
                        {
                            UiHelper.OpenChild(self, new CharRepeatRuleForm(tep), null, true);
                        }
                        else if (gvm.Strings != null)
                        {
                            UiHelper.OpenChild(self, new TextRuleForm(tep), null, true);
                        }
                        else if (gvm.CommonRegex != null)
                        {
                            UiHelper.OpenChild(self, new CommonRegexForm(tep), null, true);
                        }
                    }
                }
                else if (self.dgvData.Columns[e.ColumnIndex].Name == ToolTexts.DeleteColumnName)
                {
                    // The current selection is captured before removal so BindData can restore it.
                    var selected = self.dgvData.Rows.Cast<DataGridViewRow>()
                        .Where(row => row.Selected)
                        .Select(row => (RuleRow)row.Tag)
                        .FirstOrDefault();

                    var item = (RuleRow)self.dgvData.Rows[e.RowIndex].Tag;
                    self.Rows.RemoveAll(p => p.Guid == item.Guid);

                    BindData(self, selected);
                }
            }
        };
    }

    /// <summary>
    /// Sorting by Type keeps start rows first and end rows last whatever the insertion order.
    /// </summary>
    internal static List<RuleRow> GetList(PatternBuilderForm self)
    {
        return self.Rows.OrderBy(p => p.Type).ToList();
    }

    private static void BindData(PatternBuilderForm self, RuleRow? selected)
    {
        self.dgvData.Rows.Clear();
        var list = GetList(self);
        foreach (var m in list)
        {
            var no = self.dgvData.Rows.Add(m.Code, m.CharDesc, m.LongDesc);
            self.dgvData.Rows[no].Tag = m;
        }

        foreach (DataGridViewRow row in self.dgvData.Rows)
        {
            // selected is null when no row was selected; then no row is marked here.
            if (((RuleRow)row.Tag).Guid == selected?.Guid)
            {
                row.Selected = true;
                break;
            }
        }

        self.tbxRegex.Text = GetReg(self);
        // At most one start and one end row: their add buttons stay disabled while one exists.
        self.btnAddStart.Enabled = !list.Exists(p => p.Type == RuleRowType.Start);
        self.btnAddEnd.Enabled = !list.Exists(p => p.Type == RuleRowType.End);
    }

    internal static string? GetReg(PatternBuilderForm self,List<RuleRow>? list = null)
    {
        if (list == null) list = GetList(self);
        var result = string.Join("", list.Select(p => p.Code));

        if (!string.IsNullOrEmpty(result) && self.cbxAlign.SelectedValue != null)
        {
            var sc = string.Empty;
            var ec = string.Empty;
            var firstM = list.FirstOrDefault();
            // Start padding is added unless the first row is a Start row whose Strings.Mc is true;
            // the same holds for the end.
            if (firstM?.Type != RuleRowType.Start || firstM.Strings.Mc == false) sc = ToolTexts.StartAnchor;
            var lastM = list.LastOrDefault();
            if (lastM?.Type != RuleRowType.End || lastM.Strings.Mc == false) ec = ToolTexts.EndAnchor;

            // 1 pads the start, 2 the end, 3 both; any other value leaves the pattern unpadded.
            switch (self.cbxAlign.SelectedValue.ToString().ToInt())
            {
                case 1:
                    result = sc + result;
                    break;
                case 2:
                    result += ec;
                    break;
                case 3:
                    result = sc + result + ec;
                    break;
            }
        }

        return result;
    }

    internal static void AddRow(PatternBuilderForm self, RuleRow m)
    {
        self.Rows.Add(m);
        BindData(self, m);
    }
    
    /// <summary>
    /// The row object was edited in place, so a rebind is all that is needed.
    /// </summary>
    internal static void UpdateRow(PatternBuilderForm self, RuleRow m)
    {
        BindData(self, m);
    }
}
