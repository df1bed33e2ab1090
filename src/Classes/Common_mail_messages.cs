/*
 * Builds the HTML body of an alert mail. Each value is HTML-encoded, and the mail is signed with
 * the sender's name, looked up by EID for the given user_id.
 */
using System;
using System.Web;

public class Common_mail_messages
{
    // The HTML body of an alert mail from an employee to the members of a record.
    public static string Message_admin_to_members1(int user_id, string EID, string title, string customer, string details, string remark)
    {
        string sender = "";
        // With a null or empty EID no lookup runs, and the body ends with "By: " and no name.
        if (!string.IsNullOrEmpty(EID))
        {
            sender = dbconnect.ExecScal("select EName from EmployeeMaster where EID=" + Convert.ToInt32(EID) + " and user_id=" + user_id);
        }
        string body = "<span style='color:#990000; font-weight:bold'><h2>Project Monitoring Solutions</h2></span>";
        body += "<p><b>" + HttpUtility.HtmlEncode(title) + "</b></p>";
        body += "<p>Customer: " + HttpUtility.HtmlEncode(customer) + "</p>";
        body += "<p>" + HttpUtility.HtmlEncode(details) + "</p>";
        if (remark != "")
        {
            body += "<p>" + HttpUtility.HtmlEncode(remark) + "</p>";
        }
        body += "<p>By: " + HttpUtility.HtmlEncode(sender) + "</p>";
        return body;
    }
}
