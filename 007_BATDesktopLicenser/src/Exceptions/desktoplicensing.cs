using System;
using System.IO;
using System.Web.Services;
using System.Windows.Forms;
using System.Security;
using System.Security.Principal;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Resources;
using System.Globalization;
using System.ComponentModel;
using System.Text;
using System.Reflection;
using Microsoft.Win32;

using Org.BouncyCastle;
using BATDesktopLicenser.License;
using BATDesktopLicenser.License.Helpers;
using BATDesktopLicenser.Exceptions;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Utils;

using BATDesktopLicenser;
using Crc16 = FrameworkBase.Utils.Crc16;

[DefaultNamespace("BATDesktopLicenser")]
internal sealed class AssemblyInfo
{ }

// actual classes
namespace BATDesktopLicenser.Exceptions {
public class ExceptionLicense : FrameworkBase.Exceptions.ExceptionFramework
{
  public ExceptionLicense()
  {
  }

  public ExceptionLicense(ExceptionLicenseType aType)
  {
    _Value = aType;
  }

  public ExceptionLicense(string aMessage, ExceptionLicenseType aType) : base(aMessage)
  {
    _Value = aType;
  }

  public ExceptionLicense(string aMessage, ExceptionLicenseType aType, Exception aInnerException) : base(aMessage, aInnerException)
  {
    _Value = aType;
  }

  public ExceptionLicense(System.Runtime.Serialization.SerializationInfo aSerializationInfo, System.Runtime.Serialization.StreamingContext aStreamingContext) : base(aSerializationInfo, aStreamingContext)
  { }

  private ExceptionLicenseType _Value = new ExceptionLicenseType();
  public ExceptionLicenseType Type { get { return _Value; } set { _Value = value; } }
};

public class ExceptionKeyProvider : FrameworkBase.Exceptions.ExceptionFramework
{
  public ExceptionKeyProvider(System.Runtime.Serialization.SerializationInfo aSerializationInfo, System.Runtime.Serialization.StreamingContext aStreamingContext) : base(aSerializationInfo, aStreamingContext)
  { }

  public ExceptionKeyProvider()
  {
  }

  public ExceptionKeyProvider(string aMessage) : base(aMessage)
  {
  }

  public ExceptionKeyProvider(string aMessage, FrameworkBase.Exceptions.ExceptionKind aKind) : base(aMessage, aKind)
  {
  }
};

}

namespace BATDesktopLicenser.License.Helpers {

[Serializable()]
internal sealed class DesktopInstanceUniqueID
{
  public DesktopInstanceUniqueID(long aInstallationLongUniqueID, long aUserLongUniqueID, long aComputerLongUniqueID)
  {
    _InstallationUniqueID = aInstallationLongUniqueID;
    _UserUniqueID = aUserLongUniqueID;
    _ComputerUniqueID = aComputerLongUniqueID;
  }

  public long GetComputerUniqueId() { return _ComputerUniqueID; }
  public long GetInstallationUniqueId() { return _InstallationUniqueID; }
  public long GetUserUniqueId() { return _UserUniqueID; }

  private readonly long _InstallationUniqueID;
  private readonly long _ComputerUniqueID;
  private readonly long _UserUniqueID;
};

} // namespace

[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), System.Diagnostics.DebuggerNonUserCode]
internal sealed class KeyCheckMessages
{
  private static ResourceManager resourceMan;
  private static CultureInfo resourceCulture;

  internal KeyCheckMessages() { }

  internal static ResourceManager ResourceManager()
  {
    if (object.ReferenceEquals(resourceMan, null))
    {
      ResourceManager temp = new ResourceManager("BATDesktopLicenser.Strings", typeof(KeyCheckMessages).Assembly);
      resourceMan = temp;
    }

    return resourceMan;
  }

  internal static CultureInfo GetCulture()
  {
    return resourceCulture;
  }

