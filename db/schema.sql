-- The program's tables, in T-SQL as SQL Server takes it. The scripts load it through the SQL
-- Server stand-in (stubs/SqlServer), which creates them in PostgreSQL. The per-process tables
-- (Process_<pid>_Master, _Log, _Log_Sub_Table, Campaign_<pid>_Mapping) are made by Process Creation.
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

CREATE TABLE User_Master (
    User_Id int IDENTITY(1,1) PRIMARY KEY,
    User_Name varchar(50) NOT NULL,
    User_Pwd varchar(200),
    isSuperAdmin bit DEFAULT 0,
    IsTeamLeader bit DEFAULT 0,
    Group_Id int,
    Extention_From varchar(10),
    Extention_To varchar(10),
    Disable_Field_Selection int DEFAULT 0,
    Show_Sql_Statement bit DEFAULT 0,
    Branch_Id int
)

CREATE TABLE User_Log (
    Log_Id int IDENTITY(1,1) PRIMARY KEY,
    User_Id int,
    Log_Date datetime,
    Log_Text varchar(1000)
)

CREATE TABLE User_Mastre_Group_Rights (
    Group_Id int IDENTITY(1,1) PRIMARY KEY,
    Group_Name varchar(50)
)

CREATE TABLE Menu_Master (
    Form_Id int IDENTITY(1,1) PRIMARY KEY,
    Form_Url varchar(100),
    Menu_Name varchar(100),
    Menu_Type varchar(50),
    Sub_Menu_Name varchar(100),
    Sub_Menu_Type varchar(100),
    Left_Icon_Url varchar(200),
    RegisteredModule bit DEFAULT 1,
    Order_No int
)

CREATE TABLE Rights_Master (
    User_Id int,
    Form_Id int,
    Form_Open bit DEFAULT 0,
    Form_Add bit DEFAULT 0,
    Form_Edit bit DEFAULT 0,
    Form_Delete bit DEFAULT 0
)

CREATE TABLE User_favorite_Menu (
    User_Id int,
    Form_Id int,
    isFavorite bit DEFAULT 0,
    ORDER_No int
)

CREATE TABLE Process (
    Pid int PRIMARY KEY,
    Process_Name varchar(100),
    process_status bit DEFAULT 1,
    IsClosed bit DEFAULT 0,
    IsBackend bit DEFAULT 0,
    No_of_Master_Column int,
    No_of_Log_Column int,
    Font_Size int,
    Call_Log_Report_Only_Excel bit DEFAULT 0,
    Authentication_String varchar(200),
    Hide_Phone_No bit DEFAULT 0,
    Allow_Set_DNC bit DEFAULT 0,
    Check_DNC bit DEFAULT 0,
    Duplicate_No_In_Process bit DEFAULT 0,
    Agent_Dashboard_Script int,
    Callback_Popup_Time int,
    Software_BackColor varchar(10),
    Popup_Length int,
    No_Callback_On_Manual bit DEFAULT 0,
    Manual_Dialing bit DEFAULT 0
)

CREATE TABLE Process_Rights (
    User_Id int,
    Process_Id int,
    View_Process bit DEFAULT 0,
    View_Report bit DEFAULT 0,
    Export_Data bit DEFAULT 0
)

CREATE TABLE Process_Rights_Reports (
    User_Id int,
    Report_Id int
)

CREATE TABLE Process_Master (
    Pid int,
    Field_Description varchar(100),
    Field_Name varchar(100),
    Group_Name varchar(100),
    Call_Status varchar(50),
    Field_Type varchar(50),
    Field_Length int,
    Decimal_Length int,
    Control_Type varchar(50),
    Control_Width int,
    Control_Lines int,
    Combo_Value varchar(max),
    Default_Value varchar(200),
    Allow_Null bit,
    Agent_Editable bit,
    User_Editable bit,
    Show_In_CallTrail bit,
    Send_By_Email bit,
    Order_No int,
    Unique_Field bit,
    Allow_Filter bit,
    Remarks nvarchar(500),
    By_Other_DB bit,
    Add_In_Wave_File bit,
    Java_Script varchar(max),
    Agent_Visible bit,
    Calling_Order_By varchar(50),
    Show_In_TMS bit,
    Group_Value varchar(100)
)

