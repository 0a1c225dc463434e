/*
 * Builds a read-only DataGrid table style from a two-dimensional string array, with one grid
 * column for each row of the array.
 */
using System.Windows.Forms;

namespace Prisavex.Ralnevio.UIControl
{
    /// <summary>
    /// 列表的列：映射名和标题
    /// </summary>
    internal class GridStyles
    {
        public static DataGridTableStyle Create(string mappingName, string[,] columns)
        {
            DataGridTableStyle style = new DataGridTableStyle();
            style.MappingName = mappingName;
            style.ReadOnly = true;
            // Row i gives the column's data field in [i,0] and its header in [i,1]. Every column
            // is 100 pixels wide and shows null values as blank.
            for (int i = 0; i < columns.GetLength(0); i++)
            {
                DataGridTextBoxColumn column = new DataGridTextBoxColumn();
                column.MappingName = columns[i, 0];
                column.HeaderText = columns[i, 1];
                column.Width = 100;
                column.NullText = "";
                style.GridColumnStyles.Add(column);
            }
            return style;
        }
    }
}
