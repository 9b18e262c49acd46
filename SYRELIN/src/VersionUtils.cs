/*
 * Converts legacy binary parts and maintenance database files into XML files written by
 * EnhancedSerializer, and deletes each binary file only after its XML copy has been written. Each
 * public converter opens the file and checks a text header, first as one byte per character and
 * then as two. It then reads the fields in the fixed order of the layout, using the private
 * GetInt, GetString and GetDate stream readers and their byte-array overloads. The multi-byte flag
 * found at the header is passed to every later string read, so the header must be checked before
 * any record is read. Any exception leaves the legacy file in place and writes no XML.
 */
using SYRELIN.Data;
using SYRELIN.Utilities;
using System;
using System.Collections.Generic;
using System.IO;

namespace SYRELIN
{
    public static class VersionUtils
    {

        /// <summary>
        /// Reads a header, then a record count, then that many records of cost, category,
        /// threshold, date and six strings. It builds a dictionary of Part keyed by Part.Id and
        /// serializes it beside the source file with an .xml extension.
        /// </summary>
        public static void ConvertLegacyPartsDatabase(string path)
        {
            // Buffers
            byte[] buffer = new byte[1024];

            // Set up output vars
            Dictionary<string, Part> parts = new Dictionary<string, Part>();

            // Set up convenience variables
            bool useMultiByteStrings = false;

            // The stream is closed when this block ends, even on an exception, and before the XML
            // is written and the file deleted.
            using (var reader = File.OpenRead(path))
            {
                // The header length counts characters; in the two-byte case only the first half of
                // the header is read by the next line.
                int fileHeaderSize = GetInt(reader);

                // Read the header string
                reader.Read(buffer, 0, fileHeaderSize);

                // Decodes the whole 1024-byte buffer, not just the header; the unused tail is
                // still zero, so StartsWith on the leading text still works.
                string fileHeaderString = System.Text.Encoding.ASCII.GetString(buffer);

                // Support multi-byte string reading
                if (!fileHeaderString.StartsWith(@"SYRELIN Parts Database V1.1"))
                {
                    // Try again as unicode
                    reader.Read(buffer, fileHeaderSize, fileHeaderSize);
                    // The second read lands right after the first, so the buffer now holds 2 ×
                    // fileHeaderSize bytes. For a 27-character header stored as 54 bytes, the
                    // first read gets "S\0Y\0..." and the second gets the other 27 bytes; removing
                    // the nulls leaves the plain header text.
                    fileHeaderString = System.Text.Encoding.ASCII.GetString(buffer).Replace("\0", null);

                    if (!fileHeaderString.StartsWith(@"SYRELIN Parts Database V1.1"))
                    {
                        // Thrown inside the using block, so the stream is closed and the file is
                        // left untouched.
                        throw new Exception("File [" + path + "] is not a valid parts file!");
                    }

                    // Using multi-byte strings
                    useMultiByteStrings = true;
                }

                // Read number of records
                int count = GetInt(reader);

                // A count of zero writes an empty dictionary. A count read past the end of the
                // stream comes out as 0 because the array in GetInt stays zeroed.
                for (int i = 0; i < count; i++)
                {
                    // Read float for cost
                    int size = sizeof(float);
                    byte[] costData = new byte[size];
                    reader.Read(costData, 0, size);
                    // BitConverter decodes in the machine's own byte order.
                    float cost = BitConverter.ToSingle(costData, 0);

                    // Read category
                    reader.Read(buffer, 0, 4);
                    // Four bytes are consumed but only the first selects the category, which
                    // CategoryString turns into a display name.
                    int category = buffer[0];

                    // Read threshold
                    int threshold = GetInt(reader);

                    // Read date
                    DateTime date = GetDate(reader);

                    // Read remaining strings
                    string brand = GetString(reader, useMultiByteStrings);
                    // The six strings follow brand in this fixed order, each with its own length
                    // prefix; reordering these calls would shift every later field.
                    string identifier = GetString(reader, useMultiByteStrings);
                    string product = GetString(reader, useMultiByteStrings);
                    string source = GetString(reader, useMultiByteStrings);
                    string time = GetString(reader, useMultiByteStrings);
                    string comments = GetString(reader, useMultiByteStrings);

                    // Create legacy object
                    Part part = new Part(CategoryString(category), cost, threshold, brand,
                        identifier, product, source, time, comments, date);

                    // A repeated Id throws ArgumentException, which stops the conversion before
                    // any XML is written.
                    parts.Add(part.Id, part);
                }
            }

            // Write out new format
            string fileName = Path.ChangeExtension(path, ".xml");
            // Only the extension is replaced, whatever its case; a folder name is left alone.
            EnhancedSerializer.Serialize(fileName, parts);

            // Runs only after Serialize returns, so a failed write keeps the binary file.
            File.Delete(path);
        }
        /// <summary>
        /// Reads a maintenance file in sections: the header, 128 bytes of thresholds, lift
        /// categories in version 2 files only, four record counts, then engine, head, transmission
        /// and chassis records. Each record is a fixed-size block followed by a length-prefixed
        /// comment string. The results go into one VehicleMaintenance, which is serialized beside
        /// the source file as .xml.
        /// </summary>
        public static void ConvertLegacyMaintenanceDatabase(string path)
        {
            // Set up buffer
            byte[] buffer = new byte[2048];

            // Define output type
            VehicleMaintenance output;

            using (var reader = File.OpenRead(path))
            {
                // Define output variables for later steps
                var engines = new List<EngineRoutine>();
                var transmissions = new List<TransmissionRoutine>();
                var chassis = new List<ChassisRoutine>();
                var heads = new List<HeadRoutine>();
                // Starting values. Each field read below overwrites one of them, and the whole
                // object is replaced again if the file has no engine overhaul count.
                var thresholds = new MaintenanceThresholds(
                    20,     // Compress
                    12,     // Leak
                    20,     // SpringP
                    20,     // ValveLash
                    20,     // OilFilter
                    200,    // Overhaul
                    150,    // Timing
                    20,     // Compression
                    20,     // Leak
                    20,     // SpringTest
                    20,     // HFT
                    20,     // SpringPM
                    40,     // Inspection
                    40,     // Lube
                    40,     // Fluid
                    200,    // FTire
                    200,    // RTire
                    250,    // TransOverhaul
                    100,    // TransFluid
                    100,    // TransFilter
                    250,    // TransConvert
                    100,    // TransPressureTest
                    20,     // TransPressureTestThreshold
                    200);
                // The lift categories are filled in below, either from the file or from fixed
                // values.
                var defaults = new MaintenanceDefaults();

                // Set up convenient variables
                bool useMultiByteStrings = false;

                // Get the header size
                int fileHeaderSize = GetInt(reader);

                reader.Read(buffer, 0, fileHeaderSize);

                // Decodes the whole 2048-byte buffer; the zeroed tail does not affect StartsWith.
                string fileHeaderString = System.Text.Encoding.ASCII.GetString(buffer);

                // Support multi-byte string reading
                if (!fileHeaderString.StartsWith(@"syrelin maintenance file"))
                {
                    // Try again as unicode
                    reader.Read(buffer, fileHeaderSize, fileHeaderSize);
                    // Same two-byte retry as the parts header: the second read fills bytes
                    // fileHeaderSize through 2 × fileHeaderSize - 1, and the nulls are then
                    // stripped.
                    fileHeaderString = System.Text.Encoding.ASCII.GetString(buffer).Replace("\0", null);

                    if (!fileHeaderString.StartsWith(@"syrelin maintenance file"))
                    {
                        throw new Exception(String.Format("File [{0}] is not a valid maintenance file!", path));
                    }

                    // Using multi-byte strings
                    useMultiByteStrings = true;
                }

                // Hacked to handle new versions
                bool isVersion2 = fileHeaderString.Contains("version 2");

                // Grab the threshold values
                const int THRESHOLD_BYTES_TO_READ = 128; // 32 ints
                // 23 ints at offsets 0 to 88 are used; the remaining 36 bytes of the 128 are read
                // only to move the stream on.
                reader.Read(buffer, 0, THRESHOLD_BYTES_TO_READ);
                thresholds.CompressionTestThresholdPercentage = GetInt(buffer, 0);
                thresholds.LeakTestThresholdPercentage = GetInt(buffer, 4);
                thresholds.ValveSpringThresholdPercentage = GetInt(buffer, 8);
                thresholds.ValveLashAdjustmentRuns = GetInt(buffer, 12);
                thresholds.OilAndFilterRuns = GetInt(buffer, 16);
                thresholds.EngineOverhaulRuns = GetInt(buffer, 20);
                thresholds.EngineTimingRuns = GetInt(buffer, 24);
                thresholds.CompressionTestRuns = GetInt(buffer, 28);
                thresholds.LeakTestRuns = GetInt(buffer, 32);
                thresholds.ValveSpringRuns = GetInt(buffer, 36);
                thresholds.HeadFlowTestRuns = GetInt(buffer, 40);
                thresholds.HeadPressureMeasurementRuns = GetInt(buffer, 44);
                thresholds.InspectionRuns = GetInt(buffer, 48);
                thresholds.LubeJobRuns = GetInt(buffer, 52);
                thresholds.FluidChangeRuns = GetInt(buffer, 56);
                thresholds.FrontTireChangeRuns = GetInt(buffer, 60);
                thresholds.RearTireChangeRuns = GetInt(buffer, 64);
                thresholds.TransOverhaulRuns = GetInt(buffer, 68);
                thresholds.TransFluidChangeRuns = GetInt(buffer, 72);
                thresholds.TransFilterChangeRuns = GetInt(buffer, 76);
                thresholds.TransConverterChangeRuns = GetInt(buffer, 80);
                thresholds.TransPressureTestRuns = GetInt(buffer, 84);
                thresholds.TransPressureTestThresholdPercentage = GetInt(buffer, 88);

                // Detect old or not legacy version and just set the defaults
                if (thresholds.EngineOverhaulRuns == 0)
                {
                    // Any file whose overhaul count is 0 loses all 23 values read above, which are
                    // replaced by these fixed values.
                    thresholds = new MaintenanceThresholds(
                        20,     // Compress
                        12,     // Leak
                        20,     // SpringP
                        20,     // ValveLash
                        20,     // OilFilter
                        200,    // Overhaul
                        150,    // Timing
                        20,     // Compression
                        20,     // Leak
                        20,     // SpringTest
                        20,     // HFT
                        20,     // SpringPM
                        40,     // Inspection
                        40,     // Lube
                        40,     // Fluid
                        200,    // FTire
                        200,    // RTire
                        250,    // TransOverhaul
                        100,    // TransFluid
                        100,    // TransFilter
                        250,    // TransConvert
                        100,    // TransPressureTest
                        20,     // TransPressureTestThreshold
                        200);
                }

                // Detect old or new verion and set up defaults for that version
                if (isVersion2)
                {
                    // Make sure to eat the lift tests as valid in new version
                    const int BYTES_TO_EAT = 1280; // 160 doubles
                    // Only the first 64 bytes, eight doubles, are used: five flow lift values at
                    // offsets 0 to 32 and three pressure lift values at 40 to 56. The rest of the
                    // block is read and skipped.
                    reader.Read(buffer, 0, BYTES_TO_EAT);
                    defaults.FlowLiftCategories = new[] { GetDouble(buffer, 0), GetDouble(buffer, 8),
                        GetDouble(buffer, 16), GetDouble(buffer, 24), GetDouble(buffer, 32) };
                    defaults.PressureLiftCategories = new[] { GetDouble(buffer, 40), GetDouble(buffer, 48),
                        GetDouble(buffer, 56) };
                }
                else
                {
                    // Use factory defaults
                    defaults.FlowLiftCategories = new[] { .200, .300, .400, .500, .600 };
                    // Files without "version 2" in their header carry no lift block, so nothing is
                    // read from the stream here.
                    defaults.PressureLiftCategories = new[] { .500, .600, .700 };
                }

                // Read number of records for each routine
                int numEngineRoutines = GetInt(reader);
                // The four counts are read in the order engine, head, transmission, chassis, and
                // the record loops below must run in that same order.
                int numHeadRoutines = GetInt(reader);
                int numTransRoutines = GetInt(reader);
                int numChassisRoutines = GetInt(reader);

                // Read engines
                for (int i = 0; i < numEngineRoutines; i++)
                {
                    var engine = new EngineRoutine { CompressionTestResults = new List<int>(),
                        LeakDownTestResults = new List<int>(), ValvePressuresIntake = new Dictionary<int, List<int>>(),
                        ValvePressuresExhaust = new Dictionary<int, List<int>>() };

                    // Block layout: the date at offsets 0 to 15, eight flag bytes at 16 to 23,
                    // then ints from 52 onward; bytes 24 to 51 are not read.
                    const int BYTES_TO_READ = 372;
                    reader.Read(buffer, 0, BYTES_TO_READ);
                    engine.When = GetDate(buffer, 0);
                    // A flag is set only when its byte is exactly 1; any other value reads as
                    // false.
                    engine.OverhaulDone = buffer[16] == 1;
                    engine.OilChangeDone = buffer[17] == 1;
                    engine.CompressionTestDone = buffer[18] == 1;
                    engine.LeakDownTestDone = buffer[19] == 1;
                    engine.ValveSpringPressureDone = buffer[20] == 1;
                    engine.ValveSpringsChanged = buffer[21] == 1;
                    engine.ValveLashAdjusted = buffer[22] == 1;
                    engine.TimingAdjusted = buffer[23] == 1;

                    // Read data points
                    int index = 52;

                    // Offsets traced: compression 52 to 83, leak-down 84 to 115, first intake
                    // values 116 to 147, second intake values 148 to 179, 64 bytes skipped, first
                    // exhaust values 244 to 275, second exhaust values 276 to 307. Bytes 308 to
                    // 371 are not read.
                    for (int j = 1; j <= 8; j++)
                    {
                        engine.CompressionTestResults.Add(GetInt(buffer, index));
                        index += 4;
                    }

                    for (int j = 1; j <= 8; j++)
                    {
                        engine.LeakDownTestResults.Add(GetInt(buffer, index));
                        index += 4;
                    }

                    for (int j = 1; j <= 8; j++)
                    {
                        engine.ValvePressuresIntake.Add(j, new List<int>());
                        engine.ValvePressuresIntake[j].Add(GetInt(buffer, index));
                        index += 4;
                    }

                    // Each valve number from 1 to 8 ends up with two intake readings, the first
                    // from the previous loop and the second from this one. This relies on the
                    // previous loop having already created the list for the same key.
                    for (int j = 1; j <= 8; j++)
                    {
                        engine.ValvePressuresIntake[j].Add(GetInt(buffer, index));
                        index += 4;
                    }

                    // Skip past padding
                    index += 64;

                    for (int j = 1; j <= 8; j++)
                    {
                        // Each engine gets a fresh dictionary, so Add never meets a duplicate key.
                        engine.ValvePressuresExhaust.Add(j, new List<int>());
                        engine.ValvePressuresExhaust[j].Add(GetInt(buffer, index));
                        index += 4;
                    }

                    for (int j = 1; j <= 8; j++)
                    {
                        engine.ValvePressuresExhaust[j].Add(GetInt(buffer, index));
                        index += 4;
                    }

                    // Read comments
                    engine.Comments = GetString(reader, useMultiByteStrings);

                    // Add engine
                    engines.Add(engine);
                }

                // Read heads
                for (int i = 0; i < numHeadRoutines; i++)
                {
                    var head = new HeadRoutine();
                    
                    // The date sits at offsets 0 to 15 and three flags at 16 to 18. Then come six
                    // intake flows at 20 to 43, six exhaust flows at 44 to 67 and five spring
                    // pressures at 68 to 87.
                    int BYTES_TO_READ = 96;
                    reader.Read(buffer, 0, BYTES_TO_READ);
                    head.When = GetDate(buffer, 0);
                    head.FlowTestDone = buffer[16] == 1;
                    head.SpringPressureMeasurementDone = buffer[17] == 1;
                    head.ValveJobDone = buffer[18] == 1;

                    // Read data points
                    int index = 20;
                    head.FlowsIntake = new List<int>();

                    // j runs from 0 to 5, giving six values; the spring loop below gives five.
                    for (int j = 0; j <= 5; j++)
                    {
                        head.FlowsIntake.Add(GetInt(buffer, index));
                        index += 4;
                    }

                    head.FlowsExhaust = new List<int>();

                    for (int j = 0; j <= 5; j++)
                    {
                        head.FlowsExhaust.Add(GetInt(buffer, index));
                        index += 4;
                    }

                    head.SpringPressures = new List<int>();

                    for (int j = 0; j <= 4; j++)
                    {
                        head.SpringPressures.Add(GetInt(buffer, index));
                        index += 4;
                    }

                    // Skip past padding
                    BYTES_TO_READ = 64;
                    // Another 64 bytes follow each head block and are discarded, so a head record
                    // spans 160 bytes before its comment.
                    reader.Read(buffer, 0, BYTES_TO_READ);

                    // Read comments
                    head.Comments = GetString(reader, useMultiByteStrings);

                    // Add head to list
                    heads.Add(head);
                }

                // Read transmissions
                for (int i = 0; i < numTransRoutines; i++)
                {
                    var trans = new TransmissionRoutine();

                    // Holds the date, five flags at offsets 16 to 20 and six pressure ints at 44
                    // to 67, which ends exactly at the 68 bytes read.
                    int BYTES_TO_READ = 68;
                    reader.Read(buffer, 0, BYTES_TO_READ);
                    trans.When = GetDate(buffer, 0);
                    trans.OverhaulDone = buffer[16] == 1;
                    trans.FluidChangeDone = buffer[17] == 1;
                    trans.FilterChangeDone = buffer[18] == 1;
                    trans.ConverterChangeDone = buffer[19] == 1;
                    trans.HydraulicPressureTestDone = buffer[20] == 1;

                    // Read data points
                    trans.PressureTestResults = new List<int>();

                    int index = 44;
                    for (int j = 0; j < 6; j++)
                    {
                        trans.PressureTestResults.Add(GetInt(buffer, index));
                        index += 4;
                    }

                    // Read comments
                    trans.Comments = GetString(reader, useMultiByteStrings);

                    // Add transmission
                    transmissions.Add(trans);
                }

                // Read chassis
                for (int i = 0; i < numChassisRoutines; i++)
                {
                    var chassisRoutine = new ChassisRoutine();

                    // Holds the date, five flags at offsets 16 to 20 and sixteen inspection
                    // checkboxes at 44 to 59, the last byte of the block.
                    const int BYTES_TO_READ = 60;
                    reader.Read(buffer, 0, BYTES_TO_READ);
                    chassisRoutine.When = GetDate(buffer, 0);
                    chassisRoutine.InspectionDone = buffer[16] == 1;
                    chassisRoutine.LubeJobDone = buffer[17] == 1;
                    chassisRoutine.FluidChangeDone = buffer[18] == 1;
                    chassisRoutine.FrontTireChangeDone = buffer[19] == 1;
                    chassisRoutine.RearTireChangeDone = buffer[20] == 1;

                    // Read the checkboxes
                    chassisRoutine.InspectedFrontTires = buffer[44] == 1;
                    chassisRoutine.InspectedRearTires = buffer[45] == 1;
                    chassisRoutine.InspectedWelds = buffer[46] == 1;
                    chassisRoutine.InspectedRodEnds = buffer[47] == 1;
                    chassisRoutine.InspectedSuspensionHardware = buffer[48] == 1;
                    chassisRoutine.InspectedShocks = buffer[49] == 1;
                    chassisRoutine.InspectedSprings = buffer[50] == 1;
                    chassisRoutine.InspectedFrontWheelAlignment = buffer[51] == 1;
                    chassisRoutine.InspectedRingAndPinion = buffer[52] == 1;
                    chassisRoutine.InspectedLugNutTorque = buffer[53] == 1;
                    chassisRoutine.InspectedWheelScrews = buffer[54] == 1;
                    chassisRoutine.InspectedBrakes = buffer[55] == 1;
                    chassisRoutine.InspectedMasterCylinderAndLines = buffer[56] == 1;
                    chassisRoutine.InspectedFuelLinesAndFittings = buffer[57] == 1;
                    chassisRoutine.InspectedParachuteSubsystem = buffer[58] == 1;
                    chassisRoutine.InspectedCables = buffer[59] == 1;

                    // Read comments
                    chassisRoutine.Comments = GetString(reader, useMultiByteStrings);

                    // Add chassis
                    chassis.Add(chassisRoutine);
                }

                string fileName = Path.GetFileName(path);
                // Splits on the case-sensitive text "MAINT" and keeps what comes before it, so
                // "CarAMAINT.db" yields "CarA". A name without "MAINT" keeps the whole file name,
                // extension included.
                string name = fileName.Split(new string[] { "MAINT" }, StringSplitOptions.None)[0];
                output = new VehicleMaintenance(name, thresholds, defaults, engines, chassis, transmissions, heads);
            }

            // Write out new format
            string outputPath = Path.ChangeExtension(path, ".xml");
            // "CarAMAINT.db" becomes "CarAMAINT.xml" in the same folder.
            EnhancedSerializer.Serialize(outputPath, output);

            // Reached only after Serialize returns, so any earlier failure leaves the binary file
            // in place.
            File.Delete(path);
        }

