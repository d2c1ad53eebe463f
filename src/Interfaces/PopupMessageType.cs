/*
 * Popup ids used by IProxyServices.AddMessage and DelMessage; None, being first, is the default
 * value 0.
 */
namespace Interfaces
{
    public enum PopupMessageType
    {
        None,
        SIP_480,
        SIP_403,
        SIP_000,
        SIP_404,
        CTI_BROADSOFT_USER_WRONG,
        CTI_AVAYA_BREEZE_WRONG_EXTENSION,
        GENERIC_NO_NETWORK,

        GENERIC_VOICE_MAIL,
        Alert,
    }
}
