/*
 * Declares interfaces for elements of the FDT XML wrapper, each extending IAbstractBaseElement,
 * IAbstractBaseReadWriteAccessElement or IBaseIdentification. The interfaces reference each other
 * to form an element tree. Read and write commands own a request, a reply and response codes.
 * Variants and ranges offer alternative value slots, and structuring nodes and sub-nodes nest
 * recursively. Members with a setter can be changed through the interface while the rest can only
 * be read, and nullable members mark values that may be absent.
 */
using System;
using System.Collections.Generic;

using System.Xml.Serialization;

namespace Syritia.Fdt.Container.XmlWrapper
{
    #region portTypes

    #region rangesType

    public interface IRanges : IAbstractBaseElement
    {
        /// <summary>
        /// RangeList is typed as IList rather than ReadOnlyCollection, unlike the list members of
        /// IRequest and IReply.
        /// </summary>
        IList<IRange> RangeList { get; }
    }

    #endregion

    #region read

    /// <summary>
    /// A command number plus request, reply and response codes. IReply carries its own
    /// ResponseCodes too, so codes can sit at both the command and the reply level.
    /// </summary>
    public interface IReadCommand : IAbstractBaseElement
    {
        uint CommandNumber { get; }
        IRequest Request { get; }
        IReply Reply { get; }
        IResponseCodes ResponseCodes { get; }
    }

    #endregion

    #region RecordDataAddressType

    public interface IRecordDataAddress : IAbstractBaseElement
    {
        /// <summary>
        /// Data is located by Index plus a ByteOffset and a BitOffset, all uint and so never
        /// negative.
        /// </summary>
        uint Index { get; }
        uint BitOffset { get; }
        uint ByteOffset { get; }
    }

    #endregion

    #region regExprType

    public interface IRegExpr : IAbstractBaseElement
    {
        string Match { get; }
        string NoMatch { get; }
    }

    #endregion

    #region reply

    public interface IReply : IAbstractBaseElement
    {
        /// <summary>
        /// ReadOnlyCollection lets callers read and index channel references and command
        /// parameters, but its public surface has no Add or Remove.
        /// </summary>
        System.Collections.ObjectModel.ReadOnlyCollection<IChannelReference> ChannelReferences { get; }
        System.Collections.ObjectModel.ReadOnlyCollection<ICommandParameters> CommandParameterses { get; }
        IResponseCodes ResponseCodes { get; }
    }

    #endregion

    #region request

    public interface IRequest : IAbstractBaseElement
    {
        System.Collections.ObjectModel.ReadOnlyCollection<IChannelReference> ChannelReferences { get; }
        System.Collections.ObjectModel.ReadOnlyCollection<ICommandParameters> CommandParameterses { get; }
    }

    #endregion

    #region responseCodesType

    public interface IResponseCodes : IAbstractBaseElement
    {
        System.Collections.ObjectModel.ReadOnlyCollection<IEnumeratorEntry> EnumeratorEntries { get; }
    }

    #endregion

    #region RxPdoRefType

    /// <summary>
    /// IRxPdoRef and ITxPdoRef declare the same BitPosition and Index pair yet are separate types,
    /// so one can't be passed where the other is expected.
    /// </summary>
    public interface IRxPdoRef : IAbstractBaseElement
    {
        uint BitPosition { get; }
        uint Index { get; }
    }

    #endregion

    #region scanIdentification

    public interface IScanIdentification : IBaseIdentification
    {
        /// <summary>
        /// ConfiguredState is nullable, so a scanned entry may have no configured state. The three
        /// IIdElement members each hold one identifying item alongside the inherited base
        /// identification.
        /// </summary>
        ConfiguredState? ConfiguredState { get; }
        ICommunicationError CommunicationError { get; }
        IIdElement IdAddress { get; }
        IIdElement IdDeviceTag { get; }
        IIdElement IdSerialNumber { get; }
    }

    #endregion

    #region scanIdentificationsType

    public interface IScanIdentifications : IAbstractBaseElement
    {
        /// <summary>
        /// BusCategoryValue and ResultState describe the whole scan result, while each entry of
        /// ScanIdentificationList describes one scanned identification.
        /// </summary>
        Guid BusCategoryValue { get; }
        ResultState ResultState { get; }
        IList<IScanIdentification> ScanIdentificationList { get; }
    }

    #endregion

    #region scanModeType

