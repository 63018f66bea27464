/*
 * Symmetric encryption helpers built on RijndaelManaged in CBC mode with PKCS7 padding. The public
 * EncryptStringAES and DecryptStringAES set the key and IV from string literals and hand off to
 * private workers that move between text and bytes through crypto streams. Decryption reports
 * failure by returning a marker string rather than throwing, but null or empty inputs still throw
 * ArgumentNullException.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ZalreZa.Utils
{
    public class Security
    {
        /// <summary>
        /// Checks its inputs, then streams the ciphertext through a decryptor and reads the result
        /// back as text, with StreamReader defaulting to UTF-8.
        /// </summary>
        static string DecryptStringFromBytes(byte[] cipherText, byte[] key, byte[] iv)
        {
            // Check arguments.
            if (cipherText == null || cipherText.Length == 0)
                throw new ArgumentNullException("cipherText");

            if (key == null || key.Length == 0)
                throw new ArgumentNullException("key");

            if (iv == null || iv.Length == 0)
                throw new ArgumentNullException("key");

            // Declare the string used to hold the decrypted text.
            string plaintext = null;

            using (RijndaelManaged rijAlg = new RijndaelManaged())
            {
                rijAlg.Mode = CipherMode.CBC;
                rijAlg.Padding = PaddingMode.PKCS7;
                rijAlg.FeedbackSize = 128;

                rijAlg.Key = key;
                rijAlg.IV = iv;

                ICryptoTransform decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);

                try
                {
                    using (var msDecrypt = new MemoryStream(cipherText))
                    {
                        using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                        {
                            using (var srDecrypt = new StreamReader(csDecrypt))
                            {
                                // Read the decrypted bytes from the decrypting stream
                                // and place them in a string.
                                plaintext = srDecrypt.ReadToEnd();
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // A wrong key, corrupt ciphertext or bad padding all end up here and return
                    // the literal "keyError". Callers that parse the result as JSON then fail at
                    // that parse step instead.
                    plaintext = "keyError";
                }
            }

            return plaintext;
        }

        /// <summary>
        /// Writes the text as UTF-8 through an encrypting CryptoStream into memory and returns the
        /// raw ciphertext bytes, not base64.
        /// </summary>
        static byte[] EncryptStringToBytes(string plainText, byte[] key, byte[] iv)
        {
            // Check arguments.
            if (plainText == null || plainText.Length <= 0)
                throw new ArgumentNullException("plainText");

            if (key == null || key.Length == 0)
                throw new ArgumentNullException("key");

            if (iv == null || iv.Length == 0)
                throw new ArgumentNullException("key");

            byte[] encrypted;

            using (RijndaelManaged rijAlg = new RijndaelManaged())
            {
                rijAlg.Mode = CipherMode.CBC;
                rijAlg.Padding = PaddingMode.PKCS7;
                rijAlg.FeedbackSize = 128;

                rijAlg.Key = key;
                rijAlg.IV = iv;

                ICryptoTransform encryptor = rijAlg.CreateEncryptor(rijAlg.Key, rijAlg.IV);
                {
                    using (var msEncrypt = new MemoryStream())
                    {
                        using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                        {
                            using (var swEncrypt = new StreamWriter(csEncrypt))
                            {
                                swEncrypt.Write(plainText);
                            }
                            // This runs after the StreamWriter is disposed, which also disposes
                            // the CryptoStream and flushes the final padded block; reading the
                            // array earlier would miss that block. ToArray still works on the
                            // closed MemoryStream.
                            encrypted = msEncrypt.ToArray();
                        }
                    }
                }
            }

            return encrypted;
        }

        /// <summary>
        /// The argument named cipherText is the plaintext. The result is raw bytes, so a caller
        /// sending it as text has to encode it, for example as base64.
        /// </summary>
        public static byte[] EncryptStringAES(string cipherText)
        {
            byte[] Key = Encoding.UTF8.GetBytes("PLACEHOLDER_KEY1");

            byte[] IV = Encoding.UTF8.GetBytes("PLACEHOLDER_KEY1");

            return EncryptStringToBytes(cipherText, Key, IV);
        }

        /// <summary>
        /// Expects raw bytes, which is why RegistrationAPI base64-decodes the message before
        /// calling. The same literal supplies both Key and IV, and it must match the one used when
        /// the data was encrypted.
        /// </summary>
        public static string DecryptStringAES(byte[] cipherText)
        {
            byte[] Key = Encoding.UTF8.GetBytes("PLACEHOLDER_KEY1");

            byte[] IV = Encoding.UTF8.GetBytes("PLACEHOLDER_KEY1");

            return DecryptStringFromBytes(cipherText, Key, IV);
        }
    }
}
