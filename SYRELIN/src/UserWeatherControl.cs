/*
 * Lets the user type five readings and raise them as weather data through IUserWeatherDataSource.
 * Apply reads the boxes in a fixed order: temperature, humidity, barometer, wind speed, wind
 * direction. It builds a WeatherData from them in that order and raises WeatherDataAvailableEvent,
 * so subscribers take typed readings the same way as from any other source.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SYRELIN.Weather;

namespace SYRELIN
{
    /// <summary>
    /// Lets the user type a weather reading; Apply hands it on as the latest weather data.
    /// </summary>
    public class UserWeatherControl : UserControl, IUserWeatherDataSource
    {
        internal TextBox textBoxTemperature;
        internal TextBox textBoxHumidity;
        internal TextBox textBoxBarometer;
        internal TextBox textBoxWindSpeed;
        internal TextBox textBoxWindDirection;
        internal Button buttonApply;

        public event EventHandler<WeatherData> WeatherDataAvailableEvent;

        public UserWeatherControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads the boxes (an empty box is 0) and fires the reading; text that is not a number is
        /// refused with a message.
        /// </summary>
        internal void Apply()
        {
            // Slot i matches box i; a blank or whitespace-only box leaves its slot at the default
            // 0.
            double[] values = new double[5];
            TextBox[] boxes = { textBoxTemperature, textBoxHumidity, textBoxBarometer, textBoxWindSpeed, textBoxWindDirection };
            for (int i = 0; i < boxes.Length; ++i)
            {
                // The first box that is not blank and fails to parse stops Apply with a message;
                // for example "12x" in humidity raises no event at all.
                if (boxes[i].Text.Trim().Length > 0 && !double.TryParse(boxes[i].Text, out values[i]))
                {
                    MessageBox.Show(string.Format("'{0}' is not a number.", boxes[i].Text), "Weather", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            // Raised only when all five boxes parse; with no subscriber nothing happens.
            WeatherDataAvailableEvent?.Invoke(this, new WeatherData(values[0], values[1], values[2], values[3], values[4]));
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.textBoxTemperature = new TextBox();
            this.textBoxHumidity = new TextBox();
            this.textBoxBarometer = new TextBox();
            this.textBoxWindSpeed = new TextBox();
            this.textBoxWindDirection = new TextBox();
            this.buttonApply = new Button();
            this.SuspendLayout();
            string[] captions = { "Temperature (F)", "Humidity (%)", "Barometer (inHg)", "Wind speed (mph)", "Wind direction (deg)" };
            TextBox[] boxes = { textBoxTemperature, textBoxHumidity, textBoxBarometer, textBoxWindSpeed, textBoxWindDirection };
            for (int i = 0; i < boxes.Length; ++i)
            {
                this.Controls.Add(new Label { Text = captions[i], Location = new Point(3, 6 + i * 26), Size = new Size(130, 20) });
                boxes[i].Location = new Point(136, 3 + i * 26);
                boxes[i].Size = new Size(80, 20);
                boxes[i].TabIndex = i;
                this.Controls.Add(boxes[i]);
            }
            // 
            // buttonApply
            // 
            this.buttonApply.Location = new Point(136, 136);
            this.buttonApply.Size = new Size(80, 23);
            this.buttonApply.TabIndex = 5;
            this.buttonApply.Text = "Apply";
            this.buttonApply.Click += (s, e) => Apply();
            // 
            // UserWeatherControl
            // 
            this.Controls.Add(this.buttonApply);
            this.Name = "UserWeatherControl";
            this.Size = new Size(224, 165);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
