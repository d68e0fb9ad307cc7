	/// <summary>
	/// Shared enums for message format and severity, database kinds and engines, API key source,
	/// and payroll codes. Most carry explicit values so stored integers keep their meaning, and
	/// TransTypeEnum lets several names share one value.
	/// </summary>
	public enum MessageFormatEnum
	{
		Xml	,
		Html
	} ;

	public enum MessageSeverityEnum
	{
		Error		,
		Warning		, 
		Information
	} ; 


	public enum DatabaseTypeEnum
	{
		/// <summary>
		/// Values 4 and 6 are unassigned, so casting either yields an unnamed DatabaseTypeEnum.
		/// </summary>
		Job				= 0	,
		System			= 1	,
		Common			= 2	,
		User			= 3	,
		Payroll			= 5	,
		Transaction		= 7	
	} ; 

	public enum DatabaseEngineEnum
	{
		Unknown			= 0	,
		Sql				= 1	,
		OleDb			= 2	,
		Odbc			= 3
	} ;

namespace Lanvitro.Api
{
    public enum ApiKeySourceMode
    {
        CommonDatabase = 0,
        Direct = 1
    };

}
namespace BeltaRa.Enums
{
    public enum DeductionTypeGroupCertTypeEnum
    {
        F,
        G
    }
    public enum PayDaysPayGroupEnum
    {
        /// <summary>
        /// Terminated is 0, so an unset PayDaysPayGroupEnum reads as Terminated.
        /// </summary>
        Terminated = 0,
        Weekly = 1,
        Fortnightly = 2,
        Monthly = 3
    }
    public enum LeaveTypeAccrualPerEnum
    {
        Hour = 0,
        Day = 1,
        PayPeriod = 2,
        Week = 3,
        Fortnight = 4,
        Month = 5,
        Year = 6
    }
    public enum TransTypeEnum
    {
        /// <summary>
        /// Each deleted kind is the negative of its live kind, e.g. DeletedInvoice -3 against
        /// Invoice 3.
        /// </summary>
        DeletedJournal  = -7,
        DeletedTransfer = -6,
        DeletedVariation= -5,
        DeletedPayment  = -4,
        DeletedInvoice  = -3,
        DeletedReceipt  = -2,
        DeletedClaim    = -1,
        Unknown         =  0,
        Claim           =  1,
        Receipt         =  2,
        Invoice         =  3,
        Payment         =  4,
        Variation       =  5,
        Transfer        =  6,
        Journal         =  7,
        // Pay run postings: wages are paid, liabilities, provisions and super are owed.
        Wages           = Payment,
        PAYMENT_CREDIT  = Payment,
        PayrollLiability= Invoice,
        LeaveProvision  = Invoice,
        Super           = Invoice,
    }
    public enum SuperTypeSuperMethodEnum
    {
        SGCSuperContribution=0,
        SalarySacrificeSuper=1,
        MemberVoluntarySuperContribution=2,
        EmployerSuperContribution= 3
    }
}
