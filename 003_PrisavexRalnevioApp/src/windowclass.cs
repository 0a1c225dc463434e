/*
 * Filters key presses for invoice-entry fields: Check_KeyBoard takes a field from controlName and
 * a key press and returns whether that key is accepted for the field.
 */
using System.Windows.Forms;
using Prisavex.Ralnevio.Data;
using Prisavex.Ralnevio.WinControls;
using Prisavex.Ralnevio.App.HY;
using Prisavex.Ralnevio.Print;
using Prisavex.Ralnevio.ScannerBase;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Validation;
using DevExpress;
using DevExpress.Utils;
using DevExpress.XtraPrinting;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using Prisavex.Ralnevio.InputAndOutPut;


namespace Prisavex.Ralnevio.App
{
	/// <summary>
	/// Names the input fields; Check_KeyBoard restricts only Xfsbh, Fpdm and Fphm.
	/// </summary>
	public enum controlName{Xfsbh,Fpdm,Fphm,Je,Se,Mw1,Mw2,Mw3,Mw4};
	public class ClassCheck
	{
		public ClassCheck()
		{
		}
        /// <summary>
        /// 检查键盘的值只有数字
        /// </summary>
        /// <param name="key"></param>
        /// <param name="controlname"></param>
        /// <returns></returns>
        public static bool Check_KeyBoard(controlName controlname, KeyPressEventArgs key)
        {
            char ch = key.KeyChar;
            // Only ASCII 0-9 pass for Xfsbh, Fpdm and Fphm, so '5' gives true while 'A' or a
            // backspace gives false.
            switch (controlname)
            {
                case controlName.Xfsbh:
                    if (ch >= '0' && ch <= '9') 
                        return true;
                    else
                        return false;
                case controlName.Fpdm:
                    if (ch >= '0' && ch <= '9')
                        return true;
                    else
                        return false;
                case controlName.Fphm:
                    if (ch >= '0' && ch <= '9')
                        return true;
                    else
                        return false;
                case controlName.Je:
                    break;
                case controlName.Se:
                    break;
                case controlName.Mw1:
                    break;
                case controlName.Mw2:
                    break;
                case controlName.Mw3:
                    break;
                case controlName.Mw4:
                    break;
           }
           // Je, Se and Mw1 to Mw4 break out to here, so any key is accepted for them.
           return true;
        }
	}
}
