/*
 * Holds one chassis maintenance record: the time it was made, a flag for each job done and each
 * item inspected, and free-text comments. Every member is a public field, so callers set and read
 * the flags directly. The full constructor requires only the timestamp and lets every other value
 * be named or skipped. The parameterless constructor leaves all fields at their type defaults.
 */
using System;

namespace SYRELIN.Data
{
    /// <summary>
    /// The attribute lets serializers that honor it store the record. Field-based serializers work
    /// on these fields, so renaming or removing one changes what saved data contains.
    /// </summary>
    [Serializable]
    public class ChassisRoutine
    {
        /// <summary>
        /// Stays at DateTime.MinValue when the parameterless constructor is used; only the full
        /// constructor requires a value.
        /// </summary>
        public DateTime When;
        public bool InspectionDone;
        public bool LubeJobDone;
        public bool FluidChangeDone;
        public bool FrontTireChangeDone;
        public bool RearTireChangeDone;
        /// <summary>
        /// Each Inspected flag is set on its own, independent of the others and of InspectionDone;
        /// nothing in this type ties them together.
        /// </summary>
        public bool InspectedFrontTires;
        public bool InspectedRearTires;
        public bool InspectedWelds;
        public bool InspectedRodEnds;
        public bool InspectedSuspensionHardware;
        public bool InspectedShocks;
        public bool InspectedSprings;
        public bool InspectedFrontWheelAlignment;
        public bool InspectedRingAndPinion;
        public bool InspectedLugNutTorque;
        public bool InspectedWheelScrews;
        public bool InspectedBrakes;
        public bool InspectedMasterCylinderAndLines;
        public bool InspectedFuelLinesAndFittings;
        public bool InspectedParachuteSubsystem;
        public bool InspectedCables;
        public string Comments;

        /// <summary>
        /// Leaves every flag false and Comments null, so serializers and object initializers can
        /// build a record without supplying a date.
        /// </summary>
        public ChassisRoutine()
        {
        }

        /// <summary>
        /// Only the date is required, so a caller names just the jobs that happened. For example,
        /// new ChassisRoutine(date, lubeJobDone: true, inspectedBrakes: true) sets two flags and
        /// leaves the other nineteen false.
        /// </summary>
        public ChassisRoutine(
            DateTime when,
            bool inspectionDone = false,
            bool lubeJobDone = false,
            bool fluidChangeDone = false,
            bool frontTireChangeDone = false,
            bool rearTireChangeDone = false,
            bool inspectedFrontTires = false,
            bool inspectedRearTires = false,
            bool inspectedWelds = false,
            bool inspectedRodEnds = false,
            bool inspectedSuspensionHardware = false,
            bool inspectedShocks = false,
            bool inspectedSprings = false,
            bool inspectedFrontWheelAlignment = false,
            bool inspectedRingAndPinion = false,
            bool inspectedLugNutTorque = false,
            bool inspectedWheelScrews = false,
            bool inspectedBrakes = false,
            bool inspectedMasterCylinderAndLines = false,
            bool inspectedFuelLinesAndFittings = false,
            bool inspectedParachuteSubsystem = false,
            bool inspectedCables = false,
            string comments = null)
        {
            When = when;
            InspectionDone = inspectionDone;
            LubeJobDone = lubeJobDone;
            FluidChangeDone = fluidChangeDone;
            FrontTireChangeDone = frontTireChangeDone;
            RearTireChangeDone = rearTireChangeDone;
            InspectedFrontTires = inspectedFrontTires;
            InspectedRearTires = inspectedRearTires;
            InspectedWelds = inspectedWelds;
            InspectedRodEnds = inspectedRodEnds;
            InspectedSuspensionHardware = inspectedSuspensionHardware;
            InspectedShocks = inspectedShocks;
            InspectedSprings = inspectedSprings;
            InspectedFrontWheelAlignment = inspectedFrontWheelAlignment;
            InspectedRingAndPinion = inspectedRingAndPinion;
            InspectedLugNutTorque = inspectedLugNutTorque;
            InspectedWheelScrews = inspectedWheelScrews;
            InspectedBrakes = inspectedBrakes;
            InspectedMasterCylinderAndLines = inspectedMasterCylinderAndLines;
            InspectedFuelLinesAndFittings = inspectedFuelLinesAndFittings;
            InspectedParachuteSubsystem = inspectedParachuteSubsystem;
            InspectedCables = inspectedCables;
            Comments = comments;
        }
    }
}
