/*
 * Gathers six service contracts behind one object; ISatelite exposes it through GetServices and
 * receives one through AddServices.
 */
namespace Interfaces
{
    public interface IServices
    {
        IEnterpriseDirectoryService GetEnterpriseDirectoryService();
        IDeviceDetectionService GetDeviceDetectionService();
        ICallLogService GetCallLogService();
        ISipLoginService GetSipLoginService();
        ITeamService GetTeamService();
        IFeatureCallsService GetFeatureCallsService();
    }
}
