namespace Lanvitro.Common
{
    /// <summary>
    /// Builds and reads the external ids that tie a service record to its local row: the local code
    /// followed by its parameters (employee, counter, ...), joined with '|'. Empty trailing
    /// parameters are left off, so "Manual", 12, 3 gives "Manual|12|3".
    /// </summary>
    public static class ExternalIdHelper
    {
        private const char ccSeparator = '|';

        public static string EncodeId(string psCode, string psParm1, string psParm2, string psParm3 = "")
        {
            string[] arrParts = { psCode ?? string.Empty, psParm1 ?? string.Empty, psParm2 ?? string.Empty, psParm3 ?? string.Empty };
            int iCount = arrParts.Length;
            while (iCount > 1 && arrParts[iCount - 1].Length == 0)
            {
                iCount--;
            }
            return string.Join(ccSeparator.ToString(), arrParts, 0, iCount);
        }

        public static string Code(string psExternalId)
        {
            return Part(psExternalId, 0);
        }

        public static string Parm1(string psExternalId)
        {
            return Part(psExternalId, 1);
        }

        private static string Part(string psExternalId, int piIndex)
        {
            string[] arrParts = (psExternalId ?? string.Empty).Split(ccSeparator);
            return piIndex < arrParts.Length ? arrParts[piIndex] : string.Empty;
        }
    }
}