        /// <summary>
        /// Utility to convert between part category value and a UI string
        /// </summary>
        /// <param name="category">Legacy category value</param>
        /// <returns>Category name for display</returns>
        private static string CategoryString(int category)
        {
            // Value 2, like any value other than 0, 1 and 3, maps to "Other".
            switch (category)
            {
                case 0: return "Engine";
                case 1: return "Chassis";
                case 3: return "Transmission";
                default: return "Other";
            }
        }

        /// <summary>
        /// Reads four bytes into a fresh array. If fewer remain, the missing bytes stay zero, so at
        /// the end of the stream the result is 0.
        /// </summary>
        private static int GetInt(FileStream stream)
        {
            int size = 4;
            byte[] integerData = new byte[size];
            stream.Read(integerData, 0, size);
            return BitConverter.ToInt32(integerData, 0);
        }

        private static UInt16 GetWord(byte[] bytes, int index)
        {
            // Grab bytes
            byte[] wordBytes = new byte[] { bytes[index], bytes[index + 1] };
            // The byte order is the machine's own, as used by BitConverter.
            return BitConverter.ToUInt16(wordBytes, 0);
        }

        /// <summary>
        /// Reads the four bytes starting at index; if index + 3 lies past the end of the array, an
        /// IndexOutOfRangeException is thrown.
        /// </summary>
        private static int GetInt(byte[] bytes, int index)
        {
            // Grab bytes
            byte[] intBytes = new byte[] { bytes[index], bytes[index + 1], bytes[index + 2], bytes[index + 3] };
            return BitConverter.ToInt32(intBytes, 0);
        }

