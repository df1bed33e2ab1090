/*
 * Appends each exception to App_Data/ErrorLog.txt with a timestamp and the request's path and
 * query, or "-" outside a request. The shared lock keeps concurrent requests from interleaving
 * their entries.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Hosting;

public class ErrorLog
{
    private static readonly object fileLock = new object();

    public static void write(Exception ex)
    {
        HttpContext context = HttpContext.Current;
        string page = context != null ? context.Request.Url.PathAndQuery : "-";
        string path = HostingEnvironment.MapPath("~/App_Data/ErrorLog.txt") ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "ErrorLog.txt");
        lock (fileLock)
        {
            File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + page + Environment.NewLine + ex + Environment.NewLine + Environment.NewLine);
        }
    }
}
