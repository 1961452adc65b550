using System;
using Solvador;

namespace System.Iec61131Lib
{
    /// <summary>
    /// Marks a class as an IEC program. The loader creates the program instances that a task class
    /// declares with this attribute.
    /// </summary>
    [SkipAttribute()]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
    public class PROGRAM : Attribute
    {
    }

    /// <summary>
    /// Marks a class as an IEC function block, and a field as a function block instance. The loader
    /// creates the instances that a program or block declares with this attribute and leaves null.
    /// </summary>
    [SkipAttribute()]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
    public class FUNCTION_BLOCK : Attribute
    {
    }

    /// <summary>
    /// Marks a class as an IEC function returning the given IEC type.
    /// </summary>
    [SkipAttribute()]
    [AttributeUsage(AttributeTargets.Class)]
    public class FUNCTION : Attribute
    {
        string m_sIecType;

        public FUNCTION(string iecType)
        {
            m_sIecType = iecType;
        }

        /// <summary>
        /// Gets the IEC type of the result.
        /// </summary>
        public string IecType
        {
            get { return m_sIecType; }
        }

        /// <summary>
        /// The tool chain expands an inline function at its call.
        /// </summary>
        public bool IsInline { get; set; }
    }

    /// <summary>
    /// Marks the resource class, whose static fields with the TASK attribute are its tasks.
    /// </summary>
    [SkipAttribute()]
    [AttributeUsage(AttributeTargets.Class)]
    public class RESOURCE : Attribute
    {
    }

    /// <summary>
    /// Marks the class that holds the resource's global variables.
    /// </summary>
    [SkipAttribute()]
    [AttributeUsage(AttributeTargets.Class)]
    public class ResGlobalVars : Attribute
    {
    }

    /// <summary>
    /// Tells whether a parameter's name is shown at the call.
    /// </summary>
    [SkipAttribute()]
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter)]
    public class NameVisible : Attribute
    {
        bool m_bVisible;

        public NameVisible(bool visible)
        {
            m_bVisible = visible;
        }

        public bool Visible
        {
            get { return m_bVisible; }
        }
    }

    /// <summary>
    /// Identifies a library module of native blocks.
    /// </summary>
    [SkipAttribute()]
    [AttributeUsage(AttributeTargets.Module | AttributeTargets.Assembly)]
    public class MODULE_IDENTIFICATION : Attribute
    {
        public ushort Id { get; set; }

        public string Version { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }
}
