/*
 * Provides toolbox categories and items for an editor frame that Initialize receives;
 * ContentChanged signals a change to that content.
 */
using System;
using System.Collections.Generic;

namespace Syritia.UIFramework {
    public interface IToolboxContentProvider {
        void Initialize(IEditorFrame2 editorFrame);
        IEnumerable<IToolboxContentCategory> Categories { get; }
        IEnumerable<ToolboxContentItem> Items { get; }

        event EventHandler<EventArgs> ContentChanged;
    }
}
