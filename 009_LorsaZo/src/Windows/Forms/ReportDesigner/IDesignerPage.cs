/*
 * Declares what the report designer asks of each of its pages, on top of the update-block,
 * undo/redo and data-suspension members of IUpdatable. It covers settings read and written as
 * strings, data loading and refreshing, drill-by handled as a begin call and an end call, measure
 * addition, MDX and validation display, and copy and description data.
 */
using System.Collections.Generic;
using System.IO;
using FormsFramework.Common.Actions;
using LorsaZo.Business.Settings;
using LorsaZo.Olap.Designer;
using LorsaZo.Windows.Forms.Description;
using LorsaZo.Windows.Forms.ReportDesigner.Interface;
using OlapFramework.Olap.Metadata;

namespace LorsaZo.Windows.Forms.ReportDesigner
{
	/// <summary>
	/// A page of the report designer (table, scatter, tree map), as the <see cref="Designer"/> drives it.
	/// </summary>
	public interface IDesignerPage : IUpdatable
	{
		#region Properties
		ActionCollection Actions { get; }
		bool InitializeData { get; set; }
		bool InitializeParameters { get; set; }
		List<string> InitParams { get; set; }
		bool IsActual { get; set; }
		bool IsPageLoad { get; }
		DesignerMeasureCollection Measures { get; }
		Stream TmpFileNameStream { get; }
		#endregion

		#region Methods
		void CalculationsUpdate(object aState);
		PageCopyData CopyDataGet();
		void DataLoad();
		void DataUpdate(bool aForceUpdate);
		void Deinitialize();
		/// <summary>
		/// DrillByBegin and DrillByEnd both take an object state, and the end call adds aNewPage.
		/// </summary>
		bool DrillByBegin(object aState);
		void DrillByEnd(object aState, bool aNewPage);
		void EventTestMDXPropertyChangedRaise(TestMDXProperty aProperty);
		void Initialize();
		void MDXShow();
		void MeasureAdd(OlapMeasureObjectBase aMeasure);
		PageDescription PageDescriptionGet();
		void PageLoad();
		/// <summary>
		/// The second overloads of PageLoad and SettingsLoad add only a thread-validation flag.
		/// </summary>
		void PageLoad(bool aThreadValidate);
		void SettingsChange();
		ReportPageSettingsBase SettingsGet();
		void SettingsLoad(string aSettings);
		void SettingsLoad(string aSettings, bool aThreadValidate);
		string SettingsSave();
		string SettingsSave(object aSettings);
		void ValidationReportShow();
		#endregion
	}
}
