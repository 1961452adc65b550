using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using Syritia.Devices;

namespace Syritia.Compiler
{
	/// <summary>
	/// Represents an implementation of a device description as defined in the IEC 61131-3 standard (see chapter 2.6.5.4
	/// "Device hierarchy").
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[TypeConverter(typeof(DeviceDescriptionTypeConverter))]
	public class DeviceDescription
	{
		/// <summary>
		/// Initializes a new instance of the DeviceDescription class.
		/// </summary>
		public DeviceDescription()
		{
			// -1 marks a size as not specified by the device; the text form writes it back as
			// '-1'.
			this.MaxProgramSize = -1;
			this.MaxDataSize = -1;
			this.MaxRetainDataSize = -1;
			// 31 is the default upper priority bound when the description does not name one.
			this.MaxTaskPriority = 31;
		}

		/// <summary>
		/// Gets or sets the size necessary for storage of programs in units of char.
		/// </summary>
		public int MaxProgramSize
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the size necessary for storage of data in units of char.
		/// </summary>
		public int MaxDataSize
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the size necessary for storage of retain data in units of char.
		/// </summary>
		public int MaxRetainDataSize
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the maximum priority level to be passed to the task_set_priority function.
		/// </summary>
		public int MaxTaskPriority
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Provides a type converter that converts from and to the textual representation as defined in the IEC 61131-3
	/// standard (see chapter 2.6.5.4 "Device hierarchy").
	/// </summary>
	public class DeviceDescriptionTypeConverter : BaseTypeConverter
	{
		/// <summary>
		/// Converts the given string to the value of this type. This method may throw an exception if the given string is
		/// malformated.
		/// </summary>
		/// <param name="serviceProvider"> An <see cref="T:System.IServiceProvider" /> object that can be used to obtain additional
		/// services, such as a type descriptor.
		/// </param>
		/// <param name="text"> The string to convert.
		/// </param>
		/// <returns>
		/// The value represented by the value representation string
		/// </returns>
		/// <exception cref="T:System.FormatException">value is not in a valid format.
		/// </exception>
		/// <remarks>
		/// This is an implementation of the <see cref="M:Syritia.Devices.BaseTypeConverter.ConvertFromStringCore(System.IServiceProvider,System.String)" />
		/// method.
		/// </remarks>
		protected override object ConvertFromStringCore(IServiceProvider serviceProvider, string text)
		{
			if (text == null)
				throw new ArgumentNullException("text");
			var dictionary = new Dictionary<string, string>();
			// Splitting on brackets, quotes, ":=", commas and whitespace leaves alternating key
			// and value tokens, e.g. "( MaxDataSize := '100' )" becomes ["MaxDataSize", "100"].
			string[] segments = text.Split(new string[] { "(", ")", "'", ":=", ",", "\r", "\n", "\t", " " }, StringSplitOptions.RemoveEmptyEntries);
			// Pairs are read two tokens at a time; an odd token count before any Assemblies key
			// makes segments[i + 1] throw IndexOutOfRangeException.
			for (int i = 0; i < segments.Length; i += 2)
			{
				var key = segments[i];
				// Everything from an Assemblies key onward is ignored, since its value is not a
				// single token.
				if (key == "Assemblies")
					break;
				var value = segments[i + 1];
				// A repeated key keeps its last value; keys not read below are accepted and
				// dropped.
				dictionary[key] = value;
			}
			string temp;
			var description = new DeviceDescription();
			if (dictionary.TryGetValue("MaxProgramSize", out temp))
			{
				// Invariant culture keeps parsing independent of the machine locale; a non-numeric
				// value throws FormatException.
				description.MaxProgramSize = int.Parse(temp, CultureInfo.InvariantCulture);
			}
			if (dictionary.TryGetValue("MaxDataSize", out temp))
			{
				description.MaxDataSize = int.Parse(temp, CultureInfo.InvariantCulture);
			}
			if (dictionary.TryGetValue("MaxRetainDataSize", out temp))
			{
				description.MaxRetainDataSize = int.Parse(temp, CultureInfo.InvariantCulture);
			}
			if (dictionary.TryGetValue("MaxTaskPriority", out temp))
			{
				description.MaxTaskPriority = int.Parse(temp, CultureInfo.InvariantCulture);
			}
			return description;
		}

		/// <summary>
		/// Converts the specified value object to its textual representation.
		/// </summary>
		/// <param name="serviceProvider"> An <see cref="T:System.IServiceProvider" /> object that can be used to obtain additional
		/// services, such as a type descriptor.
		/// </param>
		/// <param name="value"> The value object to convert.
		/// </param>
		/// <returns>
		/// The textual representation of the specified  value parameter.
		/// </returns>
		/// <remarks>
		/// This is an implementation of the <see cref="M:Syritia.Devices.BaseTypeConverter.ConvertToStringCore(System.IServiceProvider,System.Object)" />
		/// method.
		/// </remarks>
		protected override string ConvertToStringCore(IServiceProvider serviceProvider, object value)
		{
			var description = (DeviceDescription) value;
			// The output uses the same key := 'value' form that ConvertFromStringCore reads, so a
			// description survives a round trip.
			string text = string.Format(
				CultureInfo.InvariantCulture,
				"( MaxProgramSize := '{0}', MaxDataSize := '{1}', MaxRetainDataSize := '{2}', MaxTaskPriority := '{3}' )",
				description.MaxProgramSize,
				description.MaxDataSize,
				description.MaxRetainDataSize,
				description.MaxTaskPriority);
			return text;
		}
	}
}
