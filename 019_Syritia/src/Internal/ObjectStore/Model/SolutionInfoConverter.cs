/*
 * TypeConverter that lets property-grid style designers expand a SolutionInfo into its properties
 * and build a new one from edited values. GetProperties ignores the context and value and returns
 * SolutionInfo's descriptors filtered by the given attributes. CreateInstance makes a fresh
 * instance and copies each dictionary entry onto the public property whose name matches the key.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Reflection;


namespace Syritia.Internal.ObjectStore.Model
{
	public class SolutionInfoConverter : TypeConverter
	{
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
		{
			return TypeDescriptor.GetProperties(typeof(SolutionInfo), attributes);
		}

		public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
		{
			if (propertyValues == null)
			{
				throw new ArgumentNullException("propertyValues");
			}

			// The new instance has no Solution, and any copied value marks it changed.
			SolutionInfo solutionInfo = new SolutionInfo();

			foreach (DictionaryEntry dictionaryEntry in propertyValues)
			{
				PropertyInfo property = typeof(SolutionInfo).GetProperty((string)dictionaryEntry.Key);

				// Keys with no matching public property are skipped. A key such as "Changed",
				// which names a property without a setter, makes SetValue throw ArgumentException.
				if (property != null)
				{
					property.SetValue(solutionInfo, dictionaryEntry.Value, null);
				}
			}

			return solutionInfo;
		}
	}
}