  internal static void SetCulture(CultureInfo aCulture)
  {
    resourceCulture = aCulture;
  }

  internal static string CommunicationErrorMessage()
  { 
    return ResourceManager().GetString("KeyCheckResult_CommunicationError", resourceCulture);
  }
  
  internal static string KeyIsBadMessage()
  { 
    return ResourceManager().GetString("KeyCheckResult_KeyIsBad", resourceCulture);
  }
  
  internal static string KeyNotValidMessage()
  { 
    return ResourceManager().GetString("KeyCheckResult_KeyNotValid", resourceCulture);
  }
  
  internal static string UnknownErrorMessage()
  { 
    return ResourceManager().GetString("KeyCheckResult_UnknownError", resourceCulture);
  }
}

// Internal

abstract partial class LicenseStorageBase
{
  protected LicenseStorageBase(string aKeyH)
  {
    _KeyHive = string.Format(@"{0}\{1}", @"Software", aKeyH);
  }

  protected abstract LicenseStorageBase.StorageMode GetStorageMode();

  private static readonly byte[] _SystemKeyEntropy = System.Text.UTF8Encoding.UTF8.GetBytes("akadabra");
  private static readonly byte[] _HivesEntropy = System.Text.UTF8Encoding.UTF8.GetBytes("nidzya");

  private static readonly bool _LoggedAsLocSysAdmin = (WindowsSecurityManager.LoggedAsAdminCheck() || WindowsSecurityManager.LoggedAsLocalSystemCheck());

  private static string KeyHiveToCU(string aKeyH)
  {
    byte[] retout = new byte[16];
    var encdata = DPAPI.Encrypt(
                                                DPAPI.KeyType.UserKey,
                                                _HivesEntropy,
                                                   System.Text.UTF8Encoding.UTF8.GetBytes(aKeyH),
                                                System.String.Empty);//32+5
    Array.ConstrainedCopy(encdata, 32 + 5, retout, 0, 16);

    var g = new Guid(retout);
    return string.Format(@"{0}\{1}", @"System", g);
  }

  private static string KeyHiveToLM(string aKeyH)
  {
    byte[] retout = new byte[16];
    var encdata = DPAPI.Encrypt(
                                                DPAPI.KeyType.MachineKey,
                                                _SystemKeyEntropy,
                                             System.Text.UTF8Encoding.UTF8.GetBytes(aKeyH),
                                                System.String.Empty);//32+5
    Array.ConstrainedCopy(encdata, 32 + 5, retout, 0, 16);

    var g = new Guid(retout);
    return string.Format(@"{0}\{1}", @"System", g);
  }

  protected Guid ReadUserGuid(string aKeyHive, string aValName)
  {
    switch (GetStorageMode())
    {
      case LicenseStorageBase.StorageMode.CUDefault:
      {
        using (var rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(aKeyHive))
        {
          return new Guid(rk.GetValue(aValName) as string);
        }
      }

      case LicenseStorageBase.StorageMode.CUHide1:
      {
        using (var rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(KeyHiveToCU(aKeyHive)))
        {
          return new Guid(rk.GetValue(aValName) as string);
        }
      }

      default:
      {
        return Guid.Empty;
      }
    }
  }

  protected bool WriteUserGuid(string aKeyHive, string aValName, Guid aGuid)
  {
    try
    {
      switch (GetStorageMode())
      {
        case LicenseStorageBase.StorageMode.CUDefault:
        {
          using (var rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(aKeyHive, true))
          {
            rk.SetValue(aValName, aGuid);
          }
          break;
        }

        case LicenseStorageBase.StorageMode.CUHide1:
        {
          using (var rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(KeyHiveToCU(aKeyHive), true))
          {
            rk.SetValue(aValName, aGuid);
          }
          break;
        }
      }
      return true;
      }
      catch
      {
        return false;
      }
  }

