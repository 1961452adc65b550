/*
 * Classifies one RPN trigger item as a variable, constant or operation.
 */
namespace Syritia.Online.Services
{
    public enum RpnItemKind
    {
        Variable = 0,
        Constant = 1,
        Operation = 2,
    }
}
