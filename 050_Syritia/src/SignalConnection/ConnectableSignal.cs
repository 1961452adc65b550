using System;
using System.Collections.Generic;
using System.Globalization;

namespace Syritia.SignalConnection
{
    /// <summary>
    /// Represents a signal that can be connected to other signals. 
    /// </summary>
    public class ConnectableSignal
    {
        private SignalKind signalKind;

        private IIOSignal originalSignal;

        private List<IIOSignal> originalSignals;

        private string displayName = string.Empty;

        private string systemName = string.Empty;

        private string signalProviderSystemName;

        private IecType dataType;

        private int splitStartBit;

        private int splitUsedBitWidth;

        /// <summary>
        /// The single constructor all public ones forward to. SignalKind decides which of signal or
        /// signals is used, and the other is null.
        /// </summary>
        private ConnectableSignal(string systemName, string displayName, SignalKind kind, IIOSignal signal, //-V738 
            IEnumerable<IIOSignal> signals, IecType dataType, int startBit, int usedBitWidth)
        {
            this.displayName = displayName;
            this.signalKind = kind;
            this.originalSignal = signal;
            // The group list is copied, so later changes to the caller's collection do not change
            // the group. For Simple and Split it stays null.
            if (signals != null)
            {
                this.originalSignals = new List<IIOSignal>(signals);
            }
            this.dataType = dataType;
            this.splitStartBit = startBit;
            this.splitUsedBitWidth = usedBitWidth;

            // set systemName and signalProviderSystenName
            switch (kind)
            {
                case SignalKind.Split:
                    // Split signals get a generated unique system name when none is given. An
                    // example result is "#S#0#" followed by 32 hex digits.
                    if (string.IsNullOrEmpty(systemName))
                    {
                        // artificially create systemName if null
                        this.systemName = string.Format(CultureInfo.InvariantCulture, "#S#0#{0}", Guid.NewGuid().ToString("N"));
                    }
                    else
                    {
                        this.systemName = systemName;
                    }
                    break;
                case SignalKind.Grouped:
                    // Grouped signals get the same kind of generated name, but with the "#G#0#"
                    // prefix, so split and group names never collide.
                    if (string.IsNullOrEmpty(systemName))
                    {
                        // artificially create systemName if null
                        this.systemName = string.Format(CultureInfo.InvariantCulture, "#G#0#{0}", Guid.NewGuid().ToString("N"));
                    }
                    else
                    {
                        this.systemName = systemName;
                    }
                    break;
            }
            // Simple signals get neither a stored system name nor a provider here. Their getters
            // read both live from the original signal.
            switch (kind)
            {
                // A split signal needs a non-null source signal, otherwise this line throws
                // NullReferenceException.
                case SignalKind.Split:
                    // use the signal provider of the original signal
                    this.signalProviderSystemName = signal.SignalProviderSystemName;
                    break;
                // A grouped signal needs a non-null list. Passing null signals throws
                // NullReferenceException here, while an empty list leaves the provider null.
                case SignalKind.Grouped:
                    // Use signal provider of the first Group member as signal provider for the grouped signal.
                    // If group member list is empty, then leave signal provider system name empty.
                    if (originalSignals.Count > 0)
                    {
                        this.signalProviderSystemName = originalSignals[0].SignalProviderSystemName;
                    }
                    break;
            }
        }

        /// <summary>
        /// Initializes a ConnectableSignal which refers to an existing physical signal.
        /// </summary>
        /// <param name="signal"></param>
        public ConnectableSignal(IIOSignal signal)
            : this(string.Empty, string.Empty, SignalKind.Simple, signal, null, IecType.UNKNOWN, 0, 0)
        { }

        /// <summary>
        /// Initializes a ConnectableSignal which represents a splitted part of a bigger signal.
        /// </summary>
        /// <param name="signal">Splitted signal. Must not be null.</param>
        /// <param name="displayName">Custom signal name that is displayed in the ConnectionAssistant.</param>
        /// <param name="dataType">Datatype of the splitted signal</param>
        /// <param name="startBit">First bit of the original signal that belongs to the splitted signal.</param>
        public ConnectableSignal(IIOSignal signal, string displayName, IecType dataType, int startBit)
            : this(string.Empty, displayName, SignalKind.Split, signal, null, dataType, startBit, 0)
        { }

        /// <summary>
        /// Initializes a ConnectableSignal which represents a splitted part of a bigger signal.
        /// </summary>
        /// <param name="signal">Splitted signal. Must not be null.</param>
        /// <param name="displayName">Custom signal name that is displayed in the ConnectionAssistant.</param>
        /// <param name="dataType">Datatype of the splitted signal</param>
        /// <param name="startBit">First bit of the original signal that belongs to the splitted signal.</param>
        /// <param name="usedBitWidth">number of used bit</param>
        public ConnectableSignal(IIOSignal signal, string displayName, IecType dataType, int startBit, int usedBitWidth)
            : this(string.Empty, displayName, SignalKind.Split, signal, null, dataType, startBit, usedBitWidth)
        { }

        /// <summary>
        /// Initializes a ConnectableSignal which represents a splitted part of a bigger signal.
        /// </summary>
        /// <param name="signal">Splitted signal. Must not be null.</param>
        /// <param name="systemName">Custom system name.</param>
        /// <param name="displayName">Custom signal name that is displayed in the ConnectionAssistant.</param>
        /// <param name="dataType">Datatype of the splitted signal</param>
        /// <param name="startBit">First bit of the original signal that belongs to the splitted signal.</param>
        /// <param name="usedBitWidth">number of used bit</param>
        public ConnectableSignal(IIOSignal signal, string systemName, string displayName, IecType dataType, int startBit, int usedBitWidth)
            : this(systemName, displayName, SignalKind.Split, signal, null, dataType, startBit, usedBitWidth)
        { }

