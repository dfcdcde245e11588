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
internal class Gue
{
    internal static void Init(Grx self)
    {
        self.dgvData.CellContentClick += (s, e) =>
        {
            // Header clicks report row index -1 and are ignored.
            if (e.RowIndex >= 0)
            {
                if (self.dgvData.Columns[e.ColumnIndex].Name == ToolTexts.EditColumnName)
                {
                    var gvm = (Gvm)self.dgvData.Rows[e.RowIndex].Tag;
                    Tep tep = new Tep
                    {
                        Model = gvm,
                        Action = c => { UpdateRow(self, c); },
                        Type = gvm.Type,
                        Akh = true
                    };
                    // The editor is chosen from which parts the row holds; a Match row with none
                    // of them opens nothing.
                    if (gvm.Type is Gvt.Start or Gvt.End)
                    {
                        Oet.Of(self, new Srg(tep), null, true);
                    }
                    else if (gvm.Type == Gvt.Match)
                    {
                        if (gvm.Echar != null && gvm.Elong != null)
                        {
                            Oet.Of(self, new Rmrg(tep), null, true);
                        }
                        else if (gvm.Estr != null)
                        {
                            Oet.Of(self, new Srg(tep), null, true);
                        }
                        else if (gvm.Eusd != null)
                        {
                            Oet.Of(self, new Urg(tep), null, true);
                        }
                    }
                }
                else if (self.dgvData.Columns[e.ColumnIndex].Name == ToolTexts.DeleteColumnName)
                {
                    // The current selection is captured before removal so BindData can restore it.
                    var selected = self.dgvData.Rows.Cast<DataGridViewRow>()
                        .Where(row => row.Selected)
                        .Select(row => (Gvm)row.Tag)
                        .FirstOrDefault();

                    var item = (Gvm)self.dgvData.Rows[e.RowIndex].Tag;
                    self.Gvms.RemoveAll(p => p.Guid == item.Guid);

                    BindData(self, selected);
                }
            }
        };
    }

    /// <summary>
    /// Sorting by Type keeps start rows first and end rows last whatever the insertion order.
    /// </summary>
    internal static List<Gvm> GetList(Grx self)
    {
        return self.Gvms.OrderBy(p => p.Type).ToList();
    }

    private static void BindData(Grx self, Gvm? selected)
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
            if (((Gvm)row.Tag).Guid == selected?.Guid)
            {
                row.Selected = true;
                break;
            }
        }

        self.tbxRegex.Text = GetReg(self);
        // At most one start and one end row: their add buttons stay disabled while one exists.
        self.btnAddStart.Enabled = !list.Exists(p => p.Type == Gvt.Start);
        self.btnAddEnd.Enabled = !list.Exists(p => p.Type == Gvt.End);
    }

    internal static string? GetReg(Grx self,List<Gvm>? list = null)
    {
        if (list == null) list = GetList(self);
        var result = string.Join("", list.Select(p => p.Code));

        if (!string.IsNullOrEmpty(result) && self.cbxAlign.SelectedValue != null)
        {
            var sc = string.Empty;
            var ec = string.Empty;
            var firstM = list.FirstOrDefault();
            // Start padding is added unless the first row is a Start row whose Estr.Mc is true;
            // the same holds for the end.
            if (firstM?.Type != Gvt.Start || firstM.Estr.Mc == false) sc = ToolTexts.StartAnchor;
            var lastM = list.LastOrDefault();
            if (lastM?.Type != Gvt.End || lastM.Estr.Mc == false) ec = ToolTexts.EndAnchor;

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

    internal static void AddRow(Grx self, Gvm m)
    {
        self.Gvms.Add(m);
        BindData(self, m);
    }
    
    /// <summary>
    /// The row object was edited in place, so a rebind is all that is needed.
    /// </summary>
    internal static void UpdateRow(Grx self, Gvm m)
    {
        BindData(self, m);
    }
}
