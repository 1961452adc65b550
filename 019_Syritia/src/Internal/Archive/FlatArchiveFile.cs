/*
 * A file entry whose contents live as a real file on disk: each read, write, rename, delete and
 * existence check combines folder and name into FullName, maps it through the archive's DiskPath
 * and calls System.IO.File. Name, folder and attributes are cached in fields, and folder is fixed
 * at construction, so a rename keeps the file in the same folder. The constructor that takes data
 * writes the disk file at once.
 */
using System.IO;
using Syritia.Archive;

namespace Syritia.Internal.Archive{
	internal class FlatArchiveFile : ArchiveFile, IArchiveFile, IArchiveObject{
		private readonly FlatArchive archive;
		private readonly string folder;
		private string name;
		private System.IO.FileAttributes attributes=System.IO.FileAttributes.Normal;

		public FlatArchiveFile(FlatArchive archive, string name, string folder) : base(archive){
			this.archive=archive;
			this.name=name;
			this.folder=folder;
			}

		public FlatArchiveFile(FlatArchive archive, string name, string folder, System.IO.FileAttributes attributes) : base(archive){
			this.archive=archive;
			this.name=name;
			this.folder=folder;
			this.attributes=attributes;
			}

		public FlatArchiveFile(FlatArchive archive, string name, string folder, System.IO.FileAttributes attributes, byte[] data) : base(archive){
			this.archive=archive;
			this.name=name;
			this.folder=folder;
			this.attributes=attributes;
			this.CreateItem(data);
			}

		public override string FullName{
			get{
				// For folder "docs" and name "a.txt" this gives "docs" joined to "a.txt" with the
				// platform separator; an empty folder yields just the name.
				return Path.Combine(this.folder, this.name);
				}
			}

		public override System.IO.FileAttributes Attributes{
			get{
				return this.attributes;
				}
			set{
				// Only the cached value changes here; the file on disk keeps its attributes until
				// UpdateFileData runs.
				this.attributes=value;
				}
			}

		public override IArchiveFolder Parent{
			get{
				return this.Root.GetFolder(this.folder);
				}
			}

		public override string FolderName{
			get{
				return this.folder;
				}
			}

		protected override string GetName(){
			return this.name;
			}

		protected override void RenameItem(string value){
			// The old path must be captured first, because FullName is derived from name.
			string oldPath=this.FullName;
			this.name=value;
			File.Move(this.archive.DiskPath(oldPath), this.archive.DiskPath(this.FullName));
			}

		protected override void RemoveItem(){
			File.Delete(this.archive.DiskPath(this.FullName));
			}

		public override Stream OpenRead(){
			return File.OpenRead(this.archive.DiskPath(this.FullName));
			}

		protected override void CreateItem(){
			// A new item starts as a zero-byte file.
			this.CreateItem(new byte[0]);
			}

		protected override void UpdateFileData(object data, System.IO.FileAttributes fileAttributes){
			// Disk first, then the field, so a failed SetAttributes leaves the cached value
			// matching the file.
			File.WriteAllBytes(this.archive.DiskPath(this.FullName), (byte[])data ?? new byte[0]);
			File.SetAttributes(this.archive.DiskPath(this.FullName), fileAttributes);
			this.attributes=fileAttributes;
			}

		protected override bool ExistsItem(){
			return File.Exists(this.archive.DiskPath(this.FullName));
			}

		private void CreateItem(byte[] data){
			// WriteAllBytes creates the file or overwrites an existing one.
			File.WriteAllBytes(this.archive.DiskPath(this.FullName), data);
			}
		}
	}
