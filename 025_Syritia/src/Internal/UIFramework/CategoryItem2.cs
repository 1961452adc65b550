/*
 * Stores a category's name and icon name as plain settable strings, both null until assigned.
 */
namespace Syritia.Internal.UIFramework
{
	public sealed class CategoryItem2
	{
		private string name;
		private string iconName;

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public string IconName
		{
			get { return iconName; }
			set { iconName = value; }
		}
	}
}
