/*
 * Receives a base64-encoded log in the request body and emails it as a zip attachment. OnLoad
 * calls SendErrorLog and writes any failure to the logger instead of letting it reach the caller.
 */
using System;
using System.Net.Mail;
using FrameworkBase.Log;
using BATDesktopServiceFramework.Utils;
using System.IO;

namespace BATDesktopServiceFramework.Web.Pages
{
    public class ErrorLoggerPageBase : System.Web.UI.Page
    {
        public ErrorLoggerPageBase(): base()
        {
        }

        private void SendErrorLog()
        {
            SmtpClient psMailSender = new SmtpClient();
            MailMessage psMailMessage = new MailMessage("desktop@mail.example", "errors@mail.example", "Fatal Error Occured in BATDesktop", "");
            MemoryStream psMemoryStream = new MemoryStream();
            BinaryWriter psBinaryFields = new BinaryWriter(psMemoryStream, System.Text.Encoding.UTF8);
            try
            {
                // The whole request body is read as UTF-8 text and decoded from base64; invalid
                // base64 throws FormatException, which OnLoad logs.
                psBinaryFields.Write(Convert.FromBase64String(new StreamReader(Request.InputStream, System.Text.Encoding.UTF8).ReadToEnd()));

                // Rewinds the stream so the attachment reads the decoded bytes from the start.
                if (psMemoryStream.Length > 0)
                    psMemoryStream.Position = 0;
                psMailMessage.Attachments.Add(new System.Net.Mail.Attachment(psMemoryStream, "log.zip"));
                try
                {
                    psMailSender.Send(psMailMessage);
                }
                catch (SmtpException aException)
                {
                    // When the server requires STARTTLS, the send is retried once with SSL
                    // enabled; any other SMTP error is rethrown.
                    if (aException.StatusCode == SmtpStatusCode.MustIssueStartTlsFirst)
                    {
                        psMailSender.EnableSsl = true;
                        psMailSender.Send(psMailMessage);
                    }
                    else
                        throw;
                }
            }
            finally
            {
                // Closing the writer also closes the memory stream it wraps.
                psBinaryFields.Close();
                psMailMessage.Dispose();
            }

        }

        protected override void OnLoad(EventArgs aEventArgs)
        {
            base.OnLoad(aEventArgs);
            try
            {
                SendErrorLog();
            }
            catch (Exception aExc) { Logger.Instance.Write(new LogRecord("ErrorLoggerPageBase.Onload", LogLevel.Error, aExc.Message, aExc)); }

        }
    }
}
