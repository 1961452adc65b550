/*
 * Wraps a native type record as a System.Type so that reflection-style code can read the names,
 * base chain, fields, methods, interfaces and element types of Solvador types. Most members call
 * CheckDisposed on the owning MetaData and then query SOLVADORTypeWrapper through the raw
 * solvaDorType pointer. Any pointers returned are wrapped in new SolvadorType, SolvadorFieldInfo,
 * SolvadorMethodInfo or SolvadorAssembly objects that share the same MetaData. Because a new
 * wrapper is made on every read, identity comes from the native handle: Equals, GetHashCode and
 * the equality operators all compare SolvadorTypeHandle. Field and method lookups fetch the whole
 * native table and filter it in managed code by BindingFlags and name.
 */
using System.Reflection;
using System.Runtime.InteropServices;
using System;
using System.Linq;
using Syritia.Solvador.ExternalInterface;
using System.Globalization;
using Syritia.Solvador.Metadata;

namespace Syritia.Solvador.Reflection
{
    /// <summary>
    /// Represents type information of an Solvador type
    /// </summary>
    public class SolvadorType : System.Type
    {
        //! Unmanaged type
        private unsafe solvaDorType * m_pUnmanaged;
        //! MetaData that owns the type
        MetaData m_pMetaData;

        /// <summary>
        /// Creates a instance of SolvadorType given an solvaDorType structure and a MetaData object.
        /// </summary>
        public unsafe SolvadorType(MetaData pMetaData,solvaDorType *pUnmanaged)
        {
            // Both arguments are stored as given. The MetaData must be non-null, because most
            // getters call CheckDisposed on it.
            m_pUnmanaged = pUnmanaged;
            m_pMetaData = pMetaData;
        }

        /// <summary>
        /// Returns the length of a zero terminated string
        /// </summary>
        private static unsafe int StringLength(sbyte *pBuff)
        {
            // Counts bytes up to the zero terminator for Name and Namespace, so pBuff must not be
            // null. The result is a byte count, so a multi-byte UTF-8 character adds one per byte.
            int length = 0;

            while (pBuff[length] != 0)
            {
                length++;
            }

            return length;
        }

        [return :MarshalAs(UnmanagedType.U1)]
        public override bool IsSubclassOf(Type c)
        {
            Type work = null;

			m_pMetaData.CheckDisposed();

            bool found = false;

            work = this;

            // A type is not its own subclass, so matching full names skip the walk and return
            // false. Matching is by FullName rather than by handle. Example: for C deriving from B
            // deriving from A, C.IsSubclassOf(A) checks C, then B, then A and returns true.
            // A.IsSubclassOf(C) instead reaches a null base and returns false.
            if (System.String.Compare(work.FullName,c.FullName) != 0)
            {
                while (work != null)
                {
                    if (System.String.Compare(work.FullName,c.FullName) == 0)
                    {
                        found = true;
                        break;
                    }

                    work = work.BaseType;
                }
            }

            return found;
        }

        public override System.Reflection.Module Module
        {
            get 
            {
                throw new NotSupportedException("SolvadorType.Module not supported");
            }
        }

        public override Assembly Assembly
        {
            get 
            {
                throw new NotSupportedException("SolvadorType.Assembly not supported");
            }
        }

        public override System.String FullName
        {
            get 
            {
                System.String name = null;

				m_pMetaData.CheckDisposed();

                name = "";

                // The dot is always inserted, so namespace "N.S" and name "T" give "N.S.T".
                name = Namespace+".";

                name = name+Name;

                return name;
            }
        } 

        public override unsafe System.String Namespace
        {
            get 
            {
                System.String io_NameSpace = null;

                sbyte *pNameSpaceBuff;

                System.Text.Encoding oEncoder = null;

				m_pMetaData.CheckDisposed();

				io_NameSpace = "";

                //Read in Unicode UTF8

                oEncoder = System.Text.Encoding.UTF8;

                // The native namespace is decoded as UTF-8 over StringLength bytes, so a buffer
                // holding only the terminator gives an empty namespace.
                pNameSpaceBuff = SOLVADORTypeWrapper.GetNameSpace(m_pUnmanaged);

                io_NameSpace = new String(pNameSpaceBuff,0,StringLength(pNameSpaceBuff),oEncoder);

                return io_NameSpace;
            }
        }

