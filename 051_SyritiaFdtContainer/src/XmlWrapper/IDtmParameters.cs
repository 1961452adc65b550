/*
 * Settable contract tying a storage state and a data set state to a device type and a device, plus
 * a ModifiedInDevice flag.
 */
namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDtmParameters
    /// description: Provides necessary IDtmParameters Element.
    public interface IDtmParameters : IAbstractBaseElement, System.ICloneable
    {
        StorageState StorageState { get; set;}

        DataSetState DataSetState { get; set;}

        IDtmDeviceType DtmDeviceType { get; set;}

        IDtmDevice DtmDevice { get; set;}

        bool ModifiedInDevice { get; set;}
    }
}
