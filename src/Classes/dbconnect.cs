/*
 * Static helpers that run SQL text against the Project_monitorConnectionString connection string,
 * using a fresh connection for each call. getData fills a DataTable through an adapter, which
 * opens and closes the connection itself. ExecScal returns the first column of the first row as
 * text, or "" when there is no row or the value is NULL. ExecuteNonQuery returns the number of
 * affected rows.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

public class dbconnect
{
    public static SqlConnection getConnection()
    {
        return new SqlConnection(ConfigurationManager.ConnectionStrings["Project_monitorConnectionString"].ConnectionString);
    }

    public static DataTable getData(string sql)
    {
        DataTable dt = new DataTable();
        using (SqlDataAdapter adt = new SqlDataAdapter(sql, getConnection()))
        {
            adt.Fill(dt);
        }
        return dt;
    }

    public static string ExecScal(string sql)
    {
        using (SqlConnection cn = getConnection())
        using (SqlCommand cmd = new SqlCommand(sql, cn))
        {
            cn.Open();
            object value = cmd.ExecuteScalar();
            return value == null || value == DBNull.Value ? "" : value.ToString();
        }
    }

    public static int ExecuteNonQuery(string sql)
    {
        using (SqlConnection cn = getConnection())
        using (SqlCommand cmd = new SqlCommand(sql, cn))
        {
            cn.Open();
            return cmd.ExecuteNonQuery();
        }
    }
}
