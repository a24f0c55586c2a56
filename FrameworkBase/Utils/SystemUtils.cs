using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Exceptions;

namespace FrameworkBase.Utils
{
  /// <summary>
  /// Miscellaneous helpers: reflection names, versions, streams and files, assemblies, garbage collection.
  /// </summary>
  public static class SystemUtils
  {
    #region Reflection

    /// <summary>Returns "Namespace.Type.Method".</summary>
    public static string MethodFullNameGet(MethodBase aMethod)
    {
      return aMethod.DeclaringType == null ? aMethod.Name : aMethod.DeclaringType.FullName + "." + aMethod.Name;
    }

    /// <summary>Returns the method's full name as a prefix of an exception message.</summary>
    public static string ExceptionMethodNameGet(MethodBase aMethod)
    {
      return MethodFullNameGet(aMethod) + ": ";
    }

    /// <summary>Returns the DefaultNamespace attribute of the assembly or of its AssemblyInfo marker class, or null.</summary>
    public static DefaultNamespaceAttribute DefaultNamespaceAttributeGet(Assembly aAssembly)
    {
      return _DefaultNamespaces.GetOrAdd(aAssembly, a => (DefaultNamespaceAttribute)Attribute.GetCustomAttribute(a, typeof(DefaultNamespaceAttribute))
        ?? a.GetTypes().Where(t => t.Name == "AssemblyInfo").Select(t => (DefaultNamespaceAttribute)Attribute.GetCustomAttribute(t, typeof(DefaultNamespaceAttribute))).FirstOrDefault(n => n != null));
    }

    private static readonly System.Collections.Concurrent.ConcurrentDictionary<Assembly, DefaultNamespaceAttribute> _DefaultNamespaces = new System.Collections.Concurrent.ConcurrentDictionary<Assembly, DefaultNamespaceAttribute>();

    /// <summary>True when both assemblies carry a strong name made with the same public key.</summary>
    public static bool StrongNameCheck(Assembly aAssembly, Assembly aReferenceAssembly)
    {
      byte[] lKey = aAssembly.GetName().GetPublicKey(), lReferenceKey = aReferenceAssembly.GetName().GetPublicKey();
      return lKey != null && lKey.Length > 0 && lReferenceKey != null && lKey.SequenceEqual(lReferenceKey);
    }

    /// <summary>Path of the configuration file of the application domain.</summary>
    public static string ConfigFile
    {
      get { return AppDomain.CurrentDomain.SetupInformation.ConfigurationFile; }
    }

    #endregion Reflection

    #region Versions and exceptions

    /// <summary>Compares two versions; undefined parts count as 0 and null is less than any version.</summary>
    public static int VersionCompare(Version aVersion1, Version aVersion2)
    {
      if (aVersion1 == null || aVersion2 == null) return (aVersion1 == null ? 0 : 1) - (aVersion2 == null ? 0 : 1);
      return VersionNormalize(aVersion1).CompareTo(VersionNormalize(aVersion2));
    }

    private static Version VersionNormalize(Version aVersion)
    {
      return new Version(aVersion.Major, aVersion.Minor, Math.Max(aVersion.Build, 0), Math.Max(aVersion.Revision, 0));
    }

    /// <summary>Returns the messages of the exception and of its inner exceptions.</summary>
    public static IEnumerable<string> ExceptionProcess(ExceptionFramework aException)
    {
      for (Exception lException = aException; lException != null; lException = lException.InnerException)
        yield return lException.Message;
    }

    #endregion Versions and exceptions

    #region Streams and files

    /// <summary>Copies the rest of the source stream into the target stream.</summary>
    public static void StreamCopy(Stream aSource, Stream aTarget)
    {
      byte[] lBuffer = new byte[0x10000];
      int lRead;
      while ((lRead = aSource.Read(lBuffer, 0, lBuffer.Length)) > 0)
        aTarget.Write(lBuffer, 0, lRead);
    }

    /// <summary>Copies a file into the stream.</summary>
    public static void FileToStreamCopy(string aFilePath, Stream aTarget)
    {
      using (FileStream lStream = File.OpenRead(aFilePath))
        StreamCopy(lStream, aTarget);
    }

    /// <summary>Returns the text of a file.</summary>
    public static string FileToString(string aFilePath)
    {
      return File.ReadAllText(aFilePath);
    }

    /// <summary>Returns the MD5 hash of a file as hex digits.</summary>
    public static string FileToMd5String(string aFilePath)
    {
      using (MD5 lMd5 = MD5.Create())
      using (FileStream lStream = File.OpenRead(aFilePath))
        return BitConverter.ToString(lMd5.ComputeHash(lStream)).Replace("-", string.Empty);
    }

    /// <summary>Removes the given attributes from a file.</summary>
    public static void FileAttributeRemove(string aFilePath, FileAttributes aAttributes)
    {
      File.SetAttributes(aFilePath, File.GetAttributes(aFilePath) & ~aAttributes);
    }

    /// <summary>Creates the folder of the given file path if it does not exist.</summary>
    public static void FolderCreatedEnsure(string aFilePath)
    {
      string lFolder = Path.GetDirectoryName(aFilePath);
      if (!string.IsNullOrEmpty(lFolder)) Directory.CreateDirectory(lFolder);
    }

    #endregion Streams and files

    #region Garbage collection

    /// <summary>Collects garbage and runs pending finalizers.</summary>
    public static void AdvancedGarbageCollect()
    {
      GC.Collect();
      GC.WaitForPendingFinalizers();
    }

    /// <summary>Collects garbage twice, so that finalized objects are freed too.</summary>
    public static void FullGarbageCollect()
    {
      AdvancedGarbageCollect();
      GC.Collect();
    }

    #endregion Garbage collection
  }
}
