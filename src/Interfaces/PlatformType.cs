/*
 * Platform kinds with fixed numbers; None is 0, the default of an unset field.
 */
namespace Interfaces
{
    public enum PlatformType
    {
        None = 0,
        Broadsoft = 1,
        AvayaBreeze = 2,
        Cirpack = 3
    }
}
