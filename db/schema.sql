-- The local payroll database on MariaDB (started with --sql-mode=MSSQL --lower-case-table-names=1).
-- One database holds every table; the Company row names it as each of the company's databases.

CREATE TABLE Company (
    CompanyNumber INT NOT NULL PRIMARY KEY,
    CompanyName VARCHAR(100),
    PayrollDBase VARCHAR(100),
    JobDBase VARCHAR(100),
    SystemDBase VARCHAR(100),
    TranDBase VARCHAR(100)
);

CREATE TABLE User_ (
    UserID VARCHAR(50) NOT NULL PRIMARY KEY,
    LocalDBase VARCHAR(100)
);

CREATE TABLE Settings (
    Counter INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    PayrollAdminKey VARCHAR(255)
);

CREATE TABLE UserLog (
    Counter INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Action_ INT,
    Comments VARCHAR(255),
    `Date` DATETIME,
    User_ VARCHAR(50)
);

INSERT INTO Company (CompanyNumber, CompanyName, PayrollDBase, JobDBase, SystemDBase, TranDBase)
    VALUES (1, 'Sample Company', 'lanvitro', 'lanvitro', 'lanvitro', 'lanvitro');
INSERT INTO User_ (UserID, LocalDBase) VALUES ('ADMIN', 'lanvitro');

-- Payroll, job and system tables, typed from the BeltaRa record classes.

CREATE TABLE [PaySetup] (
    [EmpID] INT,
    [TypeID] INT,
    [ItemID] INT,
    [Description] VARCHAR(255),
    [EmpFirstName] VARCHAR(255),
    [EmpLastName] VARCHAR(255),
    [UseDefaultSettings] BIT,
    [Supplier] VARCHAR(255),
    [JobNo] VARCHAR(255),
    [CostCentre] VARCHAR(255),
    [GL] FLOAT(53),
    [GLAccount] FLOAT(53),
    [GLExpense] FLOAT(53),
    [CCBank] VARCHAR(255),
    [PayRate] VARCHAR(255),
    [ChargeOut] VARCHAR(255),
    [LeaveExpGL] FLOAT(53),
    [LeaveProvGL] FLOAT(53),
    [LPRateID] INT,
    [SuperType] INT,
    [Tier] INT,
    [ConsolidateTimesheets] BIT,
    [BankNumber] INT,
    [Counter] INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [Employee] INT,
    [IsExemptFromFBT] BIT,
    [TaxCostCentre] VARCHAR(255),
    [TaxGL] FLOAT(53),
    [TaxJob] VARCHAR(255),
    [TaxSupplier] VARCHAR(255),
    [TimesheetTimes] BIT,
    [UseLeaveAllocTable] BIT,
    [WagesCostCentre] VARCHAR(255),
    [WagesGL] FLOAT(53),
    [WagesJob] VARCHAR(255),
    [WagesRecovCostCentre] VARCHAR(255),
    [WagesRecovGL] FLOAT(53),
    [WagesRecovJob] VARCHAR(255),
    [WagesRecovSupplier] VARCHAR(255),
    [WagesSupplier] VARCHAR(255)
);

CREATE TABLE [PayEmployee] (
    [Address] VARCHAR(255),
    [Address2] VARCHAR(255),
    [ChargeOutSupplier] VARCHAR(255),
    [Children] INT,
    [City] VARCHAR(255),
    [City2] VARCHAR(255),
    [Counter] INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [DateBirth] DATETIME,
    [DateFinish] DATETIME,
    [DateStart] DATETIME,
    [Email] VARCHAR(255),
    [EmergencyContact] VARCHAR(255),
    [FixedTaxPerc] FLOAT(53),
    [HasExtraPayPeriod] BIT,
    [HasFinished] BIT,
    [HasHELPDebt] BIT,
    [HasLeaveLoading] BIT,
    [HasLSLFund] BIT,
    [IsAusResident] BIT,
    [IsMale] BIT,
    [LeaveLoadingPercent] FLOAT(53),
    [LSAType] VARCHAR(255),
    [Mobile] VARCHAR(255),
    [Name1] VARCHAR(255),
    [Name2] VARCHAR(255),
    [Name3] VARCHAR(255),
    [OnHold] BIT,
    [PayGroup] INT,
    [PayLocked] BIT,
    [PayMethod] INT,
    [PayslipDelivery] INT,
    [Phone] VARCHAR(255),
    [Postcode] VARCHAR(255),
    [Postcode2] VARCHAR(255),
    [StandardHours] FLOAT(53),
    [State] VARCHAR(255),
    [State2] VARCHAR(255),
    [TaxFileNo] VARCHAR(255),
    [TaxOffsets] DECIMAL(19,4),
    [Taxscale] INT,
    [TaxTable] VARCHAR(255),
    [Title] VARCHAR(255),
    [Updated] BIT,
    [VoluntaryTaxAmt] DECIMAL(19,4),
    [VoluntaryTaxPerc] FLOAT(53)
);

