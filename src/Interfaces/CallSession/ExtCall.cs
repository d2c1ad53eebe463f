namespace Interfaces.CallSession
{
    /// <summary>
    /// A call kept in Proxy's call list.
    /// </summary>
    public class ExtCall
    {
        public CallState CallState { get; set; }
    }
}
