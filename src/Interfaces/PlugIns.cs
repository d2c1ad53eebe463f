/*
 * Plug-in choices with fixed numbers: CTI, SIP, or both.
 */
namespace Interfaces
{
    public enum PlugIns
    {
        CTI = 0,
        SIP = 1,
        BOTH = 2
    }
}
