/*
 * Engine converts text to Base64 TripleDES ciphertext and back, keyed by the MD5 hash of a prefix,
 * a company name and the KEY constant. MD5Crypter turns a string into an upper-case hex MD5
 * digest. Engine.Decrypt hands back its input unchanged whenever anything fails, so plain text
 * passes through it.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using Welsarex.Crypter;
using System.Resources;
using IsPhone;

namespace Welsarex.Crypter
{
      public class Engine
      {
        #region Private Attributes

        private const string KEY = "<ENCRYPTION_KEY_PLACEHOLDER>";

        #endregion

        #region Public methods

        public static string Encrypt(string toEncrypt)
        {
            // Uses an empty prefix and Interfaces.Properties.CompanyName as it reads now; the
            // one-argument Decrypt must see the same company name.
            return Encrypt(toEncrypt, "", Interfaces.Properties.CompanyName);
        }

        public static string Encrypt(string toEncrypt, string prefix, string company)
        {
            byte[] keyArray;
            byte[] toEncryptArray = Encoding.UTF8.GetBytes(toEncrypt);

            string keyString = prefix + company + KEY;

            MD5CryptoServiceProvider hashMd5 = new MD5CryptoServiceProvider();
            // The 16-byte MD5 digest serves as a two-part TripleDES key. The parts are joined
            // before hashing, so prefix "a" with company "bc" yields the same key as prefix "ab"
            // with company "c".
            keyArray = hashMd5.ComputeHash(Encoding.UTF8.GetBytes(keyString));
            hashMd5.Clear();

            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = keyArray;
            // PKCS7 pads to whole 8-byte blocks, so 5 bytes encrypt to 8 and 8 bytes encrypt to
            // 16. Under ECB, equal plaintexts with the same key give equal ciphertext.
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = tdes.CreateEncryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            tdes.Clear();

            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        public static string Decrypt(string cipherString)
        {
            return Decrypt(cipherString, "", Interfaces.Properties.CompanyName);
        }

        public static string Decrypt(string cipherString, string prefix, string company)
        {
            byte[] keyArray;
            try
            {
                // Bad Base64, null input, or a key that leaves invalid padding throws and reaches
                // the catch, which returns the input itself. Callers cannot tell a failed decrypt
                // from a plain value.
                byte[] toDecryptArray = Convert.FromBase64String(cipherString);

                string keyString = prefix + company + KEY;

                MD5CryptoServiceProvider hashMd5 = new MD5CryptoServiceProvider();
                keyArray = hashMd5.ComputeHash(Encoding.UTF8.GetBytes(keyString));
                hashMd5.Clear();

                TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();

                tdes.Key = keyArray;
                tdes.Mode = CipherMode.ECB;
                tdes.Padding = PaddingMode.PKCS7;

                ICryptoTransform cTransform = tdes.CreateDecryptor();
                byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
                tdes.Clear();
                return Encoding.UTF8.GetString(resultArray);
            }
            catch
            {
                return cipherString;
            }
        }
        #endregion
    }

    public static class MD5Crypter
    {
        #region Public Methods

        public static string ComputeHash(string value)
        {
            var md5CryptoServiceProvider = new MD5CryptoServiceProvider();
            // StreamWriter encodes as UTF-8 without a byte-order mark by default. The stream is
            // rewound so the hash covers it from the first byte.
            StreamWriter valueAsStream = new StreamWriter(new MemoryStream());
            valueAsStream.Write(value);
            valueAsStream.Flush();
            valueAsStream.BaseStream.Seek(0, SeekOrigin.Begin);
            byte[] valueHash = md5CryptoServiceProvider.ComputeHash(valueAsStream.BaseStream);

            String result = "";
            int length = valueHash.Length;
            for (int i = 0; i < length; i++)
            {
                byte val = valueHash[i];
                // Convert always emits at least two digits for a byte, so each byte gives exactly
                // two: 0x05 is "05", 0xAB is "AB", and the digest is 32 characters long.
                result += Convert(val, 16);
            }
            return result;
        }

        #endregion

        #region Private Methods

        private static Boolean CheckValueAgainstHash(String md5Hash, String inputValue)
        {
            string valueHash = ComputeHash(inputValue);

            return valueHash.Equals(md5Hash);
        }

        /// <summary>
        /// Writes a non-negative value in the given base, using A upward for digits of ten and
        /// more. Trace for 171 in base 16: 171/16 is 10, below 16, so p stays 1; then x=10 gives
        /// "A" and the remainder 11 gives "B", for "AB". A value of 256 gives p=2 and "100".
        /// </summary>
        private static string Convert(long value, int numberBase)
        {
            string strAnswer = "";
            int p = 1;
            while (value / (long)Math.Pow(numberBase, p) >= numberBase)
            {
                p += 1;
            }

            while (p >= 0)
            {
                long x;
                if (p == 0)
                {
                    x = value;
                    value = 0;
                }
                else
                {
                    long b = (long)Math.Pow(numberBase, p);
                    x = value / b;
                    value = value - (x * b);
                }

                if (x < 10)
                {
                    strAnswer += x.ToString();
                }
                else
                {
                    strAnswer += ((char)(65 + x - 10)).ToString();
                }

                p -= 1;
            }

            if (strAnswer == "")
            {
                strAnswer = "0";
            }

            return strAnswer;
        }

        #endregion
    }
}
