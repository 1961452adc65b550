/*
 * Describes one type read from metadata: a colon-separated full name, string attributes held by
 * the base class, and lists of method and field descriptions that are created on first use. Array
 * shape, element type and string-ness are worked out from fields named LB, UB and Anchor or from a
 * field of a string type. Numeric sizes are parsed from attributes and fall back to 0. The
 * internal add methods fill the lists, and the public properties and lookups read them. Equality
 * compares name, size attribute, array lower bound and the ordered field lists, while the hash
 * uses only the full name so that equal instances hash alike.
 */
using System;
using System.Collections.Generic;

using Syritia.Solvador.Reflection;

namespace Syritia.Solvador.Common.MetaData
{
    public class TypeInfo : InfoBase
    {
        private AssemblyInfo parentAssemblyInfo;
        /// <summary>
        /// Holds the type name and, after a colon, the base type name, e.g. "Motor:Base"; Name and
        /// BaseTypeName split it again on every read.
        /// </summary>
        private string fullName;

        /// <summary>
        /// Null until the first add or read; getMethodInfoList and getFieldInfoList create the
        /// lists on demand, so readers never see null.
        /// </summary>
        private List<MethodInfo> methodInfos;
        private List<FieldInfo> fieldInfos;

        internal TypeInfo(MetaDataParser parser, AssemblyInfo parentAssemblyInfo, string fullName, string attributes)
            : base(parser, attributes)
        {
            this.parentAssemblyInfo = parentAssemblyInfo;
            this.fullName = fullName;
        }

