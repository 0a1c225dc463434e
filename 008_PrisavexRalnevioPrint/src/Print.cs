/*
 * Prints or previews a DataGrid, with optional header and footer panels, through DataGridLink over
 * one PrintingSystem. Before each run the page size, orientation and margins are loaded from
 * LocalSetting.xml in the manager's configuration directory. Each panel is widened to the summed
 * column widths and is visible only while DataGridLink prints or previews.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using System.IO;

using DevExpress.XtraPrinting;

using Prisavex.Ralnevio.Manager;
using ManagerUtil = Prisavex.Ralnevio.Manager.Manager;
using Prisavex.Ralnevio.Util;
using Prisavex.Ralnevio.Data;
#endregion

namespace Prisavex.Ralnevio.Print
{
	/// <summary>
	/// Print 可以通过调用成员函数选择打印datagrid
	/// </summary>
	public class Print
	{		
		/// <summary>
		/// The head and foot panels may be null; every later use checks for that.
		/// </summary>
		public Print(DataGrid datagrid, DataGridTableStyle datagridtablestyle, IWin32Window owner, Panel head, Panel foot, string headtext)
		{
            dataGridPrint = datagrid;
			dataGridTableStylePrint = datagridtablestyle;

            panelFoot = foot;
            panelHead = head;
			
            pageHeadText = headtext;

			m_Owner = owner;
		}


        public void PrintPreview()
        {
            this.PrintSetUp();

            // Panels get the grid's total column width, e.g. columns 80, 120 and 100 make them 300
            // wide, so header and footer line up with the printed grid.
            int w = 0;
            for (int i = 0; i < dataGridTableStylePrint.GridColumnStyles.Count; i++)
                w += dataGridTableStylePrint.GridColumnStyles[i].Width;
            if (panelHead != null) panelHead.Width = w;
            if (panelFoot != null) panelFoot.Width = w;
            
            DataGridLink datagridLink = new DataGridLink(printingSystem, dataGridPrint, pageHeadText);
            
            datagridLink.HeadContainer = panelHead;
            datagridLink.FootContainer = panelFoot;

            // Panels are shown only while the link renders and are hidden again once the call
            // returns.
            if (panelFoot != null) panelFoot.Visible = true;
            if (panelHead != null) panelHead.Visible = true;
            

            datagridLink.CenterPage = false;
            datagridLink.PrintPreview(m_Owner);

            if (panelHead != null) panelHead.Visible = false;
            if (panelFoot != null) panelFoot.Visible = false;
        }
        /// <summary>
        /// Same steps as PrintPreview, but sends the document to the printer dialog instead of a
        /// preview.
        /// </summary>
        public void Printing()
        {
            this.PrintSetUp();

            int w = 0;
            for (int i = 0; i < dataGridTableStylePrint.GridColumnStyles.Count; i++)
                w += dataGridTableStylePrint.GridColumnStyles[i].Width;
            if (panelHead != null) panelHead.Width = w;
            if (panelFoot != null) panelFoot.Width = w;
           
            DataGridLink datagridLink = new DataGridLink(printingSystem, dataGridPrint, pageHeadText);
            
            datagridLink.HeadContainer = panelHead;
            datagridLink.FootContainer = panelFoot;

            if (panelFoot != null) panelFoot.Visible = true;
            if (panelHead != null) panelHead.Visible = true;
            
            datagridLink.CenterPage = false;
            datagridLink.Print();

            if (panelHead != null) panelHead.Visible = false;
            if (panelFoot != null) panelFoot.Visible = false;
        }
        /// <summary>
        /// If the settings file is absent, the PrintingSystem keeps whatever page settings it
        /// already had; read or apply failures are logged and not rethrown, so printing continues
        /// with the prior settings.
        /// </summary>
        private void PrintSetUp()
        {
            string filepath = ManagerUtil.GetManagerInstance().ConfigDirectory;
            filepath = Path.Combine(filepath, "LocalSetting.xml");

            LocalSetting setting = new LocalSetting();
            if (File.Exists(filepath))
            {
                try
                {
                    LocalSetting.DeSerial(filepath, out setting);

                    PrintSetUp printsetup = new PrintSetUp();
                    printsetup.PagerSetUp(ref printingSystem, ref setting);

                }
                catch (Exception ex)
                {
                    StaticLib.WrtieErrorLog(ex.ToString());

                }
            }
        }

        /// <summary>
        /// One PrintingSystem per Print instance, reused by every preview and print, so settings
        /// applied earlier persist between calls.
        /// </summary>
        private PrintingSystem printingSystem = new PrintingSystem();
        private IWin32Window m_Owner;
        private DataGrid dataGridPrint;
        private DataGridTableStyle dataGridTableStylePrint;

        Panel panelHead;
        Panel panelFoot;
        string pageHeadText;
	}
}