        public override String AssemblyQualifiedName
        {
            get 
            {
                SolvadorAssembly assembly = null;

				m_pMetaData.CheckDisposed();

                System.String ret = null;

                // SolvadorAssembly is null when the native type has no assembly; the name is then
                // just FullName.
                assembly = SolvadorAssembly;

                ret = FullName;

                if (assembly == null)
                    return ret;

                // With an assembly, the result follows the usual assembly-qualified layout. For
                // full name "N.T", assembly name "Lib" and version "1.0" it gives "N.T, Lib,
                // Version=1.0, Culture=neutral, PublicKeyToken=null"; the culture and token are
                // fixed text.
                ret = ret + ", ";

                ret = ret+assembly.Name;

                ret = ret + ", Version="+ assembly.Version;  

                ret = ret + ", Culture=neutral, PublicKeyToken=null";

                return ret;
            }
        }

        public unsafe override Type BaseType
        {
            get 
            {
                SolvadorType objRet = null;

				m_pMetaData.CheckDisposed();

                solvaDorType *pTypeHandle = null;

                objRet = null;

                // A null base pointer ends the chain and yields null; IsSubclassOf relies on this
                // to stop walking.
                pTypeHandle = SOLVADORTypeWrapper.GetBase(m_pUnmanaged);

                if (pTypeHandle != null)
                {
                    objRet = new SolvadorType(m_pMetaData,pTypeHandle);
                }

                return objRet;
            }
        }

        public override Type UnderlyingSystemType
        {
            get 
            {
                // Acts as its own underlying type, so Type members that defer to
                // UnderlyingSystemType come back to this object.
                return this;
            }
        }

        public override System.Guid GUID
        {
            get 
            {
                return System.Guid.Empty;
            }
        }

        public unsafe SolvadorAssembly SolvadorAssembly
        {
            get
            {
                SolvadorAssembly assembly = null;

				m_pMetaData.CheckDisposed();

                solvaDorAssembly *pAssembly = null;

                assembly = null;
                
                // A null native assembly yields null, which AssemblyQualifiedName turns into the
                // bare FullName.
                pAssembly = SOLVADORTypeWrapper.GetAssembly(m_pUnmanaged);

                if (pAssembly != null)
                {
                    assembly = new SolvadorAssembly(m_pMetaData,pAssembly);
                }

                return assembly;
            }
        }

        public override unsafe String Name
        {
            get 
            {
                System.String name = null;

                sbyte *pNameBuff = null;

                System.Text.Encoding oEncoder = null;

				m_pMetaData.CheckDisposed();

                name = "";

                //Read as UTF8

                oEncoder = System.Text.Encoding.UTF8;

                pNameBuff = SOLVADORTypeWrapper.GetName(m_pUnmanaged);

                name = new String(pNameBuff,0,StringLength(pNameBuff),oEncoder);

                return name;
            }
        }

        public override object InvokeMember(string name, BindingFlags invokeAttr, Binder binder, object target, object[] args, ParameterModifier[] modifiers, CultureInfo culture, string[] namedParameters)
        {
            throw new System.NotSupportedException("SolvadorType.InvokeMember not supported");
        }

        protected override ConstructorInfo GetConstructorImpl(BindingFlags bindingAttr, System.Reflection.Binder binder, CallingConventions callConvention, Type[] types, ParameterModifier[] modifiers)
        {
            throw new NotImplementedException("SolvadorType.GetConstructorImpl not implemented");
        }

        public override ConstructorInfo[] GetConstructors(BindingFlags bindingAttr)
        {
            throw new NotImplementedException("SolvadorType.GetConstructors not implemented");
        }

