namespace FrameworkBase
{
	/// <summary>Windows locale identifiers of the cultures the products use.</summary>
	public enum LCID
	{
		EN_US = 1033
	}
}
