/*
 * Carries one toolbox entry: name, description, icon name, categories, help URI text and a
 * DragDropObject. The constructor sets every value once without checking any argument, and the
 * private setters keep them fixed afterwards.
 */
using System.Collections.Generic;

namespace Syritia.UIFramework
{
    public class ToolboxContentItem
    {
        public ToolboxContentItem(string name, string description, string iconName, IEnumerable<string> categories, string helpUriString, object dragDropObject)
        {
            Name = name;
            Description = description;
            IconName = iconName;
            Categories = categories;
            HelpUriString = helpUriString;
            DragDropObject = dragDropObject;
        }

        public string Name { get; private set; }
        public string IconName { get; private set; }
        public string Description { get; private set; }
        public IEnumerable<string> Categories { get; private set; }
        public object DragDropObject { get; private set; }
        public string HelpUriString { get; private set; }
    }
}
