/// <summary>
/// solvaDor namespace
/// </summary>
namespace Solvador.Pcos
{
    class NamespaceDoc
    {
        //dummy to get PcAdmin to run...
    }
}
