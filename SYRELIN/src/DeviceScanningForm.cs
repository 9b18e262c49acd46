/*
 * Runs a modal-style scan that looks for a weather station on the serial ports. On load the port
 * names are gathered and a background thread probes them one at a time, each time with the
 * configured serial settings but that port's name. The first port that answers is stored for
 * ActivePort and the form ends with OK; otherwise it ends with Cancel. The Cancel button and the
 * scan thread share only the _scanning flag, and every control update from the thread goes through
 * OnUiThread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace SYRELIN
{
    using SYRELIN.Weather;
    /// <summary>
    /// Scan COM Ports for a Weather Station.
    /// </summary>
    public class DeviceScanningForm : Form
    {
        string[] _ports;
        /// <summary>
        /// One-based position of the port being probed; it is only ever incremented, so one form
        /// instance scans its list once.
        /// </summary>
        int _currentPort;

        /// <summary>
        /// Stays null unless a probe succeeds, so callers get null after a Cancel result.
        /// </summary>
        string _sActivePort = null;

        bool _scanning;
        readonly AutoResetEvent _doneEvent = new AutoResetEvent(false);

        private Button buttonCancel;
        private ProgressBar progressBarOverall;
        private Label label1;
        private TextBox textBoxPort;
        private Label labelScan;
        private Label labelSuccess;
        private Label labelCancel;
        private IContainer components = null;

        /// <summary>
        /// Ctor.
        /// </summary>
        public DeviceScanningForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns Port with active station.
        /// </summary>
        public string ActivePort
        {
            get { return _sActivePort; }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            labelCancel.Visible = true;
            // Only clears the flag; the current probe still finishes.
            _scanning = false;
        }

        /// <summary>
        /// Runs on the UI thread and fills _ports before the scan thread starts, so the thread
        /// never sees it unset.
        /// </summary>
        private void OnFormLoad(object sender, EventArgs e)
        {
            try
            {
                _ports = System.IO.Ports.SerialPort.GetPortNames();
            }
            catch (Exception)
            {
                // ignore
            }
            // With no ports found, or enumeration throwing, one default port is still probed.
            if (_ports == null || _ports.Length == 0)
            {
                _ports = new string[1];
                _ports[0] = "COM3";
            }
            _scanning = true;
            var scanningThread = new Thread(ScanThread);
            scanningThread.Start();
        }

        private void ScanThread()
        {
            // Configuration is read once, so every port is probed with the same baud rate, parity
            // and timeouts.
            var cfg = ConfigLDR.Data;
            // Pre-increment makes _currentPort 1-based, so three ports probe indexes 0, 1 and 2
            // and stop at 4. Cancel is seen only between ports.
            while (_scanning && (++_currentPort <= _ports.Length))
            {
                // update UI
                this.OnUiThread(() =>
                {
                    // Maximum is 32 and Increment clamps there, so the bar stays full past 31
                    // ports.
                    progressBarOverall.Increment(1);
                    progressBarOverall.Refresh();
                });
                // The port is shown in the text box on the UI thread, and the name handed back
                // is the one that the probe and ActivePort use.
                string sPort = this.OnUiThread<string>(() => textBoxPort.Text = _ports[_currentPort - 1]);
                // check if station there
                var bFound = FindWeather(sPort, cfg.WeatherStationCfg);
                if (bFound)
                {
                    // Stored before DialogResult is set, so ActivePort already holds the port by
                    // the time the form closes.
                    _sActivePort = sPort;
                    this.OnUiThread(() => DialogResult = DialogResult.OK);
                    return;
                }
            }
            // Reached when every port failed or the user cancelled.
            this.OnUiThread(() => DialogResult = DialogResult.Cancel);
        }

        /// <summary>
        /// Blocks the scan thread for the whole probe, which keeps the UI responsive while it
        /// waits.
        /// </summary>
        private bool FindWeather(string port, WeatherStationConfig config)
        {
            // Copies the configured serial settings, replacing only the port name.
            var customCfg = new WeatherStationConfig(port, config.BaudRate, config.Parity,
                     config.DataBits, config.StopBits, config.ReadTimeoutMs, config.ReadIntervalMs);
            // check if station there
            return WeatherStationInstance.Instance.WeatherStation.IsStationAlive(customCfg);
        }

        /// <summary>
        /// Releases the designer's component container, then the form's own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The progress bar starts at 1 of 32, and ControlBox is off, so the title bar has no close
        /// button.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonCancel = new Button();
            this.progressBarOverall = new ProgressBar();
            this.label1 = new Label();
            this.textBoxPort = new TextBox();
            this.labelScan = new Label();
            this.labelSuccess = new Label();
            this.labelCancel = new Label();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new Point(431, 211);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 28);
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // progressBarOverall
            // 
            this.progressBarOverall.BackColor = Color.White;
            this.progressBarOverall.Location = new Point(12, 120);
            this.progressBarOverall.MarqueeAnimationSpeed = 500;
            this.progressBarOverall.Maximum = 32;
            this.progressBarOverall.Minimum = 1;
            this.progressBarOverall.Name = "progressBarOverall";
            this.progressBarOverall.Size = new Size(494, 23);
            this.progressBarOverall.Step = 1;
            this.progressBarOverall.TabIndex = 1;
            this.progressBarOverall.UseWaitCursor = true;
            this.progressBarOverall.Value = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(12, 78);
            this.label1.Name = "label1";
            this.label1.Size = new Size(73, 18);
            this.label1.TabIndex = 2;
            this.label1.Text = "Scanning:";
            // 
            // textBoxPort
            // 
            this.textBoxPort.BackColor = Color.White;
            this.textBoxPort.Location = new Point(86, 78);
            this.textBoxPort.Name = "textBoxPort";
            this.textBoxPort.ReadOnly = true;
            this.textBoxPort.Size = new Size(80, 20);
            this.textBoxPort.TabIndex = 3;
            this.textBoxPort.TextAlign = HorizontalAlignment.Center;
            // 
            // labelScan
            // 
            this.labelScan.AutoSize = true;
            this.labelScan.Font = new Font("Microsoft Sans Serif", 14F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.labelScan.Location = new Point(3, 18);
            this.labelScan.Name = "labelScan";
            this.labelScan.Size = new Size(494, 24);
            this.labelScan.TabIndex = 4;
            this.labelScan.Text = "Please wait while system scans for active weather station...";
            // 
            // labelSuccess
            // 
            this.labelSuccess.AutoSize = true;
            this.labelSuccess.Font = new Font("Microsoft Sans Serif", 14F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.labelSuccess.ForeColor = Color.DarkGreen;
            this.labelSuccess.Location = new Point(172, 76);
            this.labelSuccess.Name = "labelSuccess";
            this.labelSuccess.Size = new Size(192, 24);
            this.labelSuccess.TabIndex = 5;
            this.labelSuccess.Text = "!!! Station found on ";
            this.labelSuccess.Visible = false;
            // 
            // labelCancel
            // 
            this.labelCancel.AutoSize = true;
            this.labelCancel.Font = new Font("Microsoft Sans Serif", 14F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.labelCancel.ForeColor = Color.Red;
            this.labelCancel.Location = new Point(12, 163);
            this.labelCancel.Name = "labelCancel";
            this.labelCancel.Size = new Size(139, 24);
            this.labelCancel.TabIndex = 6;
            this.labelCancel.Text = "Terminating...";
            this.labelCancel.Visible = false;
            // 
            // DeviceScanningForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(254, 254, 254);
            this.ClientSize = new Size(518, 246);
            this.ControlBox = false;
            this.Controls.Add(this.labelCancel);
            this.Controls.Add(this.labelSuccess);
            this.Controls.Add(this.labelScan);
            this.Controls.Add(this.textBoxPort);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.progressBarOverall);
            this.Controls.Add(this.buttonCancel);
            this.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "DeviceScanningForm";
            this.Text = "Weather Station Scanner...";
            this.Load += new EventHandler(this.OnFormLoad);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
