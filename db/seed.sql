-- The least data that lets the program start and a user sign in: the company (licence fields
-- stay empty), the admin user (password "admin", kept as GetHash makes it) and the menu rows.
INSERT INTO Company_Setup (Company_Name, Software_BackColor, Last_Updated_On, Ip_Address, Show_Sql_Statement)
VALUES ('Call Centre', 'FFFFFF', GETDATE(), '127.0.0.1', 0)

INSERT INTO User_Master (User_Name, User_Pwd, isSuperAdmin, IsTeamLeader) VALUES ('admin', '8C6976E5B54', 1, 0)

INSERT INTO Menu_Master (Form_Url, Menu_Name, Menu_Type, Sub_Menu_Type, RegisteredModule, Order_No) VALUES ('AboutUs.aspx', 'About Us', 'Master', 'Help', 1, 1)
INSERT INTO Menu_Master (Form_Url, Menu_Name, Menu_Type, Sub_Menu_Type, RegisteredModule, Order_No) VALUES ('ItemMaster.aspx', 'Item Master', 'Master', 'Masters', 1, 2)
INSERT INTO Menu_Master (Form_Url, Menu_Name, Menu_Type, Sub_Menu_Type, RegisteredModule, Order_No) VALUES ('AgentBreakMaster.aspx', 'Agent Break Master', 'Master', 'Masters', 1, 3)
INSERT INTO Menu_Master (Form_Url, Menu_Name, Menu_Type, Sub_Menu_Type, RegisteredModule, Order_No) VALUES ('FileMaster.aspx', 'File Master', 'Master', 'Masters', 1, 4)
INSERT INTO Menu_Master (Form_Url, Menu_Name, Menu_Type, Sub_Menu_Type, RegisteredModule, Order_No) VALUES ('AddExtention.aspx', 'Update Extension', 'Master', 'Masters', 1, 5)
INSERT INTO Menu_Master (Form_Url, Menu_Name, Menu_Type, Sub_Menu_Type, RegisteredModule, Order_No) VALUES ('../cp/ProcessCreation.aspx', 'Process Creation', 'Master', 'Process', 1, 6)
INSERT INTO Menu_Master (Form_Url, Menu_Name, Menu_Type, Sub_Menu_Type, RegisteredModule, Order_No) VALUES ('CreateArchive.aspx', 'Create Archive', 'Master', 'Process', 1, 7)