        /// <summary>
        /// Returns the type's own fields, static and instance alike.
        /// </summary>
        public unsafe SolvadorFieldInfo[] GetSolvadorFields()
        {
			m_pMetaData.CheckDisposed();

            // The table size fixes the array length, and each slot wraps the native field pointer
            // at that index, so an empty table gives an empty array. No filtering happens here;
            // GetFields does that.
            uint nFields = SOLVADORTypeWrapper.GetSizeOfFieldTable(m_pUnmanaged);

            SolvadorFieldInfo[] fields = new SolvadorFieldInfo[nFields];

            for (uint i = 0;i<nFields;i++)
            {
                fields[i] = new SolvadorFieldInfo(m_pMetaData,SOLVADORTypeWrapper.GetField(m_pUnmanaged,i));
            }

            return fields;
        }

        public override FieldInfo[] GetFields(BindingFlags bindingAttr)
        {
            // Keeps a field when bindingAttr has the bit matching its kind: Static for static
            // fields, Instance for the rest. Other bits such as Public or NonPublic are ignored.
            // So Static | Public returns just the static fields, and flags with neither Static nor
            // Instance return an empty array.
            return Array.FindAll(GetSolvadorFields(), f => (bindingAttr & (f.IsStatic ? BindingFlags.Static : BindingFlags.Instance)) != 0);
        }

        public override FieldInfo GetField(string name, BindingFlags bindingAttr)
        {
            // The name match honours IgnoreCase. The first match in native table order wins, and
            // no match gives null.
            return Array.Find(GetFields(bindingAttr), f => String.Compare(f.Name, name, (bindingAttr & BindingFlags.IgnoreCase) != 0) == 0);
        }

        public unsafe override MethodInfo[] GetMethods(BindingFlags bindingAttr)
        {
			m_pMetaData.CheckDisposed();

            // Applies the same Static/Instance filter as GetFields while walking the native method
            // table in index order. IsStatic comes from SolvadorMethodInfo.Attributes.
            uint nMethods = SOLVADORTypeWrapper.GetSizeOfMethodTable(m_pUnmanaged);

            System.Collections.Generic.List<MethodInfo> methods = new System.Collections.Generic.List<MethodInfo>();

            for (uint i = 0;i<nMethods;i++)
            {
                SolvadorMethodInfo method = new SolvadorMethodInfo(m_pMetaData,SOLVADORTypeWrapper.GetMethod(m_pUnmanaged,i));

                if ((bindingAttr & (method.IsStatic ? BindingFlags.Static : BindingFlags.Instance)) != 0)
                {
                    methods.Add(method);
                }
            }

            return methods.ToArray();
        }

        /// <summary>
        /// Finds a method by name and, when types are given, by its parameter types' full names.
        /// </summary>
        protected override MethodInfo GetMethodImpl(string name, BindingFlags bindingAttr, System.Reflection.Binder binder, CallingConventions callConvention, Type[] types, ParameterModifier[] modifiers)
        {
            // A candidate must match the name, honouring IgnoreCase. When types is non-null, its
            // parameter types' full names must also equal those of types, in order. With types
            // null, every overload of that name qualifies, so an overloaded name throws below. An
            // empty types array matches only parameterless methods.
            MethodInfo[] candidates = Array.FindAll(GetMethods(bindingAttr), m => String.Compare(m.Name, name, (bindingAttr & BindingFlags.IgnoreCase) != 0) == 0 &&
                (types == null || Array.ConvertAll(m.GetParameters(), p => p.ParameterType.FullName).SequenceEqual(Array.ConvertAll(types, t => t.FullName))));

            // Two or more matches throw AmbiguousMatchException; exactly one match is returned,
            // and none gives null.
            if (candidates.Length > 1)
            {
                throw new AmbiguousMatchException("SolvadorType.GetMethod found more than one " + name);
            }

            return candidates.Length == 1 ? candidates[0] : null;
        }

        public override Type GetInterface(string name, [MarshalAs (UnmanagedType.U1)] bool ignoreCase)
        {
            // Accepts either the simple or the full name, so "IFoo" and "N.IFoo" both find
            // interface N.IFoo. The first match in table order is returned.
            return Array.Find(GetInterfaces(), t => String.Compare(t.Name, name, ignoreCase) == 0 || String.Compare(t.FullName, name, ignoreCase) == 0);
        }

        public override EventInfo[] GetEvents(BindingFlags bindingAttr)
        {
            throw new NotSupportedException("SolvadorType.GetEvents not supported");
        }

