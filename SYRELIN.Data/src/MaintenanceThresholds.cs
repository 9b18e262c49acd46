/*
 * Holds the limits for scheduling maintenance: percentage thresholds and, for each kind of job, a
 * count of runs. The public constructor supplies a default for every value, so new
 * MaintenanceThresholds() gives a full set. The protected constructor leaves every field at zero.
 * No value is checked, so zero or negative inputs are stored as given.
 */
using System;

namespace SYRELIN.Data
{
    [Serializable]
    public class MaintenanceThresholds
    {
        /// <summary>
        /// This field and the two below it, plus TransPressureTestThresholdPercentage further down,
        /// are whole-number percentages with defaults of 20, 12, 20 and 20. This type only stores
        /// them.
        /// </summary>
        public int CompressionTestThresholdPercentage;

        public int LeakTestThresholdPercentage;

        public int ValveSpringThresholdPercentage;

        /// <summary>
        /// Every field ending in Runs is a count of runs. Defaults range from 20 for oil and filter
        /// up to 250 for a transmission overhaul or converter change.
        /// </summary>
        public int ValveLashAdjustmentRuns;

        public int OilAndFilterRuns;

        public int EngineOverhaulRuns;

        public int EngineTimingRuns;

        public int CompressionTestRuns;

        public int LeakTestRuns;

        public int ValveSpringRuns;

        public int HeadFlowTestRuns;

        public int HeadPressureMeasurementRuns;

        public int InspectionRuns;

        public int LubeJobRuns;

        public int FluidChangeRuns;

        public int FrontTireChangeRuns;

        public int RearTireChangeRuns;

        public int TransOverhaulRuns;

        public int TransFluidChangeRuns;

        public int TransFilterChangeRuns;
        public int TransConverterChangeRuns;
        public int TransPressureTestRuns;
        public int TransPressureTestThresholdPercentage;
        public int ValveJobRuns;

        /// <summary>
        /// Because this constructor is protected, outside code can only construct through the
        /// public one; derived types and reflection-based serializers can still call it.
        /// </summary>
        protected MaintenanceThresholds()
        {
        }

        /// <summary>
        /// Arguments can be named one at a time. For example, new
        /// MaintenanceThresholds(oilAndFilterRuns: 25) changes only that count and keeps
        /// EngineOverhaulRuns at 200 and every other value at its default.
        /// </summary>
        public MaintenanceThresholds(
            int compressionTestThresholdPercentage = 20,
            int leakTestThresholdPercentage = 12,
            int valveSpringThresholdPercentage = 20,
            int valveLashAdjustmentRuns = 20,
            int oilAndFilterRuns = 20,
            int engineOverhaulRuns = 200,
            int engineTimingRuns = 150,
            int compressionTestRuns = 20,
            int leakTestRuns = 20,
            int valveSpringRuns = 20,
            int headFlowTestRuns = 20,
            int headPressureMeasurementRuns = 20,
            int inspectionRuns = 40,
            int lubeJobRuns = 40,
            int fluidChangeRuns = 40,
            int frontTireChangeRuns = 200,
            int rearTireChangeRuns = 200,
            int transOverhaulRuns = 250,
            int transFluidChangeRuns = 100,
            int transFilterChangeRuns = 100,
            int transConverterChangeRuns = 250,
            int transPressureTestRuns = 100,
            int transPressureTestThresholdPercentage = 20,
            int valveJobRuns = 200)
        {
            CompressionTestThresholdPercentage = compressionTestThresholdPercentage;
            LeakTestThresholdPercentage = leakTestThresholdPercentage;
            ValveSpringThresholdPercentage = valveSpringThresholdPercentage;
            ValveLashAdjustmentRuns = valveLashAdjustmentRuns;
            OilAndFilterRuns = oilAndFilterRuns;
            EngineOverhaulRuns = engineOverhaulRuns;
            EngineTimingRuns = engineTimingRuns;
            CompressionTestRuns = compressionTestRuns;
            LeakTestRuns = leakTestRuns;
            ValveSpringRuns = valveSpringRuns;
            HeadFlowTestRuns = headFlowTestRuns;
            HeadPressureMeasurementRuns = headPressureMeasurementRuns;
            InspectionRuns = inspectionRuns;
            LubeJobRuns = lubeJobRuns;
            FluidChangeRuns = fluidChangeRuns;
            FrontTireChangeRuns = frontTireChangeRuns;
            RearTireChangeRuns = rearTireChangeRuns;
            TransOverhaulRuns = transOverhaulRuns;
            TransFluidChangeRuns = transFluidChangeRuns;
            TransFilterChangeRuns = transFilterChangeRuns;
            TransConverterChangeRuns = transConverterChangeRuns;
            TransPressureTestRuns = transPressureTestRuns;
            TransPressureTestThresholdPercentage = transPressureTestThresholdPercentage;
            ValveJobRuns = valveJobRuns;
        }
    }
}
