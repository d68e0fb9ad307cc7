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
