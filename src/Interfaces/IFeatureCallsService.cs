using System.Collections.Generic;

namespace Interfaces
{
    /// <summary>
    /// Lists the feature codes a user can switch on or off.
    /// </summary>
    public interface IFeatureCallsService
    {
        bool CanEdit { get; set; }

        List<Welsarex.DataStructures.FeatureConfiguration> GetFeatures();

        event System.EventHandler<System.EventArgs> FeaturesChanged;

        event System.EventHandler<IsPhone.PBX.FailureArgs> Failed;

        /// <summary>
        /// featureCode indicates the feature whose state is changed, enabled indicates whether it is activated or disabled
        /// </summary>
        /// <param name="featureCode"></param>
        /// <param name="enabled"></param>
        void EnableFeature(string featureCode, bool enabled);

        /// <summary>
        /// Reports pickup group changes; PickupCall answers a call in that group.
        /// </summary>
        event System.EventHandler<PickupGroupArgs> PickupGroupStatusChanged;
        void PickupCall();
        void PublishAgentStatus(string code);
    }
}
