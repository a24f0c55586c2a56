/*
 * Collection of ReportFileReferenceClass items, loaded with the sprReportFileReferences_SelectAll
 * procedure.
 */
using FrameworkBase.Business;

namespace LorsaZo.Business
{
	[System.Serializable]
	public class ReportFileReferencesClass : BATBusinessCollectionBase
	{
		public ReportFileReferencesClass() : base(typeof(ReportFileReferenceClass))
		{
			SelectSP = "sprReportFileReferences_SelectAll";
		}
	}
}
