using Welsarex.Crypter;

namespace IsPhone
{
    public static class SecurityHelper
    {
        /// <summary>
        /// Decrypts a value stored without the "!" mark; the product is the key's prefix.
        /// </summary>
        public static string DecryptString(string companyName, string productName, string value)
        {
            return Engine.Decrypt(value, productName, companyName);
        }
    }
}
