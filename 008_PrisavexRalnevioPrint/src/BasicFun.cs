/*
 * Renders a Windows Forms layout onto a DevExpress PrintingSystem page, turning each supported
 * control into text, frames, lines or check boxes drawn on printingsystem.Graph.
 * DrawContainerControls walks a control tree, adding each parent's Left and Top to a running
 * offset, and hands every child to DrawControl, which picks a Draw method by the exact runtime
 * type name. XtraGrid views and WinForms DataGrids also have separate head, detail and summary
 * routines that can print a slice of columns at a given left offset, with row heights grown to fit
 * wrapped text. All methods share one BrickGraphics, so the font, string format and back colour
 * set by one call stay in force for the next, and every position and font size is scaled by
 * zoomfactor.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.BandedGrid;

namespace Prisavex.Ralnevio.Print
{
	/// <summary>
	/// Holds the page title text and a grid width for one totals line; every other value comes from
	/// the controls passed in, so one instance can draw many forms in turn.
	/// </summary>
	public class BasicFun
	{
		/// <summary>
		/// Width of the totals box drawn by the DrawDataGridDetail overload that takes amount
		/// strings. It is read nowhere else, so a caller must set it before that overload runs;
		/// left at 0 the box gets a width of -1 before scaling.
		/// </summary>
		public int iGridWidth;
		public BasicFun(string pageht)
		{
			// Kept for DrawPageHead and DrawDataGridHeadQD, the two methods that print this title.
			this.pageHeadText = pageht;
		}


		#region DrawLabel
		/// <summary>
		/// Extra factor applied to every font size along with zoomfactor: a 9-point font at zoom
		/// 1.0 is created at 9 × 1.0 × 3.5 = 31.5.
		/// </summary>
		private const float PIXELS_PER_MM = (float)3.5;
		private string pageHeadText;

		public void DrawLabel(Label lbl,Point containerTopLeft,PrintingSystem printingsystem,float zoomfactor)
		{
			BrickGraphics graph;
			BrickStringFormat stringFormat ;
			RectangleF rect;

			graph=printingsystem.Graph;
			// Control bounds are relative to their container, so containerTopLeft is added before
			// scaling; Left 10 in a container at X 40 with zoom 2 gives x = 100.
			rect = new RectangleF((lbl.Left+containerTopLeft.X)*zoomfactor,(lbl.Top+containerTopLeft.Y)*zoomfactor,lbl.Width*zoomfactor,lbl.Height*zoomfactor );
			graph.Font = new Font(lbl.Font.Name,lbl.Font.Size * zoomfactor * PIXELS_PER_MM);
			StringAlignment stringAlign;
			// Only the column of TextAlign (left, centre or right) is used, and it becomes the first
			// alignment passed to the format. The row of TextAlign is ignored.
			if (lbl.TextAlign == ContentAlignment.TopCenter|| lbl.TextAlign == ContentAlignment.MiddleCenter ||lbl.TextAlign==ContentAlignment.BottomCenter)
			{
				stringAlign = StringAlignment.Center;
			}
			else if (lbl.TextAlign == ContentAlignment.TopRight||lbl.TextAlign == ContentAlignment.MiddleRight ||lbl.TextAlign==ContentAlignment.BottomRight)
			{
				stringAlign = StringAlignment.Far;
			}
			else 
			{
				stringAlign = StringAlignment.Near;
			}
			// LineLimit keeps only whole lines inside the rectangle; vertical alignment is always
			// centred.
			stringFormat = new BrickStringFormat(StringFormatFlags.LineLimit,stringAlign,StringAlignment.Center);
			graph.StringFormat = stringFormat;

			// A borderless label with empty text draws nothing, while a bordered empty label still
			// gets its frame from DrawRect, so empty boxes on the form keep their outline on
			// paper.
			if (lbl.BorderStyle == BorderStyle.None)
			{
				if(lbl.Text.Length >0)
					graph.DrawString(lbl.Text,lbl.ForeColor,rect, BorderSide.None);
			}
			else
			{
				if(lbl.Text.Length >0)
					graph.DrawString(lbl.Text,lbl.ForeColor,rect, BorderSide.Left | BorderSide.Top | BorderSide.Right| BorderSide.Bottom);
				else
					graph.DrawRect(rect,BorderSide.Left | BorderSide.Top | BorderSide.Right| BorderSide.Bottom,Color.Transparent,Color.Black);
			}
		}
		#endregion

		#region DrawLabel
		/// <summary>
		/// Same steps as DrawLabel, applied to the ScaleLabel type: the column of TextAlign picks
		/// the horizontal alignment, and an empty bordered one still prints its frame.
		/// </summary>
		public void DrawScaleLabel(Prisavex.Ralnevio.Forms.ScaleLabel lbl,Point containerTopLeft,PrintingSystem printingsystem,float zoomfactor)
		{
			BrickGraphics graph;
			BrickStringFormat stringFormat ;
			RectangleF rect;

			graph=printingsystem.Graph;
			rect = new RectangleF((lbl.Left+containerTopLeft.X)*zoomfactor,(lbl.Top+containerTopLeft.Y)*zoomfactor,lbl.Width*zoomfactor,lbl.Height*zoomfactor );
			graph.Font = new Font(lbl.Font.Name,lbl.Font.Size * zoomfactor * PIXELS_PER_MM);
			StringAlignment stringAlign;
			if (lbl.TextAlign == ContentAlignment.TopCenter|| lbl.TextAlign == ContentAlignment.MiddleCenter ||lbl.TextAlign==ContentAlignment.BottomCenter)
			{
				stringAlign = StringAlignment.Center;
			}
			else if (lbl.TextAlign == ContentAlignment.TopRight||lbl.TextAlign == ContentAlignment.MiddleRight ||lbl.TextAlign==ContentAlignment.BottomRight)
			{
				stringAlign = StringAlignment.Far;
			}
			else 
			{
				stringAlign = StringAlignment.Near;
			}
			stringFormat = new BrickStringFormat(StringFormatFlags.LineLimit,stringAlign,StringAlignment.Center);
			graph.StringFormat = stringFormat;

			if (lbl.BorderStyle == BorderStyle.None)
			{
				if(lbl.Text.Length >0)
					graph.DrawString(lbl.Text,lbl.ForeColor,rect, BorderSide.None);
			}
			else
			{
				if(lbl.Text.Length >0)
					graph.DrawString(lbl.Text,lbl.ForeColor,rect, BorderSide.Left | BorderSide.Top | BorderSide.Right| BorderSide.Bottom);
				else
					graph.DrawRect(rect,BorderSide.Left | BorderSide.Top | BorderSide.Right| BorderSide.Bottom,Color.Transparent,Color.Black);
			}
		}
		#endregion

		/// <summary>
		/// Prints the constructor's title centred across width, in a fixed bold 15-point font at a
		/// fixed top of 50 and height 28 before scaling. No container offset is involved, so it is
		/// placed in page coordinates.
		/// </summary>
		public void DrawPageHead(PrintingSystem printingsystem,int left,int width,float zoomfactor)
		{
			string txtLabel = this.pageHeadText;
			BrickGraphics graph;
			BrickStringFormat stringFormat;
			RectangleF rect;

			graph = printingsystem.Graph;
			rect = new RectangleF(left * zoomfactor, 50F * zoomfactor, width * zoomfactor, 28F * zoomfactor);
			graph.Font = new Font("宋体", 15F * zoomfactor * PIXELS_PER_MM,FontStyle.Bold);
			StringAlignment stringAlign;
			stringAlign = StringAlignment.Center;
			stringFormat = new BrickStringFormat(StringFormatFlags.LineLimit, stringAlign, StringAlignment.Center);
			graph.StringFormat = stringFormat;
			graph.DrawString(txtLabel,SystemColors.ControlText,rect, BorderSide.None);
 		}

		#region DrawMRUEdit
		public void DrawMRUEdit(MRUEdit mru,Point containerTopLeft,PrintingSystem printingsystem,float zoomfactor)
		{
			BrickGraphics graph;
			BrickStringFormat stringFormat ;
			RectangleF rect;

			graph=printingsystem.Graph;
			rect = new RectangleF((mru.Left+containerTopLeft.X)*zoomfactor,(mru.Top+containerTopLeft.Y)*zoomfactor,mru.Width*zoomfactor,mru.Height*zoomfactor );
			graph.Font = new Font(mru.Font.Name,mru.Font.Size * zoomfactor * PIXELS_PER_MM);
			// Horizontal alignment comes from the editor's own style, converted by
			// HorzAlignmentToStringAlignment.
			stringFormat = new BrickStringFormat(StringFormatFlags.LineLimit, mru.Properties.Style.HorzAlignmentToStringAlignment(mru.Properties.Style.HAlignment),StringAlignment.Center);
			graph.StringFormat = stringFormat;
			// This early return leaves the font and format just set on the shared graph in place
			// for the next caller.
			if(mru.Text.Length == 0 ) return;
			graph.DrawString(mru.Text,mru.ForeColor,rect, BorderSide.None);
		}
		#endregion

		#region DrawDateTimePicker
		public void DrawDateTimePicker(DateTimePicker pk,Point containerTopLeft,PrintingSystem printingsystem,float zoomfactor)
		{
			BrickGraphics graph;
			BrickStringFormat stringFormat ;
			RectangleF rect;

			graph=printingsystem.Graph;
			rect = new RectangleF((pk.Left+containerTopLeft.X)*zoomfactor,(pk.Top+containerTopLeft.Y)*zoomfactor,pk.Width*zoomfactor,pk.Height*zoomfactor );
			graph.Font = new Font(pk.Font.Name,pk.Font.Size * zoomfactor * PIXELS_PER_MM);
			stringFormat = new BrickStringFormat(StringFormatFlags.LineLimit,StringAlignment.Center,StringAlignment.Center);
			graph.StringFormat = stringFormat;
			// Always prints Value with a fixed year-month-day pattern, centred, whatever format
			// the picker shows on screen.
			graph.DrawString(pk.Value.ToString("yyyy年MM月dd日"),pk.ForeColor,rect, BorderSide.None);
		}
		#endregion

		#region DrawUserControlSlash
		public void DrawUserControlSlash(Prisavex.Ralnevio.Forms.UserControlSlash slash,Point containerTopLeft,PrintingSystem printingsystem,float zoomfactor)
		{
			BrickGraphics graph;
			RectangleF rect;

			graph=printingsystem.Graph;
			rect = new RectangleF((slash.Left+containerTopLeft.X)*zoomfactor,(slash.Top+containerTopLeft.Y)*zoomfactor,slash.Width*zoomfactor,slash.Height*zoomfactor );
			// Draws one black diagonal from the top-left to the bottom-right corner of the scaled
			// bounds; no text or font is involved.
			graph.DrawLine(new PointF(rect.Left,rect.Top),new PointF(rect.Right,rect.Bottom),Color.Black, 1);			
		}
		#endregion

		#region DrawCalcEdit
		public void DrawCalcEdit(CalcEdit cet,Point containerTopLeft,PrintingSystem printingsystem,float zoomfactor)
		{
			BrickGraphics graph;
			BrickStringFormat stringFormat ;
			RectangleF rect;

			graph=printingsystem.Graph;
			rect = new RectangleF((cet.Left+containerTopLeft.X)*zoomfactor,(cet.Top+containerTopLeft.Y)*zoomfactor,cet.Width*zoomfactor,cet.Height*zoomfactor );
			graph.Font = new Font(cet.Font.Name,cet.Font.Size * zoomfactor * PIXELS_PER_MM);
			// Numbers are always right-aligned, and the text comes from Value formatted with the
			// editor's DisplayFormat string rather than from its on-screen Text.
			stringFormat = new BrickStringFormat(StringFormatFlags.LineLimit,StringAlignment.Far,StringAlignment.Center);
			graph.StringFormat = stringFormat;
			if(cet.BorderStyle == DevExpress.XtraEditors.Controls.BorderStyles.NoBorder)
				graph.DrawString(cet.Value.ToString(cet.Properties.DisplayFormat.FormatString),cet.ForeColor,rect, BorderSide.None);
			else
				graph.DrawString(cet.Value.ToString(cet.Properties.DisplayFormat.FormatString),cet.ForeColor,rect, BorderSide.Left | BorderSide.Top | BorderSide.Right| BorderSide.Bottom);
		}
		#endregion

		#region DrawTextEdit
		public void DrawTextEdit(TextEdit textedit,Point containerTopLeft,PrintingSystem printingsystem,float zoomfactor)
		{
			BrickGraphics graph;
			BrickStringFormat stringFormat ;
			RectangleF rect;

			graph=printingsystem.Graph;
			rect = new RectangleF((textedit.Left+containerTopLeft.X)*zoomfactor,(textedit.Top+containerTopLeft.Y)*zoomfactor,textedit.Width*zoomfactor,textedit.Height*zoomfactor );
			graph.Font = new Font(textedit.Font.Name,textedit.Font.Size * zoomfactor * PIXELS_PER_MM);
			// Alignment follows the editor's Properties.Style; the text is framed on all four
			// sides unless the editor has NoBorder, and an empty value still prints its frame.
			stringFormat = new BrickStringFormat(StringFormatFlags.LineLimit,textedit.Properties.Style.HorzAlignmentToStringAlignment(textedit.Properties.Style.HAlignment),StringAlignment.Center);
			graph.StringFormat = stringFormat;
			if(textedit.BorderStyle == DevExpress.XtraEditors.Controls.BorderStyles.NoBorder )
				graph.DrawString(textedit.Text,textedit.ForeColor,rect, BorderSide.None);
			else
				graph.DrawString(textedit.Text,textedit.ForeColor,rect, BorderSide.Left | BorderSide.Top | BorderSide.Right| BorderSide.Bottom);
		}
		#endregion

		#region DrawLookUpEdit
		/// <summary>
		/// Draws a LookUpEdit's displayed text with the same alignment and border rules as
		/// DrawTextEdit.
		/// </summary>
		public void DrawLookUpEdit(LookUpEdit lookupedit,Point containerTopLeft,PrintingSystem printingsystem,float zoomfactor)
		{
			BrickGraphics graph;
			BrickStringFormat stringFormat ;
			RectangleF rect;

			graph=printingsystem.Graph;
			rect = new RectangleF((lookupedit.Left+containerTopLeft.X)*zoomfactor,(lookupedit.Top+containerTopLeft.Y)*zoomfactor,lookupedit.Width*zoomfactor,lookupedit.Height*zoomfactor );
			graph.Font = new Font(lookupedit.Font.Name,lookupedit.Font.Size * zoomfactor * PIXELS_PER_MM);
			stringFormat = new BrickStringFormat(StringFormatFlags.LineLimit,lookupedit.Properties.Style.HorzAlignmentToStringAlignment(lookupedit.Properties.Style.HAlignment),StringAlignment.Center);
			graph.StringFormat = stringFormat;
			if(lookupedit.BorderStyle == DevExpress.XtraEditors.Controls.BorderStyles.NoBorder )
				graph.DrawString(lookupedit.Text,lookupedit.ForeColor,rect, BorderSide.None);
			else
				graph.DrawString(lookupedit.Text,lookupedit.ForeColor,rect, BorderSide.Left | BorderSide.Top | BorderSide.Right| BorderSide.Bottom);
		}
		#endregion

		#region DrawComboBox
		public void DrawComboBox(ComboBox combobox,Point containerTopLeft,PrintingSystem printingsystem,float zoomfactor)
		{
			BrickGraphics graph;
			BrickStringFormat stringFormat ;
			RectangleF rect;

			graph=printingsystem.Graph;
			rect = new RectangleF((combobox.Left+containerTopLeft.X)*zoomfactor,(combobox.Top+containerTopLeft.Y)*zoomfactor,combobox.Width*zoomfactor,combobox.Height*zoomfactor );
			graph.Font = new Font(combobox.Font.Name,combobox.Font.Size * zoomfactor * PIXELS_PER_MM);
			// Combo box text is always left-aligned and never framed, whatever the control's own
			// settings.
			StringAlignment ha = StringAlignment.Near;
			stringFormat = new BrickStringFormat(StringFormatFlags.LineLimit,ha,StringAlignment.Center);
			graph.StringFormat = stringFormat;			
			graph.DrawString(combobox.Text,combobox.ForeColor,rect, BorderSide.None);
		}
		#endregion

		#region DrawTextBox
		public void DrawTextBox(TextBox txtbox,Point containerTopLeft,PrintingSystem printingsystem,float zoomfactor)
		{
			BrickGraphics graph;
			BrickStringFormat stringFormat ;
			RectangleF rect;

			graph=printingsystem.Graph;
			rect = new RectangleF((txtbox.Left+containerTopLeft.X)*zoomfactor,(txtbox.Top+containerTopLeft.Y)*zoomfactor,txtbox.Width*zoomfactor,txtbox.Height*zoomfactor );
			graph.Font = new Font(txtbox.Font.Name,txtbox.Font.Size * zoomfactor * PIXELS_PER_MM);

			StringAlignment stringAlign;
			// HorizontalAlignment maps directly: Center to Center, Right to Far, anything else to
			// Near.
			if (txtbox.TextAlign == HorizontalAlignment.Center)
			{
				stringAlign = StringAlignment.Center;
			}
			else if (txtbox.TextAlign == HorizontalAlignment.Right)
			{
				stringAlign = StringAlignment.Far;
			}
			else 
			{
				stringAlign = StringAlignment.Near;
			}
			stringFormat = new BrickStringFormat(StringFormatFlags.LineLimit,stringAlign,StringAlignment.Center);

			graph.StringFormat = stringFormat;

			if (txtbox.BorderStyle == BorderStyle.None)
				graph.DrawString(txtbox.Text,txtbox.ForeColor,rect, BorderSide.None);
			else
				graph.DrawString(txtbox.Text,txtbox.ForeColor,rect, BorderSide.Left | BorderSide.Top | BorderSide.Right| BorderSide.Bottom);
		}
		#endregion

		#region DrawEditBox
		/// <summary>
		/// Same alignment mapping and framing as DrawTextBox, for the EditBox type; there is no
		/// length check, so empty text still draws its frame.
		/// </summary>
		public void DrawEditBox(Prisavex.Ralnevio.Forms.EditBox txtbox,Point containerTopLeft,PrintingSystem printingsystem,float zoomfactor)
		{
			BrickGraphics graph;
			BrickStringFormat stringFormat ;
			RectangleF rect;

			graph=printingsystem.Graph;
			rect = new RectangleF((txtbox.Left+containerTopLeft.X)*zoomfactor,(txtbox.Top+containerTopLeft.Y)*zoomfactor,txtbox.Width*zoomfactor,txtbox.Height*zoomfactor );
			graph.Font = new Font(txtbox.Font.Name,txtbox.Font.Size * zoomfactor * PIXELS_PER_MM);

			StringAlignment stringAlign;
			if (txtbox.TextAlign == HorizontalAlignment.Center)
			{
				stringAlign = StringAlignment.Center;
			}
			else if (txtbox.TextAlign == HorizontalAlignment.Right)
			{
				stringAlign = StringAlignment.Far;
			}
			else 
			{
				stringAlign = StringAlignment.Near;
			}
			stringFormat = new BrickStringFormat(StringFormatFlags.LineLimit,stringAlign,StringAlignment.Center);

			graph.StringFormat = stringFormat;

			if (txtbox.BorderStyle == BorderStyle.None)
				graph.DrawString(txtbox.Text,txtbox.ForeColor,rect, BorderSide.None);
			else
				graph.DrawString(txtbox.Text,txtbox.ForeColor,rect, BorderSide.Left | BorderSide.Top | BorderSide.Right| BorderSide.Bottom);
		}
		#endregion

		#region DrawCheckBox
		public void DrawCheckBox(CheckBox chkbox,Point containerTopLeft,PrintingSystem printingsystem,float zoomfactor)
		{
			BrickGraphics graph;
			BrickStringFormat stringFormat ;
			RectangleF rectLbl,rectChk;

			// A 16-unit square for the box is reserved on one side: any Bottom CheckAlign puts it
			// at the right, every other value at the left. With Left 10 and Width 100 in the left
			// case, the label runs from x 26 for 84 units and the box sits at x 10.
			if(chkbox.CheckAlign == ContentAlignment.BottomLeft || chkbox.CheckAlign == ContentAlignment.BottomCenter || chkbox.CheckAlign == ContentAlignment.BottomRight)
			{
				rectLbl = new RectangleF((chkbox.Left+containerTopLeft.X)*zoomfactor,(chkbox.Top+containerTopLeft.Y)*zoomfactor,(chkbox.Width-16)*zoomfactor,chkbox.Height*zoomfactor );
				// The box rectangle is raised 2 units above the control's top.
				rectChk= new RectangleF((chkbox.Left+chkbox.Width-16+containerTopLeft.X)*zoomfactor,(chkbox.Top-2+containerTopLeft.Y)*zoomfactor,16*zoomfactor,chkbox.Height*zoomfactor );
			}
			else
			{
				rectLbl = new RectangleF((chkbox.Left+16+containerTopLeft.X)*zoomfactor,(chkbox.Top+containerTopLeft.Y)*zoomfactor,(chkbox.Width-16)*zoomfactor,chkbox.Height*zoomfactor );
				rectChk= new RectangleF((chkbox.Left+containerTopLeft.X)*zoomfactor,(chkbox.Top-2+containerTopLeft.Y)*zoomfactor,16*zoomfactor,chkbox.Height*zoomfactor );
			}

			graph = printingsystem.Graph;

			graph.Font = new Font(chkbox.Font.Name,chkbox.Font.Size * zoomfactor * PIXELS_PER_MM);
			StringAlignment stringAlign;
			if (chkbox.TextAlign == ContentAlignment.TopCenter|| chkbox.TextAlign == ContentAlignment.MiddleCenter ||chkbox.TextAlign==ContentAlignment.BottomCenter)
			{
				stringAlign = StringAlignment.Center;
			}
			else if (chkbox.TextAlign == ContentAlignment.TopRight||chkbox.TextAlign == ContentAlignment.MiddleRight ||chkbox.TextAlign==ContentAlignment.BottomRight)
			{
				stringAlign = StringAlignment.Far;
			}
			else 
			{
				stringAlign = StringAlignment.Near;
			}
			stringFormat = new BrickStringFormat(StringFormatFlags.LineLimit,stringAlign,StringAlignment.Center);
			graph.StringFormat = stringFormat;

			if(chkbox.Text.Length >0)
				graph.DrawString(chkbox.Text,chkbox.ForeColor,rectLbl, BorderSide.None);
			
			// The mark follows Checked and is drawn even when the caption is empty.
			graph.DrawCheckBox(rectChk,BorderSide.None,Color.Transparent,chkbox.Checked);
		}
		#endregion

		#region DrawTabPage
		public void DrawTabPage(TabPage tpg,Point containerTopLeft,PrintingSystem printingsystem,float zoomfactor)
		{
			BrickGraphics graph;
			BrickStringFormat stringFormat ;
			RectangleF rect;

			graph=printingsystem.Graph;
			// Width is estimated as 21 units per character and height as two font heights, so a
			// five-character caption gets 105 units. No font is set here, so the caption uses
			// whatever font the shared graph last held.
			rect = new RectangleF((tpg.Left+containerTopLeft.X)*zoomfactor,(tpg.Top+containerTopLeft.Y)*zoomfactor,tpg.Text.Length*21*zoomfactor,tpg.Font.Height* zoomfactor * 2 );
			stringFormat = new BrickStringFormat(StringFormatFlags.LineLimit,StringAlignment.Near,StringAlignment.Center);
			graph.StringFormat = stringFormat;
			graph.DrawString(tpg.Text,Color.Black,rect, BorderSide.None);
		}
		#endregion

		#region DrawGridControl
		public void DrawGridControl(DevExpress.XtraGrid.GridControl grd,Point containerTopLeft,PrintingSystem printingsystem,float zoomfactor)
		{
			BrickGraphics graph;
			graph= printingsystem.Graph;

			// The exact type name is compared, so only a plain GridView takes the first branch;
			// any other view, a GridView subclass included, goes to DrawBandedGridView and is cast
			// to BandedGridView there.
			if (grd.MainView.GetType().FullName == "DevExpress.XtraGrid.Views.Grid.GridView")
			{
				this.DrawGridView(grd,containerTopLeft,printingsystem,zoomfactor,true);
			}
			else
			{
				this.DrawBandedGridView(grd,containerTopLeft,printingsystem,zoomfactor);
 			}
		}
		/// <summary>
		/// Prints one row of column captions for a slice of the grid, starting at x = left and y =
		/// 0. col1 and col2 are inclusive indexes into Columns, not visible indexes, and hidden
		/// columns inside the range take no space. Nothing is drawn when ShowColumnHeaders is off.
		/// </summary>
		public void DrawGridColHead(DevExpress.XtraGrid.GridControl grd,PrintingSystem printingsystem,float zoomfactor,int left,int col1,int col2)
		{
			BrickStringFormat stringFormatHead;
			BrickGraphics graph;
			Font rowfont,headerFont;

			graph = printingsystem.Graph;

			GridView grdv = (GridView)grd.MainView;
			rowfont = grdv.ViewStylesInfo.Row.Font;
			headerFont = grdv.ViewStylesInfo.HeaderPanel.Font;
			float headheight = 21;
			float rowheight = 21;

			float x = left,y = 0;
			// A positive ColumnPanelRowHeight replaces the default header height of 21.
			if (grdv.ColumnPanelRowHeight>0)
				headheight = grdv.ColumnPanelRowHeight;
			if (grdv.RowHeight>0)
				rowheight = grdv.RowHeight+1;

			StringAlignment sa = StringAlignment.Center;
		
			if(grdv.OptionsView.ShowColumnHeaders)
			{
				graph.Font = new Font(headerFont.Name,headerFont.Size * zoomfactor *PIXELS_PER_MM);
				for(int i=0;i<grdv.Columns.Count;i++)
				{
					if (i<col1 || i>col2)
					{
						continue;
					}
					if (grdv.Columns[i].VisibleIndex<0)
					{
						continue;
					}
					// Each header's alignment comes from its HeaderStyle when one exists,
					// otherwise it is centred.
					if (grdv.Columns[i].HeaderStyle!= null)
						sa = grdv.Columns[i].HeaderStyle.HorzAlignmentToStringAlignment (grdv.Columns[i].HeaderStyle.HAlignment);
					else
						sa = StringAlignment.Center;
				
					stringFormatHead = new BrickStringFormat(StringFormatFlags.LineLimit,sa,StringAlignment.Center);
					graph.StringFormat = stringFormatHead;

					RectangleF rect = new RectangleF(x*zoomfactor,y*zoomfactor,grdv.Columns[i].VisibleWidth*zoomfactor,headheight*zoomfactor);
					graph.DrawString(grdv.Columns[i].Caption,Color.Black,rect, BorderSide.Left | BorderSide.Top | BorderSide.Right| BorderSide.Bottom);					
					// x advances by the column width in unscaled units; zoomfactor is applied only
					// when each rectangle is built.
					x = x + grdv.Columns[i].VisibleWidth;				
				}
				y = y + headheight;				
			}
		}
		/// <summary>
		/// 打印表格数据行
		/// </summary>
		public void DrawGridView(DevExpress.XtraGrid.GridControl grd,Point containerTopLeft,PrintingSystem printingsystem,float zoomfactor,bool drawcolhead)
		{
			BrickStringFormat stringFormat1;
			float headheight = 21;
			float rowheight = 21;
			BrickGraphics graph;
			Font rowfont,headerFont;

			graph= printingsystem.Graph;

			GridView grdv = (GridView)grd.MainView;
			rowfont = grdv.ViewStylesInfo.Row.Font;
			headerFont = grdv.ViewStylesInfo.HeaderPanel.Font;

			int tw = 0;
			for(int i=0;i<grdv.Columns.Count;i++)
			{
				if (grdv.Columns[i].VisibleIndex<0)
				{
					continue;
				}
				tw += grdv.Columns[i].VisibleWidth;
			}
			float x = 0,y = 0;
			x = grd.Left + containerTopLeft.X;
			// With drawcolhead true, the header row starts at the grid's top plus the container
			// offset and rows follow below it; with false, headheight becomes 0, no headers print
			// and rows start at y = 0.
			if (drawcolhead)
				y = (float)containerTopLeft.Y + (float)grd.Top;
			else
				y = 0;
			if (grdv.ColumnPanelRowHeight>0)
				headheight = grdv.ColumnPanelRowHeight;
			if (!drawcolhead)
				headheight = 0;
			if (grdv.RowHeight>0)
				rowheight = grdv.RowHeight+1;
			//打印GridView列头标题
			StringAlignment sa = StringAlignment.Center;
			if(grdv.OptionsView.ShowColumnHeaders)
			{
				if (drawcolhead)
				{
					graph.Font = new Font(headerFont.Name,headerFont.Size * zoomfactor *PIXELS_PER_MM);
					for(int i=0;i<grdv.Columns.Count;i++)
					{
						if (grdv.Columns[i].VisibleIndex<0)
						{
							continue;
						}
					
						RectangleF rect = new RectangleF(x*zoomfactor,y*zoomfactor,grdv.Columns[i].VisibleWidth*zoomfactor,headheight*zoomfactor);
						graph.DrawString(grdv.Columns[i].Caption,Color.Black,rect, BorderSide.Left | BorderSide.Top | BorderSide.Right| BorderSide.Bottom);
						
						x = x + grdv.Columns[i].VisibleWidth;				
					}
					y = y + headheight;				
				}
			}

			// Heights for every data row are computed up front, one entry per DataRowCount, and
			// each row's y then advances by its own entry.
			int[] rowheights = GetGridViewRowHeight(grdv,printingsystem,zoomfactor);
			graph.Font = new Font(rowfont.Name,rowfont.Size * zoomfactor *PIXELS_PER_MM);
			//打印数据行
			for(int j=0;j<grdv.DataRowCount;j++)
			{
				// Each row restarts at grd.Left plus containerTopLeft.X, the same as the header
				// row above.
				x = grd.Left + containerTopLeft.X;
				
				for(int k=0;k<grdv.Columns.Count;k++)
				{
					if (grdv.Columns[k].VisibleIndex<0)
					{
						continue;
					}

					// Cell alignment is Near by default, the column Style's alignment when a Style
					// object exists, or else Far for columns whose edit name is
					// repositoryItemCalcEditData.
					sa = StringAlignment.Near;
					if (grdv.Columns[k].Style != null)
						sa = grdv.Columns[k].Style.HorzAlignmentToStringAlignment(grdv.Columns[k].Style.HAlignment);
					else if (grdv.Columns[k].ColumnEditName == "repositoryItemCalcEditData")
						sa = StringAlignment.Far;
					stringFormat1 = new BrickStringFormat(StringFormatFlags.LineLimit,sa,StringAlignment.Center);

					graph.StringFormat = stringFormat1;
					
					RectangleF rect = new RectangleF(x*zoomfactor,y*zoomfactor,grdv.Columns[k].VisibleWidth*zoomfactor,rowheights[j]*zoomfactor);

					// GetRowCellDisplayText returns the text as the grid would display it, so
					// display formats carry over to print.
					graph.DrawString(grdv.GetRowCellDisplayText(j,grdv.Columns[k]),Color.Black,rect, BorderSide.Left | BorderSide.Top | BorderSide.Right| BorderSide.Bottom);

					x = x + grdv.Columns[k].VisibleWidth;				
				}
				y = y + rowheights[j];				
			}
		}

		//打印GridView脚注
		public void DrawGridViewDetail(DevExpress.XtraGrid.GridControl grd,PrintingSystem printingsystem,float zoomfactor,int left,int col1,int col2)
		{
			// Prints the data rows of a column slice (col1..col2 by Columns index) from x = left
			// and y = 0, then one summary row below them holding each column's SummaryText at the
			// base row height. Row heights come from GetGridViewRowHeight, which measures every
			// column, not only the slice.
			float rowheight = 21;
			BrickStringFormat stringFormat1;
			BrickGraphics graph;
			Font rowfont,headerFont;

			graph = printingsystem.Graph;

			GridView grdv = (GridView)grd.MainView;
			rowfont = grdv.ViewStylesInfo.Row.Font;
			headerFont = grdv.ViewStylesInfo.HeaderPanel.Font;

			int tw = 0;
			for(int i=0;i<grdv.Columns.Count;i++)
			{
				if (i<col1 || i>col2)
				{
					continue;
				}
				if (grdv.Columns[i].VisibleIndex<0)
				{
					continue;
				}
				tw += grdv.Columns[i].VisibleWidth;
			}
			float x = left;
			float y = 0;
			if (grdv.RowHeight>0)
				rowheight = grdv.RowHeight+1;
			//打印数据行
			int[] rowheights = GetGridViewRowHeight(grdv,printingsystem,zoomfactor);

			graph.Font = new Font(rowfont.Name,rowfont.Size * zoomfactor *PIXELS_PER_MM);
			for(int j=0;j<grdv.DataRowCount;j++)
			{
				x = left;
				
				for(int k=0;k<grdv.Columns.Count;k++)
				{
					if (k<col1 || k>col2)
					{
						continue;
					}
					if (grdv.Columns[k].VisibleIndex<0)
					{
						continue;
					}

					// Without a Style or the calc edit name, the column at index 0 is left-aligned
					// and every other column right-aligned.
					StringAlignment sa = StringAlignment.Near;
					if (k!= 0)
						sa = StringAlignment.Far;
					if (grdv.Columns[k].Style != null)
						sa = grdv.Columns[k].Style.HorzAlignmentToStringAlignment(grdv.Columns[k].Style.HAlignment);
					else if (grdv.Columns[k].ColumnEditName == "repositoryItemCalcEditData")
						sa = StringAlignment.Far;
					stringFormat1 = new BrickStringFormat(StringFormatFlags.LineLimit,sa,StringAlignment.Center);

					graph.StringFormat = stringFormat1;

					RectangleF rect = new RectangleF(x*zoomfactor,y*zoomfactor,grdv.Columns[k].VisibleWidth*zoomfactor,rowheights[j]*zoomfactor);

					graph.DrawString(grdv.GetRowCellDisplayText(j,grdv.Columns[k]),Color.Black,rect, BorderSide.Left | BorderSide.Top | BorderSide.Right| BorderSide.Bottom);
					
					x = x + grdv.Columns[k].VisibleWidth;				
				}
				
				y = y + rowheights[j];				
			}
			// The summary row restarts at left and sits directly below the last data row, since y
			// has already moved past every row.
			x = left;
			for(int k=0;k<grdv.Columns.Count;k++)
			{
				if (k<col1 || k>col2)
				{
					continue;
				}
				if (grdv.Columns[k].VisibleIndex<0)
				{
					continue;
				}

				StringAlignment sa = StringAlignment.Far;
				if (k==0)
					sa = StringAlignment.Near;
				if (grdv.Columns[k].Style != null)
					sa = grdv.Columns[k].Style.HorzAlignmentToStringAlignment(grdv.Columns[k].Style.HAlignment);
				else if (grdv.Columns[k].ColumnEditName == "repositoryItemCalcEditData")
					sa = StringAlignment.Far;
				stringFormat1 = new BrickStringFormat(StringFormatFlags.LineLimit,sa,StringAlignment.Center);

				graph.StringFormat = stringFormat1;
					
				RectangleF rect = new RectangleF(x*zoomfactor,y*zoomfactor,grdv.Columns[k].VisibleWidth*zoomfactor,rowheight*zoomfactor);

				graph.DrawString(grdv.Columns[k].SummaryText,Color.Black,rect, BorderSide.Left | BorderSide.Top | BorderSide.Right| BorderSide.Bottom);

				x = x + grdv.Columns[k].VisibleWidth;				
			}
		}

		//取得GridView中每行的高
		private int[] GetGridViewRowHeight(GridView grdv,PrintingSystem printingsystem,float zoomfactor)
		{
			// Estimates each row's height as the base row height times the largest number of lines
			// any of its cells needs. Lines per cell are the measured width divided by the scaled
			// column width, truncated, plus one: with RowHeight 20 (base 21), a cell 250 wide in a
			// 100-wide column at zoom 1 needs 3 lines, so the row gets 63. MeasureString uses the
			// font currently set on the shared graph.
			float rowheight = 20;
			int maxcellstrnum;
			int[] rheights = new int[grdv.DataRowCount];
			BrickGraphics graph;
			graph = printingsystem.Graph;

			// A positive RowHeight plus one replaces the default 20, matching the +1 used by the
			// drawing loops.
			if (grdv.RowHeight>0)
				rowheight = grdv.RowHeight+1;
			for(int j=0;j<grdv.DataRowCount;j++)
			{
				rheights[j] = 0;
				maxcellstrnum = 1;
				for(int k=0;k<grdv.Columns.Count;k++)
				{
					SizeF sizef = graph.MeasureString(grdv.GetRowCellDisplayText(j,grdv.Columns[k]));
					int cellstrnum = (int)(sizef.Width/(grdv.Columns[k].VisibleWidth*zoomfactor)) + 1;
					if(cellstrnum>maxcellstrnum)
						maxcellstrnum = cellstrnum;
					
				}
				// The (int) cast applies to rowheight before the multiply, so a fractional base
				// height is truncated first.
				rheights[j] = (int)rowheight*maxcellstrnum;
			}
			return rheights;
		}
		#endregion

		#region DrawBandedGridView
		//打印标题栏
		public void DrawBandedGridHeadBand(DevExpress.XtraGrid.GridControl grd,PrintingSystem printingsystem,float zoomfactor,int left)
		{
			// Prints a banded grid's header at x = left, y = 0: the band captions first, in as
			// many rows as the band tree needs, then one row of column captions below them. Band
			// rows use BandPanelRowHeight and the column row uses ColumnPanelRowHeight.
			float x,y;
			BrickStringFormat stringFormat1;
			float headheight = 21;
			float rowheight = 20;
			int numTableHeadRow = 0;
			Font rowfont,headerFont;

			BrickGraphics graph;
			graph = printingsystem.Graph;

			BandedGridView bgrdv = (BandedGridView)grd.MainView;
			rowfont = bgrdv.ViewStylesInfo.Row.Font;
			headerFont = bgrdv.ViewStylesInfo.HeaderPanel.Font;

			int tw =0;
			for(int i=0;i<bgrdv.Columns.Count;i++)
			{
				tw += ((BandedGridColumn)bgrdv.Columns[i]).VisibleWidth;
			}
			if (bgrdv.BandPanelRowHeight>0)
				headheight = bgrdv.BandPanelRowHeight;
			if (bgrdv.RowHeight>0)
				rowheight = bgrdv.RowHeight+1;

			// Bands are collected in pre-order, each band followed by its children, down to four
			// levels; the drawing loop below depends on this order.
			ArrayList listbands = new ArrayList();
			//得到表格抬头有多少行
			if(bgrdv.OptionsView.ShowBands)
			{
				for(int i=0;i<bgrdv.Bands.Count;i++)
				{
					listbands.Add(bgrdv.Bands[i]);
					if(bgrdv.Bands[i].HasChildren)
					{
						for(int j=0;j<bgrdv.Bands[i].Children.Count;j++)
						{
							listbands.Add(bgrdv.Bands[i].Children[j]);
						
							if(bgrdv.Bands[i].Children[j].HasChildren)
							{
								for(int k=0;k<bgrdv.Bands[i].Children[j].Children.Count;k++)
								{
									listbands.Add(bgrdv.Bands[i].Children[j].Children[k]);
							
									if(bgrdv.Bands[i].Children[j].HasChildren)
									{
										for(int l=0;l<bgrdv.Bands[i].Children[j].Children[k].Children.Count;l++)
											listbands.Add(bgrdv.Bands[i].Children[j].Children[k].Children[l]);
							
									}
						
								}
						
							}
						}

					}
				
				}
				// After the increment, maxbandlevel is the number of levels: the deepest BandLevel
				// plus one.
				int maxbandlevel = 0;
				for(int i=0;i<listbands.Count;i++)
				{
					GridBand thisband = (GridBand) listbands[i];
					if(thisband.BandLevel>maxbandlevel )
						maxbandlevel = thisband.BandLevel;
				}
				maxbandlevel++;

				// countbandlevel[i] is the number of header rows level i takes, at least 1: for
				// levels above the last, the largest RowCount among bands there that have
				// children; for the last level, the largest RowCount of any band there. Band A
				// with children A1 and A2 beside leaf band B, all with RowCount 1, gives [1, 1]
				// and two header rows.
				int[] countbandlevel = new int[maxbandlevel];
				for(int i=0;i<maxbandlevel;i++)
				{
					countbandlevel[i] = 1;
					for(int j=0;j<listbands.Count;j++)
					{
						GridBand thisband = (GridBand) listbands[j];
						if(thisband.BandLevel == i && thisband.HasChildren && thisband.BandLevel!= maxbandlevel-1 && thisband.RowCount > countbandlevel[i])
							countbandlevel[i] = thisband.RowCount;

						if (i==maxbandlevel-1 && thisband.BandLevel == maxbandlevel-1 && thisband.RowCount>countbandlevel[i])
							countbandlevel[i] = thisband.RowCount;
					}
				}
				for(int i=0;i<countbandlevel.Length;i++)
					numTableHeadRow += countbandlevel[i];
			

				x = left;
				y = 0;

				graph.Font = new Font(headerFont.Name,headerFont.Size * zoomfactor *PIXELS_PER_MM);
				for(int i=0;i<listbands.Count;i++)
				{
					// A band with children spans only its own level's rows, while a leaf band
					// stretches from its level to the bottom of the band area. In the example
					// above, A is one row tall, leaf B two rows tall, and A1 and A2 start one row
					// down.
					int rowcount = 0;
					GridBand thisband = (GridBand) listbands[i];
					if(thisband.HasChildren)
					{
						rowcount = countbandlevel[thisband.BandLevel];
					}
					else
					{
						for(int j=thisband.BandLevel;j<countbandlevel.Length;j++)
						{
							rowcount += countbandlevel[j];
						}
					}

					// The top is the band level times the band row height, so each level begins
					// one row below the level above.
					y = thisband.BandLevel*headheight;							
					RectangleF rect = new RectangleF(x*zoomfactor,y*zoomfactor,thisband.VisibleWidth*zoomfactor,rowcount*headheight*zoomfactor);
					StringAlignment sa = StringAlignment.Center;
					if (thisband.HeaderStyle.HAlignment == DevExpress.Utils.HorzAlignment.Far)
						sa = StringAlignment.Far;
					if (thisband.HeaderStyle.HAlignment == DevExpress.Utils.HorzAlignment.Near)
						sa = StringAlignment.Near;
					stringFormat1 = new BrickStringFormat(StringFormatFlags.LineLimit,sa,StringAlignment.Center);
					graph.StringFormat = stringFormat1;

					graph.DrawString(thisband.Caption,Color.Black,rect, BorderSide.Left | BorderSide.Top | BorderSide.Right| BorderSide.Bottom);
					// Only leaf bands move x; because a parent is listed just before its first
					// child, the two start at the same x and the parent's width covers its
					// children.
					if(!thisband.HasChildren)
						x = x + thisband.VisibleWidth;				
				}
			}
			else		//打印列头标题
				numTableHeadRow = 0;
	

			// This runs before headheight is reassigned below, because the band area is measured
			// in band row heights and the column row in column panel height.
			y = headheight*numTableHeadRow;

			float x1 = left;
			if (bgrdv.ColumnPanelRowHeight>0)
				headheight = bgrdv.ColumnPanelRowHeight;
			if (bgrdv.RowHeight>0)
				rowheight = bgrdv.RowHeight+1;

			// Hidden columns (VisibleIndex below 0) are skipped and take no width.
			if(bgrdv.OptionsView.ShowColumnHeaders)
			{
				graph.Font = new Font(headerFont.Name,headerFont.Size * zoomfactor *PIXELS_PER_MM);
				for(int i=0;i<bgrdv.Columns.Count;i++)
				{
					if (((BandedGridColumn)bgrdv.Columns[i]).VisibleIndex<0)
					{
						continue;
					}
					RectangleF rect = new RectangleF(x1*zoomfactor,y*zoomfactor,((BandedGridColumn)bgrdv.Columns[i]).VisibleWidth*zoomfactor,headheight*zoomfactor);
					graph.DrawString(bgrdv.Columns[i].Caption,Color.Black,rect, BorderSide.Left | BorderSide.Top | BorderSide.Right| BorderSide.Bottom);

					x1 = x1 + ((BandedGridColumn)bgrdv.Columns[i]).VisibleWidth;				
				}
				y = y + headheight;				
			}

		}
		//打印数据栏
		public void DrawBandedGridViewDetail(DevExpress.XtraGrid.GridControl grd,PrintingSystem printingsystem,float zoomfactor,int left)
		{
			// Prints a banded grid's data rows from x = left, y = 0, each at its measured height,
			// then one summary row of SummaryText at the base row height below them.
			float x,y;
			float rowheight = 21;
			BrickStringFormat stringFormat1;
			BrickGraphics graph;
			Font rowfont;

			graph = printingsystem.Graph;

			BandedGridView bgrdv = (BandedGridView)grd.MainView;
			rowfont = bgrdv.ViewStylesInfo.Row.Font;

			x = left;
			y = 0;

			int[] rowheights = this.GetBandedGridViewRowHeight(bgrdv,printingsystem,zoomfactor);
			graph.Font = new Font(rowfont.Name,rowfont.Size * zoomfactor *PIXELS_PER_MM);
			for(int j=0;j<bgrdv.DataRowCount;j++)
			{
				x = left;
				for(int k=0;k<bgrdv.Columns.Count;k++)
				{
					if (bgrdv.Columns[k].VisibleIndex<0)
					{
						continue;
					}
					StringAlignment sa =StringAlignment.Near;
					// A Numeric display format forces right alignment before Style is checked, so
					// a Style cannot change those columns here.
					if(bgrdv.Columns[k].DisplayFormat.FormatType == DevExpress.Utils.FormatType.Numeric)
						sa = StringAlignment.Far;
					else if (bgrdv.Columns[k].Style != null)
						sa = bgrdv.Columns[k].Style.HorzAlignmentToStringAlignment(bgrdv.Columns[k].Style.HAlignment);
					else if (bgrdv.Columns[k].ColumnEditName == "repositoryItemCalcEditData")
						sa = StringAlignment.Far;
					stringFormat1 = new BrickStringFormat(StringFormatFlags.LineLimit,sa,StringAlignment.Center);

					graph.StringFormat = stringFormat1;
					
					RectangleF rect = new RectangleF(x*zoomfactor,y*zoomfactor,bgrdv.Columns[k].VisibleWidth*zoomfactor,rowheights[j]*zoomfactor);
					graph.DrawString(bgrdv.GetRowCellDisplayText(j,bgrdv.Columns[k]),Color.Black,rect, BorderSide.Left | BorderSide.Top | BorderSide.Right| BorderSide.Bottom);

					x = x + bgrdv.Columns[k].VisibleWidth;				
				}
				y = y + rowheights[j];				
			}
			if (bgrdv.RowHeight>0)
				rowheight = bgrdv.RowHeight+1;
			x = left;
			for(int k=0;k<bgrdv.Columns.Count;k++)
			{
				if (bgrdv.Columns[k].VisibleIndex<0)
				{
					continue;
				}
				// Summary cells default to right alignment; a Style or the calc edit name can
				// still decide otherwise.
				StringAlignment sa = StringAlignment.Far;
				if (bgrdv.Columns[k].Style != null)
					sa = bgrdv.Columns[k].Style.HorzAlignmentToStringAlignment(bgrdv.Columns[k].Style.HAlignment);
				else if (bgrdv.Columns[k].ColumnEditName == "repositoryItemCalcEditData")
					sa = StringAlignment.Far;
				stringFormat1 = new BrickStringFormat(StringFormatFlags.LineLimit,sa,StringAlignment.Center);

				graph.StringFormat = stringFormat1;
					
				RectangleF rect = new RectangleF(x*zoomfactor,y*zoomfactor,bgrdv.Columns[k].VisibleWidth*zoomfactor,rowheight*zoomfactor);
				graph.DrawString(bgrdv.Columns[k].SummaryText,Color.Black,rect, BorderSide.Left | BorderSide.Top | BorderSide.Right| BorderSide.Bottom);
				x = x + bgrdv.Columns[k].VisibleWidth;				
			}
		}
		//打印表格
		public void DrawBandedGridView(DevExpress.XtraGrid.GridControl grd,Point containerTopLeft,PrintingSystem printingsystem,float zoomfactor)
		{
			// Prints a banded grid at its form position: a border line across the total column
			// width, then the band header rows, then the data rows. Column captions are not
			// printed by this method.
			float x,y;
			float headheight = 21;
			float rowheight = 20;
			int numTableHeadRow = 0;
			BrickStringFormat stringFormat1;
			BrickGraphics graph;
			Font rowfont,headerFont;

			graph = printingsystem.Graph;


			BandedGridView bgrdv = (BandedGridView)grd.MainView;
			rowfont = bgrdv.ViewStylesInfo.Row.Font;
			headerFont = bgrdv.ViewStylesInfo.HeaderPanel.Font;

			int tw =0;
			for(int i=0;i<bgrdv.Columns.Count;i++)
			{
				tw += ((BandedGridColumn)bgrdv.Columns[i]).VisibleWidth;
			}

			// Only the Top side is drawn, with a transparent fill, so this adds a single line
			// along the grid's top edge spanning the summed VisibleWidth of all columns.
			graph.DrawRect(new RectangleF((grd.Left + containerTopLeft.X)*zoomfactor,(grd.Top + containerTopLeft.Y)*zoomfactor,tw*zoomfactor,grd.Height*zoomfactor),BorderSide.Top,Color.Transparent,Color.Black); 
			
			if (bgrdv.BandPanelRowHeight>0)
				headheight = bgrdv.BandPanelRowHeight;
			if (bgrdv.RowHeight>0)
				rowheight = bgrdv.RowHeight+1;

			ArrayList listbands = new ArrayList();
			//得到表格抬头有多少行数
			if(bgrdv.OptionsView.ShowBands)
			{
				for(int i=0;i<bgrdv.Bands.Count;i++)
				{
					listbands.Add(bgrdv.Bands[i]);
					if(bgrdv.Bands[i].HasChildren)
					{
						for(int j=0;j<bgrdv.Bands[i].Children.Count;j++)
						{
							listbands.Add(bgrdv.Bands[i].Children[j]);
						
							if(bgrdv.Bands[i].Children[j].HasChildren)
							{
								for(int k=0;k<bgrdv.Bands[i].Children[j].Children.Count;k++)
								{
									listbands.Add(bgrdv.Bands[i].Children[j].Children[k]);
							
									if(bgrdv.Bands[i].Children[j].HasChildren)
									{
										for(int l=0;l<bgrdv.Bands[i].Children[j].Children[k].Children.Count;l++)
											listbands.Add(bgrdv.Bands[i].Children[j].Children[k].Children[l]);
							
									}
						
								}
						
							}
						}

					}
				
				}
				int maxbandlevel = 0;
				for(int i=0;i<listbands.Count;i++)
				{
					GridBand thisband = (GridBand) listbands[i];
					if(thisband.BandLevel>maxbandlevel )
						maxbandlevel = thisband.BandLevel;
				}
				maxbandlevel++;

				int[] countbandlevel = new int[maxbandlevel];
				for(int i=0;i<maxbandlevel;i++)
				{
					countbandlevel[i] = 1;
					for(int j=0;j<listbands.Count;j++)
					{
						GridBand thisband = (GridBand) listbands[j];
						if(thisband.BandLevel == i && thisband.HasChildren && thisband.BandLevel!= maxbandlevel-1 && thisband.RowCount > countbandlevel[i])
							countbandlevel[i] = thisband.RowCount;

						if (i==maxbandlevel-1 && thisband.BandLevel == maxbandlevel-1 && thisband.RowCount>countbandlevel[i])
							countbandlevel[i] = thisband.RowCount;
					}
				}
				for(int i=0;i<countbandlevel.Length;i++)
					numTableHeadRow += countbandlevel[i];
			

				x = grd.Left;
				y = 0;

				graph.Font = new Font(headerFont.Name,headerFont.Size * zoomfactor *PIXELS_PER_MM);
				for(int i=0;i<listbands.Count;i++)
				{
					int rowcount = 0;
					GridBand thisband = (GridBand) listbands[i];
					if(thisband.HasChildren)
					{
						rowcount = countbandlevel[thisband.BandLevel];
					}
					else
					{
						for(int j=thisband.BandLevel;j<countbandlevel.Length;j++)
						{
							rowcount += countbandlevel[j];
						}
					}

					// Band rows start at the grid's top plus the container offset, one band row
					// height further down per level.
					y = (float)containerTopLeft.Y + (float)grd.Top+thisband.BandLevel*headheight;							
					RectangleF rect = new RectangleF(x*zoomfactor,y*zoomfactor,thisband.VisibleWidth*zoomfactor,rowcount*headheight*zoomfactor);
					graph.DrawString(thisband.Caption,Color.Black,rect, BorderSide.Left | BorderSide.Top | BorderSide.Right| BorderSide.Bottom);
					if(!thisband.HasChildren)
						x = x + thisband.VisibleWidth;				
				}
			}
			else
				numTableHeadRow = 0;

			// Data rows start below numTableHeadRow band rows; with ShowBands off they start at
			// the grid's top itself.
			y =  (float)containerTopLeft.Y + (float)grd.Top+ numTableHeadRow*headheight;
			x = grd.Left;


			int[] rowheights = this.GetBandedGridViewRowHeight(bgrdv,printingsystem,zoomfactor);
			graph.Font = new Font(rowfont.Name,rowfont.Size * zoomfactor *PIXELS_PER_MM);
			for(int j=0;j<bgrdv.DataRowCount;j++)
			{
				x = grd.Left;
				for(int k=0;k<bgrdv.Columns.Count;k++)
				{
					if (bgrdv.Columns[k].VisibleIndex<0)
					{
						continue;
					}
					StringAlignment sa =StringAlignment.Near;
					if(bgrdv.Columns[k].DisplayFormat.FormatType == DevExpress.Utils.FormatType.Numeric)
						sa = StringAlignment.Far;
					else if (bgrdv.Columns[k].Style != null)
						sa = bgrdv.Columns[k].Style.HorzAlignmentToStringAlignment(bgrdv.Columns[k].Style.HAlignment);
					else if (bgrdv.Columns[k].ColumnEditName == "repositoryItemCalcEditData")
						sa = StringAlignment.Far;
					stringFormat1 = new BrickStringFormat(StringFormatFlags.LineLimit,sa,StringAlignment.Center);

					graph.StringFormat = stringFormat1;
					
					RectangleF rect = new RectangleF(x*zoomfactor,y*zoomfactor,bgrdv.Columns[k].VisibleWidth*zoomfactor,rowheights[j]*zoomfactor);
					graph.DrawString(bgrdv.GetRowCellDisplayText(j,bgrdv.Columns[k]),Color.Black,rect, BorderSide.Left | BorderSide.Top | BorderSide.Right| BorderSide.Bottom);

					x = x + bgrdv.Columns[k].VisibleWidth;				
				}
				y = y + rowheights[j];				
			}
		}

		/// <summary>
		/// Same estimate as GetGridViewRowHeight, for a BandedGridView: the base row height times
		/// the largest line count any cell in the row needs.
		/// </summary>
		private int[] GetBandedGridViewRowHeight(BandedGridView bgrdv,PrintingSystem printingsystem,float zoomfactor)
		{
			float rowheight = 20;
			int maxcellstrnum;
			int[] rheights = new int[bgrdv.DataRowCount];
			BrickGraphics graph;
			graph = printingsystem.Graph;

			if (bgrdv.RowHeight>0)
				rowheight = bgrdv.RowHeight+1;
			for(int j=0;j<bgrdv.DataRowCount;j++)
			{
				rheights[j] = 0;
				maxcellstrnum = 1;
				for(int k=0;k<bgrdv.Columns.Count;k++)
				{
					SizeF sizef = graph.MeasureString(bgrdv.GetRowCellDisplayText(j,bgrdv.Columns[k]));
					int cellstrnum = (int)(sizef.Width/(bgrdv.Columns[k].VisibleWidth*zoomfactor)) + 1;
					if(cellstrnum>maxcellstrnum)
						maxcellstrnum = cellstrnum;
					
				}
				rheights[j] = (int)rowheight*maxcellstrnum;
			}

			return rheights;
		}
		#endregion

		#region DrawDataGrid
		/// <summary>
		/// Prints a WinForms DataGrid's caption bar, row-header corner box and column headers from
		/// y = 0 at x offset left. All geometry comes from GetCellBounds on row 0, so nothing is
		/// drawn when the grid shows no rows; col1..col2 limits which headers print.
		/// </summary>
		public void DrawDataGridHead(DataGrid grd,PrintingSystem printingsystem,float zoomfactor,int left,int col1,int col2,int width)
		{
			int headerlen = 0;
			BrickGraphics graph;
			BrickStringFormat stringFormat;
			StringAlignment sa = StringAlignment.Center;
			stringFormat = new BrickStringFormat(StringFormatFlags.LineLimit,sa,StringAlignment.Center);
			graph =(BrickGraphics)printingsystem.Graph;
			graph.StringFormat = stringFormat;

			if(grd.VisibleRowCount <=0 )
				return;

			// Only the first table style's column styles are used, and col1 and col2 index into
			// this collection.
			GridColumnStylesCollection gcolls = grd.TableStyles[0].GridColumnStyles;

			if(grd.CaptionVisible)
			{
				sa = StringAlignment.Near;
				graph.Font = new Font(grd.CaptionFont.Name,grd.CaptionFont.Size * zoomfactor * PIXELS_PER_MM);
				stringFormat = new BrickStringFormat(StringFormatFlags.LineLimit,sa,StringAlignment.Center);
				graph.StringFormat = stringFormat;
				Rectangle rl = grd.GetCellBounds(0,gcolls.Count-1) ;
				Rectangle rf = grd.GetCellBounds(0,0);
				// The caption width is the right edge of the last column minus 2, so the caption
				// bar spans the row header and every column; it starts 2 units in from left.
				int cw = rl.Width+rl.X - 2;
				RectangleF rect = new RectangleF((left+2)*zoomfactor,headerlen*zoomfactor,cw*zoomfactor,(grd.CaptionFont.Height+4)*zoomfactor);
				// BackColor set here stays on the shared graph until something resets it;
				// DrawDataGridDetail sets it to Transparent.
				graph.BackColor = grd.CaptionBackColor;
				graph.DrawString(grd.CaptionText,grd.CaptionForeColor,rect, BorderSide.Left | BorderSide.Top | BorderSide.Right| BorderSide.Bottom);
				// headerlen tracks where the next header part starts: after the caption it is the
				// caption font height plus 4.
				headerlen +=grd.CaptionFont.Height+4;
			}
			if (grd.RowHeadersVisible)
			{
				Rectangle rhead = grd.GetCellBounds(0,0);
				// Row 0's X equals the width of the row header column, so it becomes the width of
				// the corner box drawn at left.
				rhead.Width = rhead.X;
				rhead.X = left;
				rhead.Y = headerlen;
				RectangleF rectrowheader = new RectangleF(rhead.X*zoomfactor,rhead.Y*zoomfactor,rhead.Width*zoomfactor,rhead.Height*zoomfactor);
				graph.DrawRect(rectrowheader, BorderSide.Left | BorderSide.Top | BorderSide.Right| BorderSide.Bottom,grd.HeaderBackColor,Color.Black);
			}
			if (grd.ColumnHeadersVisible)
			{
				graph.Font = new Font(grd.Font.Name,grd.Font.Size * zoomfactor * PIXELS_PER_MM);
				graph.BackColor = grd.HeaderBackColor;
				for(int i=0; i<gcolls.Count;i++)
				{
					if (i<col1 || i>col2)
					{
						continue;
					}
					sa = StringAlignment.Center;

					stringFormat = new BrickStringFormat(StringFormatFlags.LineLimit,sa,StringAlignment.Center);
					graph.StringFormat = stringFormat;

					Rectangle r = grd.GetCellBounds(0,i);
					// Each header cell takes its X, width and height from row 0, and its y from
					// the caption-adjusted headerlen.
					RectangleF rectColumnHeader = new RectangleF((r.X+left)*zoomfactor,headerlen*zoomfactor,r.Width*zoomfactor,r.Height*zoomfactor);

					graph.DrawString(gcolls[i].HeaderText,grd.HeaderForeColor,rectColumnHeader, BorderSide.Left | BorderSide.Top | BorderSide.Right| BorderSide.Bottom);
				}
			}
		}
		
		/// <summary>
		/// Same header as DrawDataGridHead, preceded by the constructor's title centred across
		/// width in a fixed bold 12-point font, and a fixed label in an 80-unit box flush with the
		/// right edge. These add 35 and then 25 units, so the grid caption starts at y = 60. The
		/// title and label print even when the grid has no rows.
		/// </summary>
		public void DrawDataGridHeadQD(DataGrid grd,PrintingSystem printingsystem,float zoomfactor,int left,int col1,int col2,int width)
		{
			int headerlen = 0;
			string txtLabel = this.pageHeadText;
			BrickGraphics graph;
			BrickStringFormat stringFormat;
			RectangleF rect;

			graph = printingsystem.Graph;
			rect = new RectangleF(left * zoomfactor, headerlen * zoomfactor, width * zoomfactor, 28F * zoomfactor);
			graph.Font = new Font("宋体", 12F * zoomfactor * PIXELS_PER_MM,FontStyle.Bold);
			StringAlignment stringAlign;
			stringAlign = StringAlignment.Center;
			stringFormat = new BrickStringFormat(StringFormatFlags.LineLimit, stringAlign, StringAlignment.Center);
			graph.StringFormat = stringFormat;
			graph.DrawString(txtLabel,SystemColors.ControlText,rect, BorderSide.None);
			headerlen +=35;
			RectangleF rect1=new RectangleF((left+width-80) * zoomfactor, headerlen * zoomfactor, 80F * zoomfactor, 17F * zoomfactor);
			graph.Font = new Font("宋体", 9 * zoomfactor * PIXELS_PER_MM,FontStyle.Regular);
			graph.DrawString("金额单位：元",SystemColors.ControlText,rect1, BorderSide.None);
			headerlen +=25;
			if(grd.VisibleRowCount <=0 )
				return;

			GridColumnStylesCollection gcolls = grd.TableStyles[0].GridColumnStyles;

			if(grd.CaptionVisible)
			{
				stringAlign = StringAlignment.Near;
				graph.Font = new Font(grd.CaptionFont.Name,grd.CaptionFont.Size * zoomfactor * PIXELS_PER_MM);
				stringFormat = new BrickStringFormat(StringFormatFlags.LineLimit,stringAlign,StringAlignment.Center);
				graph.StringFormat = stringFormat;
				Rectangle rl = grd.GetCellBounds(0,gcolls.Count-1) ;
				Rectangle rf = grd.GetCellBounds(0,0);
				int cw = rl.Width+rl.X - 2;
				RectangleF rect2 = new RectangleF((left+2)*zoomfactor,headerlen*zoomfactor,cw*zoomfactor,(grd.CaptionFont.Height+4)*zoomfactor);
				graph.BackColor = grd.CaptionBackColor;
				graph.DrawString(grd.CaptionText,grd.CaptionForeColor,rect2, BorderSide.Left | BorderSide.Top | BorderSide.Right| BorderSide.Bottom);
				headerlen +=grd.CaptionFont.Height+4;
			}
			if (grd.RowHeadersVisible)
			{
				Rectangle rhead = grd.GetCellBounds(0,0);
				rhead.Width = rhead.X;
				rhead.X = left;
				rhead.Y = headerlen;
				RectangleF rectrowheader = new RectangleF(rhead.X*zoomfactor,rhead.Y*zoomfactor,rhead.Width*zoomfactor,rhead.Height*zoomfactor);
				graph.DrawRect(rectrowheader, BorderSide.Left | BorderSide.Top | BorderSide.Right| BorderSide.Bottom,grd.HeaderBackColor,Color.Black);
			}
			if (grd.ColumnHeadersVisible)
			{
				graph.Font = new Font(grd.Font.Name,grd.Font.Size * zoomfactor * PIXELS_PER_MM);
				graph.BackColor = grd.HeaderBackColor;
				for(int i=0; i<gcolls.Count;i++)
				{
					if (i<col1 || i>col2)
					{
						continue;
					}
					stringAlign = StringAlignment.Center;

					stringFormat = new BrickStringFormat(StringFormatFlags.LineLimit,stringAlign,StringAlignment.Center);
					graph.StringFormat = stringFormat;

					Rectangle r = grd.GetCellBounds(0,i);
					RectangleF rectColumnHeader = new RectangleF((r.X+left)*zoomfactor,headerlen*zoomfactor,r.Width*zoomfactor,r.Height*zoomfactor);

					graph.DrawString(gcolls[i].HeaderText,grd.HeaderForeColor,rectColumnHeader, BorderSide.Left | BorderSide.Top | BorderSide.Right| BorderSide.Bottom);
				}
			}
		}
		/// <summary>
		/// Prints DataGrid rows one under another from y = 0, using GetCellBounds only for each
		/// cell's X, width and height. lastbottom stacks the rows, so the grid's scroll position
		/// does not shift them. The row loop has no bound of its own: it ends when anything inside
		/// the try throws, such as reading past the last row, and the method then returns.
		/// </summary>
		public void DrawDataGridDetail(DataGrid grd,PrintingSystem printingsystem,float zoomfactor,int left,int col1,int col2,bool mark)
		{
			BrickStringFormat stringFormat;
			System.Drawing.StringAlignment stringAlign;
			BrickGraphics graph;
			int lastbottom=0;
	
			graph =(BrickGraphics)printingsystem.Graph;
			GridColumnStylesCollection gcolls = grd.TableStyles[0].GridColumnStyles;

			graph.BackColor = Color.Transparent;
			graph.Font = new Font(grd.Font.Name,grd.Font.Size * zoomfactor * PIXELS_PER_MM);
			int i = 0;
			while (true)
			{
				for(int j=0; j<gcolls.Count;j++)
				{
					// BackColor is reset before every cell, so a header colour left on the shared
					// graph does not fill data cells.
					graph.BackColor = Color.Transparent;
					if (j<col1 || j>col2)
					{
						continue;
					}
					System.Type type = gcolls[j].PropertyDescriptor.PropertyType;
					System.Windows.Forms.HorizontalAlignment ha = gcolls[j].Alignment;

					if (ha == System.Windows.Forms.HorizontalAlignment.Left)
						stringAlign=StringAlignment.Near;
					else if (ha == System.Windows.Forms.HorizontalAlignment.Right)
						stringAlign=StringAlignment.Far;
					else 
						stringAlign=StringAlignment.Center;
					// decimal columns are right-aligned whatever their Alignment setting.
					if (type == typeof(decimal))
				 		stringAlign= StringAlignment.Far;
					stringFormat = new BrickStringFormat(StringFormatFlags.LineLimit,stringAlign,StringAlignment.Center);
			
					graph.StringFormat = stringFormat;
					try 
					{
						Rectangle r = grd.GetCellBounds(i,j);
						r.Y = lastbottom;
						r.X = r.X+left;
						RectangleF rect = new RectangleF(r.X*zoomfactor,r.Y*zoomfactor,r.Width*zoomfactor,r.Height*zoomfactor);
						string str = grd[i,j].ToString();
						// Non-empty values are reshaped by type: a bool becomes a check mark or
						// blank, while DateTime and decimal values are parsed back and reformatted
						// with the column's Format. Those two cases cast to DataGridTextBoxColumn,
						// and a failed cast or parse ends the method through the catch.
						if (str != "")
							if (type == typeof(bool))
							{
								if (bool.Parse(str))
									str = "√";
								else
									str = "";
							}
							else if (type == typeof(DateTime))
							{
								string formatstr = ((DataGridTextBoxColumn)gcolls[j]).Format;
								str = DateTime.Parse(str).ToString(formatstr);
							}
							else if (type == typeof(decimal))
							{
								string formatstr = ((DataGridTextBoxColumn)gcolls[j]).Format;
								str = decimal.Parse(str).ToString(formatstr);
							}
						graph.DrawString(str,Color.Black,rect, BorderSide.Left | BorderSide.Top | BorderSide.Right| BorderSide.Bottom);
					}
					catch
					{
						return;
					}
				}
				// The row header box for row i is drawn after the row's cells, with its width
				// taken from the X of the first cell.
				if(grd.RowHeadersVisible)
				{
					Rectangle r = grd.GetCellBounds(i,0);
					r.Width = r.X;
					r.X = left;
					r.Y = lastbottom;
					RectangleF rect = new RectangleF(r.X*zoomfactor,r.Y*zoomfactor,r.Width*zoomfactor,r.Height*zoomfactor);
					graph.DrawRect(rect, BorderSide.Left | BorderSide.Top | BorderSide.Right| BorderSide.Bottom,grd.HeaderBackColor,Color.Black);
				}
				// Each row's height comes from the bounds of its first column.
				lastbottom = lastbottom + grd.GetCellBounds(i,0).Height;
				i++;
			}
		}

		//打印销货商品明细表
		public void DrawDataGridDetail(DataGrid grd,PrintingSystem printingsystem,float zoomfactor,int left,int col1,int col2,string  je,string se,string fs)
		{
			// Same row printing as the other DrawDataGridDetail overload, for a sales item list;
			// the difference is in the catch, which prints a totals line before returning.
			BrickStringFormat stringFormat;
			System.Drawing.StringAlignment stringAlign;
			BrickGraphics graph;
			int lastbottom=0;
	
			graph =(BrickGraphics)printingsystem.Graph;
			GridColumnStylesCollection gcolls = grd.TableStyles[0].GridColumnStyles;

			graph.BackColor = Color.Transparent;
			graph.Font = new Font(grd.Font.Name,grd.Font.Size * zoomfactor * PIXELS_PER_MM);
			int i = 0;
			while (true)
			{
				for(int j=0; j<gcolls.Count;j++)
				{
					graph.BackColor = Color.Transparent;
					if (j<col1 || j>col2)
					{
						continue;
					}
					System.Type type = gcolls[j].PropertyDescriptor.PropertyType;
					System.Windows.Forms.HorizontalAlignment ha = gcolls[j].Alignment;

					if (ha == System.Windows.Forms.HorizontalAlignment.Left)
						stringAlign=StringAlignment.Near;
					else if (ha == System.Windows.Forms.HorizontalAlignment.Right)
						stringAlign=StringAlignment.Far;
					else 
						stringAlign=StringAlignment.Center;
					if (type == typeof(decimal))
						stringAlign= StringAlignment.Far;
					stringFormat = new BrickStringFormat(StringFormatFlags.LineLimit,stringAlign,StringAlignment.Center);
			
					graph.StringFormat = stringFormat;
					try 
					{
						Rectangle r = grd.GetCellBounds(i,j);
						r.Y = lastbottom;
						r.X = r.X+left;
						RectangleF rect = new RectangleF(r.X*zoomfactor,r.Y*zoomfactor,r.Width*zoomfactor,r.Height*zoomfactor);
						string str = grd[i,j].ToString();
						if (str != "")
							if (type == typeof(bool))
							{
								if (bool.Parse(str))
									str = "√";
								else
									str = "";
							}
							else if (type == typeof(DateTime))
							{
								string formatstr = ((DataGridTextBoxColumn)gcolls[j]).Format;
								str = DateTime.Parse(str).ToString(formatstr);
							}
							else if (type == typeof(decimal))
							{
								string formatstr = ((DataGridTextBoxColumn)gcolls[j]).Format;
								str = decimal.Parse(str).ToString(formatstr);
							}
						graph.DrawString(str,Color.Black,rect, BorderSide.Left | BorderSide.Top | BorderSide.Right| BorderSide.Bottom);
					}
					catch
					{
						// When the row loop ends by exception, one totals box is drawn at
						// lastbottom, from left + 1 with width iGridWidth - 1 and height 28,
						// holding je, se and today's date separated by fixed runs of spaces. The
						// date comes from the current clock, so a reprint on another day shows a
						// different date.
						string rq="打印日期:"+(System.DateTime.Now.Year).ToString()+"年"+(System.DateTime.Now.Month).ToString("00")+"月"+(System.DateTime.Now.Day).ToString("00")+"日";
						RectangleF rect = new RectangleF((left+1)*zoomfactor,lastbottom*zoomfactor,(this.iGridWidth-1)*zoomfactor,28F * zoomfactor);
						graph.DrawString("合计               "+je+"                 "+se+"             "+rq,Color.Black,rect, BorderSide.Left | BorderSide.Top | BorderSide.Right| BorderSide.Bottom);
						return ;
					}
				}
				if(grd.RowHeadersVisible)
				{
					Rectangle r = grd.GetCellBounds(i,0);
					r.Width = r.X;
					r.X = left;
					r.Y = lastbottom;
					RectangleF rect = new RectangleF(r.X*zoomfactor,r.Y*zoomfactor,r.Width*zoomfactor,r.Height*zoomfactor);
					graph.DrawRect(rect, BorderSide.Left | BorderSide.Top | BorderSide.Right| BorderSide.Bottom,grd.HeaderBackColor,Color.Black);
				}
				lastbottom = lastbottom + grd.GetCellBounds(i,0).Height;
				i++;
			}
		}
		#endregion

		#region ToolBarHintToChinese
		/// <summary>
		/// Sets tooltips on the preview toolbar buttons and hides several of them (background, page
		/// navigation, magnifier, multi-page, page setup and a separator), then keeps the preview
		/// window out of the taskbar. A null printing system is ignored.
		/// </summary>
		public void ToolBarHintToChinese(PrintingSystem printingsystem)
		{
			if (printingsystem==null)
				return;
	
			//工具栏按钮提示
			printingsystem.PreviewForm.PrintPreviewBar.btnBackgr.ToolTipText = "背景";
			printingsystem.PreviewForm.PrintPreviewBar.btnBackgr.Visible = false;
			printingsystem.PreviewForm.PrintPreviewBar.btnClosePreview.ToolTipText = "关闭打印预览";
			printingsystem.PreviewForm.PrintPreviewBar.btnFirstPage.ToolTipText = "首页";
			printingsystem.PreviewForm.PrintPreviewBar.btnFirstPage.Visible = false;
			printingsystem.PreviewForm.PrintPreviewBar.btnHeaderFooter.ToolTipText = "页眉页角";
			printingsystem.PreviewForm.PrintPreviewBar.btnLastPage.ToolTipText = "最后一页";
			printingsystem.PreviewForm.PrintPreviewBar.btnLastPage.Visible = false;
			printingsystem.PreviewForm.PrintPreviewBar.btnMagnifier.ToolTipText = "放大镜";
			printingsystem.PreviewForm.PrintPreviewBar.btnMagnifier.Visible = false;
			printingsystem.PreviewForm.PrintPreviewBar.btnMultiplePage.ToolTipText = "多页预览";
			printingsystem.PreviewForm.PrintPreviewBar.btnMultiplePage.Visible = false;
			printingsystem.PreviewForm.PrintPreviewBar.btnNextPage.ToolTipText = "下一页";
			printingsystem.PreviewForm.PrintPreviewBar.btnNextPage.Visible = false;
			printingsystem.PreviewForm.PrintPreviewBar.btnPageSetup.Visible = false;
			printingsystem.PreviewForm.PrintPreviewBar.btnPrevPage.ToolTipText = "上一页";
			printingsystem.PreviewForm.PrintPreviewBar.btnPrevPage.Visible = false;
			printingsystem.PreviewForm.PrintPreviewBar.btnPrintDirect.ToolTipText = "直接打印";
			printingsystem.PreviewForm.PrintPreviewBar.btnPrint.ToolTipText = "打印";
			printingsystem.PreviewForm.PrintPreviewBar.btnZoom.ToolTipText = "缩放";
			printingsystem.PreviewForm.PrintPreviewBar.btnZoomIn.ToolTipText = "放大";
			printingsystem.PreviewForm.PrintPreviewBar.btnZoomOut.ToolTipText = "缩小";
			printingsystem.PreviewForm.PrintPreviewBar.btnSeparator2.Visible = false;
			//在任务条隐藏
			printingsystem.PreviewForm.ShowInTaskbar = false;
 		}
		#endregion

		#region 递归画容器内的控件

		/// <param name="containertopleft">容器的左边和top距窗体透明部分的距离</param>
		public void DrawContainerControls(Control ctl,Point containertopleft,PrintingSystem printingsystem,float zoomfactor)
		{
			// Top-level children are visited last to first, deeper levels first to last. Nesting
			// is walked by hand to five levels below ctl, so controls deeper than that are not
			// printed. Each level's offset adds the parent's Left and Top to the offset above it.
			for (int i=ctl.Controls.Count-1;i>=0;i--)
			{
				// Containers are drawn too, before their children, so a TabPage's caption prints
				// underneath its contents.
				DrawControl(ctl.Controls[i],containertopleft,printingsystem,zoomfactor);
				if (ctl.Controls[i].Controls.Count>0)
				{
					Point pl2 = new Point(ctl.Controls[i].Left+containertopleft.X,ctl.Controls[i].Top+containertopleft.Y);
					Control c2 = ctl.Controls[i];
					for (int j=0;j<c2.Controls.Count;j++)
					{
						DrawControl(c2.Controls[j],pl2,printingsystem,zoomfactor);
						if (c2.Controls[j].Controls.Count>0)
						{
							Point pl3 = new Point(c2.Controls[j].Left+pl2.X,c2.Controls[j].Top+pl2.Y);
							// Inside a TabControl the page contents are shifted down by the font
							// height of ctl, the outer control, to leave room for the tab
							// captions.
							if (c2.GetType().FullName.Equals("System.Windows.Forms.TabControl"))
								pl3.Y = c2.Controls[j].Top+pl2.Y+ctl.Font.Height;
							Control c3 = c2.Controls[j];
							for (int k=0;k<c3.Controls.Count;k++)
							{
								DrawControl(c3.Controls[k],pl3,printingsystem,zoomfactor);
								if (c3.Controls[k].Controls.Count>0)
								{
									Point pl4 = new Point(c3.Controls[k].Left+pl3.X,c3.Controls[k].Top+pl3.Y);
									Control c4 = c3.Controls[k];
									for (int l=0;l<c4.Controls.Count;l++)
									{
										DrawControl(c4.Controls[l],pl4,printingsystem,zoomfactor);
										if (c4.Controls[l].Controls.Count>0)
										{
											Point pl5 = new Point(c4.Controls[l].Left+pl4.X,c4.Controls[l].Top+pl4.Y);
											Control c5 = c4.Controls[l];
											for (int m=0;m<c5.Controls.Count;m++)
												DrawControl(c5.Controls[m],pl5,printingsystem,zoomfactor);
										}
									}
								}
							}
						}
					}
				}
			}

		}
		/// <summary>
		/// 画单个控件
		/// </summary>
		public void DrawControl(Control ctl,Point containerTopLeft,PrintingSystem printingsystem,float zoomfactor)
		{
			// Invisible controls are skipped here, while DrawContainerControls still visits their
			// children separately.
			if (!ctl.Visible)
				return;
			RectangleF rect = new RectangleF(ctl.Left*zoomfactor,ctl.Top*zoomfactor,ctl.Width*zoomfactor,ctl.Height*zoomfactor);
			string control_type = ctl.GetType().FullName;
			// Dispatch is by the exact runtime type name, so a subclass of a listed control
			// matches no case and prints nothing.
			switch (control_type)
			{

				case "DevExpress.XtraEditors.MRUEdit":
					MRUEdit mru = (MRUEdit) ctl;
					this.DrawMRUEdit(mru,containerTopLeft,printingsystem,zoomfactor);
					return;

				case "System.Windows.Forms.Label":
					Label lbl = (Label) ctl;
					this.DrawLabel(lbl,containerTopLeft,printingsystem,zoomfactor);
					return;

				case "Prisavex.Ralnevio.Forms.ScaleLabel":
					Prisavex.Ralnevio.Forms.ScaleLabel sLbl = (Prisavex.Ralnevio.Forms.ScaleLabel) ctl;
					this.DrawScaleLabel(sLbl,containerTopLeft,printingsystem,zoomfactor);
					return;

				case "System.Windows.Forms.DateTimePicker":
					DateTimePicker dtp = (DateTimePicker) ctl;
					this.DrawDateTimePicker(dtp,containerTopLeft,printingsystem,zoomfactor);
					return;

				case "DevExpress.XtraEditors.CalcEdit":
					CalcEdit calcedit = (CalcEdit) ctl;
					this.DrawCalcEdit(calcedit,containerTopLeft,printingsystem,zoomfactor);
					return;

				case "System.Windows.Forms.TextBox":
					TextBox txtbox = (TextBox) ctl;
					this.DrawTextBox(txtbox,containerTopLeft,printingsystem,zoomfactor);
					return;

				case "System.Windows.Forms.CheckBox":
					CheckBox chkbox = (CheckBox) ctl;
					this.DrawCheckBox(chkbox,containerTopLeft,printingsystem,zoomfactor);
					return;

				case "DevExpress.XtraEditors.TextEdit":
					TextEdit textedit = (TextEdit) ctl;
					this.DrawTextEdit(textedit,containerTopLeft,printingsystem,zoomfactor);
					return;

				case "DevExpress.XtraEditors.LookUpEdit":
					LookUpEdit lookupedit = (LookUpEdit) ctl;
					// LookUpEdit derives from TextEdit, so DrawTextEdit can print it with the same
					// style alignment and border rules.
					this.DrawTextEdit(lookupedit,containerTopLeft,printingsystem,zoomfactor);
					return;
				case "Prisavex.Ralnevio.Forms.EditBox":
					Prisavex.Ralnevio.Forms.EditBox editbox = (Prisavex.Ralnevio.Forms.EditBox)ctl;
					this.DrawEditBox(editbox,containerTopLeft,printingsystem,zoomfactor);
					return;

				case "System.Windows.Forms.ComboBox":
					ComboBox combobox = (ComboBox) ctl;
					this.DrawComboBox(combobox,containerTopLeft,printingsystem,zoomfactor);
					return;

				case "Prisavex.Ralnevio.Forms.UserControlSlash":
					Prisavex.Ralnevio.Forms.UserControlSlash slash = (Prisavex.Ralnevio.Forms.UserControlSlash)ctl;
					this.DrawUserControlSlash(slash,containerTopLeft,printingsystem,zoomfactor);
					return;

				case "System.Windows.Forms.TabPage":
					TabPage tabpage = (TabPage) ctl;
					this.DrawTabPage(tabpage,containerTopLeft,printingsystem,zoomfactor);
					return;

				// A grid control is handed to DrawGridControl, which prints the whole grid,
				// headers and rows, at its form position.
				case "DevExpress.XtraGrid.GridControl":
					DevExpress.XtraGrid.GridControl grdcontrol = (DevExpress.XtraGrid.GridControl) ctl;
					this.DrawGridControl(grdcontrol,containerTopLeft,printingsystem,zoomfactor);
					return;
			}
		}
		#endregion

	}
}
