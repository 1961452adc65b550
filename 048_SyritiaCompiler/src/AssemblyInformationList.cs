using System.Collections.Generic;
using System.ComponentModel;
using Syritia.Devices;

namespace Syritia.Compiler
{
    /// <summary>
    /// Represents a list of assemblies.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [TypeConverter("Syritia.Compiler.AssemblyInformationListTypeConverter, Syritia.CompilerImpl")]
    public class AssemblyInformationList : DeviceProfileValueCollection<AssemblyInformation>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyInformationList"/> class.
        /// </summary>
        public AssemblyInformationList()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyInformationList"/> class.
        /// </summary>
        /// <param name="collection">The collection of assemblies.</param>
        public AssemblyInformationList(IEnumerable<AssemblyInformation> collection)
            : base(collection)
        {
        }

        /// <summary>
        /// Combines this <see cref="DeviceProfileValue"/> and another one. The combined value is the effective
        /// value of the <see cref="DeviceProfile"/>, if this profile derives from another one.
        /// </summary>
        /// <param name="value">The value to combine this value with.</param>
        /// <returns>The combined value.</returns>
        public override object CombineWith(object value)
        {
            // A null value or a value of any other type leaves this list as the result, unchanged.
            AssemblyInformationList result = this;
            AssemblyInformationList toCombine = value as AssemblyInformationList;
            if (toCombine != null)
            {
                // Entries are keyed by Name. A null Name makes the dictionary throw, and duplicate
                // names keep only the last entry written.
                Dictionary<string, AssemblyInformation> dict = new Dictionary<string, AssemblyInformation>();
                foreach (AssemblyInformation entry in toCombine)
                    dict[entry.Name] = entry;
                // This loop must run after the loop over the base list so that this profile's
                // entries win. Example: a base of {A 1.0, B 1.0} combined with this list {A 2.0}
                // gives {A 2.0, B 1.0}.
                foreach (AssemblyInformation entry in this)
                    dict[entry.Name] = entry;
                // The order of the result follows dictionary enumeration, not the order of either
                // input list.
                result = new AssemblyInformationList(dict.Values);
            }
            return result;
        }
    }
}
