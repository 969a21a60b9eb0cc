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
