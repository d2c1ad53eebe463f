/*
 * Requests directory data for a number and a call id, and returns nothing directly.
 */
namespace Interfaces
{
    public interface IEnterpriseDirectoryService
    {
        void GetEnterpriseDirectory(string number, string callId);
    }
}
