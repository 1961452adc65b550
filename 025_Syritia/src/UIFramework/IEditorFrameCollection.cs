/*
 * Declares an untyped list of editor frames. It is marked Obsolete with the error flag set, so any
 * code that refers to it fails to compile. Beyond IList, it selects frames by document type or by
 * control, and it closes all frames or only the visible ones, reporting the result as a bool.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Syritia.Documents;

namespace Syritia.UIFramework
{
    [Obsolete("Use generic implementation instead", true)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IEditorFrameCollection : IList
    {
        //--------------------------------------------------------------------------------
        IList Select(string documentType);
        //--------------------------------------------------------------------------------
        IEditorFrame Select(Control control);
        //--------------------------------------------------------------------------------
        bool CloseAll();

        bool CloseAllVisible();
        //--------------------------------------------------------------------------------
    }
}
