using System.Drawing;

namespace Syritia.UIFramework
{
   /// <summary>
   /// Name and icon of one toolbox category. Both stay null until set.
   /// </summary>
   public  sealed class CategoryItem
    {
        private string name;
        private System.Drawing.Icon icon;

        /// <summary>
        /// Localized name of the category
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// The icon for the caregory
        /// </summary>
        public System.Drawing.Icon Icon
        {
            get { return icon; }
            // The icon is stored by reference. This class does not dispose it.
            set { icon = value; }
        }
        /// <summary>
        /// Plattformunabhänginger parameterloser ctor.
        /// </summary>
        public CategoryItem()
        {
        }
    }
}
