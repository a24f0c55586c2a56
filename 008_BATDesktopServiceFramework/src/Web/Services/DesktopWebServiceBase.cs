/*
 * Exposes web methods for the desktop client: checking for newer releases, emailing error reports
 * with screenshots and zip files, and validating an email address. Each method creates its result
 * object first. It then catches any exception, logs it and returns it inside the result instead of
 * throwing, so callers must inspect the result's exception. The error report follows the same send
 * pattern as the error logger page: build a MailMessage, send it, and retry once with SSL if the
 * server demands STARTTLS.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net.Mail;
using System.Text;
using System.Web.Services;
using BATDesktopServiceFramework.Utils;
using BATDesktopServiceFramework.Web.Services.WebMethodParameters;
using BATDesktopServiceFramework.Web.Services.WebMethodResults;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Log;
using FrameworkBase.Service;
using FrameworkBase.Utils;

namespace BATDesktopServiceFramework.Web.Services
{
    /// <summary>
    /// Base class for web service
    /// </summary>
	[WebService(Namespace = "DesktopWebService")]
    [DataPortal("Default")]
	public abstract class DesktopWebServiceBase : WebServiceBase
    {
        protected DesktopWebServiceBase(): base() {}

        /// <summary>
        /// web service method used to check for a newer version on the client's machine
        /// </summary>
        [WebMethod]
        public void UpdateCheck(UpdateCheckParameter aParameter, out UpdateCheckResult aResult)
        {
            aResult = new UpdateCheckResult();
            try
            {
                System.Version lastVersion, lastBigVersion;
                UpdatesManager.LastUpdatesFind(aParameter.InstalledVersion, out lastVersion, out lastBigVersion);
                aResult.NewerMajorVersion = lastBigVersion == aParameter.InstalledVersion ? null : lastBigVersion;
                aResult.NewerMinorVersion = lastVersion == aParameter.InstalledVersion ? null : lastVersion;
            }
            catch(Exception ex)
            {
                Logger.Instance.Write(new LogRecord("DesktopWebServiceBase.UpdateCheck", LogLevel.Fatal, "Error occured while checking for update", ex));
                aResult.Exception = ex;
            }
        }

        /// <summary>
        /// web service method used to send error logs
        /// </summary>
        [WebMethod]
        public void ErrorLog(ErrorLogParameter aParameter, out ErrorLogResult aResult)
        {
            aResult = new ErrorLogResult();
            try
            {
                SmtpClient psMailSender = new SmtpClient();
                // The using block disposes the message and its attachments after sending, however
                // the block exits.
                using (MailMessage psMailMessage = new MailMessage("desktop@mail.example", "errors@mail.example", "Fatal Error Occured in BATDesktop", ErrorLogMessageGet(aParameter)))
                {
                    //add screen shots to attachment
                    int i = 0;
                    // Each screenshot is encoded as PNG and attached as 1.png, 2.png and so on; an
                    // image that produces no bytes is skipped without using up a number.
                    foreach (Bitmap psImage in aParameter.ScreenShots)
                    {
				        MemoryStream psMemoryStream = new MemoryStream();
                        psImage.Save(psMemoryStream, ImageFormat.Png);
                        if (psMemoryStream.Length > 0)
                        {
                            psMemoryStream.Position = 0;
                            psMailMessage.Attachments.Add(new Attachment(psMemoryStream, String.Format("{0}.png", ++i)));
                        }
                    }

					//add zip attachments to attachment
					i = 0;
					// Zip attachments are numbered again from 1 and carry their sent name, so
					// parts "a" and "b" become 1-a.zip and 2-b.zip.
					foreach(ZipAttachment psZipAttachment in aParameter.ZipAttachments)
					{
						MemoryStream psMemoryStream = new MemoryStream(psZipAttachment.Data);
						Attachment psAttachment = new Attachment(psMemoryStream, String.Format("{0}-{1}.zip", ++i, psZipAttachment.Name));
                        psMailMessage.Attachments.Add(psAttachment);
					}


                    try
                    {
                        psMailSender.Send(psMailMessage);
                    }
                    catch (SmtpException aException)
                    {
                        // Only a STARTTLS demand triggers the single SSL retry; every other SMTP
                        // failure propagates to the outer catch.
                        if (aException.StatusCode == SmtpStatusCode.MustIssueStartTlsFirst)
                        {
                            psMailSender.EnableSsl = true;
                            psMailSender.Send(psMailMessage);
                        }
                        else
                            throw;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Write(new LogRecord("DesktopWebServiceBase.ErrorLog", LogLevel.Fatal, "Error occured while checking for update", ex));
                aResult.Exception = ex;
            }
        }

        /// <summary>
        /// Builds the plain-text mail body as four "label : value" lines for name, email, phone and
        /// message, in that order.
        /// </summary>
        private static String ErrorLogMessageGet(ErrorLogParameter aParameter)
        {
            StringBuilder psStringBuilder = new StringBuilder();
            psStringBuilder.AppendLine(String.Format("{0} : {1}", "Name", aParameter.Name));
            psStringBuilder.AppendLine(String.Format("{0} : {1}", "Email", aParameter.Email));
            psStringBuilder.AppendLine(String.Format("{0} : {1}", "Phone", aParameter.Phone));
            psStringBuilder.AppendLine(String.Format("{0} : {1}", "Message", aParameter.Message));
            return psStringBuilder.ToString();
        }

        /// <summary>
        /// Check is email address exists
        /// </summary>
        [WebMethod]
        public void EmailCheck(EmailCheckParameter aParameter, out EmailCheckResult aResult)
        {
            aResult = new EmailCheckResult();
            try
            {
                String lsMessage;
                // EmailChecker returns the validity flag and fills the explanatory message through
                // its out parameter.
                aResult.Result = EmailChecker.EmailAddressValidate(aParameter.Email, out lsMessage);
                aResult.ErrorMessage = lsMessage;
            }
            catch(Exception ex)
            {
                Logger.Instance.Write(new LogRecord("DesktopWebServiceBase.UpdateCheck", LogLevel.Error, "Error occured while checking email address", ex));
                aResult.Exception = ex;
                // A failed check always reports the address as invalid.
                aResult.Result = false;
            }
        }
    }
}
