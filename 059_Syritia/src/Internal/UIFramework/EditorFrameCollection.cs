/*
 * Keeps the editor frames in a list and adds bulk closing on top of the plain collection members.
 * Each bulk close asks the framework's matching check once, then calls Close on each chosen frame.
 * Each Close runs its own per-editor check and may remove the frame from the list while the loop
 * is running.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syritia.UIFramework;

namespace Syritia.Internal.UIFramework
{
    internal class EditorFrameCollection : ICollection<EditorFrame>
    {
        private readonly List<EditorFrame> editorList = new List<EditorFrame>();
        private WpfUIFramework uiFramework;

        internal EditorFrameCollection(WpfUIFramework uiFramework)
        {
            this.uiFramework = uiFramework;
        }

        #region ICollection<EditorFrame> Members

        public void Clear()
        {
            this.editorList.Clear();
        }

        public bool IsReadOnly
        {
            get
            {
                return ((IList)this.editorList).IsReadOnly;
            }
        }

        public void CopyTo(System.Array array, int index)
        {
            // Copies through a snapshot array, so the target can be any Array whose element type
            // accepts EditorFrame.
            this.editorList.ToArray().CopyTo(array, index);
        }

        public int Count
        {
            get
            {
                return this.editorList.Count;
            }
        }

        public bool IsSynchronized
        {
            get
            {
                return ((ICollection)this.editorList).IsSynchronized;
            }
        }

        public object SyncRoot
        {
            get
            {
                return ((ICollection)this.editorList).SyncRoot;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return this.editorList.GetEnumerator();
        }

        public void Add(EditorFrame item)
        {
            this.editorList.Add(item);
        }

        public bool Contains(EditorFrame item)
        {
            return this.editorList.Contains(item);
        }

        public void CopyTo(EditorFrame[] array, int arrayIndex)
        {
            this.editorList.CopyTo(array, arrayIndex);
        }

        public bool Remove(EditorFrame item)
        {
            return this.editorList.Remove(item);
        }

        #endregion

        #region IEnumerable<EditorFrame> Members

        IEnumerator<EditorFrame> IEnumerable<EditorFrame>.GetEnumerator()
        {
            return this.editorList.GetEnumerator();
        }

        #endregion

        #region Close

        /// <summary>
        /// Closes all editors.
        /// </summary>
        /// <returns><b>True</b> if closing of the editors was succesful, or <b>False</b> if the closing was cancelled.</returns>
        public bool CloseAll()
        {
            // If the framework check refuses, no frame is closed and false is returned.
            bool success = uiFramework.CheckForClosingAllEditors();
            if (success)
            {
                // Walks from the end so that a frame removed from the list by its own Close does
                // not shift the indices still to be visited. The &= operator does not
                // short-circuit, so one refusing frame makes the result false but the remaining
                // frames are still closed.
                for (int index = this.editorList.Count - 1; index >= 0; index--)
                {
                    IEditorFrame frame = this.editorList[index];
                    success &= frame.Close();
                }
            }

            return success;
        }

        /// <summary>
        /// Closes all editors except of the specified one.
        /// </summary>
        public bool CloseAllButThis(EditorFrame thisFrame)
        {
            bool success = uiFramework.CheckForClosingAllButThisEditor(thisFrame);
            if (success)
            {
                for (int index = this.editorList.Count - 1; index >= 0; index--)
                {
                    IEditorFrame frame = this.editorList[index];
                    // Hidden frames and the given frame stay open; EditorFrame does not override
                    // Equals, so this is a reference comparison.
                    if(frame.IsVisible && !frame.Equals(thisFrame))
                    {
                        success &= frame.Close();
                    }
                } 
            }

            return success;
        }

        /// <summary>
        /// Closes all visible editors.
        /// </summary>
        /// <returns>
        /// <b>True</b>, if closing was successful, or <b>False</b>, if it was not successful.
        /// </returns>
        public bool CloseAllVisible()
        {
            bool result = true;

            // The visible frames are captured before any Close, so removals during the loop cannot
            // disturb the enumeration, and one frame's result does not stop the next frame from
            // closing.
            var visibleEditors = (from editorFrame in this.editorList
                                  where editorFrame.IsVisible
                                  select editorFrame).ToList();

            // The check runs after the snapshot is taken; when it refuses, nothing is closed and
            // false is returned.
            bool success = this.uiFramework.CheckForClosingAllVisibleEditors();

            if (success)
            {
                foreach (EditorFrame editorFrame in visibleEditors)
                {
                    if (editorFrame.Close() == false)
                    {
                        result = false;
                    }
                }
            }
            else
            {
                result = false;
            }

            return result;
        }
        #endregion
    }
}
