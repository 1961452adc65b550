using System;
using Solvador;

namespace System.Iec61131Lib
{
    /// <summary>
    /// PLC task attribute. Classes and fields that are decorated with this attribute are not queried by the AX Retain generation.
    /// GDC-Attribute because it is part of a user application. Usage: 
    /// <example>
    /// [TASK()]
    /// private static int_TcPlcTask triggerCycle;
    /// </example>
    /// </summary>
    [SkipAttribute()]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
    public class TASKAttribute : Attribute
    {
    }

    /// <summary>
    /// External input parameter attribute. In AX, external input parameters are not queried by the Retain generation.
    /// This implies that the class is not used in the port call to AX ("..\ISEC\PROFIL\c_values.c").
    /// </summary>
    [SkipAttribute()]
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter)]
    public class VAR_INPUT : Attribute
    {
        /// <summary>
        /// Kept for the IEC tooling; nothing in this library reads it apart from the IecType
        /// property.
        /// </summary>
        string m_sIecType;
        bool m_bIsByReference;

        /// <summary>
        /// Constructor for a VarList entry whose IEC type is given by TypeName.
        /// </summary>
        public VAR_INPUT()
        {
        }

        /// <summary>
        /// Constructor for a VarList entry, profiles the type values by their passing by value.
        /// </summary>
        /// <param name="iecType"> Variable´s IEC type.</param>
        public VAR_INPUT(string iecType)
        {
            m_sIecType = iecType;
            m_bIsByReference = false;
        }

        /// <summary>
        /// Constructor for a VarList entry, profiles the type values by their passing by value or by reference.
        /// This constructor is used for input parameters of type STRING. These are passed by reference in CodeGen.
        /// </summary>
        /// <param name="sIecType"> Variable´s IEC type.</param>
        /// <param name="bIsByReference"> Variable´s type is passed by reference.</param>
        public VAR_INPUT(string sIecType, bool bIsByReference)
        {
            m_sIecType = sIecType;
            m_bIsByReference = bIsByReference;
        }

        /// <summary>
        /// Gets the IEC type.
        /// </summary>
        public string IecType
        {
            get { return m_sIecType; }
        }

        /// <summary>
        /// Gets or sets the IEC type.
        /// </summary>
        public string TypeName
        {
            get { return m_sIecType; }
            set { m_sIecType = value; }
        }

        /// <summary>
        /// Gets the object true by reference(friendly UDDT).
        /// </summary>
        public bool IsByReference
        {
            get { return m_bIsByReference; }
        }
    }

    /// <summary>
    /// External in-and-output parameter attribute. In AX, external in-and-output parameters are not queried by the Retain generation.
    /// This implies that the class is not used in the port call to AX ("..\ISEC\PROFIL\c_values.c")
    /// </summary>
    [SkipAttribute()]
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter)]
    public class VAR_IN_OUT : Attribute
    {
        string m_sIecType;

        /// <summary>
        /// Constructor for a VarList entry
        /// </summary>
        /// <param name="iecType"></param>
        public VAR_IN_OUT(string iecType)
        {
            m_sIecType = iecType;
        }

        /// <summary>
        /// Gets the IEC type.
        /// </summary>
        public string IecType
        {
            get { return m_sIecType; }
        }
    }

    /// <summary>
    /// External output parameter attribute. In AX, external output parameters are not queried by the Retain generation.
    /// This implies that the class is not used in the port call to AX ("..\ISEC\PROFIL\c_values.c")
    /// </summary>
    [SkipAttribute()]
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter)]
    public class VAR_OUTPUT : Attribute
    {
        string m_sIecType;

        /// <summary>
        /// Constructor for a VarList entry whose IEC type is given by TypeName.
        /// </summary>
        public VAR_OUTPUT()
        {
        }

        /// <summary>
        /// Constructor for a VarList entry
        /// </summary>
        /// <param name="iecType"></param>
        public VAR_OUTPUT(string iecType)
        {
            m_sIecType = iecType;
        }

        /// <summary>
        /// Gets or sets the IEC type.
        /// </summary>
        public string TypeName
        {
            get { return m_sIecType; }
            set { m_sIecType = value; }
        }
        /// <summary>
        /// Gets the IEC type.
        /// </summary>
        public string IecType
        {
            get { return m_sIecType; }
        }
    }
}
