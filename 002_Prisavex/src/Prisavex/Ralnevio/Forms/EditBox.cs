/*
 * A TextBox subclass that edits a decimal number. Keystrokes are filtered by MaskDecimal, and each
 * key-up reparses Text into myValue, rounded to DecimalRound places. Leaving the control writes
 * myValue back into Text using DecimalFormat. Enter shows the unformatted value and records
 * oldValue, so IsModified tells whether the value changed during this visit. Enter/leave back
 * colours and an optional ErrorProvider message give visual feedback.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace Prisavex.Ralnevio.Forms{
	/// <summary>
	/// EditBox 的摘要说明。
	/// </summary>
	[ToolboxBitmap(typeof(EditBox),"app.bmp")]
	public class EditBox : System.Windows.Forms.TextBox
	{
		private bool isModified;
		private string toolTip;
		private decimal oldValue;
		private Color oldBackColor;
		private Color enterBackColor;
		private Color leaveBackColor;
		private ToolTip myToolTip;
		private string decimalFormat="#,##0.#0";
		private int decimalRound=2;
		private decimal myValue=0;
		private int keyUpDownIndex=-1;
		private bool nullIfZero=true;
		private bool showErrorMessage=false;
		private System.Windows.Forms.ErrorProvider errorProvider1;
		private System.ComponentModel.IContainer components;

		[Browsable(false)]
		public bool IsModified{
			get{return isModified;}
			set{isModified=value;}
		}

		[DefaultValue(typeof(Color),"Window"), Description("光标进入时的背景色")]
		public Color EnterBackColor{
			get{return enterBackColor;}
			set{enterBackColor=value;}
		}

		[DefaultValue(typeof(Color),"Window"),Description("光标离开时的背景色")]
		public Color LeaveBackColor{
			get{return leaveBackColor;}
			set{leaveBackColor=value;}
		}

		[DefaultValue("")]
		public string ToolTip{
			get{return toolTip;}
			set{
				toolTip=value;
				if(toolTip!="")myToolTip.SetToolTip(this,toolTip);
			}
		}

		[DefaultValue(true),Description("数值为0时是否显示为空")]
		public bool NullIfZero{
			get{return nullIfZero;}
			set{nullIfZero=value;}
		}

		[DefaultValue(false),Description("是否显示错误信息")]
		public bool ShowErrorMessage{
			get{return showErrorMessage;}
			set{showErrorMessage=value;}
		}

		[
			Description("控件代表的数值"),
			Category("Appearance"),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public decimal Value{
			get{return myValue;}
			set{
				// Rounds by formatting with "N" plus the place count and parsing back: 1234.567
				// becomes "1,234.57", then 1234.57. Parse accepts the group separators that "N"
				// adds.
				myValue=decimal.Parse(value.ToString("N"+decimalRound));
				getTextByValue();
			}
		}
		/// <summary>
		/// With the default format, 1234.56 shows as "1,234.56"; zero shows as empty while
		/// NullIfZero is true.
		/// </summary>
		private void getTextByValue(){
			if(nullIfZero && myValue==0)Text="";
			else if(decimalFormat!="") Text=myValue.ToString(decimalFormat);
			else Text=myValue.ToString();
		}
		[DefaultValue(HorizontalAlignment.Right)]
		public new HorizontalAlignment TextAlign{
			get{return base.TextAlign;}
			set{base.TextAlign=value;}
		}
		[DefaultValue(BorderStyle.FixedSingle)]
		public new BorderStyle BorderStyle{
			get{return base.BorderStyle;}
			set{base.BorderStyle=value;}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue("")]
		public new string Text{
			get{return base.Text;}
			set{base.Text=value;}
		}
		[DefaultValue(-1)]
		public int KeyUpDownIndex{
			get{return keyUpDownIndex;}
			set{keyUpDownIndex=value;}
		}
		[Description("设置舍入到指定的小数位数")]
		[DefaultValue(2)]
		public int DecimalRound{
			get{return decimalRound;}
			set{decimalRound=value;}
		}
		[Description("设置数值格式")]
		[DefaultValue("#,##0.#0")]
		public string DecimalFormat{
			get{return decimalFormat;}
			set{decimalFormat=value;}
		}
		public EditBox()
		{
			// 该调用是 Windows.Forms 设计器所必需的。
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region 组件设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.init();
			this.components = new System.ComponentModel.Container();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider();
			this.myToolTip = new System.Windows.Forms.ToolTip(this.components);
			//
			// errorProvider1
			//
			this.errorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			//
			// EditBox
			//
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnKeyPress);
			this.Leave += new System.EventHandler(this.OnLeave);
			this.Enter += new System.EventHandler(this.OnEnter);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyUp);
			this.myToolTip.AutoPopDelay = 4000;
			this.myToolTip.InitialDelay = 1000;
			this.myToolTip.ReshowDelay = 500;

		}
		#endregion
		/// <summary>
		/// Runs before the components exist, so it assigns the toolTip field rather than the
		/// ToolTip property, which would call into myToolTip.
		/// </summary>
		private void init(){
			keyUpDownIndex=-1;
			Text="";
			toolTip="";
			base.BorderStyle=BorderStyle.FixedSingle;
			base.TextAlign=HorizontalAlignment.Right;
			enterBackColor=SystemColors.Window;
			leaveBackColor=SystemColors.Window;
		}
		private void OnEnter(object sender,System.EventArgs e){
			if(ReadOnly)return;
			oldValue=myValue;
			isModified=false;
			oldBackColor=BackColor;
			// SystemColors.Window means no custom colour; oldBackColor is kept so OnLeave can
			// restore it.
			if(enterBackColor!=SystemColors.Window)BackColor=enterBackColor;
			// Shows the value without group separators for editing: a Value set to 1234.5 is
			// stored as 1234.50 and shows here as "1234.50".
			if(nullIfZero && myValue==0)Text="";
			else Text=myValue.ToString();
		}
		private void OnKeyUp(object sender, KeyEventArgs e){
			if(ReadOnly){e.Handled=true;return;}
			getValueByText();
		}
		private void OnKeyPress(object sender, KeyPressEventArgs e){
			if(ReadOnly){e.Handled=true;return;}
			// Enter (13) is swallowed so it is never inserted into the text.
			if (e.KeyChar == 13){
				e.Handled = true;
			}
			else{
				EditBox myControl = (EditBox)sender;
				myControl.MaskDecimal(e);
			}
		}
		private void getValueByText(){
			// Partial entries such as "", "." or "-" count as 0 rather than failing to parse.
			if(Text.Trim()=="" || Text.Trim()=="." || Text.Trim()=="-")myValue=0;
			else{
				try{
					// Same round trip as Value: "12.3456" becomes 12.35. Any text that doesn't
					// parse, such as "1-2", gives 0.
					myValue=decimal.Parse(decimal.Parse(Text).ToString("N"+decimalRound));
				}
				catch{
					myValue=0;
				}
			}
			// Compared with the value captured in OnEnter; since OnKeyUp calls this, IsModified
			// follows every keystroke.
			if (oldValue==myValue) isModified=false;
			else isModified=true;
		}
		private void OnLeave(object sender,System.EventArgs e){
			if(ReadOnly)return;
			getValueByText();
			// Replaces whatever was typed with the formatted, rounded value.
			getTextByValue();
			
			if(leaveBackColor==SystemColors.Window)BackColor=oldBackColor;
			else BackColor=leaveBackColor;

			// Clears any message MaskDecimal left while typing.
			mySetError(this,"");
		}
		/// <summary>
		/// 光标离开，颜色不能改变时，强行调用改变颜色功能
		/// </summary>
		public void LeaveMeSetColor(){
			// Repeats only the colour step of OnLeave, using the oldBackColor recorded at the last
			// Enter.
			if(ReadOnly)return;

			if(leaveBackColor==SystemColors.Window)BackColor=oldBackColor;
			else BackColor=leaveBackColor;
		}
		private void mySetError(Control c,string message){
			if(showErrorMessage)errorProvider1.SetError(c,message);
		}
		private void MaskDecimal (System.Windows.Forms.KeyPressEventArgs e) {
			// Ctrl+C, Ctrl+V, Ctrl+X and Ctrl+Z pass through unchecked; pasted text is only
			// checked by the key-up reparse.
			if(e.KeyChar==3 || e.KeyChar==22 || e.KeyChar==24 || e.KeyChar==26){ //只允许CTRL+CVXZ
				e.Handled=false;
			}
			else if(char.IsDigit(e.KeyChar) || e.KeyChar=='.' || e.KeyChar==8 || e.KeyChar=='-'){
				// With everything selected, the text is cleared first, so the key's default
				// handling replaces the whole entry.
				if(SelectionLength==Text.Length){if(e.KeyChar!=22)Text=null;}
				else if (ReplaceSelectionOrInsert(e,Text.Length))return; // 在选中的部分执行插入
				e.Handled=false;
				mySetError(this,"");
				string s=Text;
				if (e.KeyChar=='.') {{ // 不允许多个小数点
					int index=s.IndexOf('.',0);
					if(index>=0){e.Handled=true;mySetError(this,"Decimal can't have more than one dot");}//Decimal can't have more than one dot
				}}
				else if (e.KeyChar=='-' && s.IndexOf("-")!=-1){//不允许放在除了最起始的位置
					e.Handled = true;
					mySetError(this,"'-' can be at start position only");
				}
				else{                                                   //输入的是正数
				}
			}
			else{                                                       //输入的不是数字用的键
				e.Handled = true;					
				mySetError(this,"Only valid for Digit and dot");
				return ; 
			} 
		}
		/// <summary>
		/// Applies the key by hand when text is selected, or when the caret is strictly inside the
		/// text (len is Text.Length). Example: "12345" with characters 1 and 2 selected plus key
		/// '9' gives "1945" with the caret at 2. Backspace deletes the selection, or the character
		/// before the caret. A caret at position 0 or at the end returns false and leaves the key
		/// to the TextBox.
		/// </summary>
		private bool ReplaceSelectionOrInsert(KeyPressEventArgs e, int len)
		{
			int selStart=this.SelectionStart;
			int selLength=this.SelectionLength;
			
			if (selLength > 0) {
				// 删除选择部分并插入键入的字符
				string Rep = this.Text.Remove(selStart, selLength);
				if (e.KeyChar==8){
					this.Text = Rep;
					e.Handled=true;
					this.SelectionStart = selStart;
					return true;
				}
				this.Text = Rep.Insert(selStart,  e.KeyChar.ToString());
				e.Handled=true; // 禁止继续处理该字符
				this.SelectionStart = selStart+1;
				return true;
			}
			else if (selLength == 0 && this.SelectionStart > 0 &&
				this.SelectionStart < len) {

				string str=this.Text;
			
				if (e.KeyChar==8)
					this.Text = str.Remove(selStart-1, 1);
				else
					this.Text = str.Insert(selStart,  e.KeyChar.ToString());

				e.Handled=true; // 禁止继续处理该字符
				if (e.KeyChar==8)
					this.SelectionStart = selStart-1;
				else
					this.SelectionStart = selStart+1;
				
				return true;
			}
			return false;
		}
	}//EditBox
}//Namespace