        public override EventInfo GetEvent(string name, BindingFlags bindingAttr)
        {
            throw new NotSupportedException("SolvadorType.GetEvents not supported");
        }
   
        protected override PropertyInfo GetPropertyImpl(string name, BindingFlags bindingAttr, System.Reflection.Binder binder, Type returnType, Type[] types, ParameterModifier[] modifiers)
        {
            throw new NotImplementedException("SolvadorType.GetPropertyImpl not implemented");
        }

        public override PropertyInfo[] GetProperties(BindingFlags bindingAttr)
        {
            throw new NotImplementedException("SolvadorType.GetPropertyImpl not implemented");
        }

        public override Type[] GetNestedTypes(BindingFlags bindingAttr)
        {
            throw new NotImplementedException("SolvadorType.GetNestedTypes not implemented");
        }

        public override Type GetNestedType(string name, BindingFlags bindingAttr)
        {
            throw new NotImplementedException("SolvadorType.GetNestedTypes not implemented");
        }

        public override MemberInfo[] GetMembers(BindingFlags bindingAttr)
        {
            throw new NotImplementedException("SolvadorType.GetMembers not implemented");
        }

        public override object[] GetCustomAttributes(Type attributeType, [MarshalAs (UnmanagedType.U1)] bool inherit)
        {
            throw new NotImplementedException("SolvadorType.GetCustomAttributes not implemented");
        }

        public override object[] GetCustomAttributes([MarshalAs (UnmanagedType.U1)] bool inherit)
        {
            throw new NotImplementedException("SolvadorType.GetCustomAttributes not implemented");
        }

        [return :MarshalAs (UnmanagedType.U1)]
        public override bool IsDefined(Type attributeType, [MarshalAs (UnmanagedType.U1)] bool inherit)
        {
            throw new NotSupportedException("SolvadorType.IsDefined not supported");
        }

        public override unsafe Type GetElementType()
        {
            Type obj = null;

			m_pMetaData.CheckDisposed();

            solvaDorType* objRet = null;

            obj = null;

            // Only arrays and pointers report an element type, matching HasElementTypeImpl. Any
            // other type, or a null native element pointer, gives null.
            if (SOLVADORTypeWrapper.IsArray(m_pUnmanaged) || SOLVADORTypeWrapper.IsPointer(m_pUnmanaged))
            {
                objRet = SOLVADORTypeWrapper.GetElementType(m_pUnmanaged);
                if (objRet != null)
                {
                    obj = new SolvadorType(m_pMetaData,objRet);
                }
            }

            return obj;
        }

        public unsafe override Type[] GetInterfaces()
        {
            Type[] interfaces = null;

			m_pMetaData.CheckDisposed();

            // Each interface table slot is wrapped as a new SolvadorType in table order; an empty
            // table gives an empty array.
            uint nInterfaces = SOLVADORTypeWrapper.GetSizeOfInterfaceTable(m_pUnmanaged);

            interfaces = new Type[nInterfaces];

            for (uint i = 0;i<nInterfaces;i++)
            {
                solvaDorType* objInterface = SOLVADORTypeWrapper.GetInterface(m_pUnmanaged,i);

                interfaces[i] = new SolvadorType(m_pMetaData,objInterface);
            }

            return interfaces;
        }

        protected unsafe override System.Reflection.TypeAttributes GetAttributeFlagsImpl()
        {
			m_pMetaData.CheckDisposed();

            // No visibility, layout or sealed bits are ever set; only the Interface bit varies.
            // Because NotPublic is the visibility in use, IsPublic is false for every
            // SolvadorType.
            TypeAttributes flags = TypeAttributes.NotPublic;
 
            if (!SOLVADORTypeWrapper.IsClass(m_pUnmanaged))
            {
                // Classes keep TypeAttributes.Class, which is zero; the rest carry the interface bit.
                flags = flags | TypeAttributes.Interface;
            }

			return flags;
        }

        [return :MarshalAs(UnmanagedType.U1)]
        protected unsafe override bool IsArrayImpl()
        {
            return SOLVADORTypeWrapper.IsArray(m_pUnmanaged);
        }