CREATE TABLE [PayDays] (
    [Counter] INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [DateEnding] DATETIME,
    [Employee] INT,
    [Locked] BIT,
    [PayGroup] INT,
    [PaymentDate] DATETIME,
    [Reason] VARCHAR(255)
);

CREATE TABLE [PayBank] (
    [AccountName] VARCHAR(255),
    [AccountNo] VARCHAR(255),
    [Amount] DECIMAL(19,4),
    [BankCode] VARCHAR(255),
    [BankPercent] FLOAT(53),
    [BSB] VARCHAR(255),
    [Counter] INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [EFTReference] VARCHAR(255),
    [Employee] INT,
    [Mode] INT,
    [PayOrder] INT
);

CREATE TABLE [Transactions] (
    [Amount] FLOAT(53),
    [Authorised] BIT,
    [AuthorisedDate] DATETIME,
    [Bank] INT,
    [BunFilePath] VARCHAR(255),
    [ClosingTran] FLOAT(53),
    [ClosingTran2] FLOAT(53),
    [Comments] VARCHAR(255),
    [Contact] VARCHAR(255),
    [CostCentre] VARCHAR(255),
    [Date] DATETIME,
    [Date3] DATETIME,
    [DueDate] DATETIME,
    [GLac] FLOAT(53),
    [IsRetention] BIT,
    [IsSystemGen] BIT,
    [IsSystemLocked] BIT,
    [JobNo] VARCHAR(255),
    [Memo] VARCHAR(255),
    [PaySchedule] BIT,
    [Reconciled] BIT,
    [Reference] VARCHAR(255),
    [Retention] FLOAT(53),
    [RetentionDueDate] DATETIME,
    [StageID] INT,
    [Tag] BIT,
    [TaxCode] VARCHAR(255),
    [TranNo] INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [TType] INT,
    [VO] INT,
    [KeyPayPayRunID] INT
);

CREATE TABLE [SuperEmp] (
    [Amount] DECIMAL(19,4),
    [BpayBillerCode] VARCHAR(255),
    [CostCentre] VARCHAR(255),
    [Counter] INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [Employee] INT,
    [FundABN] VARCHAR(255),
    [FundAccountName] VARCHAR(255),
    [FundAccountNum] VARCHAR(255),
    [FundBSBNum] VARCHAR(255),
    [FundESAAlias] VARCHAR(255),
    [FundID] VARCHAR(255),
    [FundName] VARCHAR(255),
    [GLac] FLOAT(53),
    [HideFromPS] BIT,
    [IsSMSF] BIT,
    [JobNo] VARCHAR(255),
    [OnHold] BIT,
    [PaymentMethod] VARCHAR(255),
    [PolicyNo] VARCHAR(255),
    [PolicyRef] VARCHAR(255),
    [ReferenceNum] VARCHAR(255),
    [ReportableRESC] BIT,
    [SalarySacrifice] BIT,
    [Spercent] FLOAT(53),
    [SuperCode] VARCHAR(255),
    [SuperMethod] INT,
    [SuperMode] INT,
    [SuperName] VARCHAR(255),
    [Supplier] VARCHAR(255),
    [ThisAmount] DECIMAL(19,4),
    [Voluntary] BIT
);

