/*
 * Records one notification per employee ID in a comma-separated list by inserting a row into
 * STf_Notifications for each ID, with the database server's current time as the creation time.
 */
using System;

public class AddNotifications
{
    // One STf_Notifications row per EID of the comma list; action 1 add, 2 update, 3 delete.
    public void notificationadd(int record_id, int user_id, int status, string eids, string description, int action, string page_name)
    {
        // Empty entries from doubled or trailing commas are skipped, and a non-numeric entry makes
        // Convert.ToInt32 throw after the earlier IDs' rows have been inserted.
        foreach (string eid in eids.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
        {
            dbconnect.ExecuteNonQuery("insert into STf_Notifications (record_id,user_id,status,eid,description,action,page_name,created_date) values ("
                + record_id + "," + user_id + "," + status + "," + Convert.ToInt32(eid) + ",'" + description.Replace("'", "''") + "'," + action + ",'" + page_name.Replace("'", "''") + "',GETDATE())");
        }
    }
}
