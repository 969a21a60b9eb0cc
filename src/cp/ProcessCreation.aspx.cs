/*
 * Checks, stores and turns into table definitions the field rows that a user enters for a process.
 * validateGridView walks a DataTable of field rows, rewriting names and lengths in place, and
 * stops at the first rule a row breaks after showing a message; it sets MSvalidationCheck only
 * once the last row has passed. saveGridViewData writes one INSERT per row into Process_Log or
 * Process_Master. CreateTableFromDataTable returns a CREATE TABLE statement for the per-process
 * Master, Log or sub table. Because validation edits the rows in place, the later two steps see
 * the trimmed names and zeroed lengths only if it runs first. All three build SQL text by
 * concatenation through SqlLiteral, SqlName and SqlNumber, and take the process id from txtPid.
 */
using System;
using System.Data;
using System.Globalization;

public partial class cp_ProcessCreation : MyDataPage
{
    #region PageUtilities
    /// <summary>
    /// Doubles every single quote so the text can sit between quotes in a SQL string literal:
    /// O'Neil becomes O''Neil. The caller adds the surrounding quotes, and a DBNull value turns
    /// into an empty string.
    /// </summary>
    private static string SqlLiteral(object value)
    {
        return value.ToString().Replace("'", "''");
    }
    /// <summary>
    /// Doubles each closing bracket so the text can sit inside [ ] as an identifier: a]b becomes
    /// a]]b. The caller supplies the brackets.
    /// </summary>
    private static string SqlName(object value)
    {
        return value.ToString().Replace("]", "]]");
    }
    /// <summary>
    /// Returns the value's trimmed text for placing unquoted in SQL, but only after it parses as a
    /// plain decimal; otherwise it throws.
    /// </summary>
    private static string SqlNumber(object value)
    {
        string text = value.ToString().Trim();
        decimal number;
        // Only a leading sign and a decimal point are allowed, read with the invariant culture:
        // "-12.5" passes, while "1,000", "1e3" and an empty string throw FormatException.
        if (!decimal.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number))
        { throw new FormatException("Invalid numeric value: " + text); }
        // The trimmed original text goes back, not the parsed number, so " 007 " yields "007".
        return text;
    }
    /// <summary>
    /// gvName is put in front of every row message, and the value " Master Table Fields " also
    /// turns on the stored-data uniqueness check. The first failing rule shows one message and
    /// returns without touching MSvalidationCheck.
    /// </summary>
    protected void validateGridView(DataTable paraDtTemp, string gvName)
    {
        for (int i = 0; i < paraDtTemp.Rows.Count; i++)
        {
            // Cleaning runs before any check and writes back into the caller's rows, so the saved
            // and generated SQL use these cleaned values.
            paraDtTemp.Rows[i]["Field_Description"] = paraDtTemp.Rows[i]["Field_Description"].ToString().Trim().Replace("'", "");
            paraDtTemp.Rows[i]["Field_Name"] = paraDtTemp.Rows[i]["Field_Name"].ToString().Trim().Replace("'", "");
            // Spaces become underscores after trimming and quote removal, so " cust name " ends as
            // "cust_name"; only spaces are replaced.
            paraDtTemp.Rows[i]["Field_Name"] = paraDtTemp.Rows[i]["Field_Name"].ToString().Trim().Replace(" ", "_");
            // Blank lengths become 0, so the later zero-length tests for Text, Date and similar
            // types compare against "0" instead of an empty string.
            if (paraDtTemp.Rows[i]["Field_Length"].ToString() == "")
            { paraDtTemp.Rows[i]["Field_Length"] = 0; }
            if (paraDtTemp.Rows[i]["Decimal_Length"].ToString() == "")
            { paraDtTemp.Rows[i]["Decimal_Length"] = 0; }
            if (paraDtTemp.Rows[i]["Field_Type"].ToString() == "Decimal")
            {
                // A Decimal length above 18 is lowered to 18 without a message, for example 25
                // becomes 18, before any length check runs.
                if (FunctionClassObj.StringToInt(paraDtTemp.Rows[i]["Field_Length"].ToString()) > 18)
                { paraDtTemp.Rows[i]["Field_Length"] = 18; }
            }
            // One-based row number used in every message for this row.
            int RowCount = i + 1;
            if (paraDtTemp.Rows[i]["Field_Description"].ToString() == "")
            {
                DisplayMessage(gvName + "Row no. " + RowCount + "  Field Description can not be left blank.");
                return;
            }
            if (paraDtTemp.Rows[i]["Field_Name"].ToString() == "")
            {
                DisplayMessage(gvName + "Row no. " + RowCount + "  Field Name can not be left blank");
                return;
            }
            // Names of several fixed columns that CreateTableFromDataTable always adds to the Log
            // or Master table are refused, compared without regard to case.
            if (paraDtTemp.Rows[i]["Field_Name"].ToString().ToUpper() == "LOG_ID")
            {
                DisplayMessage(gvName + "Row no. " + RowCount + "  Field Name Log_Id not permitted");
                return;
            }
            if (paraDtTemp.Rows[i]["Field_Name"].ToString().ToUpper() == "MASTER_ID")
            {
                DisplayMessage(gvName + "Row no. " + RowCount + "  Field Name Master_Id not permitted");
                return;
            }
            if (paraDtTemp.Rows[i]["Field_Name"].ToString().ToUpper() == "PHONE_NO")
            {
                DisplayMessage(gvName + "Row no. " + RowCount + "  Field Name Phone_No not permitted");
                return;
            }
            if (paraDtTemp.Rows[i]["Field_Name"].ToString().ToUpper() == "EXTENTION_NO")
            {
                DisplayMessage(gvName + "Row no. " + RowCount + "  Field Name Extention_No not permitted");
                return;
            }
            if (paraDtTemp.Rows[i]["Field_Name"].ToString().ToUpper() == "AGENT_NAME")
            {
                DisplayMessage(gvName + "Row no. " + RowCount + "  Field Name Agent_Name not permitted");
                return;
            }
            if (paraDtTemp.Rows[i]["Field_Name"].ToString().ToUpper() == "START_TIME")
            {
                DisplayMessage(gvName + "Row no. " + RowCount + "  Field Name Start_Time not permitted");
                return;
            }
            if (paraDtTemp.Rows[i]["Field_Name"].ToString().ToUpper() == "END_TIME")
            {
                DisplayMessage(gvName + "Row no. " + RowCount + "  Field Name End_Time not permitted");
                return;
            }
            if (paraDtTemp.Rows[i]["Field_Name"].ToString().ToUpper() == "CALLSTATUS")
            {
                DisplayMessage(gvName + "Row no. " + RowCount + "  Field Name CallStatus not permitted");
                return;
            }
            if (paraDtTemp.Rows[i]["Field_Name"].ToString().ToUpper() == "CALLTYPE")
            {
                DisplayMessage(gvName + "Row no. " + RowCount + "  Field Name CallType not permitted");
                return;
            }
            // The blank-name check above has already returned for an empty name, so Substring
            // always has a first character here; a name such as 1st_Call stops.
            if (FunctionClassObj.IsDecimal(paraDtTemp.Rows[i]["Field_Name"].ToString().Substring(0, 1)))
            {
                DisplayMessage(gvName + "Row no. " + RowCount + "  Field Name can not be start with Numeric Value ");
                return;
            }
            // "--Select--" is the placeholder text meaning no type was chosen.
            if (paraDtTemp.Rows[i]["Field_Type"].ToString() == "--Select--")
            {
                DisplayMessage(gvName + "Row no. " + RowCount + "  Field Type is Required to be Selected ");
                return;
            }
            // Only Decimal and Varchar need a positive length; a blank length, already set to 0
            // above, fails here.
            if (paraDtTemp.Rows[i]["Field_Type"].ToString() == "Decimal" || paraDtTemp.Rows[i]["Field_Type"].ToString() == "Varchar")
            {
                if (FunctionClassObj.StringToInt(paraDtTemp.Rows[i]["Field_Length"].ToString()) <= 0)
                {
                    DisplayMessage(gvName + "Row no. " + RowCount + "  Field Length cant be 0");
                    return;
                }
            }
            // Decimal_Length must pass this whole-number test before the Convert.ToInt16
            // comparison below uses it.
            if (!short.TryParse(paraDtTemp.Rows[i]["Decimal_Length"].ToString(), out _))
            {
                DisplayMessage(gvName + "Row no. " + RowCount + "  Decimal Length Should be Numeric");
                return;
            }
            // Scale must be below precision: Field_Length 10 with Decimal_Length 2 passes, while
            // 10 with 10 stops.
            if (paraDtTemp.Rows[i]["Field_Type"].ToString() == "Decimal" && Convert.ToInt16(paraDtTemp.Rows[i]["Decimal_Length"].ToString()) >= Convert.ToInt16(paraDtTemp.Rows[i]["Field_Length"].ToString()))
            {
                DisplayMessage(gvName + "Row no. " + RowCount + "  Decimal Length Should be Less than total Field Length");
                return;
            }
            if (paraDtTemp.Rows[i]["Control_Type"].ToString() == "--Select--")
            {
                DisplayMessage(gvName + "Row no. " + RowCount + "  Control Type is Required to be Selected ");
                return;
            }
            // A default value is checked against the type only when one is given; a blank default
            // passes.
            if (paraDtTemp.Rows[i]["Field_Type"].ToString() == "Decimal" && paraDtTemp.Rows[i]["Default_Value"].ToString() != "")
            {
                if (!FunctionClassObj.IsDecimal(paraDtTemp.Rows[i]["Default_Value"].ToString()))
                {
                    DisplayMessage(gvName + "Row no. " + RowCount + "  When Field Type is Decimal, default value should be Numeric   ");
                    return;
                }
            }
            if (paraDtTemp.Rows[i]["Field_Type"].ToString() == "Date Time" && paraDtTemp.Rows[i]["Default_Value"].ToString() != "")
            {
                if (!FunctionClassObj.IsDate(paraDtTemp.Rows[i]["Default_Value"].ToString()))
                {
                    DisplayMessage(gvName + "Row no. " + RowCount + "  When Field Type is Date time, default value should be Date   ");
                    return;
                }
            }
            // From here the checks pair each Field_Type with the Control_Type values it may use;
            // the first mismatch ends validation.
            if (paraDtTemp.Rows[i]["Field_Type"].ToString() == "Varchar")
            {
                if (paraDtTemp.Rows[i]["Control_Type"].ToString() == "Check Box" || paraDtTemp.Rows[i]["Control_Type"].ToString() == "Date Time Picker")
                {
                    DisplayMessage(gvName + "Row no. " + RowCount + " Please select a valid Control Type for Varchar ");
                    return;
                }
            }
            if (paraDtTemp.Rows[i]["Field_Type"].ToString() == "Decimal" && paraDtTemp.Rows[i]["Control_Type"].ToString() != "Text Box")
            {
                DisplayMessage(gvName + "Row no. " + RowCount + " Please select a valid Control Type for Decimal ");
                return;
            }
            if (paraDtTemp.Rows[i]["Field_Type"].ToString() == "Date Time" && paraDtTemp.Rows[i]["Control_Type"].ToString() != "Date Time Picker")
            {
                DisplayMessage(gvName + "Row no. " + RowCount + " Please select a valid Control Type for Date ");
                return;
            }
            if (paraDtTemp.Rows[i]["Field_Type"].ToString() == "Date" && paraDtTemp.Rows[i]["Control_Type"].ToString() != "Date Time Picker")
            {
                DisplayMessage(gvName + "Row no. " + RowCount + " Please select a valid Control Type for Date ");
                return;
            }
            if (paraDtTemp.Rows[i]["Field_Type"].ToString() == "Bool" && paraDtTemp.Rows[i]["Control_Type"].ToString() != "Check Box")
            {
                DisplayMessage(gvName + "Row no. " + RowCount + " Please select a valid Control Type for Boolean ");
                return;
            }
            if (paraDtTemp.Rows[i]["Field_Type"].ToString() == "Auto Increment" && paraDtTemp.Rows[i]["Control_Type"].ToString() != "None")
            {
                DisplayMessage(gvName + "Row no. " + RowCount + " Auto Increment Field Does not Have Any Control Type ");
                return;
            }
            // For list and combo controls filled from another database, Combo_Value holds the
            // select statement and must not be blank. By_Other_DB is read as "True" or "False"
            // text through Convert.ToBoolean.
            if (paraDtTemp.Rows[i]["Control_Type"].ToString() == "List Box" || paraDtTemp.Rows[i]["Control_Type"].ToString() == "Combo Box")
            {
                if (Convert.ToBoolean(paraDtTemp.Rows[i]["By_Other_DB"].ToString()))
                {
                    if (paraDtTemp.Rows[i]["Combo_Value"].ToString() == "")
                    {
                        DisplayMessage(gvName + "Row no. " + RowCount + " Can't be blank .Enter 'Select Statement' ");
                        return;
                    }
                }
            }
            if (paraDtTemp.Rows[i]["Control_Type"].ToString() == "List Box" || paraDtTemp.Rows[i]["Control_Type"].ToString() == "Combo Box")
            {
                if (Convert.ToBoolean(paraDtTemp.Rows[i]["By_Other_DB"].ToString()))
                {
                    // The keyword test is a substring match on the upper-cased statement, so it
                    // also matches those letters inside longer words.
                    if (paraDtTemp.Rows[i]["Combo_Value"].ToString().ToUpper().Contains("DROP") || paraDtTemp.Rows[i]["Combo_Value"].ToString().ToUpper().Contains("DELETE") || paraDtTemp.Rows[i]["Combo_Value"].ToString().ToUpper().Contains("TRUNCATE"))
                    {
                        DisplayMessage(gvName + "Row no. " + RowCount + "You can't use Keywords like 'DROP','TRUNCATE','DELETE' in Select Statement ");
                        return;
                    }
                }
            }
            // Text columns take no length; blanks were already set to 0, so any other value here
            // was typed into the row.
            if (paraDtTemp.Rows[i]["Field_Type"].ToString() == "Text")
            {
                if (paraDtTemp.Rows[i]["Decimal_Length"].ToString() != "0" || paraDtTemp.Rows[i]["Field_Length"].ToString() != "0")
                {
                    DisplayMessage(gvName + "Row no. " + RowCount + ",Decimal Length AND Field Length should be '0'. ");
                    return;
                }
            }
            // These types get fixed column types or no column at all in CreateTableFromDataTable
            // (datetime, bit, varchar(16), or nothing for I-Frame), so both lengths must be 0.
            if (paraDtTemp.Rows[i]["Field_Type"].ToString() == "Date Time" || paraDtTemp.Rows[i]["Field_Type"].ToString() == "Date" || paraDtTemp.Rows[i]["Field_Type"].ToString() == "Bool" || paraDtTemp.Rows[i]["Field_Type"].ToString() == "Phone No" || paraDtTemp.Rows[i]["Field_Type"].ToString() == "I-Frame")
            {
                if (paraDtTemp.Rows[i]["Field_Length"].ToString() != "0" || paraDtTemp.Rows[i]["Decimal_Length"].ToString() != "0")
                {
                    DisplayMessage(gvName + "Row no. " + RowCount + ",Field Length  & Decimal Length should be '0'. ");
                    return;
                }
            }
            if (paraDtTemp.Rows[i]["Field_Type"].ToString() == "Varchar" && paraDtTemp.Rows[i]["Control_Type"].ToString() != "Text Box" && paraDtTemp.Rows[i]["Control_Type"].ToString() != "Label" && paraDtTemp.Rows[i]["Control_Type"].ToString() != "List Box" && paraDtTemp.Rows[i]["Control_Type"].ToString() != "Combo Box" && paraDtTemp.Rows[i]["Control_Type"].ToString() != "Radio Button" && paraDtTemp.Rows[i]["Control_Type"].ToString() != "Hyper Link" && paraDtTemp.Rows[i]["Control_Type"].ToString() != "File Upload")
            {
                DisplayMessage(gvName + "Row no. " + RowCount + ",This Control Type Not Allowed when you using Field Type 'Varchar'.");
                return;
            }
            if (paraDtTemp.Rows[i]["Field_Type"].ToString() == "Text" && paraDtTemp.Rows[i]["Control_Type"].ToString() != "Text Box" && paraDtTemp.Rows[i]["Control_Type"].ToString() != "Label" && paraDtTemp.Rows[i]["Control_Type"].ToString() != "Html Editor")
            {
                DisplayMessage(gvName + "Row no. " + RowCount + ",This Control Type Not Allowed when you using Field Type 'Text'.");
                return;
            }
            if (paraDtTemp.Rows[i]["Field_Type"].ToString() == "Phone No" || paraDtTemp.Rows[i]["Field_Type"].ToString() == "Email")
            {
                if (paraDtTemp.Rows[i]["Control_Type"].ToString() != "Text Box" && paraDtTemp.Rows[i]["Control_Type"].ToString() != "Label")
                {
                    DisplayMessage(gvName + "Row no. " + RowCount + ",This Control Type Not Allowed when you using Field Type 'Phone No','Email'.");
                    return;
                }
            }
            if (paraDtTemp.Rows[i]["Field_Type"].ToString() == "I-Frame" && paraDtTemp.Rows[i]["Control_Type"].ToString() != "I-Frame")
            {
                DisplayMessage(gvName + "Row no. " + RowCount + ",This Control Type Not Allowed when you using Field Type 'I-Frame' Only I-Frame Allowed.");
                return;
            }
            if (paraDtTemp.Rows[i]["Field_Type"].ToString() == "Decimal" && paraDtTemp.Rows[i]["Control_Type"].ToString() != "Text Box" && paraDtTemp.Rows[i]["Control_Type"].ToString() != "Label")
            {
                DisplayMessage(gvName + "Row no. " + RowCount + ",This Control Type Not Allowed when you using Field Type 'Decimal' Only 'Label' OR 'Text Box' Allowed.");
                return;
            }
            if (paraDtTemp.Rows[i]["Field_Type"].ToString() == "Auto Increment" && paraDtTemp.Rows[i]["Control_Type"].ToString() != "None")
            {
                DisplayMessage(gvName + "Row no. " + RowCount + ",This Control Type Not Allowed when you using Field Type 'Auto Increment' ,Select Control type 'None'.");
                return;
            }
            // Only for the master grid and rows marked unique: groups the existing
            // Process_<pid>_Master data by this column and keeps values counted more than once.
            // Any result row means stored data already repeats, so the field cannot become unique.
            if (gvName == " Master Table Fields " && paraDtTemp.Rows[i]["Unique_Field"].ToString() == "True")
            {
                DataTable dtDuplicates = FunctionClassObj.GetData("SELECT [" + SqlName(paraDtTemp.Rows[i]["Field_Name"]) + "],Count([" + SqlName(paraDtTemp.Rows[i]["Field_Name"]) + "]) FROM [Process_" + SqlName(txtPid.Text) +
                    "_Master] GROUP BY [" + SqlName(paraDtTemp.Rows[i]["Field_Name"]) + "] HAVING Count([" + SqlName(paraDtTemp.Rows[i]["Field_Name"]) + "]) > 1");
                if (dtDuplicates.Rows.Count > 0)
                {
                    DisplayMessage(paraDtTemp.Rows[i]["Field_Name"].ToString() + " already contains duplicate values.It can not be unique field.");
                    return;
                }
            }
            // Compares row i only with earlier rows, so each pair is checked once and the message
            // names the first earlier match. The comparison is exact and case-sensitive, so Name
            // and name both pass.
            for (int j = 0; j < i; j++)
            {
                if (paraDtTemp.Rows[j]["Field_Name"].ToString() == paraDtTemp.Rows[i]["Field_Name"].ToString())
                {
                    DisplayMessage("Row " + RowCount + " Field Name " + paraDtTemp.Rows[j]["Field_Name"].ToString() + " already entered in Row " + (j + 1));
                    return;
                }
                if (paraDtTemp.Rows[j]["Field_Description"].ToString() == paraDtTemp.Rows[i]["Field_Description"].ToString())
                {
                    DisplayMessage("Row " + RowCount + " Field Description " + paraDtTemp.Rows[j]["Field_Description"].ToString() + " already entered in Row " + (j + 1));
                    return;
                }
            }
            // Reached only when the last row has passed every check; an empty table never enters
            // the loop and leaves the flag as it was.
            if (i == (paraDtTemp.Rows.Count - 1))
            { MSvalidationCheck = true; }
        }
    }
    /// <summary>
    /// Inserts one definition row per grid row into the table named by tableName; any name other
    /// than Process_Log or Process_Master writes nothing. Each row is a separate command, so if
    /// SqlNumber throws on row 3, the commands for rows 1 and 2 have already run.
    /// </summary>
    protected void saveGridViewData(DataTable paraDtTemp, string tableName)
    {
        for (int i = 0; i < paraDtTemp.Rows.Count; i++)
        {
            if (tableName == "Process_Log")
            {
                // Values must follow the column list order. pid and the numeric columns go
                // unquoted through SqlNumber, every other value is quoted through SqlLiteral, and
                // Remarks gets the N prefix for a Unicode literal.
                FunctionClassObj.ExecuteCommand("INSERT INTO " + tableName + "(pid," + "Field_Description,Field_Name,Group_Name,Call_Status,Field_Type,Field_Length,Decimal_Length,Control_Type," + "Control_Width,Control_Lines,Combo_Value,Default_Value,Allow_Null,Agent_Editable,User_Editable,Show_In_CallTrail," + "Show_In_Disposition,Java_Script,Send_By_Email,Order_No,By_Other_DB,Remarks,Allow_Filter) values("
                + SqlNumber(txtPid.Text) + ",'" + SqlLiteral(paraDtTemp.Rows[i]["Field_Description"]) + "','" + SqlLiteral(paraDtTemp.Rows[i]["Field_Name"])
                + "','" + SqlLiteral(paraDtTemp.Rows[i]["Group_Name"]) + "','" + SqlLiteral(paraDtTemp.Rows[i]["Call_Status"])
                + "','" + SqlLiteral(paraDtTemp.Rows[i]["Field_Type"]) + "'," + SqlNumber(paraDtTemp.Rows[i]["Field_Length"])
                + "," + SqlNumber(paraDtTemp.Rows[i]["Decimal_Length"]) + ",'" + SqlLiteral(paraDtTemp.Rows[i]["Control_Type"])
                + "'," + SqlNumber(paraDtTemp.Rows[i]["Control_Width"]) + "," + SqlNumber(paraDtTemp.Rows[i]["Control_Lines"]) + ",'" + SqlLiteral(paraDtTemp.Rows[i]["Combo_Value"])
                + "','" + SqlLiteral(paraDtTemp.Rows[i]["Default_Value"])
                + "','" + SqlLiteral(paraDtTemp.Rows[i]["Allow_Null"]) + "','" + SqlLiteral(paraDtTemp.Rows[i]["Agent_Editable"])
                + "','" + SqlLiteral(paraDtTemp.Rows[i]["User_Editable"]) + "','" + SqlLiteral(paraDtTemp.Rows[i]["Show_In_CallTrail"])
                + "','" + SqlLiteral(paraDtTemp.Rows[i]["Show_In_Disposition"])
                + "','" + SqlLiteral(paraDtTemp.Rows[i]["Java_Script"]) + "','" + SqlLiteral(paraDtTemp.Rows[i]["Send_By_Email"])
                + "','" + SqlLiteral(paraDtTemp.Rows[i]["Order_No"])
                + "','" + SqlLiteral(paraDtTemp.Rows[i]["By_Other_DB"]) + "',N'" + SqlLiteral(paraDtTemp.Rows[i]["Remarks"])
                + "','" + SqlLiteral(paraDtTemp.Rows[i]["Allow_Filter"]) + "')");
            }
            else if (tableName == "Process_Master")
            {
                // The Master column list differs from the Log one: it has no Show_In_Disposition,
                // adds Unique_Field, Add_In_Wave_File, Agent_Visible, Calling_Order_By,
                // Show_In_TMS and Group_Value, and writes Call_Status as the constant '0' rather
                // than the row value. A new column needs a matching change in both the list and
                // the values.
                FunctionClassObj.ExecuteCommand("INSERT INTO " + tableName + "(pid," + "Field_Description,Field_Name,Group_Name,Call_Status,Field_Type,Field_Length,Decimal_Length,Control_Type," + "Control_Width,Control_Lines,Combo_Value,Default_Value,Allow_Null,Agent_Editable,User_Editable,Show_In_CallTrail,Send_By_Email," + "Order_No,Unique_Field,Allow_Filter,Remarks,By_Other_DB,Add_In_Wave_File,Java_Script,Agent_Visible,Calling_Order_By,Show_In_TMS,Group_Value) values("
                + SqlNumber(txtPid.Text) + ",'" + SqlLiteral(paraDtTemp.Rows[i]["Field_Description"]) + "','" + SqlLiteral(paraDtTemp.Rows[i]["Field_Name"])
                + "','" + SqlLiteral(paraDtTemp.Rows[i]["Group_Name"])
                + "','0','" + SqlLiteral(paraDtTemp.Rows[i]["Field_Type"]) + "'," + SqlNumber(paraDtTemp.Rows[i]["Field_Length"])
                + "," + SqlNumber(paraDtTemp.Rows[i]["Decimal_Length"]) + ",'" + SqlLiteral(paraDtTemp.Rows[i]["Control_Type"])
                + "'," + SqlNumber(paraDtTemp.Rows[i]["Control_Width"]) + "," + SqlNumber(paraDtTemp.Rows[i]["Control_Lines"]) + ",'" + SqlLiteral(paraDtTemp.Rows[i]["Combo_Value"])
                + "','" + SqlLiteral(paraDtTemp.Rows[i]["Default_Value"])
                + "','" + SqlLiteral(paraDtTemp.Rows[i]["Allow_Null"]) + "','" + SqlLiteral(paraDtTemp.Rows[i]["Agent_Editable"])
                + "','" + SqlLiteral(paraDtTemp.Rows[i]["User_Editable"]) + "','" + SqlLiteral(paraDtTemp.Rows[i]["Show_In_CallTrail"])
                + "','" + SqlLiteral(paraDtTemp.Rows[i]["Send_By_Email"])
                + "','" + SqlLiteral(paraDtTemp.Rows[i]["Order_No"]) + "','" + SqlLiteral(paraDtTemp.Rows[i]["Unique_Field"]) + "','" + SqlLiteral(paraDtTemp.Rows[i]["Allow_Filter"]) + "',N'" + SqlLiteral(paraDtTemp.Rows[i]["Remarks"]) + "','" + SqlLiteral(paraDtTemp.Rows[i]["By_Other_DB"]) + "','" + SqlLiteral(paraDtTemp.Rows[i]["Add_In_Wave_File"]) + "','" + SqlLiteral(paraDtTemp.Rows[i]["Java_Script"]) + "','" + SqlLiteral(paraDtTemp.Rows[i]["Agent_Visible"]) + "','" + SqlLiteral(paraDtTemp.Rows[i]["Calling_Order_By"]) + "','" + SqlLiteral(paraDtTemp.Rows[i]["Show_In_TMS"]) + "','" + SqlLiteral(paraDtTemp.Rows[i]["Group_Value"]) + "')");
            }
        }
    }
    /// <summary>
    /// Builds and returns, without running it, a CREATE TABLE statement made of fixed columns for
    /// the chosen kind followed by one column per field row. "Master" and "Log" pick those tables,
    /// and any other tableType gives the _Log_Sub_Table.
    /// </summary>
    protected string CreateTableFromDataTable(DataTable paraDtTemp, string tableType)
    {
        // I-Frame rows are left out here, so they get no column in the generated table.
        DataRow[] rows = paraDtTemp.Select("Field_Type <> 'I-Frame'");
        string query;
        if (tableType == "Master")
        {
            // The Master table is keyed on Phone_No, so each phone number can appear once per
            // process; Master_Id is an identity column but not the key.
            query = "CREATE TABLE [Process_" + SqlName(txtPid.Text.Trim()) + "_Master] (Master_Id Int IDENTITY(1,1),Phone_No Varchar(16) NOT NULL PRIMARY KEY,SAN_Caller_Name Varchar(30),Branch_Id Int NOT NULL Default 0,SAN_InsertDate DateTime,SAN_FileName Varchar(70),IsDNC Bit,SANClose_Date Datetime,SAN_DNC Bit,SAN_Unique_Id Varchar(50)";
        }
        else if (tableType == "Log")
        {
            // The Log table has its own identity key Log_Id, with Master_Id and Phone_No as plain
            // columns and no constraint tying them to the Master table.
            query = "CREATE TABLE [Process_" + SqlName(txtPid.Text.Trim()) + "_Log] (Log_Id Int IDENTITY(1,1) NOT NULL PRIMARY KEY,Master_Id Int,SrNo Int,Phone_No Varchar(16),Extention_No Varchar(10),Agent_Name Varchar(30),Team_Leader_Id Int,Start_Time DateTime Null,Pick_Time DateTime Null,End_Time DateTime Null,Duration Decimal(10,2),CallType Char(20),CallStatus Varchar(50),Campaign_Id Int,Unique_Id varchar(30),Call_Connected Bit,Call_Count Int,isAlternateNo Bit,CallBack_Dialed_PhoneNo Varchar(16),CallBack_Dial_Time Datetime,HangupCause_Code Int,Callback_Type Varchar(30),Call_Log_Attempt Int,DID_No Varchar(16),Callback_Set_Time Datetime,LastIVRDigits Varchar(15)";
        }
          
        else
        {
            // Any tableType other than Master or Log ends here, with Auto_SrNo as the identity key
            // and Log_Id, Master_Id, SrNo and Phone_No as plain columns.
            query = "CREATE TABLE [Process_" + SqlName(txtPid.Text.Trim()) + "_Log_Sub_Table] (Auto_SrNo Int IDENTITY(1,1) NOT NULL PRIMARY KEY,Log_Id Int,Master_Id Int,SrNo Int,Phone_No Varchar(16)";

        }

        foreach (DataRow myRow in rows)
        {
            // The fixed column list leaves its parenthesis open, so each user column starts with a
            // comma and the closing parenthesis is added after the loop.
            query += ",";
            if (myRow["Field_Type"].ToString() == "Phone No")
            {
                // Phone No and Email get fixed widths; their Field_Length is not used.
                query += "[" + SqlName(myRow["Field_Name"]) + "] varchar(16)";
            }
            else if (myRow["Field_Type"].ToString() == "Email")
            {
                query += "[" + SqlName(myRow["Field_Name"]) + "] varchar(200)";
            }
            else if (myRow["Field_Type"].ToString() == "Varchar")
            {
                query += "[" + SqlName(myRow["Field_Name"]) + "] varchar(" + SqlNumber(myRow["Field_Length"]) + ")";
            }
            else if (myRow["Field_Type"].ToString() == "nVarchar")
            {
                query += "[" + SqlName(myRow["Field_Name"]) + "] nvarchar(" + SqlNumber(myRow["Field_Length"]) + ")";
            }
            else if (myRow["Field_Type"].ToString() == "Decimal")
            {
                // Field_Length becomes the precision and Decimal_Length the scale, so 10 and 2
                // give decimal(10,2); SqlNumber throws if either is not numeric.
                query += "[" + SqlName(myRow["Field_Name"]) + "] decimal(" + SqlNumber(myRow["Field_Length"]) + "," + SqlNumber(myRow["Decimal_Length"]) + ")";
            }
            else if (myRow["Field_Type"].ToString() == "Bool")
            {
                query += "[" + SqlName(myRow["Field_Name"]) + "] bit";
            }
            else if (myRow["Field_Type"].ToString() == "Auto Increment")
            {
                query += "[" + SqlName(myRow["Field_Name"]) + "] Int IDENTITY(1,1)";
            }
            else if (myRow["Field_Type"].ToString() == "Text")
            {
                query += "[" + SqlName(myRow["Field_Name"]) + "] Text";
            }
            else
            {
                // Any type not matched above, including Date and Date Time, becomes a datetime
                // column.
                query += "[" + SqlName(myRow["Field_Name"]) + "] datetime";
            }
        }
        // Example: "Master" with one Varchar row Cust_Name of length 50 returns the fixed Master
        // columns followed by ,[Cust_Name] varchar(50)) at the end.
        query += ")";
        return query;
    }
    #endregion
}
