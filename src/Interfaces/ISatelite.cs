/*
 * Defines the contract each ISatelite implementation offers the host: identity strings, capability
 * flags, call and conference operations, settings, and device and presence controls. Results and
 * changes come back through events, and most custom delegates here take the ISatelite sender
 * first, so one listener can serve several implementations. Call operations address calls by
 * string call id, and both CallNew and CallCreateHandler carry a requestId beside it. The host
 * passes helpers in through AddServices, SetProxyServices, SetSkypeServices and SetConfiguration.
 * Lifetime members are Start, Login, Logout and Dispose.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace Interfaces
{
    /// <summary>
    /// Only two general states exist, and Unknown, being first, is the default value 0.
    /// </summary>
    public enum GENERAL_STATES
    {
        Unknown,
        Initialized,
    }

    public delegate void StateHandler(ISatelite sender, GENERAL_STATES state);

    public delegate void StateIndicatorHandler(ISatelite sender, StateIndicator stateIndicator);

    /// <summary>
    /// Passes the stack trace as a separate string next to the exception, tagged InternalCode or
    /// External by EXCEPTION_TYPE.
    /// </summary>
    public delegate void ExceptionHandler(ISatelite sender, string stackTrace, System.Exception ex, EXCEPTION_TYPE exceptiontype);
    public enum EXCEPTION_TYPE
    {
        InternalCode,
        External,
    }

    public delegate void ResponseHandler(ISatelite sender, CoreRequest cr, object data);
    public delegate void CallLogsControlHandler(ISatelite sender, UserControl callLogControl);
    public delegate void CallLogsReceivedHandler(ISatelite sender, object data);

    /// <summary>
    /// Unlike CallIncommingHandler, this carries a requestId and no DIRECTION; it is the same kind
    /// of requestId that CallNew accepts.
    /// </summary>
    public delegate void CallCreateHandler(ISatelite sender, string requestId, string callId, string remoteNumber, string remoteName, CallSession.CallState state, bool isVideo);
    public delegate void CallEnterpriseDirectoryHandler(ISatelite sender, string requestId, string number);
    public delegate void CallIncommingHandler(ISatelite sender, string callId, string remoteNumber, string remoteName, CallSession.CallState state, DIRECTION direction, bool isVideo);
    public delegate void CallVideoChange(ISatelite sender,  string requestId, bool isEnabled);
    public delegate void CallConferenceHandler(ISatelite sender, string id, CallSession.ConferenceState confState);
    public delegate void CallGroupHandler(ISatelite sender, string groupId, CallSession.ConferenceState confState);
    public delegate void CallMuteChange(ISatelite sender, string callId, bool isMute);
    /// <summary>
    /// The only call delegate without a sender; it passes just a number.
    /// </summary>
    public delegate void CallNewFromHistoryHandler(string number);

    public delegate void ConnStateHandler(ISatelite sender, CONN_STATE connState);

    public delegate void PresenceStateHandler(ISatelite sender, AVAILABILITY presenceState);

    public delegate void ProfileHandler(ISatelite sender, System.Windows.Media.Imaging.BitmapImage image, AVAILABILITY lyncPresence, bool propagateToLync);

    public delegate void InformationHandler(ISatelite sender, DIRECTION direction, string message);

    /// <summary>
    /// Hands over a raw frame as width, height, a format code, a byte size and the buffer; it has
    /// no sender, so a listener cannot tell implementations apart from the arguments alone.
    /// </summary>
    public delegate void VideoCallbackHandler(int pin, int width, int height, int format, int size, byte[] buffer);

    public delegate void VideoShowHandler(ISatelite sender, bool isShow);

    public delegate void ApplicationExitHandler(ISatelite sender);

    public enum VideoConnection
    {
        Connected,
        HeldOrUnknown,
        DisabledOnOtherSide,
    }

    /// <summary>
    /// NotApplicable lets InformationHandler carry messages that have no direction.
    /// </summary>
    public enum DIRECTION
    {
        In,
        Out,
        NotApplicable,
    }

    public enum CONN_STATE
    {
    }

    public enum AVAILABILITY
    {
    }

    public interface ISatelite
    {
        event ExceptionHandler OnException;
        event StateHandler OnStateChanged;
        event ResponseHandler OnResponse;

        event CallCreateHandler OnCallCreated;
        event CallIncommingHandler OnCallIncomming;
        event CallVideoChange OnCallVideoChange;
        /// <summary>
        /// Uses EventHandler&lt;CallStateArgs&gt;, so its sender arrives as object rather than
        /// ISatelite.
        /// </summary>
        event System.EventHandler<CallStateArgs> OnCallStateChanged;
        event CallLogsControlHandler OnCallLogsControl;
        event CallLogsReceivedHandler OnCallLogsReceived;
        event CallConferenceHandler OnCallConference;
        event CallGroupHandler OnCallGroup;
        event CallMuteChange OnCallMuteChange;
        event CallNewFromHistoryHandler OnCallNewFromHistory;

        event ConnStateHandler OnConnStateChanged;
        event System.EventHandler<IsPhone.PBX.RemotePartUpdateArgs> OnRemotePartUpdate;

        event PresenceStateHandler OnPresenceStateChanged;
        event ProfileHandler OnProfileChanged;
        event InformationHandler OnInformation;
        event VideoCallbackHandler OnVideoCallback;
        event VideoShowHandler OnVideoShow;
        event ApplicationExitHandler OnApplicationExit;

        event System.EventHandler<VoicemailEventArgs> OnVoiceMailReceived;

        event StateIndicatorHandler OnStateIndicatorChanged;

        event System.EventHandler<NameFoundArgs> OnNameFound;

        /// <summary>
        /// These identity strings are read-only and cannot be set through this contract.
        /// </summary>
        string ID { get; }
        string Name { get; }
        string Guid { get; }
        string Version { get; }
        string Description { get; }
        string SelectedPresenceState { get; }
        string SecondaryPlugIn_ID { get; }

        string IconUri { get; }

        bool IsCTI { get; }
        bool IsRemote { get; }

        #region supported functions

        /// <summary>
        /// Each capability flag names an operation below, such as IsSupportsCallHold beside
        /// CallHold, so callers can read it before invoking that operation.
        /// </summary>
        bool IsSupportsCallAccept { get; }
        bool IsSupportsCallRedirect { get; }
        bool IsSupportsCallVideo { get; }
        bool IsSupportsCallAudio { get; }
        bool IsSupportsCallMute { get; }
        bool IsSupportsCallHold { get; }
        bool IsSupportsCallForward { get; }
        bool IsSupportsCallForwardAllways { get; }
        bool IsSupportsCallTransfer { get; }
        bool IsSupportsCallConference { get; }
        bool IsSupportsCallGroup { get; }
        bool IsSupportsCallAudioControl { get; }
        bool IsSupportsVoicemailCall { get; }
        /// <summary>
        /// Returns a list of VideoConnection values rather than a single flag.
        /// </summary>
        List<VideoConnection> AllVideoConnected();

        bool IsSupportsChat { get; }
        bool IsSupportsFileTransfer { get; }
        bool IsSupportsDTMF { get; }
        bool IsSupportsRemoteOffice { get; }
        bool IsSupportsDND { get; }
        bool IsSupportsProfile { get; }

        bool IsSupportsSimultanRing { get; }
        bool IsSupportsLiftHandset { get; }

        #endregion supported functions

        bool IsLoggedIn { get; }
        bool IsDisabled { get; set; }
        bool IsServerCallLogAvailable { get; }
        bool IsAddressSearchAvailable { get; }
        bool IsVideoEnabled { get; set; }
        CONN_STATE ConnState { get; }
        bool NeedsRestartOnReconnect { get; }

        /// <summary>
        /// Start returns a bool, while Login and Logout report nothing directly; connection state
        /// can be read from ConnState and OnConnStateChanged.
        /// </summary>
        bool Start();
        void Dispose();
        void Login();
        void Logout();
        /// <summary>
        /// Returns a string, unlike the bool results of the other call operations, and takes the
        /// requestId that also appears in CallCreateHandler.
        /// </summary>
        string CallNew(string requestId, string number);
        bool CallRelease(string callId);
        bool CallAccept(bool isVideo, string callId);
        bool CallRedirect(string callId, string redirectToNumber);
        bool CallHold(string callId);
        bool CallTalk(string callId);
        bool CallForward(string callId, string number);
        /// <summary>
        /// The only call operation that takes two call ids.
        /// </summary>
        bool CallTransfer(string callId_A, string callId_B);
        bool CallConference(string callId);
        void CallVideoShow(bool value);
        void CallMute(string callId, bool value);
        /// <summary>
        /// The conference operations take no id, unlike CallConference, which takes one.
        /// </summary>
        bool ConferenceHold();
        bool ConferenceTalk();
        bool ConferenceHangup();
        void CallReleaseAll();
        bool CallVoiceMessaging();
        VIDEO_INFOS VideoInfos();
        void VideoShow(bool value);
        bool ProfileSet(string profileKey);
        void ProfileSetLast();
        void GetStateIndicator();
        bool PresenceStateSet(string presenceState);
        List<MenuItem> PresenceListGet();
        Interfaces.Controls.ExtTabItem TabItemSettings();
        IEnumerable<GeneralSettingsSubTab> GetGeneralSettingsSubTabs();
        MENU_INFOS MenuInfos();
        int GetMicrophoneVolume();
        int GetSpeakerVolume();
        void SetMicrophoneVolume(int value);
        void SetSpeakerVolume(int value);
        void Disable(bool value);

        void SendDtmf(string callId, string value);

        void SetCallStateDND(bool isActive, bool isRingSplash);

        void NewLyncAvailability(int availability);

        void SetCallStateRemoteOffice(bool isActive, string phoneNumber);
        void SetCallStateCallForwarding(bool isActive, string phoneNumber, bool isRingSplash);
        void SetStateSimultanRing(bool isActive);

        UserControl GetAddressSearch();

        UserControl GetCallLogControl();
        UserControl GetVoicemailControl();
        /// <summary>
        /// A paged request: start and count select the window, the dates and call type are strings,
        /// and enhanced and isCTI default to false; the result is an int.
        /// </summary>
        int GetCallLog(int start, int count, string startDate, string endDate, string callType, bool enhanced = false, bool isCTI = false);

        void LyncAudioDeviceChanged(string deviceName);
        void LyncVideoDeviceChanged(string deviceName);

        string LyncActiveRecordingDevice();
        string LyncActiveSpeakerDevice();
        string LyncActiveRingerDevice();
        string LyncActiveVideoDevice();

        /// <summary>
        /// GetServices returns an IServices, and AddServices below accepts one.
        /// </summary>
        IServices GetServices();

        void AddServices(IServices services);
        void SetProxyServices(IProxyServices proxyServices);
        
        /// <summary>
        /// Receives a list of ISatelite, so an implementation can reach other implementations
        /// through the same contract.
        /// </summary>
        void SetConfiguration(List<ISatelite> allSatellites);
        void LoadJson(string fileName, bool forceReadWrite);
        void SaveJson(string fileName, bool forceReadOnly, string oldContent);

        void SetSkypeServices(ISkypeServices skypeServices);
    }
}