CREATE TABLE [CostCentres] (
    Counter INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [AfterMS] INT,
    [Code] VARCHAR(255),
    [ContractProportion] FLOAT(53),
    [DefaultAfter] VARCHAR(255),
    [DefaultAfterAct] VARCHAR(255),
    [GLAccount] FLOAT(53),
    [IncomeGL] FLOAT(53),
    [Lcolor] INT,
    [Markup] FLOAT(53),
    [Master] BIT,
    [Name] VARCHAR(255),
    [Owner] VARCHAR(255),
    [PayStrategy] INT,
    [SortOrder] FLOAT(53),
    [SubGroup] VARCHAR(255),
    [Tier] VARCHAR(255)
);

CREATE TABLE [SuperPaid] (
    [Amount] FLOAT(53),
    [CostCentre] VARCHAR(255),
    [Counter] INT,
    [Employee] INT,
    [FundID] VARCHAR(255),
    [GLac] FLOAT(53),
    [JobNo] VARCHAR(255),
    [PayDaysCounter] INT,
    [ReportableRESC] BIT,
    [SalarySacrifice] BIT,
    [SuperCode] VARCHAR(255),
    [SuperMethod] INT,
    [SuperName] VARCHAR(255),
    [Supplier] VARCHAR(255),
    [TranNo] INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [Voluntary] BIT,
    [WagesCostCentre] VARCHAR(255),
    [WagesGLac] FLOAT(53),
    [WagesJobNo] VARCHAR(255),
    [WagesSupplier] VARCHAR(255)
);

CREATE TABLE [RatePaid] (
    [Allowance] BIT,
    [Amount] FLOAT(53),
    [Comment] VARCHAR(255),
    [Counter] INT,
    [DateEnding] DATETIME,
    [Employee] INT,
    [ETPType] VARCHAR(255),
    [Hours] FLOAT(53),
    [IsHourly] BIT,
    [IsLeave] BIT,
    [IsPLSL] BIT,
    [IsSuper] BIT,
    [IsTaxable] BIT,
    [LeaveCode] VARCHAR(255),
    [LumpSumId] VARCHAR(255),
    [PayDaysCounter] INT,
    [RateCode] VARCHAR(255),
    [RateName] VARCHAR(255),
    [SpecialType] VARCHAR(255),
    [TaxAmount] FLOAT(53),
    [TaxRate] FLOAT(53),
    [TotalAmount] FLOAT(53),
    [TranNo] INT NOT NULL AUTO_INCREMENT PRIMARY KEY
);

CREATE TABLE [RateEmp] (
    [Allowance] BIT,
    [Amount] DECIMAL(19,4),
    [ChargeOut] DECIMAL(19,4),
    [Counter] INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [Employee] INT,
    [Hours] FLOAT(53),
    [IsAllocLeave] BIT,
    [IsHourly] BIT,
    [IsLeave] BIT,
    [IsLeaveLoad] BIT,
    [IsPLSL] BIT,
    [IsSuper] BIT,
    [IsTaxable] BIT,
    [OnHold] BIT,
    [RateCode] VARCHAR(255),
    [RateName] VARCHAR(255),
    [TotalAmount] DECIMAL(19,4)
);

CREATE TABLE [PayOptions] (
    [BankNumber] INT,
    [Counter] INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [CoyBranch] INT,
    [PayslipFolder] VARCHAR(255),
    [PayslipLayout] VARCHAR(255),
    [QtrEnding] INT,
    [SuperPayDaysF] INT,
    [SuperPayDaysM] INT,
    [SuperPayDaysW] INT,
    [SuperPayPeriodF] INT,
    [SuperPayPeriodM] INT,
    [SuperPayPeriodW] INT
);

