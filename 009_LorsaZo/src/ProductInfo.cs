namespace LorsaZo
{
	/// <summary>
	/// Version of the product: the settings directories and registry keys are kept under it.
	/// </summary>
	public static class ProductInfo
	{
		public const string Version = "2.26.1.0";
	}
}