  protected static bool CanOpenUserKey(string aKeyHive, bool aTryToWrite)
  {
    try
    {
      Registry.CurrentUser.OpenSubKey(aKeyHive, aTryToWrite).Close();
      return true;
    }
    catch
    {
      return false;
    }
  }

  protected Guid ReadMachineGuid(string aKeyHive, string aValName)
  {
    switch (GetStorageMode())
    {
      case LicenseStorageBase.StorageMode.LMDefault:
      {
        using (var rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(aKeyHive))
        {
          return new Guid(rk.GetValue(aValName) as string);
        }
      }

      case LicenseStorageBase.StorageMode.LMHide1:
      {
        using (var rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(KeyHiveToLM(aKeyHive)))
        {
          return new Guid(rk.GetValue(aValName) as string);
        }
      }

      default:
      {
        return Guid.Empty;
      }
    }
  }

  protected bool WriteMachineGuid(string aKeyHive, string aValName, Guid aGuid)
  {
    try
    {
      switch (GetStorageMode())
      {
        case LicenseStorageBase.StorageMode.LMDefault:
        {
          using (var rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(aKeyHive, true))
          {
            rk.SetValue(aValName, aGuid);
          }
          break;
        }

        case LicenseStorageBase.StorageMode.LMHide1:
        {
          using (var rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(KeyHiveToLM(aKeyHive), true))
          {
            rk.SetValue(aValName, aGuid);
          }
          break;
        }
      }
      return true;
      }
      catch
      {
        return false;
      }
  }

  protected static bool CanOpenMachineKey(string aKeyHive, bool aTryToWrite)
  {
    try
    {
      Registry.LocalMachine.OpenSubKey(aKeyHive, aTryToWrite).Close();
      return true;
    }
    catch
    {
      return false;
    }
  }

  protected static bool IsElevated() { return _LoggedAsLocSysAdmin; }

  protected string GetRegistryPath() { return _KeyHive; }

  private readonly string _KeyHive;
};

sealed partial class LicenseChecker : LicenseStorageBase
{
  public LicenseChecker(Key aKey, byte aAppId, byte aAppVer, string aKeyH) : base(aKeyH)
  {
    _AppId__ = aAppId;
    _AppVer__ = aAppVer;
    _Key__ = aKey;

    Init___();
  }

  private void Init___()
  {
    if (_Key__ == null) { _ValidKey__ = false; return; }

    if (_Key__.ApplicationID != _AppId__) { _ValidKey__ = false; return; }
    if (_Key__.ApplicationVersion < _AppVer__) { _ValidKey__ = false; return; }

    if (_Key__.VolumnsCount == 0) { _ValidKey__ = false; return; }

    _ValidKey__ = true;
  }

  private bool ReadLicenseInfo(string aKeyH, out LicenseCode aLI)
  {
    try
    {
      aLI = new LicenseCode(ReadUserGuid(aKeyH, "LicInfo"));
      return true;
    }
    catch
    {
      aLI = new LicenseCode();
      return false;
    }
  }

  #region Override abstract
  protected override LicenseStorageBase.StorageMode GetStorageMode() { return LicenseStorageBase.StorageMode.CUDefault; }
  #endregion Override abstract

  public bool VerifyStoredLicense()
  {
    if (!IsValid()) { return false; }

    BATDesktopLicenser.License.LicenseCheckerBase.VerifyCallerStack();

    if (!CanOpenUserKey(GetRegistryPath(), true))
    {
      StoreUserGuid(GetRegistryPath(), "LicInfo", LicenseCode.CreateCode(_Key__.KeyNumber, false));
      return false;
    }

    if (!ReadLicenseInfo(GetRegistryPath(), out LicenseCode li0))
    {
      StoreUserGuid(GetRegistryPath(), "LicInfo", LicenseCode.CreateCode(_Key__.KeyNumber, false));
      return false;
    }

    if (li0.IsValidCheck()) { return (li0.GetKeyNumber() == _Key__.KeyNumber); }

    return false;
  }

