/*
 * A fixed-size dialog shows an error number in a label and the error text in a read-only scrolling
 * box. Callers set ErrorId and ErrorMessage before showing it. The OK button, which is also the
 * accept button for Enter, closes it with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Prisavex.Ralnevio.Util
{
    /// <summary>
    /// 显示错误编号和错误信息
    /// </summary>
    public class FormShowErrorMessage : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label labelErrorId;
        private System.Windows.Forms.TextBox textBoxMessage;
        private System.Windows.Forms.Button buttonOK;

        public FormShowErrorMessage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 错误编号
        /// </summary>
        public string ErrorId
        {
            // Returns the label text with its prefix still on it, so a value set here does not
            // read back unchanged.
            get { return labelErrorId.Text; }
            set { labelErrorId.Text = "错误编号：" + value; }
        }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrorMessage
        {
            get { return textBoxMessage.Text; }
            set { textBoxMessage.Text = value; }
        }

        private void InitializeComponent()
        {
            this.labelErrorId = new System.Windows.Forms.Label();
            this.textBoxMessage = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.labelErrorId.Location = new System.Drawing.Point(12, 12);
            this.labelErrorId.Size = new System.Drawing.Size(360, 20);
            this.textBoxMessage.Location = new System.Drawing.Point(12, 36);
            this.textBoxMessage.Multiline = true;
            this.textBoxMessage.ReadOnly = true;
            this.textBoxMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxMessage.Size = new System.Drawing.Size(360, 120);
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(297, 166);
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.Text = "确定";
            this.AcceptButton = this.buttonOK;
            this.ClientSize = new System.Drawing.Size(384, 201);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.labelErrorId, this.textBoxMessage, this.buttonOK });
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "错误信息";
            this.ResumeLayout(false);
        }
    }
}
