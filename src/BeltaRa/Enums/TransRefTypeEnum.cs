/*
 * Supplies the transaction reference strings as read-only static properties; each is three
 * letters, a space and a shared suffix.
 */
namespace BeltaRa.Enums
{
    /// <summary>
    /// Being properties rather than constants, these values cannot be used as case labels in a
    /// switch.
    /// </summary>
    public static class TransRefTypeEnum
    {
        public static string Pay
        {
            get { return "PAY KP"; }
        }

        public static string Super
        {
            get { return "SUP KP"; }
        }

        public static string Tax
        {
            get { return "TAX KP"; }
        }

        public static string Leave
        {
            get { return "LVE KP"; }
        }

        public static string Deduction
        {
            get { return "DED KP"; }
        }
    }
}
