/*
 * Pay setup record categories numbered from 1, so default(PaySetupTypeIDEnum), which is 0, matches
 * no named member.
 */
namespace GaltaNor.Enums {
    public enum PaySetupTypeIDEnum {
        Default = 1
        , Employee = 2
        , LeaveProvision = 3
        , Super = 4
        , Deduction = 5
        , EmployerLiability = 6
        , Leave = 7
        , Rate = 8
        , SuperType = 9
        , Charge_Out = 10

    }
}
