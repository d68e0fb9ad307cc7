/*
 * Superannuation contribution kinds for pay setup, numbered from zero.
 */
namespace GaltaNor.Enums
{
    public enum PaySetupSuperTypeEnum
    {
        Compulsory = 0,
        SalarySacrifice = 1,
        Voluntary = 2,
        ExtraEmployerContribution = 3
    }
}
