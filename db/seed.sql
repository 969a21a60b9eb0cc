-- The least data that lets the program start and a user sign in: the company (licence fields
-- stay empty), the admin user (password "admin", kept as GetHash makes it) and the menu rows.
INSERT INTO Company_Setup (Company_Name, Software_BackColor, Last_Updated_On, Ip_Address, Show_Sql_Statement, PreviewReportExcel_Text)
VALUES ('Call Centre', 'FFFFFF', GETDATE(), '127.0.0.1', 0, 'XLODBC
1
DRIVER={PostgreSQL Unicode};SERVER=127.0.0.1;PORT=5433;DATABASE=callcentre
##SQL_Query##')

INSERT INTO User_Master (User_Name, User_Pwd, isSuperAdmin, IsTeamLeader) VALUES ('admin', '8C6976E5B54', 1, 0)

INSERT INTO Menu_Master (Form_Url, Menu_Name, Menu_Type, Sub_Menu_Type, RegisteredModule, Order_No) VALUES ('AboutUs.aspx', 'About Us', 'Master', 'Help', 1, 1)
INSERT INTO Menu_Master (Form_Url, Menu_Name, Menu_Type, Sub_Menu_Type, RegisteredModule, Order_No) VALUES ('ItemMaster.aspx', 'Item Master', 'Master', 'Masters', 1, 2)
INSERT INTO Menu_Master (Form_Url, Menu_Name, Menu_Type, Sub_Menu_Type, RegisteredModule, Order_No) VALUES ('AgentBreakMaster.aspx', 'Agent Break Master', 'Master', 'Masters', 1, 3)
INSERT INTO Menu_Master (Form_Url, Menu_Name, Menu_Type, Sub_Menu_Type, RegisteredModule, Order_No) VALUES ('FileMaster.aspx', 'File Master', 'Master', 'Masters', 1, 4)
INSERT INTO Menu_Master (Form_Url, Menu_Name, Menu_Type, Sub_Menu_Type, RegisteredModule, Order_No) VALUES ('AddExtention.aspx', 'Update Extension', 'Master', 'Masters', 1, 5)
INSERT INTO Menu_Master (Form_Url, Menu_Name, Menu_Type, Sub_Menu_Type, RegisteredModule, Order_No) VALUES ('../cp/ProcessCreation.aspx', 'Process Creation', 'Master', 'Process', 1, 6)
INSERT INTO Menu_Master (Form_Url, Menu_Name, Menu_Type, Sub_Menu_Type, RegisteredModule, Order_No) VALUES ('CreateArchive.aspx', 'Create Archive', 'Master', 'Process', 1, 7)
INSERT INTO Menu_Master (Form_Url, Menu_Name, Menu_Type, Sub_Menu_Type, RegisteredModule, Order_No) VALUES
    ('ACDReports.aspx', 'ACD Reports', 'Report', 'ACD', 1, 1), ('ACDGraph.aspx', 'ACD Graph', 'Report', 'ACD', 1, 2),
    ('AMSLogReport.aspx', 'AMS Log Report', 'Report', 'Agent', 1, 3), ('IPPhoneLogReport.aspx', 'IP Phone Log Report', 'Report', 'Agent', 1, 4),
    ('CampaignReport.aspx', 'Campaign Report', 'Report', 'Campaign', 1, 5), ('FileReports.aspx', 'File Reports', 'Report', 'Campaign', 1, 6),
    ('ImportLogReport.aspx', 'Import Log Report', 'Report', 'Campaign', 1, 7)

-- The report names the report pages list.
INSERT INTO Registered_Report_Master (Report_Type, Report_Name, Order_No, Report_Status) VALUES
    ('ACD/CDR', 'Date Wise CDR', 1, 1), ('ACD/CDR', 'Group Abandon', 2, 1), ('ACD/CDR', 'Group Answered', 3, 1),
    ('ACD/CDR', 'Group Performance', 4, 1), ('ACD/CDR', 'Group Performance Combined', 5, 1), ('ACD/CDR', 'Service Response Performance', 6, 1),
    ('ACD/CDR', 'Average Response Speed', 7, 1), ('ACD/CDR', 'Group Queue', 8, 1), ('ACD/CDR', 'Date Wise CDR DID Email', 9, 1),
    ('ACD/CDR', 'Datewise Performance Report Type 2', 10, 1),
    ('AMS', 'Log', 1, 1), ('AMS', 'Date Wise Log', 2, 1), ('AMS', 'Extension No Wise', 3, 1), ('AMS', 'Status Wise', 4, 1),
    ('AMS', 'Agent Wise', 5, 1), ('AMS', 'Agent/Status Wise', 6, 1), ('AMS', 'Break Wise', 7, 1), ('AMS', 'Agent Break Wise', 8, 1),
    ('AMS', 'Agent Summary', 9, 1), ('AMS', 'Agent Campaign Summary', 10, 1), ('AMS', 'Agent Summary CDR', 11, 1),
    ('AMS', 'Agent Date Wise Summary', 12, 1), ('AMS', 'Agent TimeWise Summary', 13, 1), ('AMS', 'Campaign Date Wise Summary', 14, 1),
    ('AMS', 'Campaign Summary', 15, 1), ('AMS', 'Campaign Wise Agent Summary', 16, 1), ('AMS', 'Date Wise Summary', 17, 1),
    ('AMS', 'Agent Login/Logout Summary', 18, 1)
INSERT INTO Menu_Master (Form_Url, Menu_Name, Menu_Type, Sub_Menu_Type, RegisteredModule, Order_No) VALUES
    ('../cp/AdminReport.aspx', 'Admin Report', 'Report', 'Campaign', 1, 8), ('SMSReport.aspx', 'SMS Report', 'Report', 'SMS', 1, 9)

-- The e-mail account of the after-save mail: the mail server that the start command runs on this machine.
INSERT INTO Email_Accounts (Email_Id, User_Name, Password, SMTP_Server, SMTP_Port, SMTP_IsSSL, Process_Id, isDefault)
VALUES ('callcentre@localhost', '', '', '127.0.0.1', 8025, 0, 182, 1)
INSERT INTO Menu_Master (Form_Url, Menu_Name, Menu_Type, Sub_Menu_Type, RegisteredModule, Order_No) VALUES ('Update_Registration.aspx', 'Registration', 'Master', 'Help', 1, 10)

-- One process to try the agent side with: process 1 "Sales", its fields and tables as Process Creation
-- makes them (master field City, log field premium, which Call Waiting reads), a campaign, an agent
-- (password "agent", kept as GetHash makes it) and extension 101 as the PBX would write it.
INSERT INTO Process (Pid, Process_Name, IsClosed) VALUES (1, 'Sales', 0)
INSERT INTO Process_Rights (User_Id, Process_Id, View_Process, View_Report, Export_Data) VALUES (1, 1, 1, 1, 1)
INSERT INTO Process_Master(pid,Field_Description,Field_Name,Group_Name,Call_Status,Field_Type,Field_Length,Decimal_Length,Control_Type,Control_Width,Control_Lines,Combo_Value,Default_Value,Allow_Null,Agent_Editable,User_Editable,Show_In_CallTrail,Send_By_Email,Order_No,Unique_Field,Allow_Filter,Remarks,By_Other_DB,Add_In_Wave_File,Java_Script,Agent_Visible,Calling_Order_By,Show_In_TMS,Group_Value)
VALUES (1,'City','City','','0','Varchar',50,0,'Text Box',200,1,'','','False','False','False','False','False','1','False','False',N'','False','False','','False','','False','')
INSERT INTO Process_Log(pid,Field_Description,Field_Name,Group_Name,Call_Status,Field_Type,Field_Length,Decimal_Length,Control_Type,Control_Width,Control_Lines,Combo_Value,Default_Value,Allow_Null,Agent_Editable,User_Editable,Show_In_CallTrail,Show_In_Disposition,Java_Script,Send_By_Email,Order_No,By_Other_DB,Remarks,Allow_Filter)
VALUES (1,'Premium','premium','','','Decimal',10,2,'Text Box',200,1,'','','False','False','False','False','False','','False','1','False',N'','False')
CREATE TABLE [Process_1_Master] (Master_Id Int IDENTITY(1,1),Phone_No Varchar(16) NOT NULL PRIMARY KEY,SAN_Caller_Name Varchar(30),Branch_Id Int NOT NULL Default 0,SAN_InsertDate DateTime,SAN_FileName Varchar(70),IsDNC Bit,SANClose_Date Datetime,SAN_DNC Bit,SAN_Unique_Id Varchar(50),[City] varchar(50))
CREATE TABLE [Process_1_Log] (Log_Id Int IDENTITY(1,1) NOT NULL PRIMARY KEY,Master_Id Int,SrNo Int,Phone_No Varchar(16),Extention_No Varchar(10),Agent_Name Varchar(30),Team_Leader_Id Int,Start_Time DateTime Null,Pick_Time DateTime Null,End_Time DateTime Null,Duration Decimal(10,2),CallType Char(20),CallStatus Varchar(50),Campaign_Id Int,Unique_Id varchar(30),Call_Connected Bit,Call_Count Int,isAlternateNo Bit,CallBack_Dialed_PhoneNo Varchar(16),CallBack_Dial_Time Datetime,HangupCause_Code Int,Callback_Type Varchar(30),Call_Log_Attempt Int,DID_No Varchar(16),Callback_Set_Time Datetime,LastIVRDigits Varchar(15),[premium] decimal(10,2))
CREATE TABLE [Process_1_Log_Sub_Table] (Auto_SrNo Int IDENTITY(1,1) NOT NULL PRIMARY KEY,Log_Id Int,Master_Id Int,SrNo Int,Phone_No Varchar(16),[premium] decimal(10,2))
CREATE TABLE Campaign_1_Mapping (SrNo Int IDENTITY(1,1) NOT NULL PRIMARY KEY,Campaign_Id Int,Customer_Id Int,File_Id Int,Agent_Id Varchar(30),Dialed Bit,No_Of_Attempts Int,Do_Not_Call Bit,DNC_Reason Varchar(100),Stop_Calling Bit,Call_Again_Time DateTime,Call_Again_PhoneNo Varchar(16),Call_Again_Type Varchar(30),Last_Call_Time DateTime,Disposition Varchar(50),Hangup_Cause Int,Call_Connected Bit,Unique_Id Varchar(30),Last_Log_Id Int)
INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES ('Sales Calls', 1, 1)
INSERT INTO Admin_Agent_Master (Agent_Name, Agent_Password, Disable, Pid) VALUES ('agent', 'D4F0BC5A29D', 0, 1)
INSERT INTO Admin_Extention_Master (Extention_No, State) VALUES ('101', 'IDLE')
