/*
 * Pay cycle frequencies with fixed integer values, so stored numbers keep their meaning.
 */
namespace GaltaNor.Enums {
    public enum PayCycleFrequencyEnum
    {
        Weekly = 0,
        Fortnightly = 1,
        Monthly = 2,
        AdHoc = 3,
        Initial = 4,
        PreviousEmployer = 5,
        FourWeekly = 6,
        Quarterly = 7,
        Annually = 8
    }

}
