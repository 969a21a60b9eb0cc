using System.Configuration;
using System.Data;
using System.Data.Common;

/// <summary>
/// The program's data access: each call opens a connection of the provider and connection string
/// named "ConnectionString" in web.config, runs the SQL text as given, and closes it. Values
/// given after the text travel as the parameters @p0, @p1, ...
/// </summary>
public class Database
{
    static readonly ConnectionStringSettings Settings = ConfigurationManager.ConnectionStrings["ConnectionString"];
    static readonly DbProviderFactory Factory = DbProviderFactories.GetFactory(Settings.ProviderName);

    DbCommand Command(string p_strSQL, object[] p_Values)
    {
        DbConnection connection = Factory.CreateConnection();
        connection.ConnectionString = Settings.ConnectionString;
        connection.Open();
        DbCommand command = connection.CreateCommand();
        command.CommandText = p_strSQL;
        for (int i = 0; i < p_Values.Length; i++)
        {
            DbParameter parameter = command.CreateParameter();
            parameter.ParameterName = "@p" + i;
            parameter.Value = p_Values[i] ?? System.DBNull.Value;
            command.Parameters.Add(parameter);
        }
        return command;
    }

    public DataTable ProcessQuery(string p_strSQL, params object[] p_Values)
    {
        DataTable dt = new DataTable();
        using (DbCommand command = Command(p_strSQL, p_Values))
        using (command.Connection)
        {
            DbDataAdapter adapter = Factory.CreateDataAdapter();
            adapter.SelectCommand = command;
            adapter.Fill(dt);
        }
        return dt;
    }

    public object ExecuteScalar(string p_strSQL, params object[] p_Values)
    {
        using (DbCommand command = Command(p_strSQL, p_Values))
        using (command.Connection)
            return command.ExecuteScalar();
    }

    public int ExecuteCommand(string p_strSQL, params object[] p_Values)
    {
        using (DbCommand command = Command(p_strSQL, p_Values))
        using (command.Connection)
            return command.ExecuteNonQuery();
    }
}
