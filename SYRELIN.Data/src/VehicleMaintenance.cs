using System;
using System.Collections.Generic;

namespace SYRELIN.Data
{
        /// <summary>
        /// VehicleMaintenance is associated with a specific vehicle object via its name.
        /// It represents an encompassing object to handle warnings for threshold limits
        /// </summary>
        [Serializable]
        public class VehicleMaintenance
        {

            /// <summary>
            /// This name is what links the maintenance record to its vehicle, so renaming the
            /// vehicle without updating it breaks the link.
            /// </summary>
            public string VehicleName;
            public MaintenanceThresholds Thresholds;
            public MaintenanceDefaults Defaults;
            public List<EngineRoutine> EngineRoutines;
            public List<ChassisRoutine> ChassisRoutines;
            public List<TransmissionRoutine> TransmissionRoutines;
            public List<HeadRoutine> HeadRoutines;

        /// <summary>
        /// A parameterless constructor is kept so the type can be created without arguments during
        /// deserialization. It leaves every member null, unlike the other constructor.
        /// </summary>
        public VehicleMaintenance() { }

        public VehicleMaintenance(
                string vehicleName,
                MaintenanceThresholds thresholds = null,
                MaintenanceDefaults defaults = null,
                List<EngineRoutine> engineRoutines = null,
                List<ChassisRoutine> chassisRoutines = null,
                List<TransmissionRoutine> transmissionRoutines = null,
                List<HeadRoutine> headRoutines = null)
            {
                VehicleName = vehicleName;
                
                // Any argument passed as null is replaced with a default, so this constructor
                // never leaves a member null. MaintenanceThresholds' parameter defaults are the
                // default thresholds.
                Thresholds = thresholds ?? new MaintenanceThresholds();

                Defaults = defaults ?? new MaintenanceDefaults();
                EngineRoutines = engineRoutines ?? new List<EngineRoutine>();
                ChassisRoutines = chassisRoutines ?? new List<ChassisRoutine>();
                TransmissionRoutines = transmissionRoutines ?? new List<TransmissionRoutine>();
                HeadRoutines = headRoutines ?? new List<HeadRoutine>();
            }



        }
}
