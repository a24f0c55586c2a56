namespace OlapFramework.Olap.LocalCubes.InitStructs
{
	/// <summary>
	/// Origin of a calculated measure of a cube structure.
	/// </summary>
	public enum CalculatedMeasureType
	{
		cmtServer,
		cmtCustom,
	}
}
