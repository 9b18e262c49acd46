/*
 * Tests persistence. PartsManager and MaintenanceManager write a vehicle's data to files in the
 * current folder, and after Release a new lookup reads them back as new objects with equal values.
 * EnhancedSerializer round-trips WeatherData through a string and applies version, rename and
 * deletion attributes when reading. Tests that touch files run inside a TestFolder, and Release is
 * called before and after so that no cached state carries between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SYRELIN.Data;
using SYRELIN.Utilities;
using SYRELIN.Weather;
using Xunit;

namespace SYRELIN.Tests
{
    public class SerializerTests
    {
        /// <summary>
        /// Version 2.1 is written on save. DeletedField lets older input carry an Obsolete element,
        /// and RenamedFrom maps OldName onto NewName.
        /// </summary>
        [CurrentVersion(2, 1)]
        [DeletedField("Obsolete")]
        public class Versioned
        {
            [RenamedFrom("OldName")]
            public string NewName;
            public int Count;
        }

        [Fact]
        public void PartsWrittenByPartsManagerComeBackInAFreshManager()
        {
            using (new TestFolder())
            {
                // Drops anything cached by an earlier test so that it is not saved along with this
                // part.
                PartsManager.Instance.Release();
                // Milliseconds are included so that the final equality checks that the timestamp
                // keeps sub-second precision.
                var bought = new DateTime(2024, 5, 17, 13, 45, 10, 250);
                // The name holds XML-special characters, and the two trailing text fields are an
                // empty string and null. The test expects them to come back distinct.
                var part = new Part("Engine", 129.95, 2, "Piston <&> ring", "PN-1", "SN-9", "Shop", "", null, bought);
                PartsManager.Instance.GetParts("Car").Add(part.Id, part);
                PartsManager.Instance.SaveParts("Car");
                PartsManager.Instance.Release();

                // The file is named after the vehicle with PARTS.xml appended, in the current
                // folder.
                Assert.True(File.Exists("CarPARTS.xml"));
                Part read = PartsManager.Instance.GetParts("Car")[part.Id];
                // A different instance shows the part was read back from the file, not returned
                // from the released cache.
                Assert.NotSame(part, read);
                Assert.Equal(part.Id, read.Id);
                Assert.Equal("Piston <&> ring", read.Name);
                Assert.Equal(129.95, read.Price);
                Assert.Equal(2, read.Quantity);
                Assert.Equal("", read.AlternateSource);
                Assert.Null(read.Comments);
                Assert.Equal(bought, read.LastPurchased);
                PartsManager.Instance.Release();
            }
        }

        [Fact]
        public void MaintenanceWrittenByMaintenanceManagerComesBackInAFreshManager()
        {
            using (new TestFolder())
            {
                MaintenanceManager.Instance.Release();
                VehicleMaintenance records = MaintenanceManager.Instance.GetMaintenanceRecords("Car");
                // Named arguments give nested list and dictionary values. The exhaust pressures
                // are left out to see how an omitted collection reads back.
                records.EngineRoutines.Add(new EngineRoutine(new DateTime(2025, 3, 1), oilChangeDone: true,
                    compressionTestResults: new List<int> { 150, 148 },
                    valvePressuresIntake: new Dictionary<int, List<int>> { { 1, new List<int> { 300, 310 } } },
                    comments: "fresh oil"));
                records.HeadRoutines.Add(new HeadRoutine());
                // Only OilAndFilterRuns is changed. The untouched EngineOverhaulRuns is expected
                // to read back as 200.
                records.Thresholds.OilAndFilterRuns = 15;
                MaintenanceManager.Instance.SaveMaintenanceRecords("Car");
                MaintenanceManager.Instance.Release();

                VehicleMaintenance read = MaintenanceManager.Instance.GetMaintenanceRecords("Car");
                Assert.NotSame(records, read);
                Assert.Equal("Car", read.VehicleName);
                Assert.Equal(15, read.Thresholds.OilAndFilterRuns);
                Assert.Equal(200, read.Thresholds.EngineOverhaulRuns);
                EngineRoutine engine = Assert.Single(read.EngineRoutines);
                Assert.True(engine.OilChangeDone);
                Assert.False(engine.OverhaulDone);
                Assert.Equal(new[] { 150, 148 }, engine.CompressionTestResults);
                Assert.Equal(new[] { 300, 310 }, engine.ValvePressuresIntake[1]);
                // The omitted exhaust pressures read back as an empty collection, whereas an empty
                // HeadRoutine's FlowsIntake reads back as null.
                Assert.Empty(engine.ValvePressuresExhaust);
                Assert.Equal("fresh oil", engine.Comments);
                Assert.Null(Assert.Single(read.HeadRoutines).FlowsIntake);
                Assert.Empty(read.ChassisRoutines);
                MaintenanceManager.Instance.Release();
            }
        }

        [Fact]
        public void WeatherDataRoundTripsThroughAStringThatFitsTheSlaveBuffer()
        {
            var data = new WeatherData(72.3, 41.5, 29.871, 7.2, 225, 6.1, 210.5);
            string text = EnhancedSerializer.SerializeToString(data);
            var read = (WeatherData)EnhancedSerializer.DeserializeFromString(text, typeof(WeatherData));

            // The serialized text must stay under 1024 characters, and the failure message shows
            // the text.
            Assert.True(text.Length < 1024, text);
            // Compares every public field by reflection, so a field added to WeatherData is
            // covered without editing the test.
            foreach (var field in typeof(WeatherData).GetFields())
            {
                Assert.Equal(field.GetValue(data), field.GetValue(read));
            }
            Assert.Equal(6.1, read.AverageWindSpeed);
            Assert.Equal(210.5, read.AverageWindDirectionDegrees);
        }

        [Fact]
        public void VersionAndRenameRulesApplyOnReading()
        {
            string written = EnhancedSerializer.SerializeToString(new Versioned { NewName = "a", Count = 3 });
            Assert.Contains("version=\"2.1\"", written);

            // Input at version 1.4 is older than 2.1. OldName is read into NewName and the
            // Obsolete element is skipped rather than rejected.
            var old = (Versioned)EnhancedSerializer.DeserializeFromString(
                "<Root version=\"1.4\"><OldName>b</OldName><Obsolete>9</Obsolete><Count>4</Count></Root>", typeof(Versioned));
            Assert.Equal("b", old.NewName);
            Assert.Equal(4, old.Count);

            // A version newer than the current one is refused with an ApplicationException that
            // names that version.
            var newer = Assert.Throws<ApplicationException>(() => EnhancedSerializer.DeserializeFromString(
                "<Root version=\"2.2\"><Count>4</Count></Root>", typeof(Versioned)));
            Assert.Contains("Cannot restore version 2.2", newer.Message);
            // An element with no matching field, rename or deletion rule is refused even at an
            // older version.
            Assert.Throws<ApplicationException>(() => EnhancedSerializer.DeserializeFromString(
                "<Root version=\"2.0\"><Unknown>4</Unknown></Root>", typeof(Versioned)));
        }
    }
}
