using System;
using System.ComponentModel;
using System.Globalization;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.Atom
{
    /// <summary>
    /// The possible DataAccess of an Element.
    /// </summary>
    public enum IOType
    {
        /// <summary>
        /// Element is an input.
        /// </summary>
        Input,
        /// <summary>
        /// Element is an output.
        /// </summary>
        Output,
        /// <summary>
        /// Element is an input/output.
        /// </summary>
        InOut
    }

    /// <summary>
    /// IEC data types.
    /// </summary>
    public enum IecType
    {
        /// <summary>Unknown IEC type.</summary>
        UNKNOWN,
        /// <summary>BOOL - boolean (1 bit).</summary>
        BOOL,
        /// <summary>SINT - short integer (1 byte).</summary>
        SINT,
        /// <summary>INT - integer (2 bytes).</summary>
        INT,
        /// <summary>DINT - double integer (4 bytes).</summary>
        DINT,
        /// <summary>LINT - long integer (8 bytes).</summary>
        LINT,
        /// <summary>USINT - unsigned short integer (1 byte).</summary>
        USINT,
        /// <summary>UINT - unsigned integer (2 bytes).</summary>
        UINT,
        /// <summary>UDINT - unsigned double integer (4 bytes).</summary>
        UDINT,
        /// <summary>ULINT - unsigned long integer (8 bytes).</summary>
        ULINT,

        /// <summary>REAL - IEEE 754 32-bit float value.</summary>
        REAL,
        /// <summary>LREAL - IEEE 754 64-bit float value.</summary>
        LREAL,

        /// <summary>TIME - time value in ms.</summary>
        TIME,
        /// <summary>DATE - UTC date  value in s.</summary>
        DATE,
        /// <summary>TIME OF DAY - time of day in ms.</summary>
        TIME_OF_DAY,
        /// <summary>DATE AND TIME - UTC date and time in s.</summary>
        DATE_AND_TIME,

        /// <summary>STRING - string value.</summary>
        STRING,

        /// <summary>BYTE - byte array (1 byte).</summary>
        BYTE,
        /// <summary>WORD - word (2 bytes).</summary>
        WORD,
        /// <summary>DWORD - dword (4 bytes).</summary>
        DWORD,
        /// <summary>LWORD - long word (8 bytes).</summary>
        LWORD,
    }

    /// <summary>
    /// IO connections of a device
    /// </summary>
    /// <example>Input connections are connections requiered by this module</example>
    /// <example>Output connections are connections producted by this module</example>
    /// <example>InOut connections are connections requiered and producted by this module</example>
    public enum SignalDirection
    {
        /// <summary>
        /// Input connections are connections requiered by this module
        /// </summary>
        In,
        /// <summary>
        /// Output connections are connections producted by this module
        /// </summary>
        Out,
        /// <summary>
        /// InOut connections are connections requiered and producted by this module
        /// </summary>
        InOut
    }

    /// <summary>
    /// A IO connection for a device
    /// </summary>
    public enum SignalTypes
    {
        /// <summary>
        /// digital signals are of type bool (Open/Close)
        /// </summary>
        Digital,

        /// <summary>
        /// analog signals are of type float (Sin(x)) 
        /// </summary>
        Analog
    }

    /// <summary>
    /// A Atom IO Port
    /// </summary>
    public interface IIOSignal : ISignalPort, IDomainObject
    {
        /// <summary>
        /// Signal name.
        /// </summary>
        [Persistent]
        string FullName { get; set; }

        /// <summary>
        /// Connection location.
        /// </summary>
        [Persistent]
        string ConnectionName { get; set; }

        /// <summary>
        /// Signal IEC type.
        /// </summary>
        [Virtual]
        IecType IecType { get; set; }

        /// <summary>
        /// Signal C# type name.
        /// </summary>
        [Virtual]
        Type DataType { get; set; }

        /// <summary>
        /// Signal io type.
        /// </summary>
        [Virtual]
        IOType IOType { get; set; }
        
        /// <summary>
        /// Signal dispaly name.
        /// </summary>
        [Virtual, Localizable(true)]
        string DisplayName { get; set; }

        /// <summary>
        /// Oject description.
        /// </summary>
        [Virtual, Localizable(true)]
        string Description { get; set; }
        
        /// <summary>
        /// Get the display name for a given culture.
        /// </summary>
        /// <param name="culture">Culture info.</param>
        /// <returns>Name strinng.</returns>
        string GetDisplayName(CultureInfo culture);

        /// <summary>
        /// Setup the display Name.
        /// </summary>
        /// <param name="culture">Culture of the new display name.</param>
        /// <param name="localizedVal">New display Name.</param>
        void SetDisplayName(CultureInfo culture, string localizedVal);

        /// <summary>
        /// Get the description for a given culture.
        /// </summary>
        /// <param name="culture">Culture info.</param>
        /// <returns>Name strinng.</returns>
        string GetDescription(CultureInfo culture);

        /// <summary>
        /// Setup the description.
        /// </summary>
        /// <param name="culture">Culture of the new description.</param>
        /// <param name="localizedVal">New description.</param>
        void SetDescription(CultureInfo culture, string localizedVal);
    }
}