CREATE TABLE Process_Log (
    Pid int,
    Field_Description varchar(100),
    Field_Name varchar(100),
    Group_Name varchar(100),
    Call_Status varchar(50),
    Field_Type varchar(50),
    Field_Length int,
    Decimal_Length int,
    Control_Type varchar(50),
    Control_Width int,
    Control_Lines int,
    Combo_Value varchar(max),
    Default_Value varchar(200),
    Allow_Null bit,
    Agent_Editable bit,
    User_Editable bit,
    Show_In_CallTrail bit,
    Show_In_Disposition bit,
    Java_Script varchar(max),
    Send_By_Email bit,
    Order_No int,
    By_Other_DB bit,
    Remarks nvarchar(500),
    Allow_Filter bit
)

CREATE TABLE Campaign_Master (
    Campaign_Id int IDENTITY(1,1) PRIMARY KEY,
    Campaign_Name varchar(100),
    Process_Id int,
    Status bit DEFAULT 1,
    ACD_Code int,
    DID_No varchar(20),
    Startdate datetime,
    Enddate datetime,
    Agent_Mapping varchar(50),
    Type varchar(50),
    Dial_Mode varchar(50),
    Allow_Camp_Transfer bit,
    Pacing int,
    Default_Campaign bit,
    Wrap_Up_Time int,
    Campaign_Color varchar(20),
    Enable_Dial bit,
    Retain_Callback bit,
    Prifix_To_Dial varchar(10)
)

CREATE TABLE File_Master (
    File_Id int IDENTITY(1,1) PRIMARY KEY,
    File_Name varchar(200),
    Inserted_On datetime,
    Updated_On datetime,
    IsActive bit DEFAULT 0,
    Mark_For_Deletion bit DEFAULT 0,
    File_Priority int
)

CREATE TABLE Import_Log (
    SrNo int IDENTITY(1,1) PRIMARY KEY,
    Log_Date datetime,
    Import_Date datetime,
    File_Name varchar(200),
    User_Id int,
    Campaign_Id int,
    Branch_Id int,
    Record_Updated int,
    Duplicate_Record int
)

CREATE TABLE Admin_Agent_Master (
    Agent_Id int IDENTITY(1,1) PRIMARY KEY,
    Agent_Name varchar(30),
    Agent_Password varchar(200),
    Disable bit DEFAULT 0,
    Pid int,
    Team_Leader_Id int
)

CREATE TABLE Admin_Extention_Master (
    Extention_No varchar(10) PRIMARY KEY,
    Alt_No varchar(16),
    Agent_Name varchar(30),
    State varchar(30),
    CRM_State varchar(30),
    State_Time datetime,
    PBX_Login bit DEFAULT 0,
    PBX_Command varchar(100),
    Last_Time datetime,
    Log_In_Time datetime,
    Campaign_Id int,
    Caller_Id varchar(30),
    Called_No varchar(30),
    Client_Id varchar(30),
    Break_Name varchar(50),
    Computer_Name varchar(50),
    Group_Id int,
    Manual_On bit DEFAULT 0,
    No_CRM bit DEFAULT 0,
    Ticket_Id int,
    SrNo int,
    ACD_Code_Ext varchar(20),
    Unique_Id varchar(30),
    Call_Type varchar(10),
    From_Top int,
    From_Left int
)

CREATE TABLE Extention_Monitor (
    Agent_Name varchar(30),
    Extention_No varchar(10),
    State varchar(30),
    CRM_State varchar(30),
    Last_Time datetime,
    Duration int,
    Server_Time datetime
)

CREATE TABLE AMS_Log (
    Log_Id int IDENTITY(1,1) PRIMARY KEY,
    Log_Date datetime,
    End_Time datetime,
    State varchar(30),
    Agent_Name varchar(30),
    Extention_No varchar(10),
    Duration varchar(20),
    Caller_Id varchar(30),
    Called_No varchar(30),
    Pid int,
    Campaign_Id int,
    Break_Id int
)

CREATE TABLE AMS_State_Master (
    Value_Name varchar(50),
    Display_Name varchar(50)
)

CREATE TABLE CDR_State_Master (
    Value_Name varchar(50),
    Display_Name varchar(50)
)

