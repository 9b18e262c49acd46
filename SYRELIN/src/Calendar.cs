/*
 * Keeps calendar entries in one Hashtable, which is read from a binary-serialized file when the
 * object is built, or written out as a new file when no file exists. Save writes the table back to
 * that file and BackupEntries writes it to a separate backup file. Both go through SaveEntries,
 * which recreates the target file each time.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace SYRELIN
{
	// Used to store users calendar items
	public class Calendar
	{
		const string c_sCalendarFileName = "SYRELIN.cal";
		const string c_sBackupCalendarFileName = "SYRELIN.calb";
		Hashtable	_calEntries = new Hashtable();

		public Calendar()
		{
			if (File.Exists(c_sCalendarFileName) == true)
			{
				Stream fs = null;
				try
				{
					fs = File.Open(c_sCalendarFileName, FileMode.Open, FileAccess.Read);
					BinaryFormatter bf = new BinaryFormatter();
					_calEntries = (Hashtable)bf.Deserialize(fs);
				}
				catch (Exception e)
				{
					// A failed read, or a file holding something other than a Hashtable, is
					// rethrown as a plain Exception that keeps only the original message.
					throw new Exception("Error loading CALENDAR file: " + e.Message);
				}
				finally 
				{
					if (fs != null)
					{
						try 
						{
							fs.Close();
						}
						catch (Exception)
						{
						}
					}

				}
			}
			else
			{
				Save();
			}
		}

		public Hashtable CalEntries 
		{
			get 
			{
				return _calEntries;
			}
			set
			{
				_calEntries = value;
			}
		}

		public void Save()
		{
			SaveEntries(c_sCalendarFileName);
		}

		public void BackupEntries()
		{
			SaveEntries(c_sBackupCalendarFileName);
		}

		private void SaveEntries(string sPath)
		{
			Stream fs = null;
			try
			{
				fs = File.Open(sPath, FileMode.Create, FileAccess.ReadWrite);
				BinaryFormatter bf = new BinaryFormatter();
				bf.Serialize(fs, _calEntries);
				// Closed here so that an error of the last write reaches the caller.
				fs.Close();
			}
			catch (Exception e)
			{
				throw new Exception("Error saving CALENDAR file: " + e.Message);
			}
			finally 
			{
				if (fs != null)
				{
					try 
					{
						fs.Close();
					}
					catch (Exception)
					{
					}

				}
			}
		}

	}

}
