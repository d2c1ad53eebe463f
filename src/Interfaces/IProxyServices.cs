/*
 * Proxy-side services: add or remove popups keyed by PopupMessageType, check voicemail support and
 * show the voicemail view.
 */
namespace Interfaces
{
    public interface IProxyServices
    {
        void AddMessage(PopupMessageType id, string title, string message, string toolTip, string link, params Verb[] verbs);

        void DelMessage(PopupMessageType id);

        bool IsCurrentOutput();

        bool VoicemailCallIsSupported();

        void ShowVoicemailGui();
    }
}
