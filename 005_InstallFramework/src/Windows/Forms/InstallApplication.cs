/*
 * Static helpers for the installer host: launching programs or notepad, mailing the zipped log,
 * and a named shared-memory slot through which one instance publishes its process id.
 * ProcessInfoWrite creates the mapping and returns false if it already exists. ProcessInfoRead
 * opens the mapping and returns the stored id, or -1 on failure, and ProcessShow restores and
 * focuses that process's main window. Failures in launching and in shared-memory access are traced
 * rather than thrown.
 */
using System;
using System.IO;
using System.Text;
using System.Net.Mail;
using System.IO.Compression;
using System.Diagnostics;

using FrameworkBase.Log;
using FrameworkBase.Utils;
using FrameworkBase.Utils.ConsoleUtils;
using FrameworkBase.Utils.Archivers;
using FormsFramework.Windows.Forms;
using FrameworkBase.Utils.FileMap;

namespace InstallFramework.Windows.Forms
{
  public class InstallApplication : ApplicationBase
  {
    #region Public Methods

    /// <summary>
    /// Process.Start with only a path lets the shell open documents as well as executables. Errors
    /// are traced at ErrorLevel and swallowed.
    /// </summary>
    public static void ApplicationLaunch(string aTargetPath)
    {
      try
      {
        Process.Start(aTargetPath);
      }
      catch (Exception ex)
      {
        Tracer.Write(_ErrorLevel, "InstallApplication.ApplicationLaunch", string.Format("Cannot launch application '{0}'", aTargetPath), ex);
      }
    }

    public static void FileShow(string aFilePath)
    {
      try
      {
        ProcessStartInfo processStartInfo = new ProcessStartInfo("notepad", aFilePath);
        Process.Start(processStartInfo);
      }
      catch (Exception ex)
      {
        Tracer.Write(_ErrorLevel, "InstallApplication.FileShow", string.Format("Failed to show file '{0}' with notepad", aFilePath), ex);
      }
    }

    /// <summary>
    /// Passes null as the params array, which the second overload skips.
    /// </summary>
    public static void LogSend(string aSubject, string aFrom, string aTo, SmtpClient aSmtpClient)
    {
      LogSend(aSubject, aFrom, aTo, aSmtpClient, null);
    }

