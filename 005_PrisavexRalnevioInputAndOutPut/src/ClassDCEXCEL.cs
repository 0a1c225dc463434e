/*
 * Exports the rows of a DataGrid to an .xls file through Excel interop. After the user picks a
 * path, a hidden Excel instance fills a new workbook, with headers in row 1 and grid cells below,
 * formatted by each column's type. It then saves a copy, reports the outcome to owner and shuts
 * Excel down in finally.
 */
using System;
using System.Windows.Forms;
using System.Data;
using Excel=Microsoft.Office.Interop.Excel;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Util;

namespace Prisavex.Ralnevio.InputAndOutPut
{
    public class ClassDCEXCEL
    {
        public ClassDCEXCEL()
        {

        }

        public void DCEXCEL(DataTable table, DataGrid grd,IWin32Window owner)
        {
            string savename = string.Empty;
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "EXCEL文件(*.xls)|*.xls";
            if (sfd.ShowDialog() == DialogResult.OK)
                savename = sfd.FileName;
            // Cancelling the dialog leaves savename empty, so Excel is never started.
            if (savename == null || savename == string.Empty)
                return;
            Excel.Application xlApp = new Microsoft.Office.Interop.Excel.ApplicationClass();
            try
            {
                xlApp.Visible = false;
                xlApp.Workbooks.Add(true);
                xlApp.Workbooks[1].Activate();
                xlApp.FixedDecimal = true;
                // Column count and order come from the grid's first table style; table only
                // supplies the row count.
                GridColumnStylesCollection data = grd.TableStyles[0].GridColumnStyles;
                int num;
                for (num=0;num<data.Count;num++)
                    xlApp.Cells[1,num+1]=data[num].HeaderText;
                string cell=string.Empty;
                // Grid row i goes to Excel row i+2 because Excel is 1-based and row 1 holds
                // headers; for example, grid [0,0] lands in Cells[2,1].
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    for (int j = 0; j < data.Count; j++)
                    {     
                        cell=grd[i,j].ToString();
                        // Decimals are written as they are, date text is rewritten in the column's
                        // Format, and any other type gets a leading apostrophe so Excel keeps it
                        // as text.
                        if (data[j].PropertyDescriptor.PropertyType == typeof(DateTime))
                        {
                            // Date text shorter than eight characters is skipped, leaving that
                            // Excel cell blank.
                            if (cell.Length < 8)
                                continue;
                            string formatstr = ((DataGridTextBoxColumn)data[j]).Format;
                            cell = DateTime.Parse(cell).ToString(formatstr);                            
                            xlApp.Cells[i + 2, j + 1] = cell;
                        }
                        else if (data[j].PropertyDescriptor.PropertyType == typeof(decimal))
                            xlApp.Cells[i + 2, j + 1] = cell;
                        else
                            xlApp.Cells[i + 2, j + 1] = "'"+cell;
                    }
                }
                if (savename != null)
                {
                    xlApp.Workbooks[1].SaveCopyAs(savename);
                    // Marking the workbook saved lets the later Close run without a save prompt.
                    xlApp.Workbooks[1].Saved = true;
                    MessageBox.Show(owner,"导出成功","提示",MessageBoxButtons.OK,MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                StaticLib.WriteLog(ex.ToString());
                MessageBox.Show(owner,"导出失败"+ex.ToString(), "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                xlApp.Workbooks.Close();
                // This kills every process named excel, not only the one created above.
                System.Diagnostics.Process[] Proc = System.Diagnostics.Process.GetProcessesByName("excel");
                foreach (System.Diagnostics.Process PK in Proc)
                {
                    PK.Kill();
                }
              GC.Collect();
            }
        }
    }
}
