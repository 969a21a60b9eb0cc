-- The least data that lets the program start: its company. Licence fields stay empty.
INSERT INTO Company_Setup (Company_Name, Software_BackColor, Last_Updated_On, Ip_Address, Show_Sql_Statement)
VALUES ('Call Centre', 'FFFFFF', GETDATE(), '127.0.0.1', 0)
