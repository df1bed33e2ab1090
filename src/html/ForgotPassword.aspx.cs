/*
 * Handles a password-recovery form by looking up the stored password for the entered email in
 * tb_admin_user and, if one is found, emailing it to that address as an HTML message. The database
 * step runs first, and the local password string carries its result into the mail step. An empty
 * value skips sending. Errors in either step are logged to ErrorLog and swallowed, so the user
 * sees only the label text set before the failure.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Net;
using System.Net.Mail;

namespace ASP {

    public partial class html_ForgotPassword : System.Web.UI.Page {

        /// <summary>
        /// Nothing runs on load; all work happens in the submit handler.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e) {
        }

        /// <summary>
        /// The outer try catches failures outside the inner blocks, such as a missing connection
        /// string name making the ConnectionStrings lookup null.
        /// </summary>
        protected void txtSubmit_Click(object sender, EventArgs e) {
            try {
                string email;
                // Starting empty means a failed or unmatched lookup leaves it empty, so the mail
                // step is skipped.
                string password = "";
                email = txtEmail.Text;
                SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["Project_monitorConnectionString"].ConnectionString);
                SqlDataReader reader;
                string query = "Select password from tb_admin_user where Company_email_id=@email";
                SqlCommand cmd = new SqlCommand(query, con);
                // The email is bound as a parameter instead of being concatenated into the query
                // text.
                cmd.Parameters.AddWithValue("@email", email);
                try {
                    con.Open();
                    reader = cmd.ExecuteReader();
                    // Only the first returned row is read, so if several rows share the email, the
                    // first password is used.
                    if (reader.Read()) {
                        lbl_pass_msg.Text = "";
                        // For a database NULL, ToString yields an empty string, so no mail is sent
                        // and the label stays cleared.
                        password = reader["password"].ToString();
                    } else {
                        lbl_pass_msg.ForeColor = System.Drawing.Color.Red;
                        lbl_pass_msg.Text = "Enter Valid email id.";
                    }
                    reader.Close();
                } catch (Exception ex) {
                    ErrorLog.write(ex);
                } finally {
                    // The finally block closes the connection even when Open or ExecuteReader
                    // throws.
                    con.Close();
                }
                if (password != null && password != "") {
                    try {
                        string body = "<span style='color:#990000; font-weight:bold'><h2>Project Monitoring Solutions</h2></span> ";
                        body += "<br>";
                        body += "<span style='color:#333333; font-family:Arial, Helvetica, sans-serif; font-size:12px'>Your Project Monitor credentials are :<br /></span>";
                        body += "<br>";
                        body += "<span style='color:#333333; font-family:Arial, Helvetica, sans-serif; font-size:12px'>User Name: &nbsp;" + email + "<br /></span>";
                        body += "<span style='color:#333333; font-family:Arial, Helvetica, sans-serif; font-size:12px'>Password: &nbsp;" + password + "<br /></span>";
                        body += "<br>";
                        body += "<span style='color:#333333; font-family:Arial, Helvetica, sans-serif; font-size:12px'>We thank you for your interest in Project Monitor and hope you will be benefited immensely by its use.</span>";
                        body += "<br>";
                        body += "<br>";
                        body += "<span style='color:#333333; font-family:Arial, Helvetica, sans-serif; font-size:12px'>Thanks & Regards,</span>";
                        body += "<br>";
                        body += "<span style='color:#333333; font-family:Arial, Helvetica, sans-serif; font-size:12px'><h2>Team Project Monitor</h2></span>";
                        MailMessage message = new MailMessage();
                        message.From = new MailAddress("mailer@mail.example");
                        message.To.Add(txtEmail.Text);
                        message.IsBodyHtml = true;
                        message.Subject = "Your Project Monitor Password.";
                        message.Body = body;
                        // int.Parse throws if SmtpPort is missing or not numeric, and the inner
                        // catch then logs it without setting a success message.
                        SmtpClient smtp = new SmtpClient(ConfigurationManager.AppSettings["SmtpHost"], int.Parse(ConfigurationManager.AppSettings["SmtpPort"]));
                        smtp.Credentials = new NetworkCredential("mailer@mail.example", "<SMTP_PASSWORD>");
                        smtp.EnableSsl = false;
                        smtp.Send(message);
                        // The confirmation is set only after Send returns without throwing.
                        Label1.Text = "Your password has been send to your email id.";
                    } catch (Exception ex) {
                        ErrorLog.write(ex);
                    }
                }
            } catch (Exception ex) {
                ErrorLog.write(ex);
            }
        }
    }
}