CREATE TABLE Agent_Break_Master (
    Break_Id int IDENTITY(1,1) PRIMARY KEY,
    Break_Name varchar(50),
    Break_Time int
)

-- Row_Id: the record key of the record pages (MyDataPage).
CREATE TABLE Predefined_No_Master (
    Predefined_Id int IDENTITY(1,1) PRIMARY KEY,
    Row_Id AS Predefined_Id,
    Predefined_Name varchar(50),
    Phone_No varchar(16)
)

CREATE TABLE Item_Master (
    Item_ID int IDENTITY(1,1) PRIMARY KEY,
    Row_Id AS Item_ID,
    Item_Code varchar(50),
    Item_Rate decimal(18,2),
    Item_Category varchar(50)
)

CREATE TABLE Agent_Target_Master (
    Agent_Name varchar(30),
    Target_Amount numeric(18,2),
    Target_Date datetime
)

CREATE TABLE Branch_Master (
    Branch_Id int IDENTITY(1,1) PRIMARY KEY,
    Branch_Name varchar(100),
    Contact_Person varchar(100),
    Branch_Address varchar(500),
    Branch_PhoneNo varchar(30),
    Branch_EmailId varchar(100)
)

CREATE TABLE PBXGroup_Master (
    Group_Id int IDENTITY(1,1) PRIMARY KEY,
    Group_Name varchar(50)
)

CREATE TABLE DID_Master (
    DID_No varchar(20),
    Group_Id int
)

CREATE TABLE CDR (
    start_Time datetime,
    called_no varchar(30),
    phone_no varchar(30),
    did_No varchar(20),
    LastIVRDigit varchar(15),
    Feedback varchar(15),
    acd_time datetime,
    agent_Time datetime,
    Agent_Name varchar(30),
    ACD_Code int,
    durn int,
    trunk_no varchar(10),
    out_in varchar(10),
    Call_Type int,
    Reason varchar(50)
)

CREATE TABLE HangupCause_Master (
    HangupCause_Code int PRIMARY KEY,
    Hangup_Cause varchar(100)
)

CREATE TABLE CallStatus (
    Pid int,
    Call_Status varchar(50),
    Agent_Selectable bit DEFAULT 1
)

CREATE TABLE Registered_Report_Master (
    Auto_SrNo int IDENTITY(1,1) PRIMARY KEY,
    Report_Type varchar(50),
    Report_Name varchar(100),
    Order_No int,
    Report_Status bit DEFAULT 1
)

CREATE TABLE Report_Master (
    Report_Id int IDENTITY(1,1) PRIMARY KEY,
    Report_Name varchar(100),
    Pid int,
    Last_Call_Log int,
    Disposed_By int,
    Report_Query varchar(max),
    By_Master_Fields bit,
    With_Call_Recording bit
)

CREATE TABLE Custom_Report_Master (
    Report_ID int IDENTITY(1,1) PRIMARY KEY,
    Report_Name varchar(100),
    Report_Query varchar(max)
)

CREATE TABLE Template_Master (
    Template_Id int IDENTITY(1,1) PRIMARY KEY,
    Template_Name varchar(100),
    Template_Text varchar(1000),
    Process_Id int,
    Max_Length int
)

CREATE TABLE Script_Master (
    Script_Id int IDENTITY(1,1) PRIMARY KEY,
    Script varchar(max)
)

CREATE TABLE Ticket_Master (
    Ticket_Id int IDENTITY(1,1) PRIMARY KEY,
    Process_Id int,
    isAssigned bit DEFAULT 0,
    Assigned_To varchar(30),
    isChecked bit DEFAULT 0,
    Start_Date datetime,
    Checked_By varchar(30),
    Checked_On datetime
)

CREATE TABLE SMS_Log (
    Log_Id int IDENTITY(1,1) PRIMARY KEY,
    Pid int,
    Campaign_Id int,
    Log_Date datetime,
    Phone_No varchar(16),
    SMS_Message varchar(1000),
    Delivery_Status varchar(1000),
    User_Name varchar(50)
)

CREATE TABLE EMail_Log (
    Log_Id int IDENTITY(1,1) PRIMARY KEY,
    Log_Date datetime,
    Email_From varchar(200),
    Email_To varchar(1000),
    Email_Subject varchar(500),
    Email_Body varchar(max),
    Delivery_Status varchar(1000),
    Agent_Name varchar(30),
    Account_Id int
)

