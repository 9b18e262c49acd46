/*
 * Shows a borderless, topmost window on its own STA background thread with its own message loop,
 * so it keeps drawing while the main thread starts up. The two statics are shared between that
 * thread and the caller. CloseForm closes the form on its own thread, waits briefly for the thread
 * to end, then clears both statics so a later show starts afresh.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace SYRELIN
{
    /// <summary>
    /// The start-up splash, shown from a thread of its own while Main waits. Its art is a blank
    /// placeholder: a plain window with the program's name.
    /// </summary>
    public class StartupSplashScreen : Form
    {
        private static StartupSplashScreen s_splash;
        private static Thread s_thread;
        private Label labelName;

        public StartupSplashScreen()
        {
            InitializeComponent();
        }

        public static void ShowStartupSplashScreen()
        {
            // A second call while a splash thread exists returns without opening another window.
            if (s_thread != null)
            {
                return;
            }
            s_thread = new Thread(() =>
            {
                s_splash = new StartupSplashScreen();
                Application.Run(s_splash);
            });
            s_thread.IsBackground = true;
            // WinForms controls need a single-threaded apartment.
            s_thread.SetApartmentState(ApartmentState.STA);
            s_thread.Start();
        }

        public static void CloseForm()
        {
            StartupSplashScreen splash = s_splash;
            // Invoke needs a created handle, so a form whose handle does not exist yet is not
            // closed here.
            if (splash != null && splash.IsHandleCreated)
            {
                splash.Invoke(new MethodInvoker(splash.Close));
            }
            // The wait is capped at 2000 ms, so a stuck splash thread cannot hold up start-up.
            s_thread?.Join(2000);
            s_thread = null;
            s_splash = null;
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.labelName = new Label();
            this.SuspendLayout();
            // 
            // labelName
            // 
            this.labelName.Dock = DockStyle.Fill;
            this.labelName.Font = new Font("Microsoft Sans Serif", 28F, FontStyle.Bold);
            this.labelName.Name = "labelName";
            this.labelName.Text = "SYRELIN";
            this.labelName.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // StartupSplashScreen
            // 
            this.BackColor = Color.White;
            this.ClientSize = new Size(400, 200);
            this.Controls.Add(this.labelName);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "StartupSplashScreen";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "SYRELIN";
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        #endregion
    }
}
