/*
 * Carries one alert mail's recipients, subject and body from the constructor to Notification_Mail,
 * which fills in the caller's MailMessage and sends it. The SMTP host and port come from the
 * SmtpHost and SmtpPort app settings. Any failure is written to ErrorLog and not thrown, so the
 * caller cannot tell whether the mail went out. That includes a missing or non-numeric port, or an
 * address that does not parse.
 */
using System;
using System.Configuration;
using System.Net.Mail;

public class NotificationMail
{
    private string to, subject, body, reported_admin, EID, user_id;
    private MailMessage mail;

    public NotificationMail(string to, string subject, string body, string reported_admin, string EID, MailMessage mail, string user_id)
    {
        this.to = to;
        this.subject = subject;
        this.body = body;
        this.reported_admin = reported_admin;
        this.EID = EID;
        this.mail = mail;
        this.user_id = user_id;
    }

    // Sends the alert to the listed e-mails, copied to the reporting admin, through the SMTP settings of web.config.
    public void Notification_Mail()
    {
        try
        {
            mail.From = new MailAddress("mailer@mail.example");
            if (to != "")
            {
                mail.To.Add(to);
            }
            if (!string.IsNullOrEmpty(reported_admin))
            {
                mail.CC.Add(reported_admin);
            }
            mail.Subject = subject;
            mail.Body = body;
            mail.IsBodyHtml = true;
            SmtpClient smtp = new SmtpClient(ConfigurationManager.AppSettings["SmtpHost"], int.Parse(ConfigurationManager.AppSettings["SmtpPort"]));
            smtp.Send(mail);
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }
}
