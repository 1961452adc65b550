/*
 * Settable range with lower and upper bounds, a unit, and lower and upper raw values that each
 * hold a number.
 */
namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IRange
    /// description: Provides necessary IRange Element.
    public interface IRange : IAbstractBaseElement, System.ICloneable
    {
        ILowerRange LowerRange { get; set;}
        IUpperRange UpperRange { get; set;}
        IUnit Unit { get; set;}
        ILowerRawValue LowerRawValue { get; set;}
        IUpperRawValue UpperRawValue { get; set;}
    }
}
