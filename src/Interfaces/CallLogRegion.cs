/*
 * Names the two parts of the call log: calls and messages.
 */
namespace Interfaces
{
    public enum CallLogRegion
    {
        Calls,
        Messages
    }
}
