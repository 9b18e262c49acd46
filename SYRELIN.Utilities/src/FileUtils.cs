/*
 * Static helpers for backslash-separated paths and directory trees: splitting paths, recursive
 * delete, copy, size and leaf listing, read-only handling and whole-file text I/O. Tree operations
 * recurse through GetDirectories. Multi-step operations gather failures with
 * CachedException.Append and throw them together, so DeleteMatchingFiles keeps going after one
 * failure and CopyDirectoryExact can roll back. CopyDirectoryExact stows the old destination under
 * the drive root and then uses BlitzDirectory to discard either the failed copy or the stowed
 * original.
 */
using System;
using System.IO;
using System.Collections;
using System.Diagnostics;

namespace SYRELIN.Utilities {
	public static class FileUtils {

		#region path manipulation
		/// <summary>
		/// Only backslash separates. A separator at index 0 counts as none, so "\a" yields filename
		/// "\a". "C:\x\f.txt" gives "C:\x" and "f.txt", and a trailing separator gives an empty
		/// filename, with "C:\x\" giving directory "C:\x".
		/// </summary>
		public static void SplitPath(string pathname, out string directory,
		  out string filename) {
			int sepLoc = pathname.LastIndexOf('\\');
			if (sepLoc > 0) {
				// remove trailing: '\' if there is one
				if (sepLoc == pathname.Length - 1) {
					filename = String.Empty;
					directory = pathname.Substring(0, pathname.Length - 1);
				} else {
					filename = pathname.Substring(sepLoc + 1,
					  pathname.Length - sepLoc - 1);
					directory = pathname.Substring(0, sepLoc);
				}
			} else {
				filename = pathname;
				directory = String.Empty;
			}
		}

		/// <summary>
		/// An empty string stays empty because both LastIndexOfAny and Length - 1 are -1.
		/// </summary>
		public static void EnsureIsDir(ref string directory) {
			Debugging.Assert(directory != null);
			int i = directory.LastIndexOfAny(new char[] { '\\', '/' });
			if (i != directory.Length - 1) {
				directory = directory + '\\';
			}
		}
		#endregion
		#region deletion
		#region directories
		/// <summary>
		/// Deletes depth-first: subtrees, then files, then the emptied directory, since a
		/// non-recursive Delete fails on a non-empty directory. A missing directory just returns.
		/// </summary>
		public static void DeleteDirectoryTree(string directoryPath) {
			DirectoryInfo dirInfo = new DirectoryInfo(directoryPath);
			if (!dirInfo.Exists) {
				return;
			}
			// Guards against recursively deleting a whole drive; DirectoryInfo compares by
			// reference, so the paths are compared.
			Debugging.Assert(dirInfo.FullName != dirInfo.Root.FullName);
			// recursively delete subdirectories
			DirectoryInfo[] subDirs = dirInfo.GetDirectories();
			foreach (DirectoryInfo subDir in subDirs) {
				DeleteDirectoryTree(subDir.FullName);
			}
			// delete any items left in the directory
			FileInfo[] files = dirInfo.GetFiles();
			foreach (FileInfo fil in files) {
				fil.Delete();
			}
			dirInfo.Delete();
		}
		#endregion

		#region files
		public static void EnsureFileDirectoryExists(string path) {
			// A bare filename needs nothing. CreateDirectory builds every missing level and leaves
			// existing ones alone.
			int lastSepIndex = path.LastIndexOfAny(new char[] { '\\', '/' });
			if (lastSepIndex != -1) {
				// create all the directories we need ahead of time
				Directory.CreateDirectory(path.Substring(0, lastSepIndex));
	   }
		}

		/// <summary>
		/// Wildcards belong only in the last segment, so "logs\*.tmp" searches "logs" for "*.tmp".
		/// With no directory part, the current directory is used. The returned match count is
		/// reached only when every delete succeeded.
		/// </summary>
		public static int DeleteMatchingFiles(string searchPattern) {
			string directory;
			string pattern;
			SplitPath(searchPattern, out directory, out pattern);
			if (directory.Length == 0) directory = Environment.CurrentDirectory;
			string[] files = Directory.GetFiles(directory, pattern);
			CachedException listException = null;
			foreach (string file in files) {
				try {
					File.Delete(file);
				} catch (Exception e) {
					CachedException.Append(e, ref listException);
				}
			}
			CachedException.ThrowIfNotNull(listException);
			return files.Length;
		}
		#endregion
		#endregion

