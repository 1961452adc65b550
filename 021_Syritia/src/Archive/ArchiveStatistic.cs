namespace Syritia.Archive {
	/// <summary>
	/// Statistical informations about an archive.
	/// </summary>
	public class ArchiveStatistic {
		private int originalLength;
		private int compressedLength;
		private int files;
		private int folders;

		/// <summary>
		/// Gets the original data length in bytes.
		/// </summary>
		public int OriginalLength {
			get { return originalLength; }
		}

		/// <summary>
		/// Gets the compressed length in bytes.
		/// </summary>
		public int CompressedLength {
			get { return compressedLength; }
		}

		/// <summary>
		/// Gets the ratio in percent.
		/// </summary>
		/// <remarks>
		/// This value shows the compression performance of an archive file. A low value means a good performance.
		/// </remarks>
		public int Ratio {
			get {
				if (originalLength > 0) {
					// This is the percentage saved, not the size ratio: 1000 bytes compressed to
					// 250 gives 100 - 25 = 75. The double arithmetic avoids int overflow in
					// compressedLength * 100, and the cast truncates.
					return 100 - (int)(compressedLength * 100.0 / originalLength);
				}

				// A zero or negative original length returns 0 instead of dividing by zero.
				return 0;
			}
		}

		/// <summary>
		/// Gets the number of files.
		/// </summary>
		public int Files {
			get { return files; }
		}

		/// <summary>
		/// Gets the number of folders.
		/// </summary>
		public int Folders {
			get { return folders; }
		}

		public ArchiveStatistic(int originalLength, int compressedLength) {
			this.originalLength = originalLength;
			this.compressedLength = compressedLength;
			// This overload describes a single file, so files is 1 and folders stays 0.
			this.files = 1;
		}

		public ArchiveStatistic(int originalLength, int compressedLength, int files, int folders) {
			this.originalLength = originalLength;
			this.compressedLength = compressedLength;
			this.folders = folders;
			this.files = files;
		}
	}
}