        /// <summary>
        /// Same as the other constructor but also hands internal attributes to the base, which
        /// MetaDataSize reads.
        /// </summary>
        internal TypeInfo(MetaDataParser parser, AssemblyInfo parentAssemblyInfo, string fullName, string attributes, string internalAttributes)
            : base(parser, attributes, internalAttributes)
        {
            this.parentAssemblyInfo = parentAssemblyInfo;
            this.fullName = fullName;
        }
        public string FullName
        {
            get
            {
                return fullName;
            }
        }
        public string Name
        {
            get
            {
                // Takes the text before the first colon, e.g. "Motor:Base" gives "Motor"; with no
                // colon the whole full name is returned.
                string[] splits = this.fullName.Split(new char[] { ':' });
                return splits[0];
            }
        }
        public string BaseTypeName
        {
            get
            {
                string[] splits = this.fullName.Split(new char[] { ':' });
                // Text between the first and second colon, so "Motor:Base" gives "Base" and a
                // plain "Motor" gives an empty string.
                return (splits.Length > 1 ? splits[1] : string.Empty);
            }
        }
        public bool IsClass
        {
            get
            {
                return HasAttribute("class");
            }
        }
        public bool IsArray
        {
            get
            {
                // A type counts as an array only when it has a field named LB that also carries a
                // literal attribute.
                foreach (FieldInfo item in FieldInfos)
                {
                    if (item.Name == "LB" && item.HasAttribute("literal"))
                        return true;
                }

                return false;
            }
        }
        [CLSCompliant(false)]
        public UInt32 ArrayLowerBound
        {
            get
            {
                foreach (FieldInfo item in FieldInfos)
                {
                    if (item.Name == "LB")
                    {
                        // The literal is parsed as hexadecimal, so a value of "1F" gives 31; text
                        // that is not hex makes Convert throw out of this getter.
                        return Convert.ToUInt32(item.GetAttributeValue("literal"), 16);
                    }
                }

                // Types without an LB field report 0, the same as a real bound of 0.
                return 0;
            }
        }
        [CLSCompliant(false)]
        public UInt32 ArrayUpperBound
        {
            get
            {
                foreach (FieldInfo item in FieldInfos)
                {
                    if (item.Name == "UB")
                    {
                        // Read like the lower bound, from the hex literal of the field named UB.
                        return Convert.ToUInt32(item.GetAttributeValue("literal"), 16);
                    }
                }

                return 0;
            }
        }
        [CLSCompliant(false)]
        public UInt32 ArraySize
        {
            get
            {
                uint lbound = ArrayLowerBound;
                uint ubound = ArrayUpperBound;
                // Non-array types read 0 for both bounds and so get size 0; otherwise the count is
                // inclusive, e.g. LB 1 and UB 10 give 10.
                if (lbound == 0 && ubound == 0)
                    return 0;

                return ubound - lbound + 1;
            }
        }
        public string ArrayElementType
        {
            get
            {
                foreach (FieldInfo item in FieldInfos)
                {
                    // The element type is the Type of the first field named Anchor; without such a
                    // field the result is an empty string.
                    if (item.Name == "Anchor")
                        return item.Type;
                }

                return string.Empty;
            }
        }
        public bool IsString
        {
            get
            {
                foreach (FieldInfo item in FieldInfos)
                {
                    // True as soon as any field has exactly this type name; the comparison is
                    // case-sensitive.
                    if (item.Type == "System.Iec61131Lib.IecStringEx")
                        return true;
                }

                return false;
            }
        }
        public bool IsBaseType
        {
            get
            {
                // A type with no fields is treated as a base type; the call also creates the empty
                // field list if it did not exist yet.
                return getFieldInfoList().Count == 0;
            }
        }
        public int Size
        {
            get
            {
                int size = 0;
                // TryParse leaves size at 0 for text that is not an integer, so a missing and a
                // malformed size attribute read the same.
                if (HasAttribute("size"))
                {
                    int.TryParse(this.getAttributeList()["size"], out size);
                }
                return size;
            }
        }
        public int StaticSize
        {
            get
            {
                int staticSize = 0;
                if (HasAttribute("staticsize"))
                {
                    int.TryParse(this.getAttributeList()["staticsize"], out staticSize);
                }
                return staticSize;
            }
        }
        public bool IsValueType
        {
            get
            {
                return HasAttribute("valuetype");
            }
        }
        public int MetaDataSize
        {
            get
            {
                int mdSize = 0;
                // Read from the internal attributes, not the normal ones; a missing or non-numeric
                // value gives 0.
                if (HasInternalAttribute("metasize"))
                {
                    int.TryParse(this.getInternalAttributeList()["metasize"], out mdSize);
                }
                return mdSize;
            }
        }
        public IEnumerable<MethodInfo> MethodInfos
        {
            get
            {
                return getMethodInfoList();
            }
        }
        public IEnumerable<FieldInfo> FieldInfos
        {
            get
            {
                return getFieldInfoList();
            }
        }
        public AssemblyInfo ParentAssembly
        {
            get
            {
                return parentAssemblyInfo;
            }
        }
        public FieldInfo GetFieldInfo(string name)
        {
            // Linear search returning the first field whose name matches exactly, or null;
            // GetMethodInfo searches methods the same way.
            foreach (FieldInfo item in FieldInfos)
            {
                if (item.Name == name)
                    return item;
            }

            return null;
        }
        public MethodInfo GetMethodInfo(string name)
        {
            foreach (MethodInfo item in MethodInfos)
            {
                if (item.Name == name)
                    return item;
            }

            return null;
        }
        internal void AddMethodInfoItem(MethodInfo methodInfoItem)
        {
            // Creates the list on first use; nothing checks for duplicates, so adding the same
            // item twice lists it twice.
            if (methodInfos == null)
            {
                methodInfos = new List<MethodInfo>();
            }
            methodInfos.Add(methodInfoItem);
        }
        internal void AddFieldInfoItem(FieldInfo fieldInfoItem)
        {
            if (fieldInfos == null)
            {
                fieldInfos = new List<FieldInfo>();
            }
            fieldInfos.Add(fieldInfoItem);
        }