CREATE TABLE [Jobs] (
    [AnyQuantities] BIT,
    [Archived] BIT,
    [Budget] DECIMAL(19,4),
    [CCBank] VARCHAR(255),
    [Claims] DECIMAL(19,4),
    [ContractGST] DECIMAL(19,4),
    [ContractPrice] DECIMAL(19,4),
    [ContractType] INT,
    [CostPlusPercent] FLOAT(53),
    [Debtor] VARCHAR(255),
    [DebtorName] VARCHAR(255),
    [EndDate] DATETIME,
    [Estimator] VARCHAR(255),
    [Forecast] DECIMAL(19,4),
    [GST] BIT,
    [GSTClaimed] DECIMAL(19,4),
    [GSTInvoiced] DECIMAL(19,4),
    [GSTReceipts] DECIMAL(19,4),
    [ImageFile] VARCHAR(255),
    [Invoiced] DECIMAL(19,4),
    [JCAMODate] DATETIME,
    [Job_No] VARCHAR(50) NOT NULL PRIMARY KEY,
    [JobPostCode] VARCHAR(255),
    [LastCost] DECIMAL(19,4),
    [LastOrderNo] INT,
    [LastPLevel] VARCHAR(255),
    [Lcolor] INT,
    [LiveOrders] BIT,
    [LockBudgets] BIT,
    [LockOrders] BIT,
    [Notes] VARCHAR(255),
    [Ordered] DECIMAL(19,4),
    [OSC] BIT,
    [ParentDatabase] VARCHAR(255),
    [ParentJob] VARCHAR(255),
    [Pays] DECIMAL(19,4),
    [PayStrategy] INT,
    [PreventBill] BIT,
    [PreventPosting] BIT,
    [Receipts] DECIMAL(19,4),
    [RetentionStrategy] INT,
    [Salesperson] VARCHAR(255),
    [ScheduleProfile] VARCHAR(255),
    [SecurityLevel] INT,
    [Site_Address] VARCHAR(255),
    [SiteState] VARCHAR(255),
    [SiteStreet] VARCHAR(255),
    [SiteSuburb] VARCHAR(255),
    [StartDate] DATETIME,
    [Status] VARCHAR(255),
    [Supervisor] VARCHAR(255),
    [SuppressJC] BIT,
    [TPClaims] DECIMAL(19,4),
    [TPGSTClaimed] DECIMAL(19,4),
    [TPGSTInvoiced] DECIMAL(19,4),
    [TPGSTReceipts] DECIMAL(19,4),
    [TPPays] DECIMAL(19,4),
    [TPReceipts] DECIMAL(19,4),
    [UDF1] VARCHAR(255),
    [UDF10] VARCHAR(255),
    [UDF2] VARCHAR(255),
    [UDF3] VARCHAR(255),
    [UDF4] VARCHAR(255),
    [UDF5] VARCHAR(255),
    [UDF6] VARCHAR(255),
    [UDF7] VARCHAR(255),
    [UDF8] VARCHAR(255),
    [UDF9] VARCHAR(255),
    [UserLock] VARCHAR(255),
    [Variance] DECIMAL(19,4),
    [VariationGST] DECIMAL(19,4),
    [Variations] DECIMAL(19,4),
    [VOBudget] DECIMAL(19,4),
    [VOForecast] DECIMAL(19,4)
);

CREATE TABLE [DeductionEmp] (
    [Amount] DECIMAL(19,4),
    [CostCentre] VARCHAR(255),
    [Counter] INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [DedCode] VARCHAR(255),
    [DPercent] FLOAT(53),
    [Employee] INT,
    [GLac] FLOAT(53),
    [GroupCertType] VARCHAR(255),
    [IsTaxable] BIT,
    [JobNo] VARCHAR(255),
    [Name] VARCHAR(255),
    [OnHold] BIT,
    [Supplier] VARCHAR(255)
);

CREATE TABLE [TaxPaid] (
    [Amount] DECIMAL(19,4),
    [Counter] INT,
    [DateEnding] DATETIME,
    [Employee] INT,
    [PayDaysCounter] INT,
    [TaxCostCentre] VARCHAR(255),
    [TaxGLac] FLOAT(53),
    [TaxJobNo] VARCHAR(255),
    [TaxSupplier] VARCHAR(255),
    [TranNo] INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [WagesCostCentre] VARCHAR(255),
    [WagesGLac] FLOAT(53),
    [WagesJobNo] VARCHAR(255),
    [WagesSupplier] VARCHAR(255)
);

