/*
 * Read-only SIP login settings as five strings; consumers cannot change them through this
 * contract.
 */
namespace Interfaces
{
    public interface ISipLoginService
    {
        string OutboundProxy { get; }

        string Registrar { get; }

        string Username { get; }

        string Password { get; }

        string Domain { get; }
    }
}
