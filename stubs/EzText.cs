// STAND-IN: the EzText text-message gateway cannot be had here. This replacement writes each
// message to a local outbox file in the working folder instead of the network, and keeps the
// gateway's daily limit by counting the day's lines in that file.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using SYRELIN.Data;
using SYRELIN.Weather;

namespace SYRELIN
{
    public static class EzText
    {
        public const string OutboxFileName = "EzText.Outbox.txt";

        /// <summary>
        /// Appends "time, address, message" to the outbox; throws once the day's count has
        /// reached the limit.
        /// </summary>
        public static void Send(int dailyLimit, Vehicle vehicle, string message, WeatherData weather)
        {
            string sToday = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            int nSentToday = File.Exists(OutboxFileName)
                ? File.ReadAllLines(OutboxFileName).Count(line => line.StartsWith(sToday, StringComparison.Ordinal))
                : 0;
            if (nSentToday >= dailyLimit)
            {
                throw new InvalidOperationException($"Daily text message limit of {dailyLimit} reached.");
            }
            string sLine = string.Join("\t", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                vehicle.CellIm, message.Replace("\r", " ").Replace("\n", " "));
            File.AppendAllText(OutboxFileName, sLine + Environment.NewLine);
        }
    }
}