CREATE TABLE [LeaveType] (
    [AccrualHours] FLOAT(53),
    [AccrualPer] INT,
    [CalcGL] BIT,
    [CalcLoading] BIT,
    [CostCentre] VARCHAR(255),
    [Counter] INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [HideFromPS] BIT,
    [JobNo] VARCHAR(255),
    [LeaveCode] VARCHAR(255),
    [LeaveName] VARCHAR(255),
    [LiabGL] FLOAT(53),
    [ProvGL] FLOAT(53)
);

CREATE TABLE [GLAccounts] (
    [Archived] BIT,
    [Bank] INT,
    [BudgetP1] DECIMAL(19,4),
    [BudgetP10] DECIMAL(19,4),
    [BudgetP11] DECIMAL(19,4),
    [BudgetP12] DECIMAL(19,4),
    [BudgetP13] DECIMAL(19,4),
    [BudgetP2] DECIMAL(19,4),
    [BudgetP3] DECIMAL(19,4),
    [BudgetP4] DECIMAL(19,4),
    [BudgetP5] DECIMAL(19,4),
    [BudgetP6] DECIMAL(19,4),
    [BudgetP7] DECIMAL(19,4),
    [BudgetP8] DECIMAL(19,4),
    [BudgetP9] DECIMAL(19,4),
    [Code] FLOAT(53) NOT NULL PRIMARY KEY,
    [Company] INT,
    [DLevel] INT,
    [Export] VARCHAR(255),
    [Heading] INT,
    [IsExcluded] BIT,
    [LYBUDG] DECIMAL(19,4),
    [LYLY] DECIMAL(19,4),
    [LYP1] DECIMAL(19,4),
    [LYP10] DECIMAL(19,4),
    [LYP11] DECIMAL(19,4),
    [LYP12] DECIMAL(19,4),
    [LYP13] DECIMAL(19,4),
    [LYP2] DECIMAL(19,4),
    [LYP3] DECIMAL(19,4),
    [LYP4] DECIMAL(19,4),
    [LYP5] DECIMAL(19,4),
    [LYP6] DECIMAL(19,4),
    [LYP7] DECIMAL(19,4),
    [LYP8] DECIMAL(19,4),
    [LYP9] DECIMAL(19,4),
    [LYYTD] DECIMAL(19,4),
    [MBMType] VARCHAR(255),
    [Name] VARCHAR(255),
    [NYBUDG] DECIMAL(19,4),
    [NYLY] DECIMAL(19,4),
    [NYYTD] DECIMAL(19,4),
    [OpeningBalance] DECIMAL(19,4),
    [OpeningBalance2] DECIMAL(19,4),
    [Postable] INT,
    [Tag] BIT,
    [YTDP1] DECIMAL(19,4),
    [YTDP10] DECIMAL(19,4),
    [YTDP11] DECIMAL(19,4),
    [YTDP12] DECIMAL(19,4),
    [YTDP13] DECIMAL(19,4),
    [YTDP2] DECIMAL(19,4),
    [YTDP3] DECIMAL(19,4),
    [YTDP4] DECIMAL(19,4),
    [YTDP5] DECIMAL(19,4),
    [YTDP6] DECIMAL(19,4),
    [YTDP7] DECIMAL(19,4),
    [YTDP8] DECIMAL(19,4),
    [YTDP9] DECIMAL(19,4)
);

CREATE TABLE [DeductionPaid] (
    [Amount] FLOAT(53),
    [CostCentre] VARCHAR(255),
    [Counter] INT,
    [DateEnding] DATETIME,
    [DedCode] VARCHAR(255),
    [Employee] INT,
    [GLac] FLOAT(53),
    [GroupCertType] VARCHAR(255),
    [IsTaxable] BIT,
    [JobNo] VARCHAR(255),
    [Name] VARCHAR(255),
    [PayDaysCounter] INT,
    [Supplier] VARCHAR(255),
    [TranNo] INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [WagesCostCentre] VARCHAR(255),
    [WagesGLac] FLOAT(53),
    [WagesJobNo] VARCHAR(255),
    [WagesSupplier] VARCHAR(255)
);

