/*
 * Wraps one directory and turns its whole tree into a zip archive and back, as a file on disk, a
 * byte array or a Base64 string, and adds static helpers that delete, copy and move directory
 * trees recursively. Zipping first collects every file into a flat list with GetFiles, then Zip
 * names each entry by its path relative to the wrapped directory. Unzipping takes the wrapped
 * directory from the first entry's top segment, clears it if it exists, then writes each entry
 * through GetEntryPath. That method rejects any entry whose name resolves outside the destination.
 */
using System;
using System.IO;
using System.Collections;
using Syritia.Internal.Zip;

namespace Syritia.Internal.ObjectStore.Common
{
	public class DirectoryObject
	{
		/// <summary>
		/// Stays null when an instance comes from the private constructor and no archive entry was
		/// read, as with Parse on an empty string; Name, FullName and Exists check for this.
		/// </summary>
		private DirectoryInfo directoryInfo;

		public string Name
		{
			get
			{
				if(directoryInfo == null)
				{
					return null;
				}

				return directoryInfo.Name;
			}
		}

		public string FullName
		{
			get
			{
				if(directoryInfo == null)
				{
					return null;
				}

				return directoryInfo.FullName;
			}
		}

		public bool Exists
		{
			get
			{
				if(directoryInfo == null)
				{
					return false;
				}

				return directoryInfo.Exists;
			}
		}

		/// <summary>
		/// Used only by the factory methods, which let Unzip set directoryInfo from the archive.
		/// </summary>
		private DirectoryObject()
		{
		}

		public DirectoryObject(string dir)
		{
			directoryInfo = new DirectoryInfo(dir);
		}

		public DirectoryObject(DirectoryInfo dir)
		{
			directoryInfo = dir;
		}

		/// <summary>
		/// Parse(ToString()) extracts the same tree again, under the temp folder by default.
		/// </summary>
		public override string ToString()
		{
			return Syritia.Converter.ToBase64String(ToArray());
		}

		public void Zip(FileInfo zipFile)
		{
			if(zipFile == null)
			{
				throw new ArgumentNullException("zipFile");
			}

			// A missing directory returns early, so no zip file is created at all.
			if(!directoryInfo.Exists)
			{
				return;
			}
			
			// FileMode.Create truncates an existing archive file of that name.
			FileStream fs = zipFile.Open(FileMode.Create, FileAccess.ReadWrite);

			try
			{
				ArrayList list = new ArrayList();
				GetFiles(directoryInfo, list);

				Zip(fs, list);

			}
			finally
			{
				fs.Close();
			}
		}

		public byte[] ToArray()
		{
			if(!directoryInfo.Exists)
			{
				return new byte[0];
			}

			ArrayList list = new ArrayList();
			GetFiles(directoryInfo, list);

			MemoryStream ms = new MemoryStream();

			Zip(ms, list);

			// Zip ends with Finish rather than closing the stream, so the buffer can still be read
			// here before ms is closed.
			byte[] buffer = ms.ToArray();
			ms.Close();
			ms = null;
			list = null;

			return buffer;
		}

		/// <summary>
		/// The returned object wraps the folder named by the first entry's top segment under
		/// destination, or no folder if the archive is empty.
		/// </summary>
		static public DirectoryObject Unzip(FileInfo zipFile, DirectoryInfo destination)
		{
			if(zipFile == null)
			{
				throw new ArgumentNullException("zipFile");
			}

			if(destination == null)
			{
				throw new ArgumentNullException("destination");
			}

			DirectoryObject obj = new DirectoryObject();

			FileStream fs = zipFile.OpenRead();

			try
			{
				obj.Unzip(fs, destination.FullName);
			}
			finally
			{
				fs.Close();
			}

			return obj;
		}

		public static DirectoryObject Parse(string s)
		{
			return Parse(s, Path.GetTempPath());
		}

		public static DirectoryObject Parse(string s, string path)
		{
			DirectoryObject obj = new DirectoryObject();

			// A null or empty string gives an object with no directory, whose Exists is false.
			if((s != null) && (s.Length > 0))
			{
				byte[] buffer = Syritia.Converter.FromBase64String(s);

				MemoryStream ms = new MemoryStream(buffer);
				obj.Unzip(ms, path);
				ms.Close();
			}

			return obj;
		}

		public static DirectoryObject FromArray(byte[] buffer)
		{
			return FromArray(buffer, Path.GetTempPath());
		}

		public static DirectoryObject FromArray(byte[] buffer, string path)
		{
			DirectoryObject obj = new DirectoryObject();

			MemoryStream ms = new MemoryStream(buffer);
			obj.Unzip(ms, path);
			ms.Close();

			return obj;
		}

