/*
 * Writes legacy parts and maintenance files byte by byte with LegacyWriter, runs the VersionUtils
 * converters on them inside a TestFolder, and reads the result back through PartsManager and
 * MaintenanceManager. Each test releases these singletons before reading and again at the end. One
 * test runs VersionManager.PerformUpgrade and closes its confirmation dialog from a timer. Another
 * checks that a file with the wrong header is refused and left where it is.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using SYRELIN.Data;
using Xunit;

namespace SYRELIN.Tests
{
    /// <summary>
    /// Legacy *PARTS.db / *MAINT.db files written byte by byte in the layout VersionUtils reads.
    /// </summary>
    public class LegacyConversionTests
    {
        /// <summary>
        /// Values go out in BinaryWriter's little-endian order. Every string, the header included,
        /// is an int character count followed by the text, as ASCII or, with twoByteStrings, as
        /// UTF-16 little-endian. So "heads" takes 4 + 5 bytes in one form and 4 + 10 in the other.
        /// </summary>
        sealed class LegacyWriter : IDisposable
        {
            readonly BinaryWriter _writer;
            readonly bool _twoByteStrings;

            public LegacyWriter(string path, string header, bool twoByteStrings)
            {
                _writer = new BinaryWriter(File.Create(path));
                _twoByteStrings = twoByteStrings;
                // The header comes first, so everything the caller writes after it follows the
                // header's count and text.
                String(header);
            }

            public void Int(int value) { _writer.Write(value); }
            public void Bytes(byte[] bytes) { _writer.Write(bytes); }

            public void String(string text)
            {
                Int(text.Length);
                Bytes((_twoByteStrings ? Encoding.Unicode : Encoding.ASCII).GetBytes(text));
            }

            /// <summary>
            /// Packs eight ushort words into 16 bytes: year, month, day of week, day, hour, minute,
            /// second and a zero. Milliseconds are dropped. For example, 2009-06-15 10:30:05 gives
            /// 2009, 6, 1 (Monday), 15, 10, 30, 5, 0. BlockCopy copies in host byte order, so on
            /// little-endian machines each word is written low byte first.
            /// </summary>
            public static byte[] Date(DateTime when)
            {
                var bytes = new byte[16];
                ushort[] words = { (ushort)when.Year, (ushort)when.Month, (ushort)when.DayOfWeek, (ushort)when.Day,
                                   (ushort)when.Hour, (ushort)when.Minute, (ushort)when.Second, 0 };
                Buffer.BlockCopy(words, 0, bytes, 0, 16);
                return bytes;
            }

            /// <summary>
            /// Copies the ints as 4-byte values from byte offset index. For example, PutInts(block,
            /// 52, a, b) fills bytes 52 to 59. BlockCopy throws if the values would run past the
            /// end of block.
            /// </summary>
            public static void PutInts(byte[] block, int index, params int[] values)
            {
                Buffer.BlockCopy(values, 0, block, index, values.Length * 4);
            }

            public void Dispose() { _writer.Dispose(); }
        }

        /// <summary>
        /// One part record is a 4-byte float cost, then the category byte padded to 4 bytes, then
        /// an int quantity, the 16-byte date and then the strings. The test below expects category
        /// 0 to become "Engine" and category 3 to become "Transmission".
        /// </summary>
        static void WritePart(LegacyWriter w, float cost, byte category, int quantity, DateTime when, params string[] texts)
        {
            w.Bytes(BitConverter.GetBytes(cost));
            w.Bytes(new byte[] { category, 0, 0, 0 });
            w.Int(quantity);
            w.Bytes(LegacyWriter.Date(when));
            foreach (string text in texts)
            {
                w.String(text);
            }
        }

        [Fact]
        public void LegacyPartsFileIsConvertedForPartsManager()
        {
            using (new TestFolder())
            {
                using (var w = new LegacyWriter("CarPARTS.db", "SYRELIN Parts Database V1.1", false))
                {
                    // The record count comes before the records.
                    w.Int(2);
                    WritePart(w, 12.5f, 0, 4, new DateTime(2009, 6, 15, 10, 30, 5), "Brand", "ID-7", "Plug", "Shop", "Alt", "gapped");
                    // Each empty string is written as a zero count with no text bytes.
                    WritePart(w, 99f, 3, 1, new DateTime(2010, 1, 2), "Trans", "", "", "", "", "");
                }
                VersionUtils.ConvertLegacyPartsDatabase(Path.GetFullPath("CarPARTS.db"));

                // The conversion must remove the legacy file.
                Assert.False(File.Exists("CarPARTS.db"));
                PartsManager.Instance.Release();
                // Ordering by price puts the 12.5 part first, whatever order the manager keeps
                // them in.
                Part[] parts = PartsManager.Instance.GetParts("Car").Values.OrderBy(p => p.Price).ToArray();
                Assert.Equal(2, parts.Length);
                Assert.Equal("Engine", parts[0].Category);
                Assert.Equal(12.5, parts[0].Price);
                Assert.Equal(4, parts[0].Quantity);
                Assert.Equal(new DateTime(2009, 6, 15, 10, 30, 5), parts[0].LastPurchased);
                Assert.Equal(new[] { "Brand", "ID-7", "Plug", "Shop", "Alt", "gapped" },
                    new[] { parts[0].Name, parts[0].PartNumber, parts[0].SerialNumber, parts[0].Source, parts[0].AlternateSource, parts[0].Comments });
                Assert.Equal("Transmission", parts[1].Category);
                PartsManager.Instance.Release();
            }
        }

        [Fact]
        public void LegacyMaintenanceFileWithTwoByteStringsIsConvertedForMaintenanceManager()
        {
            using (new TestFolder())
            {
                var engineDay = new DateTime(2011, 3, 4, 5, 6, 7);
                using (var w = new LegacyWriter("CarMAINT.db", "syrelin maintenance file version 2", true))
                {
                    // Threshold block of 128 bytes with only the first six ints set. The
                    // assertions read the first (25) as the compression test percentage and the
                    // sixth (180) as the overhaul run count.
                    var thresholds = new byte[128];
                    LegacyWriter.PutInts(thresholds, 0, 25, 10, 15, 30, 12, 180);
                    w.Bytes(thresholds);
                    var defaults = new byte[1280];
                    // Eight doubles fill the first 64 of the 1280 default bytes. The first five
                    // are expected as flow lift categories and the last three as pressure lift
                    // categories.
                    Buffer.BlockCopy(new[] { .1, .2, .3, .4, .5, .55, .65, .75 }, 0, defaults, 0, 64);
                    w.Bytes(defaults);
                    // Four routine counts, one routine each, in the same order as the records that
                    // follow: engine, head, transmission, chassis.
                    foreach (int count in new[] { 1, 1, 1, 1 })
                    {
                        w.Int(count);
                    }

                    // Engine record of 372 bytes: the date at offset 0, the flag at 17, eight
                    // compression results from offset 52 and one exhaust value at 244. The
                    // conversion is expected to read that last value as
                    // ValvePressuresExhaust[1][0].
                    var engine = new byte[372];
                    LegacyWriter.Date(engineDay).CopyTo(engine, 0);
                    engine[17] = 1;                                                   // oil change
                    LegacyWriter.PutInts(engine, 52, 150, 149, 148, 147, 146, 145, 144, 143);
                    LegacyWriter.PutInts(engine, 244, 300);                            // exhaust valve 1
                    w.Bytes(engine);
                    w.String("oil and compression");

                    var head = new byte[96];
                    LegacyWriter.Date(new DateTime(2011, 4, 1)).CopyTo(head, 0);
                    head[18] = 1;                                                     // valve job
                    LegacyWriter.PutInts(head, 20, 200, 210, 220, 230, 240, 250);
                    w.Bytes(head);
                    // The 96-byte head record is followed by another 64 zero bytes before its
                    // comment string.
                    w.Bytes(new byte[64]);
                    w.String("heads");

                    var trans = new byte[68];
                    LegacyWriter.Date(new DateTime(2011, 5, 1)).CopyTo(trans, 0);
                    trans[17] = 1;                                                    // fluid change
                    LegacyWriter.PutInts(trans, 44, 60, 61, 62, 63, 64, 65);
                    w.Bytes(trans);
                    w.String("trans");

                    var chassis = new byte[60];
                    LegacyWriter.Date(new DateTime(2011, 6, 1)).CopyTo(chassis, 0);
                    chassis[58] = 1;                                                  // parachute
                    w.Bytes(chassis);
                    w.String("chute");
                }
                // Strings in this file are two-byte, so the converter must find this out itself;
                // only the path is passed in.
                VersionUtils.ConvertLegacyMaintenanceDatabase(Path.GetFullPath("CarMAINT.db"));

                // The legacy file is gone once the conversion succeeds.
                Assert.False(File.Exists("CarMAINT.db"));
                // Released first, so the records below are read after the conversion.
                MaintenanceManager.Instance.Release();
                VehicleMaintenance records = MaintenanceManager.Instance.GetMaintenanceRecords("Car");
                Assert.Equal("Car", records.VehicleName);
                Assert.Equal(25, records.Thresholds.CompressionTestThresholdPercentage);
                Assert.Equal(180, records.Thresholds.EngineOverhaulRuns);
                Assert.Equal(new[] { .1, .2, .3, .4, .5 }, records.Defaults.FlowLiftCategories);
                Assert.Equal(new[] { .55, .65, .75 }, records.Defaults.PressureLiftCategories);

                EngineRoutine engineRoutine = records.EngineRoutines.Single();
                Assert.Equal(engineDay, engineRoutine.When);
                Assert.True(engineRoutine.OilChangeDone);
                Assert.False(engineRoutine.OverhaulDone);
                Assert.Equal(new[] { 150, 149, 148, 147, 146, 145, 144, 143 }, engineRoutine.CompressionTestResults);
                Assert.Equal(300, engineRoutine.ValvePressuresExhaust[1][0]);
                Assert.Equal("oil and compression", engineRoutine.Comments);
                HeadRoutine headRoutine = records.HeadRoutines.Single();
                Assert.True(headRoutine.ValveJobDone);
                Assert.Equal(new[] { 200, 210, 220, 230, 240, 250 }, headRoutine.FlowsIntake);
                Assert.Equal("heads", headRoutine.Comments);
                Assert.Equal(new[] { 60, 61, 62, 63, 64, 65 }, records.TransmissionRoutines.Single().PressureTestResults);
                Assert.True(records.ChassisRoutines.Single().InspectedParachuteSubsystem);
                Assert.Equal("chute", records.ChassisRoutines.Single().Comments);
                MaintenanceManager.Instance.Release();
            }
        }

        [Fact]
        public void FilesWithAnUpperCaseExtensionAreConvertedAndKept()
        {
            using (new TestFolder())
            {
                // The upper-case .DB extension checks that the converter does not depend on the
                // extension's case.
                using (var w = new LegacyWriter("CarPARTS.DB", "SYRELIN Parts Database V1.1", false))
                {
                    w.Int(1);
                    WritePart(w, 45f, 0, 1, new DateTime(2009, 6, 15), "Plug", "", "", "", "", "");
                }
                using (var w = new LegacyWriter("CarMAINT.DB", "syrelin maintenance file version 2", false))
                {
                    var thresholds = new byte[128];
                    LegacyWriter.PutInts(thresholds, 0, 25, 10, 15, 30, 12, 180);
                    w.Bytes(thresholds);
                    // All-zero defaults, then 16 zero bytes: four routine counts of zero, so no
                    // routine records follow.
                    w.Bytes(new byte[1280]);
                    w.Bytes(new byte[16]);
                }
                VersionUtils.ConvertLegacyPartsDatabase(Path.GetFullPath("CarPARTS.DB"));
                VersionUtils.ConvertLegacyMaintenanceDatabase(Path.GetFullPath("CarMAINT.DB"));

                // Afterwards the folder must hold only the two xml files, with lower-case
                // extensions; neither .DB input remains.
                Assert.Equal(new[] { "CarMAINT.xml", "CarPARTS.xml" }, Directory.GetFiles(".").Select(Path.GetFileName).OrderBy(f => f));
                PartsManager.Instance.Release();
                MaintenanceManager.Instance.Release();
                Assert.Equal("Plug", PartsManager.Instance.GetParts("Car").Values.Single().Name);
                Assert.Equal(180, MaintenanceManager.Instance.GetMaintenanceRecords("Car").Thresholds.EngineOverhaulRuns);
                PartsManager.Instance.Release();
                MaintenanceManager.Instance.Release();
            }
        }

        [Fact]
        public void AnUpgradeKeepsTheParameterFileThatAVehicleHasAlready()
        {
            using (new TestFolder())
            {
                File.WriteAllText("SYRELIN.Version.xml", "<?xml version=\"1.0\" encoding=\"utf-8\"?><string>9.0.0.0</string>");
                Vehicles.Instance.Release();
                RunManager.Instance.Release();
                Directory.CreateDirectory("Runs");
                Vehicles.Instance.Add(new Vehicle("Car"));
                Vehicles.Instance.Add(new Vehicle("Bike"));
                Vehicles.Instance.Store();
                // A shared parameter file and one owned by Car. The assertions expect Car to keep
                // its own file and Bike to receive a copy of the shared one.
                File.WriteAllText("SYRELIN.np", "shared");
                File.WriteAllText("Car.np", "own");
                // WinForms Timer ticks are raised only while this thread pumps messages, as it
                // does while a dialog is shown modally. Every 200 ms the timer looks for the
                // "Upgrade Notice..." form and sets its DialogResult to OK, which closes a modal
                // form.
                var accept = new System.Windows.Forms.Timer { Interval = 200 };
                accept.Tick += (s, e) =>
                {
                    foreach (System.Windows.Forms.Form prompt in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.Text == "Upgrade Notice...").ToArray())
                    {
                        // Stopping inside the loop makes the timer answer only the first prompt it
                        // finds.
                        accept.Stop();
                        prompt.DialogResult = System.Windows.Forms.DialogResult.OK;
                    }
                };
                accept.Start();

                // The upgrade must report success and, as checked below, store the new version.
                Assert.True(VersionManager.PerformUpgrade(new Version("12.0.6.5")));
                accept.Dispose();
                Assert.Equal("own", File.ReadAllText("Car.np"));
                Assert.Equal("shared", File.ReadAllText("Bike.np"));
                Assert.Contains("12.0.6.5", File.ReadAllText("SYRELIN.Version.xml"));
                Vehicles.Instance.Release();
                RunManager.Instance.Release();
            }
        }

        [Fact]
        public void AFileWithTheWrongHeaderIsRefused()
        {
            using (new TestFolder())
            {
                using (var w = new LegacyWriter("CarPARTS.db", "Some other database", false))
                {
                    // Zero records; the header alone must cause the refusal.
                    w.Int(0);
                }
                string path = Path.GetFullPath("CarPARTS.db");
                // ThrowsAny accepts any exception type, but the message must match exactly,
                // including the full path.
                Exception refused = Assert.ThrowsAny<Exception>(() => VersionUtils.ConvertLegacyPartsDatabase(path));
                Assert.Equal("File [" + path + "] is not a valid parts file!", refused.Message);
                // A refused file is left in place.
                Assert.True(File.Exists(path));
            }
        }
    }
}
