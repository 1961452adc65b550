/*
 * Describes a watchable variable as a tree. Each item knows its parent and its member items, its
 * id and names, its runtime Type and data type string, and characteristic flags that give its
 * kind, visibility and data category.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Syritia.Online
{
	/// <summary>
	/// Defines the interface of a watch item
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IWatchItem
	{
    IWatchItem Parent 
		{
	    get;
		}

		string Id
		{
			get;
		}
		
		string InstanceName
		{
			get;
		}

		string Name
		{
			get;
		}

		Type Type
		{
			get;
		}

		string DataType
		{
			get;
		}

		WatchItemCharacteristics Characteristic
		{
			get;
		}

		bool IsPrimitive
		{
			get;
		}

		IEnumerable<IWatchItem> Members
		{
			get;
		}
	}
}
