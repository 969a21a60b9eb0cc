using System.Configuration;
using System.Data;
using System.Data.Common;

/// <summary>
/// The program's data access: each call opens a connection of the provider and connection string
/// named "ConnectionString" in web.config, runs the SQL text as given, and closes it.
/// </summary>
public class Database
{
    static readonly ConnectionStringSettings Settings = ConfigurationManager.ConnectionStrings["ConnectionString"];
    static readonly DbProviderFactory Factory = DbProviderFactories.GetFactory(Settings.ProviderName);

    DbCommand Command(string p_strSQL)
    {
        DbConnection connection = Factory.CreateConnection();
        connection.ConnectionString = Settings.ConnectionString;
        connection.Open();
        DbCommand command = connection.CreateCommand();
        command.CommandText = p_strSQL;
        return command;
    }

    public DataTable ProcessQuery(string p_strSQL)
    {
        DataTable dt = new DataTable();
        using (DbCommand command = Command(p_strSQL))
        using (command.Connection)
        {
            DbDataAdapter adapter = Factory.CreateDataAdapter();
            adapter.SelectCommand = command;
            adapter.Fill(dt);
        }
        return dt;
    }

    public object ExecuteScalar(string p_strSQL)
    {
        using (DbCommand command = Command(p_strSQL))
        using (command.Connection)
            return command.ExecuteScalar();
    }

    public int ExecuteCommand(string p_strSQL)
    {
        using (DbCommand command = Command(p_strSQL))
        using (command.Connection)
            return command.ExecuteNonQuery();
    }
}