CREATE TABLE [CCBanks] (
    Counter INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [ActionNo] INT,
    [BudgetAmountOver] DECIMAL(19,4),
    [BudgetPercentOver] FLOAT(53),
    [CCBankCode] VARCHAR(255),
    [CCBankName] VARCHAR(255),
    [GLExpense] FLOAT(53),
    [GLIncome] FLOAT(53),
    [ICT100] BIT,
    [ICTAmt] BIT,
    [ICTCC] BIT,
    [ICTInv] BIT,
    [ICTJob] BIT,
    [ICTRef] BIT,
    [ICTSup] BIT,
    [IncludeBudgets] BIT,
    [IncludeOrders] BIT,
    [InvoiceActionNo] INT,
    [InvoiceBudgetAmountOver] DECIMAL(19,4),
    [InvoiceBudgetPercentOver] FLOAT(53),
    [InvoiceIncludeBudgets] BIT,
    [InvoiceIncludeOrders] BIT,
    [InvoiceOrderAmountOver] DECIMAL(19,4),
    [InvoiceOrderPercentOver] FLOAT(53),
    [Lcolor] INT,
    [OrderActionNo] INT,
    [OrderAmountOver] DECIMAL(19,4),
    [OrderBudgetAmountOver] DECIMAL(19,4),
    [OrderBudgetPercentOver] FLOAT(53),
    [OrderIncludeBudgets] BIT,
    [OrderPercentOver] FLOAT(53),
    [PositiveBudgetsOnly] BIT,
    [PositiveOrdersOnly] BIT,
    [UseOK2Pay] BIT
);

CREATE TABLE [TranEditLog] (
    [Counter] INT,
    [Date] DATETIME,
    [FieldName] VARCHAR(255),
    [NewValue] VARCHAR(255),
    [OldValue] VARCHAR(255),
    [TranNo] INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [UserId] VARCHAR(255)
);

CREATE TABLE [SuperType] (
    [Amount] DECIMAL(19,4),
    [CostCentre] VARCHAR(255),
    [Counter] INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [FundABN] VARCHAR(255),
    [FundAccountName] VARCHAR(255),
    [FundAccountNum] VARCHAR(255),
    [FundBSBNum] VARCHAR(255),
    [FundESAAlias] VARCHAR(255),
    [FundID] VARCHAR(255),
    [FundName] VARCHAR(255),
    [GLac] FLOAT(53),
    [HideFromPS] BIT,
    [JobNo] VARCHAR(255),
    [PaymentMethod] VARCHAR(255),
    [ReportableRESC] BIT,
    [SalarySacrifice] BIT,
    [Spercent] FLOAT(53),
    [SuperCode] VARCHAR(255),
    [SuperMethod] INT,
    [SuperName] VARCHAR(255),
    [Supplier] VARCHAR(255),
    [Voluntary] BIT
);

CREATE TABLE [SuperPaySlip] (
    [Amount] DECIMAL(19,4),
    [CostCentre] VARCHAR(255),
    [Counter] INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [DateEnding] DATETIME,
    [Employee] INT,
    [FundID] VARCHAR(255),
    [GLac] FLOAT(53),
    [JobNo] VARCHAR(255),
    [OnHold] BIT,
    [ReportableRESC] BIT,
    [SalarySacrifice] BIT,
    [Spercent] FLOAT(53),
    [SuperCode] VARCHAR(255),
    [SuperMethod] INT,
    [SuperMode] INT,
    [SuperName] VARCHAR(255),
    [Supplier] VARCHAR(255),
    [ThisAmount] DECIMAL(19,4),
    [Voluntary] BIT
);

CREATE TABLE [RateType] (
    [Allowance] BIT,
    [Amount] DECIMAL(19,4),
    [Counter] INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [IsHourly] BIT,
    [IsLeave] BIT,
    [IsPLSL] BIT,
    [IsSuper] BIT,
    [IsTaxable] BIT,
    [RateCode] VARCHAR(255),
    [RateName] VARCHAR(255)
);