    public interface IScanMode : IAbstractBaseElement
    {
        /// <summary>
        /// Both members have setters, unlike most interfaces here, so a scan mode can be built up
        /// or changed through this interface.
        /// </summary>
        Guid BusCategory { get; set; }
        scanMode ScanMode { get; set; }
    }

    #endregion

    #region semanticInformation

    public interface ISemanticInformation : IAbstractBaseElement
    {
        string ApplicationDomain { get; }
        string SemanticId { get; }
        string Address { get; }
    }

    #endregion

    #region slaveAddress

    /// <summary>
    /// Extends IAbstractBaseReadWriteAccessElement instead of IAbstractBaseElement, as do
    /// IStatusInformation, IValue and IVersionInformation in this file.
    /// </summary>
    public interface ISlaveAddress : IAbstractBaseReadWriteAccessElement
    {
        uint SlaveAddressValue { get; }
    }

    #endregion

    #region sourceType

    public interface ISource : IAbstractBaseElement
    {
        string Identifier { get; }
        string Label { get; }
        string ProjectName { get; }
    }

    #endregion

    #region StaticValueType

    public interface IStaticValue : IAbstractBaseElement
    {
        /// <summary>
        /// A settable double, so whole and fractional static values share one numeric type.
        /// </summary>
        double StaticValueValue { get; set; }
    }

    #endregion

    #region statusInformation

    public interface IStatusInformation : IAbstractBaseReadWriteAccessElement
    {
        IList<IEnumeratorEntry> EnumeratorEntries { get; }
    }

    #endregion

    #region stringData

    public interface IStringData : IAbstractBaseElement
    {
        string StringValue { get; set; }
    }

    #endregion

    #region structuredElement

    public interface IStructuredElement : IAbstractBaseElement
    {
        uint BitLength { get; set; }
        IDisplay Display { get; set; }
        IDtmVariableReference DtmVariableReference { get; set; }
        /// <summary>
        /// StructuredElementEntry has only a getter, even though its sibling members are settable.
        /// SubstituteValueEntry, UnitEntry, RangeEntry, ValueEntry and VariantEntry follow the same
        /// pattern.
        /// </summary>
        StructuredElementEntry StructuredElementEntry { get; }
    }

    #endregion

    #region structuredElementsType

    public interface IStructuredElements : IAbstractBaseElement
    {
        IList<IStructuredElement> StructuredElementList { get; }
    }
    #endregion

    #region structuredVariableType

    /// <summary>
    /// BinaryVariable and StructuredElements are two settable slots next to DataTypeDescriptor, and
    /// the interface doesn't say which of them must be filled.
    /// </summary>
    public interface IStructuredVariable : IAbstractBaseElement
    {
        IBinaryVariable BinaryVariable { get; set; }
        IStructuredElements StructuredElements { get; set; }
        string DataTypeDescriptor { get; set; }
    }

    #endregion

    #region structuringNodeType

    /// <summary>
    /// Owns an IStructuringSubNodes whose StructuringNodeList holds further IStructuringNode items,
    /// so nodes form a tree of any depth, with IDtmNode entries possible at each level.
    /// </summary>
    public interface IStructuringNode : IAbstractBaseElement
    {
        string Identifier { get; }
        string Label { get; }
        string Category { get; }
        IStructuringSubNodes StructuringSubNodes { get; }
    }

    #endregion

    #region structuringSubNodesType

    public interface IStructuringSubNodes : IAbstractBaseElement
    {
        IList<IDtmNode> DtmNodeList { get; }
        IList<IStructuringNode> StructuringNodeList { get; }
    }
    #endregion

    #region substituteType

    public interface ISubstituteType : IAbstractBaseElement
    {
        /// <summary>
        /// Wraps a single SubstituteType enum value so that it can appear as its own element inside
        /// ISubstituteValue.
        /// </summary>
        SubstituteType SubstituteTypeValue { get; }
    }

    #endregion
    
    #region substituteValueType

    public interface ISubstituteValue : IAbstractBaseElement
    {
        ISubstituteType SubstituteType { get; set; }
        IVariant Variant { get; set; }
        SubstituteValueEntry SubstituteValueEntry { get; }
    }

    #endregion

    #region SupportedType

    public interface ISupported : IAbstractBaseElement
    {
        LevelOfSupport LevelOfSupport { get; }
        /// <summary>
        /// DataSetId is a Guid, a value type, so it can't be null, and neither can LevelOfSupport.
        /// </summary>
        System.Guid DataSetId { get; }
        string Description { get; }
    }

