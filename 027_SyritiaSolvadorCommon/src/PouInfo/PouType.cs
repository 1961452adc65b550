/*
 * Enumerates POU kinds; None has value 0, the default for an unset field.
 */
namespace Syritia.Solvador.Common.PouInfo
{
    public enum PouType
    {
        None,
        Program,
        FunctionBlock,
        Function
    }
}
