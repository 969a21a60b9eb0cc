-- The program's tables, in T-SQL as SQL Server takes it. The scripts load it through the SQL
-- Server stand-in (stubs/SqlServer), which creates them in PostgreSQL.
CREATE TABLE Company_Setup (
    Company_Name varchar(100),
    Company_Logo varchar(200),
    Software_BackColor varchar(10),
    Last_Updated_On datetime,
    Ip_Address varchar(50),
    Show_Sql_Statement bit DEFAULT 0,
    Authentication_String varchar(200),
    DND_Table_Name varchar(100),
    DND_Phone_No_Field_Name varchar(100),
    PreviewReportExcel_Text varchar(max),
    Max_Agent varchar(100),
    Software_Key varchar(200),
    SW_Modules varchar(100),
    AMC_Upto varchar(100),
    Start_Date varchar(100),
    isDemo varchar(100),
    IVRBlasting_On varchar(100)
)
GO
