// Stand-in for Microsoft.Office.Interop.Excel (Excel automation) as ClassDCEXCEL uses it: workbooks whose cells are written through NPOI and saved as real .xls files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// The Excel application: its workbooks, and Cells, the active workbook's first sheet.
    /// </summary>
    public class Application
    {
        private readonly Workbooks workbooks;

        public bool Visible;
        /// <summary>Excel's fixed-decimal entry mode; it changes only what a user types, not values set here.</summary>
        public bool FixedDecimal;

        public Application()
        {
            workbooks = new Workbooks(this);
        }

        public Workbooks Workbooks { get { return workbooks; } }

        internal Workbook ActiveWorkbook;

        public Range Cells
        {
            get
            {
                if (ActiveWorkbook == null) throw new InvalidOperationException("No active workbook");
                return new Range(ActiveWorkbook);
            }
        }
    }

    public class ApplicationClass : Application
    {
    }

    public class Workbooks
    {
        private readonly Application application;
        private readonly List<Workbook> books = new List<Workbook>();

        internal Workbooks(Application application)
        {
            this.application = application;
        }

        /// <summary>A new workbook with one sheet; it becomes the active one.</summary>
        public Workbook Add(object template)
        {
            Workbook book = new Workbook(application);
            books.Add(book);
            application.ActiveWorkbook = book;
            return book;
        }

        /// <summary>Workbooks are numbered from 1.</summary>
        public Workbook this[object index] { get { return books[Convert.ToInt32(index) - 1]; } }

        public void Close()
        {
            books.Clear();
            application.ActiveWorkbook = null;
        }
    }

    public class Workbook
    {
        private readonly Application application;
        internal readonly HSSFWorkbook Book = new HSSFWorkbook();
        internal readonly ISheet Sheet;
        internal readonly ICellStyle DateStyle;

        public bool Saved;

        internal Workbook(Application application)
        {
            this.application = application;
            Sheet = Book.CreateSheet("Sheet1");
            DateStyle = Book.CreateCellStyle();
            DateStyle.DataFormat = Book.CreateDataFormat().GetFormat("yyyy-mm-dd");
        }

        public void Activate()
        {
            application.ActiveWorkbook = this;
        }

        /// <summary>Writes the workbook to fileName as an Excel 97-2003 (.xls) file.</summary>
        public void SaveCopyAs(string fileName)
        {
            using (FileStream file = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                Book.Write(file);
        }
    }

    /// <summary>
    /// Cells of the active sheet, numbered from 1. A value is taken as Excel takes typed text: a
    /// leading apostrophe keeps the rest as text, a number becomes a number, a date a date.
    /// </summary>
    public class Range
    {
        private readonly Workbook book;

        internal Range(Workbook book)
        {
            this.book = book;
        }

        public object this[object row, object column]
        {
            set
            {
                int r = Convert.ToInt32(row) - 1, col = Convert.ToInt32(column) - 1;
                IRow sheetRow = book.Sheet.GetRow(r) ?? book.Sheet.CreateRow(r);
                ICell cell = sheetRow.GetCell(col) ?? sheetRow.CreateCell(col);
                string text = value as string;
                double number;
                DateTime date;
                if (value == null)
                    cell.SetBlank();
                else if (text == null)
                    cell.SetCellValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                else if (text.StartsWith("'"))
                    cell.SetCellValue(text.Substring(1));
                else if (double.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out number))
                    cell.SetCellValue(number);
                else if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
                {
                    cell.SetCellValue(date);
                    cell.CellStyle = book.DateStyle;
                }
                else
                    cell.SetCellValue(text);
            }
        }
    }
}