        /// <summary>
        /// Initializes a ConnectableSignal which represents a grouped signal of multiple physical signals.
        /// </summary>
        /// <param name="signals">List of signals to group. Must contain at least one item.</param>
        /// <param name="displayName">Custom signal name that is displayed in the ConnectionAssistant.</param>
        /// <param name="dataType">Datatype of the splitted signal</param>
        public ConnectableSignal(IEnumerable<IIOSignal> signals, string displayName, IecType dataType)
            : this(string.Empty, displayName, SignalKind.Grouped, null, signals, dataType, 0, 0)
        { }

        /// <summary>
        /// Initializes a ConnectableSignal which represents a grouped signal of multiple physical signals.
        /// </summary>
        /// <param name="signals">List of signals to group. Must contain at least one item.</param>
        /// <param name="systemName">Custom system name.</param>
        /// <param name="displayName">Custom signal name that is displayed in the ConnectionAssistant.</param>
        /// <param name="dataType">Datatype of the splitted signal</param>
        public ConnectableSignal(IEnumerable<IIOSignal> signals, string systemName, string displayName, IecType dataType)
            : this(systemName, displayName, SignalKind.Grouped, null, signals, dataType, 0, 0)
        { }

        /// <summary>
        /// Type of the ConnectableSignal (Simple, Split, Grouped).
        /// </summary>
        public SignalKind SignalKind
        {
            // Fixed at construction and never changed afterwards.
            get { return this.signalKind; }
        }

        /// <summary>
        /// Gets the original signal this ConnectableSignal correlates to.
        /// </summary>
        public IIOSignal OriginalSignal
        {
            get { return this.originalSignal; }
        }

        /// <summary>
        /// Gets the original signals this ConnectableSignal correlates to.
        /// </summary>
        public IList<IIOSignal> OriginalSignals
        {
            // Null for Simple and Split signals. Callers have to check SignalKind before indexing
            // into it.
            get { return this.originalSignals; }
        }

        /// <summary>
        /// Gets the name that is displayed in the connection assistant for this signal.
        /// </summary>
        public string DisplayName
        {
            // Simple signals always reflect the original's current Name, and any stored display
            // name is ignored.
            get
            {
                if (signalKind == SignalKind.Simple && originalSignal != null)
                {
                    return this.originalSignal.Name;
                }

                return this.displayName;
            }
        }

        /// <summary>
        /// Unique name of the signal. SystemName must not be null if signalKind is Simple.
        /// </summary>
        public string SystemName
        {
            // For Simple the original's FullName is returned. For Split and Grouped the given or
            // generated name is returned.
            get
            {
                if (signalKind == SignalKind.Simple && originalSignal != null)
                {
                    return this.originalSignal.FullName;
                }

                return this.systemName;
            }
        }

        /// <summary>
        /// Gets the name of the ISignalProvider that the signal belongs to (SimD, H2A, ...).
        /// </summary>
        public string SignalProviderSystemName
        {
            get
            {
                if (signalKind == SignalKind.Simple && originalSignal != null)
                {
                    return this.originalSignal.SignalProviderSystemName;
                }

                return this.signalProviderSystemName;
            }
        }

        /// <summary>
        /// Gets the data type of the connectable signal.
        /// </summary>
        public IecType DataType
        {
            // For Simple the original's DataType is returned. For Split and Grouped the type
            // passed at construction is returned, which is UNKNOWN for Simple.
            get
            {
                if (signalKind == SignalKind.Simple && originalSignal != null)
                {
                    return this.originalSignal.DataType;
                }

                return this.dataType;
            }
        }

        /// <summary>
        /// Only valid for SignalType Split: Gets the zero-based bit offset where this signal is taken from the source.
        /// </summary>
        public int SplitStartBit
        {
            // Always 0 for Simple and Grouped signals.
            get { return this.splitStartBit; }
        }

        /// <summary>
        /// Only valid for SignalType Split: Gets the amount of used bits.
        /// </summary>
        public int SplitUsedBitWidth
        {
            // 0 when the four-argument split constructor is used, and for the other kinds.
            get { return this.splitUsedBitWidth; }
        }

        /// <summary>
        /// Signal IO Type.
        /// </summary>
        public IOType IOType
        {
            // Yields Unknown when there is no signal to ask, for example a Simple signal with a
            // null original or an empty group.
            get 
            {
                IOType ioType = Syritia.SignalConnection.IOType.Unknown;
                IIOSignal signal = null;

                switch (this.SignalKind)
                {
                    case SignalKind.Simple:
                        signal = this.OriginalSignal;
                        break;
                    case SignalKind.Split:
                        signal = this.OriginalSignal;
                        break;
                    // Only the first member decides the IO type, so a group is expected to be
                    // uniform in direction.
                    case SignalKind.Grouped:
                        // Use the first Group member to determine the IO type of the grouped signal.
                        if (this.OriginalSignals.Count > 0)
                        {
                            signal = this.OriginalSignals[0];
                        }
                        break;
                }
                if (signal != null)
                {
                    ioType = signal.IOType;
                }
                return ioType;
            }
        }
    }
}