		public void Delete()
		{
			Delete(directoryInfo, false);
		}

		public void Delete(bool ignoreReadOnly)
		{
			Delete(directoryInfo, ignoreReadOnly);
		}

		public static void Delete(string path)
		{
			Delete(new DirectoryInfo(path), false);
		}

		public static void Delete(string path, bool ignoreReadOnly)
		{
			Delete(new DirectoryInfo(path), ignoreReadOnly);
		}

		public static void Delete(DirectoryInfo dir)
		{
			Delete(dir, false);
		}

		/// <summary>
		/// Works depth first: files, then child folders, then the folder itself, so dir.Delete()
		/// only meets an empty folder. Read-only flags are cleared only when ignoreReadOnly is
		/// true; otherwise they are left in place.
		/// </summary>
		public static void Delete(DirectoryInfo dir, bool ignoreReadOnly)
		{
			if(dir == null)
			{
				throw new ArgumentNullException("dir");
			}

			if(!dir.Exists)
			{
				return;
			}

			// Delete the files
			FileInfo[] files = dir.GetFiles();
			for(int i = 0; i < files.Length; ++i)
			{
				if(IsReadOnly(files[i]))
				{
					if(ignoreReadOnly)
					{
						MakeWritable(files[i]);
					}
				}

				files[i].Delete();
			}

			// Now the files in the child directories
			DirectoryInfo[] dirs = dir.GetDirectories();
			foreach(DirectoryInfo childDir in dirs)
			{
				Delete(childDir, ignoreReadOnly);
			}

			// Lets check to see if this directory is read only
			// (the default of .NET)
			if(IsReadOnly(dir))
			{
				if(ignoreReadOnly)
				{
					MakeWritable(dir);
				}
			}

			dir.Delete();
		}

		/// <summary>
		/// Copies the source folder itself, not just its contents: Copy("C:\a\src", "D:\b") fills
		/// D:\b\src. CopyFiles instead copies contents straight into destination.
		/// </summary>
		public static void Copy(string source, string destination)
		{
			DirectoryInfo srcDir = new DirectoryInfo(source);

			CopyFiles(srcDir, new DirectoryInfo(Path.Combine(destination, srcDir.Name)));
		}
		
		public static void Copy(DirectoryInfo source, DirectoryInfo destination)
		{
			if(source == null)
			{
				throw new ArgumentNullException("source");
			}

			if(destination == null)
			{
				throw new ArgumentNullException("destination");
			}

			CopyFiles(source, new DirectoryInfo(Path.Combine(destination.FullName, source.Name)));
		}

		public static void Move(string source, string destination)
		{
			MoveDirectory(new DirectoryInfo(source), new DirectoryInfo(destination));
		}

		public static void CopyFiles(string source, string destination)
		{
			CopyFiles(new DirectoryInfo(source), new DirectoryInfo(destination));
		}

		public static void CopyFiles(DirectoryInfo source, DirectoryInfo destination)
		{
			if(source == null)
			{
				throw new ArgumentNullException("source");
			}

			if(destination == null)
			{
				throw new ArgumentNullException("destination");
			}

			if(!source.Exists)
			{
				return;
			}

			if(!destination.Exists)
			{
				destination.Create();
			}

			// Get the files in the source
			FileInfo[] files = source.GetFiles();
			int i;
			for(i = 0; i < files.Length; i++)
			{
				// Existing files are overwritten, and files found only in the destination are
				// kept.
				files[i].CopyTo(Path.Combine(destination.FullName, files[i].Name), true);
			}

			// Copy any subdirs
			DirectoryInfo[] dirs = source.GetDirectories();
			for(i = 0; i < dirs.Length; ++i)
			{
				CopyFiles(dirs[i], new DirectoryInfo(Path.Combine(destination.FullName, dirs[i].Name)));
			}
		}

		private void Zip(Stream stream, IList files)
		{
			// One 4 KB buffer is reused for every file in the list.
			byte[] buffer = new byte[4 * 1024];


			ZipOutputStream zipOutput = new ZipOutputStream(stream);

			try
			{
				zipOutput.SetLevel(7);

				foreach(FileInfo file in files)
				{
					FileStream fs = file.OpenRead();

					try
					{
						// we need to convert the absolute filepath into a relative one
						Uri baseUri = new Uri(this.directoryInfo.FullName);
						Uri fileUri = new Uri(file.FullName);

						Uri relUri = baseUri.MakeRelativeUri(fileUri);

						// UnescapeDataString undoes URI escaping, such as %20 for a space, so
						// entry names match the real file names.
						ZipEntry ze = new ZipEntry(Uri.UnescapeDataString(relUri.ToString()));
						zipOutput.PutNextEntry(ze);

						int read;

						while((read = fs.Read(buffer, 0, buffer.Length)) > 0)
						{
							zipOutput.Write(buffer, 0, read);
						}

						zipOutput.CloseEntry();
					}
					finally
					{
						fs.Close();
					}
				}
			}
			finally
			{
				zipOutput.Finish();
			}
		}

