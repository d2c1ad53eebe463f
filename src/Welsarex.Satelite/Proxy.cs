/*
 * Loads telephony plug-ins from DLL files and acts as one static hub for them. It subscribes to
 * each plug-in's events and raises its own static events in their place. Most of those events pass
 * only when the sender is the selected output, and many are handed to thread-pool threads first.
 * OutputSet chooses one output plug-in: calls, volumes and devices go to that output, while
 * presence, profile, do-not-disturb and forwarding go to the enabled plug-in named by its
 * SecondaryPlugIn_ID. The intended order is Load, then Start, which sets the started flag and
 * begins five-second device polling, then OutputSet and Login. Before Start, several calls do
 * nothing. The plug-in list, selected output, collected services, call list and number-to-name
 * book are shared by every member.
 */
using Welsarex.Language;
using Welsarex.PopUp;
using Interfaces;
using IsPhone.PBX;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Welsarex.Satelite
{
    /// <summary>
    /// Every member is static, so all callers share one set of plug-ins, one selection and one set
    /// of event subscribers. Events raised from BeginInvoke or ThreadPool callbacks reach their
    /// handlers on worker threads, not on the WPF UI thread.
    /// </summary>
    public static class Proxy
    {
        /// <summary>
        /// Carries only the exception, unlike Interfaces.ExceptionHandler, which also passes the
        /// sender, stack trace and exception type.
        /// </summary>
        public delegate void ExceptionHandler(Exception ex);
        public delegate void OutputChangedHandler(ISatelite satelite);
        /// <summary>
        /// Raised from endGetMenuItem with the PUri and Header of the MENU_INFOS that a plug-in
        /// returned, plus that plug-in.
        /// </summary>
        public delegate void MenuInfosHandler(string pUri, string header, ISatelite satelite);
        public delegate void InitializedStateHandler();

        /// <summary>
        /// Re-raises exceptions that plug-ins report, from begin_OnException on a thread-pool
        /// thread, with no selected-output filter.
        /// </summary>
        public static event Interfaces.ExceptionHandler OnOutputException;
        /// <summary>
        /// Raised for exceptions that the hub itself catches around plug-in calls. Load subscribes
        /// Proxy_OnProxyException so each one is also logged.
        /// </summary>
        public static event Proxy.ExceptionHandler OnProxyException;
        public static event Proxy.MenuInfosHandler OnReceivedMenuInfos;
        /// <summary>
        /// Raised synchronously inside OutputSet whenever the selection changes, including before
        /// Start.
        /// </summary>
        public static event Proxy.OutputChangedHandler OnOutputChanged;
        public static event Proxy.InitializedStateHandler OnInitialized;

        /// <summary>
        /// Passes only for the selected output. The check runs later on a thread-pool thread, so it
        /// compares against the selection at dispatch time, not at arrival.
        /// </summary>
        public static event Interfaces.ConnStateHandler OnConnStateChanged;

        /// <summary>
        /// Selected output only. Before raising it, the hub records the call ID in _callList.
        /// </summary>
        public static event Interfaces.CallCreateHandler OnCallCreated;
        /// <summary>
        /// Selected output only. It is raised synchronously on the plug-in's own thread, after the
        /// caller's name has been stored in sipBook.
        /// </summary>
        public static event Interfaces.CallIncommingHandler OnCallIncomming;

        /// <summary>
        /// Selected output only. It is raised on the plug-in's thread while holding lockObject, so
        /// its handlers never run at the same time.
        /// </summary>
        public static event EventHandler<CallStateArgs> OnCallStateChanged;

        /// <summary>
        /// Raised for every plug-in, with no selection filter, from a ThreadPool work item.
        /// </summary>
        public static event EventHandler<RemotePartUpdateArgs> OnRemotePartUpdate;
        public static event Interfaces.CallConferenceHandler OnCallConference;
        public static event Interfaces.CallGroupHandler OnCallGroup;

        /// <summary>
        /// Video frames from any plug-in, passed on unchanged from a thread-pool thread.
        /// </summary>
        public static event Interfaces.VideoCallbackHandler OnVideoCallBack;
        public static event EventHandler<NameFoundArgs> OnNameFound;
        /// <summary>
        /// Comes from the single team service that Load subscribed to.
        /// </summary>
        public static event EventHandler<TeammateCalledArgs> OnTeammateCall;

        /// <summary>
        /// Raised synchronously, before the hub dials the same number on the selected output in the
        /// background.
        /// </summary>
        public static event EventHandler<CallNewFromHistoryArgs> OnCallNewFromHistory;

        /// <summary>
        /// Set by Load to the number of plug-ins it accepted. begin_OnStateChanged treats this
        /// value as the number of Initialized events to wait for.
        /// </summary>
        public static int SateliteCount { get; set; }

        /// <summary>
        /// The first non-null team service that Load found. StopOnDisconnect, RestartOnReconnect,
        /// Dispose and the teammate call methods use it.
        /// </summary>
        private static ITeamService teamService;

        /// <summary>
        /// Holds the value last given to IsEnabledVideo, whatever the output supports. The getter
        /// masks it.
        /// </summary>
        private static bool _isEnabledVideo = false;

        /// <summary>
        /// Combines the video state of every plug-in, strongest first: Connected if any connection
        /// has full video, else DisabledOnOtherSide if only our side transmits on any, else
        /// HeldOrUnknown. For example, the lists [HeldOrUnknown, DisabledOnOtherSide] and
        /// [Connected] give Connected.
        /// </summary>
        public static Interfaces.VideoConnection VideoConnection()
        {
            var temp = new List<Interfaces.VideoConnection>();
            // Disabled plug-ins are included, so a disabled plug-in still reporting a connected
            // stream gives Connected.
            foreach (var sat in _satAssemblies)
            {
                temp.AddRange(sat.AllVideoConnected());
            }
            if (temp.Exists(vc => { return vc == Interfaces.VideoConnection.Connected; }))
            {
                return Interfaces.VideoConnection.Connected;
            }
            else if (temp.Exists(vc => { return vc == Interfaces.VideoConnection.DisabledOnOtherSide; }))
            {
                return Interfaces.VideoConnection.DisabledOnOtherSide;
            }
            return Interfaces.VideoConnection.HeldOrUnknown;
        }

        /// <summary>
        /// Reads false when no output is selected or the output has no call video, even after true
        /// was set. Setting it pushes the value to every loaded plug-in, whether selected or
        /// disabled. For example, setting true while the output lacks video support leaves the
        /// getter at false, yet each plug-in still receives true.
        /// </summary>
        public static bool IsEnabledVideo
        {
            get
            {
                if (_selectedOutput == null) return false;
                if (!_selectedOutput.IsSupportsCallVideo) return false;
                return _isEnabledVideo;
            }
            set
            {
                _isEnabledVideo = value;
                foreach (var sat in _satAssemblies)
                {
                    sat.IsVideoEnabled = _isEnabledVideo;
                }
            }
        }

        public static event Interfaces.VideoShowHandler OnVideoShow;
        public static event Interfaces.CallVideoChange OnCallVideoChange;
        public static event Interfaces.CallMuteChange OnCallMuteChange;
        public static event Interfaces.PresenceStateHandler OnPresenceStateChanged;
        public static event EventHandler<Interfaces.VoicemailEventArgs> OnVoiceMailReceived;

        public static event Interfaces.InformationHandler OnInformation;
        public static event Interfaces.CallLogsControlHandler OnCallLogsControl;
        public static event Interfaces.CallLogsReceivedHandler OnCallLogsReceived;
        public static event Interfaces.CallEnterpriseDirectoryHandler OnCallEnterpriseDirectory;
        public static event Interfaces.ProfileHandler OnProfileChanged;
        public static event Interfaces.StateIndicatorHandler OnStateIndicatorChanged;
        public static event Interfaces.ApplicationExitHandler OnApplicationExit;

        /// <summary>
        /// Unlike the other feature flags, this one comes from the selected output itself, not from
        /// its secondary plug-in.
        /// </summary>
        public static bool IsSupportsCallVideo
        {
            get
            {
                if (_selectedOutput == null) return false;
                return _selectedOutput.IsSupportsCallVideo;
            }
        }

        /// <summary>
        /// Feature flags of this form read false when no output is selected, or when no enabled
        /// plug-in has the output's SecondaryPlugIn_ID. Otherwise they report that secondary
        /// plug-in's own flag.
        /// </summary>
        public static bool IsSupportsCallAccept
        {
            get
            {
                if (_selectedOutput == null) return false;
                var temp = getSecondarySatelite(_selectedOutput.SecondaryPlugIn_ID);
                if (temp == null) return false;
                return temp.IsSupportsCallAccept;
            }
        }

        /// <summary>
        /// Sent to every plug-in, disabled ones included, in load order.
        /// </summary>
        public static void NewLyncAvailability(int availability)
        {
            foreach (var sat in _satAssemblies)
            {
                sat.NewLyncAvailability(availability);
            }
        }

        public static bool IsSupportsDND
        {
            get
            {
                if (_selectedOutput == null) return false;
                var temp = getSecondarySatelite(_selectedOutput.SecondaryPlugIn_ID);
                if (temp == null) return false;
                return temp.IsSupportsDND;
            }
        }

        /// <summary>
        /// Only the first service set, in load order, that offers an enterprise directory service
        /// receives the query. When none offers one, nothing happens and the caller is not told.
        /// </summary>
        public static void QueryEnterpriseDirectory(string number, string callId)
        {
            foreach (var item in allServices)
            {
                var ede = item.GetEnterpriseDirectoryService();
                if (ede == null) continue;
                ede.GetEnterpriseDirectory(number, callId);
                return;
            }
        }

        /// <summary>
        /// True when any loaded plug-in, disabled or not, offers address search.
        /// </summary>
        public static bool IsAddressSearchAvailable
        {
            get
            {
                foreach (var sat in _satAssemblies)
                {
                    if (sat.IsAddressSearchAvailable) return true;
                }
                return false;
            }
        }

        public static bool IsSupportsRemoteOffice
        {
            get
            {
                if (_selectedOutput == null) return false;
                var temp = getSecondarySatelite(_selectedOutput.SecondaryPlugIn_ID);
                if (temp == null) return false;
                return temp.IsSupportsRemoteOffice;
            }
        }

        public static bool IsSupportsCallForward
        {
            get
            {
                if (_selectedOutput == null) return false;
                var temp = getSecondarySatelite(_selectedOutput.SecondaryPlugIn_ID);
                if (temp == null) return false;
                return temp.IsSupportsCallForward;
            }
        }

        public static bool IsSupportsCallForwardAllways
        {
            get
            {
                if (_selectedOutput == null) return false;
                var temp = getSecondarySatelite(_selectedOutput.SecondaryPlugIn_ID);
                if (temp == null) return false;
                return temp.IsSupportsCallForwardAllways;
            }
        }

        public static bool IsSupportsSimultanRing
        {
            get
            {
                if (_selectedOutput == null) return false;
                var temp = getSecondarySatelite(_selectedOutput.SecondaryPlugIn_ID);
                if (temp == null) return false;
                return temp.IsSupportsSimultanRing;
            }
        }

        public static bool IsSupportsProfile
        {
            get
            {
                if (_selectedOutput == null) return false;
                var temp = getSecondarySatelite(_selectedOutput.SecondaryPlugIn_ID);
                if (temp == null) return false;
                return temp.IsSupportsProfile;
            }
        }

        /// <summary>
        /// An empty string when nothing is selected; otherwise the selected output's ID. The
        /// conference calls and CallNew look the output up again by this ID.
        /// </summary>
        private static string _outputSelectedID
        {
            get
            {
                if (_selectedOutput == null) return string.Empty;
                return _selectedOutput.ID;
            }
        }

        /// <summary>
        /// Audio settings are offered only when a non-CTI output is selected.
        /// </summary>
        public static bool IsSupportsAudioSettings
        {
            get
            {
                if (_selectedOutput == null) return false;
                return !_selectedOutput.IsCTI;
            }
        }

        /// <summary>
        /// True only when exactly one plug-in is loaded and it is not CTI. The count test comes
        /// first, so an empty list never reaches the index into _satAssemblies.
        /// </summary>
        public static bool IsSIPonly
        {
            get
            {
                return GetSatelites().Count == 1 && !_satAssemblies[0].IsCTI;
            }
        }

        /// <summary>
        /// Static field initializers run before the static constructor body, so the null
        /// initializers further down run first. The lists created here are the ones that remain.
        /// </summary>
        static Proxy()
        {
            _satAssemblies = new List<ISatelite>();
            _callList = new SortedList<string, Interfaces.CallSession.ExtCall>();
        }

        /// <summary>
        /// Load looks up this full type name in each DLL and skips any file that lacks it.
        /// </summary>
        private const string SAT_CORE_TYPE_NAME = "Welsarex.Satelite.Core";

        private static List<ISatelite> _satAssemblies = null;
        private static ISatelite _selectedOutput = null;
        private static SortedList<string, Interfaces.CallSession.ExtCall> _callList = null;
        /// <summary>
        /// Set by Start and cleared by Dispose. Login, Logout, SettingsTabItems and the
        /// enable/disable part of OutputSet do nothing while it is false.
        /// </summary>
        private static bool _isStarted = false;
        /// <summary>
        /// Raised atomically by begin_OnStateChanged for each Initialized event from any plug-in.
        /// </summary>
        private static int _initializedCount = 0;
        /// <summary>
        /// Services returned by accepted plug-ins, in load order. ExtractService and
        /// QueryEnterpriseDirectory search it front to back.
        /// </summary>
        private static List<IServices> allServices = new List<IServices>();
        /// <summary>
        /// Written by the device detection thread and read by the Use action of NotifyNewHookDevice
        /// when the user clicks it.
        /// </summary>
        private static Interfaces.IDeviceDetectionService _deviceDetection = null;

        /// <summary>
        /// Maps a remote number to the name learned from incoming calls on the selected output.
        /// Every access locks the dictionary itself.
        /// </summary>
        private static Dictionary<string, string> sipBook = new Dictionary<string, string>();
        /// <summary>
        /// Serializes the raising of OnCallStateChanged only. sipBook and _callList use their own
        /// locks.
        /// </summary>
        private static object lockObject = new object();

        private static ISkypeServices _skypeServices = null;

        private static void SetSkypeServices(ISkypeServices skypeServices)
        {
            _skypeServices = skypeServices;
        }

        /// <summary>
        /// Loads every "Welsarex.Satelite*.dll" in the Satelites folder next to the executing
        /// assembly, wires each plug-in's events into this hub, and then shares all services with
        /// every plug-in. The result is always true. A failure in one file shows a message box and
        /// raises OnProxyException, and loading then goes on with the next file.
        /// </summary>
        public static bool Load(bool isProvisioningActive, bool isEnabledCTI, bool isEnabledSIP, ProxyConfiguration config)
        {
            // Must come before the plug-in setup loop, which hands _skypeServices to every
            // plug-in.
            SetSkypeServices(config.SkypeServices);

            // Each call to Load adds one more subscription. A second Load would make every hub
            // exception logged twice.
            OnProxyException += Proxy_OnProxyException;

            // CodeBase is a URI string, so the combined folder path is turned back into a local
            // file path through Uri.LocalPath.
            string dllPath = new Uri(Path.Combine(
                Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase), "Satelites")).LocalPath;
            // Creating the folder keeps Directory.GetFiles from failing on a missing folder. On a
            // first run the loop then finds no files and loads nothing.
            if (!Directory.Exists(dllPath))
            {
                Directory.CreateDirectory(dllPath);
            }
            // Counts only the plug-ins that were accepted. begin_OnStateChanged compares the
            // number of Initialized events against this count.
            SateliteCount = 0;

            // Matches file names that begin with "Welsarex.Satelite" and end in ".dll". The order
            // Directory.GetFiles returns becomes the plug-in order, which decides the fallback
            // output in OutputSet, IsSIPonly and every "first plug-in" lookup.
            foreach (var file in Directory.GetFiles(dllPath, "Welsarex.Satelite*.dll"))
            {
                try
                {
                    var lAssembly = Assembly.LoadFile(file);
                    if (lAssembly == null) continue;
                    var type = lAssembly.GetType(SAT_CORE_TYPE_NAME);
                    if (type == null) continue;

                    // An optional public static PreCheck with no parameters runs before the
                    // instance is created. If it throws, Invoke wraps the error in a
                    // TargetInvocationException, which is why the catch below shows
                    // InnerException.Message when there is one.
                    var preCheck = type.GetMethod("PreCheck");
                    if (preCheck != null)
                    {
                        preCheck.Invoke(type, new object[] { });
                    }

                    // The type needs a public parameterless constructor. A type that does not
                    // implement ISatelite gives null through the as cast and is skipped.
                    var satInstance = Activator.CreateInstance(type) as ISatelite;
                    if (satInstance == null)
                        continue;

                    // With provisioning on, IsCTI is read by reflection and parsed from its text,
                    // so a missing or non-boolean property skips the plug-in. With SIP enabled,
                    // every plug-in passes. With SIP off, only CTI plug-ins pass, and only when
                    // CTI is enabled. For example, isEnabledSIP false and isEnabledCTI true keeps
                    // a CTI plug-in and skips a non-CTI one. Without provisioning, all plug-ins
                    // pass.
                    if (isProvisioningActive)
                    {
                        var mi = type.GetProperty("IsCTI");
                        if (mi == null)
                            continue;
                        object result = mi.GetValue(satInstance, null);
                        if (result == null)
                            continue;
                        bool isCTI = false;
                        if (!bool.TryParse(result.ToString(), out isCTI))
                            continue;
                        if (!isCTI && !isEnabledSIP)
                            continue;
                        if (!isEnabledSIP)
                        {
                            if (isCTI)
                            {
                                if (!isEnabledCTI)
                                    continue;
                            }
                        }
                    }

                    // Handlers are attached only to accepted plug-ins, before they join the list.
                    // A plug-in skipped above is never listed and never hooked.
                    satInstance.OnException += new Interfaces.ExceptionHandler(satInstance_OnException);
                    satInstance.OnInformation += new Interfaces.InformationHandler(satInstance_OnInformation);
                    satInstance.OnConnStateChanged += new Interfaces.ConnStateHandler(satInstance_OnConnStateChanged);
                    satInstance.OnStateChanged += new Interfaces.StateHandler(satInstance_OnStateChanged);

                    satInstance.OnCallCreated += new Interfaces.CallCreateHandler(satInstance_OnCallCreated);
                    satInstance.OnCallIncomming += new Interfaces.CallIncommingHandler(satInstance_OnCallIncomming);

                    satInstance.OnCallStateChanged += new EventHandler<CallStateArgs>(satInstance_OnCallStateChanged);
                    satInstance.OnRemotePartUpdate += SatInstance_OnRemotePartUpdate;

                    satInstance.OnCallConference += new Interfaces.CallConferenceHandler(satInstance_OnConference);
                    satInstance.OnCallGroup += new Interfaces.CallGroupHandler(satInstance_OnGroup);

                    satInstance.OnVideoCallback += new Interfaces.VideoCallbackHandler(satInstance_OnVideoCallback);
                    satInstance.OnVideoShow += new Interfaces.VideoShowHandler(satInstance_OnVideoShow);
                    satInstance.OnCallVideoChange += new Interfaces.CallVideoChange(satInstance_OnCallVideoChange);
                    satInstance.OnCallLogsControl += new Interfaces.CallLogsControlHandler(satInstance_OnCallLogsControl);
                    satInstance.OnCallLogsReceived += new Interfaces.CallLogsReceivedHandler(satInstance_OnCallLogsReceived);

                    satInstance.OnCallMuteChange += new Interfaces.CallMuteChange(SatInstance_OnCallMuteChange);
                    satInstance.OnProfileChanged += new Interfaces.ProfileHandler(satInstance_OnProfileChanged);
                    satInstance.OnPresenceStateChanged += new Interfaces.PresenceStateHandler(satInstance_OnPresenceStateChanged);
                    satInstance.OnStateIndicatorChanged += new Interfaces.StateIndicatorHandler(satInstance_OnStateIndicatorChanged);
                    satInstance.OnNameFound += SatInstance_OnNameFound;
                    satInstance.OnApplicationExit += new Interfaces.ApplicationExitHandler(satInstance_OnApplicationExit);
                    satInstance.OnVoiceMailReceived += new EventHandler<Interfaces.VoicemailEventArgs>(satInstance_OnVoiceMailReceived);
                    satInstance.OnCallNewFromHistory += SatInstance_OnCallNewFromHistory;

                    // The plug-in is listed and counted before GetServices is called. If
                    // GetServices throws, the plug-in stays loaded and counted but adds no
                    // services.
                    _satAssemblies.Add(satInstance);
                    SateliteCount++;

                    // A plug-in that returns null adds nothing to allServices, yet it still
                    // receives the other plug-ins' services below.
                    Interfaces.IServices services = satInstance.GetServices();
                    if (services != null)
                        allServices.Add(services);
                }
                catch (Exception ex)
                {
                    // The message box shows the inner message first, as it does for a failed
                    // PreCheck or constructor called through reflection. OnProxyException is then
                    // raised with the outer exception.
                    if (ex.InnerException != null)
                    {
                        MessageBox.Show(ex.InnerException.Message);
                    }
                    else
                    {
                        MessageBox.Show(ex.Message);
                    }

                    if (OnProxyException != null)
                    {
                        OnProxyException(ex);
                    }
                }
            }

            // Runs after all files are loaded, so each plug-in receives every other plug-in's
            // services and the full list. Each plug-in receives its proxy services once, even
            // if no plug-in returned services.
            foreach (var sat in _satAssemblies)
            {
                // allServices includes each plug-in's own entry, so every plug-in is also handed
                // its own services.
                foreach (var service in allServices)
                {
                    sat.AddServices(service);
                }
                // Each plug-in gets its own ProxyServices bound to itself, so its popups can be
                // checked against the current selection.
                sat.SetProxyServices(new ProxyServices(sat, config.ShowVoicemailGui, VoicemailCallIsSupported));

                sat.SetSkypeServices(_skypeServices);
                // Every plug-in receives the full list, itself included.
                sat.SetConfiguration(_satAssemblies);
            }

            // Only the first non-null team service is kept and subscribed. Later ones are ignored
            // because teamService is no longer null.
            foreach (var services in allServices)
            {
                if (services.GetTeamService() != null && teamService == null)
                {
                    teamService = services.GetTeamService();
                    teamService.TeammateCalled += teamService_TeammateCalled;
                }
            }
            // The result is true even when no file loaded or every file failed.
            return true;
        }



        /// <summary>
        /// The per-plug-in object a plug-in uses to call back into the hub for popups, output
        /// checks and voicemail.
        /// </summary>
        private class ProxyServices : IProxyServices
        {
            private ISatelite satellite;
            private Action showVoicemailGui;
            private Func<bool> voicemailCallIsSupported;

            public ProxyServices(ISatelite satellite, Action showVoicemailGui, Func<bool> voicemailCallIsSupported)
            {
                this.satellite = satellite;
                this.showVoicemailGui = showVoicemailGui;
                this.voicemailCallIsSupported = voicemailCallIsSupported;
            }

            public void AddMessage(Interfaces.PopupMessageType id, string title, string message, string toolTip, string link, params Interfaces.Verb[] verbs)
            {
                // Compared at the moment of the call: a plug-in that is not the selected output
                // has its popup dropped, not queued.
                if (satellite == GetOutput())
                {
                    Msg_Helper.AddMessage(id, title, message, toolTip, link, verbs);
                }
            }

            /// <summary>
            /// Not filtered by selection, so any plug-in can remove a popup of this type, including
            /// one that another plug-in posted.
            /// </summary>
            public void DelMessage(Interfaces.PopupMessageType id)
            {
                Msg_Helper.DelMessage(id);
            }

            public bool IsCurrentOutput()
            {
                return _selectedOutput == satellite;
            }

            public void ShowVoicemailGui()
            {
                // The action comes from ProxyConfiguration.ShowVoicemailGui and may be null. In
                // that case nothing is shown.
                if (showVoicemailGui != null)
                    showVoicemailGui();
            }

            /// <summary>
            /// Bound in Load to Proxy.VoicemailCallIsSupported, so the answer covers all loaded
            /// plug-ins, not only this one.
            /// </summary>
            public bool VoicemailCallIsSupported()
            {
                return voicemailCallIsSupported();
            }
        }

        /// <summary>
        /// Returns the first non-null result in load order. The LINQ chain is lazy, so the selector
        /// is not called on the entries after that first match.
        /// </summary>
        private static T ExtractService<T>(Func<Interfaces.IServices, T> selector)
        {
            return allServices.Select(selector).Where(v => v != null).FirstOrDefault();
        }

        public static Interfaces.IFeatureCallsService GetFeatureCallsServices()
        {
            return ExtractService<Interfaces.IFeatureCallsService>(s => s.GetFeatureCallsService());
        }

        public static bool HasFeatureCalls()
        {
            return GetFeatureCallsServices() != null;
        }

        public static ITeamService GetTeamServices()
        {
            return ExtractService<Interfaces.ITeamService>(s => s.GetTeamService());
        }

        public static bool HasTeamServices()
        {
            return GetTeamServices() != null;
        }

        /// <summary>
        /// True only when a team service exists and it reports at least one teammate extension.
        /// </summary>
        public static bool HasTeammates()
        {
            var t = GetTeamServices();
            return t != null && t.GetTeammatesExtensions().Count != 0;
        }

        /// <summary>
        /// Subscribed by Load, so every exception the hub reports is also written to the log.
        /// </summary>
        private static void Proxy_OnProxyException(Exception ex)
        {
            ex.Log("Proxy_OnProxyException");
        }

        /// <summary>
        /// Disabled plug-ins are not started, and one that throws is reported without stopping the
        /// rest. The started flag is set even when every plug-in failed.
        /// </summary>
        public static void Start()
        {
            foreach (var sat in _satAssemblies)
            {
                try
                {
                    if (sat.IsDisabled) continue;
                    sat.Start();
                }
                catch (Exception ex)
                {
                    if (OnProxyException != null)
                    {
                        OnProxyException(ex);
                    }
                }
            }

            // Device polling starts here, after the plug-ins, and runs for the rest of the
            // process. Its loop has no exit.
            Interfaces.ThreadUtils.StartBackgroundThread(DeviceDetectionThread, null, true);

            _isStarted = true;
        }

        /// <summary>
        /// Returns the selected output's service. This can differ from _deviceDetection, which
        /// holds whichever plug-in the polling thread scanned last.
        /// </summary>
        public static Interfaces.IDeviceDetectionService GetDeviceDetectionService()
        {
            return _selectedOutput?.GetServices()?.GetDeviceDetectionService();
        }

        /// <summary>
        /// Each pass scans every plug-in's playback, recording and video lists, disabled plug-ins
        /// included. A failure is logged and the pass goes on with the next plug-in. Hook devices
        /// are not scanned here.
        /// </summary>
        private static void DeviceDetectionThread()
        {
            while (true)
            {
                foreach (var sat in _satAssemblies)
                {
                    try
                    {
                        Interfaces.IServices services = sat.GetServices();
                        if (services == null) continue;

                        Interfaces.IDeviceDetectionService ddService = services.GetDeviceDetectionService();
                        if (ddService == null) continue;

                        ScanDevices(ddService.GetPlaybackDevicesList());
                        ScanDevices(ddService.GetRecordingDevicesList());
                        ScanDevices(ddService.GetVideoDevicesList());

                        // Ends each pass holding the last plug-in in load order whose three scans
                        // finished without throwing.
                        _deviceDetection = ddService;
                    }
                    catch (Exception ex)
                    {
                        ex.Log("DeviceDetectionThread");
                    }
                }
                // Waits 5000 ms between full passes, so a device change can take up to about five
                // seconds to be noticed.
                System.Threading.Thread.Sleep(5000);
            }
        }

        /// <summary>
        /// Compares the previous and current device lists by Name. For example, previous [A, B]
        /// with current [B, C], and A as the device in use: C is new and not in use, so it is
        /// offered; A was removed while in use, so the user is warned and the first current device,
        /// B, is selected; OnListChange then runs once.
        /// </summary>
        private static void ScanDevices(Interfaces.IDeviceList deviceList)
        {
            if (deviceList == null) return;

            // The list decides whether detection runs at all. Skipping it leaves the list
            // untouched.
            if (!deviceList.ShouldDetect()) return;

            List<Interfaces.DevicePoco> previousList = deviceList.GetPreviousList();
            List<Interfaces.DevicePoco> currentList = deviceList.GetCurrentList();

            // Both snapshots are needed for the comparison. If either is null, nothing is reported
            // and OnListChange is not called.
            if (previousList == null) return;
            if (currentList == null) return;

            bool changed = false;

            foreach (var device in currentList)
            {
                bool alreadyExisted = previousList.FirstOrDefault(dev => dev.Name == device.Name) != null;
                if (!alreadyExisted)
                {
                    changed = true;

                    // A new device that is already the current device gets an informational popup
                    // with no Use button.
                    bool isAlreadyInUse = device.Name == deviceList.GetCurrentDevice();
                    if (isAlreadyInUse == false)
                    {
                        NotifyNewDevice(deviceList, device);
                    }
                    else
                    {
                        NotifyNewDeviceAlreadyInUse(device);
                    }
                }
            }

            foreach (var device in previousList)
            {
                bool wasRemoved = currentList.FirstOrDefault(dev => dev.Name == device.Name) == null;
                if (wasRemoved)
                {
                    changed = true;
                }

                // A device still present never triggers a warning, even when in use. Only a device
                // both removed and in use does.
                bool inUse = device.Name == deviceList.GetCurrentDevice();
                if (wasRemoved && inUse)
                {
                    NotifyDeviceInUseRemoved(deviceList, currentList, device);
                }
            }

            // OnListChange runs once per scan, after all notifications, and only when a device was
            // added or removed.
            if (changed)
            {
                deviceList.OnListChange();
            }
        }

        /// <summary>
        /// Picks the replacement by position, using the first entry of the current list. When the
        /// current list is empty, the device is left unchanged and only the popup appears.
        /// </summary>
        private static void NotifyDeviceInUseRemoved(Interfaces.IDeviceList deviceList, List<Interfaces.DevicePoco> currentList, Interfaces.DevicePoco device)
        {
            Msg_Helper.AddMessage(Interfaces.PopupMessageType.Alert, "Used Device Removed", $"A device was removed ({device.DisplayName}).", null, null,
                new Interfaces.Verb() { Name = LangManager.GetValue("LABEL_CLOSE", "Close") }
            );

            if (currentList.Count > 0)
            {
                deviceList.UseDevice(currentList[0].Name);
            }
        }

        private static void NotifyNewDeviceAlreadyInUse(Interfaces.DevicePoco device)
        {
            // The default text is an interpolated string whose doubled braces yield a literal {0}
            // placeholder for string.Format. The localized text is formatted with the device name
            // and the product name.
            string msg = string.Format(LangManager.GetValue("LABEL_NEW_DEVICE_IN_USE",
                $"A new device was detected ({{0}}) and is in use."), device.DisplayName, Interfaces.Properties.ProductName);
            Msg_Helper.AddMessage(Interfaces.PopupMessageType.Alert, LangManager.GetValue("LABEL_NEW_DEVICE_TITLE", "New Device"), msg, null, null,
                new Interfaces.Verb() { Name = LangManager.GetValue("LABEL_CLOSE", "Close") }
            );
        }

        /// <summary>
        /// Public because hook devices are not scanned by the polling thread. Code outside the hub
        /// reports their removal here.
        /// </summary>
        public static void NotifyHookDeviceInUseRemoved(string deviceName)
        {
            Msg_Helper.AddMessage(Interfaces.PopupMessageType.Alert, "Used Device Removed", $"A device with HOOK support was removed ({deviceName}).", null, null,
                new Interfaces.Verb() { Name = LangManager.GetValue("LABEL_CLOSE", "Close") }
            );
        }

        public static void NotifyNewHookDevice(string deviceName)
        {
            // The {0} slot gets "with HOOK support " followed by the name. A device "Desk"
            // therefore reads "A new device was detected (with HOOK support Desk)." in the default
            // text.
            string msg = string.Format(LangManager.GetValue("LABEL_NEW_DEVICE",
                $"A new device was detected ({{0}}). Do you want {{1}} to use this new device?"),
                "with HOOK support " + deviceName, Interfaces.Properties.ProductName);
            // The Use action reads _deviceDetection when clicked, not when the popup is created,
            // so it acts on whatever service the polling thread stored last.
            Msg_Helper.AddMessage(Interfaces.PopupMessageType.Alert, LangManager.GetValue("LABEL_NEW_DEVICE_TITLE", "New Device"), msg, null, null,
                new Interfaces.Verb() { Name = LangManager.GetValue("LABEL_USE", "Use"), Action = () => { _deviceDetection.GetHookDevicesList().UseDevice(deviceName); } },
                new Interfaces.Verb() { Name = LangManager.GetValue("LABEL_CLOSE", "Close") }
            );
        }

        /// <summary>
        /// The Use action captures this deviceList and device, so a later click switches the same
        /// list that detected the device.
        /// </summary>
        private static void NotifyNewDevice(Interfaces.IDeviceList deviceList, Interfaces.DevicePoco device)
        {
            string msg = string.Format(LangManager.GetValue("LABEL_NEW_DEVICE",
                $"A new device was detected ({{0}}). Do you want {{1}} to use this new device?"),
                device.DisplayName, Interfaces.Properties.ProductName);
            Msg_Helper.AddMessage(Interfaces.PopupMessageType.Alert, LangManager.GetValue("LABEL_NEW_DEVICE_TITLE", "New Device"), msg, null, null,
                new Interfaces.Verb() { Name = LangManager.GetValue("LABEL_USE", "Use"), Action = () => { deviceList.UseDevice(device.Name); } },
                new Interfaces.Verb() { Name = LangManager.GetValue("LABEL_CLOSE", "Close") }
            );
        }

        /// <summary>
        /// Only the selected output logs in. Nothing happens before Start or with no selection.
        /// </summary>
        public static void Login()
        {
            if (_isStarted == false) return;
            try
            {
                if (_selectedOutput == null) return;
                _selectedOutput.Login();
            }
            catch (Exception ex)
            {
                if (OnProxyException != null)
                {
                    OnProxyException(ex);
                }
            }
        }

        /// <summary>
        /// Unlike Login, every enabled plug-in logs out, not only the selected output.
        /// </summary>
        public static void Logout()
        {
            if (_isStarted == false) return;
            foreach (var sat in _satAssemblies)
            {
                try
                {
                    if (sat.IsDisabled) continue;
                    sat.Logout();
                }
                catch (Exception ex)
                {
                    if (OnProxyException != null)
                    {
                        OnProxyException(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Each plug-in has a subset of its hub handlers removed before it is disposed. If a step
        /// throws, the rest of that plug-in's steps are skipped and the loop moves on to the next
        /// plug-in.
        /// </summary>
        public static void Dispose()
        {
            foreach (var sat in _satAssemblies)
            {
                try
                {
                    sat.OnException -= satInstance_OnException;
                    sat.OnConnStateChanged -= satInstance_OnConnStateChanged;
                    sat.OnStateChanged -= satInstance_OnStateChanged;

                    sat.OnCallCreated -= satInstance_OnCallCreated;
                    sat.OnCallIncomming -= satInstance_OnCallIncomming;

                    sat.OnCallStateChanged -= satInstance_OnCallStateChanged;
                    sat.OnRemotePartUpdate -= SatInstance_OnRemotePartUpdate;
                    sat.OnProfileChanged -= satInstance_OnProfileChanged;
                    sat.OnPresenceStateChanged -= satInstance_OnPresenceStateChanged;
                    sat.OnCallConference -= satInstance_OnConference;
                    sat.OnVoiceMailReceived -= satInstance_OnVoiceMailReceived;
                    sat.Dispose();

                    _isStarted = false;
                }
                catch (Exception ex)
                {
                    if (OnProxyException != null)
                    {
                        OnProxyException(ex);
                    }
                }
            }
            // The team service is stopped once, after all plug-ins.
            teamService?.Stop();
        }

        /// <summary>
        /// Returns the hub's own list, not a copy, so a caller that changes it changes the set of
        /// plug-ins the hub uses.
        /// </summary>
        public static List<ISatelite> GetSatelites()
        {
            return _satAssemblies;
        }

        /// <summary>
        /// Empty before Start. Disabled plug-ins and null tab items are left out.
        /// </summary>
        public static Interfaces.Controls.ExtTabItem[] SettingsTabItems()
        {
            var tempExtTabItems = new List<Interfaces.Controls.ExtTabItem>();
            if (_isStarted == false) return tempExtTabItems.ToArray();
            foreach (var sat in _satAssemblies)
            {
                try
                {
                    if (sat.IsDisabled) continue;

                    var temp = sat.TabItemSettings();
                    if (temp != null)
                        tempExtTabItems.Add(temp);
                }
                catch (Exception ex)
                {
                    if (OnProxyException != null)
                    {
                        OnProxyException(ex);
                    }
                }
            }
            return tempExtTabItems.ToArray();
        }

        /// <summary>
        /// Each enabled plug-in's MenuInfos runs on a thread-pool thread. The plug-in is passed as
        /// the async state so endGetMenuItem can name it, and results can arrive in any order.
        /// </summary>
        public static void BeginGetMenuItems()
        {
            foreach (var sat in _satAssemblies)
            {
                try
                {
                    if (sat.IsDisabled) continue;
                    var caller = new GetMenuInfosHandler(sat.MenuInfos);
                    caller.BeginInvoke(endGetMenuItem, sat);
                }
                catch (Exception ex)
                {
                    if (OnProxyException != null)
                    {
                        OnProxyException(ex);
                    }
                }
            }
        }

        /// <summary>
        /// An unknown Guid is ignored. Only the flag changes; the plug-in is not started, stopped
        /// or disabled.
        /// </summary>
        public static void SetActivation(string Guid, bool isDisabled)
        {
            var sat = _satAssemblies.Find(sa => { return sa.Guid == Guid; });
            if (sat != null)
                sat.IsDisabled = isDisabled;
        }

        /// <summary>
        /// Each enabled plug-in's GetCallLog runs in the background. Its int result is never read,
        /// because no callback or EndInvoke is given.
        /// </summary>
        public static void GetCallLog(int startIndex, int count, string startDate, string endDate, string callType, bool isEnhanced, bool isCTI)
        {
            foreach (var sat in _satAssemblies)
            {
                try
                {
                    if (sat.IsDisabled) continue;
                    var caller = new GetCallLogsHandler(sat.GetCallLog);
                    caller.BeginInvoke(startIndex, count, startDate, endDate, callType, isEnhanced, isCTI, null, null);
                }
                catch (Exception ex)
                {
                    if (OnProxyException != null)
                    {
                        OnProxyException(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Device changes go to the selected output only. Failures are reported through
        /// OnProxyException instead of being thrown to the caller.
        /// </summary>
        public static void LyncAudioDeviceChanged(string deviceName)
        {
            try
            {
                if (_selectedOutput == null) return;
                _selectedOutput.LyncAudioDeviceChanged(deviceName);
            }
            catch (Exception ex)
            {
                if (OnProxyException != null)
                {
                    OnProxyException(ex);
                }
            }
        }

        public static void LyncVideoDeviceChanged(string deviceName)
        {
            try
            {
                if (_selectedOutput == null) return;
                _selectedOutput.LyncVideoDeviceChanged(deviceName);
            }
            catch (Exception ex)
            {
                if (OnProxyException != null)
                {
                    OnProxyException(ex);
                }
            }
        }

        public static string LyncActiveRecordingDevice()
        {
            try
            {
                // The Lync*Device getters return an empty string when no output is selected or
                // when the plug-in throws.
                if (_selectedOutput != null) return _selectedOutput.LyncActiveRecordingDevice();
            }
            catch (Exception ex)
            {
                if (OnProxyException != null)
                {
                    OnProxyException(ex);
                }
            }
            return string.Empty;
        }

        public static string LyncActiveSpeakerDevice()
        {
            try
            {
                if (_selectedOutput != null) return _selectedOutput.LyncActiveSpeakerDevice();
            }
            catch (Exception ex)
            {
                if (OnProxyException != null)
                {
                    OnProxyException(ex);
                }
            }
            return string.Empty;
        }

        public static string LyncActiveRingerDevice()
        {
            try
            {
                if (_selectedOutput != null) return _selectedOutput.LyncActiveRingerDevice();
            }
            catch (Exception ex)
            {
                if (OnProxyException != null)
                {
                    OnProxyException(ex);
                }
            }
            return string.Empty;
        }

        public static string LyncActiveVideoDevice()
        {
            try
            {
                if (_selectedOutput != null) return _selectedOutput.LyncActiveVideoDevice();
            }
            catch (Exception ex)
            {
                if (OnProxyException != null)
                {
                    OnProxyException(ex);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// These delegates exist only so the matching setters below can run through BeginInvoke.
        /// </summary>
        private delegate void SetSimultanRingHandler(bool isActive);
        private delegate void SetCallStateDNDHandler(bool isActive, bool isRingSplash);
        private delegate void SetCallStateRemoteOfficeHandler(bool isActive, string phoneNumber);
        private delegate void SetCallStateCallForwardingHandler(bool isActive, string phoneNumber, bool isRingSplash);


        /// <summary>
        /// Returns at once. The worker reads _selectedOutput only when it runs, so it uses the
        /// selection current at that moment.
        /// </summary>
        public static void BeginSetStateSimultanRing(bool isActive)
        {
            var caller = new SetSimultanRingHandler(setStateSimultanRing);
            caller.BeginInvoke(isActive, null, null);
        }

        /// <summary>
        /// The synchronous worker behind BeginSetStateSimultanRing. It does nothing when the
        /// output's secondary plug-in is missing or disabled.
        /// </summary>
        public static void setStateSimultanRing(bool isActive)
        {
            var sat = getSecondarySatelite(_selectedOutput.SecondaryPlugIn_ID);
            if (sat != null)
            {
                sat.SetStateSimultanRing(isActive);
            }
        }

        /// <summary>
        /// The Begin* setters here do not report back: the caller cannot tell whether the secondary
        /// plug-in existed or the change took effect.
        /// </summary>
        public static void BeginSetCallStateDND(bool isActive, bool isRingSplash)
        {
            var caller = new SetCallStateDNDHandler(setCallStateDND);
            caller.BeginInvoke(isActive, isRingSplash, null, null);
        }

        private static void setCallStateDND(bool isActive, bool isRingSplash)
        {
            var sat = getSecondarySatelite(_selectedOutput.SecondaryPlugIn_ID);
            if (sat != null)
            {
                sat.SetCallStateDND(isActive, isRingSplash);
            }
        }

        public static void BeginSetCallStateRemoteOffice(bool isActive, string phoneNumber)
        {
            var caller = new SetCallStateRemoteOfficeHandler(setCallStateRemoteOffice);
            caller.BeginInvoke(isActive, phoneNumber, null, null);
        }

        private static void setCallStateRemoteOffice(bool isActive, string phoneNumber)
        {
            var sat = getSecondarySatelite(_selectedOutput.SecondaryPlugIn_ID);
            if (sat != null)
            {
                sat.SetCallStateRemoteOffice(isActive, phoneNumber);
            }
        }

        public static void BeginSetCallStateCallForwarding(bool isActive, string phoneNumber, bool isRingSplash)
        {
            var caller = new SetCallStateCallForwardingHandler(setCallStateCallForwarding);
            caller.BeginInvoke(isActive, phoneNumber, isRingSplash, null, null);
        }

        private static void setCallStateCallForwarding(bool isActive, string phoneNumber, bool isRingSplash)
        {
            var sat = getSecondarySatelite(_selectedOutput.SecondaryPlugIn_ID);
            if (sat != null)
            {
                sat.SetCallStateCallForwarding(isActive, phoneNumber, isRingSplash);
            }
        }

        /// <summary>
        /// Selects the plug-in with this ID. When the ID is empty it falls back to the
        /// "Welsarex.Satelite.SIP" ID, and when that is not found it uses the first loaded plug-in.
        /// Returns false on no plug-ins, on no change, or before Start. Before Start, the selection
        /// and OnOutputChanged still take effect, but no plug-in is enabled or disabled.
        /// </summary>
        public static bool OutputSet(string outputID)
        {
            try
            {
                // Example: with the SIP plug-in already selected, OutputSet("") maps to
                // "Welsarex.Satelite.SIP", finds the current output and returns false without
                // raising OnOutputChanged.
                if (string.IsNullOrEmpty(outputID))
                {
                    outputID = "Welsarex.Satelite.SIP";
                }

                // An ID that matches no plug-in falls back to the first loaded one. Only an empty
                // plug-in list returns false here.
                var temp = findSatelite(outputID);
                if (temp == null)
                {
                    if (_satAssemblies.Count == 0) return false;
                    temp = _satAssemblies[0];
                    outputID = temp.ID;
                }

                if (temp == _selectedOutput) return false;
                _selectedOutput = temp;

                // Raised before the started check, so listeners learn of the new selection even
                // when the plug-ins cannot be switched yet.
                if (OnOutputChanged != null)
                {
                    OnOutputChanged(temp);
                }

                if (_isStarted == false) return false;

                // The new output is enabled first. The secondary plug-in is refreshed next, before
                // the loop below calls Disable(true) on every plug-in whose ID differs from the
                // output's.
                temp.Disable(false);

                var secondarySat = getSecondarySatelite(_selectedOutput.SecondaryPlugIn_ID);
                if (secondarySat != null)
                {
                    secondarySat.ProfileSetLast();
                    secondarySat.GetStateIndicator();
                }

                // Plug-ins are compared by ID, so any plug-in that shares the output's ID is also
                // left enabled.
                foreach (var sat in _satAssemblies)
                {
                    if (sat.ID != _selectedOutput.ID)
                    {
                        sat.Disable(true);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any failure while switching is logged and reported as false. The selection made
                // above stays in place.
                ex.Log("OutputSet");
                return false;
            }
        }

        /// <summary>
        /// Disables the output only when it says it needs a restart after reconnecting. The team
        /// service is stopped in either case. RestartOnReconnect reverses both steps.
        /// </summary>
        public static void StopOnDisconnect()
        {
            try
            {
                if (_selectedOutput == null) return;
                if (_selectedOutput.NeedsRestartOnReconnect)
                {
                    _selectedOutput.Disable(true);
                }

                if (teamService != null)
                {
                    teamService.Stop();
                }
            }
            catch (Exception ex)
            {
                ex.Log("StopOnDisconnect");
            }
        }

        public static bool IsLoggedIn()
        {
            if (_selectedOutput == null) return false;
            return _selectedOutput.IsLoggedIn;
        }

        public static void RestartOnReconnect()
        {
            try
            {
                if (_selectedOutput == null) return;
                if (_selectedOutput.NeedsRestartOnReconnect)
                {
                    _selectedOutput.Disable(false);
                }

                if (teamService != null)
                {
                    teamService.Start();
                }
            }
            catch (Exception ex)
            {
                ex.Log("RestartOnReconnect");
            }
        }

        public static ISatelite GetOutput()
        {
            return _selectedOutput;
        }

        /// <summary>
        /// Keyed and sorted by ID. When two plug-ins share an ID, the first loaded keeps its name
        /// and the other is left out.
        /// </summary>
        public static SortedList<string, string> OutputList()
        {
            var outputs = new SortedList<string, string>();

            foreach (var sat in _satAssemblies)
            {
                if (!outputs.ContainsKey(sat.ID))
                {
                    outputs.Add(sat.ID, sat.Name);
                }
            }
            return outputs;
        }

        /// <summary>
        /// The same live list that GetSatelites returns.
        /// </summary>
        public static List<ISatelite> Outputs()
        {
            return _satAssemblies;
        }

        private delegate void ProfileSetHandler(string profileKey);

        /// <summary>
        /// Always returns true. The profile change runs later on a thread-pool thread against the
        /// selection at that time.
        /// </summary>
        public static bool ProfileSet(string profileKey)
        {
            ProfileSetHandler caller = new ProfileSetHandler(begin_ProfileSet);
            caller.BeginInvoke(profileKey, null, null);
            return true;
        }

        private static void begin_ProfileSet(string profileKey)
        {
            var sat = getSecondarySatelite(_selectedOutput.SecondaryPlugIn_ID);
            if (sat != null)
            {
                sat.ProfileSet(profileKey);
            }
        }

        /// <summary>
        /// Gives an empty string when no output is selected, as PresenceListGet gives an empty
        /// list.
        /// </summary>
        public static string SelectedPresenceState()
        {
            if (_selectedOutput == null) return string.Empty;
            var sat = getSecondarySatelite(_selectedOutput.SecondaryPlugIn_ID);
            if (sat != null)
            {
                return sat.SelectedPresenceState;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns true even when no output or secondary plug-in exists and nothing was set.
        /// </summary>
        public static bool PresenceSet(string presenceState)
        {
            if (_selectedOutput == null) return true;
            var sat = getSecondarySatelite(_selectedOutput.SecondaryPlugIn_ID);
            if (sat != null)
            {
                sat.PresenceStateSet(presenceState);
            }
            return true;
        }

        public static List<MenuItem> PresenceListGet()
        {
            if (_selectedOutput == null) return new List<MenuItem>();
            var sat = getSecondarySatelite(_selectedOutput.SecondaryPlugIn_ID);
            if (sat == null) return new List<MenuItem>();
            return sat.PresenceListGet();
        }

        /// <summary>
        /// Runs synchronously on the output found by the selected ID. Returns an empty string when
        /// none is found; otherwise it returns whatever the plug-in's CallNew gives.
        /// </summary>
        public static string CallNew(string requestId, string number)
        {
            var sat = findSatelite(_outputSelectedID);
            if (sat == null)
                return string.Empty;
            return sat.CallNew(requestId, number);
        }

        /// <summary>
        /// Does nothing when Load found no team service.
        /// </summary>
        public static void TeammateCallAnswer(string callId, string teammateNumber)
        {
            teamService?.TeammateCallAnswer(callId, teammateNumber);
        }

        public static void TeammateCallIgnore(string callId)
        {
            teamService?.TeammateCallIgnore(callId);
        }

        /// <summary>
        /// The conference Begin* methods always return true. Their workers look the output up by ID
        /// only when they run.
        /// </summary>
        public static bool BeginConferenceHold()
        {
            ConferenceHeldHandler caller = new ConferenceHeldHandler(conferenceHold);
            caller.BeginInvoke(null, null);
            return true;
        }

        public static bool BeginConferenceTalk()
        {
            ConferenceTalkHandler caller = new ConferenceTalkHandler(conferenceTalk);
            caller.BeginInvoke(null, null);
            return true;
        }

        /// <summary>
        /// Reuses ConferenceTalkHandler because hang-up has the same empty signature.
        /// </summary>
        public static bool BeginConferenceHangup()
        {
            ConferenceTalkHandler caller = new ConferenceTalkHandler(conferenceHangup);
            caller.BeginInvoke(null, null);
            return true;
        }

        /// <summary>
        /// Any loaded plug-in counts, including disabled ones and ones other than the selected
        /// output.
        /// </summary>
        public static bool VoicemailCallIsSupported()
        {
            return _satAssemblies.Any((ISatelite s) => s.IsSupportsVoicemailCall);
        }

        /// <summary>
        /// Uses the first voicemail-capable plug-in in load order. The result says whether one was
        /// found, not whether the call succeeded.
        /// </summary>
        public static bool BeginCallVoiceMessaging()
        {
            var sat = _satAssemblies.FirstOrDefault(s => s.IsSupportsVoicemailCall);
            if (sat != null)
            {
                System.Threading.Tasks.Task.Run(() => sat.CallVoiceMessaging());
            }
            return sat != null;
        }

        /// <summary>
        /// Begin* calls that take a plug-in always return true. A null plug-in is ignored by the
        /// worker.
        /// </summary>
        public static bool BeginCallRelease(ISatelite sat, string callId)
        {
            CallReleaseHandler caller = new CallReleaseHandler(callRelease);
            caller.BeginInvoke(sat, callId, null, null);
            return true;
        }

        /// <summary>
        /// The InAllSatelites variants send the same call ID to every enabled plug-in. A plug-in
        /// that throws is reported, and the others still receive the call.
        /// </summary>
        public static void BeginCallReleaseInAllSatelites(string callId)
        {
            CallReleaseInAllSatHandler caller = new CallReleaseInAllSatHandler(callReleaseAllSatelites);
            caller.BeginInvoke(callId, null, null);
        }

        /// <summary>
        /// Releases calls in every plug-in, disabled ones included. With no try block in the
        /// worker, a plug-in that throws ends the loop for the plug-ins after it.
        /// </summary>
        public static void BeginCallReleaseAll()
        {
            CallReleaseAllHandler caller = new CallReleaseAllHandler(callReleaseAll);
            caller.BeginInvoke(null, null);
        }

        public static bool BeginCallAccept(ISatelite sat, bool isVideo, string callId)
        {
            CallAcceptHandler caller = new CallAcceptHandler(callAccept);
            caller.BeginInvoke(sat, isVideo, callId, null, null);
            return true;
        }

        public static bool BeginCallHold(ISatelite sat, string callId)
        {
            CallHoldHandler caller = new CallHoldHandler(callHold);
            caller.BeginInvoke(sat, callId, null, null);
            return true;
        }

        public static void BeginCallHoldInAllSatelites(string callId)
        {
            CallHoldInAllSatHandler caller = new CallHoldInAllSatHandler(callHoldInAllSatelites);
            caller.BeginInvoke(callId, null, null);
        }

        public static bool BeginCallTalk(ISatelite sat, string callId)
        {
            CallTalkHandler caller = new CallTalkHandler(callTalk);
            caller.BeginInvoke(sat, callId, null, null);
            return true;
        }

        public static void BeginCallTalkInAllSatelites(string callId)
        {
            CallTalkInAllSatHandler caller = new CallTalkInAllSatHandler(callTalkInAllSatelites);
            caller.BeginInvoke(callId, null, null);
        }

        public static bool BeginCallForward(ISatelite sat, string callId, string destNumber)
        {
            var caller = new CallForwardHandler(callForward);
            caller.BeginInvoke(sat, callId, destNumber, null, null);
            return true;
        }

        public static void BeginCallForwardInAllSatelites(string callId, string destNumber)
        {
            var caller = new CallForwardInAllSatHandler(callForwardInAllSatelites);
            caller.BeginInvoke(callId, destNumber, null, null);
        }

        public static bool BeginCallTransfer(ISatelite sat, string callId_A, string callId_B)
        {
            CallTransferHandler caller = new CallTransferHandler(callTransfer);
            caller.BeginInvoke(sat, callId_A, callId_B, null, null);
            return true;
        }

        public static bool BeginCallConference(ISatelite sat, string callId)
        {
            CallConferenceHandler caller = new CallConferenceHandler(callConference);
            caller.BeginInvoke(sat, callId, null, null);
            return true;
        }

        public static void BeginCallMute(ISatelite sat, string callId, bool value)
        {
            CallMuteHandler caller = new CallMuteHandler(callMute);
            caller.BeginInvoke(sat, callId, value, null, null);
        }

        /// <summary>
        /// Starts one background call per plug-in, disabled ones included. Each worker calls the
        /// plug-in's CallVideoShow with the value.
        /// </summary>
        public static void BeginCallVideoReinvite(bool value)
        {
            foreach (var sat in _satAssemblies)
            {
                CallVideoReinviteHandler caller = new CallVideoReinviteHandler(callVideoReinvite);
                caller.BeginInvoke(sat, value, null, null);
            }
        }

        private static void conferenceHold()
        {
            var sat = findSatelite(_outputSelectedID);
            if (sat != null)
            {
                sat.ConferenceHold();
            }
        }

        private static void conferenceTalk()
        {
            var sat = findSatelite(_outputSelectedID);
            if (sat != null)
            {
                sat.ConferenceTalk();
            }
        }

        private static void conferenceHangup()
        {
            var sat = findSatelite(_outputSelectedID);
            if (sat != null)
            {
                sat.ConferenceHangup();
            }
        }

        private delegate void CallAcceptHandler(ISatelite sat, bool isVideo, string callId);
        private delegate void CallReleaseHandler(ISatelite sat, string callId);
        private delegate void CallReleaseAllHandler();
        private delegate void CallReleaseInAllSatHandler(string callId);
        private delegate void CallHoldHandler(ISatelite sat, string callId);
        private delegate void CallHoldInAllSatHandler(string callId);
        private delegate void CallTalkHandler(ISatelite sat, string callId);
        private delegate void CallTalkInAllSatHandler(string callId);
        private delegate void CallForwardHandler(ISatelite sat, string callId, string destNumber);
        private delegate void CallForwardInAllSatHandler(string callId, string destNumber);
        private delegate void CallTransferHandler(ISatelite sat, string callId_A, string callId_B);
        private delegate void CallConferenceHandler(ISatelite sat, string callId);
        private delegate void CallMuteHandler(ISatelite sat, string callId, bool value);
        private delegate void CallVideoReinviteHandler(ISatelite sat, bool value);
        private delegate void ConferenceHeldHandler();
        private delegate void ConferenceTalkHandler();
        private delegate void CallNewFromHistoryHandler(string number);
        private delegate void CallNewHandler(int participantId, int conversationId, string number);
        private delegate void CallVoiceMessagingHandler();
        private delegate void VideoShowHandler(ISatelite sat, bool enabled);

        /// <summary>
        /// The workers below check only for a null plug-in. Everything else is left to the plug-in.
        /// </summary>
        private static void callAccept(ISatelite sat, bool isVideo, string callId)
        {
            if (sat != null)
            {
                sat.CallAccept(isVideo, callId);
            }
        }

        private static void callRelease(ISatelite sat, string callId)
        {
            if (sat != null)
            {
                sat.CallRelease(callId);
            }
        }

        private static void callReleaseAll()
        {
            foreach (var sat in _satAssemblies)
            {
                sat.CallReleaseAll();
            }
        }

        private static void callReleaseAllSatelites(string callId)
        {
            foreach (var sat in _satAssemblies)
            {
                try
                {
                    if (sat.IsDisabled) continue;
                    sat.CallRelease(callId);
                }
                catch (Exception ex)
                {
                    if (OnProxyException != null)
                    {
                        OnProxyException(ex);
                    }
                }
            }
        }

        private static void callHold(ISatelite sat, string callId)
        {
            if (sat != null)
            {
                sat.CallHold(callId);
            }
        }

        private static void callHoldInAllSatelites(string callId)
        {
            foreach (var sat in _satAssemblies)
            {
                try
                {
                    if (sat.IsDisabled) continue;
                    sat.CallHold(callId);
                }
                catch (Exception ex)
                {
                    if (OnProxyException != null)
                    {
                        OnProxyException(ex);
                    }
                }
            }
        }

        private static void callTalk(ISatelite sat, string callId)
        {
            if (sat != null)
            {
                sat.CallTalk(callId);
            }
        }

        private static void callTalkInAllSatelites(string callId)
        {
            foreach (var sat in _satAssemblies)
            {
                try
                {
                    if (sat.IsDisabled) continue;
                    sat.CallTalk(callId);
                }
                catch (Exception ex)
                {
                    if (OnProxyException != null)
                    {
                        OnProxyException(ex);
                    }
                }
            }
        }

        private static void callForward(ISatelite sat, string callId, string destNumber)
        {
            if (sat != null)
            {
                sat.CallForward(callId, destNumber);
            }
        }

        private static void callForwardInAllSatelites(string callId, string destNumber)
        {
            foreach (var sat in _satAssemblies)
            {
                try
                {
                    if (sat.IsDisabled) continue;
                    sat.CallForward(callId, destNumber);
                }
                catch (Exception ex)
                {
                    if (OnProxyException != null)
                    {
                        OnProxyException(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Both call IDs must be non-empty. Otherwise the transfer is skipped without notice.
        /// </summary>
        private static void callTransfer(ISatelite sat, string callId_A, string callId_B)
        {
            if (sat != null && !string.IsNullOrEmpty(callId_A) && !string.IsNullOrEmpty(callId_B))
            {
                sat.CallTransfer(callId_A, callId_B);
            }
        }

        private static void callConference(ISatelite sat, string callId)
        {
            if (sat != null)
            {
                sat.CallConference(callId);
            }
        }

        private static void callMute(ISatelite sat, string callId, bool value)
        {
            if (sat != null)
            {
                sat.CallMute(callId, value);
            }
        }

        private static void callVideoReinvite(ISatelite sat, bool value)
        {
            if (sat != null)
            {
                sat.CallVideoShow(value);
            }
        }

        /// <summary>
        /// Counts entries whose CallState is Active. begin_OnCallCreated stores null values, so
        /// this count holds only when those entries have been replaced.
        /// </summary>
        private static int getConnectedCalls()
        {
            int counter = 0;
            foreach (var call in _callList.Values)
            {
                if (call.CallState == Interfaces.CallSession.CallState.Active)
                    counter++;
            }
            return counter;
        }

        private delegate void GetLogsHandler(int start, int count, string callType);
        private delegate void GetCallLogControlHandler();
        private delegate int GetCallLogsHandler(int startIndex, int count, string startDate, string endDate, string callType, bool isEnhanced, bool isCTI);
        private delegate MENU_INFOS GetMenuInfosHandler();

        /// <summary>
        /// AsyncResult.AsyncDelegate returns the delegate that was started, so EndInvoke can
        /// collect its MENU_INFOS. If MenuInfos threw, EndInvoke throws that error here, and it
        /// goes to OnProxyException.
        /// </summary>
        private static void endGetMenuItem(IAsyncResult ar)
        {
            try
            {
                var caller = (GetMenuInfosHandler)((AsyncResult)ar).AsyncDelegate;
                ISatelite sat = ar.AsyncState as ISatelite;
                var infos = caller.EndInvoke(ar);
                if (OnReceivedMenuInfos != null)
                {
                    OnReceivedMenuInfos(infos.PUri, infos.Header, sat);
                }
            }
            catch (Exception ex)
            {
                if (OnProxyException != null)
                {
                    OnProxyException(ex);
                }
            }
        }

        /// <summary>
        /// Returns the first plug-in with this ID, disabled or not. getSecondarySatelite, by
        /// contrast, skips disabled plug-ins.
        /// </summary>
        private static ISatelite findSatelite(string assemblyID)
        {
            return _satAssemblies.Find(s => { return s.ID == assemblyID; });
        }

        /// <summary>
        /// A null plug-in gives a default VIDEO_INFOS instead of failing.
        /// </summary>
        public static Interfaces.VIDEO_INFOS VideoInfos(ISatelite sat)
        {
            if (sat == null) return new Interfaces.VIDEO_INFOS();
            return sat.VideoInfos();
        }

        /// <summary>
        /// The volume getters return 0 and the setters do nothing when no output is selected.
        /// </summary>
        public static int GetMicrophoneVolume()
        {
            if (_selectedOutput == null) return 0;
            return _selectedOutput.GetMicrophoneVolume();
        }

        public static int GetSpeakerVolume()
        {
            if (_selectedOutput == null) return 0;
            return _selectedOutput.GetSpeakerVolume();
        }

        public static void SetMicrophoneVolume(int value)
        {
            if (_selectedOutput == null) return;
            _selectedOutput.SetMicrophoneVolume(value);
        }

        public static void SetSpeakerVolume(int value)
        {
            if (_selectedOutput == null) return;
            _selectedOutput.SetSpeakerVolume(value);
        }

        private delegate void SetMicrophoneVolumeHandler(ISatelite sat, int value);
        private delegate void SetSpeakerVolumeHandler(ISatelite sat, int value);

        /// <summary>
        /// The requirement does not change inside the loop. When it is not CTI, no extractor is
        /// called and the result is null, so for example a SIP call-log source makes
        /// GetCallLogControl fall back to the selected output.
        /// </summary>
        private static UserControl GetFirstCTINotNull(Func<ISatelite, UserControl> extract, Interfaces.PlugIns requirement)
        {
            foreach (var sat in _satAssemblies)
            {
                if (sat.IsCTI && requirement == Interfaces.PlugIns.CTI)
                {
                    var uc = extract(sat);
                    if (uc != null) return uc;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first plug-in in load order that offers address search, disabled or not, or
        /// null when none does.
        /// </summary>
        public static UserControl GetAddressSearch()
        {
            foreach (var sat in _satAssemblies)
            {
                if (sat.IsAddressSearchAvailable)
                    return sat.GetAddressSearch();
            }
            return null;
        }

        /// <summary>
        /// With more than one plug-in, a CTI plug-in's control is preferred only when the
        /// configured call-log source is CTI. Otherwise the selected output's control is
        /// used.
        /// </summary>
        public static UserControl GetCallLogControl()
        {
            if (_satAssemblies.Count > 1)
            {
                var temp = GetFirstCTINotNull(sat => sat.GetCallLogControl(), Interfaces.Properties.CallLogSource);
                if (temp == null)
                    temp = GetOutput()?.GetCallLogControl();
                return temp;
            }
            else if (_satAssemblies.Count == 1)
            {
                // With a single plug-in, its control is used whether or not it is selected.
                return _satAssemblies[0].GetCallLogControl();
            }
            return null;
        }

        public static UserControl GetVoicemailControl()
        {
            // Asks plug-ins in load order and stops at the first non-null control.
            return _satAssemblies.Select(sat => sat.GetVoicemailControl()).Where(v => v != null).FirstOrDefault();
        }

        /// <summary>
        /// An unknown number is returned unchanged. For example, "100" with no entry in the book
        /// returns "100".
        /// </summary>
        public static string GetRemoteNameFromSipBook(string remoteNumber)
        {
            lock (sipBook)
            {
                if (sipBook.ContainsKey(remoteNumber))
                    return sipBook[remoteNumber];
                else
                    return remoteNumber;
            }
        }

        /// <summary>
        /// A name is stored only when it is non-blank and differs from the number. ("200", "200")
        /// stores nothing, while ("200", "Desk") stores "Desk". Later calls overwrite earlier
        /// names.
        /// </summary>
        private static void satInstance_OnCallIncomming(Interfaces.ISatelite sender, string callId, string remoteNumber, string remoteName, Interfaces.CallSession.CallState state, Interfaces.DIRECTION direction, bool isVideo)
        {
            if (_selectedOutput != sender) return;

            lock (sipBook)
            {
                if (remoteName != remoteNumber && string.IsNullOrWhiteSpace(remoteName) == false)
                    sipBook[remoteNumber] = remoteName;
            }

            if (OnCallIncomming != null)
            {
                OnCallIncomming(sender, callId, remoteNumber, remoteName, state, direction, isVideo);
            }
        }

        /// <summary>
        /// Handed to a thread-pool thread. The selection filter is applied in
        /// begin_OnConnStateChanged when that work runs.
        /// </summary>
        private static void satInstance_OnConnStateChanged(Interfaces.ISatelite sender, Interfaces.CONN_STATE connState)
        {
            Interfaces.ConnStateHandler caller = new Interfaces.ConnStateHandler(begin_OnConnStateChanged);
            caller.BeginInvoke(sender, connState, null, null);
        }

        /// <summary>
        /// No selection filter, so Initialized events from every plug-in count toward
        /// SateliteCount.
        /// </summary>
        private static void satInstance_OnStateChanged(Interfaces.ISatelite sender, Interfaces.GENERAL_STATES state)
        {
            Interfaces.StateHandler caller = new Interfaces.StateHandler(begin_OnStateChanged);
            caller.BeginInvoke(sender, state, null, null);
        }

        /// <summary>
        /// Filtered on the plug-in's thread before the background hand-off, unlike the
        /// connection-state event.
        /// </summary>
        private static void satInstance_OnCallCreated(Interfaces.ISatelite sender, string requestId, string callId,
              string remoteNumber, string remoteName, Interfaces.CallSession.CallState state, bool isVideo)
        {
            if (_selectedOutput != sender) return;

            Interfaces.CallCreateHandler caller = new Interfaces.CallCreateHandler(begin_OnCallCreated);
            caller.BeginInvoke(sender, requestId, callId, remoteNumber, remoteName, state, isVideo, null, null);
        }

        /// <summary>
        /// Exceptions and information events come from every plug-in, with no selection filter.
        /// </summary>
        private static void satInstance_OnException(Interfaces.ISatelite sender, string stackTrace, Exception ex, Interfaces.EXCEPTION_TYPE exceptionType)
        {
            Interfaces.ExceptionHandler caller = new Interfaces.ExceptionHandler(begin_OnException);
            caller.BeginInvoke(sender, stackTrace, ex, exceptionType, null, null);
        }

        private static void satInstance_OnInformation(Interfaces.ISatelite sender, Interfaces.DIRECTION direction, string message)
        {
            Interfaces.InformationHandler caller = new Interfaces.InformationHandler(begin_OnInformation);
            caller.BeginInvoke(sender, direction, message, null, null);
        }

        /// <summary>
        /// Stays on the plug-in's thread with no background hand-off, so the plug-in waits until
        /// every handler has returned.
        /// </summary>
        private static void satInstance_OnCallStateChanged(object sender, CallStateArgs e)
        {
            if (_selectedOutput != sender) return;
            begin_OnCallStateChanged(sender, e);
        }

        private static void SatInstance_OnRemotePartUpdate(object sender, RemotePartUpdateArgs e)
        {
            ThreadPool.QueueUserWorkItem((_) =>
            {
                OnRemotePartUpdate?.Invoke(sender, e);
            });
        }

        private static void satInstance_OnProfileChanged(ISatelite sender, BitmapImage image, AVAILABILITY lyncPresence, bool propagateToLync)
        {
            // Profile and state-indicator events are also accepted from the selected output's
            // secondary plug-in. With no output selected they are dropped.
            if (_selectedOutput != sender && _selectedOutput?.SecondaryPlugIn_ID != sender.ID) return;
            ProfileHandler caller = new ProfileHandler(begin_OnProfileChanged);
            caller.BeginInvoke(sender, image, lyncPresence, propagateToLync, null, null);
        }

        /// <summary>
        /// Only the output itself passes here, not its secondary plug-in as with profile and
        /// state-indicator events.
        /// </summary>
        private static void satInstance_OnPresenceStateChanged(ISatelite sender, AVAILABILITY presenceState)
        {
            if (_selectedOutput != sender) return;
            Interfaces.PresenceStateHandler caller = new Interfaces.PresenceStateHandler(begin_OnPresenceStateChanged);
            caller.BeginInvoke(sender, presenceState, null, null);
        }

        private static void satInstance_OnConference(ISatelite sender, string id, Interfaces.CallSession.ConferenceState confState)
        {
            if (_selectedOutput != sender) return;
            Interfaces.CallConferenceHandler caller = new Interfaces.CallConferenceHandler(begin_OnConference);
            caller.BeginInvoke(sender, id, confState, null, null);
        }

        private static void satInstance_OnGroup(ISatelite sender, string groupId, Interfaces.CallSession.ConferenceState confState)
        {
            if (_selectedOutput != sender) return;
            Interfaces.CallGroupHandler caller = new Interfaces.CallGroupHandler(begin_OnGroup);
            caller.BeginInvoke(sender, groupId, confState, null, null);
        }

        /// <summary>
        /// Each frame becomes its own thread-pool work item, so handlers may receive frames at the
        /// same time or in a different order.
        /// </summary>
        private static void satInstance_OnVideoCallback(int pin, int width, int height, int format, int size, byte[] buffer)
        {
            Interfaces.VideoCallbackHandler caller = new Interfaces.VideoCallbackHandler(begin_OnVideoCallback);
            caller.BeginInvoke(pin, width, height, format, size, buffer, null, null);
        }

        private static void satInstance_OnVideoShow(ISatelite sender, bool isShow)
        {
            if (_selectedOutput != sender) return;
            Interfaces.VideoShowHandler caller = new Interfaces.VideoShowHandler(begin_OnVideoShow);
            caller.BeginInvoke(sender, isShow, null, null);
        }

        private static void SatInstance_OnCallMuteChange(ISatelite sender, string callId, bool isMute)
        {
            if (_selectedOutput != sender) return;
            Interfaces.CallMuteChange caller = new Interfaces.CallMuteChange(begin_OnCallMuteChange);
            caller.BeginInvoke(sender, callId, isMute, null, null);
        }

        private static void satInstance_OnCallVideoChange(ISatelite sender, string requestId, bool enabled)
        {
            if (_selectedOutput != sender) return;
            Interfaces.CallVideoChange caller = new Interfaces.CallVideoChange(begin_OnCallVideoChange);
            caller.BeginInvoke(sender, requestId, enabled, null, null);
        }

        /// <summary>
        /// Call-log events pass from any plug-in, selected or not.
        /// </summary>
        private static void satInstance_OnCallLogsControl(ISatelite sender, UserControl callLogsControl)
        {
            Interfaces.CallLogsControlHandler caller = new Interfaces.CallLogsControlHandler(begin_OnCallLogsControl);
            caller.BeginInvoke(sender, callLogsControl, null, null);
        }

        private static void satInstance_OnCallLogsReceived(ISatelite sender, Object data)
        {
            Interfaces.CallLogsReceivedHandler caller = new Interfaces.CallLogsReceivedHandler(begin_OnCallLogsReceived);
            caller.BeginInvoke(sender, data, null, null);
        }

        private static void satInstance_OnStateIndicatorChanged(ISatelite sender, StateIndicator stateIndicator)
        {
            if (_selectedOutput != sender && _selectedOutput?.SecondaryPlugIn_ID != sender.ID) return;
            Interfaces.StateIndicatorHandler caller = new Interfaces.StateIndicatorHandler(begin_OnStateIndicatorChanged);
            caller.BeginInvoke(sender, stateIndicator, null, null);
        }

        /// <summary>
        /// Raised synchronously on the plug-in's thread, from any plug-in.
        /// </summary>
        private static void SatInstance_OnNameFound(object sender, NameFoundArgs e)
        {
            OnNameFound?.Invoke(sender, e);
        }

        private static void teamService_TeammateCalled(object sender, TeammateCalledArgs e)
        {
            OnTeammateCall?.Invoke(sender, e);
        }

        /// <summary>
        /// Raised synchronously, from any plug-in.
        /// </summary>
        private static void satInstance_OnApplicationExit(ISatelite sender)
        {
            if (OnApplicationExit != null)
            {
                OnApplicationExit(sender);
            }
        }

        /// <summary>
        /// Unless the voicemail source is BOTH, voicemail passes only when the selected output
        /// matches it: CTI needs a CTI output, and SIP needs a non-CTI output. With no output
        /// selected, nothing matches.
        /// </summary>
        private static void satInstance_OnVoiceMailReceived(object sender, Interfaces.VoicemailEventArgs e)
        {
            var voicemailSource = Interfaces.Properties.VoicemailSource;

            if (voicemailSource != Interfaces.PlugIns.BOTH)
            {
                if (_selectedOutput == null) return;
                if (voicemailSource == Interfaces.PlugIns.CTI && !_selectedOutput.IsCTI) return;
                if (voicemailSource == Interfaces.PlugIns.SIP && _selectedOutput.IsCTI) return;
            }

            if (OnVoiceMailReceived != null)
            {
                OnVoiceMailReceived(sender, e);
            }
        }

        /// <summary>
        /// The sender is the Proxy Type object, as there is no instance of this static class.
        /// </summary>
        private static void SatInstance_OnCallNewFromHistory(string number)
        {
            OnCallNewFromHistory?.Invoke(typeof(Proxy), new CallNewFromHistoryArgs(number));

            var caller = new CallNewFromHistoryHandler(beginSatInstance_OnCallNewFromHistory);
            caller.BeginInvoke(number, null, null);
        }

        private static void beginSatInstance_OnCallNewFromHistory(string number)
        {
            // Dials with an empty request ID on whichever output is selected when the worker runs.
            if (_selectedOutput != null)
                _selectedOutput.CallNew("", number);
        }

        private static void begin_OnConnStateChanged(Interfaces.ISatelite sender, Interfaces.CONN_STATE connState)
        {
            // Compares against the selection at dispatch time. A plug-in that stopped being the
            // output in the meantime is dropped.
            if (_selectedOutput != sender) return;

            if (OnConnStateChanged != null)
            {
                OnConnStateChanged(sender, connState);
            }
        }

        /// <summary>
        /// OnInitialized fires once, when the number of Initialized events reaches SateliteCount.
        /// The count is raised atomically, as the events come on thread-pool callbacks, and later
        /// Initialized events do not fire it again.
        /// </summary>
        private static void begin_OnStateChanged(Interfaces.ISatelite sender, Interfaces.GENERAL_STATES state)
        {
            if (state == Interfaces.GENERAL_STATES.Initialized)
            {
                if (Interlocked.Increment(ref _initializedCount) == SateliteCount)
                {
                    if (OnInitialized != null)
                    {
                        OnInitialized();
                    }
                }
            }
        }

        /// <summary>
        /// Only the key is stored, with a null value. A repeated call ID keeps one entry. The lock
        /// matters because several thread-pool workers can arrive together.
        /// </summary>
        private static void begin_OnCallCreated(Interfaces.ISatelite sender, string requestId, string callId,
            string remoteNumber, string remoteName, Interfaces.CallSession.CallState state, bool isVideo)
        {
            lock (_callList)
            {
                if (!_callList.ContainsKey(callId))
                {
                    _callList.Add(callId, null);
                }
            }

            if (OnCallCreated != null)
            {
                OnCallCreated(sender, requestId, callId, remoteNumber, remoteName, state, isVideo);
            }
        }

        private static void begin_OnException(Interfaces.ISatelite sender, string stackTrace, Exception ex, Interfaces.EXCEPTION_TYPE exceptionType)
        {
            if (OnOutputException != null)
            {
                OnOutputException(sender, stackTrace, ex, exceptionType);
            }
        }

        private static void begin_OnInformation(Interfaces.ISatelite sender, Interfaces.DIRECTION direction, string message)
        {
            if (OnInformation != null)
            {
                OnInformation(sender, direction, message);
            }
        }

        private static void begin_OnCallStateChanged(object sender, CallStateArgs e)
        {
            // Holding the lock makes concurrent deliveries from different plug-in threads wait for
            // one another.
            lock (lockObject)
            {
                if (OnCallStateChanged != null)
                {
                    OnCallStateChanged(sender, e);
                }
            }
        }

        private static void begin_OnProfileChanged(Interfaces.ISatelite sender, BitmapImage image, AVAILABILITY lyncPresence, bool propagateToLync)
        {
            // The local copy keeps a handler removed between the check and the call from causing a
            // call through null.
            var changed = OnProfileChanged;
            if (changed != null)
            {
                changed(sender, image, lyncPresence, propagateToLync);
            }
        }

        private static void begin_OnPresenceStateChanged(Interfaces.ISatelite sender, AVAILABILITY presenceState)
        {
            if (OnPresenceStateChanged != null)
            {
                // Listeners receive the output selected when this runs as the sender, not the
                // plug-in that raised the change.
                OnPresenceStateChanged(_selectedOutput, presenceState);
            }
        }

        private static void begin_OnConference(Interfaces.ISatelite sender, string id, Interfaces.CallSession.ConferenceState confState)
        {
            if (OnCallConference != null)
            {
                OnCallConference(sender, id, confState);
            }
        }

        private static void begin_OnGroup(Interfaces.ISatelite sender, string groupId, Interfaces.CallSession.ConferenceState confState)
        {
            if (OnCallGroup != null)
            {
                OnCallGroup(sender, groupId, confState);
            }
        }

        private static void begin_OnVideoCallback(int pin, int width, int height, int format, int size, byte[] buffer)
        {
            if (OnVideoCallBack != null)
            {
                OnVideoCallBack(pin, width, height, format, size, buffer);
            }
        }

        private static void begin_OnVideoShow(ISatelite sender, bool isShow)
        {
            if (OnVideoShow != null)
            {
                OnVideoShow(sender, isShow);
            }
        }

        private static void begin_OnCallVideoChange(Interfaces.ISatelite sender, string requestId, bool enabled)
        {
            if (OnCallVideoChange != null)
            {
                OnCallVideoChange(sender, requestId, enabled);
            }
        }

        private static void begin_OnCallMuteChange(Interfaces.ISatelite sender, string callId, bool isMute)
        {
            if (OnCallMuteChange != null)
            {
                OnCallMuteChange(sender, callId, isMute);
            }
        }

        private static void begin_OnCallLogsControl(Interfaces.ISatelite sender, UserControl callLogsControl)
        {
            if (OnCallLogsControl != null)
            {
                OnCallLogsControl(sender, callLogsControl);
            }
        }

        private static void begin_OnCallLogsReceived(Interfaces.ISatelite sender, Object data)
        {
            if (OnCallLogsReceived != null)
            {
                OnCallLogsReceived(sender, data);
            }
        }

        private static void begin_OnStateIndicatorChanged(ISatelite sender, StateIndicator stateIndicator)
        {
            if (OnStateIndicatorChanged != null)
            {
                OnStateIndicatorChanged(sender, stateIndicator);
            }
        }

        private delegate void SendDtmfHandler(ISatelite sat, string callId, string value);
        private delegate void SettingsSaveHandler();

        /// <summary>
        /// Sends the tones in the background and returns at once. A null plug-in is ignored.
        /// </summary>
        public static void SendDtmf(ISatelite sat, string callId, string value)
        {
            SendDtmfHandler caller = new SendDtmfHandler(sendDtmf);
            caller.BeginInvoke(sat, callId, value, null, null);
        }

        private static void sendDtmf(ISatelite sat, string callId, string value)
        {
            if (sat != null)
            {
                sat.SendDtmf(callId, value);
            }
        }

        /// <summary>
        /// Saves in the background. Unlike SettingsTabItems, the worker also saves disabled
        /// plug-ins and does not wait for Start.
        /// </summary>
        public static void SettingsSave()
        {
            var caller = new SettingsSaveHandler(settingsSave);
            caller.BeginInvoke(null, null);
        }

        private static void settingsSave()
        {
            foreach (var sat in _satAssemblies)
            {
                try
                {
                    // Each plug-in is asked for its settings tab again and that tab is saved.
                    // Errors are reported per plug-in.
                    var temp = sat.TabItemSettings();
                    if (temp != null)
                    {
                        temp.Save();
                    }
                }
                catch (Exception ex)
                {
                    if (OnProxyException != null)
                    {
                        OnProxyException(ex);
                    }
                }
            }
        }

        /// <summary>
        /// SaveJson and LoadJson run synchronously on every plug-in. With no try block, a plug-in
        /// that throws stops the ones after it.
        /// </summary>
        public static void SaveJson(string fileName, bool forceReadOnly, string oldContent)
        {
            foreach (var sat in _satAssemblies)
            {
                sat.SaveJson(fileName, forceReadOnly, oldContent);
            }
        }

        public static void LoadJson(string fileName, bool forceReadWrite)
        {
            foreach (var sat in _satAssemblies)
            {
                sat.LoadJson(fileName, forceReadWrite);
            }
        }

        /// <summary>
        /// Returns the first enabled plug-in whose ID equals the given name. A disabled match
        /// counts as absent, so every feature that depends on it reads false or does nothing.
        /// </summary>
        private static ISatelite getSecondarySatelite(string secondaryName)
        {
            foreach (var sat in _satAssemblies)
            {
                if (!sat.IsDisabled && secondaryName == sat.ID)
                {
                    return sat;
                }
            }
            return null;
        }

        /// <summary>
        /// Concatenates the sub-tabs in load order. Each plug-in must return a non-null sequence,
        /// since List.AddRange throws on null.
        /// </summary>
        public static IEnumerable<GeneralSettingsSubTab> GetGeneralSettingsSubTabs()
        {
            var r = new List<GeneralSettingsSubTab>();
            foreach (var s in _satAssemblies)
                r.AddRange(s.GetGeneralSettingsSubTabs());
            return r;
        }
    }
}