    #endregion

    #region supportedLanguagesType

    public interface ISupportedLanguages : IAbstractBaseElement
    {
        IList<ILanguageId> LanguageIds { get; }
    }

    #endregion

    #region textLineType

    public interface ITextLine : IAbstractBaseElement
    {
        string FdtString { get; }
    }

    #endregion

    #region timeData

    public interface ITimeData : IAbstractBaseElement
    {
        /// <summary>
        /// Time is a non-nullable DateTime, whereas IVersionInformation.Date is DateTime? and may
        /// be absent.
        /// </summary>
        DateTime Time { get; set; }
    }

    #endregion

    #region TxPdoRefType

    public interface ITxPdoRef : IAbstractBaseElement
    {
        uint BitPosition { get; }
        uint Index { get; }
    }

    #endregion

    #region unitType

    public interface IUnit : IAbstractBaseElement
    {
        IEnumeratorVariable EnumeratorVariable { get; }
        IChannelReference ChannelReference { get; }
        UnitEntry UnitEntry { get; }
    }

    #endregion

    #region upperRange

    /// <summary>
    /// NumberData, StringData, TimeData and ChannelReference are alternative settable slots for the
    /// bound. The interface itself doesn't enforce that only one of them is filled.
    /// </summary>
    public interface IUpperRange : IAbstractBaseElement
    {
        INumberData NumberData { get; set; }
        IStringData StringData { get; set; }
        ITimeData TimeData { get; set; }
        IChannelReference ChannelReference { get; set; }
        RangeEntry RangeEntry { get; }
    }

    #endregion

    #region upperRawValue

    public interface IUpperRawValue : IAbstractBaseElement
    {
        /// <summary>
        /// Unlike IUpperRange, the raw upper value is a single double with no alternative slots and
        /// no setter.
        /// </summary>
        double Number { get; }
    }

    #endregion

    #region userDefinedBusType

    public interface IUserDefinedBus : IAbstractBaseElement
    {
        /// <summary>
        /// Address slots for three bus kinds sit side by side, and nothing in the interface marks
        /// which one is set.
        /// </summary>
        IInterbusAddress InterbusAddress { get; }
        IIOLinkAddress IOLinkAddress { get; }
        IProfinetDeviceList ProfinetDeviceList { get; }
    }

    #endregion

    #region valueType

    public interface IValue : IAbstractBaseReadWriteAccessElement
    {
        IDisplay Display { get; }
        IVariant Variant { get; }
        ValueEntry ValueEntry { get; }
    }

    #endregion

    #region variableType

    public interface IVariable : IAbstractBaseElement
    {
        IEnumeratorEntry EnumeratorEntry { get; set; }
    }

    #endregion

    #region variantType

    /// <summary>
    /// Declares one settable slot per kind of value, from strings and numbers to binary and
    /// structured variables. DataType is the member that names a kind, and the interface doesn't
    /// itself enforce that the filled slot matches it.
    /// </summary>
    public interface IVariant : IAbstractBaseElement
    {
        IStringData StringData { get; set; }
        INumberData NumberData { get; set; }
        ITimeData TimeData { get; set; }
        IEnumeratorVariable EnumeratorVariable { get; set; }
        IBitEnumeratorVariable BitEnumeratorVariable { get; set; }
        IBinaryVariable BinaryVariable { get; set; }
        IStructuredVariable StructuredVariable { get; set; }
        DataType DataType { get; set; }

        VariantEntry VariantEntry { get; }
        string DisplayFormat { get; set; }
        /// <summary>
        /// ByteLength is a nullable uint, so a variant may have no byte length, and a set length
        /// can't be negative.
        /// </summary>
        uint? ByteLength { get; set; }
    }

    #endregion

    #region versionInformationType
    
    public interface IVersionInformation : IAbstractBaseReadWriteAccessElement
    {
        DateTime? Date { get; set; }
        string Name { get; set; }
        string Vendor { get; set; }
        string Version { get; set; }
        string Descriptor { get; set; }
    }

    #endregion


    #region write

    /// <summary>
    /// Declares the same four members as IReadCommand, but the two types aren't related by
    /// inheritance, so code must handle each separately.
    /// </summary>
    public interface IWriteCommand : IAbstractBaseElement
    {
        uint CommandNumber { get; }
        IRequest Request { get; }
        IReply Reply { get; }
        IResponseCodes ResponseCodes { get; }

    }
    #endregion

    #endregion portTypes
}
