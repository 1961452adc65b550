using System;
using System.Reflection;
using System.Collections.Generic;

namespace Syritia.Solvador.VersionHandling
{
	/// <summary>
	/// Resolves types, enum values and field or property values by name through reflection. Lookups
	/// go only through the registered type list, so a name that was never added yields null or a
	/// default.
	/// </summary>
	public class DotNetTypeManager
	{
		private Dictionary<string, Type> m_pTypeList;
		
		private Dictionary<string, Type> m_pPouList;
		
		private Dictionary<string, Assembly> m_pAssemblyList;
		
		/// <summary>
		/// A null list is replaced by an empty one, so m_pTypeList is never null. A non-null list
		/// is kept by reference, not copied, so later changes by the caller are seen here.
		/// </summary>
		public DotNetTypeManager(Dictionary<string, Type> pTypeList)
		{
			if (pTypeList != null)
			{
				m_pTypeList = pTypeList;
			}
			else
			{
				m_pTypeList = new Dictionary<string, Type>();
			}
			
			// The POU list always starts empty and no member shown here adds to it, so
			// GetPouFromList returns null until entries are added elsewhere.
			m_pPouList = new Dictionary<string, Type>();
			m_pAssemblyList = new Dictionary<string, Assembly>();
		}
		
		/// <summary>
		/// Returns the live dictionary, so callers can add or remove types and the lookup methods
		/// see those changes.
		/// </summary>
		public Dictionary<string, Type> TypeList
		{
			get
			{
				return m_pTypeList;
			}
		}
		
		public Type GetTypeFromList(string sTypeName)
		{
			Type pTypeObject = null;
			// Null or empty names return null instead of reaching the dictionary, whose indexer
			// and ContainsKey throw on a null key.
			if (!String.IsNullOrEmpty(sTypeName))
			{
				if (m_pTypeList.ContainsKey(sTypeName))
				{
					pTypeObject = m_pTypeList[sTypeName];
				}
			}
			return pTypeObject;
		}
		
		public Type GetPouFromList(string sPouName)
		{
			Type pTypeObject = null;
			if (!String.IsNullOrEmpty(sPouName))
			{
				if (m_pPouList.ContainsKey(sPouName))
				{
					pTypeObject = m_pPouList[sPouName];
				}
			}
			return pTypeObject;
		}
		
		/// <summary>
		/// Get the value of the specified enumeration type object
		/// </summary>
		/// <param name="sEnumName">The full name of the enumeration type</param>
		/// <param name="sValue">The display name of the required enumeration value</param>
		/// <returns>The integer value of the required enumeration member</returns>
		public Int32 GetEnumValue(string sEnumName, string sValue)
		{
			Type pTypeObject = null;
			// An unknown or empty enum name leaves pTypeObject null. Enum.Parse then throws
			// ArgumentNullException instead of returning a default value.
			if (!String.IsNullOrEmpty(sEnumName) && m_pTypeList.ContainsKey(sEnumName))
			{
				pTypeObject = m_pTypeList[sEnumName];
			}
			// Enum.Parse accepts a member name or a numeric string; it throws if sValue is null or
			// matches no member.
			return Convert.ToInt32(Enum.Parse(pTypeObject, sValue) as Enum);
		}
		
		/// <summary>
		/// Get the integer value of the specified class/struct field by reflection
		/// </summary>
		/// <param name="sTypeName">The full name of the class/struct</param>
		/// <param name="sFieldName">The display name of the field</param>
		/// <param name="pObject">The instance of the class/struct</param>
		/// <returns>The integer value of the attribute</returns>
		public Int32 GetIntegerFieldValue(string sTypeName, string sFieldName, object pObject)
		{
			Type pTypeObject = null;
			Int32 nValue = 0;
			if (!String.IsNullOrEmpty(sTypeName) && m_pTypeList.ContainsKey(sTypeName))
			{
				pTypeObject = m_pTypeList[sTypeName];
				// Fields are tried first and properties only if no public field has that name.
				// GetField and GetProperty find public members only.
				FieldInfo pField = pTypeObject.GetField(sFieldName);
				if (pField != null)
				{
					// The unbox cast needs a boxed Int32 exactly. A field of another numeric type,
					// such as long or short, throws InvalidCastException here.
					nValue = (Int32)pField.GetValue(pObject);
				}
				else
				{
					PropertyInfo pProperty = pTypeObject.GetProperty(sFieldName);
					if (pProperty != null)
					{
						// An empty argument array means the property is read as a plain property,
						// not an indexer.
						object[] vParameter = new object[0];
						nValue = (Int32)pProperty.GetValue(pObject, vParameter);
					}
				}
			}
			// Returns 0 when the type or member is unknown, so a missing member cannot be told
			// apart from a stored zero.
			return nValue;
		}
		
		/// <summary>
		/// Get the string value of the specified class/struct field by reflection
		/// </summary>
		/// <param name="sTypeName">The full name of the class/struct</param>
		/// <param name="sFieldName">The display name of the field</param>
		/// <param name="pObject">The instance of the class/struct</param>
		/// <returns>The string value of the attribute</returns>
		public string GetStringFieldValue(string sTypeName, string sFieldName, object pObject)
		{
			Type pTypeObject = null;
			string sValue = null;
			if (!String.IsNullOrEmpty(sTypeName) && m_pTypeList.ContainsKey(sTypeName))
			{
				pTypeObject = m_pTypeList[sTypeName];
				FieldInfo pField = pTypeObject.GetField(sFieldName);
				if (pField != null)
				{
					// "as string" yields null for a member that is not a string, instead of
					// throwing; an unknown type or member also returns null.
					sValue = pField.GetValue(pObject) as string;
				}
				else
				{
					PropertyInfo pProperty = pTypeObject.GetProperty(sFieldName);
					if (pProperty != null)
					{
						object[] vParameter = new object[0];
						sValue = pProperty.GetValue(pObject, vParameter) as string;
					}
				}
			}
			return sValue;
		}
	}
}
