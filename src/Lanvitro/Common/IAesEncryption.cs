/*
 * COM-visible interface with a fixed GUID for string encryption and decryption using a
 * caller-supplied key string.
 */
using System;
using System.Runtime.InteropServices;

namespace Lanvitro.Common
{
    [ComVisible(true)]
    [Guid("4A91CF23-3066-4D5C-A382-D1020EC90E07")]
    public interface IAesEncryption
    {
        String Encrypt(String sPlainText, String sEncryptionKey);
        String Decrypt(String sEncryptedText, String sEncryptionKey);
    }
}
