using System;

sealed partial class LicenseManager
{
  private partial struct TrialRecord
  {
    /// <summary>
    /// Reads a record written by SerializeHKLMInstanceData: the used flag in bit 0 of byte 2, the spare byte 3,
    /// the creation day (days from 2008-01-01) at offset 4, the installation number at offset 8.
    /// </summary>
    internal TrialRecord(Guid aRecord)
    {
      byte[] b0 = aRecord.ToByteArray();

      _UsageFlag = (b0[2] & 1) != 0;
      _UnusedEntropy = b0[3];
      _WriteDateTime = _i1.AddDays(BitConverter.ToInt32(b0, 4));
      _MachineGUIDLong = BitConverter.ToInt64(b0, 8);
    }

    /// <summary>
    /// The record as it is persisted: same creation day and installation number, marked as used.
    /// </summary>
    internal Guid ToGuid() { return SerializeHKLMInstanceData(_WriteDateTime, _UnusedEntropy, _MachineGUIDLong, true); }

    internal DateTime GetWriteTime() { return _WriteDateTime; }

    internal long GetInstallationId() { return _MachineGUIDLong; }

    internal int GetDaysFromCreation() { return (DateTime.Now - _WriteDateTime).Days; }

    /// <summary>
    /// True while the record has not been persisted since CreateRecordId made it.
    /// </summary>
    internal bool IsInitialCreation() { return !_UsageFlag; }
  };
};
