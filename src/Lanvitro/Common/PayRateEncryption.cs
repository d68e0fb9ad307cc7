using System;
using System.Text;

namespace Lanvitro.Common
{
    /// <summary>
    /// Pay rates are kept Base64-encoded in the PaySetup and PayLists tables.
    /// </summary>
    public class PayRateEncryption
    {
        public string Base64Encode(string psPlainText)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(psPlainText ?? string.Empty));
        }

        public string Base64Decode(string psEncodedText)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(psEncodedText ?? string.Empty));
        }
    }
}