        [return :MarshalAs(UnmanagedType.U1)]
        protected unsafe override bool IsPointerImpl()
        {
            return SOLVADORTypeWrapper.IsPointer(m_pUnmanaged);
        }

        [return :MarshalAs(UnmanagedType.U1)]
        protected override bool IsByRefImpl()
        {
            // Always false, as is IsCOMObjectImpl below.
            return false;
        }

        [return :MarshalAs(UnmanagedType.U1)]
        protected unsafe override bool IsPrimitiveImpl()
        {
            return SOLVADORTypeWrapper.IsPrimitive(m_pUnmanaged);
        }

        [return :MarshalAs(UnmanagedType.U1)]
        protected override bool IsCOMObjectImpl()
        {
            return false;
        }

        [return :MarshalAs(UnmanagedType.U1)]
        protected unsafe override bool HasElementTypeImpl()
        {
            // Uses the same array-or-pointer test as GetElementType, so HasElementType is true
            // exactly in the cases where GetElementType asks the wrapper for an element.
            int has_element_type = 0;

            if (SOLVADORTypeWrapper.IsArray(m_pUnmanaged) || SOLVADORTypeWrapper.IsPointer(m_pUnmanaged))
            {
                has_element_type = 1;
            }

            return (has_element_type != 0);
        }

        [return :MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object o)
        {
            bool retVal = true;

            SolvadorType oTemp = null;

            retVal = true;

            // The same reference short-circuits to true. Otherwise null or a non-SolvadorType is
            // unequal, and two SolvadorType objects are equal when their native handles match,
            // even though each getter creates a new wrapper.
            if (!System.Object.ReferenceEquals(this,o))
            {
                retVal = false;
                oTemp = (o as SolvadorType);
                if ((oTemp != null) &&
                    (SolvadorTypeHandle == oTemp.SolvadorTypeHandle))
                {
                    retVal = true;
                }
            }

            return retVal;
        }

        public override int GetHashCode()
        {
            // Hashing the handle keeps GetHashCode consistent with Equals: wrappers with equal
            // handles give the same hash.
            return (int)SolvadorTypeHandle;
        }

        [return :MarshalAs(UnmanagedType.U1)]
        public static bool operator ==(SolvadorType type1,SolvadorType type2)
        {
            bool retVal = true;

            retVal = true;

            // Two nulls or the same reference compare equal, and a null against a non-null is
            // unequal; otherwise the handles decide, as in Equals. The != operator is defined as
            // the negation of this, so its null handling is identical.
            if (!System.Object.ReferenceEquals(type1,type2))
            {
                retVal = false;
                if ((!System.Object.ReferenceEquals(type1,null)) &&
                    (!System.Object.ReferenceEquals(type2,null)) &&
                    type1.SolvadorTypeHandle == type2.SolvadorTypeHandle)
                {
                    retVal = true;
                }
            }

            return retVal;
        }

        [return :MarshalAs(UnmanagedType.U1)]
        public static bool operator !=(SolvadorType type1,SolvadorType type2)
        {
            bool retVal;

            if (type1 == type2)
            {
                retVal = false;
            }
            else
            {
                retVal = true;
            }

            return retVal;

        }

        public unsafe uint SolvadorTypeHandle
        {
            get
            {
                // This handle is the identity used by Equals, GetHashCode and ==. It is read
                // straight from the wrapper each time.
                return SOLVADORTypeWrapper.GetHandle(m_pUnmanaged);
            }
        }

        public unsafe uint Size
        {
            get
            {
                // Size, StaticSize, Align and MetaSize all return the wrapper's values unchanged
                // on every read.
                return SOLVADORTypeWrapper.GetSize(m_pUnmanaged);
            }
        }

        public unsafe uint StaticSize
        {
            get
            {
                return SOLVADORTypeWrapper.GetStaticSize(m_pUnmanaged);
            }
        }

        public unsafe uint Align
        {
            get
            {
                return SOLVADORTypeWrapper.GetAlign(m_pUnmanaged);
            }
        }

        /// <summary>
        /// Gets the size of type metadata
        /// </summary>
        public unsafe uint MetaSize
        {
            get
            {
                return SOLVADORTypeWrapper.GetMetaSize(m_pUnmanaged);
            }
        }
    }
}
