using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Syritia.SignalConnection
{
	public interface ISignalProvider
	{
        string DisplayName { get; set; }
        string SystemName { get; }
		ProviderType ProviderType { get; }
        IEnumerable<ITreeItem> TreeItems { get; }

        /// <summary>
        /// Reverse lookup from a signal to its node in TreeItems.
        /// </summary>
        ITreeItem GetTreeItem(IIOSignal signal);

        IEnumerable<ConnectionControlColumn> GetCustomColumns(ITreeItem item);
        string GetCustomColumnText(string columnName, IIOSignal signal);
        /// <summary>
        /// Follows the usual comparer convention: negative, zero or positive ordering of the two
        /// signals by the named column.
        /// </summary>
        int CompareCustomColumn(string columnName, IIOSignal signal1, IIOSignal signal2);

        IList<IIOSignal> GetIOSignals(ITreeItem item);
        IIOSignal GetIOSignal(string fullName);

        bool CanCreateSignals { get; }
        bool CanCreateTreeItemSignals(ITreeItem treeItem);
        /// <summary>
        /// Takes the origin signals read-only and returns the signals created under the destination
        /// item; errors go to the caller's collection.
        /// </summary>
        IList<IIOSignal> CreateSignals(ReadOnlyCollection<IIOSignal> originSignals, ITreeItem destination, StringCollection errorMessages);

        bool CanDeleteSignals(ReadOnlyCollection<IIOSignal> signals);
        bool DeleteSignals(ReadOnlyCollection<IIOSignal> signals, StringCollection errorMessages);

        bool CanEditSignals(ReadOnlyCollection<IIOSignal> signals);
        /// <summary>
        /// Returns the edited signals as a list rather than editing in place, so callers should use
        /// the returned objects.
        /// </summary>
        IList<IIOSignal> EditSignals(ReadOnlyCollection<IIOSignal> signals, StringCollection errorMessages);

        #region Project related functions

        void ProjectNew();
        void ProjectOpen(Uri uri);
        void ProjectSave(Uri uri);
        void ProjectClose();

        #endregion

        string GetDisplayPath(IIOSignal signal);
        bool Modified { get; }

        event EventHandler ModificationChanged;
        event EventHandler ContentsChanged;
        event EventHandler SignalsChanged;
        event EventHandler ColumnsChanged;
	}

	// Provider types come from the requirements document
	// 2.6.1 Definitions
	// Fieldbus provider: provider that comes from a fieldbus system.
	// Programming provider: provider that comes from the logic side (inputs/outputs of the programming).
	// Standard provider: provider that is not a programming provider or a Fieldbus provider.
	// Every signal provider has to set this property
	public enum ProviderType
	{
		Standard,
		Fieldbus,
		Programming,
	}

    /// <summary>
    /// An optional extra interface a provider may add to supply its own type text for a signal.
    /// </summary>
    public interface ISignalProviderTypeText
    {
        string GetCustomTypeText(IIOSignal signal);
    }
}
