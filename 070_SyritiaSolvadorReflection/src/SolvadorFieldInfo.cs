/*
 * Exposes one native field record through the standard FieldInfo API so that reflection-style code
 * can read its name, type, declaring type and flags. Each getter first calls CheckDisposed on the
 * owning MetaData and only then passes the raw solvaDorField pointer to SOLVADORFieldWrapper.
 * Nothing is cached, so every read goes back to the native data. Types reached from a field are
 * wrapped in new SolvadorType objects that share the same MetaData. Custom attributes, the runtime
 * handle and getting or setting values all throw.
 */
using System.Reflection;
using Syritia.Solvador.ExternalInterface;
using System.Runtime.InteropServices;
using System.Globalization;
using Syritia.Solvador.Metadata;
using System;



namespace Syritia.Solvador.Reflection
{
    /// <summary>
    /// Represents information of an Solvador Field
    /// </summary>
    public class SolvadorFieldInfo : FieldInfo
    {
        /// <summary>
        /// Raw native field record. It is never dereferenced here, only handed to
        /// SOLVADORFieldWrapper, and this class never frees it.
        /// </summary>
        private unsafe solvaDorField* m_pUnmanaged;			//! Unmanaged Field
        /// <summary>
        /// Passed on to every SolvadorType created here so those objects check the same disposal state.
        /// </summary>
        MetaData m_pMetaData;							//! MetaData object that owns the field

        /// <summary>
        /// Creates a instance of SolvadorFieldInfo, given a pointer to solvaDorField structure
        /// </summary>
        public unsafe SolvadorFieldInfo(MetaData pMetaData,solvaDorField *pUnmanaged)
        {
            m_pMetaData = pMetaData;
            m_pUnmanaged = pUnmanaged;
        }


        public override unsafe string Name
        {
            get
            {
                m_pMetaData.CheckDisposed();

                // The wrapper returns a zero-terminated byte buffer, and the loop counts bytes up
                // to the terminator. A name holding "é" (two UTF-8 bytes) therefore gives length 2
                // but decodes to one character.
                sbyte *pNameBuff = SOLVADORFieldWrapper.GetName(m_pUnmanaged);

                int length = 0;

                while (pNameBuff[length] != 0)
                {
                    length++;
                }

                return new String(pNameBuff,0,length,System.Text.Encoding.UTF8);
            }
        }

        /// <summary>
        /// Every field is reported as Public, as the methods are.
        /// </summary>
        public override unsafe FieldAttributes Attributes
        {
            get
            {
                m_pMetaData.CheckDisposed();

                // Starts from Public and ORs in the native flags, so a static literal field ends
                // up as Public | Static | Literal. FieldInfo.IsStatic reads this value, and
                // SolvadorType.GetFields filters on it.
                FieldAttributes flags = FieldAttributes.Public;

                if (SOLVADORFieldWrapper.IsStatic(m_pUnmanaged))
                {
                    flags |= FieldAttributes.Static;
                }

                if (SOLVADORFieldWrapper.IsLiteral(m_pUnmanaged))
                {
                    flags |= FieldAttributes.Literal;
                }

                return flags;
            }
        }

        /// <summary>
        /// Is the field kept in retain memory
        /// </summary>
        public unsafe bool IsRetain
        {
            get
            {
                m_pMetaData.CheckDisposed();

                return SOLVADORFieldWrapper.IsRetain(m_pUnmanaged);
            }
        }

        public override RuntimeFieldHandle FieldHandle
        {
            get 
            {
                throw new System.NotImplementedException("FieldInfo.RuntimeFieldHandle currently not implemented");;
            }
        }
        
        public unsafe override System.Type DeclaringType
        {
            get 
            {
                Type obj = null;

                m_pMetaData.CheckDisposed();

                solvaDorType *objHandle = null;

                // A null pointer from the wrapper means there is no declaring type and yields
                // null. Otherwise each read wraps the pointer in a new SolvadorType, so compare
                // results with Equals, which matches on the native handle rather than on the
                // reference.
                objHandle = SOLVADORFieldWrapper.GetDeclaringType(m_pUnmanaged);

                if (objHandle != null)
                {
                    obj = new SolvadorType(m_pMetaData,objHandle);
                }

                return obj;
            }
        }

        public override System.Type ReflectedType
        {
            get 
            {
                // Reuses DeclaringType, so each read costs another native lookup and another new
                // SolvadorType. No distinction is made for inherited members.
                return DeclaringType;
            }
        }

        public unsafe override System.Type FieldType
        {
            get 
            {   

                Type obj = null;

				m_pMetaData.CheckDisposed();

                solvaDorType *objHandle = null;

                obj = null;

                // Follows the same null-to-null rule as DeclaringType: a missing native type gives
                // null rather than an exception.
                objHandle = SOLVADORFieldWrapper.GetType(m_pUnmanaged);

                if (objHandle != null)
                {
                    obj = new SolvadorType(m_pMetaData,objHandle);
                }

                return obj;
            }
        }

        public override object  [] GetCustomAttributes(Type attributeType,[MarshalAs(UnmanagedType.U1)] bool inherit)
        {
            throw new System.NotImplementedException("FieldInfo.GetCustomAttributes currently not implemented");
        }

        public override object  [] GetCustomAttributes([MarshalAs(UnmanagedType.U1)] bool inherit)
        {
            throw new System.NotImplementedException("FieldInfo.GetCustomAttributes currently not implemented");

        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsDefined(Type attributeType,[MarshalAs(UnmanagedType.U1)] bool inherit)
        {
            throw new System.NotImplementedException("FieldInfo.IsDefined currently not implemented");
        }

        public override void SetValue(object obj, object value, BindingFlags invokeAttr, System.Reflection.Binder binder, CultureInfo culture)
        {
            // Reading or writing field values always throws NotSupportedException, whereas the
            // attribute members above throw NotImplementedException.
            throw new NotSupportedException("FieldInfo.SetValue currently not supported");
        }

        public override object  GetValue(object obj)
        {
            throw new NotSupportedException("FieldInfo.GetValue currently not supported");
        }
    }
}
