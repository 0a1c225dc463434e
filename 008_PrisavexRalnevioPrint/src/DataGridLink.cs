/*
 * Lays a WinForms DataGrid out as a DevExpress printing document, then previews or prints it.
 * Callers set HeadContainer, FootContainer and CenterPage, then call PrintPreview or Print, and
 * both rebuild the document through CreateDocument. That method measures the grid and containers,
 * picks one zoom factor for the page width, and hands each section to BasicFun helpers. The totals
 * form is chosen by the six-argument constructor or the je/se/fs overloads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraPrinting;

namespace Prisavex.Ralnevio.Print
{
	/// <summary>
	/// 把 DataGrid 打印成清单。第一页上方是标题和表头容器（HeadContainer），每页上方是表格标题栏和
	/// 列头，数据行跨页排下去，最后是表尾容器（FootContainer）。带合计的形式（je、se、fs）每页上方
	/// 用清单标题（含金额单位），数据行后加一行合计。整个表格按页面宽度缩放，最大 1/3.5（像素到毫米）。
	/// </summary>
	public class DataGridLink
	{
		private const float PIXELS_PER_MM = 3.5f;
		private PrintingSystem printingSystem;
		private DataGrid dataGrid;
		private BasicFun funBasic;
		/// <summary>
		/// Set by SetTotals and never cleared, so once a totals overload is used every later
		/// preview or print keeps the totals form.
		/// </summary>
		private bool totals;
		private string je, se, fs;

		/// <summary>第一页表头的容器，打印时其中的控件按位置画出</summary>
		public Panel HeadContainer;
		/// <summary>末尾表尾的容器</summary>
		public Panel FootContainer;
		/// <summary>表格在页面上水平居中</summary>
		public bool CenterPage;

		public DataGridLink(PrintingSystem printingsystem, DataGrid datagrid, string pageheadtext)
		{
			printingSystem = printingsystem;
			dataGrid = datagrid;
			funBasic = new BasicFun(pageheadtext);
		}

		/// <summary>带合计的清单：je、se 印在合计行上</summary>
		public DataGridLink(PrintingSystem printingsystem, DataGrid datagrid, string pageheadtext, string je, string se, string fs)
			: this(printingsystem, datagrid, pageheadtext)
		{
			SetTotals(je, se, fs);
		}

		public void PrintPreview(IWin32Window owner)
		{
			CreateDocument();
			funBasic.ToolBarHintToChinese(printingSystem);
			printingSystem.PreviewForm.WindowState = FormWindowState.Maximized;
			printingSystem.PreviewForm.Text = "打印预览";
			printingSystem.PreviewForm.ShowDialog(owner);
		}

		public void PrintPreview(IWin32Window owner, string je, string se, string fs)
		{
			SetTotals(je, se, fs);
			PrintPreview(owner);
		}

		public void Print()
		{
			CreateDocument();
			printingSystem.PrintDlg();
		}

		public void Print(string je, string se, string fs)
		{
			SetTotals(je, se, fs);
			Print();
		}

		private void SetTotals(string je, string se, string fs)
		{
			this.je = je;
			this.se = se;
			this.fs = fs;
			totals = true;
		}

		/// <summary>
		/// 按当前页面设置排版：表格（含行头）宽度和表头、表尾容器中最宽的一个放进页面可用宽度。
		/// </summary>
		public void CreateDocument()
		{
			GridColumnStylesCollection gcolls = dataGrid.TableStyles[0].GridColumnStyles;
			// 表格宽到最后一列的右边（行头在前面时含行头）
			int width = 0;
			for (int i = 0; i < gcolls.Count; i++)
				width += gcolls[i].Width;
			if (dataGrid.VisibleRowCount > 0)
				width = dataGrid.GetCellBounds(0, gcolls.Count - 1).Right;
			int widest = width;
			if (HeadContainer != null) widest = Math.Max(widest, HeadContainer.Width);
			if (FootContainer != null) widest = Math.Max(widest, FootContainer.Width);

			// 页面可用宽度以 1/100 英寸计，乘 0.254 为毫米
			float pageWidth = printingSystem.PageSettings.UsefulPageSize.Width * 0.254f;
			// Example: widest 1000 px on a 203.2 mm useful width gives min(0.2857, 0.2032) =
			// 0.2032 mm per px, while a 500 px layout stays at the 0.2857 cap.
			float zoomfactor = Math.Min(1 / PIXELS_PER_MM, pageWidth / Math.Max(widest, 1));
			// pageWidth / zoomfactor is the page width in grid pixels; with the numbers above, a
			// 1000 px page and a 600 px grid give left 200. Only the grid width is centred, not
			// the containers.
			int left = CenterPage ? Math.Max(0, (int)(pageWidth / zoomfactor - width) / 2) : 0;

			printingSystem.Begin();
			BrickGraphics graph = printingSystem.Graph;

			graph.Modifier = BrickModifier.ReportHeader;
			// In the totals form no page title is drawn, so the head container starts at the top.
			int headTop = 0;
			if (!totals)
			{
				// 标题占 50 到 78，表头容器接在下面
				funBasic.DrawPageHead(printingSystem, left, width, zoomfactor);
				headTop = 85;
			}
			if (HeadContainer != null)
				funBasic.DrawContainerControls(HeadContainer, new Point(left, headTop), printingSystem, zoomfactor);

			graph.Modifier = BrickModifier.DetailHeader;
			if (totals)
				funBasic.DrawDataGridHeadQD(dataGrid, printingSystem, zoomfactor, left, 0, gcolls.Count - 1, width);
			else
				funBasic.DrawDataGridHead(dataGrid, printingSystem, zoomfactor, left, 0, gcolls.Count - 1, width);

			graph.Modifier = BrickModifier.Detail;
			if (totals)
			{
				// The totals overload of DrawDataGridDetail takes no width argument, so the width
				// goes in through this field first.
				funBasic.iGridWidth = width;
				funBasic.DrawDataGridDetail(dataGrid, printingSystem, zoomfactor, left, 0, gcolls.Count - 1, je, se, fs);
			}
			else
				funBasic.DrawDataGridDetail(dataGrid, printingSystem, zoomfactor, left, 0, gcolls.Count - 1, false);

			graph.Modifier = BrickModifier.ReportFooter;
			if (FootContainer != null)
				funBasic.DrawContainerControls(FootContainer, new Point(left, 0), printingSystem, zoomfactor);

			printingSystem.End();
		}
	}
}
