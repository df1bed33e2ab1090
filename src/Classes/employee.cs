/*
 * Produces comma-separated EIDs and e-mails for the employees linked to a record, and the EIDs of
 * a user's admins (Type 'A'). assigned_employees only answers for the type "Payment"; any other
 * type gives an empty table, so both list methods return "". EIDs are joined with a comma between
 * them, but each e-mail is followed by a comma, so two rows give "x,y," with a trailing comma.
 */
using System;
using System.Data;
using System.Linq;

public class employee
{
    // The employees assigned to a record: for a payment, the employee of its invoice (DebtorsMaster.Emp_id).
    private DataTable assigned_employees(string user_id, string id, string type)
    {
        if (type != "Payment")
        {
            return new DataTable();
        }
        return dbconnect.getData("select e.EID,e.email from Payment p inner join DebtorsMaster d on d.Rowid=p.Rowid inner join EmployeeMaster e on e.EID=d.Emp_id where p.Id=" + Convert.ToInt64(id) + " and d.user_id=" + Convert.ToInt32(user_id));
    }

    public string find_Assigned_Employee_list_eid(string user_id, string id, string type)
    {
        return string.Join(",", assigned_employees(user_id, id, type).Rows.Cast<DataRow>().Select(r => r["EID"].ToString()));
    }

    public string find_Assigned_Employee_list_emails(string user_id, string id, string type)
    {
        return string.Concat(assigned_employees(user_id, id, type).Rows.Cast<DataRow>().Select(r => r["email"] + ","));
    }

    public string find_admin_list_eid(string user_id)
    {
        DataTable dt = dbconnect.getData("select EID from EmployeeMaster where Type='A' and user_id=" + Convert.ToInt32(user_id));
        return string.Join(",", dt.Rows.Cast<DataRow>().Select(r => r["EID"].ToString()));
    }
}
