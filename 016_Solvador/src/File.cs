/*
 * Wraps file access in a fixed table of eight File slots shared by the whole process, with open,
 * read, write, seek and delete operations that report false or zero. Callers get a File from
 * GetFreeFileSlot, which reuses an unreserved slot object or creates one in the first empty
 * position. They later find it again by its one-based TableEntry through GetFileAtSlot.
 * IsAlreadyOpen scans the opened slots for a matching name. The three slot lookups each lock the
 * slot array itself.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace Solvador {
    [Obsolete("Please use class 'System.IO.File' instead")]
    public class File {
        public unsafe byte* FileName;            // Name of opened file
        public ushort TableEntry;     // Slot number of opened file (table entry number array offset + 1)
        public bool IsUsed;           // Is this file slot used (file opened)
        public bool IsReserved;       // Is this file slot reserved

        /// <summary>
        /// Table size. The ArrayShape on FileSlotList and the static constructor both use it, so
        /// changing it resizes both.
        /// </summary>
        [Managed] private const ushort nFileSlot = 8;

        [Managed]
        [ArrayShape(nFileSlot)]
        static File[] FileSlotList;

        [Managed]
        public File() { }

        /// <summary>
        /// Closes the file when the object is collected.
        /// </summary>
        [Managed]
        ~File() { Close(); }

        public unsafe bool Open(byte* pathName, ushort fileMode) { return false; }

        public unsafe int Read(void* buffer, uint offset, uint count) { return 0; }

        public unsafe int Write(void* buffer, uint offset, uint count) { return 0; }

        public int Seek(int offset, ushort origin) { return 0; }

        public int Tell() { return 0; }

        public bool Close() { return false; }

        public static unsafe bool Delete(byte* pathName) { return false; }

        // Slot find methods

        [Managed]
        static File() {
            FileSlotList = new File[nFileSlot];
        }

        [Managed]
        public static File GetFreeFileSlot() {
            File sl = null;
            bool first_free_found = false;
            lock (FileSlotList) {
                // Find first use able reserved File handle
                for (ushort i = 0; i < nFileSlot; i++) {
                    // A slot object that exists but is not reserved is taken first; a new File is
                    // created only if there is none.
                    sl = FileSlotList[i];
                    if (sl != null && !sl.IsReserved) {
                        sl.IsReserved = true;
                        first_free_found = true;
                        break;
                    }

                    // Clearing sl keeps the last reserved slot from being returned when the loop
                    // ends without a match.
                    sl = null;
                }

                if (!first_free_found) {
                    for (ushort i = 0; i < nFileSlot; i++) {
                        if (FileSlotList[i] == null) {
                            sl = new File();
                            // Stores the one-based number: index 2 gives TableEntry 3, which
                            // GetFileAtSlot maps back to index 2.
                            sl.TableEntry = (ushort)(i + 1);
                            sl.IsReserved = true;
                            FileSlotList[i] = sl;
                            break;
                        }
                    }
                }
            }
            // Null when all eight slots hold reserved objects.
            return sl;
        }

        [Managed]
        public static File GetFileAtSlot(ushort nTableEntry) {
            File fileHandle = null;
            lock (FileSlotList) {
                // The ushort is promoted to int, so entry 0 gives -1 and is rejected rather than
                // wrapping. Entries 1 to 8 map to indices 0 to 7, and an empty slot still yields
                // null.
                if (nTableEntry - 1 >= 0 && nTableEntry - 1 < nFileSlot) {
                    fileHandle = FileSlotList[nTableEntry - 1];
                }
            }
            return fileHandle;
        }

        [Managed]
        public static unsafe bool IsAlreadyOpen(byte* fileName) {
            bool b = false;
            lock (FileSlotList) {
                for (ushort i = 0; i < nFileSlot; i++) {
                    // Only slots marked IsUsed are compared, so a reserved but unopened slot never
                    // matches. A zero result from Helper.StrCmp counts as equal names.
                    if (FileSlotList[i] != null &&
                        FileSlotList[i].IsUsed &&
                        Helper.StrCmp(FileSlotList[i].FileName, fileName) == 0) {
                        b = true;
                        break;
                    }
                }
            }
            return b;
        }
    }


	/// <summary>
	/// Same fields and operations as File, but with no slot table and no finalizer.
	/// </summary>
	[Obsolete("Please use class 'System.IO.File' instead")]
	[Managed]
	public class File2xx {
		public unsafe byte* FileName;			// Name of opened file
		public ushort TableEntry;	// Slot number of opened file (table entry number array offset + 1)
		public bool IsUsed;			// Is this file slot used (file opened)
		public bool IsReserved;		// Is this file slot reserved

		public unsafe bool Open(byte* pathName, ushort fileMode) { return false; }

		public unsafe int Read(void* buffer, uint offset, uint count) { return 0; }

		public unsafe int Write(void* buffer, uint offset, uint count) { return 0; }

		public int Seek(int offset, ushort origin) { return 0; }

		public int Tell() { return 0; }

		public bool Close() { return false; }

		public static unsafe bool Delete(byte* pathName) { return false; }
	};
}
