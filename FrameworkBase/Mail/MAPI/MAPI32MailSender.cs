/*
 * Collects recipients and attachment paths, then MailSendPopup builds a Simple MAPI message,
 * copies the recipient and file descriptors into unmanaged memory blocks and calls MAPISendMail,
 * so the user sees the new message in a mail window. The blocks are listed as they are allocated
 * and freed after the call, even when it throws. The call's result code is kept in _LastError,
 * which LastErrorGet turns into text. Recipients and attachments are never cleared, so a second
 * MailSendPopup on the same instance sends them again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace FrameworkBase.Mail.MAPI
{
  /// <summary>
  /// Opens a new message in the user's mail program through Simple MAPI (mapi32 MAPISendMail).
  /// </summary>
  public class MAPI32MailSender
  {
    #region Native
    private const int MAPI_ORIG = 0, MAPI_TO = 1, MAPI_CC = 2;
    private const int MAPI_LOGON_UI = 0x1, MAPI_DIALOG = 0x8;

    /// <summary>
    /// MapiMessage is a class, so passing it by value to MAPISendMail marshals a pointer to it; the
    /// field order of this and the two structs below must match the native layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    private class MapiMessage
    {
      public int reserved;
      public string subject, noteText, messageType, dateReceived, conversationID;
      public int flags;
      public IntPtr originator;
      public int recipCount;
      public IntPtr recips;
      public int fileCount;
      public IntPtr files;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    private struct MapiRecipDesc
    {
      public int reserved, recipClass;
      public string name, address;
      public int eIDSize;
      public IntPtr entryID;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    private struct MapiFileDesc
    {
      public int reserved, flags, position;
      public string path, name;
      public IntPtr type;
    }

    [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
    private static extern int MAPISendMail(IntPtr aSession, IntPtr aUIParam, MapiMessage aMessage, int aFlags, int aReserved);

    /// <summary>
    /// Indexed by the result code of MAPISendMail; entries 0 to 26 are covered.
    /// </summary>
    private static readonly string[] _Errors = { "OK", "User abort", "General MAPI failure", "MAPI login failure", "Disk full",
      "Insufficient memory", "Access denied", "-unknown-", "Too many sessions", "Too many files were specified",
      "Too many recipients were specified", "A specified attachment was not found", "Attachment open failure",
      "Attachment write failure", "Unknown recipient", "Bad recipient type", "No messages", "Invalid message",
      "Text too large", "Invalid session", "Type not supported", "A recipient was specified ambiguously",
      "Message in use", "Network failure", "Invalid edit fields", "Invalid recipients", "Not supported" };
    #endregion Native

    private readonly List<MapiRecipDesc> _Recipients = new List<MapiRecipDesc>();
    private readonly List<string> _Attachments = new List<string>();
    /// <summary>
    /// Starts at 0, so LastErrorGet before any send gives "OK".
    /// </summary>
    private int _LastError;

    private void RecipientAdd(string aAddress, int aClass)
    {
      _Recipients.Add(new MapiRecipDesc { recipClass = aClass, name = aAddress, address = "SMTP:" + aAddress });
    }

    public void RecipientToAdd(string aAddress) { RecipientAdd(aAddress, MAPI_TO); }

    public void RecipientCCAdd(string aAddress) { RecipientAdd(aAddress, MAPI_CC); }

    /// <summary>Attaches a file by its path.</summary>
    public void AttachmentAdd(string aFilePath) { _Attachments.Add(aFilePath); }

    /// <summary>Shows the message in the mail program's window; false when it failed or the user cancelled (see LastErrorGet).</summary>
    public bool MailSendPopup(string aSubject, string aBody)
    {
      MapiMessage lMessage = new MapiMessage { subject = aSubject, noteText = aBody };
      List<IntPtr> lBlocks = new List<IntPtr>();
      try
      {
        lMessage.recipCount = _Recipients.Count;
        lMessage.recips = ArrayMarshal(_Recipients.ToArray(), lBlocks);
        // Position -1 leaves the attachment out of the body text; the shown name is the file name
        // alone, e.g. "C:\\x\\report.txt" shows "report.txt".
        List<MapiFileDesc> lFiles = _Attachments.ConvertAll(f => new MapiFileDesc { position = -1, path = f, name = Path.GetFileName(f) });
        lMessage.fileCount = lFiles.Count;
        lMessage.files = ArrayMarshal(lFiles.ToArray(), lBlocks);
        // No session and no parent window: MAPI_LOGON_UI lets the mail program log on with a
        // prompt, MAPI_DIALOG shows the message for editing.
        _LastError = MAPISendMail(IntPtr.Zero, IntPtr.Zero, lMessage, MAPI_DIALOG | MAPI_LOGON_UI, 0);
        // Only code 0 is success; a cancel by the user gives code 1, "User abort".
        return _LastError == 0;
      }
      finally
      {
        foreach (IntPtr lBlock in lBlocks) Marshal.FreeHGlobal(lBlock);
      }
    }

    private static IntPtr ArrayMarshal<T>(T[] aItems, List<IntPtr> aBlocks) where T : struct
    {
      // An empty array gives IntPtr.Zero, matching a count of 0, and allocates nothing.
      if (aItems.Length == 0) return IntPtr.Zero;
      int lSize = Marshal.SizeOf(typeof(T));
      IntPtr lBlock = Marshal.AllocHGlobal(lSize * aItems.Length);
      aBlocks.Add(lBlock);
      for (int i = 0; i < aItems.Length; ++i)
        Marshal.StructureToPtr(aItems[i], new IntPtr(lBlock.ToInt64() + i * lSize), false);
      return lBlock;
    }

    /// <summary>Text of the result of the last MailSendPopup.</summary>
    public string LastErrorGet()
    {
      // Codes outside the table, such as 27 or -1, give "MAPI error [27]" or "MAPI error [-1]".
      return _LastError >= 0 && _LastError < _Errors.Length ? _Errors[_LastError] : "MAPI error [" + _LastError + "]";
    }
  }
}
