/*
 * Wraps one file on disk and moves it into and out of an archive with a single entry. ToArray
 * packs the file into memory through Zip, and ToString turns those bytes into Base64 text. Parse
 * and FromArray go the other way: they pass the bytes to Unzip, which writes the entry into a
 * folder and binds the new instance to the written file. The remaining static members delete files
 * by path and collect matching files from a directory tree, and they need no instance.
 */
namespace Syritia.Internal.ObjectStore.Common
{
	using System;
	using System.IO;
	using Syritia.Internal.Archive;

	public class FileObject
	{
        /// <summary>
		/// <see cref="System.IO.FileInfo"/> を取得します。
		/// </summary>
		private FileInfo file;

        /// <summary>
		/// <see cref="System.IO.FileInfo"/> の名前を取得します。
		/// </summary>
		public string Name
		{
			get
			{
				// When no file is bound, as after Parse with null or empty text, this returns null
				// instead of throwing; FullName and Exists follow the same rule.
				if (this.file == null)
				{
					return null;
				}
				else
				{
					return this.file.Name;
				}
			}
		}

		/// <summary>
		/// <see cref="System.IO.FileInfo"/> の 名前を含む完全パスを取得します。
		/// </summary>
		public string FullName
		{
			get
			{
				if (this.file == null)
				{
					return null;
				}
				else
				{
					return this.file.FullName;
				}
			}
		}

		/// <summary>
		/// ファイルが存在しているか取得します。
		/// </summary>
		public bool Exists
		{
			get
			{
				if (this.file == null)
				{
					return false;
				}
				else
				{
					return this.file.Exists;
				}
			}
		}

        /// <summary>
        /// <see cref="FileInfo"/> は Null かもしれません。
        /// </summary>
        private FileObject()
        {
        }

        /// <summary>
        /// 新しいインスタンスを初期化し、指定したパスのファイルを設定します。
        /// </summary>
		public FileObject(string file)
		{
			this.file = new FileInfo(file);
		}

        /// <summary>
        /// 新しいインスタンスを初期化し、指定した情報のファイルを設定します。
        /// </summary>
		public FileObject(FileInfo file)
		{
			this.file = file;
		}

        /// <summary>
		/// 現在のインスタンスを Base64 文字列に変換します。
		/// </summary>
		public override string ToString()
		{
			return Converter.ToBase64String(this.ToArray());
		}

