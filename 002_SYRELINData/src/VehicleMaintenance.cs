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
                List<HeadRoutine> otherRoutines = null)
            {
                VehicleName = vehicleName;
                
                // Any argument passed as null is replaced with a default, so this constructor
                // never leaves a member null. The threshold values are passed by parameter name,
                // so the order of the arguments here does not matter.
                Thresholds = thresholds ?? new MaintenanceThresholds
                (
                    dThresholdOilChange: 20, dThresholdSafetyPeriod: 12, dThresholdPlugChange: 20, dThresholdOilFilterChange: 20,
                    dThresholdTransFluidChange: 20, dThresholdRearClipChange: 200, dThresholdChassisGreaseChange: 150, 
                    dThresholdUpperInTank: 20, dThresholdRearDiffChangeMin: 20, dThresholdRearDiffChangeSlick: 20,
                    dThresholdRearDiffChangeMistValue: 20, dThresholdRearDiffChangeMist: 20, 
                    dThresholdTimingGearChange: 40, dThresholdViscCoupChange: 40, dThresholdScatterShieldChange: 40,
                    dThRingGearInspect: 200, dThDrivelineInspect: 200, dThSpindlesInspect: 250, dThLBeamInspect: 100, dThBrakeBiasInspect: 100, 
                    dDragShoeInspect: 250, dClutchInspect: 100, dThWinchInspect: 20, dThHarnessInspect: 200
                );

                Defaults = defaults ?? new MaintenanceDefaults();
                EngineRoutines = engineRoutines ?? new List<EngineRoutine>();
                ChassisRoutines = chassisRoutines ?? new List<ChassisRoutine>();
                TransmissionRoutines = transmissionRoutines ?? new List<TransmissionRoutine>();
                // The otherRoutines argument fills HeadRoutines.
                HeadRoutines = otherRoutines ?? new List<HeadRoutine>();
            }



        }
}
