using System;
using System.Collections.Generic;

using SYRELIN.Utilities;

namespace SYRELIN.Data
{
    /// <summary>
    /// This is an SYRELIN Manager singleton, whose purpose is to manage the
    /// parts database. It is kept separate from the maintenance and run
    /// database to save on memory, since most of the time we only care about
    /// either maintenance or run data, but not both at the same time.
    /// </summary>
    [Serializable]
    public class PartsManager: ISingleton, IDisposable
    {
        /// <summary>
        /// Private constructor; use the singleton access.
        /// </summary>
        private PartsManager()
        {
        }

        /// <summary>
        /// Singleton access.
        /// </summary>
        public static PartsManager Instance
        {
            // Double-checked locking: the outer test skips the lock once the instance exists. The
            // inner test stops two threads that both saw null from each creating and registering
            // an instance.
            get
            {
                if (s_instance == null)
                {
                    lock (typeof(PartsManager))
                    {
                        if (s_instance == null)
                        {
                            s_instance = new PartsManager();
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
            // Only the in-memory cache is dropped. Unsaved edits are lost, and the next GetParts
            // call reloads from file.
            _parts.Clear();
        }
        /// <summary>
        /// Destructor, for objects that are collected without explicit Dispose.
        /// </summary>
        ~PartsManager()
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
        /// Loads the parts (if they haven't yet been loaded) and returns
        /// all parts for the vehicle.
        /// </summary>
        /// <param name="vehicleName">The vehicle for which the parts histories
        /// will be returned.</param>
        /// <returns>A dictionary of all parts.</returns>
        public Dictionary<string, Part> GetParts(string vehicleName)
        {
            // Later calls return the same cached dictionary, so whatever callers change in it is
            // what SaveParts writes.
            if (_parts.ContainsKey(vehicleName))
            {
                return _parts[vehicleName];
            }

            try
            {
                // The name is relative to the current working directory, e.g. vehicle "Alpha"
                // reads "AlphaPARTS.xml".
                string sDBName = vehicleName + "PARTS.xml";
                if (System.IO.File.Exists(sDBName))
                {
                    try
                    {
                        // If deserializing fails, nothing is cached. The lookup below then throws,
                        // the caller gets the wrapped loading error, and the next call tries the
                        // file again.
                        Dictionary<string, Part> parts = (Dictionary<string, Part>)EnhancedSerializer.Deserialize(sDBName, typeof(Dictionary<string, Part>));
                        _parts.Add(vehicleName, parts);
                    }
                    catch (Exception err1) // deserialize failed, likely due to incompatible new version
                    {
                        Trace.Dump("Failed to load parts file: " + sDBName, err1);
                    }
                }
                else
                {
                    // A vehicle with no file starts with no parts, and nothing is written until
                    // SaveParts is called.
                    _parts.Add(vehicleName, new Dictionary<string, Part>()); // create new
                }
                return _parts[vehicleName];
            }
            catch (Exception exception)
            {
                // Only the message is carried over; the inner exception and its stack trace are
                // not kept.
                throw new Exception("Error loading Parts database: " + exception.Message);
            }
        }

        /// <summary>
        /// Saves the parts back to file; must call this manually after it was
        /// modified during runtime.
        /// </summary>
        /// <param name="vehicleName">The vehicle for which the parts histories
        /// will be saved.</param>
        public void SaveParts(string vehicleName)
        {
            // A vehicle that was never loaded through GetParts is not saved, and no error is
            // raised.
            if (_parts.ContainsKey(vehicleName))
            {
                try
                {
                    string sDBName = vehicleName + "PARTS.xml";
                    EnhancedSerializer.Serialize(sDBName, _parts[vehicleName]);
                }
                catch (System.Exception exception)
                {
                    throw new System.Exception("Error saving Parts database: " + exception.Message);
                }
            }
        }

        /// <summary>
        /// Singleton access.
        /// </summary>
        private static PartsManager s_instance = null;
        /// <summary>
        /// All loaded parts.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, Part>> _parts = new Dictionary<string, Dictionary<string, Part>>();
    }
}
