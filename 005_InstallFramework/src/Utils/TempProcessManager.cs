/*
 * Runs the entry assembly from a copy in the temp folder. The first launch copies the executable
 * and its .config into a new temp directory, starts the copy with the same arguments plus the
 * original location, and returns without running the UI. The copy detects that it runs from temp,
 * runs the main form, and then starts a hidden batch file. That batch keeps deleting the copied
 * files until they can be removed, then deletes itself.
 */
using System;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;

using FrameworkBase.Log;
using FrameworkBase.Utils;
using FrameworkBase.Utils.ConsoleUtils;
using FormsFramework.Windows.Forms;

namespace InstallFramework.Utils
{
  public static class TempProcessManager
  {
    #region Private Fields

    private const string AdvancedMessageBox_SystemError = "AdvancedMessageBox_SystemError";

    #endregion Private Fields

    #region Constants

    /// <summary>
    /// Argument name under which the temp copy receives the path of the assembly that launched it.
    /// </summary>
    public const string ARG_STARTING_ASSEMBLY = "startingAssembly";

    #endregion Constants

    #region Methods

    #region Private Methods

    /// <summary>
    /// Errors are shown in a message box and traced instead of thrown, so EntryAssemblyExecute
    /// returns normally even when no copy starts.
    /// </summary>
    private static void TempProcessStart(ArgumentReader aReader)
    {
      try
      {
        // The result of FileTemp.Get is used as a new directory, and the copy keeps the original
        // file name inside it.
        string tempDir = FileTemp.Get("tmp", "exe");
        Directory.CreateDirectory(tempDir);
        string entryAssemblyPath = _entryAssembly.Location;
        string tempPath = Path.Combine(tempDir, Path.GetFileName(entryAssemblyPath));

        File.Copy(entryAssemblyPath, tempPath);

        // The .config file is placed next to the copy so the temp process loads the same
        // application settings.
        string configFilePath = string.Format("{0}.config", entryAssemblyPath);
        if (File.Exists(configFilePath))
        {
          File.Copy(configFilePath, string.Format("{0}.config", tempPath));
        }

        // Starts from the original arguments held by aReader and adds startingAssembly.
        ArgumentWriter argumentWriter = new ArgumentWriter(aReader);
        argumentWriter.Append(ARG_STARTING_ASSEMBLY, entryAssemblyPath);

        ProcessStartInfo fileNameFlagged = new ProcessStartInfo(tempPath, argumentWriter.CommandLineGet());
        // The working directory is the temp root, not the copy's own directory.
        fileNameFlagged.WorkingDirectory = Path.GetTempPath();
        Process tempProcess = Process.Start(fileNameFlagged);
        tempProcess.PriorityClass = ProcessPriorityClass.Normal;
      }
      catch (Exception ex)
      {
        AdvancedMessageBox.Show(null, ResourceUtils.StringGet(AdvancedMessageBox_SystemError, Assembly.GetEntryAssembly()));
        Tracer.Write(TraceLevel.Error, "TempProcessManager.TempProcessStart.catch.1", "Failed to start a process from temp", ex);
      }
    }

    #endregion Private Methods

    #region Public Methods

    public static void DeletableBatchStart(IEnumerable aFilePathes)
    {
      string batchPath = SelfDeletableBatchGet(aFilePathes);
      ProcessStartInfo processStart = new ProcessStartInfo(batchPath);
      processStart.CreateNoWindow = true;
      processStart.WindowStyle = ProcessWindowStyle.Hidden;
      Process.Start(processStart).PriorityClass = ProcessPriorityClass.Idle;
    }

    /// <summary>
    /// The non-temp run only spawns the copy. aMainFormRun is called only in the temp run, and
    /// TempFilesDelete runs after it returns.
    /// </summary>
    public static void EntryAssemblyExecute(ArgumentReader aReader, EventHandlerMainFormLoad aMainFormRun)
    {
      if (IsRunningInTemp)
      {
        if (aMainFormRun != null)
        {
          aMainFormRun();
        }

        TempFilesDelete();
      }
      else
      {
        TempProcessStart(aReader);
      }
    }

    /// <summary>
    /// For each path, writes a labeled loop that retries del until the file is gone. With two files
    /// this produces a :Repeat0 loop followed by a :Repeat1 loop. The final line deletes the batch
    /// itself, so null input yields a batch that only deletes itself.
    /// </summary>
    public static string SelfDeletableBatchGet(IEnumerable aFilePathes)
    {
      string batchPath = FileTemp.Get(string.Empty, "bat");
      using (StreamWriter batch = new StreamWriter(batchPath, true))
      {
        int i = 0;
        if (aFilePathes != null)
        {
          foreach (string filePath in aFilePathes)
          {
            string batchCommand = string.Format("\r\n:Repeat{0}\r\ndel {1}\r\nif exist {1} goto Repeat{0}",
            i++, PathEx.Enclose(filePath));
            batch.Write(batchCommand);
          }
        }
        string batchSelfDel = string.Format("\r\ndel {0}", PathEx.Enclose(batchPath));
        batch.Write(batchSelfDel);
      }
      return batchPath;
    }

    public static void TempFilesDelete()
    {
      if (IsRunningInTemp)
      {
        try
        {
          string[] pathes = new string[]
          {
              _entryAssembly.Location,
              string.Format("{0}.config", _entryAssembly.Location)
          };
          DeletableBatchStart(pathes);
        }
        catch (Exception ex)
        {
          Tracer.Write(TraceLevel.Info, "TempProcessManager.TempFileDelete.catch.1", "Failed to delete assembly copied to temp", ex);
        }
      }
    }

    #endregion Public Methods

    #endregion Methods

    #region Properties

    #region Private Properties

    /// <summary>
    /// Read once at type initialization; in the temp run this is the copied file.
    /// </summary>
    private static Assembly _entryAssembly = Assembly.GetEntryAssembly();
    private static bool IsRunningInTemp
    {
      get
      {
        // Case-insensitive substring test: the assembly counts as temp-hosted when its location
        // contains the temp path anywhere.
        return _entryAssembly.Location.Trim().ToLower().Contains(Path.GetTempPath().Trim().ToLower());
      }
    }

    #endregion Private Properties

    #endregion Properties
  }
}
