/*
 * Callback signature that reports progress as a state code plus a value.
 */
namespace LorveZo
{
    public delegate void ProgressEventHandler(int nState, int nValue);
}
