using System;
using System.IO.Ports;

namespace SYRELIN.Pager
{
    /// <summary>
    /// Contains parameters required to open and communicate with a pager transmitter on a serial port.
    /// </summary>
    [Serializable]
    public class PagerConfig
    {
        public string PortName;
        public int BaudRate;
        public Parity Parity;
        public int DataBits;
        public StopBits StopBits;
        public int ReadTimeoutMs;
        public bool Enabled;

        /// <summary>
        /// The parameterless constructor is there for serializers.
        /// </summary>
        private PagerConfig()
        {
        }

        public PagerConfig(string sPortName, int nBaudRate, Parity parity, int nDataBits, StopBits stopBits, int nReadTimeoutMs, bool bEnabled)
        {
            PortName = sPortName;
            BaudRate = nBaudRate;
            Parity = parity;
            DataBits = nDataBits;
            StopBits = stopBits;
            ReadTimeoutMs = nReadTimeoutMs;
            Enabled = bEnabled;
        }
    }
}
