/*
 * Enumerates seven command kinds; the last four members are aliases that reuse the values 0, 1, 1
 * and 2.
 */
namespace Syritia.UIFramework {
	public enum CommandType {
		Standard = 0,
		CollectionProxy = 1,
		CollectionParent = 2,
		UserControl = 3,
		DynamicUI = 4,
		Toggle = 5,
		Invisible = 6,
		Command = Standard,
		CollectionCommand = CollectionProxy,
		DynamicTopParentCollection = CollectionProxy,
		ParentCollection = CollectionParent
	}
}