        /// <summary>
        /// 現在のファイルを圧縮してバイト配列に変換します。
        /// </summary>
        public byte[] ToArray()
        {
            byte[] buffer;
            // A missing file, or no bound file, gives an empty array instead of an archive, so a
            // zero-length result means there was nothing to pack.
            if (this.file != null && this.file.Exists)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    this.Zip(stream);
                    buffer = stream.ToArray();
                }
            }
            else
            {
                return new byte[0];
            }
            return buffer;
        }

		/// <summary>
        /// 指定した文字列を<see cref="System.IO.Path.GetTempPath"/>で取得できるパスへエクスポートします。
		/// </summary>
		public static FileObject Parse(string text)
		{
            // The temporary folder becomes the extraction target, and Unzip opens the output with
            // FileMode.Create, so an existing file there with the entry's name is replaced.
            return Parse(text, Path.GetTempPath());
        }

		/// <summary>
		/// 指定した文字列を指定したパスへエクスポートします。
		/// </summary>
		public static FileObject Parse(string text, string path)
		{
            FileObject file = new FileObject();
            // Null or empty text skips extraction, so the returned instance has no file: Name is
            // null and Exists is false.
            if (text != null && text.Length > 0)
            {
                using (MemoryStream stream = new MemoryStream(Converter.FromBase64String(text)))
                {
                    file.Unzip(stream, path);
                }
            }
            return file;
        }

        /// <summary>
        /// 指定したバイト配列を<see cref="System.IO.Path.GetTempPath"/>で取得できるパスへエクスポートします。
        /// </summary>
        /// <param name="buffer"> バイト配列 </param>
        public static FileObject FromArray(byte[] buffer)
        {
            return FromArray(buffer, Path.GetTempPath());
        }

        /// <summary>
        /// 指定したバイト配列を指定したパスへエクスポートします。
        /// </summary>
        /// <param name="buffer"> バイト配列 </param>
        public static FileObject FromArray(byte[] buffer, string path)
        {
            FileObject file = new FileObject();
            // A null buffer makes the MemoryStream constructor throw ArgumentNullException; unlike
            // Parse, an empty buffer is still handed to Unzip.
            using (MemoryStream stream = new MemoryStream(buffer))
            {
                file.Unzip(stream, path);
            }
            return file;
        }

        /// <summary>
		/// ファイルを削除します。
		/// </summary>
		public void Delete()
		{
			if (this.file != null && this.file.Exists)
			{
				this.file.Delete();
			}
		}

		/// <summary>
		/// ファイルを削除します。
		/// </summary>
		public void Delete(bool ignoreReadOnly)
		{
			if (this.file != null && this.file.Exists)
			{
				// The read-only flag is cleared first only when ignoreReadOnly is set; otherwise
				// FileInfo.Delete throws UnauthorizedAccessException for a read-only file. The
				// parameterless overload never clears the flag.
				if ((this.file.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly && ignoreReadOnly)
				{
					this.file.Attributes = this.file.Attributes & ~FileAttributes.ReadOnly;
				}
				this.file.Delete();
			}
		}

		/// <summary>
		/// 指定したパスのファイルを削除します。
		/// </summary>
		public static void Delete(string path)
		{
			Delete(path, false);
		}

		/// <summary>
		/// 指定したパスのファイルを削除します。
		/// </summary>
		public static void Delete(string path, bool ignoreReadOnly)
		{
			// Works on a fresh FileInfo, so it needs no FileObject, and a path that does not exist
			// is skipped without error.
			FileInfo file = new FileInfo(path);
			if (file.Exists)
			{
				if ((file.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly && ignoreReadOnly)
				{
					file.Attributes = file.Attributes & ~FileAttributes.ReadOnly;
				}
				file.Delete();
			}
		}

        /// <summary>
		/// 指定したディレクトリ内のファイルをすべて取得します。
		/// </summary>
		/// <param name="dir"> 検索の開始位置となるディレクトリ。 </param>
		/// <param name="searchPattern">
		/// マスク文字 (* および ?)を含む
		/// <see cref="System.IO.DirectoryInfo.GetFiles(string)"/>
		/// メソッドにある検索パターン。
		/// </param>
		/// <returns>指定したディレクトリ内のファイル一覧。</returns>
		public static FileInfo[] Find(DirectoryInfo dir, string searchPattern)
		{
			if (dir == null)
			{
				throw new ArgumentNullException("dir");
			}
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			// A directory that does not exist yields an empty array rather than an exception.
			if (dir.Exists)
			{
				Find(dir, searchPattern, list);
			}
			return (FileInfo[])list.ToArray( typeof( FileInfo ) );
		}

		/// <summary>
		/// Searches depth first and applies the pattern in every directory, adding a directory's
		/// matches before those of its subdirectories. For root/a.txt and root/sub/b.txt with
		/// pattern *.txt, the result is a.txt, then b.txt.
		/// </summary>
		private static void Find(DirectoryInfo dir, string searchPattern, System.Collections.ArrayList matches)
		{
			if (dir.Exists)
			{
				FileInfo[] files = dir.GetFiles(searchPattern);
				if (files.Length != 0)
				{
					matches.AddRange(files);
				}
				DirectoryInfo[] dirs = dir.GetDirectories();
				foreach (DirectoryInfo subDir in dirs)
				{
					Find(subDir, searchPattern, matches);
				}
			}
		}

		/// <summary>
		/// Stores the file as the only entry under its bare Name, without folders, and copies it
		/// through a 4096-byte buffer. CloseEntry ends that entry and Finish ends the archive, and
		/// both run before ToArray copies the memory stream.
		/// </summary>
		private void Zip(Stream stream)
		{
			ArchiveOutputStream os = new ArchiveOutputStream(stream);
			FileStream ins = this.file.OpenRead();
			ArchiveEntry entry = new ArchiveEntry(this.file.Name);
			os.PutNextEntry(entry);
			byte[] buffer = new byte[4096];
			int length;
			while ((length = ins.Read(buffer, 0, buffer.Length)) > 0)
			{
				os.Write(buffer, 0, length);
			}
			ins.Close();
			os.CloseEntry();
			os.Finish();
		}

        private void Unzip(Stream stream, string path)
        {
            ArchiveInputStream inputStream = new ArchiveInputStream(stream);
            // Only the first entry is read; later entries in the stream are not touched.
            string name = inputStream.NextEntry().Name;
            string target = System.IO.Path.GetFullPath(System.IO.Path.Combine(path, name));
            // The base folder is made absolute and given a trailing separator so the prefix test
            // matches whole folder names. With base /tmp, a target /tmpx/a is refused because it
            // does not start with /tmp/. An empty path stands for the current directory.
            string baseDir = System.IO.Path.GetFullPath(path.Length == 0 ? "." : path);
            if (!baseDir.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                baseDir += System.IO.Path.DirectorySeparatorChar;
            }
            // An entry name such as ../a.txt resolves outside the folder and is refused with
            // InvalidDataException before anything is written; the comparison ignores case.
            if (!target.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidDataException("The archive entry name does not resolve to a location inside the target folder.");
            }
            // This rebinding is what gives Parse and FromArray their file, and FileMode.Create
            // below replaces any existing file at that path.
            this.file = new FileInfo(target);

            FileStream outputStream = this.file.Open(FileMode.Create, FileAccess.Write);
            byte[] buffer = new byte[4096];
            int length;
            while ((length = inputStream.Read(buffer, 0, buffer.Length)) > 0)
            {
                outputStream.Write(buffer, 0, length);
            }
            outputStream.Close();
            inputStream.Close();
        }
	}
}
