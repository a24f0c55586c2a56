/*
 * Computes a 16-bit CRC using a 256-entry table that is built once, when the class is first used.
 * ComputeChecksum folds each byte into the running value through that table.
 */
namespace FrameworkBase.Utils
{
  /// <summary>
  /// CRC-16 checksum (polynomial 0xA001, reflected, initial value 0).
  /// </summary>
  public static class Crc16
  {
    private const ushort POLYNOMIAL = 0xA001;
    private static readonly ushort[] _Table = TableCreate();

    private static ushort[] TableCreate()
    {
      ushort[] lTable = new ushort[256];
      for (ushort i = 0; i < lTable.Length; ++i)
      {
        ushort lValue = 0, lTemp = i;
        for (byte j = 0; j < 8; ++j)
        {
          lValue = (((lValue ^ lTemp) & 0x0001) != 0) ? (ushort)((lValue >> 1) ^ POLYNOMIAL) : (ushort)(lValue >> 1);
          lTemp >>= 1;
        }
        lTable[i] = lValue;
      }
      return lTable;
    }

    /// <summary>
    /// Returns the checksum of the given bytes.
    /// </summary>
    public static ushort ComputeChecksum(byte[] aBytes)
    {
      ushort lCrc = 0;
      // Each byte picks a table entry by the low byte of the running CRC XOR the byte; the CRC
      // shifts right eight bits and is XORed with that entry. An empty array returns 0.
      foreach (byte lByte in aBytes)
        lCrc = (ushort)((lCrc >> 8) ^ _Table[(byte)(lCrc ^ lByte)]);
      return lCrc;
    }
  }
}
