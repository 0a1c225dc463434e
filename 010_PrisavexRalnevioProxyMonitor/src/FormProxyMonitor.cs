/*
 * Serves as the program entry point and as a small start/stop window for a .NET Remoting server.
 * Start applies the remoting config file next to the executable. It then builds a TCP channel on
 * the port typed in the text box, using a binary server formatter at the Low type filter level. It
 * registers that channel and publishes one MonitorServices instance under the URI
 * "PrisavexProxyMonitor". Stop disconnects that instance and unregisters the channel. The service,
 * its ObjRef and the channel live in static fields shared by both handlers. The button enabled
 * states keep Start and Stop alternating. The third button passes the same service instance to the
 * management window.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;  
using System.IO;

using Prisavex.Ralnevio.ServerMetaData;
using Prisavex.Ralnevio.Manager;

namespace Prisavex.Ralnevio.ProxyMonitor
{
	/// <summary>
	/// FormProxyMonitor 的摘要说明。
	/// </summary>
	public class FormProxyMonitor : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxPort;
		private System.Windows.Forms.Button buttonStop;
		private System.Windows.Forms.Button buttonStart;
		private System.Windows.Forms.Button button1;
		private System.ComponentModel.IContainer components;
   
        /// <summary>
        /// Filled by Start and read by Stop and by the management button. They are null until Start
        /// has succeeded once.
        /// </summary>
        private static MonitorServices monitorServices;
        private static System.Runtime.Remoting.ObjRef monitorProxyRef;
        private static System.Runtime.Remoting.Channels.Tcp.TcpChannel tcpChannel;

		public FormProxyMonitor()
		{
			//
			// Windows 窗体设计器支持所必需的
			// 
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if( components != null)
				    components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormProxyMonitor));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxPort = new System.Windows.Forms.TextBox();
            this.buttonStop = new System.Windows.Forms.Button();
            this.buttonStart = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 23);
            this.label1.TabIndex = 9;
            this.label1.Text = "端口";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxPort
            // 
            this.textBoxPort.Location = new System.Drawing.Point(56, 16);
            this.textBoxPort.Name = "textBoxPort";
            this.textBoxPort.Size = new System.Drawing.Size(80, 21);
            this.textBoxPort.TabIndex = 8;
            this.textBoxPort.Text = "8787";
            // 
            // buttonStop
            // 
            this.buttonStop.Enabled = false;
            this.buttonStop.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonStop.ImageIndex = 2;
            this.buttonStop.ImageList = this.imageList1;
            this.buttonStop.Location = new System.Drawing.Point(32, 88);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(96, 32);
            this.buttonStop.TabIndex = 7;
            this.buttonStop.Text = "停止(&T)";
            this.buttonStop.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // buttonStart
            // 
            this.buttonStart.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonStart.ImageIndex = 0;
            this.buttonStart.ImageList = this.imageList1;
            this.buttonStart.Location = new System.Drawing.Point(32, 48);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(96, 32);
            this.buttonStart.TabIndex = 6;
            this.buttonStart.Text = "开始(&S)";
            this.buttonStart.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // button1
            // 
            this.button1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button1.ImageIndex = 1;
            this.button1.ImageList = this.imageList1;
            this.button1.Location = new System.Drawing.Point(32, 128);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(96, 32);
            this.button1.TabIndex = 5;
            this.button1.Text = "服务器监控";
            this.button1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // FormProxyMonitor
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(152, 189);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxPort);
            this.Controls.Add(this.buttonStop);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.button1);
            this.Name = "FormProxyMonitor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "eTax@SH 网上认证服务器"; 
          
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// 应用程序的主入口点。
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new FormProxyMonitor());
		}

		private void buttonStart_Click(object sender, System.EventArgs e)
		{
			// Disabled first so a second click cannot start another registration. Only the catch
			// block re-enables it.
			buttonStart.Enabled = false;
			try
			{

            System.Runtime.Remoting.RemotingConfiguration.Configure(System.IO.Path.Combine(Application.StartupPath, "Prisavex.Ralnevio.ProxyMonitor.exe.config"));

            System.Runtime.Remoting.Channels.BinaryServerFormatterSinkProvider p = new System.Runtime.Remoting.Channels.BinaryServerFormatterSinkProvider();
            p.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Low;

            System.Collections.IDictionary channelProperties = new System.Collections.Hashtable();
            // A non-numeric entry such as "87a" makes int.Parse throw. The catch block below then
            // shows the error. The default text is 8787.
            channelProperties["port"] = int.Parse(textBoxPort.Text);
            tcpChannel = new System.Runtime.Remoting.Channels.Tcp.TcpChannel(channelProperties,null,p);

			System.Runtime.Remoting.Channels.ChannelServices.RegisterChannel(tcpChannel);
			monitorServices = new MonitorServices();
			// Marshal publishes this existing instance, so every remote client calls the same
			// object and shares its session table. The returned ObjRef is kept for Stop.
			monitorProxyRef = System.Runtime.Remoting.RemotingServices.Marshal(monitorServices,"PrisavexProxyMonitor");
			}
			catch (Exception ex)
			{
				// On failure the error text is shown, Start becomes usable again, and Stop stays
				// disabled.
				MessageBox.Show(this, ex.Message);
				buttonStart.Enabled = true;
				return;
			}
		
            // Stop is enabled only after every step of the try block has succeeded.
            buttonStop.Enabled = true;
		}

		private void buttonStop_Click(object sender, System.EventArgs e)
		{
			buttonStop.Enabled = false;

			System.Runtime.Remoting.RemotingServices.Unmarshal(monitorProxyRef);
			// Disconnect stops the published instance from receiving remote calls. Unregistering
			// the channel stops listening on the port, so a later Start can register a new
			// channel.
			System.Runtime.Remoting.RemotingServices.Disconnect(monitorServices);
			System.Runtime.Remoting.Channels.ChannelServices.UnregisterChannel(tcpChannel);

			buttonStart.Enabled = true;
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			// Each click builds a new frame, so its user controls start fresh.
			FormMonitorFrame formMonitorFrame = new FormMonitorFrame();
            // monitorServices is null if Start never succeeded. FormMonitorFrame checks for that
            // before using it.
            formMonitorFrame.MonitorServices = monitorServices as MonitorServices;
			formMonitorFrame.ShowDialog(this);
		}
	}
}
