/*
 * Checks that pager settings written by ConfigLDR.Write come back unchanged once ConfigLDR has
 * been made to load again from the file in a fresh folder.
 */
using System.IO.Ports;
using SYRELIN.Pager;
using Xunit;

namespace SYRELIN.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void PagerSettingsSurviveAConfigWriteAndRead()
        {
            using (new TestFolder())
            {
                ConfigLDR.Data.PagerCfg = new PagerConfig("COM7", 4800, Parity.Even, 7, StopBits.Two, 500, true);
                ConfigLDR.Write();
                // Clearing Data and rerunning the static constructor by reflection forces a real
                // reload from disk instead of returning the object just assigned.
                ConfigLDR.Data = null;
                typeof(ConfigLDR).TypeInitializer.Invoke(null, null);

                PagerConfig read = ConfigLDR.Data.PagerCfg;
                Assert.Equal("COM7", read.PortName);
                Assert.Equal(4800, read.BaudRate);
                Assert.Equal(Parity.Even, read.Parity);
                Assert.Equal(7, read.DataBits);
                Assert.Equal(StopBits.Two, read.StopBits);
                Assert.Equal(500, read.ReadTimeoutMs);
                Assert.True(read.Enabled);
            }
        }
    }
}
