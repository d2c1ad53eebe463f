/*
 * Checks that Engine encrypts and decrypts text round trip and that a different prefix gives other
 * text. It also checks that text which is no cipher passes through Decrypt unchanged, and that
 * MD5Crypter gives its hash as upper-case hex.
 */
using Welsarex.Crypter;
using Xunit;

namespace Welsarex.Tests
{
    public class CrypterTests
    {
        [Fact]
        public void Encrypted_text_decrypts_with_the_same_prefix_and_company_only()
        {
            string cipher = Engine.Encrypt("pässword", "Product", "Company");

            Assert.NotEqual("pässword", cipher);
            Assert.Equal("pässword", Engine.Decrypt(cipher, "Product", "Company"));
            // Only the prefix differs from the call above, so this shows the prefix is part of the
            // key.
            Assert.NotEqual("pässword", Engine.Decrypt(cipher, "Other", "Company"));
        }

        [Fact]
        public void Decrypt_returns_text_that_is_no_cipher_unchanged()
        {
            Assert.Equal("plain text", Engine.Decrypt("plain text", "Product", "Company"));
        }

        [Fact]
        public void MD5_hash_is_upper_case_hex_of_the_digest()
        {
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", MD5Crypter.ComputeHash("abc"));
        }
    }
}