        private static double GetDouble(byte[] bytes, int index)
        {
            // Grab bytes
            byte[] doubleBytes = new byte[8];
            for (int i = 0; i < 8; i++)
                doubleBytes[i] = bytes[index + i];
            // Decodes the eight bytes copied from index onward.
            return BitConverter.ToDouble(doubleBytes, 0);
        }

        private static string GetString(FileStream stream, bool useMultiByteStrings)
        {
            // The prefix counts characters, so with two-byte strings a prefix of 3 means 6 bytes.
            int count = GetInt(stream) * (useMultiByteStrings ? 2 : 1);
            byte[] stringBytes = new byte[count];
            stream.Read(stringBytes, 0, count);
            // Each byte is decoded as one ASCII character.
            string result = System.Text.Encoding.ASCII.GetString(stringBytes);

            // Remove extra bits
            if (useMultiByteStrings)
            {
                // "A\0B\0C\0" becomes "ABC"; the one-byte path keeps any null characters.
                result = result.Replace("\0", null);
            }

            return result;
        }

        private static DateTime GetDate(FileStream stream)
        {
            // Read sixteen bytes
            byte[] bytes = new byte[16];
            // Consumes the full 16-byte date block even though GetDate uses only twelve of those
            // bytes.
            stream.Read(bytes, 0, 16);

            return GetDate(bytes, 0);
        }

        private static DateTime GetDate(byte[] data, int index)
        {
            // The words at offsets 4 and 14 are not used.
            UInt16 year = GetWord(data, index);
            UInt16 month = GetWord(data, index + 2);
            UInt16 day = GetWord(data, index + 6);
            UInt16 hour = GetWord(data, index + 8);
            UInt16 minute = GetWord(data, index + 10);
            UInt16 second = GetWord(data, index + 12);

            // Values that make no valid date, such as month 0, throw ArgumentOutOfRangeException
            // and stop the conversion of the whole file.
            return new DateTime(year, month, day, hour, minute, second);
        }
    }
}
