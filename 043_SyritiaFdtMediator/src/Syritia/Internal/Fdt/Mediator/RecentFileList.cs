/*
 * Keeps a most-recently-used list of file paths, newest at index 0, and raises RecentFilesChanged
 * after every add, remove or limit change, handing the live list and limit to handlers. A limit of
 * 0 is stored as uint.MaxValue, so there is no limit. Only paths of files that exist are added,
 * and adding a path already present moves it to the front.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syritia.Fdt.Mediator;
using Syritia.Fdt.Mediator.Configuration;

namespace Syritia.Internal.Fdt.Mediator
{
	public class RecentFileList : IRecentFileList
	{
		#region Event Handling for RecentFilesChanged
		private EventHandler<RecentFilesChangedEventArgs> recentFilesChanged;
		
		public event EventHandler<RecentFilesChangedEventArgs> RecentFilesChanged
		{
			add 
			{
				recentFilesChanged += value;
			}
			remove 
			{
				recentFilesChanged -= value;
			}
		}
		#endregion
		
		
		#region local variables
		private const int DefaultListLength = 10;
		private readonly List<string> recentFiles;
		private uint maxListLength;
		#endregion
		
		
		#region Public Methods and Properties
		/// <summary>
		/// Returns the live list, so changes made through it raise no RecentFilesChanged.
		/// </summary>
		public IList<string> RecentFiles
		{
			get 
			{
				return recentFiles;
			}
		}

        /// <summary>
        /// Note: If 0 is given, Maximum of uint is set as maxListLength.
        /// </summary>
		public uint MaxListLength
		{
			set 
			{
				maxListLength = (value == 0) ? uint.MaxValue : value;
				// 0 is mapped to uint.MaxValue before trimming, so no limit means nothing is trimmed.
				if (recentFiles.Count > maxListLength)
				{
					if(value == 0)
					{
						maxListLength = uint.MaxValue;
					}
					else
					{
						maxListLength = value;
					}
					// Entries past the limit are dropped from the end; for example, 12 entries and
					// a limit of 10 give a difference of 2, and index 10 is removed twice.
					int diffToMaxListLength = recentFiles.Count - (int)maxListLength;
					if (diffToMaxListLength > 0)
					{
						for (int i = 0; i < diffToMaxListLength; i++)
						{
							int index = (int)maxListLength;
							recentFiles.RemoveAt(index);
						}
					}
				}
				// Raised even when nothing was trimmed.
				OnRecentFilesChanged();
			}
			get
			{
				return maxListLength;
			}
		}
		#endregion
		
		
		#region Constructors
		public RecentFileList()
		{
			recentFiles = new List<string>(DefaultListLength);
			maxListLength = DefaultListLength;
		}

        /// <summary>
        /// Note: If 0 is given as maxListLength, Maximum of uint is set.
        /// </summary>
		public RecentFileList(IList<RecentFileListEntryConfiguration> recentFileListEntryConfigurations, uint maxListLength)
		{
			recentFiles = new List<string>(DefaultListLength);
            
            if (maxListLength == 0)
            {
                this.maxListLength = uint.MaxValue;
            }
            else
            {
                this.maxListLength = maxListLength;
            }

			if (recentFileListEntryConfigurations != null && recentFileListEntryConfigurations.Count > 0)
			{
				// Entries are taken in the given order without checking for duplicates, existing
				// files or the limit.
				foreach (RecentFileListEntryConfiguration entry in recentFileListEntryConfigurations)
				{
					recentFiles.Add(entry.RecentFileEntry);
				}
			}
			else
			{
				// The initial capacity is capped at the default length.
				recentFiles = new List<string>((int)Math.Min(this.maxListLength, DefaultListLength));
			}
		}
		#endregion
		

		#region Methods for File Handling
		public void AddFileEntry(String filePath)
		{
			// only add files which exists
			if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath) == true)
			{
				if (this.recentFiles.Contains(filePath) == true)
				{
					this.recentFiles.Remove(filePath);
				}
				// Makes room by dropping the oldest entry; for example, with a limit of 3, [a, b,
				// c] plus d gives [d, a, b], while adding b gives [b, a, c] because b is removed
				// first and the count falls below the limit.
				if (this.recentFiles.Count == this.maxListLength)
				{
					this.recentFiles.RemoveAt((int)maxListLength - 1);
				}
				this.recentFiles.Insert(0, filePath);
			}
			// Raised even when the path was empty or the file did not exist and the list is
			// unchanged.
			OnRecentFilesChanged();
		}
		
		public void RemoveFileEntry(String filePath)
		{
            // Null paths and paths of zero or one character are ignored; matching is
            // case-sensitive, as in List.Contains.
            if (filePath != null && filePath.Length > 1)
            {
                if (this.recentFiles.Contains(filePath) == true)
                {
                    this.recentFiles.Remove(filePath);
                }
            }
			OnRecentFilesChanged();
		}
		
		public bool ContainsFileEntry(string filePath)
		{
            bool res = false;

            if (this.recentFiles.Contains(filePath) == true)
            {
                res = true;
            }

            return res;
		}
		
		public string[] ToArray()
		{
            string[] res = null;

            if (this.recentFiles != null)
            {
                // Returns a copy, so later changes to the list do not show in it.
                res = this.recentFiles.ToArray();
            }
		
            return res;
        }


		protected void OnRecentFilesChanged()
		{
			if(this.recentFilesChanged != null)
			{
				this.recentFilesChanged(this, new RecentFilesChangedEventArgs(this.recentFiles, this.maxListLength));
			}
		}
		#endregion
	}
}
