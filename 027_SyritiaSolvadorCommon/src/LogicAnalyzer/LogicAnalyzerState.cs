/*
 * Lists logic analyzer states; None has value 0, the default for an unset field.
 */
namespace Syritia.Solvador.Common.LogicAnalyzer
{
    public enum LogicAnalyzerState
    {
        None,
        Inactive,
        Active,
        ActiveCont
    }
}
