using System;
using System.IO;
using System.Collections.Generic;

using SYRELIN.Utilities;

namespace SYRELIN.Data
{
    /// <summary>
    /// This is an SYRELIN Manager singleton, whose purpose is to manage the
    /// maintenance database. It is kept separate from the parts and run
    /// database to save on memory, since most of the time we only care about
    /// either maintenance or run data, but not both at the same time.
    /// </summary>
    [Serializable]
    public class MaintenanceManager : ISingleton, IDisposable
    {
        /// <summary>
        /// Private constructor; use the singleton access.
        /// </summary>
        private MaintenanceManager()
        {
        }

        /// <summary>
        /// Singleton access.
        /// </summary>
        public static MaintenanceManager Instance
        {
            get
            {
                // Double-checked locking: the outer test avoids the lock after creation. The inner
                // test keeps two racing threads from each creating and registering an instance.
                if (s_instance == null)
                {
                    lock (typeof(PartsManager))
                    {
                        if (s_instance == null)
                        {
                            s_instance = new MaintenanceManager();
                            // Registration only happens here, inside the lock, so the registry
                            // sees exactly one instance.
                            SingletonRegistry.Instance.Register(s_instance);
                        }
                    }
                }
                return s_instance;
            }
        }

        /// <summary>
        /// Releases all memory in this singleton.
        /// </summary>
        public void Release()
        {
            // Only the cache is cleared. Unsaved edits are lost, and the next
            // GetMaintenanceRecords call reloads from file.
            _maintenanceRecords.Clear();
        }
        /// <summary>
        /// Destructor, for objects that are collected without explicit Dispose.
        /// </summary>
        ~MaintenanceManager()
        {
            // From the finalizer this does nothing, because the cache is managed memory that the
            // collector reclaims anyway.
            Dispose(false);
        }
        /// <summary>
        /// Standard Dispose pattern implementation.
        /// </summary>
        public void Dispose()
        {
            Dispose(true); // explicit Dispose, so free all managed memory (if any)
            GC.SuppressFinalize(this); // no need to call Finalizer
        }
        /// <summary>
        /// Implements the Dispose pattern.
        /// </summary>
        /// <param name="bExplicitDispose">Whether or not this is an explicit Dispose, which means this
        /// object can still reference other managed objects because none have been collected and 
        /// removed yet; in this case, we free everything (including managed memory).</param>
        private void Dispose(bool bExplicitDispose)
        {
            if (bExplicitDispose)
            {
                Release(); // release all allocated memory
            }
        }

        /// <summary>
        /// Loads the maintenance records (if they haven't yet been loaded) and returns
        /// all maintenance records for the vehicle.
        /// </summary>
        /// <param name="vehicleName">The vehicle for which the maintenance records
        /// will be returned.</param>
        /// <returns>The complete maintenance records.</returns>
        public VehicleMaintenance GetMaintenanceRecords(string vehicleName)
        {
            // Later calls return the same cached object, so changes callers make to it are what
            // SaveMaintenanceRecords writes.
            if (_maintenanceRecords.ContainsKey(vehicleName))
            {
                return _maintenanceRecords[vehicleName];
            }

            try
            {
                // The name is relative to the current working directory, e.g. vehicle "Alpha"
                // reads "AlphaMAINT.xml".
                string sDBName = vehicleName + "MAINT.xml";
                if (System.IO.File.Exists(sDBName))
                {
                    try
                    {
                        // If deserializing fails, nothing is cached. The lookup below then throws,
                        // the caller gets the wrapped loading error, and the next call retries the
                        // file.
                        VehicleMaintenance routines = (VehicleMaintenance)EnhancedSerializer.Deserialize(sDBName, typeof(VehicleMaintenance));
                        _maintenanceRecords.Add(vehicleName, routines);
                    }
                    catch (Exception err1) // deserialize failed, likely due to incompatible new version
                    {
                        Trace.Dump("Failed to load maintenance file: " + sDBName, err1);
                    }
                }
                else
                {
                    // A vehicle with no file gets a new record set named after it, with every
                    // other argument null. It is only written when SaveMaintenanceRecords is
                    // called.
                    _maintenanceRecords.Add(vehicleName, new VehicleMaintenance(vehicleName, null, null, null, null, null, null)); // create new
                }
                return _maintenanceRecords[vehicleName];
            }
            catch (Exception exception)
            {
                // Only the message is carried over; the inner exception and its stack trace are
                // not kept.
                throw new Exception("Error loading Maintenance database: " + exception.Message);
            }
        }

        /// <summary>
        /// Saves the maintenance records back to file; must call this manually after it
        /// was modified during runtime.
        /// </summary>
        /// <param name="vehicleName">The vehicle for which the maintenance records
        /// will be saved.</param>
        public void SaveMaintenanceRecords(string vehicleName)
        {
            // A vehicle that was never loaded through GetMaintenanceRecords is not saved, and no
            // error is raised.
            if (_maintenanceRecords.ContainsKey(vehicleName))
            {
                try
                {
                    string sDBName = vehicleName + "MAINT.xml";
                    EnhancedSerializer.Serialize(sDBName, _maintenanceRecords[vehicleName]);
                }
                catch (System.Exception exception)
                {
                    throw new System.Exception("Error saving Maintenance database: " + exception.Message);
                }
            }
        }

        /// <summary>
        /// Singleton access.
        /// </summary>
        private static MaintenanceManager s_instance = null;
        /// <summary>
        /// All loaded vehicle maintenance records.
        /// </summary>
        private readonly Dictionary<string, VehicleMaintenance> _maintenanceRecords = new Dictionary<string, VehicleMaintenance>();
    }
}
