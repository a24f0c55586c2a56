using FrameworkBase.Business;
using LorsaZo.Business.Settings;
using OlapFramework;

namespace LorsaZo.Business.Interface
{
	/// <summary>
	/// A page of a report version: its name, kind and settings XML (server <see cref="ReportPageClass"/> or workbook file page).
	/// </summary>
	public interface IReportPage : IBusinessObject
	{
		bool IsCustom { get; set; }
		bool IsDirty { get; }
		bool IsQuickDirty { get; set; }
		string Name { get; set; }
		ReportPageOptionsBase Options { get; }
		PageType PageType { get; set; }
		int ReportVersionID { get; set; }
		ScatterReportPageSettings ScatterSettings { get; set; }
		ReportPageSettings Settings { get; set; }
		string SettingsData { get; set; }
		int SortOrder { get; set; }
		TreeMapReportPageSettings TreeMapSettings { get; set; }
		string UserCreatedNameFull { get; set; }

		void DeletedMark();
	}
}
