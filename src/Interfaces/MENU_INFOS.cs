namespace Interfaces
{
    /// <summary>
    /// MENU_INFOS
    /// </summary>
    public struct MENU_INFOS
    {
        /// <summary>
        /// MENU_INFOS
        /// </summary>
        public string PUri;

        /// <summary>
        /// MENU_INFOS
        /// </summary>
        public string Header;

        /// <summary>
        /// MENU_INFOS
        /// </summary>
        public MENU_INFOS(string pUri, string header)
        {
            // As a struct, a default instance has both fields null, and every copy is independent.
            PUri = pUri;
            Header = header;
        }
    }
}