CREATE TABLE [RatePaySlip] (
    [Allowance] BIT,
    [Amount] DECIMAL(19,4),
    [ChargeOut] DECIMAL(19,4),
    [Comment] VARCHAR(255),
    [Counter] INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [DateEnding] DATETIME,
    [Employee] INT,
    [ETPType] VARCHAR(255),
    [Hours] FLOAT(53),
    [IsHourly] BIT,
    [IsLeave] BIT,
    [IsLeaveLoad] BIT,
    [IsPLSL] BIT,
    [IsSuper] BIT,
    [IsTaxable] BIT,
    [LeaveCode] VARCHAR(255),
    [LumpSumId] VARCHAR(255),
    [OnHold] BIT,
    [RateCode] VARCHAR(255),
    [RateName] VARCHAR(255),
    [SpecialType] VARCHAR(255),
    [TaxAmount] DECIMAL(19,4),
    [TaxRate] FLOAT(53),
    [TotalAmount] DECIMAL(19,4)
);

CREATE TABLE [PayrollTimeSheet] (
    [ChargeOut] DECIMAL(19,4),
    [Comments] VARCHAR(255),
    [CostCentre] VARCHAR(255),
    [Counter] INT,
    [Date] DATETIME,
    [Employee] INT,
    [FinishTime] DATETIME,
    [GLac] FLOAT(53),
    [Hours] FLOAT(53),
    [Job] VARCHAR(255),
    [PayDaysCounter] INT,
    [PaySlipCounter] INT,
    [RateCode] VARCHAR(255),
    [RateName] VARCHAR(255),
    [StartTime] DATETIME,
    [TranNo] INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [VO] INT,
    [WageTran] INT
);

CREATE TABLE [PaySlipHeader] (
    [Counter] INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [DateEnding] DATETIME,
    [Employee] INT,
    [UnpaidDays] INT,
    [WorkedDays] INT
);

CREATE TABLE [PayFBT] (
    [Comments] VARCHAR(255),
    [Counter] INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [Employee] INT,
    [FBTAmount] DECIMAL(19,4),
    [YearEnding] INT
);

CREATE TABLE [PayDates] (
    [Counter] INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [CurrentYearStart] DATETIME,
    [DayOfWeek] INT,
    [FortnightEnding] DATETIME,
    [MonthEnding] DATETIME,
    [WeekEnding] DATETIME
);

CREATE TABLE [PaidSummary] (
    [Allowance] DECIMAL(19,4),
    [AllowanceNonTax] DECIMAL(19,4),
    [Counter] INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [DeductNonTax] DECIMAL(19,4),
    [DeductTaxable] DECIMAL(19,4),
    [Employee] INT,
    [ETPTaxableComp] DECIMAL(19,4),
    [ETPTaxAmount] DECIMAL(19,4),
    [ETPTaxFreeComp] DECIMAL(19,4),
    [ETPTaxRateAmount] DECIMAL(19,4),
    [IncomeNonTax] DECIMAL(19,4),
    [IncomeTaxable] DECIMAL(19,4),
    [LSLDaysWorked] INT,
    [LSLLeaveDays] INT,
    [LumpSumA] DECIMAL(19,4),
    [LumpSumB] DECIMAL(19,4),
    [LumpSumD] DECIMAL(19,4),
    [LumpSumE] DECIMAL(19,4),
    [PayDaysCounter] INT,
    [PayStatus] INT,
    [PortableLSL] DECIMAL(19,4),
    [SuperEEC] DECIMAL(19,4),
    [SuperNonSS] DECIMAL(19,4),
    [SuperRESC] DECIMAL(19,4),
    [SuperSalSac] DECIMAL(19,4),
    [SuperVoluntary] DECIMAL(19,4),
    [Tax] DECIMAL(19,4)
);

