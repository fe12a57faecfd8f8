/*
 * Receives data from a caliper on a background thread while a timer polls progress on the UI
 * thread. Loading the form or choosing the connect menu calls ConnectAndGetData, which stops any
 * earlier worker and disconnects, resets fields and controls, then starts the timer and a worker
 * running ReceiveData. The worker and timer share the _operacja, _connected, _success and
 * _finished fields, and the worker sets _finished last. On success the form closes and sets
 * TransferOk. On a connected failure it warns and retries. When not connected it re-enables the
 * menus.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Srednicomierz.BrakarzLayout;
using Melvavan.Controls;
using log4net;
using Srednicomierz.Bledy.BledyRod;
using Srednicomierz.Bledy;
using Resco.Controls.MessageBox;


namespace Srednicomierz
{
	public class FrmReceiver : BrakarzForm
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		internal System.Windows.Forms.Label Label1;
		internal System.Windows.Forms.TextBox txtOperacja;
		internal System.Windows.Forms.Label label2;
		internal System.Windows.Forms.Label label3;
		internal System.Windows.Forms.Label label4;
		internal System.Windows.Forms.Label label5;
		internal System.Windows.Forms.TextBox txtDane;
		private System.Windows.Forms.Label lblCOM;
		private System.Windows.Forms.Label lblBAUD;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Timer threadTimer;
		private string _operacja = string.Empty;
		private System.Windows.Forms.MenuItem mnuKonfiguracja;

		private ThreadStart _threadStart;
		private Thread _mainThread;
		/// <summary>
		/// Szacunki makes the worker use Oblicz; any other value uses ObliczRod.
		/// </summary>
		private readonly RodzajDanych _kindOfData;
		/// <summary>
		/// These flags are written by the worker thread and read by the timer on the UI thread.
		/// </summary>
		private bool _finished = false;
		private bool _success;
		private bool _connected;

        private readonly ILog _log = LogManager.GetLogger(typeof(DataAccessPolicy));

		/// <summary>
		/// ReceiveData dereferences Oblicz for Szacunki and ObliczRod otherwise. If the one it
		/// needs is null, the throw is caught and the cycle ends as a failure.
		/// </summary>
		private MelvavanApplication _taxapp;
		private System.Windows.Forms.MenuItem mnuPolacz;
		private Resco.Controls.ProgressBar.ProgressBar progressBar;

		public FrmReceiver(MelvavanApplication melvavanApplication, RodzajDanych kindOfData, string title) : base(title)
		{
			InitializeComponent();

			Load += frmReceiver_Load;
			threadTimer.Tick += threadTimer_Tick;
			Closing += frmReceiver_Closing;

		    _taxapp = melvavanApplication;
			_kindOfData = kindOfData;
			
		}

		private void frmReceiver_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// After a success the worker has already disconnected in its finally block, so cleanup
			// runs only for unsuccessful closes that no handler cancelled.
			if (!_success && !e.Cancel)
			{
				Owner = null;
				ReleaseResources();
			}

		}

		/// <summary>
		/// Runs on the UI thread every 200 ms. It mirrors the worker's status text and, once
		/// _finished is set, stops the timer and marquee and decides the outcome.
		/// </summary>
		private void threadTimer_Tick(object sender, EventArgs e)
		{
			txtOperacja.Text = _operacja;
			if (_taxapp.Oblicz != null || _taxapp.ObliczRod != null)
			{
				mnuKonfiguracja.Enabled = false;
			}
			if (_finished)
			{
				string msg = null;
				threadTimer.Enabled = false;
				progressBar.StopMarquee();
				Cursor.Current = Cursors.Default;
				if (_connected)
				{
					if (_success)
					{
						msg = "Odbieranie zakończone sukcesem";
						Owner = null;
						Close();
                        // Pending messages are processed so the close completes before TransferOk
                        // is set.
                        Application.DoEvents();
                        _taxapp.TransferOk = true;
						return;
					}

					msg = "Odbieranie nie powiodło się";
					MessageBoxEx.Show(msg, Global.Title, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
					// A failed receive while connected restarts the whole cycle. The form keeps
					// retrying until a receive succeeds or ends without a connection.
					ConnectAndGetData();
				}
				else
				{
					mnuKonfiguracja.Enabled = true;
					mnuPolacz.Enabled = true;
				}
			}
		}

		/// <summary>
		/// Runs on the worker thread; it only sets fields, and the timer stops the progress bar and
		/// shows the result.
		/// </summary>
		private void ReceiveData()
		{
			string msg = null;
			_success = false;
			try
			{
				_operacja = "Odbieranie danych...";

				if (_kindOfData == RodzajDanych.Szacunki)
				{
					if (_taxapp.Oblicz.SrednicomierzCaliper.ConnectCaliper(ref msg))
					{
						_connected = _taxapp.Oblicz.SrednicomierzCaliper.FillCaliperData(RodzajDanych.Szacunki);
						_taxapp.Oblicz.DajSzacunkiLista(enumOperacja.OdbieranieDanych, null);
					}
				}
				else
				{
					// In debug mode this branch proceeds even when ConnectCaliper fails.
					if (_taxapp.ObliczRod.SrednicomierzCaliper.ConnectCaliper(ref msg) || MelvavanApplication.IsDebugMode)
					{
                        _connected = _taxapp.ObliczRod.SrednicomierzCaliper.FillCaliperData(RodzajDanych.ROD);
                        _taxapp.ObliczRod.DajRodLista(enumOperacjaRod.OdbieranieDanych, null);
					}
				}

                // Debug mode counts as success even when nothing connected.
                _success = _connected || MelvavanApplication.IsDebugMode;

				// An exception here is caught like any other and turns the cycle into a failure.
				UpdateCalliperVersion();
			}
			catch (Exception exception)
			{
				_log.Warn(exception);
				_success = false;
				_operacja = "Niepowodzenie ";
			}
			finally
			{
				if(_taxapp.Oblicz != null){
					_taxapp.Oblicz.SrednicomierzCaliper.DisconnectCaliper();
				}
				if(_taxapp.ObliczRod != null){
					_taxapp.ObliczRod.SrednicomierzCaliper.DisconnectCaliper();					
				}
				// msg holds what ConnectCaliper wrote, or null if it was never reached. It
				// replaces the text set in catch, and the timer copies it into txtOperacja.
				_operacja = msg;
				// Set in finally so the timer always sees completion, even after an exception, and
				// last, so it never acts while the caliper is still being disconnected.
				_finished = true;
			}
		}

		private void UpdateCalliperVersion()
		{
			DeviceInfo deviceInfo;

			// Oblicz is preferred whenever it exists, regardless of _kindOfData.
			if(_taxapp.Oblicz != null){
				deviceInfo = _taxapp.Oblicz.SrednicomierzCaliper.GetDeviceInfo();
			}
			else{
				deviceInfo = _taxapp.ObliczRod.SrednicomierzCaliper.GetDeviceInfo();
			}

			Melvavan.Core.Settings.BASE_VERSION = deviceInfo.DatabaseVer;
			Melvavan.Core.Settings.FIRMWARE_VERSION = deviceInfo.FirmwareVer;
			Melvavan.Core.Settings.PROTOCOL_VERSION = deviceInfo.ProtocolVer;
		}

		private void ConnectAndGetDataInner()
		{
			// The timer keeps polling every 200 ms until a tick sees _finished.
			threadTimer.Interval = 200;
			threadTimer.Enabled = true;
			_threadStart = ReceiveData;
			_mainThread = new Thread(_threadStart);
			Cursor.Current = Cursors.Default;
			Application.DoEvents();
			// As a background thread it does not keep the process running once the foreground
			// threads end.
			_mainThread.IsBackground = true;
			_mainThread.Start();
		}

		private void frmReceiver_Load(object sender, System.EventArgs e)
		{
			ConnectAndGetData();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				if (progressBar != null)
				{
					progressBar.Dispose();
				}
				if (Label1 != null)
				{
					Label1.Dispose();
				}
				if (txtOperacja != null)
				{
					txtOperacja.Dispose();
				}
				if (label2 != null)
				{
					label2.Dispose();
				}
				if (mnuKonfiguracja != null)
				{
					mnuKonfiguracja.Dispose();
				}
				if (label3 != null)
				{
					label3.Dispose();
				}
				if (label4 != null)
				{
					label4.Dispose();
				}
				if (label5 != null)
				{
					label5.Dispose();
				}
				if (txtDane != null)
				{
					txtDane.Dispose();
				}
				if (progressBar != null)
				{
					progressBar.Dispose();
				}
				if (lblCOM != null)
				{
					lblCOM.Dispose();
				}
				if (lblBAUD != null)
				{
					lblBAUD.Dispose();
				}
				if (label6 != null)
				{
					label6.Dispose();
                }
                if (threadTimer != null)
                {
                    threadTimer.Dispose();
                }
                if (mnuPolacz != null)
                {
                    mnuPolacz.Dispose();
                }
                
    		}
			
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mnuKonfiguracja = new System.Windows.Forms.MenuItem();
            this.mnuPolacz = new System.Windows.Forms.MenuItem();
            this.Label1 = new System.Windows.Forms.Label();
            this.txtOperacja = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txtDane = new System.Windows.Forms.TextBox();
            this.lblCOM = new System.Windows.Forms.Label();
            this.lblBAUD = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.threadTimer = new System.Windows.Forms.Timer();
            this.progressBar = new Resco.Controls.ProgressBar.ProgressBar();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.mnuKonfiguracja);
            this.mainMenu1.MenuItems.Add(this.mnuPolacz);
            // 
            // mnuKonfiguracja
            // 
            this.mnuKonfiguracja.Text = "&Konfiguracja";
            this.mnuKonfiguracja.Click += new System.EventHandler(this.mnuKonfiguracja_Click);
            // 
            // mnuPolacz
            // 
            this.mnuPolacz.Text = "&Połącz";
            this.mnuPolacz.Click += new System.EventHandler(this.mnuPolacz_Click);
            // 
            // Label1
            // 
            this.Label1.Location = new System.Drawing.Point(6, 33);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(65, 20);
            this.Label1.Text = "Operacja";
            // 
            // txtOperacja
            // 
            this.txtOperacja.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOperacja.Location = new System.Drawing.Point(97, 33);
            this.txtOperacja.MaxLength = 12;
            this.txtOperacja.Name = "txtOperacja";
            this.txtOperacja.ReadOnly = true;
            this.txtOperacja.Size = new System.Drawing.Size(127, 21);
            this.txtOperacja.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(6, 58);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 20);
            this.label2.Text = "Transfer";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(6, 81);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 20);
            this.label3.Text = "Dane";
            this.label3.Visible = false;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(6, 115);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(85, 20);
            this.label4.Text = "Port:";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(6, 138);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(85, 20);
            this.label5.Text = "Prędkość:";
            // 
            // txtDane
            // 
            this.txtDane.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDane.Location = new System.Drawing.Point(97, 81);
            this.txtDane.MaxLength = 8;
            this.txtDane.Name = "txtDane";
            this.txtDane.ReadOnly = true;
            this.txtDane.Size = new System.Drawing.Size(127, 21);
            this.txtDane.TabIndex = 15;
            this.txtDane.Visible = false;
            // 
            // lblCOM
            // 
            this.lblCOM.Location = new System.Drawing.Point(97, 115);
            this.lblCOM.Name = "lblCOM";
            this.lblCOM.Size = new System.Drawing.Size(127, 20);
            this.lblCOM.Text = "COM 7";
            // 
            // lblBAUD
            // 
            this.lblBAUD.Location = new System.Drawing.Point(97, 138);
            this.lblBAUD.Name = "lblBAUD";
            this.lblBAUD.Size = new System.Drawing.Size(50, 20);
            this.lblBAUD.Text = "4800";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(153, 138);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(32, 18);
            this.label6.Text = "b/s";
            // 
            // progressBar
            // 
            this.progressBar.BarGradientColor = new Resco.Controls.ProgressBar.GradientColor(System.Drawing.Color.WhiteSmoke, System.Drawing.Color.DarkCyan, System.Drawing.Color.Transparent, System.Drawing.Color.WhiteSmoke, 50, 50, Resco.Controls.ProgressBar.FillDirection.Horizontal);
            this.progressBar.BarStyle = Resco.Controls.ProgressBar.ProgressBarBarStyle.CircularGradient;
            this.progressBar.Location = new System.Drawing.Point(96, 57);
            this.progressBar.MarqueeStyle = Resco.Controls.ProgressBar.ProgressBarMarqueeStyle.Dot;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(128, 21);
            this.progressBar.TabIndex = 21;
            this.progressBar.Text = "0%";
            // 
            // FrmReceiver
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.lblBAUD);
            this.Controls.Add(this.lblCOM);
            this.Controls.Add(this.txtDane);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.txtOperacja);
            this.Menu = this.mainMenu1;
            this.Name = "FrmReceiver";
            this.ResumeLayout(false);

		}

		#endregion

		private void ReleaseResources()
		{
			ReleaseResources(true);
		}

		private void ReleaseResources(bool disposeObliczObj)
		{

			// Aborts any earlier worker and drops its reference before disconnecting both
			// calculation objects' calipers.
			_threadStart = null;

			if (_mainThread != null)
			{
				_mainThread.Abort();
				_mainThread = null;
			}
			if (_taxapp.Oblicz != null)
			{
				_taxapp.Oblicz.SrednicomierzCaliper.DisconnectCaliper();
			}
			if (_taxapp.ObliczRod != null)
			{
				_taxapp.ObliczRod.SrednicomierzCaliper.DisconnectCaliper();
			}
		}

		private void Init()
		{
			Cursor.Current = Cursors.Default;
			_operacja = string.Empty;
			// Resets the flags the timer reads, so a _finished left from the previous cycle cannot
			// end the new cycle at its first tick.
			_finished = _success = _connected = false;
			threadTimer.Enabled = false;
			// The menus stay disabled while receiving. The timer re-enables them only when a cycle
			// ends without a connection.
			mnuKonfiguracja.Enabled = false;
			mnuPolacz.Enabled = false;
			txtDane.Text = string.Empty;
			txtOperacja.Text = string.Empty;
			txtOperacja.Refresh();
			txtDane.Refresh();
			Text = Global.Title;
			HeaderTitle = "Odbieranie danych";
			lblBAUD.Text = Melvavan.Core.Settings.BAUD.ToString();
			lblCOM.Text = Melvavan.Core.Settings.COM;
		}

		private void btnReconnect_Click(object sender, EventArgs e)
		{
			ConnectAndGetData();
		}

		private void ConnectAndGetData()
		{
			// The marquee runs until the timer sees _finished and stops it.
			progressBar.StartMarquee();
			ReleaseResources();
			Init();
			ConnectAndGetDataInner();
		}

		private void cmbKonfiguracja_Click(object sender, EventArgs e)
		{
			using (FrmConfig frm = new FrmConfig(FrmConfigOpenMode.FromApp, Text))
			{
				frm.Text = Text;
				frm.Owner = this;
				frm.ShowDialog();
			}
		}

		private void mnuPolacz_Click(object sender, EventArgs e)
		{
			ConnectAndGetData();
		}

		private void mnuKonfiguracja_Click(object sender, EventArgs e)
		{
			using (FrmConfig frm = new FrmConfig(FrmConfigOpenMode.FromApp, Text))
			{
				frm.Text = Text;
				frm.Owner = this;
				frm.ShowDialog();
				// Settings is re-read after the dialog returns, so the labels match whatever the
				// dialog left there.
				lblBAUD.Text = Melvavan.Core.Settings.BAUD.ToString();
				lblCOM.Text = Melvavan.Core.Settings.COM;
			}
		}
	}

	/// <summary>
	/// ShowKeyboard passes 1 and HideKeyboard passes 0 to SipShowIM in coredll.dll.
	/// </summary>
	internal class SoftInputPanel
	{

		[System.Runtime.InteropServices.DllImport("coredll.dll", EntryPoint = "SipShowIM")]
		static extern bool SipShowIM(int dwFlag);
		public static void ShowKeyboard()
		{
			SipShowIM(1);
		}

		public static void HideKeyboard()
		{
			SipShowIM(0);
		}
	}
}
