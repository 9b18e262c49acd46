/*
 * Holds one engine maintenance record: a timestamp, flags for the jobs done, measured results as
 * int lists and as per-key int lists, and comments. The full constructor replaces any null
 * collection with an empty one. The parameterless constructor leaves all four collections null, so
 * code reading a record must handle both cases.
 */
using System;
using System.Collections.Generic;

namespace SYRELIN.Data
{
    [Serializable]
    public class EngineRoutine
    {
        public DateTime When;
        public bool OverhaulDone;
        public bool OilChangeDone;
        public bool CompressionTestDone;
        public bool LeakDownTestDone;
        public bool ValveSpringPressureDone;
        public bool ValveSpringsChanged;
        public bool ValveLashAdjusted;
        public bool TimingAdjusted;
        public List<int> CompressionTestResults;
        public List<int> LeakDownTestResults;
        /// <summary>
        /// Maps an int key to a list of readings; a key with no readings simply has no entry. The
        /// exhaust dictionary below has the same shape.
        /// </summary>
        public Dictionary<int, List<int>> ValvePressuresIntake;
        public Dictionary<int, List<int>> ValvePressuresExhaust;
        public string Comments;

        public EngineRoutine()
        {
        }

        public EngineRoutine(
            DateTime when,
            bool overhaulDone = false,
            bool oilChangeDone = false,
            bool compressionTestDone = false,
            bool leakDownTestDone = false,
            bool valveSpringPressureDone = false,
            bool valveSpringsChanged = false,
            bool valveLashAdjusted = false,
            bool timingAdjusted = false,
            List<int> compressionTestResults = null,
            List<int> leakDownTestResults = null,
            Dictionary<int, List<int>> valvePressuresIntake = null,
            Dictionary<int, List<int>> valvePressuresExhaust = null,
            string comments = null)
        {
            When = when;
            OverhaulDone = overhaulDone;
            OilChangeDone = oilChangeDone;
            CompressionTestDone = compressionTestDone;
            LeakDownTestDone = leakDownTestDone;
            ValveSpringPressureDone = valveSpringPressureDone;
            ValveSpringsChanged = valveSpringsChanged;
            ValveLashAdjusted = valveLashAdjusted;
            TimingAdjusted = timingAdjusted;
            // Null arguments become new empty collections. Non-null ones are stored by reference,
            // so later changes to the caller's list or dictionary show up in this record.
            CompressionTestResults = compressionTestResults ?? new List<int>();
            LeakDownTestResults = leakDownTestResults ?? new List<int>();
            ValvePressuresIntake = valvePressuresIntake ?? new Dictionary<int, List<int>>();
            ValvePressuresExhaust = valvePressuresExhaust ?? new Dictionary<int, List<int>>();
            Comments = comments;
        }
    }
}