  public void StoreLicenseInfo(bool aSignal)
  {
    if (!IsValid()) { return; }

    BATDesktopLicenser.License.LicenseCheckerBase.VerifyCallerStack();

    int i0 = _Key__.KeyNumber;
    bool anomaly = aSignal;

    var newLi = LicenseCode.CreateCode(i0, anomaly);

    if (CanOpenUserKey(GetRegistryPath(), true)) { WriteUserGuid(GetRegistryPath(), "LicInfo", newLi); }
    else { StoreUserGuid(GetRegistryPath(), "LicInfo", newLi); }
  }

  public bool IsValid() { BATDesktopLicenser.License.LicenseCheckerBase.VerifyCallerStack(); return _ValidKey__; }

  private readonly Key _Key__;
  private bool _ValidKey__;

  private readonly byte _AppId__;
  private readonly byte _AppVer__;

  #region Licence Representation
  private partial struct LicenseCode
  {
    private readonly int _KeyNumber;
    private readonly bool _KeyAnomaly;

    private static Guid Create2(int aKeyNumber, bool aAnomaly)
    {
      var a0 = new System.Collections.Generic.List<byte>(16);
      var rnd0 = new Random();

      //guid template:
      //offset0 - кусочек блоба 0-4
      //offset4 - бит флага аномалии
      //offset5 - [4 байта] номер ключа - часть блоба
      //offset9 - crc16 от блоба 0-9
      //offset11 - кусочек блоба 11-15

      byte[] tmp0 = new byte[5];

      rnd0.NextBytes(tmp0);

      a0.AddRange(tmp0);
      a0[4] = (byte)(aAnomaly ? (a0[4] | 1) : (a0[4] & (~1)));
      
      a0.AddRange(BitConverter.GetBytes(aKeyNumber));

      ushort c16 = Crc16.ComputeChecksum(a0.ToArray());

      a0.AddRange(BitConverter.GetBytes(c16));

      rnd0.NextBytes(tmp0);

      a0.AddRange(tmp0);

      return new Guid(a0.ToArray());
    }

    private static bool IsEqual2(byte[] b0)
    {
      //9, 10 - crc16
      ushort ui0 = BitConverter.ToUInt16(b0, 9);

      var b1 = new byte[9];

      Array.ConstrainedCopy(b0, 0, b1, 0, 9);

      return (Crc16.ComputeChecksum(b1) == ui0);
    }

    internal static Guid CreateCode(int aKeyNumber, bool aAnomaly)
    {
      return Create2(aKeyNumber, aAnomaly);
    }
  };
  #endregion Licence Representation
};

sealed partial class LicenseManager : LicenseStorageBase, IDisposable
{
  public LicenseManager(string aKeyH, LicenseType _LT) : base(aKeyH)
  {
    _Valid__ = false;

    try
    {
      switch (_LT)
      {
        case LicenseType.ltAllUsers:
        {
          _Valid__ = CanOpenMachineKey(GetRegistryPath(), IsElevated());

          if (_Valid__)
          {
            _Valid__ = ReadKeyName(GetRegistryPath(), out _BaseInfo__);

            if (_Valid__)
            {
              if (!IsElevated())
              {
                //copy stuff from HKLM to HKCU if value not present or differs
                TrialRecord hklm = _BaseInfo__;
                if (CanOpenUserKey(GetRegistryPath(), true))
                {
                  if (!ReadKeyNameCU(GetRegistryPath(), out _BaseInfo__) || (hklm.GetWriteTime() != _BaseInfo__.GetWriteTime()) || (hklm.GetInstallationId() != _BaseInfo__.GetInstallationId()))//CU value absent or differs
                  {
                    _BaseInfo__ = hklm;
                    _Valid__ = WriteUserGuid(GetRegistryPath(), "BaseInfo", _BaseInfo__.ToGuid());
                  }
                }
                else//full CU key absent
                {
                  _BaseInfo__ = hklm;
                  _Valid__ = StoreUserGuid(GetRegistryPath(), "BaseInfo", _BaseInfo__.ToGuid());
                }
                _Reg_HKCU_Async_Write_State__ = true;
              }
              else
              {
                _Reg_HKCU_Async_Write_State__ = false;
              }
            }
          }
          break;
        }

        case LicenseType.ltCurrentUser:
        {
          _Valid__ = CanOpenUserKey(GetRegistryPath(), true);

          if (_Valid__)
          {
            _Valid__ = ReadKeyNameCU(GetRegistryPath(), out _BaseInfo__);
          }
          _Reg_HKCU_Async_Write_State__ = true;
          break;
        }
      }
    }
    catch
    {
      _Valid__ = false;
    }
  }