		#region listing
		/// <summary>
		/// Returns the directories that have no subdirectories, depth-first. A root with an empty A
		/// and with B holding C gives A and B\C, and a childless sDirectory yields only itself.
		/// </summary>
		public static string[] AllLeafDirs(string sDirectory) {
			ArrayList dirList = new ArrayList();
			string[] subLeafDirs = Directory.GetDirectories(sDirectory);
			if (subLeafDirs.Length > 0) {
				foreach (string sSubLeafDir in subLeafDirs) {
					string[] dirs = AllLeafDirs(sSubLeafDir);
					foreach (string sDir in dirs) {
						dirList.Add(sDir);
					}
				}
			} else {
				dirList.Add(sDirectory);
			}
			return (string[])dirList.ToArray(typeof(string));
		}
		#endregion
		#region blitzing directories
		/// <summary>
		/// Tries to delete the directory by any means necessary.
		/// </summary>
		public static void BlitzDirectory(string directory) {
			BlitzDirectory(new DirectoryInfo(directory));
		}
		/// <summary>
		/// Only UnauthorizedAccessException from the first recursive delete is caught; other errors
		/// propagate. Refresh brings Exists up to date for the assert in SetAllFilesWritable. After
		/// an access error, the whole tree's files lose ReadOnly and the delete is retried. Any
		/// later failure is appended to the first error and thrown as one.
		/// </summary>
		public static void BlitzDirectory(DirectoryInfo dirInfo) {
			if (!dirInfo.Exists) {
				return;
			}
			bool unauthorized = false;
			CachedException lastEx = null;
			try {
				dirInfo.Delete(true);
			} catch (UnauthorizedAccessException ex) {
				unauthorized = true;
				CachedException.Append(ex, ref lastEx);
			}
			try {
				dirInfo.Refresh();
			} catch (Exception ex) {
				CachedException.Append(ex, ref lastEx);
				throw lastEx;
			}
			if (unauthorized) {
				// give it another whack
				// first make the child files write-able
				try {
					SetAllFilesWritable(dirInfo);
				} catch (Exception ex) {
					CachedException.Append(ex, ref lastEx);
					throw lastEx;
				}
				try {
					dirInfo.Refresh();
					dirInfo.Delete(true);
				} catch (Exception ex) {
					CachedException.Append(ex, ref lastEx);
					throw lastEx;
				}
			}
		}

		/// <summary>
		/// Clears ReadOnly on files at every depth; directory attributes are left unchanged.
		/// </summary>
		private static void SetAllFilesWritable(DirectoryInfo dirInfo) {
			Debugging.Assert(dirInfo != null);
			Debugging.Assert(dirInfo.Exists);
			FileInfo[] files = dirInfo.GetFiles();
			foreach (FileInfo fi in files) {
				if (IsFileReadonly(fi)) {
					MakeWritable(fi);
				}
			}
			DirectoryInfo[] dirs = dirInfo.GetDirectories();
			foreach (DirectoryInfo subDirInfo in dirs) {
				SetAllFilesWritable(subDirInfo);
			}
		}
		#endregion
		#region attributes
		public static bool IsFileReadonly(string filePath) {
			return IsFileReadonly(new FileInfo(filePath));
		}
		/// <summary>
		/// A missing file reports false rather than throwing.
		/// </summary>
		public static bool IsFileReadonly(FileInfo fi) {
			if (fi.Exists) {
				return ((fi.Attributes & FileAttributes.ReadOnly)
				  == FileAttributes.ReadOnly);
			} else {
				return false;
			}
		}

		public static void MakeWritable(string filePath) {
			MakeWritable(new FileInfo(filePath));
		}
		/// <summary>
		/// Clears only the ReadOnly bit and keeps the other attributes.
		/// </summary>
		public static void MakeWritable(FileInfo fi) {
			if (fi.Exists) {
				fi.Attributes &= ~FileAttributes.ReadOnly;
			}
		}

		public static void MakeReadonly(string filePath) {
			Debugging.Assert(!String.IsNullOrEmpty(filePath));
			MakeReadonly(new FileInfo(filePath));
		}
		/// <summary>
		/// Unlike MakeWritable, a missing file throws.
		/// </summary>
		public static void MakeReadonly(FileInfo fi) {
			Debugging.Assert(fi != null);
			if (fi.Exists) {
				fi.Attributes |= FileAttributes.ReadOnly;
			} else {
				throw new ApplicationException(
				  "File does not exist: " + fi.FullName);
			}
		}
		#endregion
		#region copying
		public static void CopyDirectoryExact(string sourceDirectory,
		  string destinationDirectory) {
			CopyDirectoryExact(new DirectoryInfo(sourceDirectory),
			  new DirectoryInfo(destinationDirectory));

		}
		/// <summary>
		/// An existing destination is moved to a GUID-named directory at its drive root, which
		/// keeps the move on one volume. The source is then copied to the original path. On failure
		/// the partial copy is blitzed, the stowed original is moved back, and all errors are
		/// thrown together. On success the stowed original is blitzed.
		/// </summary>
		public static void CopyDirectoryExact(DirectoryInfo sourceDirInfo,
		  DirectoryInfo destinationDirInfo) {
			Debugging.Assert(destinationDirInfo != null);
			CachedException cachedException = null;
			string destinationDirPath = destinationDirInfo.FullName;
			string tempPath = destinationDirInfo.Root.ToString() + Guid.NewGuid();
			bool tempDirectoryMade = false;
			try {
				if (destinationDirInfo.Exists) {
					// temporarily stow the old destination directory
					destinationDirInfo.MoveTo(tempPath);
					tempDirectoryMade = true;
				}
				// copy to a new destination directory
				CopyDirectory(sourceDirInfo, new DirectoryInfo(destinationDirPath));
			} catch (Exception e) {
				CachedException.Append(e, ref cachedException);
			}
			if (cachedException != null) {
				if (tempDirectoryMade) {
					// restore the old destination directory
					try {
						BlitzDirectory(destinationDirPath);
					} catch (Exception e) {
						CachedException.Append(e, ref cachedException);
					}
					try {
						Directory.Move(tempPath, destinationDirPath);
					} catch (Exception e) {
						CachedException.Append(e, ref cachedException);
					}
				}
				throw cachedException;
			} else {
				// throw away the old destination directory
				BlitzDirectory(tempPath);
			}
		}

