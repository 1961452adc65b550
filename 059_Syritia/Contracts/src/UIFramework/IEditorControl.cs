namespace Syritia.UIFramework
{
    using System;

    /// <summary>
    /// The control of an editor that has changes to save; an editor frame offers it as a service.
    /// </summary>
    public interface IEditorControl
    {
        /// <summary>Gets whether the editor has unsaved changes.</summary>
        bool IsModified { get; }

        /// <summary>Raised when <see cref="IsModified"/> changed.</summary>
        event EventHandler IsModifiedChanged;

        /// <summary>Tells the editor that its content was saved (or dropped).</summary>
        void NotifyContentPersistent();
    }
}
