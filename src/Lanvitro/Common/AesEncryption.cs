using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace Lanvitro.Common
{
    /// <summary>
    /// AES with a 256 bits key size in CBC mode and a fixed 16 byte IV.
    /// </summary>
    [GuidAttribute("8898FDB6-FF7D-488F-9AC3-EC03A3CB1C3D")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class AesEncryption : IAesEncryption
    {
        //our classic init vector for the Rijndael/AES encryption standard
        private const string IV = "IV_PLACEHOLDER__";

        public string Encrypt(string sPlainText, string sEncryptionKey)
        {
            string cipherText = "";

            // Don't go any further if we dont have what we need to encrypt stuff :D
            if (string.IsNullOrEmpty(sPlainText) || string.IsNullOrEmpty(sEncryptionKey))
            {
                return cipherText;
            }

            // Turn our string into a byte array (UTF-8, which gives ASCII text the same bytes).
            var plainTextBytes = Encoding.UTF8.GetBytes(sPlainText);

            // Create our crypto _instance to do the heavy lifting
            using (var cryptoProvider = new AesCryptoServiceProvider())
            {
                cryptoProvider.BlockSize = 128;
                cryptoProvider.KeySize = 256;

                // set out key for the crypto transform
                cryptoProvider.Key = Encoding.ASCII.GetBytes(sEncryptionKey);

                // the IV can be any value but it MUST be
                // consistent throughout all encryption and 
                // decryption.
                cryptoProvider.IV = Encoding.ASCII.GetBytes(IV);

                // set our padding type for the crypto transform
                cryptoProvider.Padding = PaddingMode.PKCS7;

                // set our cyhper block mode for the crypto transform
                cryptoProvider.Mode = CipherMode.CBC;

                // create crypto transform to work with our key and IV; it is disposed once used
                byte[] encryptedData;
                using (var transform = cryptoProvider.CreateEncryptor(cryptoProvider.Key, cryptoProvider.IV))
                {
                    // encrypt our data within our ceypto transform
                    encryptedData = transform.TransformFinalBlock(plainTextBytes, 0, plainTextBytes.Length);
                }

                // we have done our encryption, lets turn it back in to string ready to transport
                cipherText = Convert.ToBase64String(encryptedData);
            }

            // return the encrypted text
            return cipherText;
        }

        public string Decrypt(string sEncryptedText, string sEncryptionKey)
        {
            string plainText = "";

            // don't go any further if there is no encrypted text, or our tag label is missing.
            if (string.IsNullOrEmpty(sEncryptedText) || string.IsNullOrEmpty(sEncryptionKey))
            {
                return plainText;
            }

            // turn our encrypted text into a byte array.
            var cypherTextBytes = Convert.FromBase64String(sEncryptedText);

            // use our crypto provider to do the heavy lifitng
            using (var cryptoProvider = new AesCryptoServiceProvider())
            {
                cryptoProvider.BlockSize = 128;
                cryptoProvider.KeySize = 256;

                // set out key for the crypto transform
                cryptoProvider.Key = Encoding.ASCII.GetBytes(sEncryptionKey);

                // the IV can be any value but it MUST be
                // consistent throughout all encryption and 
                // decryption.
                cryptoProvider.IV = Encoding.ASCII.GetBytes(IV);

                // set our padding type for the crypto transform
                cryptoProvider.Padding = PaddingMode.PKCS7;

                // set our cipher block mode for the crypto transform
                cryptoProvider.Mode = CipherMode.CBC;

                // create crypto transform to work with our key and IV; it is disposed once used,
                // also when a wrong key or damaged text fails the padding check
                byte[] decryptedData;
                using (var transform = cryptoProvider.CreateDecryptor(cryptoProvider.Key, cryptoProvider.IV))
                {
                    // decrypt our data within our ceypto transform
                    decryptedData = transform.TransformFinalBlock(cypherTextBytes, 0, cypherTextBytes.Length);
                }

                // we have done our decryption, lets turn it back in to string ready to transport
                plainText = Encoding.UTF8.GetString(decryptedData);
            }

            // return the decrypted text
            return plainText;
        }
    }
}
