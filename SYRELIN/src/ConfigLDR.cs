/*
 * Keeps the program's settings in one shared object that is loaded from, or created as, an XML
 * file in the working directory. ConfigData holds the settings as public fields with initial
 * values, grouped by Category and Description attributes, and ConfigLDR exposes a single static
 * instance of it. The first use of ConfigLDR runs its static constructor. That constructor
 * deserializes the file if it exists, or otherwise fills Data with defaults and writes them out at
 * once. Callers change fields on ConfigLDR.Data directly and call Write to store the whole object
 * back to the same file.
 */
namespace SYRELIN
{
    using System;
    using SYRELIN.Pager;
    using SYRELIN.Weather;

    /// <summary>
    /// XmlSerializer reads and writes this type, so it needs the public parameterless constructor
    /// below, and its public fields are what gets stored.
    /// </summary>
    [Serializable]
    public class ConfigData
    {
        /// <summary>
        /// Field initializers run as part of this constructor, and the serializer builds objects
        /// through it, so a setting missing from a file keeps its initial value here after loading.
        /// </summary>
        public ConfigData()
        {
        }

        // Fields
        [System.ComponentModel.Category( "General Parameters" )]
        [System.ComponentModel.Description( "Use dark theme." )]
        public bool bUseDarkTheme;

        [System.ComponentModel.Category( "General Parameters" )]
        [System.ComponentModel.Description( "Allow master/slave weather station operations." )]
        public bool bAllowMasterSlaveMode = false;

        [System.ComponentModel.Category( "General Parameters" )]
        [System.ComponentModel.Description( "Show the splash screen on startup." )]
        public bool bShowSplashOnStartup = false;

        [System.ComponentModel.Category( "General Parameters" )]
        [System.ComponentModel.Description( "Show the event log tab." )]
        public bool bShowEventLogTabFUCK = false;

        [System.ComponentModel.Category( "General Parameters" )]
        [System.ComponentModel.Description( "Show advanced tabs." )]
        public bool bShowAdvancedTabs = false;

        [System.ComponentModel.Category( "General Parameters" )]
        [System.ComponentModel.Description( "Maximize form on startup." )]
        public bool bMaximizeFormOnStartup = true;

        [System.ComponentModel.Category( "General Parameters" )]
        [System.ComponentModel.Description( "Auto scan for weather station on startup." )]
        public bool bFindWeatherStationOnStartup = true;

        [System.ComponentModel.Category( "Notifications" )]
        [System.ComponentModel.Description( "Warn when auto notifications are still active." )]
        public bool bWarnWhenNotificationsAreActive = true;

        /// <summary>
        /// Read as minutes, 30 by default; this file places no range on it.
        /// </summary>
        [System.ComponentModel.Category( "Notifications" )]
        [System.ComponentModel.Description( "Warn when auto notifications are still active." )]
        public int nNotificationsActiveWarningPeriodMinutes = 30;

        [System.ComponentModel.Category( "General Parameters" )]
        [System.ComponentModel.Description( "Auto switch to run log after saving vehicle settings." )]
        public bool bSwitchToRunLog = true;

        [System.ComponentModel.Category( "General Parameters" )]
        [System.ComponentModel.Description( "Auto scan for pager transmitter on startup." )]
        public bool bFindPagerTransmitterOnStartup = true;

        [System.ComponentModel.Category( "General Parameters" )]
        [System.ComponentModel.Description( "Auto delete calendar entries." )]
        public bool bAutoDeleteCalendarEntries = true;

        [System.ComponentModel.Category( "General Parameters" )]
        [System.ComponentModel.Description( "Auto delete calendar entries period." )]
        public int nAutoDeleteCalendarEntriesPeriodDays = 364;

        /// <summary>
        /// Each new ConfigData builds this nested object with its own defaults; when a file is
        /// loaded, the serializer replaces it with one built from the file's element, if present.
        /// </summary>
        [System.ComponentModel.Category( "Pager Parameters" )]
        [System.ComponentModel.Description( "Communication parameters." )]
        public PagerConfig PagerCfg = new PagerConfig( "COM2", 9600, System.IO.Ports.Parity.None, 8, System.IO.Ports.StopBits.One, 750, false );

        /// <summary>
        /// Still part of the stored XML; the category label alone does not stop it being read or
        /// written.
        /// </summary>
        [System.ComponentModel.Category( "OBSOLETE Parameters" )]
        [System.ComponentModel.Description( "Percentage deviation in run comparison before alarm." )]
        public int nPercentageRunComparisonDeviation = 10;

        /// <summary>
        /// Null by default, and the serializer leaves a null string out of the XML, so a file saved
        /// with no default vehicle has no element for it and loads back as null.
        /// </summary>
        [System.ComponentModel.Category( "General Parameters" )]
        [System.ComponentModel.Description( "The default vehicle to be selected on startup." )]
        public string sDefaultVehicleName = null;