    /// <summary>
    /// The file at LOG_FILE must exist. It is opened with FileShare.ReadWrite so it can be read
    /// while another writer still has it open. The subject gets the "(has errors)" suffix whenever
    /// Tracer reports errors.
    /// </summary>
    public static void LogSend(string aSubject, string aFrom, string aTo, SmtpClient aSmtpClient, params Attachment[] aAdditional)
    {
      MailMessage mailMessage = new MailMessage();
      mailMessage.From = new MailAddress(aFrom);
      mailMessage.To.Add(aTo);
      mailMessage.Subject = Tracer.HasErrors ? aSubject + "(has errors)" : aSubject;

      string archiveFilePath = InstallFrameworkDefs.LOG_FILE + ".zip";
      Attachment attachment;

      using (FileStream logFileStream = new FileStream(InstallFrameworkDefs.LOG_FILE, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
      {
        // Compresses the log into memory under its own file name. The attachment is named after
        // the log plus .zip, so setup.log becomes setup.log.zip.
        MemoryStream archiveStream = ZipUtils.StreamCompress(logFileStream, Path.GetFileName(InstallFrameworkDefs.LOG_FILE), ZipCompressionLevel.Default);
        attachment = new Attachment(archiveStream, Path.GetFileName(archiveFilePath));
      }
      mailMessage.Attachments.Add(attachment);

      if (aAdditional != null)
      {
        foreach (Attachment attachmentItem in aAdditional)
        {
          mailMessage.Attachments.Add(attachmentItem);
        }
      }

      try
      {
        try
        {
          aSmtpClient.Send(mailMessage);
        }
        catch (SmtpException smtpException)
        {
          // Retries once with SSL only when the server demands STARTTLS; any other SMTP error
          // propagates. EnableSsl stays true on the caller's client afterwards.
          if (smtpException.StatusCode == SmtpStatusCode.MustIssueStartTlsFirst)
          {
            // use SSL connection
            aSmtpClient.EnableSsl = true;
            aSmtpClient.Send(mailMessage);
          }
          else
          {
            throw;
          }
        }
      }
      finally
      {
        // Runs even when sending fails, so the attachment and its in-memory archive stream are
        // released either way.
        attachment.Dispose();
        mailMessage.Dispose();
      }
    }

    public static void LogShow()
    {
      if (!string.IsNullOrEmpty(InstallFrameworkDefs.LOG_FILE))
      {
        FileShow(InstallFrameworkDefs.LOG_FILE);
      }
    }

    /// <summary>
    /// Opens the mapping named by the prefix plus aProcessUID and reads the first Int32 written by
    /// ProcessInfoWrite. Any failure, including the mapping not existing, returns -1.
    /// </summary>
    public static int ProcessInfoRead(string aProcessUID)
    {
      try
      {
        MemoryMappedFile mmf = MemoryMappedFile.Open(MapAccess.Read, InstallFrameworkDefs.MAPPING_OBJECT_NAME + aProcessUID);
        using (Stream viewStream = mmf.MapView(MapAccess.Read, 0, InstallFrameworkDefs.MAPPING_OBJECT_SIZE))
        {
          using (BinaryReader reader = new BinaryReader(viewStream, Encoding.Unicode))
          {
            int id = reader.ReadInt32();
            Tracer.Write(TraceLevel.Verbose, "InstallApplication.ProcessInfoRead.label.1", string.Format("Reading from memory '{0}'", id));
            return id;
          }
        }
      }
      catch (Exception e)
      {
        Tracer.Write(TraceLevel.Verbose, "InstallApplication.ProcessInfoRead.catch.1", "Failed to read from memory", e);
        return -1;
      }
    }

    /// <summary>
    /// Returns false only when the mapping already exists, meaning another instance with the same
    /// UID has published its id. Every other failure is traced at Warning and still returns true,
    /// as does success.
    /// </summary>
    public static bool ProcessInfoWrite(string aProcessUID)
    {
      try
      {
        // Stored in a static field so the mapping object stays referenced after this method
        // returns.
        _mmfWrite = MemoryMappedFile.CreateNew(null, MapProtection.ReadWrite, InstallFrameworkDefs.MAPPING_OBJECT_SIZE, InstallFrameworkDefs.MAPPING_OBJECT_NAME + aProcessUID);
        using (Stream viewSream = _mmfWrite.MapView(MapAccess.Write, 0, InstallFrameworkDefs.MAPPING_OBJECT_SIZE))
        {
          using (BinaryWriter writer = new BinaryWriter(viewSream, Encoding.Unicode))
          {
            int id = Process.GetCurrentProcess().Id;
            Tracer.Write(TraceLevel.Verbose, "InstallApplication.ProcessInfoWrite.label.1", string.Format("Writing to memory '{0}'", id));
            writer.Write(id);
          }
        }
      }
      catch (FileMapIOException e)
      {
        Tracer.Write(TraceLevel.Warning, "InstallApplication.ProcessInfoWrite.catch.1", "Failed to write to memory", e);
        if (e.FileMapIOExceptionType == FileMapIOExceptionType.AlreadyExists)
        {
          return false;
        }
      }
      catch (Exception e)
      {
        Tracer.Write(TraceLevel.Warning, "InstallApplication.ProcessInfoWrite.catch.1", "Failed to write to memory", e);
      }

      return true;
    }

    /// <summary>
    /// Pairs with ProcessInfoRead: the id read there can be passed here to bring that instance's
    /// window forward.
    /// </summary>
    public static void ProcessShow(int aProcessID)
    {
      Process process = Process.GetProcessById(aProcessID);
      if (process != null)
      {
        WindowShow(process.MainWindowHandle);
      }
    }

    public static void WindowShow(IntPtr aMainWindowHandle)
    {
      // A zero handle means the process has no main window, so nothing is done.
      if (aMainWindowHandle.ToInt32() > 0)
      {
        Win32Utils.ShowWindowAsync(aMainWindowHandle, Win32Utils.SW_RESTORE);
        Win32Utils.SetForegroundWindow(aMainWindowHandle);
      }
    }

    #endregion Public Methods

    #region Fields

    /// <summary>
    /// Trace level for ApplicationLaunch and FileShow failures; it is Warning unless changed
    /// through ErrorLevel.
    /// </summary>
    private static TraceLevel _ErrorLevel = TraceLevel.Warning;

    private static MemoryMappedFile _mmfWrite;
    #endregion Fields

    #region Properties

    public static TraceLevel ErrorLevel
    {
      get { return _ErrorLevel; }
      set { _ErrorLevel = value; }
    }

    #endregion Properties
  }
}