		public static void CopyDirectory(string sourceDirectory,
		  string destinationDirectory) {
			CopyDirectory(new DirectoryInfo(sourceDirectory),
			  new DirectoryInfo(destinationDirectory));
		}
		/// <summary>
		/// Merges into the destination: same-named files are overwritten, while files found only in
		/// the destination remain. Missing destination levels are created as they are reached.
		/// </summary>
		public static void CopyDirectory(DirectoryInfo sourceDirInfo,
		  DirectoryInfo destinationDirInfo) {
			Debugging.Assert(sourceDirInfo != null);
			Debugging.Assert(destinationDirInfo != null);
			if (!sourceDirInfo.Exists) {
				string msg = string.Format(
				  "Source directory '{0}' cannot be copied because it does not exist.",
				  sourceDirInfo.FullName);
				throw new FileNotFoundException(msg, sourceDirInfo.FullName);
			}
			if (!destinationDirInfo.Exists) {
				destinationDirInfo.Create();
			}
			FileInfo[] files = sourceDirInfo.GetFiles();
			foreach (FileInfo fi in files) {
				string destinationFileName
				  = Path.Combine(destinationDirInfo.FullName, fi.Name);
				File.Copy(fi.FullName,
				  destinationFileName,
				  true); // ...overwrite
			}
			DirectoryInfo[] dirs = sourceDirInfo.GetDirectories();
			foreach (DirectoryInfo subDirInfo in dirs) {
				CopyDirectory(subDirInfo.FullName,
				  Path.Combine(destinationDirInfo.FullName, subDirInfo.Name));
			}
		}
		#endregion
		#region size
		/// <summary>
		/// Returns the total number of bytes consumed by files in the directory.
		/// </summary>
		public static long GetDirectorySizeBytes(string directory) {
			return GetDirectorySizeBytes(new DirectoryInfo(directory));
		}
		/// <summary>
		/// Sums file lengths at every depth. A missing directory throws instead of returning 0.
		/// </summary>
		private static long GetDirectorySizeBytes(DirectoryInfo dirInfo) {
			Debugging.Assert(dirInfo != null);
			if (!dirInfo.Exists) {
				string msg = string.Format(
				  "Cannot get size of directory '{0}' because it does not exist.",
				  dirInfo.FullName);
				throw new FileNotFoundException(msg, dirInfo.FullName);
			}
			long size = 0;
			FileInfo[] files = dirInfo.GetFiles();
			foreach (FileInfo fi in files) {
				size += fi.Length;
			}
			DirectoryInfo[] dirs = dirInfo.GetDirectories();
			foreach (DirectoryInfo subDirInfo in dirs) {
				size += GetDirectorySizeBytes(subDirInfo);
			}
			return size;
		}
		#endregion

		public static string MainModuleDirectory {
			get {
				string exePath = new FileInfo(
				  Process.GetCurrentProcess().MainModule.FileName).DirectoryName;
				// Ensures the result always ends in a backslash, ready for a file name to be
				// appended.
				if (exePath[exePath.Length - 1] != '\\') {
					exePath = exePath + '\\';
				}
				return exePath;
			}
		}


		#region file contents and names
		public static string ReadFileIntoString(string filePath) {
			string s = string.Empty;
			using (TextReader reader = new StreamReader(filePath)) {
				s = reader.ReadToEnd();
			}
			return s;
		}
		public static void WriteStringToFile(string filePath, string text) {
			using (TextWriter writer = new StreamWriter(filePath)) {
				writer.Write(text);
			}
		}
		/// <summary>
		/// The IndexOfAny pre-check skips the nine Replace calls for names that are already valid.
		/// "a:b?c" with "_" gives "a_b_c".
		/// </summary>
		public static string ReplaceInvalidFilenameCharactersWith(string fileName,
		  string replacementString) {
			if (fileName.IndexOfAny(new char[] { '\\', '/', ':', '*', '?', '\"', '<', '>', '|' }, 0) >= 0) {
				string[] invalidCharacters = new string[] { "\\", "/", ":", "*", "?", "\"", "<", ">", "|" };
				foreach (string invalidCharacter in invalidCharacters) {
					fileName = fileName.Replace(invalidCharacter, replacementString);
				}
			}
			return fileName;
		}
		#endregion
	}
}