CREATE TABLE [LeaveEmp] (
    [AccrualHours] FLOAT(53),
    [CalcGL] BIT,
    [CalcLoading] BIT,
    [CostCentre] VARCHAR(255),
    [Counter] INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [DateStart] DATETIME,
    [Employee] INT,
    [HideFromPS] BIT,
    [HoursAccrued] FLOAT(53),
    [HoursOB] FLOAT(53),
    [HoursTaken] FLOAT(53),
    [HoursTakenOB] FLOAT(53),
    [HoursTakenThisPay] FLOAT(53),
    [JobNo] VARCHAR(255),
    [LeaveCode] VARCHAR(255),
    [LeaveRate] FLOAT(53),
    [LiabGL] FLOAT(53),
    [OnHold] BIT,
    [ProvGL] FLOAT(53),
    [ThisAccrual] FLOAT(53)
);

CREATE TABLE [LeaveAllocation] (
    [Counter] INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [FromDate] DATETIME,
    [Hours] FLOAT(53),
    [LeaveEmpID] INT,
    [PayDaysCounter] INT,
    [ToDate] DATETIME
);

CREATE TABLE [LeaveAccrued] (
    [CalcGL] BIT,
    [CostCentre] VARCHAR(255),
    [Counter] INT,
    [DateEnding] DATETIME,
    [Employee] INT,
    [HoursTakenThisPay] FLOAT(53),
    [JobNo] VARCHAR(255),
    [LeaveCode] VARCHAR(255),
    [LeaveRate] FLOAT(53),
    [LiabGL] FLOAT(53),
    [PayDaysCounter] INT,
    [ProvGL] FLOAT(53),
    [ThisAccrual] FLOAT(53),
    [TranNo] INT NOT NULL AUTO_INCREMENT PRIMARY KEY
);

CREATE TABLE [EmpNotes] (
    [Author] VARCHAR(255),
    [Code] VARCHAR(255),
    [Counter] INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [Date] DATETIME,
    [Note] VARCHAR(255),
    [Ntype] INT,
    [Topic] VARCHAR(255)
);

CREATE TABLE [DeductionType] (
    [Amount] DECIMAL(19,4),
    [Code] VARCHAR(255),
    [CostCentre] VARCHAR(255),
    [Counter] INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [DPercent] FLOAT(53),
    [Formula] VARCHAR(255),
    [GLac] FLOAT(53),
    [GroupCertType] VARCHAR(255),
    [GSTIncluded] BIT,
    [IsTaxable] INT,
    [JobNo] VARCHAR(255),
    [Name] VARCHAR(255),
    [PayStrategy] INT,
    [SortOrder] INT,
    [Supplier] VARCHAR(255),
    [Suppress] BIT,
    [Taxable] BIT
);

CREATE TABLE [DeductionPaySlip] (
    [Amount] DECIMAL(19,4),
    [CostCentre] VARCHAR(255),
    [Counter] INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [DateEnding] DATETIME,
    [DedCode] VARCHAR(255),
    [DPercent] FLOAT(53),
    [Employee] INT,
    [GLac] FLOAT(53),
    [GroupCertType] VARCHAR(255),
    [IsTaxable] BIT,
    [JobNo] VARCHAR(255),
    [Name] VARCHAR(255),
    [OnHold] BIT,
    [Supplier] VARCHAR(255),
    [TotalAmount] DECIMAL(19,4)
);

CREATE TABLE [WagesRecovery] (
    Counter INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [Code] VARCHAR(255),
    [GLac] FLOAT(53),
    [GLCC] VARCHAR(255),
    [GLJob] VARCHAR(255),
    [Name] VARCHAR(255)
);

CREATE TABLE [PayLists] (
    [Counter] INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [EmpID] INT,
    [TypeID] INT,
    [ItemID] INT,
    [Description] VARCHAR(255),
    [PayRate] VARCHAR(255),
    [ChargeOut] VARCHAR(255)
);

CREATE TABLE [PayRuns] (
    [Counter] INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    [PayRunID] INT,
    [PaidDate] DATETIME,
    [EndDate] DATETIME,
    [BankNumber] INT
);
