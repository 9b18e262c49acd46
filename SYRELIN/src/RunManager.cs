/*
 * Keeps a persistent index of run files per vehicle, and reads and writes those files. A Hashtable
 * maps each vehicle name to a list of RunFileHeader entries, and the whole table is saved to one
 * database file after every change to the index. Each header points to its own file under the Runs
 * folder, named by FilePathFromHeader from the vehicle, folder, file name and creation ticks. All
 * access goes through the singleton Instance, whose constructor loads the index before any run
 * file is touched. Edits read a file's whole run list, change it in memory and write the file
 * again; imports and validity checks deserialize through a binder that limits which types may be
 * built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Windows.Forms;
using SYRELIN.Utilities;
using System.Linq;
using System.Text.RegularExpressions;
using SYRELIN.Data;

namespace SYRELIN
{
    [Serializable]
    public class RunManager : ISingleton, IDisposable
    {
        // Singleton instance variable
        private static RunManager s_instance = null;
        /// <summary>
        /// Relative path, so the database and the Runs folder both resolve against the process's
        /// current directory, not the executable's folder.
        /// </summary>
        private const string c_sRunManagerDatabaseFilename = ".\\RunFiles.db";
        /// <summary>
        /// Maps a vehicle name string to its List&lt;RunFileHeader&gt;. Load replaces this object
        /// outright, so a reference kept across a Load points at a table no longer in use.
        /// </summary>
        private Hashtable _runs = new Hashtable();

        // Private constructor
        private RunManager()
        {
            // Run files are written into this folder without further checks, so it must exist
            // before Load or any add operation runs.
            if (!Directory.Exists(".\\Runs"))
            {
                Directory.CreateDirectory(".\\Runs");
            }
            Load();
        }

        // Singleton method
        public static RunManager Instance
        {
            // The outer null test skips the lock once the instance exists. The inner test stops
            // two threads that both saw null from each building a RunManager and loading the
            // database twice.
            get
            {
                // Check for existance
                if (s_instance == null)
                {
                    // Only one thread can enter at time
                    lock (typeof(RunManager))
                    {
                        // Recheck instance
                        if (s_instance == null)
                        {
                            // Create one time only
                            s_instance = new RunManager();
                            // Registration happens inside the lock, so it runs once, for the one
                            // instance that is kept.
                            SingletonRegistry.Instance.Register(s_instance);
                        }
                    }
                }
                // Pass back instance variable
                return s_instance;
            }
        }

        #region ISingleton Members

        /// <summary>
        /// Releases all resources associated with this object.
        /// </summary>
        public void Release()
        {
            // Empties only the in-memory index; the database and run files on disk stay. A Store
            // before the next Load would write an empty index over the database.
            _runs.Clear();
        }

        #endregion

        // Destructor
        ~RunManager()
        {
            // Passes false, so the finalizer leaves the index alone.
            Dispose(false);
        }

        #region IDisposable Members

        /// <summary>
        /// Manual release of unmanaged and managed resources inside the object.
        /// </summary>
        public void Dispose()
        {
            // Call the code that release the unmanaged resources
            Dispose(true);
            // Avoid finalization of this object if Dispose is called
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes of unmanaged and (optionally) managed resources.
        /// </summary>
        /// <param name="bExplicitDispose"> value indicating whether the disposal should be
        /// performed explicitly—that is, the method is being called from user code</param>
        private void Dispose(bool bExplicitDispose)
        {
            // Only an explicit Dispose clears the index; the finalizer path has nothing to
            // release.
            if (bExplicitDispose)
            {
                Release();
            }
        }
        #endregion
        public void Load()
        {
            try
            {
                // On first start there is no database, so an empty index is stored first, which
                // guarantees the open below finds a file.
                if (!File.Exists(c_sRunManagerDatabaseFilename))
                {
                    Store();
                }
                using (Stream stream = File.Open(c_sRunManagerDatabaseFilename, FileMode.Open, FileAccess.Read))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    // The whole table is replaced by what was read, and entries added in memory
                    // before this call are discarded.
                    _runs = (Hashtable)(formatter.Deserialize(stream));
                }
            }
            catch (Exception exception)
            {
                // Any failure, including an unreadable file, surfaces through the constructor and
                // so through Instance, with only the original message kept.
                throw new Exception("Error loading Run Manager database: " + exception.Message);
            }
        }
        /// <summary>
        /// Writes the whole index. Every method that adds or removes headers calls it before
        /// returning.
        /// </summary>
        public void Store()
        {
            try
            {
                // FileMode.Create truncates an existing database, so the file always holds exactly
                // the current table.
                using (Stream stream = File.Open(c_sRunManagerDatabaseFilename, FileMode.Create, FileAccess.ReadWrite))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Serialize(stream, _runs);
                }
            }
            catch (Exception exception)
            {
                throw new Exception("Error saving Run Manager database: " + exception.Message);
            }
        }
        /// <summary>
        /// Returns each distinct Folder of the vehicle's headers once, in the order first seen:
        /// headers in folders A, B, A give [A, B]. An unknown vehicle or any error gives null,
        /// while a known vehicle with no headers gives an empty array.
        /// </summary>
        public string[] GetRunFileFolders(string sVehicleName)
        {
            try
            {
                if (_runs.ContainsKey(sVehicleName))
                {
                    ArrayList arrList = new ArrayList();
                    List<RunFileHeader> fileHeaders = GetRunFileList(sVehicleName);
                    if (fileHeaders != null && fileHeaders.Count > 0)
                    {
                        foreach (RunFileHeader header in fileHeaders)
                        {
                            if (!arrList.Contains(header.Folder)) arrList.Add(header.Folder);
                        }
                    }
                    return (string[])arrList.ToArray(typeof(string));
                }
            }
            catch { }
            return null;
        }
        /// <summary>
        /// Returns the stored list itself, not a copy, so callers that change it change the index.
        /// The result is null when the vehicle is unknown.
        /// </summary>
        public List<RunFileHeader> GetRunFileList(string sVehicleName)
        {
            try
            {
                if (_runs.ContainsKey(sVehicleName)) return (List<RunFileHeader>)_runs[sVehicleName];
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Tests whether a file can be imported. When the path has a folder part, the file name
        /// must begin with the vehicle name and an underscore. The contents must also deserialize
        /// through RunFileBinder as a List&lt;Run&gt;. A zero-length file, a refused type, a wrong
        /// cast or any I/O error all return false.
        /// </summary>
        public bool IsValidFile(string path, string vehicleName)
        {
            try
            {
                string[] tokens = path.Split('\\');
                // A bare file name with no backslash skips the name check and is judged on its
                // contents alone.
                if (tokens.Length > 1)
                {
                    string fileName = tokens[tokens.Length - 1];
                    if (!fileName.StartsWith(vehicleName + "_"))
                    {
                        return false;
                    }
                }

                using (Stream stream = File.Open(path, FileMode.Open, FileAccess.Read))
                {
                    if (stream.Length > 0)
                    {
                        // The binder refuses any type outside the run types before it is built, so
                        // a foreign file fails here and lands in the catch; a successful cast is
                        // the whole test.
                        BinaryFormatter formatter = new BinaryFormatter { Binder = new RunFileBinder() };
                        List<Run> runs = (List<Run>)formatter.Deserialize(stream);
                        return true;
                    }
                }
            }
            catch {  }
            return false;
        }
        /// <summary>
        /// Registers an external run file under the vehicle, folder and file name encoded in its
        /// own name. It keeps the file's creation ticks, so FilePathFromHeader builds the same name
        /// again.
        /// </summary>
        public void Import(string path)
        {
            string[] tokens = path.Split('\\');
            // A path without a backslash is ignored and nothing is imported.
            if (tokens.Length > 1)
            {
                string fileName = tokens[tokens.Length - 1];
                // FilePathFromHeader writes vehicle_[folder-file]_ticks.rf: the vehicle may hold
                // underscores and the file name (a date) hyphens, the folder (a year) none.
                Match nameMatch = Regex.Match(fileName, @"^(.+)_\[([^-\]]*)-(.*)\]_(\d+)\.rf$");
                // For Car_1_[A-B-C]_42.rf the groups are vehicle Car_1, folder A, file B-C and
                // ticks 42. A name that does not match leaves group 4 empty, so long.Parse throws
                // a FormatException and nothing is added.
                long ticks = long.Parse(nameMatch.Groups[4].Value);
                List<Run> runs = null;
                using (Stream stream = File.Open(path, FileMode.Open, FileAccess.Read))
                {
                    if (stream.Length > 0)
                    {
                        // Uses the same binder as IsValidFile. A zero-length file leaves runs
                        // null, and AddRunFileForVehicle writes that back as an empty file.
                        BinaryFormatter formatter = new BinaryFormatter { Binder = new RunFileBinder() };
                        runs = (List<Run>)formatter.Deserialize(stream);
                    }
                }
                // The runs are written anew into the Runs folder. If a header with the same file
                // name and folder is already registered, this throws.
                AddRunFileForVehicle(nameMatch.Groups[1].Value, new RunFileHeader(nameMatch.Groups[3].Value, nameMatch.Groups[2].Value, new DateTime(ticks), null), runs);
            }
        }
        /// <summary>
        /// Creates an empty run file stamped with the current time and registers it.
        /// </summary>
        public RunFileHeader AddRunFileForVehicle(string sVehicleName, string sFileName, string sFolder, string sNotes)
        {
            // Create file header
            RunFileHeader fileHeader = new RunFileHeader(sFileName, sFolder, DateTime.Now, sNotes);
            AddRunFileForVehicle(sVehicleName, fileHeader, null);
            return fileHeader;
        }

        /// <summary>
        /// Changes only Notes: the stored header with the same Folder and FileName takes the given
        /// header's notes, and the index is stored. An unknown vehicle gives a null list, so
        /// FirstOrDefault throws ArgumentNullException. If no header matches, nothing is changed or
        /// stored.
        /// </summary>
        public void UpdateRunFileFolder(string sVehicleName, RunFileHeader header)
        {
            List<RunFileHeader> fileHeaders = (List<RunFileHeader>)_runs[sVehicleName];
            RunFileHeader runFileHeaderToUpdate = fileHeaders.FirstOrDefault(h => h.Folder == header.Folder && h.FileName == header.FileName);
            if (runFileHeaderToUpdate != null)
            {
                runFileHeaderToUpdate.Notes = header.Notes;

                this.Store();
            }
        }

        /// <summary>
        /// Works like the four-argument overload, but writes the given runs into the new file.
        /// </summary>
        public RunFileHeader AddRunFileForVehicle(string sVehicleName, string sFileName, string sFolder, string sNotes, List<Run> runs)
        {
            // Create file header
            RunFileHeader fileHeader = new RunFileHeader(sFileName, sFolder, DateTime.Now, sNotes);
            AddRunFileForVehicle(sVehicleName, fileHeader, runs);
            return fileHeader;
        }
        /// <summary>
        /// This is the one place where a run file and its header are created. It rejects a
        /// duplicate FileName and Folder pair, creates the vehicle's list on first use, writes the
        /// runs, appends the header and stores the index.
        /// </summary>
        public void AddRunFileForVehicle(string sVehicleName, RunFileHeader fileHeader, List<Run> runs)
        {
            try
            {
                // Check if file exists
                if (RunFileExists(sVehicleName, fileHeader.FileName, fileHeader.Folder)) throw new System.ApplicationException("File already exists!");
                // Add run file list to database if it doesn't exist
                if (!_runs.ContainsKey(sVehicleName)) _runs.Add(sVehicleName, new List<RunFileHeader>());
                // Get run file header list for vehicle
                List<RunFileHeader> fileHeaders = (List<RunFileHeader>)_runs[sVehicleName];
                // Create serialized file on disk
                string filePath = FilePathFromHeader(sVehicleName, fileHeader);
                // A leftover file at the same path is replaced; it can only match if vehicle,
                // folder, file name and ticks are all the same.
                if (File.Exists(filePath)) File.Delete(filePath);
                using (Stream stream = File.Open(filePath, FileMode.Create, FileAccess.ReadWrite))
                {
                    // A null or empty list leaves a zero-length file, which the readers treat as a
                    // file with no runs.
                    if (runs != null && runs.Count > 0)
                    {
                        BinaryFormatter formatter = new BinaryFormatter();
                        formatter.Serialize(stream, runs);
                    }
                }
                // Add file header to list, once its file is written
                fileHeaders.Add(fileHeader);
                // Save database
                Store();
            }
            catch (Exception exception)
            {
                // Every failure, including the duplicate check above, is rethrown with only its
                // message.
                throw new ApplicationException(string.Format("Unable to add run file [{0}] for vehicle [{1}] to the database. Exception: {2}", fileHeader.FileName, sVehicleName, exception.Message));
            }
        }
        /// <summary>
        /// The header is looked up by file name and folder, so the stored instance, not an equal
        /// copy, is passed on.
        /// </summary>
        public void DeleteRunFileForVehicle(string sVehicleName, string sFileName, string sFolder)
        {
            RunFileHeader fileHeader = GetFileHeader(sVehicleName, sFileName, sFolder);
            if (fileHeader == null) throw new ApplicationException(string.Format("Unable to delete run file [{0}] for vehicle [{1}] from the database. File does not exist!", sFileName, sVehicleName));
            DeleteRunFileForVehicle(sVehicleName, fileHeader);
        }
        /// <summary>
        /// Removal from the list matches by reference, since RunFileHeader defines no Equals, so
        /// the caller must pass the instance held in the list. The file path comes from the given
        /// header's ticks.
        /// </summary>
        public void DeleteRunFileForVehicle(string sVehicleName, RunFileHeader fileHeader)
        {
            try
            {
                // Check if vehicle exists
                if (!_runs.ContainsKey(sVehicleName)) throw new System.ApplicationException("Vehicle does not exist!");
                // Get run file header
                List<RunFileHeader> fileHeaders = (List<RunFileHeader>)_runs[sVehicleName];
                // Remove file header from list
                fileHeaders.Remove(fileHeader);
                // Delete serialized file on disk
                string filePath = FilePathFromHeader(sVehicleName, fileHeader);
                // File.Delete does not throw when the file is already gone, so a missing run file
                // still lets the header removal be stored.
                File.Delete(filePath);
                // Save database
                Store();
            }
            catch (Exception exception)
            {
                throw new ApplicationException(string.Format("Unable to delete run file [{0}] for vehicle [{1}] from the database. Exception: {2}", fileHeader.FileName, sVehicleName, exception.Message));
            }
        }
        /// <summary>
        /// Deletes every run file of the vehicle, then drops the vehicle from the index and stores
        /// it. An unknown vehicle is a no-op.
        /// </summary>
        public void DeleteAllRunFilesForVehicle(string sVehicleName)
        {
            try
            {
                // Check if vehicle exists
                if (!_runs.ContainsKey(sVehicleName)) return;
                // Get run file header
                List<RunFileHeader> fileHeaders = (List<RunFileHeader>)_runs[sVehicleName];
                foreach (RunFileHeader fileHeader in fileHeaders)
                {
                    // Delete serialized file on disk
                    string filePath = FilePathFromHeader(sVehicleName, fileHeader);
                    File.Delete(filePath);
                }
                // Clear file headers from list
                fileHeaders.Clear();
                // Remove list from database
                _runs.Remove(sVehicleName);
                // Save database
                Store();
            }
            catch (Exception exception)
            {
                throw new ApplicationException(string.Format("Unable to delete run files for vehicle [{0}] from the database. Exception: {1}", sVehicleName, exception.Message));
            }
        }
        /// <summary>
        /// Linear search by exact, case-sensitive FileName and Folder; WhenCreated and Notes are
        /// not compared.
        /// </summary>
        public bool RunFileExists(string sVehicleName, string sFileName, string sFolder)
        {
            List<RunFileHeader> fileHeaders = GetRunFileList(sVehicleName);
            if (fileHeaders != null && fileHeaders.Count > 0)
            {
                foreach (RunFileHeader header in fileHeaders)
                {
                    if (header.FileName == sFileName && header.Folder == sFolder) return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Runs the same search as the private GetFileHeader, but publicly, and returns the stored
        /// instance or null.
        /// </summary>
        public RunFileHeader GetRunFileHeader(string vehicleName, string sFileName, string sFolder)
        {
            List<RunFileHeader> fileHeaders = GetRunFileList(vehicleName);
            if (fileHeaders != null && fileHeaders.Count > 0)
            {
                foreach (RunFileHeader header in fileHeaders)
                {
                    if (header.FileName == sFileName && header.Folder == sFolder) return header;
                }
            }
            return null;
        }
        /// <summary>
        /// Collects the runs of all the vehicle's files in index order. A file that cannot be read
        /// is skipped without notice, and an unknown vehicle gives an empty list rather than null.
        /// </summary>
        public List<Run> GetRuns(string sVehicleName)
        {
            List<Run> runs = new List<Run>();
            List<RunFileHeader> fileHeaders = GetRunFileList(sVehicleName);
            if (fileHeaders != null)
            {
                foreach (RunFileHeader header in fileHeaders)
                {
                    try
                    {
                        List<Run> fileRuns = GetRuns(sVehicleName, header);
                        if (fileRuns != null && fileRuns.Count > 0)
                        {
                            runs.AddRange(fileRuns);
                        }
                    }
                    catch { }
                }
            }
            return runs;
        }
        public List<Run> GetRuns(string sVehicleName, string sFileName, string sFolder)
        {
            RunFileHeader fileHeader = GetFileHeader(sVehicleName, sFileName, sFolder);
            if (fileHeader == null) throw new ApplicationException(string.Format("Unable to get run file [{0}] for vehicle [{1}]. The file does not exist.", sFileName, sVehicleName));
            return GetRuns(sVehicleName, fileHeader);
        }
        /// <summary>
        /// Reads one file with a plain BinaryFormatter and returns a new list without null entries.
        /// A zero-length file gives null rather than an empty list.
        /// </summary>
        public List<Run> GetRuns(string sVehicleName, RunFileHeader fileHeader)
        {
            List<Run> runs = null;
            List<Run> result = null;
            try
            {
                string filePath = FilePathFromHeader(sVehicleName, fileHeader);
                // The path depends on the WhenCreated ticks, so the header must carry the ticks
                // the file was written with.
                using (Stream stream = File.Open(filePath, FileMode.Open, FileAccess.Read))
                {
                    if (stream.Length > 0)
                    {
                        BinaryFormatter formatter = new BinaryFormatter();
                        runs = (List<Run>)formatter.Deserialize(stream);
                    }
                }
            }
            catch (Exception exception)
            {
                throw new ApplicationException(string.Format("Unable to get run file [{0}] for vehicle [{1}]. Exception: {2}", fileHeader.FileName, sVehicleName, exception.Message));
            }

            if(runs != null)
            {
                result = new List<Run>();
                foreach(Run run in runs)
                {
                    if(run != null)
                    {
                        // A run with ET1000FtSecs above zero is flagged IsQuarterMile in memory
                        // only. The file keeps the old flag until an edit method writes it again.
                        if (!run.IsQuarterMile)
                        {
                            if(run.ETData.ET1000FtSecs > 0)
                            {
                                run.IsQuarterMile = true;
                            }
                        }
                        result.Add(run);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// When no header is registered, a new one stamped with the current time is made, so the
        /// other overload creates the file.
        /// </summary>
        public void AppendRunToFile(string sVehicleName, string sFileName, string sFolder, Run run)
        {
            // Get file header
            RunFileHeader fileHeader = GetFileHeader(sVehicleName, sFileName, sFolder);
            // Check if the file exists
            if (fileHeader == null)
                fileHeader = new RunFileHeader(sFileName, sFolder, DateTime.Now, null);
            AppendRunToFile(sVehicleName, fileHeader, run);
        }
        public void AppendRunToFile(string sVehicleName, RunFileHeader fileHeader, Run run)
        {
            try
            {
                // Check if file exists
                if (!RunFileExists(sVehicleName, fileHeader.FileName, fileHeader.Folder))
                {
                    // Add new file with list containing single run
                    List<Run> runList = new List<Run>();
                    runList.Add(run);
                    // A new file goes through AddRunFileForVehicle, which also registers the
                    // header and stores the index.
                    AddRunFileForVehicle(sVehicleName, fileHeader, runList);
                }
                else
                {
                    // Get list of runs
                    List<Run> runs = GetRuns(sVehicleName, fileHeader);
                    // Check list
                    if (runs == null) runs = new List<Run>();
                    // Add new run to end of list
                    runs.Add(run);
                    // Create new serialized file on disk
                    string filePath = FilePathFromHeader(sVehicleName, fileHeader);
                    // Adding a run to an existing file leaves the header list unchanged, so no
                    // Store is needed. The file is rewritten whole from the read list plus the new
                    // run.
                    if (File.Exists(filePath)) File.Delete(filePath);
                    using (Stream stream = File.Open(filePath, FileMode.Create, FileAccess.ReadWrite))
                    {
                        if (runs != null && runs.Count > 0)
                        {
                            BinaryFormatter formatter = new BinaryFormatter();
                            formatter.Serialize(stream, runs);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                throw new ApplicationException(string.Format("Unable to add run file [{0}] for vehicle [{1}] to the database. Exception: {2}", fileHeader.FileName, sVehicleName, exception.Message));
            }
        }
        public void RemoveRunFromFile(string sVehicleName, string sFileName, string sFolder, Run run)
        {
            RunFileHeader fileHeader = GetFileHeader(sVehicleName, sFileName, sFolder);
            if (fileHeader == null) throw new System.ApplicationException(string.Format("Unable to delete run from [{0}] for vehicle [{1}]. The file does not exist.", sFileName, sVehicleName));
            RemoveRunFromFile(sVehicleName, fileHeader, run);
        }
        /// <summary>
        /// Removes the first run that Equals the given one, then deletes and re-adds the file with
        /// the same header, so its path and ticks stay the same. The header moves to the end of the
        /// vehicle's list, and the index is stored twice. Removing the last run leaves a
        /// zero-length file.
        /// </summary>
        public void RemoveRunFromFile(string sVehicleName, RunFileHeader fileHeader, Run run)
        {
            try
            {
                // Check if file exists
                if (!RunFileExists(sVehicleName, fileHeader.FileName, fileHeader.Folder)) throw new System.ApplicationException("The run file does not exist!");
                // Get run list
                List<Run> runs = GetRuns(sVehicleName, fileHeader);
                if (runs == null) throw new System.ApplicationException("The run does not exist!");
                // Remove run from list
                Run existingRun = null;
                foreach (Run existing in runs)
                {
                    // Equality is whatever Run.Equals defines; only the first match is taken.
                    if (run.Equals(existing))
                    {
                        existingRun = existing;
                        break;
                    }
                }
                if (existingRun != null)
                    runs.Remove(existingRun);
                else
                    throw new System.ApplicationException("The run does not exist!");

                //Delete run 
                DeleteRunFileForVehicle(sVehicleName, fileHeader);
                //Add back without that run
                AddRunFileForVehicle(sVehicleName, fileHeader, runs);
            }
            catch (Exception exception)
            {
                throw new ApplicationException(string.Format("Unable to delete run from [{0}] for vehicle [{1}]. Exception: {2}", fileHeader.FileName, sVehicleName, exception.Message));
            }
        }

        public void UpdateRunInFile(string sVehicleName, string sFileName, string sFolder, Run oldRun, Run newRun)
        {
            RunFileHeader fileHeader = GetFileHeader(sVehicleName, sFileName, sFolder);
            if (fileHeader == null) throw new System.ApplicationException(string.Format("Unable to update run in [{0}] for vehicle [{1}]. The file does not exist.", sFileName, sVehicleName));
            UpdateRunInFile(sVehicleName, fileHeader, oldRun, newRun);
        }
        /// <summary>
        /// Unlike removal, this replaces every run that Equals oldRun with newRun, each in its own
        /// position. For runs a, b, a with oldRun equal to a, the result is newRun, b, newRun. The
        /// file is then rebuilt through delete and add with the same header.
        /// </summary>
        public void UpdateRunInFile(string sVehicleName, RunFileHeader fileHeader, Run oldRun, Run newRun)
        {
            try
            {
                // Check if file exists
                if (!RunFileExists(sVehicleName, fileHeader.FileName, fileHeader.Folder)) throw new System.ApplicationException("The run file does not exist!");
                // Get run list
                List<Run> runs = GetRuns(sVehicleName, fileHeader);
                if (runs == null) throw new System.ApplicationException("The run does not exist!");

                List<Run> runsCopy = new List<Run>(runs.Count);
                bool runExists = false;
                foreach (Run existing in runs)
                {
                    if (oldRun.Equals(existing))
                    {
                        runsCopy.Add(newRun);
                        runExists = true;
                    }
                    else
                        runsCopy.Add(existing);
                }
                if (!runExists)
                    throw new System.ApplicationException("The run does not exist!");


                //Delete run 
                DeleteRunFileForVehicle(sVehicleName, fileHeader);
                //Add back with the updated run
                AddRunFileForVehicle(sVehicleName, fileHeader, runsCopy);
            }
            catch (Exception exception)
            {
                throw new ApplicationException(string.Format("Unable to update run in [{0}] for vehicle [{1}]. Exception: {2}", fileHeader.FileName, sVehicleName, exception.Message));
            }
        }
        /// <summary>
        /// Private twin of GetRunFileHeader, used by the overloads that take names.
        /// </summary>
        private RunFileHeader GetFileHeader(string sVehicleName, string sFileName, string sFolder)
        {
            List<RunFileHeader> fileHeaders = GetRunFileList(sVehicleName);
            if (fileHeaders != null && fileHeaders.Count > 0)
            {
                foreach (RunFileHeader header in fileHeaders)
                {
                    if (header.FileName == sFileName && header.Folder == sFolder) return header;
                }
            }
            return null;
        }
        /// <summary>
        /// Builds the run file path. Slashes in the vehicle name become underscores, so it cannot
        /// name a subfolder. Vehicle X/Y, folder A, file B and ticks 42 give
        /// .\Runs\X_Y_[A-B]_42.rf, which Import reads back as vehicle X_Y.
        /// </summary>
        private string FilePathFromHeader(string sVehicleName, RunFileHeader fileHeader)
        {
            string sVehicleReplace = sVehicleName.Replace("\\", "_").Replace("/", "_");
            return string.Format(".\\Runs\\{0}_[{1}-{2}]_{3}.rf", sVehicleReplace, fileHeader.Folder, fileHeader.FileName, fileHeader.WhenCreated.Ticks.ToString());
        }

        #region Properties
        /// <summary>
        /// Index entry for one run file. FileName, Folder and WhenCreated fix its path on disk, so
        /// only Notes may change after creation. Instances are serialized inside the Hashtable by
        /// Store.
        /// </summary>
        [System.Serializable]
        public class RunFileHeader
        {
            // Variables
            public readonly string FileName;
            public readonly string Folder;
            public readonly DateTime WhenCreated;
            public string Notes;
            // Methods
            public RunFileHeader(string sFileName, string sFolder, DateTime whenCreated, string sNotes)
            {
                FileName = sFileName;
                Folder = sFolder;
                WhenCreated = whenCreated;
                Notes = sNotes;
            }
        }

        /// <summary>
        /// Lets a run file from outside bind only the types that runs are made of: the data and
        /// weather assemblies' own types, primitives, strings and dates, and the framework's generic
        /// collections of them. Anything else is refused before it is built.
        /// </summary>
        private class RunFileBinder : SerializationBinder
        {
            /// <summary>
            /// Matched against the full name of the open generic definition. List&lt;Run&gt; passes
            /// as List`1, and then its argument Run is checked.
            /// </summary>
            private static readonly string[] s_genericCollections = { "System.Collections.Generic.List`1", "System.Collections.Generic.Dictionary`2",
                "System.Collections.Generic.KeyValuePair`2", "System.Collections.Generic.EnumEqualityComparer`1",
                "System.Collections.Generic.ObjectEqualityComparer`1", "System.Collections.Generic.GenericEqualityComparer`1", "System.Nullable`1" };

            public override Type BindToType(string assemblyName, string typeName)
            {
                // With throwOnError false, an unknown type comes back null and is refused with the
                // same exception as a disallowed one. Throwing from the binder aborts the whole
                // Deserialize call.
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !IsRunType(type)) throw new SerializationException(string.Format("A run file may not hold [{0}].", typeName));
                return type;
            }

            /// <summary>
            /// A generic type must come from the core library, have a listed definition and have
            /// allowed arguments, checked recursively: Dictionary&lt;string, Run&gt; passes, while
            /// Dictionary&lt;string, object&gt; fails on object. Any other type passes if it is
            /// primitive, string or DateTime, or defined in the assembly of Run or of WeatherData.
            /// </summary>
            private static bool IsRunType(Type type)
            {
                if (type.IsGenericType)
                    return type.Assembly == typeof(object).Assembly && s_genericCollections.Contains(type.GetGenericTypeDefinition().FullName) && type.GetGenericArguments().All(IsRunType);
                return type.IsPrimitive || type == typeof(string) || type == typeof(DateTime)
                    || type.Assembly == typeof(Run).Assembly || type.Assembly == typeof(SYRELIN.Weather.WeatherData).Assembly;
            }
        }
        #endregion
    }
}