		/// <summary>
		/// Uncompress into the given path, wipe out the existing directory first
		/// </summary>
		private void Unzip(Stream stream, string path)
		{
			ZipInputStream zipInput = new ZipInputStream(stream);

			try
			{
				ZipEntry entry = zipInput.NextEntry();
				if (entry == null)
				{
					return;
				}

				// Every entry is expected to share this first segment. Delete with ignoreReadOnly
				// true then clears any earlier copy, read-only files included.
				directoryInfo = new DirectoryInfo(GetEntryPath(path, entry.Name.Split('/', '\\')[0]));

				if (directoryInfo.Exists)
				{
					Delete(directoryInfo.FullName, true);
				}

				do
				{
					string name = entry.Name;
					// Folder entries are skipped, because folders are created from file paths
					// below. In a do-while, continue still runs the loop condition, so the next
					// entry is fetched.
					if (name.EndsWith("/"))
					{
						continue;
					}

					FileInfo file = new FileInfo(GetEntryPath(path, name));
			
					if (!file.Directory.Exists)
					{
						file.Directory.Create();
					}

					FileStream fs = file.Create();
					try
					{
						byte[] buffer = new byte[4 * 1024];
						int read;

						// Read returns bytes of the current entry only, ending with 0 at the entry
						// boundary.
						while((read = zipInput.Read(buffer, 0, buffer.Length)) > 0)
						{
							fs.Write(buffer, 0, read);
						}
					}
					finally
					{
						fs.Close();
					}
				}
				while ((entry = zipInput.NextEntry()) != null);
			}
			finally
			{
				zipInput.Close();
				zipInput = null;
			}
		}

		/// <summary>
		/// An empty basePath resolves against the current directory. The root gets a trailing
		/// separator so the prefix test cannot match a sibling, such as C:\tmp2 for root C:\tmp.
		/// Names like "../x" or "" (the root itself) throw.
		/// </summary>
		private static string GetEntryPath(string basePath, string name)
		{
			string root = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? Directory.GetCurrentDirectory() : basePath);
			if(!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
			{
				root += Path.DirectorySeparatorChar;
			}

			string target = Path.GetFullPath(Path.Combine(root, name));
			if(!target.StartsWith(root, StringComparison.OrdinalIgnoreCase) || target.Length <= root.Length)
			{
				throw new InvalidDataException("Archive entry '" + name + "' lies outside the destination folder.");
			}

			return target;
		}

		private void GetFiles(DirectoryInfo dir, IList list)
		{
			// Get the files in the source
			FileInfo[] files = dir.GetFiles();
			foreach(FileInfo file in files)
			{
				list.Add(file);
			}

			// Get any subdirectories
			DirectoryInfo[] subDirs = dir.GetDirectories();
			foreach(DirectoryInfo subDir in subDirs)
			{
				GetFiles(subDir, list);
			}
		}

		/// <summary>
		/// On the same volume the source folder is moved into destination under its own name, after
		/// any existing folder of that name is removed. Across volumes its contents are copied
		/// straight into destination and the source is then deleted.
		/// </summary>
		private static void MoveDirectory(DirectoryInfo source, DirectoryInfo destination)
		{
			if(!source.Exists)
			{
				return;
			}

			if(!destination.Exists)
			{
				destination.Create();
			}

			if(source.Root.FullName == destination.Root.FullName)
			{
				// Lets remove the previous directory if it exists
				// The MoveTo() method only moves to new directories
				string prevDir = Path.Combine(destination.FullName, source.Name);
				if(Directory.Exists(prevDir) == true)
				{
					// The folder is deleted without clearing read-only flags.
					Delete(new DirectoryInfo(prevDir));
				}

				source.MoveTo(prevDir);
			}
			else
			{
				CopyFiles(source, destination);
				Delete(source);
			}
		}

		private static bool IsReadOnly(FileSystemInfo file)
		{
			// The result is true only when the ReadOnly bit is set, whatever other attributes are
			// present.
			return (file.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
		}

		private static void MakeWritable(FileSystemInfo file)
		{
			// Clears just the ReadOnly bit and keeps all other attributes.
			file.Attributes &= ~FileAttributes.ReadOnly;
		}
	}
}
