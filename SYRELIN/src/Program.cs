using SYRELIN.Utilities;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;

namespace SYRELIN
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.ControlAppDomain)]
        static void Main()
        {
            // The license is checked before the exception handler is attached and before any
            // instance counting, so an unlicensed copy exits without touching the port.
            if (!ValidateLicense())
            {
                MessageBox.Show("Unable to find valid license for this version of SYRELIN!", "Error", MessageBoxButtons.OK);
                return;
            }

            AppDomain currentDomain = AppDomain.CurrentDomain;
            currentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);

            string sMode = "";
            bool bShowMainForm = false;
            WeatherServer weatherServer = null;

            // count the number of instances of this application that are running
            int iInstances = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location)).Length;

            // The count includes this process, so 1 means no other copy is running and 2 means one
            // other copy is already running.
            if (ConfigLDR.Data.bAllowMasterSlaveMode)
            {
                // multi interface mode
                switch (iInstances)
                {
                    case 1: // this is the "master" instance
                        try
                        {
                            // try to start the server (so we get an error if the port is in use)
                            bShowMainForm = true;
                            sMode = "Multi Use Mode - MASTER";
                            // Constructing the server is what claims the port, so a blocked or
                            // already-used port surfaces here as an exception rather than later.
                            weatherServer = new WeatherServer();
                        }
                        catch
                        {
                            // Any failure while creating the server is reported as a blocked port
                            // and the program exits before any window opens.
                            MessageBox.Show("Your anti-virus or firewall is currently blocking port 14370. Please open this port before restarting SYRELIN.", "Error", MessageBoxButtons.OK);
                            return;
                        }
                        break;

                    // The second copy relies on the master's server and opens with the main form
                    // hidden.
                    case 2: // this is the "slave" instance
                        bShowMainForm = false;
                        sMode = "Multi Use Mode - SLAVE";
                        break;

                    // A third or later copy is refused, even in multi-use mode.
                    default:
                        MessageBox.Show("The maximum number of SYRELIN instances are already running!", "Error", MessageBoxButtons.OK);
                        return;
                }
            }
            else
            {
                // standard, single instance mode
                switch (iInstances)
                {
                    case 1:
                        bShowMainForm = true;
                        sMode = "Single Use Mode";
                        break;

                    default:
                        MessageBox.Show("The maximum number of SYRELIN instances are already running!", "Error", MessageBoxButtons.OK);
                        return;
                }
            }

            // show splash?
            if (ConfigLDR.Data.bShowSplashOnStartup)
            {
                StartupSplashScreen.ShowStartupSplashScreen();
                Audio.PlayWaveFile("start.WAV");
                // The splash stays up for about two seconds, then there is a further one-second
                // pause before the main window is built. Both pauses block startup.
                Thread.Sleep(2000);
                StartupSplashScreen.CloseForm();
                Thread.Sleep(1000);
            }

            // These calls must run before the main form is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            MainFormV2 mainForm = new MainFormV2(sMode, bShowMainForm, ConfigLDR.Data.bUseDarkTheme);
            Application.Run(mainForm);

            // Only the master creates a server, so the others return here once the main window
            // closes.
            if (weatherServer == null) return;
            weatherServer.Dispose();
        }

        private static bool ValidateLicense()
        {
            // Any error is treated as no license, including a missing or empty file, a failed
            // decryption or a bad record.
            try
            {
                // determine the identification MAC address of this system from the network interfaces
                NetworkInterface[] icNic = NetworkInterface.GetAllNetworkInterfaces();

                // look for the license file
                if (!File.Exists("license.bin")) // check for a license file
                {
                    // check to see if a license bypass is allowed
                    if (ConfigLDR.Data.bAllowLicenseBypass)
                    {
                        // show the license bypass form (ask the user for some credentials)
                        LicenseBypassForm lbfLicenseBypassForm = new LicenseBypassForm();
                        DialogResult drResult = lbfLicenseBypassForm.ShowDialog();
                        // Only the first of several matching password checks needs to succeed.
                        // Each success sets the default license.
                        if (drResult == DialogResult.OK)
                        {
                            // check the credentials
                            if (lbfLicenseBypassForm.Password == "BYPASS-PASSWORD-PLACEHOLDER-1")
                            {
                                // valid and authorised :-)
                                License.Instance.SetDefaults();
                                return true;
                            }

                            if (lbfLicenseBypassForm.Password == "BYPASS-PASSWORD-PLACEHOLDER-2")
                            {
                                // valid and authorised :-)
                                License.Instance.SetDefaults();
                                return true;
                            }

                            if (lbfLicenseBypassForm.Password == "BYPASS-PASSWORD-PLACEHOLDER-3")
                            {
                                // valid and authorised :-)
                                License.Instance.SetDefaults();
                                return true;
                            }
                        }
                    }
                    // Reached when bypass is disabled, the dialog is cancelled or the password
                    // matches none of the accepted values.
                    return false;
                }

                // read the first line of the license file
                string sRecord = File.ReadAllLines("license.bin")[0];

                // Decrypt the license record
                string sDecryptedRecord = Encryption.DecryptStringFromBase64String_Aes(sRecord);

                // split the decrypted record into its separate components
                string[] icParts = sDecryptedRecord.Split(':');

                // check the license MAC address against the machine MACs
                foreach (NetworkInterface objNic in icNic)
                {
                    // get the MAC as a string
                    string sNicMac = BitConverter.ToString(objNic?.GetPhysicalAddress()?.GetAddressBytes() ?? Array.Empty<byte>());
                    // BitConverter gives the address as hyphen-separated uppercase hex pairs, so
                    // the first field of the record must use that exact form.
                    if (icParts[0] == sNicMac) // found a match?
                    {
                        // is there an expiry date
                        if (icParts.Length > 1)
                        {
                            // After the colon come four comma-separated fields: a yyyy-MM-dd date,
                            // an integer, a boolean and an integer. A missing or malformed field
                            // throws, and the catch below turns that into a failed license.
                            string[] icTimeParts = icParts[1].Split(',');
                            // set a the license features (from the license record)
                            License.Instance.SetFeatures(DateTime.ParseExact(icTimeParts[0], "yyyy-MM-dd", CultureInfo.CurrentCulture), int.Parse(icTimeParts[1]), bool.Parse(icTimeParts[2]), int.Parse(icTimeParts[3]));
                        }
                        else
                        {
                            // set a default full permanent license
                            License.Instance.SetDefaults();
                        }
                        return true;
                    }
                }
                // No network interface matched the licensed address.
                return false;
            }
            catch
            {
                // something went wrong
                // eat the error and just return false
                // the outer code (Main) will exit
                return false;
            }
        }

        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = (Exception)e.ExceptionObject;
            // Unhandled exceptions are only logged here. This does not keep the process alive.
            Utilities.Trace.Dump("currentDomain.UnhandledException", ex);
        }
    }
}