        [System.ComponentModel.Category( "General Parameters" )]
        [System.ComponentModel.Description( "Default run type is a throttle stop run." )]
        public bool bDefaultToThrottleStopRun = false;

        [System.ComponentModel.Category( "General Parameters" )]
        [System.ComponentModel.Description( "Default run view is the simple view." )]
        public bool bDefaultToSimpleRunView = true;

        [System.ComponentModel.Category( "Weather Station Parameters" )]
        [System.ComponentModel.Description( "Weather Station type." )]
        public string sWeatherStationType = VantageProWeatherStation.Name;

        [System.ComponentModel.Category( "Weather Station Parameters" )]
        [System.ComponentModel.Description( "Average wind speed calculation window." )]
        public int AverageWindSpeedWindowMinutes = 10;

        /// <summary>
        /// The last argument is written as 5*1000, which evaluates to 5000; the port and rate
        /// differ from the pager's, COM3 at 19200 against COM2 at 9600.
        /// </summary>
        [System.ComponentModel.Category( "Weather Station Parameters" )]
        [System.ComponentModel.Description( "Communication parameters." )]
        public WeatherStationConfig WeatherStationCfg = new WeatherStationConfig("COM3", 19200, System.IO.Ports.Parity.None, 8, System.IO.Ports.StopBits.One, 750, 5*1000);

        [System.ComponentModel.Category( "Alarm Parameters" )]
        [System.ComponentModel.Description( "Amount of deviation in wind direction degrees before alarm." )]
        public int nWindDirectionDegreesChangeAlarm = 90;

        [System.ComponentModel.Category( "Alarm Parameters" )]
        [System.ComponentModel.Description( "Amount of deviation in wind speed before alarm." )]
        public int nWindSpeedMphChangeAlarm = 5;

        [System.ComponentModel.Category( "Alarm Parameters" )]
        [System.ComponentModel.Description( "Amount of deviation in temperature degrees before alarm." )]
        public int nTemperatureDegreesChangeAlarm = 5;

        [System.ComponentModel.Category( "Alarm Parameters" )]
        [System.ComponentModel.Description( "Indicates whether or not to raise alarm when wind conditions change." )]
        public bool bAlarmForWindChanges = false;

        [System.ComponentModel.Category( "Alarm Parameters" )]
        [System.ComponentModel.Description( "Indicates whether or not to raise alarm when temperature conditions change." )]
        public bool bAlarmForTemperatureChanges = false;

        [System.ComponentModel.Category( "Security" )]
        [System.ComponentModel.Description( "Allow license file bypass." )]
        public bool bAllowLicenseBypass = false;
    }

    /// <summary>
    /// Holds the one settings instance for the process in the static Data field.
    /// </summary>
    public class ConfigLDR
    {
        // Fields
        public static ConfigData Data;
        /// <summary>
        /// A relative name, so the file is read and written in the current working directory.
        /// </summary>
        const string c_sConfigDataFileName = "SYRELIN.ConfigData.xml";

        // Constructors
        static ConfigLDR()
        {
            ( ConfigLDR.Data ) = null;
            // Runs once, before the first access to Data or Write. If the file exists but cannot
            // be parsed, the exception escapes the static constructor as a
            // TypeInitializationException and leaves ConfigLDR unusable for the rest of the
            // process.
            if( System.IO.File.Exists( c_sConfigDataFileName ) )
            {
                System.Xml.Serialization.XmlSerializer pSerializer = new System.Xml.Serialization.XmlSerializer( typeof( ConfigData ) );
                // FileMode.Open requires the file to exist, which the check above has just
                // confirmed. Reading needs no write access, and the file is closed even when it
                // does not deserialize.
                using( System.IO.FileStream            pFile       = new System.IO.FileStream( c_sConfigDataFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read ) )
                {
                    ( ConfigLDR.Data ) = (ConfigData)( pSerializer.Deserialize( pFile ) );
                }
            }
            else
            {
                ( ConfigLDR.Data ) = new ConfigData();
                // Data must be assigned before this call because Write serializes it; writing the
                // defaults now creates the file, so the next start takes the load branch.
                ConfigLDR.Write();
            }
        }

        // Methods
        public static void Write()
        {
            // A new serializer is built on every call; it writes the public fields of ConfigData,
            // including those still at their initial values.
            System.Xml.Serialization.XmlSerializer pSerializer = new System.Xml.Serialization.XmlSerializer( typeof( ConfigData ) );
            // StreamWriter creates the file, or truncates it if it exists, so the whole file is
            // rewritten each time. It uses UTF-8 encoding.
            // Closing flushes the buffered XML, and the writer is closed even when serializing
            // fails.
            using( System.IO.TextWriter            pFile       = new System.IO.StreamWriter( c_sConfigDataFileName ) )
            {
                // Serializes the current state of the shared Data object, so a change made on it
                // elsewhere is saved only when Write is called.
                pSerializer.Serialize( pFile, ( ConfigLDR.Data ) );
            }
        }
    }
}