        private List<MethodInfo> getMethodInfoList()
        {
            if (methodInfos == null)
            {
                methodInfos = new List<MethodInfo>();
            }

            return methodInfos;
        }
        private List<FieldInfo> getFieldInfoList()
        {
            if (fieldInfos == null)
            {
                fieldInfos = new List<FieldInfo>();
            }

            return fieldInfos;
        }
        #region Equality Operators
        /// <summary>
        /// Determines whether two <see cref="Syritia.Solvador.Common.MetaData.TypeInfo">TypeInfo</see>
        /// instances are equal.
        /// </summary>
        /// <param name="left">The first <see cref="Syritia.Solvador.Common.MetaData.TypeInfo">TypeInfo</see>
        /// instance to compare.</param>
        /// <param name="right">The second <see cref="Syritia.Solvador.Common.MetaData.TypeInfo">TypeInfo</see>
        /// instance to compare.</param>
        /// <returns>
        /// <see langword="true">true</see> if left and right are equal; otherwise, <see langword="false">false</see>.
        /// </returns>
        public static bool operator ==(TypeInfo left, TypeInfo right)
        {
            // The same reference, including both sides null, is equal without further checks.
            if (object.ReferenceEquals(left, right))
            {
                return true;
            }

            // Casting to object tests for null without re-entering this operator.
            if (((object)left == null) || ((object)right == null))
            {
                return false;
            }

            // Optimization
            if (left.FullName != right.FullName)
                return false;

            // Size attribute values are compared as returned, without parsing them as numbers.
            if (left.GetAttributeValue("size") != right.GetAttributeValue("size"))
                return false;

            // Optimization
            if (left.IsBaseType && right.IsBaseType)
                return true;
            
            // If only one side is an array the types differ; when both are, the lower bounds must
            // match before the fields are compared.
            if (left.IsArray || right.IsArray)
            {
                if (left.IsArray && right.IsArray)
                {
                    if (left.ArrayLowerBound != right.ArrayLowerBound)
                        return false;
                }
                else
                    return false;
            }

            // Walks both field lists in step and compares each pair with the FieldInfo inequality
            // operator, so the same fields in a different order count as different.
            IEnumerator<FieldInfo> leftEnumerator = left.FieldInfos.GetEnumerator();
            IEnumerator<FieldInfo> rightEnumerator = right.FieldInfos.GetEnumerator();

            bool leftNext = leftEnumerator.MoveNext();
            bool rightNext = rightEnumerator.MoveNext();
            while (leftNext && (rightNext != false))
            {
                if (leftEnumerator.Current != rightEnumerator.Current)
                    return false;

                leftNext = leftEnumerator.MoveNext();
                rightNext = rightEnumerator.MoveNext();
            }
            // A field list that is longer on either side makes the types unequal.
            if (leftNext || rightNext)
                return false;

            return true;
        }
        /// <summary>
        /// Determines whether two <see cref="Syritia.Solvador.Common.MetaData.TypeInfo">TypeInfo</see>
        /// instances are not equal.
        /// </summary>
        /// <param name="left">The first <see cref="Syritia.Solvador.Common.MetaData.TypeInfo">TypeInfo</see>
        /// instance to compare.</param>
        /// <param name="right">The second <see cref="Syritia.Solvador.Common.MetaData.TypeInfo">TypeInfo</see>
        /// instance to compare.</param>
        /// <returns>
        /// <see langword="true">true</see> if left and right are not equal; otherwise, <see langword="false">false</see>.
        /// </returns>
        public static bool operator !=(TypeInfo left, TypeInfo right)
        {
            return !(left == right);
        }
        /// <summary>
        /// Determines whether this instance and the specified <see cref="System.Object"/> are equal.
        /// </summary>
        /// <param name="obj">The System.Object to compare to this instance.</param>
        /// <returns><see langword="true">true</see> if obj is a TypeInfo instance and is equal to this instance; otherwise, <see langword="false">false</see>.</returns>
        public override bool Equals(object obj)
        {
            // Objects that are not TypeInfo, including null, are never equal; otherwise the ==
            // operator decides.
            return (obj is TypeInfo) && (this == (TypeInfo)obj);
        }
        /// <summary>
        /// Hash function.
        /// </summary>
        /// <returns>A hash code for the current <see cref="Syritia.Solvador.Common.MetaData.TypeInfo">TypeInfo</see>.</returns>
        public override int GetHashCode()
        {
            // Equal TypeInfos have the same full name, so they hash alike.
            return FullName == null ? 0 : FullName.GetHashCode();
        }
        #endregion   
    }
}
