/*
 * Supplies the fixed message text for a missing or invalid payroll admin key.
 */
namespace Lanvitro.Common
{
    public static class Warnings
    {
        public static string InvalidApiKey
        {
            get { return "You do not have a valid Payroll Admin Key.\nPlease contact your system administrator."; }
        }
    }
}
