/*
 * Collection of ReportFolderClass items, loaded with the sprReportFolders_SelectAll procedure.
 */
using System;
using FrameworkBase.Business;

namespace LorsaZo.Business
{
	[Serializable]
	public class ReportFoldersClass : BATBusinessCollectionBase
	{
		public ReportFoldersClass() : base(typeof(ReportFolderClass))
		{
			SelectSP = "sprReportFolders_SelectAll";
		}
    }
}
