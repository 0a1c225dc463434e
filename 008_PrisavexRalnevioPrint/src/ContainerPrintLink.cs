/*
 * Draws a Windows Forms container's controls into a DevExpress PrintingSystem document at a
 * computed zoom and left offset, then previews, prints or exports that document to PDF or HTML.
 * Setting the page type, horizontal alignment or draw-area size recomputes the zoom and, for
 * centred pages, the drawing origin's X. Each preview, print and export method runs PrintPrepare
 * first, so the document is rebuilt from the current settings before it is shown or written.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using DevExpress.XtraPrinting;

using Prisavex.Ralnevio.Util;

namespace Prisavex.Ralnevio.Print
{
	public class ContainerPrintLink
	{
		private const float PIXELS_PER_MM = 3.5f;
		private PrintingSystem				printingSystem;
		private System.Windows.Forms.Control ctlContainer;
        /// <summary>
        /// Drawing origin handed to the control renderer; InitPage overwrites X when centring, and
        /// the public setter can override it afterwards.
        /// </summary>
        private System.Drawing.Point pointContainerTopLeft;
		private Size						sizePrinted;
		private PrintType					printType;
		private HorAlignment				pageHorAlign;
		/// <summary>
		/// Pixel size of the area that must fit on one page; a zero width or height leaves that
		/// axis's scale at 1.
		/// </summary>
		private System.Drawing.Size	sizeDrawAreaPixels;
        private BasicFun funBasic;
		/// <summary>
		/// Scale passed to the renderer; InitPage never sets it above 0.2857143.
		/// </summary>
		private float		fZoomFactor;

		public PrintingSystem PrintingSystem { get { return printingSystem; } }

		public System.Windows.Forms.Control Container
		{
			get { return ctlContainer; }
			set { ctlContainer = value; }
		}

		public PrintType PrintPageType
		{
			get { return printType; }
			// Types other than OnePage and GridFlow leave the previous zoom in place.
			set
			{
				printType = value;
				InitPage(value);
			}
		}

		public HorAlignment PageHorAlign
		{
			get { return pageHorAlign; }
			// Recomputes as OnePage whatever PrintPageType holds, so setting alignment after
			// choosing GridFlow replaces the fixed GridFlow zoom with the fit-to-page one.
			set
			{
				pageHorAlign = value;
				InitPage(PrintType.OnePage);
			}
		}

		public Size DrawAreaSize
		{
			get { return sizeDrawAreaPixels; }
			set
			{
				sizeDrawAreaPixels = value;
				InitPage(PrintType.OnePage);
			}
		}

		public System.Drawing.Point ContainerTopLeft
		{
			get { return pointContainerTopLeft; }
			set { pointContainerTopLeft = value; }
		}

		public Size PrintedSize { get { return sizePrinted; } }

		/// <summary>
		/// Example for OnePage: usable size 800 x 1100 and draw area 1000 x 800 give width scale
		/// 799*0.254/1000 = 0.2029 and height scale 1099*0.254/800 = 0.3489; the smaller, 0.2029,
		/// becomes the zoom so both axes fit.
		/// </summary>
		private void InitPage(PrintType type)
		{
			float fScaleByWidth   = 1;
			float fScaleByHeight  = 1;
 

			if (type == PrintType.OnePage)
			{
				if (sizeDrawAreaPixels.Width > 0)
				{
					fScaleByWidth = (float)((printingSystem.PageSettings.UsefulPageSize.Width - 1) *0.254f / sizeDrawAreaPixels.Width);
				}
				if (sizeDrawAreaPixels.Height > 0)
				{
					fScaleByHeight = (float)((printingSystem.PageSettings.UsefulPageSize.Height - 1) *0.254f / sizeDrawAreaPixels.Height);
				}
				if (fScaleByWidth < fScaleByHeight)
					fZoomFactor = fScaleByWidth;
				else
					fZoomFactor = fScaleByHeight;
				// Caps the zoom so a small draw area is not enlarged past the GridFlow scale.
				if (fZoomFactor > 0.2857143f)
					fZoomFactor = 0.2857143f;
			} 
			if (type == PrintType.GridFlow)
				fZoomFactor = 0.2857143f;

			// Example: draw area 500 x 1000 on the same page gives scales 0.4059 and 0.2791, zoom
			// 0.2791; the page then spans 202.946/0.2791, about 727 pixels, so X = |500 - 727| / 2
			// = 113 with integer division.
			if (pageHorAlign == HorAlignment.Center)
			{
                // Only when width is the looser fit is there spare horizontal room; under GridFlow
                // both scales stay 1, so X is left alone.
                if (fScaleByWidth > fScaleByHeight)
                {
                    float f1 = (float)((printingSystem.PageSettings.UsefulPageSize.Width - 1) * 0.254f / fZoomFactor);
                    int i1 = Convert.ToInt32(f1);
                    this.pointContainerTopLeft.X = Math.Abs(sizeDrawAreaPixels.Width - i1) / 2;					
                }
			}
		}

		public void PrintContainer()
		{
            
			funBasic.DrawContainerControls(ctlContainer, this.pointContainerTopLeft, printingSystem, fZoomFactor);
		}

        public void PrintPreview(IWin32Window owner)
        {
            printingSystem.PreviewForm.WindowState = FormWindowState.Maximized;
            printingSystem.PreviewForm.Text = "打印预览";

            PrintPrepare();
            printingSystem.PreviewForm.ShowDialog(owner);
        }

        public void Print()
        {
            PrintPrepare();
            printingSystem.PrintDlg();
        }

		/// <summary>
		/// Begin starts a fresh document on each call, and the Detail modifier puts the drawn
		/// bricks in the page detail area.
		/// </summary>
		private void PrintPrepare()
		{
			printingSystem.Begin();

			printingSystem.Graph.Modifier = BrickModifier.Detail;
			printingSystem.Graph.BeginUnionRect();

			PrintContainer();

			printingSystem.End(); 
		}

		public void PrintPdf(string exportpath)
		{
			PrintPrepare();

			// FileMode.Create overwrites any existing file at the path.
			FileStream stream = new FileStream(exportpath, FileMode.Create);
			this.printingSystem.ExportToPdf(stream);

			stream.Close();
		}

		public void PrintHtml(string defaultfilename)
		{
            string exporthtmfile;
            SaveFileDialog savefiledialog1 = new SaveFileDialog();
            savefiledialog1.DefaultExt = "html";
            savefiledialog1.FileName = "5";
            savefiledialog1.Filter = "HTML文件(*.html)|*.html";
            // Cancelling the dialog skips both preparation and export.
            if (savefiledialog1.ShowDialog() == DialogResult.OK)
            {
                exporthtmfile = savefiledialog1.FileName;
                PrintPrepare();
                printingSystem.ExportToHtml(exporthtmfile, "utf-8");
            }
		}
	}
}
