/*
 * Holds one vehicle's name and its per-vehicle preferences. These cover pager and text-message
 * notification options, flags choosing which weather and run fields go into a message, display
 * settings, the last run file loaded, and the vehicle's settings and correction factors. Most
 * members are plain properties whose initializers set the defaults a new vehicle starts with.
 * CellIm derives a message address from the phone number, provider and address fields, and
 * NotificationsEnabled combines the two delivery switches. ToString returns the name, so a vehicle
 * prints as its name.
 */
using System;

using SYRELIN.Utilities;

namespace SYRELIN.Data
{
    /// <summary>
    /// This defines a vehicle, with its settings, correction factors and
    /// notification options.
    /// </summary>
    [Serializable]
    public class Vehicle
    {
        /// <summary>
        /// Only the name is set here; every other member keeps its initializer default.
        /// </summary>
        public Vehicle(string sName)
        {
            Name = sName;
        }

        public string Name
        {
            get
            {
                return _sName;
            }
            set
            {
                _sName = value;
            }
        }
        private string _sName = null;
        
        public string CapCode { get; set; }

        public string PagerCapCode { get; set; }
        public bool UsePager { get; set; }

        public string CellTextNumber { get; set; }
        public string CellProvider { get; set; }
        public string CellImAddress { get; set; }
        /// <summary>
        /// When CellImAddress is null the number is returned as is; otherwise the result is number
        /// + "@" + address. For any provider other than "Other", dashes and dots are stripped
        /// first, so "555-123.4567" with address "host" gives "5551234567@host", while "Other"
        /// keeps the number unchanged as "555-123.4567@host".
        /// </summary>
        public string CellIm
        {
            get
            {
                if (CellProvider == "Other")
                    return CellImAddress == null ? CellTextNumber : CellTextNumber + "@" + CellImAddress;
                else
                    return CellImAddress == null ? CellTextNumber : CellTextNumber.Replace("-", null).Replace(".", null) + "@" + CellImAddress;
            }
        }
        public bool UseIm { get; set; }
        /// <summary>
        /// True when either delivery channel is on, so UseIm alone with UsePager false still counts
        /// as enabled.
        /// </summary>
        public bool NotificationsEnabled { get { return UseIm || UsePager; } }
        /// <summary>
        /// Phone notification options...
        /// </summary>
        public bool NotifyWeatherAndPrediction { get; set; } = true;
        public bool NotifyPredictionOnly { get; set; }
        public bool IncludeDAandCWCF { get; set; }
        public bool IncludeUncorrectedET { get; set; }
        public bool NotifyWeatherOnly { get; set; }

        public bool SendPredictions { get; set; }
        
        public bool PageWeatherData { get; set; }
        public bool PageWeatherDataVP { get; set; }
        public bool PageWeatherDataDP { get; set; }
        public bool PageWeatherDataAD { get; set; }
        public bool PageWeatherDataWG { get; set; }
        public bool PageWeatherDataW { get; set; }
        public bool PageWeatherDataWDir { get; set; }

        public bool PageWeatherDataTemp { get; set; } = true;
        public bool PageWeatherDataHumidity { get; set; } = true;
        public bool PageWeatherDataBP { get; set; } = true;
        public bool PageWeatherDataDA { get; set; } = true;

        public bool IsPagingEpsilonBased { get; set; }
        public double PageUpdateEpsilonSeconds { get; set; }
        public int PageUpdateTimeSeconds { get; set; }

        public bool TextRT { get; set; }

        public bool Text60ft { get; set; } = true;
        public bool Text330ft { get; set; }

        public bool Text660ft { get; set; }
        public bool Text1000ft { get; set; }
        public bool Text660MPH { get; set; }

        public bool Text1320ft { get; set; } = true;
        public bool Text1320MPH { get; set; }

        public bool TextTSTimers { get; set; } = true;
        public bool TextLane { get; set; }
        
        public bool TextRunDataTemp { get; set; } = true;
        public bool TextCWCF { get; set; } = true;
        public bool TextRunDataHumidity { get; set; } = true;
        public bool TextRunDataBP { get; set; } = true;
        public bool TextRunDataDA { get; set; } = true;
        public bool TextRunDataVP { get; set; }
        public bool TextRunDataDP { get; set; }
        public bool TextRunDataAD { get; set; }
        public bool TextRunDataWG { get; set; }
        public bool TextRunDataW { get; set; } = true;
        public bool TextRunDataWDir { get; set; } = true;        
        
        /// <summary>
        /// The type name is qualified with Data because, inside this class, the bare name
        /// ViewSettings refers to this property rather than the type.
        /// </summary>
        public ViewSettings ViewSettings { get; set; } = Data.ViewSettings.DefaultViewSettings;

        private string _sLastRunFileName = null;
        private string _sLastRunFileFolder = null;
        /// <summary>
        /// Both out values are null until SetLastRunFileLoaded has been called; the name and folder
        /// are stored as a pair and always set together.
        /// </summary>
        public void GetLastRunFileLoaded(out string sFileName, out string sFolder)
        {
            sFileName = _sLastRunFileName;
            sFolder = _sLastRunFileFolder;
        }
        public void SetLastRunFileLoaded(string sFileName, string sFolder)
        {
            _sLastRunFileName = sFileName;
            _sLastRunFileFolder = sFolder;
        }
                                
        public VehicleSettings Settings
        {
            get
            {
                return _settings;
            }
            set
            {
                _settings = value;
            }
        }
        /// <summary>
        /// Created in the initializer so Settings is non-null on a new vehicle; the setter accepts
        /// any value, including null.
        /// </summary>
        private VehicleSettings _settings = new VehicleSettings();

        public CorrectionFactors CorrectionFactors
        {
            get
            {
                return _correctionFactors;
            }
            set
            {
                _correctionFactors = value;
            }
        }
        /// <summary>
        /// Like _settings, it is non-null by default but can be replaced through the property.
        /// </summary>
        private CorrectionFactors _correctionFactors = new CorrectionFactors();
        public double EighthMileReductionFactor = 0.7;

        public bool OverrideEmail { get; set; }
        public string OverrideEmailHost { get; set; }
        public int OverrideEmailPort { get; set; }
        public string OverrideEmailUser { get; set; }
        public string OverrideEmailPassword { get; set; }
        public bool OverrideEmailUseSSL { get; set; }

        public enum FuelTypes { Alcohol, Gasoline, Diesel }

        /// <summary>
        /// Returns the name unchanged, which is null if the vehicle was constructed with a null
        /// name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
