/*
 * Collection of report versions; the base class gets ReportVersionClass as the item type and the
 * select-all procedure name.
 */
using System;
using FrameworkBase.Business;

namespace LorsaZo.Business
{
	/// <summary>
	/// Implements report versions collection.
	/// </summary>
	[Serializable]
	public class ReportVersionsClass : BATBusinessCollectionBase 
	{
		#region Constructors
		public ReportVersionsClass() : base (typeof(ReportVersionClass))
		{
			this.SelectSP = "sprReportVersions_SelectAll";
		}
		#endregion
	}

}
