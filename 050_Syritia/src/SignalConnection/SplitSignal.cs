using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syritia.SignalConnection
{
    /// <summary>
    /// Persist information about already created split signals.
    /// A created split signals consists of a SplitSource ConnectableSignal
    /// and the split ConnectableSignals. The information about the 
    /// split source is used to recreate the ConnectableSignal 
    /// (split source signals), whereas the splut ConnectableSignals can be recreated
    /// by the ISignalProvider.
    /// </summary>
    public class SplitSignal
    {
        /// <summary>
        /// Only names and split parameters are stored. The source signal itself is looked up again
        /// by name on load.
        /// </summary>
        string splitSourceSystemName;
        string signalProviderSystemName;
        List<SplitSignalMember> splitMembers;

        /// <summary>
        /// Initializes a SplitInfo instance.
        /// </summary>
        public SplitSignal()
        {
        }

        /// <summary>
        /// Initializes a SplitInfo instance.
        /// </summary>
        /// <param name="splitSourceSignal">The split source signal. May not be null</param>
        /// <param name="splitSignals">Created split signals. May not be null.</param>
        public SplitSignal(ConnectableSignal splitSourceSignal, IList<ConnectableSignal> splitSignals)
        {
            if (splitSourceSignal == null)
            {
                throw new ArgumentNullException("splitSourceSignal");
            }

            if (splitSignals == null)
            {
                throw new ArgumentNullException("splitSignals");
            }

            // All members are assumed to share the source's provider, which is stored once here.
            this.SplitSourceSystemName = splitSourceSignal.SystemName;
            this.SignalProviderSystemName = splitSourceSignal.SignalProviderSystemName;

            this.splitMembers = new List<SplitSignalMember>(splitSignals.Count);
            // Elements must not be null, because SplitSignalMember throws ArgumentNullException
            // for them.
            foreach( ConnectableSignal splitSignal in splitSignals )
            {
                SplitSignalMember member = new SplitSignalMember(splitSignal);
                this.splitMembers.Add(member);
            }
        }

        /// <summary>
        /// Gets or sets the split source system name.
        /// </summary>
        public string SplitSourceSystemName
        {
            get { return splitSourceSystemName; }
            set { splitSourceSystemName = value; }
        }

        /// <summary>
        /// Gets or sets the signal provider system name of the split source signal
        /// and of the split signal members.
        /// </summary>
        public string SignalProviderSystemName
        {
            get { return signalProviderSystemName; }
            set { signalProviderSystemName = value; }
        }

        /// <summary>
        /// Gets or sets the split signal members.
        /// </summary>
        public List<SplitSignalMember> SplitMembers
        {
            // Null after the parameterless constructor, until a value is set or deserialized.
            get { return splitMembers; }
            set { splitMembers = value; }
        }
    }
}
