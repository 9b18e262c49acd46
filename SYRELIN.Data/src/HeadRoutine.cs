/*
 * Holds one cylinder head maintenance record: a timestamp, flags for the flow test, spring
 * pressure measurement and valve job, three int lists of readings, and comments.
 */
using System;
using System.Collections.Generic;

namespace SYRELIN.Data
{
    [Serializable]
    public class HeadRoutine
    {
        public DateTime When;
        public bool FlowTestDone;
        public bool SpringPressureMeasurementDone;
        public bool ValveJobDone;
        public List<int> FlowsIntake;
        public List<int> FlowsExhaust;
        public List<int> SpringPressures;
        public string Comments;

        /// <summary>
        /// Leaves the three lists null, unlike the full constructor.
        /// </summary>
        public HeadRoutine()
        {
        }

        public HeadRoutine(
            DateTime when,
            bool flowTestDone = false,
            bool springPressureMeasurementDone = false,
            bool valveJobDone = false,
            List<int> flowsIntake = null,
            List<int> flowsExhaust = null,
            List<int> springPressures = null,
            string comments = null)
        {
            When = when;
            FlowTestDone = flowTestDone;
            SpringPressureMeasurementDone = springPressureMeasurementDone;
            ValveJobDone = valveJobDone;
            // Missing lists become empty ones, so a record built through this constructor can be
            // counted or looped over without null checks.
            FlowsIntake = flowsIntake ?? new List<int>();
            FlowsExhaust = flowsExhaust ?? new List<int>();
            SpringPressures = springPressures ?? new List<int>();
            Comments = comments;
        }
    }
}
