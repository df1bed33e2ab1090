using System;

public class Assignedadmin
{
    // The e-mail of the admin that the employee reports to ("" when none).
    public string checkreportedadmin(string user_id, string EID)
    {
        if (string.IsNullOrEmpty(EID))
        {
            return "";
        }
        return dbconnect.ExecScal("select a.email from EmployeeMaster e inner join EmployeeMaster a on a.EID=e.Reporting_admin_eid where e.EID=" + Convert.ToInt32(EID) + " and e.user_id=" + Convert.ToInt32(user_id));
    }
}