CREATE TABLE Email_Accounts (
    Account_Id int IDENTITY(1,1) PRIMARY KEY,
    Email_Id varchar(200),
    User_Name varchar(200),
    Password varchar(200),
    SMTP_Server varchar(100),
    SMTP_Port int,
    SMTP_IsSSL bit DEFAULT 0,
    Process_Id int,
    isDefault bit DEFAULT 0
)

CREATE TABLE Email_Template (
    Email_Template_Id int IDENTITY(1,1) PRIMARY KEY,
    Email_Subject varchar(500),
    Email_Content varchar(max)
)

CREATE TABLE Drabetix_Email_Template_Master (
    EMail_Template_Id int,
    Main_Type varchar(50),
    Email_To_Type varchar(50)
)

CREATE TABLE Drabetix_SMS_Template_Master (
    Email_Template_Id int,
    Main_Type varchar(50),
    Email_To_Type varchar(50)
)

CREATE TABLE TMS_Login_Master (
    Login_Id int IDENTITY(1,1) PRIMARY KEY,
    Login_Name varchar(50),
    Login_Password varchar(200),
    Email_Id varchar(100),
    Manager_Id int,
    Records_Per_Page int,
    Refresh_Interval int,
    isActive bit DEFAULT 1
)

CREATE TABLE TMS_Agent_Queue_Master (
    Queue_Id int,
    Agent_Id int,
    Queue_View bit DEFAULT 0
)

CREATE TABLE TMS_Status_Master (
    Status_Id int IDENTITY(1,1) PRIMARY KEY,
    Status_Name varchar(50),
    Order_No int
)

CREATE TABLE TMS_Priority_Master (
    Priority_Id int IDENTITY(1,1) PRIMARY KEY,
    Priority_Name varchar(50),
    Order_No int
)

CREATE TABLE TMS_Queue_Master (
    Queue_Id int IDENTITY(1,1) PRIMARY KEY,
    Queue_Name varchar(50)
)

CREATE TABLE TMS_Ticket_Master (
    Ticket_Id int IDENTITY(1,1) PRIMARY KEY,
    Ticket_Prefix varchar(10),
    Ticket_Suffix varchar(10),
    Phone_No varchar(16),
    Start_Date datetime,
    [FROM] varchar(200),
    Start_Mode varchar(30),
    [Subject] varchar(500),
    Status_Id int,
    Priority_Id int,
    Queue_Id int,
    Assigned_To int,
    Last_Updated_On datetime,
    Customer_Id int,
    isAssigned bit,
    isClosed bit,
    isChecked bit
)

-- Trunk groups, read through ODBC by Trunk Monitoring.
CREATE TABLE Trunk_G (
    Trunk_G varchar(30)
)
GO

-- The next callback due to the agent in the campaign, if any (Call Waiting hands it to Call Transfer).
CREATE PROCEDURE getCallBack @ProcessId varchar(10), @CampaignId varchar(10), @AgentName varchar(30)
AS
BEGIN
    DECLARE @sql varchar(max)
    SET @sql = 'SELECT TOP 1 Campaign_Mapping.SrNo, t1.Master_Id, ISNULL(Campaign_Mapping.Call_Again_PhoneNo, t1.Phone_No) Phone_No, Call_Again_Time'
        + ' FROM Process_' + CAST(CAST(@ProcessId AS int) AS varchar) + '_Master t1 JOIN Campaign_' + CAST(CAST(@ProcessId AS int) AS varchar) + '_Mapping Campaign_Mapping'
        + ' ON t1.Master_Id = Campaign_Mapping.Customer_Id WHERE Dialed = 0 AND Campaign_Mapping.Campaign_Id = ' + CAST(CAST(@CampaignId AS int) AS varchar)
        + ' AND Campaign_Mapping.Agent_Id = ''' + REPLACE(@AgentName, '''', '''''') + ''' AND Call_Again_Time > (GETDATE() - 1) AND Call_Again_Time <= GETDATE()'
        + ' ORDER BY Call_Again_Time'
    EXEC(@sql)
END
GO
