/*
 * Binds a PrintDocument to a custom paper size given in millimetres, converting it to the
 * hundredths of an inch that PaperSize expects.
 */
using System.Drawing;

using System.Windows.Forms;
using System.Drawing.Printing ;

using DevExpress.XtraPrinting ;



namespace Prisavex.Ralnevio.Print
{
  public  class DanjPrintLink	
	{
        /// <summary>
        /// Millimetres to hundredths of an inch, 100 / 25.4.
        /// </summary>
        const float INCH100_PER_MM = 3.937f;
        private PrintDocument printDocument;
        
        SizeF sizefPaper;

        public DanjPrintLink(PrintDocument printdocument)
        {
            printDocument = printdocument;
            printDocument.PrintPage += new PrintPageEventHandler(printDocument_PrintPage);
        }
        /// <summary>
        /// Example: 210 mm wide becomes (int)(210 * 3.937) = 826, the cast truncating; the new size
        /// replaces the printer's default page size.
        /// </summary>
        public SizeF PaperSize
        {
            get { return sizefPaper; }
            set
            {
                sizefPaper = value;
                System.Drawing.Printing.PaperSize paperssizese = new PaperSize("税票", (int)(sizefPaper.Width * INCH100_PER_MM), (int)(sizefPaper.Height * INCH100_PER_MM));
                printDocument.PrinterSettings.DefaultPageSettings.PaperSize = paperssizese;
            }
        }


        private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {

           
        }

      
      
    }//public  class DanjPrintLink		
	

}
