using System;
using System.IO;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using SYRELIN.Utilities;
using SYRELIN.Data;

namespace SYRELIN
{
    /// <summary>
    /// Keeps one process-wide table of Vehicle objects keyed by name and saved as a whole to a
    /// binary file; Add, Update and Delete change only memory until Store is called.
    /// </summary>
    public class Vehicles : ISingleton, IDisposable, IEnumerable     // Definition for all vehicle configurations
    {
        /// <summary>
        /// Created lazily by Instance and null until the first access.
        /// </summary>
        static Vehicles s_instance = null;

// Members:
        Hashtable _vehicles = new Hashtable();
        /// <summary>
        /// A relative path, so it resolves against the process's current working directory.
        /// </summary>
        const string c_sVehiclesDatabaseFilename = ".\\Vehicles.db";

// Constructor:
        private Vehicles()
        {
        }

// Classed methods:
        public static Vehicles Instance
        {
            get {
                // Double-checked locking: the outer test skips the lock once the instance exists,
                // and the inner test stops two threads that both saw null from each creating one.
                if (s_instance == null)
                {
                    lock(typeof(Vehicles))
                    {
                        if (s_instance == null)
                        {
                            s_instance = new Vehicles();
                            // Registration sits inside the lock, so the registry receives the
                            // single instance just once.
                            SingletonRegistry.Instance.Register(s_instance);
                        }
                    }
                }
                return s_instance;
            }
        }

        public void Release()
        {
            // Empties only the in-memory table; the database file keeps whatever was last stored.
            _vehicles.Clear();
        }

        ~Vehicles()
        {
            // The finalizer passes false, so the table is not touched during finalization.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool bExplicitDispose)
        {
            if(bExplicitDispose)
            {
                Release();
            }
        }

        public IEnumerator GetEnumerator()
        {
            // Yields DictionaryEntry items with the name as key and the Vehicle as value, in
            // hashtable order rather than insertion order.
            return _vehicles.GetEnumerator();
        }

/////////////////////

        public void Load()
        {
            try
            {
                // On first run an empty table is written first, so the open below finds a file.
                if (!File.Exists(c_sVehiclesDatabaseFilename)) Store();
                using (Stream stream = File.Open(c_sVehiclesDatabaseFilename, FileMode.Open, FileAccess.Read))
                {
                    BinaryFormatter bformatter = new BinaryFormatter();
                    // Replaces the whole in-memory table, dropping anything added before Load.
                    _vehicles = (Hashtable) bformatter.Deserialize(stream);
                }
                bool bDirty = false;

                // Update Vehicles.db in case additional columns were added
                foreach (DictionaryEntry kvp in _vehicles)
                {
                    Vehicle vehicle = kvp.Value as SYRELIN.Data.Vehicle;
                    if (vehicle.ViewSettings.ColumnWidths == null || 
                                    vehicle.ViewSettings.ColumnWidths.Count == 0)
                    {
                        // Vehicles stored without column widths get the defaults, and the file is
                        // rewritten once below only if at least one vehicle changed.
                        vehicle.ViewSettings.ColumnWidths = ViewSettings.DefaultColumnWidths;
                        bDirty = true;
                    }
                }

                if (bDirty) Store();
            }
            catch (System.Exception exc)
            {
                // Only the inner message is kept; the original exception type and stack trace are
                // not carried.
                throw new System.Exception("Error loading Vehicles database: " + exc.Message);
            }
	    }
        public void Store()
        {
            try
            {
                // FileMode.Create truncates any existing file, so the file ends up holding just
                // the current table.
                using (Stream stream = File.Open(c_sVehiclesDatabaseFilename, FileMode.Create, FileAccess.ReadWrite))
                {
                    BinaryFormatter bformatter = new BinaryFormatter();
                    bformatter.Serialize(stream, _vehicles);
                }
            }
            catch (System.Exception exc)
            {
                throw new System.Exception("Error saving Vehicles database: " + exc.Message);
            }
        }

/////

        public bool Exists(string sName)
        {
            try
            {
                // A null name makes ContainsKey throw, which the empty catch turns into false.
                return _vehicles.ContainsKey(sName);
            }
            catch
            {
            }

            return false;
        }

        public int Count
        {
            get { return _vehicles.Count; }
        }

        public Vehicle Get(string sName)
        {
            try
            {
                if (_vehicles.ContainsKey(sName)) return (Vehicle) _vehicles[sName];
            }
            catch
            {
            }

            return null;
        }

        public Vehicle Get(int index)
        {
            try
            {
                // Positions follow hashtable enumeration order, which can shift after adds or
                // removes; an index with no matching position falls through to null, e.g. index 3
                // with three vehicles visits positions 0 to 2 and returns null.
                if (_vehicles.Count >= index)
                {
                    int iPos = 0;
                    foreach (Vehicle vehicle in _vehicles.Values) 
                    {
                        if (iPos == index) return vehicle;
                        iPos++;
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        public void Add(Vehicle vehicle)
        {
            try
            {
                // Names are unique keys; a duplicate throws here and is rewrapped below with the
                // vehicle's name.
                if (_vehicles.ContainsKey(vehicle.Name)) throw new System.ApplicationException("Vehicle already exists!");
                _vehicles.Add(vehicle.Name, vehicle);
            }
            catch (System.Exception exc)
            {
                throw new System.ApplicationException(string.Format("Unable to add vehicle [{0}] to the database. Exception: {1}", vehicle.Name, exc.Message));
            }
        }

        public void Update(Vehicle vehicle)
        {
            try
            {
                if (!_vehicles.ContainsKey(vehicle.Name)) throw new System.ApplicationException("Vehicle does not exist!");
                // The key comes from the argument's own Name, so this replaces the entry of that
                // name and cannot rename a vehicle.
                _vehicles[vehicle.Name] = vehicle;
            }
            catch (System.Exception exc)
            {
                throw new System.ApplicationException(string.Format("Unable to add vehicle [{0}] to the database. Exception: {1}", vehicle.Name, exc.Message));
            }
	    }

        public void Delete(string sName)
        {
            try
            {
                if (!_vehicles.ContainsKey(sName)) throw new System.ApplicationException("Vehicle does not exist!");
                // Removal is in memory only; Store must follow for it to reach the file.
                _vehicles.Remove(sName);
            }
            catch (System.Exception exc)
            {
                throw new System.ApplicationException(string.Format("Unable to delete vehicle [{0}] from the database. Exception: {1}", sName, exc.Message));
            }
        }
    }
}
