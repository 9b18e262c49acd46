/*
 * Holds two arrays of double lift values, stored by reference without copying or checking; the
 * parameterless constructor leaves both arrays null.
 */
using System;

namespace SYRELIN.Data
{
    [Serializable]
    public class MaintenanceDefaults
    {
        public double[] FlowLiftCategories;
        public double[] PressureLiftCategories;

        public MaintenanceDefaults()
        {
        }

        public MaintenanceDefaults(double[] flowLiftCategories, double[] pressureLiftCategories)
        {
            FlowLiftCategories = flowLiftCategories;
            PressureLiftCategories = pressureLiftCategories;
        }
    }
}