  #region Override abstract
  protected override LicenseStorageBase.StorageMode GetStorageMode() { return (LicenseStorageBase.StorageMode)(DateTime.Now.Second % 2); }
  #endregion Override abstract

  private static byte[] __FileDecrypt(byte[] aArray, string aKey) { return CryptUtils.DecryptData(aArray, aKey); }
  private static byte[] __FileEncrypt(byte[] aArray, string aKey) { return CryptUtils.EncryptData(aArray, aKey); }

  private bool ReadKeyNameCU(string aKeyH, out TrialRecord aRecord)
  {
    try
    {
      aRecord = new TrialRecord(ReadUserGuid(aKeyH, "BaseInfo"));
      return true;
    }
    catch
    {
      aRecord = new TrialRecord();
      return false;
    }
  }

  private bool ReadKeyName(string aKeyH, out TrialRecord aRecord)
  {
    try
    {
      aRecord = new TrialRecord(ReadMachineGuid(aKeyH, "BaseInfo"));
      return true;
    }
    catch
    {
      aRecord = new TrialRecord();
      return false;
    }
  }

  public static LicenseManager CreateLicense(string aKeyH, LicenseType _T)
  {
    LicenseManager li = new LicenseManager(aKeyH, _T);
    if (li.IsValid()) { return li; }

    ((IDisposable)li).Dispose();

    Guid g = TrialRecord.CreateRecordId();
    switch (_T)
    {
      case LicenseType.ltAllUsers:
      {
        if (IsElevated())
        {
          if (!StoreMachineGuid(string.Format(@"{0}\{1}", "Software", aKeyH), "BaseInfo", g))
          {
            throw new ExceptionLicense("Registry key (in LM) couldn't be created", ExceptionLicenseType.eltWriteRegKeyError);
          }
        }
        else
        {
          if (!StoreUserGuid(string.Format(@"{0}\{1}", "Software", aKeyH), "BaseInfo", g))
          {
            throw new ExceptionLicense("Registry key (in CU) couldn't be created", ExceptionLicenseType.eltWriteRegKeyError);
          }
        }

        break;
      }

      case LicenseType.ltCurrentUser:
      {
        if (!StoreUserGuid(string.Format(@"{0}\{1}", "Software", aKeyH), "BaseInfo", g))
        {
          throw new ExceptionLicense("Registry key couldn't be created", ExceptionLicenseType.eltWriteRegKeyError);
        }
        break;
      }
    }
    return new LicenseManager(aKeyH, _T);
  }

  public byte[] ReadLicenseFile(string aCacheFile)
  {
    byte[] pdata;
    try
    {
      var trsdt = File.ReadAllBytes(aCacheFile);
      pdata = __FileDecrypt(trsdt, _BaseInfo__.GetInstallationId().ToString());

      return pdata;
    }
    catch (Exception e0)
    {
      throw new ExceptionLicense("Error during reading and decrypting license file", ExceptionLicenseType.eltDecryptionError, e0);
    }
  }

