/*
 * Paints red outline rectangles over a group box after its normal drawing, one for each field
 * whose flag in DrawRedrect is set. OnPaint runs the base painting, then DrawRetancle reads each
 * flag with the matching Point values, and drawrect draws each outline on a fresh Graphics from
 * this control.
 */
using System.Windows.Forms;
using System.Drawing;
using Prisavex.Ralnevio.App.HY;

namespace Prisavex.Ralnevio.App
{
    /// <summary>
    /// 指定红色矩形框
    /// </summary>
   public class ClassGroupBox : GroupBox
    {
       public ClassGroupBox()
           : base()
       { 
       }
       
       protected override void OnPaint(PaintEventArgs e)
       {            
           // Base painting runs first, so the frame and caption are drawn before the rectangles
           // and would cover them otherwise.
           base.OnPaint(e);
           using (Pen NewPen = new Pen(Color.Red, 1))//自动释放画笔资源
           {
               DrawRetancle();
           }
       }
      
       /// <summary>
       /// 绘制画布
       /// </summary>
       void DrawRetancle()
       {
           // Each flag is tested on its own, so any mix of the eight rectangles may appear, and
           // with every flag off only the plain group box shows.
           if (DrawRedrect.fpdm)//发票代码
               drawrect(PointFpdm.x, PointFpdm.y, PointFpdm.w, PointFpdm.h);
           if(DrawRedrect.fphm)//发票号码
               drawrect(PointFphm.x, PointFphm.y, PointFphm.w, PointFphm.h);
           if(DrawRedrect.gfsbh)//购方税号码
               drawrect(PointGfsbh.x, PointGfsbh.y, PointGfsbh.w, PointGfsbh.h);
           if(DrawRedrect.xfsbh)//销方税号码
               drawrect(PointXfsbh.x, PointXfsbh.y, PointXfsbh.w, PointXfsbh.h);
           if(DrawRedrect.je)//金额
               drawrect(PointJe.x, PointJe.y, PointJe.w, PointJe.h);
           if(DrawRedrect.se)//税额
               drawrect(PointSe.x, PointSe.y, PointSe.w, PointSe.h);
           if(DrawRedrect.kprq)//开票日期
               drawrect(PointKprq.x, PointKprq.y, PointKprq.w, PointKprq.h);
           if(DrawRedrect.mw)//密文
               drawrect(PointMw.x, PointMw.y, PointMw.w, PointMw.h);
       }   
       /// <summary>
       /// 画矩形框
       /// </summary>
       /// <param name="x">boder起始x线</param>
       /// <param name="y">boder起始y线</param>
       /// <param name="w">矩形宽度</param>
       /// <param name="h">矩形高度</param>
       void drawrect(int x, int y, int w, int h)
       {
           //获取当前界面画布
           using (Graphics g = this.CreateGraphics())
           {
               //绘制矩形
               g.DrawRectangle(Pens.Red, x, y, w, h);
           }
       }       
   }   
}
