/*
 * Holds one transmission maintenance record: a timestamp, flags for overhaul, fluid, filter and
 * converter changes and the hydraulic pressure test, the pressure readings, and comments.
 */
using System;
using System.Collections.Generic;

namespace SYRELIN.Data
{
    [Serializable]
    public class TransmissionRoutine
    {
        public DateTime When;
        public bool OverhaulDone;
        public bool FluidChangeDone;
        public bool FilterChangeDone;
        public bool ConverterChangeDone;
        public bool HydraulicPressureTestDone;
        /// <summary>
        /// Filled independently of HydraulicPressureTestDone; nothing here requires results when
        /// that flag is set.
        /// </summary>
        public List<int> PressureTestResults;
        public string Comments;

        /// <summary>
        /// Leaves PressureTestResults null, unlike the full constructor.
        /// </summary>
        public TransmissionRoutine()
        {
        }

        public TransmissionRoutine(
            DateTime when,
            bool overhaulDone = false,
            bool fluidChangeDone = false,
            bool filterChangeDone = false,
            bool converterChangeDone = false,
            bool hydraulicPressureTestDone = false,
            List<int> pressureTestResults = null,
            string comments = null)
        {
            When = when;
            OverhaulDone = overhaulDone;
            FluidChangeDone = fluidChangeDone;
            FilterChangeDone = filterChangeDone;
            ConverterChangeDone = converterChangeDone;
            HydraulicPressureTestDone = hydraulicPressureTestDone;
            // A null argument becomes an empty list; a supplied list is kept by reference, not
            // copied.
            PressureTestResults = pressureTestResults ?? new List<int>();
            Comments = comments;
        }
    }
}