  public void WriteLicenseFile(string aCacheFile, byte[] aData)
  {
    try
    {
      if (!Directory.Exists(Path.GetDirectoryName(aCacheFile)))
      {
        var di = Directory.CreateDirectory(Path.GetDirectoryName(aCacheFile));
      }
      File.WriteAllBytes(aCacheFile, __FileEncrypt(aData, _BaseInfo__.GetInstallationId().ToString()));
    }
    catch (Exception e0)
    {
      throw new ExceptionLicense("Error during encrypting and writing license file", ExceptionLicenseType.eltEncryptionError, e0);
    }
  }

  public DesktopInstanceUniqueID GetInstanceId(object aMulticastDelegate)
  {
    long wid = WindowsInfo.WindowsId;
    long rid = WindowsInfo.UserId;
    long clid = IsValid() ? (_BaseInfo__.GetInstallationId() ^ aMulticastDelegate.GetHashCode()) : System.Int64.MinValue;

    return new DesktopInstanceUniqueID(wid, rid, clid);
  }

  public void PersistRecord()
  {
    Guid _i0 = _BaseInfo__.ToGuid();
    bool _reg_state = _Reg_HKCU_Async_Write_State__;

    _Valid__ = _reg_state ? WriteUserGuid(GetRegistryPath(), "BaseInfo", _i0) : WriteMachineGuid(GetRegistryPath(), "BaseInfo", _i0);
  }

  public int GetRemainingDays() { return (IsValid() ? (_BaseInfo__.GetDaysFromCreation()) : (System.Int32.MaxValue)); }

  public bool IsInGracePeriod()
  {
    if (!IsValid()) { return false; }

    if (_BaseInfo__.IsInitialCreation())
    {
      return false;
    }
    else
    {
      if (_BaseInfo__.GetWriteTime() < DateTime.Now)
      {
        if (((DateTime.Now - _BaseInfo__.GetWriteTime()).Days == _BaseInfo__.GetDaysFromCreation()) && (_BaseInfo__.GetDaysFromCreation() <= 30))
        {
          return (_BaseInfo__.GetDaysFromCreation() <= 30);
        }
      }
    }

    return false;
  }

  public bool IsValid() { return _Valid__; }

  void IDisposable.Dispose() { }

  private TrialRecord _BaseInfo__;
  private bool _Reg_HKCU_Async_Write_State__;
  private bool _Valid__;

  #region Structure
  private partial struct TrialRecord
  {
    const uint cvStartDate = 2008U;
    static readonly DateTime _i1 = new DateTime((int)cvStartDate, 1, 1);

    private readonly byte _UnusedEntropy;
    private readonly bool _UsageFlag;
    private readonly DateTime _WriteDateTime;
    private readonly long _MachineGUIDLong;

    static Guid SerializeHKLMInstanceData(DateTime aDT, byte aByteValue, long aLong, bool didUse)
    {
      var a0 = new System.Collections.Generic.List<byte>(16);
      var rnd0 = new Random();

      //guid template:
      //offset0 - кусочек блоба 0-2
      //offset3 - байтик
      //offset2 - бит флага использования
      //offset4 - [4 байта] число дней  - часть блоба
      //offset8 - [8 байт] номер - часть блоба

      byte[] tmp0 = new byte[3];

      rnd0.NextBytes(tmp0);

      a0.AddRange(tmp0);//0,1,2
      a0[2] = (byte)((didUse || (aByteValue > 30)) ? (a0[2] | 1) : (a0[2] & (~1)));
      
      a0.Add(aByteValue);//3

      a0.AddRange(System.BitConverter.GetBytes((aDT - _i1).Days));//4,5,6,7
      a0.AddRange(System.BitConverter.GetBytes(aLong));//8-15

      return new Guid(a0.ToArray());
    }

    internal static Guid CreateRecordId()
    {
      var n0 = DateTime.Now;
      
      return SerializeHKLMInstanceData(n0, 0, n0.Ticks, false);
    }
  };
  #endregion Structure
};
