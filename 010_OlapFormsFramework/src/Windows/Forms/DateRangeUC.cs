/*
 * Implements a WinForms user control for editing a date range slice over a date hierarchy, in one
 * of two modes. In fixed mode the user picks a level, then a From/To pair of days, months, years,
 * weeks or quarters. In floating mode the user picks a level, a count of units back from today,
 * and whether the current unit is counted. DataInit must run first: it stores the hierarchy, fills
 * the level combos with only the levels the hierarchy defines, and, in parent-child mode, builds
 * the level check list and its saved states. ConfigurationSet loads a DateRangeSliceConfiguration
 * into the editors and ConfigurationGet builds one back from them. The two
 * DateRangeHierarchyLevelCodeGet overloads translate between combo positions and range kind codes.
 * Almost every editor change is routed through LevelOnSelectIndexChanged and re-raised as
 * EventEditValueChanged.
 */
namespace OlapFormsFramework.Windows.Forms {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Globalization;
	using System.Windows.Forms;

	using DevExpress.Utils;
	using DevExpress.XtraEditors.Controls;

	using FormsFramework.Windows.Forms;

	using FrameworkBase.Utils;

	using OlapFramework.Olap;
	using OlapFramework.Olap.MDX.Configuration;
	using OlapFramework.Olap.Metadata;

	/// <summary>
	/// User control for <see cref="OlapFramework.Olap.DateRangeSliceConfiguration">date range configuration</see> definition.
	/// </summary>
	public class DateRangeUC : AdvancedUserControl {
		#region Nested classes
		/// <summary>
		/// Range type for UC.
		/// </summary>
		private enum Periods {
			/// <summary>
			/// Fixed range type.
			/// </summary>
			pFixed,
			/// <summary>
			/// Floating range type.
			/// </summary>
			pFloating,
		}
		/// <summary>
		/// Proxy for displaying levels in check listbox.
		/// </summary>
		private sealed class LevelProxy {
			private readonly string id;
			private readonly string caption;
			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="aID">ID of level.</param>
			/// <param name="aCaption">Level's caption.</param>
			public LevelProxy(string aID, string aCaption) {
				id = aID;
				caption = aCaption;
			}
			/// <summary>
			/// Determines whether the two proxies are equal.
			/// </summary>
			/// <param name="obj">Object to check equality.</param>
			/// <returns>If the two proxies are equal <see langword="true"/>.</returns>
			public override bool Equals(object obj) {
				var proxy = obj as LevelProxy;
				if (proxy == null)
					return false;
				// Equality and hashing use only the level ID, so two proxies with different
				// captions but the same ID count as equal.
				return id.Equals(proxy.id);
			}
			/// <summary>
			/// Determines hash code for proxy.
			/// </summary>
			/// <returns>Hash code.</returns>
			public override int GetHashCode() {
				return id.GetHashCode();
			}
			/// <summary>
			/// Returns caption for proxy.
			/// </summary>
			/// <returns>Caption.</returns>
			public override string ToString() {
				// The checked list box displays items through ToString, so the caption is what the
				// user sees while the ID is what gets stored.
				return caption;
			}
			/// <summary>
			/// Returns ID for proxy.
			/// </summary>
			/// <returns>ID.</returns>
			public string GetID() {
				return id;
			}
		}
		#endregion

		/// <summary>
		/// Number of checked for hierarchy's level.
		/// </summary>
		private int? checkedLevelNumber;
		/// <summary>
		/// Hierarchy for UC.
		/// </summary>
		private IDateRangeHierarchy hierarchy;
		/// <summary>
		/// Parent child levels mode for UC.
		/// </summary>
		private bool isParentChildLevels;
		/// <summary>
		/// Levels for parent child section.
		/// </summary>
		private List<OlapLevelObjectBase> levels;
		/// <summary>
		/// Saved state for parent child checkboxes.
		/// </summary>
		private Dictionary<string, CheckState> levelChecked;
		/// <summary>
		/// Current period type.
		/// </summary>
		private Periods period;
		/// <summary>
		/// These are designer-created editors. The five pnl panels sit at the same spot, and
		/// LevelOnSelectIndexChanged shows just one of them for the selected fixed level.
		/// </summary>
		private DevExpress.XtraEditors.DateEdit dePeriodTo;
		private DevExpress.XtraEditors.DateEdit dePeriodFrom;
		private AdvancedLabel lblPeriodTo;
		private AdvancedLabel lblPeriodFrom;
		private DevExpress.XtraEditors.ComboBoxEdit cbPeriodYMD;
		private DevExpress.XtraEditors.ComboBoxEdit cbLastYMD;
		private DevExpress.XtraEditors.SpinEdit seLastLast;
		private AdvancedLabel lblLastMode;
		private FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit chbPeriodFixed;
		private FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit chbPeriodFloating;
		private AdvancedLabel lblLastLast;
		private AdvancedLabel lblLastYMD;
		private AdvancedLabel lblPeriodYMD;
		private DevExpress.XtraEditors.CheckEdit ceLastInclusive;
		private AdvancedLabel lblLastLastYMD;
		private AdvancedPanel pnlYears;
		private AdvancedPanel pnlMonth;
		private AdvancedPanel pnlDays;
		private AdvancedPanel pnlWeeks;
		private AdvancedPanel pnlQuarters;
		private AdvancedLabel lblQuartersFrom;
		private AdvancedLabel lblQuartersTo;
		private AdvancedLabel lblWeeksTo;
		private AdvancedLabel lblWeeksFrom;
		private AdvancedLabel lblYearsTo;
		private AdvancedLabel lblYearsFrom;
		private DevExpress.XtraEditors.ComboBoxEdit cbQuartersYearTo;
		private DevExpress.XtraEditors.ComboBoxEdit cbQuartersYearFrom;
		private DevExpress.XtraEditors.ComboBoxEdit cbQuartersTo;
		private DevExpress.XtraEditors.ComboBoxEdit cbQuartersFrom;
		private DevExpress.XtraEditors.ComboBoxEdit cbWeeksYearTo;
		private DevExpress.XtraEditors.ComboBoxEdit cbWeeksYearFrom;
		private DevExpress.XtraEditors.ComboBoxEdit cbWeeksTo;
		private DevExpress.XtraEditors.ComboBoxEdit cbWeeksFrom;
		private DevExpress.XtraEditors.ComboBoxEdit cbMonthYearTo;
		private DevExpress.XtraEditors.ComboBoxEdit cbMonthYearFrom;
		private DevExpress.XtraEditors.ComboBoxEdit cbMonthTo;
		private DevExpress.XtraEditors.ComboBoxEdit cbMonthFrom;
		private AdvancedLabel lblMonthTo;
		private AdvancedLabel lblMonthFrom;
		private DevExpress.XtraEditors.ComboBoxEdit cbYearsTo;
		private DevExpress.XtraEditors.ComboBoxEdit cbYearsFrom;
		private AdvancedLabel lblParentChildLevels;
		private FormsFramework.Windows.Forms.Editors.AdvancedCheckedListBox clbParentChildLevels;
		public DateRangeUC() {
			InitializeComponent();
		}
		#region Private methods
		/// <summary>
		/// Any editor of the control fires EditValueChanged.
		/// </summary>
		/// <param name="sender">Object fires event.</param>
		/// <param name="e">Arguments of event.</param>
		private void LevelOnSelectIndexChanged(Object sender, EventArgs e) {
			// Only the two level combos trigger layout work here; every other editor wired to this
			// handler just falls through to the event raise at the end.
			if (ReferenceEquals(sender, cbPeriodYMD)) {
				SelectionKeyRangeKindEnum kind = DateRangeHierarchyLevelCodeGet(cbPeriodYMD.SelectedIndex, false);
				switch (kind) {
					case SelectionKeyRangeKindEnum.Day:
						pnlDays.Visible = true;
						pnlMonth.Visible = false;
						pnlYears.Visible = false;
						pnlWeeks.Visible = false;
						pnlQuarters.Visible = false;
						break;
					case SelectionKeyRangeKindEnum.Month:
						pnlDays.Visible = false;
						pnlMonth.Visible = true;
						pnlYears.Visible = false;
						pnlWeeks.Visible = false;
						pnlQuarters.Visible = false;
						break;
					case SelectionKeyRangeKindEnum.Year:
						pnlDays.Visible = false;
						pnlMonth.Visible = false;
						pnlYears.Visible = true;
						pnlWeeks.Visible = false;
						pnlQuarters.Visible = false;
						break;
					case SelectionKeyRangeKindEnum.Week:
						pnlDays.Visible = false;
						pnlMonth.Visible = false;
						pnlYears.Visible = false;
						pnlWeeks.Visible = true;
						pnlQuarters.Visible = false;
						break;
					case SelectionKeyRangeKindEnum.Quarter:
						pnlDays.Visible = false;
						pnlMonth.Visible = false;
						pnlYears.Visible = false;
						pnlWeeks.Visible = false;
						pnlQuarters.Visible = true;
						break;
				}
				// In parent-child mode the level matching the chosen kind is forced on and locked
				// in the check list, and the other levels go back to their saved states.
				if (isParentChildLevels)
					ParentChildLevelsCheck(CheckedLevelGet((int)kind & 0xFFFF));
			}
			else if (ReferenceEquals(sender, cbLastYMD)) {
				// This is the kind code without the floating flag: position 0 to 4 in Day, Month,
				// Year, Week, Quarter order. It indexes the semicolon-separated resource strings,
				// so each of those resources needs one entry per position.
				int ind = (int)DateRangeHierarchyLevelCodeGet(cbLastYMD.SelectedIndex, false);
				lblLastLastYMD.Text = StringGet("DateRangeUC_lblLastLastYMD_Texts").Split(';')[ind];
				ceLastInclusive.Text = StringGet("DateRangeUC_ceLastInclusive_Texts").Split(';')[ind];
				// Caps the count at about 2000 years of units: days 365.24*2000 = 730480, months
				// 12*2000 = 24000, years 2000, and any other kind (weeks and quarters)
				// 365.24/7*2000, about 104354.
				seLastLast.Properties.MaxValue = (ind == 0 ? 365.24m : ind == 1 ? 12 : ind == 2 ? 1 : 365.24m / 7) * 2000;
				if (isParentChildLevels)
					ParentChildLevelsCheck(CheckedLevelGet(ind & 0xFFFF));
			}
			// Raised for every editor change, including those that skipped the branches above.
			OnEditValueChanged(sender, e);
		}
		/// <summary>
		/// Check/uncheck fires EditValueChanged.
		/// </summary>
		/// <param name="sender">Object fires event.</param>
		/// <param name="e">Arguments of event.</param>
		private void PeriodOnCheckedChanged(Object sender, EventArgs e) {
			// Only chbPeriodFixed is read, because the two check edits share radio group 1 and so
			// exactly one of them is on.
			period = chbPeriodFixed.Checked ? Periods.pFixed : Periods.pFloating;
			lblPeriodYMD.Enabled = pnlDays.Enabled = pnlMonth.Enabled = pnlYears.Enabled = pnlWeeks.Enabled = pnlQuarters.Enabled = chbPeriodFixed.Checked;
			ceLastInclusive.Enabled = lblLastLastYMD.Enabled = seLastLast.Enabled = lblLastLast.Enabled = lblLastYMD.Enabled = chbPeriodFloating.Checked;
			// With a level number given to DataInit, the level stays fixed whatever mode is
			// chosen.
			if (checkedLevelNumber.HasValue) {
				cbPeriodYMD.Enabled = false;
				cbLastYMD.Enabled = false;
			}
			else {
				cbPeriodYMD.Enabled = chbPeriodFixed.Checked;
				cbLastYMD.Enabled = !chbPeriodFixed.Checked;
			}
			// Forces whichever level is active in the newly selected mode.
			if (isParentChildLevels)
				ParentChildLevelsCheck(CheckedLevelGet((int)DateRangeHierarchyLevelCodeGet(period == Periods.pFixed ? cbPeriodYMD.SelectedIndex : cbLastYMD.SelectedIndex, false) & 0xFFFF));
			OnEditValueChanged(sender, e);
		}
		/// <summary>
		/// Parent child level's check/uncheck.
		/// </summary>
		/// <param name="sender">Object fires event.</param>
		/// <param name="e">Arguments of event.</param>
		private void ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e) {
			// Saves the user's choice so that ParentChildLevelsCheck can restore it later; a
			// forced level never reaches here, because that method unhooks this handler while it
			// works.
			levelChecked[((LevelProxy)clbParentChildLevels.Items[e.Index].Value).GetID()] = e.State;
			OnEditValueChanged(sender, e);
		}

		/// <summary>
		/// Raise EditValueChanged event to all subscribers.
		/// </summary>
		/// <param name="sender">Source of the event.</param>
		/// <param name="e">EventArgs with data.</param>
		private void OnEditValueChanged(object sender, EventArgs e) {
			// Handlers are kept in the component's EventHandlerList under the static key, so
			// nothing is invoked when no one has subscribed.
			if (Events[EVENT_EDITVALUECHANGED] != null)
				((EventHandler)Events[EVENT_EDITVALUECHANGED])(sender, e);
		}
		/// <summary>
		/// Update caption with dates of floating period.
		/// </summary>
		private void UpdateCaptionLastLast() {
			// The label is hidden first, so in fixed mode it stays hidden unless CheckPeriod later
			// shows an error in it.
			lblLastMode.Visible = false;
			if (period != Periods.pFloating)
				return;
			SelectionKeyRangeKindEnum l = DateRangeHierarchyLevelCodeGet(cbLastYMD.SelectedIndex, true);
			DateTime now = DateTime.Today;
			DateTime start = now;
			DateTime fail = now;
			int iseLL = (int)seLastLast.Value;
			// incl is 1 when the current unit is not counted, which shifts the whole window back
			// by one unit.
			int incl = ceLastInclusive.Checked ? 0 : 1;
			// The code carries the floating flag 0x10000, so subtracting it leaves the plain level
			// position.
			switch ((int)l - 0x10000) {
				// d
				case 0:
					// N = 3 counted gives today-2 through today; not counted gives today-3 through
					// yesterday.
					start = now.AddDays(1 - iseLL - incl);
					fail = now.AddDays(-incl);
					break;
				// m
				case 1:
					// Example with N = 2: counted gives the first of last month through the last
					// day of this month; not counted gives the first of the month two back through
					// the last day of last month.
					DateTime firstDayCurrMonth = new DateTime(now.Year, now.Month, 1);
					start = firstDayCurrMonth.AddMonths(1 - incl - iseLL);
					DateTime firstDayIncl = firstDayCurrMonth.AddMonths(1 - incl);
					fail = firstDayIncl.AddDays(-1);
					break;
				// y
				case 2:
					// Example with N = 3 and current year Y: counted gives Jan 1 of Y-2 through
					// Dec 31 of Y; not counted gives Y-3 through Y-1.
					start = new DateTime(now.Year - iseLL + 1 - incl, 1, 1);
					fail = new DateTime(now.Year - incl, 12, 31);
					break;
				// w
				case 3:
					// toAdd is the number of days, 1 to 7, until the next culture first day of
					// week. Example with Monday first and today Wednesday: 1 - 3 = -2, plus 7
					// gives 5.
					int toAdd = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek - DateTime.Today.DayOfWeek;
					if (toAdd <= 0)
						toAdd += 7;
					// With toAdd = 5 this lands on Sunday, the last day of the current week, or of
					// the previous week when incl is 1. Going back 7*N - 1 days then reaches the
					// Monday that begins the window.
					fail = DateTime.Today.AddDays(toAdd - 1 - incl * 7);
					start = fail.AddDays(-7 * iseLL + 1);
					break;
				// q
				case 4:
					// q2f is the running quarter number just after the last counted quarter. The
					// end is the day before DateFromQuarter's date for it, and the start is
					// DateFromQuarter's date N quarters earlier.
					Int32 q2f = DateTimeUtils.TotalQuarterGet(now) + 1 - incl;
					DateTime dtf = DateTimeUtils.DateFromQuarter(q2f);
					fail = dtf.AddDays(-1);
					int q2s = q2f - iseLL;
					start = DateTimeUtils.DateFromQuarter(q2s);
					break;
			}
			// The caption shows the computed span in the current culture's short date format.
			lblLastMode.Text = StringGet("DateRangeUC_lblLastMode_Text", new object[] { start.ToShortDateString(), fail.ToShortDateString() });
			lblLastMode.Visible = true;
		}

		/// <summary>
		/// Check period is valid.
		/// </summary>
		/// <returns>If period not valid <see langword="true"/>.</returns>
		private bool CheckPeriod() {
			// The floating caption is refreshed first, so the error message set below can replace
			// it.
			UpdateCaptionLastLast();
			// Inverted on purpose: true means the range is invalid (From after To). Floating mode
			// and unparseable text both leave it false.
			bool result = false;
			switch (period) {
				case Periods.pFixed:
					switch (DateRangeHierarchyLevelCodeGet(cbPeriodYMD.SelectedIndex, false)) {
						case SelectionKeyRangeKindEnum.Day:
							// For days only a pair with both dates set is compared, so an
							// open-ended range is never reported here.
							result = dePeriodFrom.EditValue != null && dePeriodTo.EditValue != null && dePeriodFrom.DateTime > dePeriodTo.DateTime;
							break;
						case SelectionKeyRangeKindEnum.Month:
							Int32 pmfm;
							Int32 pmfy;
							Int32 pmtm;
							Int32 pmty;
							// The comparison is lexicographic: year first, then month breaks a
							// tie. The same pattern is used for weeks and quarters below.
							result = Int32.TryParse(cbMonthFrom.Text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out pmfm) &&
								Int32.TryParse(cbMonthYearFrom.Text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out pmfy) &&
								Int32.TryParse(cbMonthYearTo.Text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out pmty) &&
								Int32.TryParse(cbMonthTo.Text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out pmtm) &&
								(pmfy > pmty || pmfy == pmty && pmfm > pmtm);
							break;
						case SelectionKeyRangeKindEnum.Year:
							Int32 pyf;
							Int32 pyt;
							result = Int32.TryParse(cbYearsFrom.Text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out pyf) &&
								Int32.TryParse(cbYearsTo.Text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out pyt) &&
								pyf > pyt;
							break;
						case SelectionKeyRangeKindEnum.Week:
							Int32 pwfy;
							Int32 pwfw;
							Int32 pwty;
							Int32 pwtw;
							result = Int32.TryParse(cbWeeksYearFrom.Text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out pwfy) &&
								Int32.TryParse(cbWeeksFrom.Text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out pwfw) &&
								Int32.TryParse(cbWeeksYearTo.Text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out pwty) &&
								Int32.TryParse(cbWeeksTo.Text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out pwtw) &&
								(pwfy > pwty || pwfy == pwty && pwfw > pwtw);
							break;
						case SelectionKeyRangeKindEnum.Quarter:
							Int32 pqfy;
							Int32 pqfq;
							Int32 pqty;
							Int32 pqtq;
							result = Int32.TryParse(cbQuartersYearFrom.Text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out pqfy) &&
								Int32.TryParse(cbQuartersFrom.Text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out pqfq) &&
								Int32.TryParse(cbQuartersYearTo.Text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out pqty) &&
								Int32.TryParse(cbQuartersTo.Text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out pqtq) &&
								(pqfy > pqty || pqfy == pqty && pqfq > pqtq);
							break;
					}
					break;
			}
			if (result) {
				// The error text takes over the same label that shows the floating caption.
				lblLastMode.Text = StringGet("DateRangeUC_FromBiggerThenTo_Message");
				lblLastMode.Visible = true;
			}
			return result;
		}
		/// <summary>
		/// Returns kind of coding level.
		/// </summary>
		/// <param name="index">Index of combo box.</param>
		/// <param name="isFloating">Is floating kind of range.</param>
		/// <returns>Range kind code (SelectionKeyRangeKindEnum).</returns>
		private SelectionKeyRangeKindEnum DateRangeHierarchyLevelCodeGet(int index, bool isFloating) {
			// Combo positions skip levels the hierarchy lacks. Each missing level shifts the
			// position up by one to reach the full Day, Month, Year, Week, Quarter position.
			// Example: with no Day and no Month, index 0 becomes 1, then 2, which is Year.
			if (hierarchy.KeyRangeLevelDay == null) {
				index++;
			}
			if (hierarchy.KeyRangeLevelMonth == null && index > 0) {
				index++;
			}
			if (hierarchy.KeyRangeLevelYear == null && index > 1) {
				index++;
			}
			if (hierarchy.KeyRangeLevelWeek == null && index > 2) {
				index++;
			}
			if (isFloating) {
				// The floating flag sits above the low 16 bits, so masking with 0xFFFF recovers
				// the level position.
				index |= 0x10000;
			}
			return (SelectionKeyRangeKindEnum)index;
		}
		/// <summary>
		/// Returns index of combo box from range kind code.
		/// </summary>
		/// <param name="code">Range kind code.</param>
		/// <returns>Combo box code.</returns>
		private int DateRangeHierarchyLevelCodeGet(SelectionKeyRangeKindEnum code) {
			// This is the inverse of the overload above: it removes the shifts in reverse order.
			// Example: Year (2) with no Day and no Month goes to 1, then 0, the first combo item.
			Int32 drhl = (Int32)(code) & 0xFFFF;
			if (hierarchy.KeyRangeLevelWeek == null) {
				if (drhl > 2) {
					drhl--;
				}
			}
			if (hierarchy.KeyRangeLevelYear == null && drhl > 1) {
				drhl--;
			}
			if (hierarchy.KeyRangeLevelMonth == null && drhl > 0) {
				drhl--;
			}
			if (hierarchy.KeyRangeLevelDay == null) {
				drhl--;
			}
			return drhl;
		}
		/// <summary>
		/// Returns level id by range kind code.
		/// </summary>
		/// <param name="index">Range kind code without floating flag.</param>
		/// <returns>Level id.</returns>
		private string CheckedLevelGet(int index) {
			// Builds the level ID as the hierarchy ID followed by the bracketed level name.
			// Positions 0 to 3 map to Day, Month, Year and Week; any other value maps to Quarter.
			string result = "{0}.[{1}]";
			string levelID = hierarchy.ID;
			string levelName;
			switch (index) {
				case 0:
					levelName = hierarchy.KeyRangeLevelDay;
					break;
				case 1:
					levelName = hierarchy.KeyRangeLevelMonth;
					break;
				case 2:
					levelName = hierarchy.KeyRangeLevelYear;
					break;
				case 3:
					levelName = hierarchy.KeyRangeLevelWeek;
					break;
				default:
					levelName = hierarchy.KeyRangeLevelQuarter;
					break;
			}
			return String.Format(result, levelID, levelName);
		}
		/// <summary>
		/// Update interface for parent child levels section.
		/// </summary>
		/// <param name="onlyOneLevel">Id of level that is always checked.</param>
		private void ParentChildLevelsCheck(string onlyOneLevel) {
			// ItemCheck is unhooked so that forcing a level on does not overwrite the user's saved
			// state in levelChecked.
			clbParentChildLevels.ItemCheck -= ItemCheck;
			foreach (CheckedListBoxItem item in clbParentChildLevels.Items) {
				String __id = ((LevelProxy)item.Value).GetID();
				if (__id == onlyOneLevel) {
					item.CheckState = CheckState.Checked;
					item.Enabled = false;
				}
				else {
					// Every item ID has a dictionary entry, because DataInit adds items and
					// entries together.
					item.CheckState = levelChecked[__id];
					item.Enabled = true;
				}
			}
			clbParentChildLevels.ItemCheck += ItemCheck;
		}
		#endregion
		/// <summary>
		/// Holds the level list passed to DataInit in parent-child mode; otherwise it stays null.
		/// </summary>
		protected List<OlapLevelObjectBase> Levels {
			get { return levels; }
		}
		#region Public methods
		/// <summary>
		/// If all data entered correctly returns <see langword="true"/> or <see langword="false"/> otherwise.
		/// </summary>
		/// <returns>If all data entered correctly returns <see langword="true"/> or <see langword="false"/> otherwise.</returns>
		public bool ActionSaveEnable() {
			// Returns true when the entered values form a saveable range. Floating mode is always
			// saveable.
			bool result = false;
			switch (period) {
				case Periods.pFixed:
					int pm;
					int py;
					int pn;
					int pd;
					SelectionKeyRangeKindEnum dateRangeHierarchy = DateRangeHierarchyLevelCodeGet(cbPeriodYMD.SelectedIndex, false);
					switch (dateRangeHierarchy) {
						case SelectionKeyRangeKindEnum.Day:
							// For days, exactly one date set gives an open-ended range and is
							// accepted. Both set requires From <= To, and neither set returns
							// false.
							result = (dePeriodFrom.EditValue != null ^ dePeriodTo.EditValue != null) ||
								dePeriodFrom.EditValue != null && dePeriodTo.EditValue != null && dePeriodFrom.DateTime <= dePeriodTo.DateTime;
							break;
						case SelectionKeyRangeKindEnum.Month:
							// Here pm and pn hold the From and To years, and py and pd hold the
							// months. Year is compared first and month only on a tie; weeks and
							// quarters reuse the same variables the same way.
							result = Int32.TryParse(cbMonthYearFrom.Text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out pm) &&
								Int32.TryParse(cbMonthFrom.Text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out py) &&
								Int32.TryParse(cbMonthYearTo.Text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out pn) &&
								Int32.TryParse(cbMonthTo.Text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out pd) &&
								(pm < pn || pm == pn && py <= pd);
							break;
						case SelectionKeyRangeKindEnum.Year:
							result = Int32.TryParse(cbYearsFrom.Text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out pm) &&
								Int32.TryParse(cbYearsTo.Text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out pn) && pm <= pn;
							break;
						case SelectionKeyRangeKindEnum.Week:
							result = Int32.TryParse(cbWeeksYearFrom.Text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out pm) &&
								Int32.TryParse(cbWeeksFrom.Text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out py) &&
								Int32.TryParse(cbWeeksYearTo.Text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out pn) &&
								Int32.TryParse(cbWeeksTo.Text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out pd) &&
								(pm < pn || pm == pn && py <= pd);
							break;
						case SelectionKeyRangeKindEnum.Quarter:
							result = Int32.TryParse(cbQuartersYearFrom.Text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out pm) &&
								Int32.TryParse(cbQuartersFrom.Text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out py) &&
								Int32.TryParse(cbQuartersYearTo.Text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out pn) &&
								Int32.TryParse(cbQuartersTo.Text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out pd) &&
								(pm < pn || pm == pn && py <= pd);
							break;
					}
					break;
				case Periods.pFloating:
					result = true;
					break;
			}
			// Called only for its side effect of updating the caption or error label; its result
			// is not used.
			CheckPeriod();
			return result;
		}

		/// <summary>
		/// Get current value of control.
		/// </summary>
		/// <returns>Configuration.</returns>
		public DateRangeSliceConfiguration ConfigurationGet() {
			SelectionKeyRangeKindEnum kind = DateRangeHierarchyLevelCodeGet(cbPeriodYMD.SelectedIndex, false);
			// A fixed day range with both dates empty yields a configuration with only Kind set:
			// no From, To or LevelID.
			if (period == Periods.pFixed && kind == SelectionKeyRangeKindEnum.Day && dePeriodFrom.EditValue == null && dePeriodTo.EditValue == null) {
				return new DateRangeSliceConfiguration {Kind = kind};
			}
			string from = null;
			string to = null;
			int ind = 0;
			switch (period) {
				case Periods.pFixed:
					// ind is the level position used by CheckedLevelGet to pick the level ID.
					ind = (int)kind & 0xFFFF;
					switch (kind) {
						case SelectionKeyRangeKindEnum.Day:
							if (dePeriodFrom.EditValue != null)
								from = dePeriodFrom.DateTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
							if (dePeriodTo.EditValue != null)
								to = dePeriodTo.DateTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
							break;
						case SelectionKeyRangeKindEnum.Month:
							// Month, week and quarter bounds are the year text followed by the
							// period text, e.g. YYYY and a two-digit month; quarters add a single
							// digit.
							from = cbMonthYearFrom.Text + cbMonthFrom.Text;
							to = cbMonthYearTo.Text + cbMonthTo.Text;
							break;
						case SelectionKeyRangeKindEnum.Year:
							from = cbYearsFrom.Text;
							to = cbYearsTo.Text;
							break;
						case SelectionKeyRangeKindEnum.Week:
							from = cbWeeksYearFrom.Text + cbWeeksFrom.Text;
							to = cbWeeksYearTo.Text + cbWeeksTo.Text;
							break;
						case SelectionKeyRangeKindEnum.Quarter:
							from = cbQuartersYearFrom.Text + cbQuartersFrom.Text;
							to = cbQuartersYearTo.Text + cbQuartersTo.Text;
							break;
					}
					break;
				case Periods.pFloating:
					// The kind is recomputed from the floating combo with the flag set, replacing
					// the value read from the fixed combo.
					kind = DateRangeHierarchyLevelCodeGet(cbLastYMD.SelectedIndex, true);
					ind = (int)kind & 0xFFFF;
					if (!ceLastInclusive.Checked) {
						// From and To are unit offsets back from the current unit. Example with N
						// = 3: not counted gives From "3" and To "1"; counted gives From "2" and
						// no To, meaning up to the current unit.
						from = ((int)seLastLast.Value).ToString(CultureInfo.InvariantCulture);
						to = 1.ToString(CultureInfo.InvariantCulture);
					}
					else {
						from = ((int)(seLastLast.Value - 1)).ToString(CultureInfo.InvariantCulture);
					}
					break;
			}
			DateRangeSliceConfiguration result = new DateRangeSliceConfiguration {
				Kind = kind,
				From = from,
				To = to,
				LevelID = CheckedLevelGet(ind)
			};
			if (isParentChildLevels) {
				foreach (CheckedListBoxItem item in clbParentChildLevels.Items) {
					// Checked levels other than the one that defines the range are returned as
					// parent levels.
					if (item.CheckState == CheckState.Checked && ((LevelProxy)item.Value).GetID() != result.LevelID)
						result.ParentLevels.Add(((LevelProxy)item.Value).GetID());
				}
			}
			return result;
		}
		/// <summary>
		/// Set UC value by <paramref name="aConfig">aConfig</paramref>.
		/// </summary>
		/// <param name="aConfig">Configuration to set.</param>
		public void ConfigurationSet(DateRangeSliceConfiguration aConfig) {
			var periodDateRange = aConfig.Kind;
			var from = aConfig.From;
			var to = aConfig.To;
			// The fixed check edit is set from the floating flag, and floating is set to its
			// opposite; both assignments raise PeriodOnCheckedChanged, which needs DataInit to
			// have run.
			chbPeriodFloating.Checked = !(chbPeriodFixed.Checked = ((int)periodDateRange & 0x10000) == 0);
			// Both combos get the same position, so switching modes afterwards keeps the level.
			cbPeriodYMD.SelectedIndex = cbLastYMD.SelectedIndex = DateRangeHierarchyLevelCodeGet(periodDateRange);
			DateTime now = DateTime.Today;
			int ind = (int)periodDateRange & 0xFFFF;
			if (((int)periodDateRange & 0x10000) == 0) {
				string fmt;
				// Day and month bounds are parsed with these exact formats. Weeks and quarters are
				// split by substring instead, so for them the format is not used.
				switch (ind) {
					case 0:
						fmt = "yyyyMMdd";
						break;
					case 1:
						fmt = "yyyyMM";
						break;
					default:
						fmt = "yyyy";
						break;
				}
				if (!String.IsNullOrEmpty(from)) {
					switch (periodDateRange) {
						case SelectionKeyRangeKindEnum.Day:
							DateTime dtd = DateTime.ParseExact(from, fmt, CultureInfo.InvariantCulture);
							dePeriodFrom.DateTime = dtd;
							// The spin edit is also filled with the span length up to today, so
							// switching to floating shows a matching count. Example: From two days
							// ago gives 3.
							seLastLast.Value = (now - dtd).Days + 1;
							break;
						case SelectionKeyRangeKindEnum.Month:
							DateTime dtm = DateTime.ParseExact(from, fmt, CultureInfo.InvariantCulture);
							cbMonthFrom.Text = string.Format("{0:D2}", dtm.Month);
							cbMonthYearFrom.Text = string.Format("{0:D4}", dtm.Year);
							// Example: From month 2 in the current year with today in month 5
							// gives 0*12 + 5 - 2 + 1 = 4.
							seLastLast.Value = (now.Year - dtm.Year) * 12 + now.Month - dtm.Month + 1;
							break;
						case SelectionKeyRangeKindEnum.Year:
							DateTime dty = DateTime.ParseExact(from, fmt, CultureInfo.InvariantCulture);
							cbYearsFrom.Text = string.Format("{0:D4}", dty.Year);
							seLastLast.Value = now.Year - dty.Year + 1;
							break;
						case SelectionKeyRangeKindEnum.Week:
							cbWeeksFrom.Text = from.Substring(4);
							cbWeeksYearFrom.Text = from.Substring(0, 4);
							// Counts weeks at 52 per year from the From week up to the current
							// week, at least 1. Example: From week 10 of this year in week 12
							// gives 3.
							seLastLast.Value = Math.Max(1, (now.Year - Int32.Parse(from.Substring(0, 4), CultureInfo.InvariantCulture)) * 52 + DateTimeUtils.WeekOfYearFromDateGet(now) -
								Int32.Parse(from.Substring(4), CultureInfo.InvariantCulture) + 1);
							break;
						case SelectionKeyRangeKindEnum.Quarter:
							cbQuartersFrom.Text = from.Substring(4);
							cbQuartersYearFrom.Text = from.Substring(0, 4);
							// Counts quarters from the From year and quarter up to the current
							// running quarter number, at least 1.
							seLastLast.Value = Math.Max(1, DateTimeUtils.TotalQuarterGet(now) - Int32.Parse(from.Substring(0, 4), CultureInfo.InvariantCulture) * 4 - Int32.Parse(from.Substring(4), CultureInfo.InvariantCulture) + 1);
							break;
					}
				}
				else {
					seLastLast.Value = 1;
				}
				if (!String.IsNullOrEmpty(to)) {
					switch (periodDateRange) {
						case SelectionKeyRangeKindEnum.Day:
							DateTime dt = DateTime.ParseExact(to, fmt, CultureInfo.InvariantCulture);
							dePeriodTo.DateTime = dt;
							break;
						case SelectionKeyRangeKindEnum.Month:
							DateTime dtm = DateTime.ParseExact(to, fmt, CultureInfo.InvariantCulture);
							cbMonthTo.Text = string.Format("{0:D2}", dtm.Month);
							cbMonthYearTo.Text = string.Format("{0:D4}", dtm.Year);
							break;
						case SelectionKeyRangeKindEnum.Year:
							DateTime dty = DateTime.ParseExact(to, fmt, CultureInfo.InvariantCulture);
							cbYearsTo.Text = string.Format("{0:D4}", dty.Year);
							break;
						case SelectionKeyRangeKindEnum.Week:
							cbWeeksTo.Text = to.Substring(4);
							cbWeeksYearTo.Text = to.Substring(0, 4);
							break;
						case SelectionKeyRangeKindEnum.Quarter:
							cbQuartersTo.Text = to.Substring(4);
							cbQuartersYearTo.Text = to.Substring(0, 4);
							break;
					}
					// A closed range maps to "current unit not counted", which spans one unit
					// fewer.
					--seLastLast.Value;
					ceLastInclusive.Checked = false;
				}
				else {
					ceLastInclusive.Checked = true;
				}
				// Keeps the count within the spin edit's minimum of 1.
				seLastLast.Value = Math.Max(seLastLast.Value, 1);
			}
			else {
				if (!String.IsNullOrEmpty(from)) {
					Int32 fromInt = Int32.Parse(from, CultureInfo.InvariantCulture);
					// This reverses ConfigurationGet. Example: From "3" with To "1" gives 4, and
					// then 3 after the decrement below, with the current unit not counted.
					seLastLast.Value = fromInt + 1;
					DevExpress.XtraEditors.DateEdit de = dePeriodFrom;
					switch (ind) {
						case 0:
							de.DateTime = now.AddDays(-fromInt);
							break;
						case 1:
							de.DateTime = now.AddMonths(-fromInt);
							break;
						case 2:
							de.DateTime = now.AddYears(-fromInt);
							break;
						// Both weeks and quarters step back in 7-day units here.
						default:
							de.DateTime = now.AddDays(-7 * fromInt);
							break;
					}
				}
				else {
					seLastLast.Value = 1;
				}
				if (!String.IsNullOrEmpty(to)) {
					Int32 toInt = Int32.Parse(to, CultureInfo.InvariantCulture);
					--seLastLast.Value;
					ceLastInclusive.Checked = false;
					DevExpress.XtraEditors.DateEdit de = dePeriodTo;
					switch (ind) {
						case 0:
							de.DateTime = now.AddDays(-toInt);
							break;
						case 1:
							de.DateTime = now.AddMonths(-toInt);
							break;
						case 2:
							de.DateTime = now.AddYears(-toInt);
							break;
						default:
							de.DateTime = now.AddDays(-7 * toInt);
							break;
					}
				}
				else {
					ceLastInclusive.Checked = true;
					// With no To, the To date editor shows today.
					dePeriodTo.DateTime = now;
				}
				seLastLast.Value = Math.Max(seLastLast.Value, 1);
			}
			if (isParentChildLevels) {
				// ItemCheck is unhooked so these checks are written directly to levelChecked.
				// Levels not listed keep whatever check state they already had.
				clbParentChildLevels.ItemCheck -= ItemCheck;
				foreach (CheckedListBoxItem item in clbParentChildLevels.Items) {
					if (aConfig.ParentLevels.Contains(((LevelProxy)item.Value).GetID())) {
						item.CheckState = levelChecked[((LevelProxy)item.Value).GetID()] = CheckState.Checked;
					}
				}
				clbParentChildLevels.ItemCheck += ItemCheck;
			}
		}
		/// <summary>
		/// Initialize user control on form load event.
		/// </summary>
		/// <param name="aHierarchy">Hierarchy for initializling.</param>
		public void DataInit(IDateRangeHierarchy aHierarchy) {
			// Uses no fixed level, no forced level and no parent-child levels.
			DataInit(aHierarchy, null, null, null);
		}
		/// <summary>
		/// Initialize user control on form load event.
		/// </summary>
		/// <param name="aHierarchy">Hierarchy for initializling.</param>
		/// <param name="aCheckedLevelNumber">Level number.</param>
		/// <param name="aOnlyOneLevelID">For parent child section.</param>
		/// <param name="aLevels">Levels for parent child section.</param>
		public void DataInit(IDateRangeHierarchy aHierarchy, int? aCheckedLevelNumber, string aOnlyOneLevelID, List<OlapLevelObjectBase> aLevels) {
			hierarchy = aHierarchy;
			checkedLevelNumber = aCheckedLevelNumber;
			// Both resource strings need five semicolon-separated entries, in Day, Month, Year,
			// Week, Quarter order.
			var initValues = StringGet("DateRangeUC_cbLastYMD_Items").Split(';');
			String[] periodValues = StringGet("DateRangeUC_cbPeriodYMD_Items").Split(';');
			int defaultIndex = 0;
			int index = -1;
			String[] hierarchyLevels = new String[] {
				hierarchy.KeyRangeLevelDay,
				hierarchy.KeyRangeLevelMonth,
				hierarchy.KeyRangeLevelYear,
				hierarchy.KeyRangeLevelWeek,
				hierarchy.KeyRangeLevelQuarter
			};
			for (int i = 0; i < hierarchyLevels.Length; ++i) {
				if (hierarchyLevels[i] != null) {
					index++;
					// defaultIndex is the combo position of aOnlyOneLevelID among the available
					// levels, or 0 when it matches none.
					if (hierarchyLevels[i] == aOnlyOneLevelID) {
						defaultIndex = index;
					}
					cbLastYMD.Properties.Items.Add(initValues[i]);
					cbPeriodYMD.Properties.Items.Add(periodValues[i]);
				}
			}
			// The list is filled only if IsParentChildLevels was set to true before this call.
			// This must come before the SelectedIndex assignment below, whose change handler reads
			// levelChecked.
			if (isParentChildLevels) {
				levels = aLevels;
				levelChecked = new Dictionary<string, CheckState>(aLevels.Count);
				clbParentChildLevels.BeginUpdate();
				clbParentChildLevels.Items.Clear();
				foreach (var level in aLevels) {
					clbParentChildLevels.Items.Add(new LevelProxy(level.ID, level.Caption));
					levelChecked.Add(level.ID, CheckState.Unchecked);
				}
				clbParentChildLevels.EndUpdate();
			}
			cbPeriodYMD.SelectedIndex = cbLastYMD.SelectedIndex = defaultIndex;
			dePeriodFrom.Properties.NullText = StringGet("DateRangeUC_dePeriodFrom_NullText");
			dePeriodTo.Properties.NullText = StringGet("DateRangeUC_dePeriodTo_NullText");
			// Fixed mode starts on only when the default level is the first available one;
			// otherwise floating mode is chosen. This fires PeriodOnCheckedChanged, which uses
			// checkedLevelNumber set above.
			chbPeriodFloating.Checked = !(chbPeriodFixed.Checked = defaultIndex == 0);
			for (int i = 1; i <= 12; ++i) {
				cbMonthFrom.Properties.Items.Add(string.Format("{0:D2}", i));
				cbMonthTo.Properties.Items.Add(string.Format("{0:D2}", i));
			}
			// Years run from 20 before to 20 after the current year, 41 items, so index 20 is the
			// current year.
			for (int ind = DateTime.Now.Year - 20; ind <= DateTime.Now.Year + 20; ind++) {
				cbMonthYearFrom.Properties.Items.Add(ind.ToString());
				cbMonthYearTo.Properties.Items.Add(ind.ToString());
				cbYearsFrom.Properties.Items.Add(ind.ToString());
				cbYearsTo.Properties.Items.Add(ind.ToString());
				cbWeeksYearFrom.Properties.Items.Add(ind.ToString());
				cbWeeksYearTo.Properties.Items.Add(ind.ToString());
				cbQuartersYearFrom.Properties.Items.Add(ind.ToString());
				cbQuartersYearTo.Properties.Items.Add(ind.ToString());
			}
			// Week combos offer weeks 1 to 52 as two-digit text.
			for (int j = 1; j <= 52; ++j) {
				cbWeeksFrom.Properties.Items.Add(string.Format("{0:D2}", j));
				cbWeeksTo.Properties.Items.Add(string.Format("{0:D2}", j));
			}
			for (int q = 1; q <= 4; ++q) {
				cbQuartersFrom.Properties.Items.Add(string.Format("{0:D1}", q));
				cbQuartersTo.Properties.Items.Add(string.Format("{0:D1}", q));
			}
			cbMonthFrom.SelectedIndex = DateTime.Now.Month - 1;
			cbMonthTo.SelectedIndex = DateTime.Now.Month - 1;
			cbMonthYearFrom.SelectedIndex = 20;
			cbMonthYearTo.SelectedIndex = 20;
			cbYearsFrom.SelectedIndex = 20;
			cbYearsTo.SelectedIndex = 20;
			// Preselects the current week, based on DateTimeUtils' week numbering.
			cbWeeksFrom.SelectedIndex = DateTimeUtils.WeekOfYearFromDateGet(DateTime.Now) - 1;
			cbWeeksTo.SelectedIndex = DateTimeUtils.WeekOfYearFromDateGet(DateTime.Now) - 1;
			cbWeeksYearFrom.SelectedIndex = 20;
			cbWeeksYearTo.SelectedIndex = 20;
			cbQuartersFrom.SelectedIndex = DateTimeUtils.QuarterGet(DateTime.Now) - 1;
			cbQuartersTo.SelectedIndex = DateTimeUtils.QuarterGet(DateTime.Now) - 1;
			cbQuartersYearFrom.SelectedIndex = 20;
			cbQuartersYearTo.SelectedIndex = 20;
		}
		#endregion
		#region Public properties
		/// <summary>
		/// Sets the appearance style of the configuration form.
		/// </summary>
		public bool HintCalculatedMemberMode {
			set {
				if (value) {
					// Only true changes anything; false leaves the label at its current size.
					lblLastMode.Size = new System.Drawing.Size(314, 28);
				}
			}
		}
		/// <summary>
		/// Parent child levels mode for UC.
		/// </summary>
		public bool IsParentChildLevels {
			get { return isParentChildLevels; }
			set {
				isParentChildLevels = value;
				// The taller minimum size leaves room for the parent-child label and check list.
				MinimumSize = new System.Drawing.Size(350, isParentChildLevels ? 425 : 206);
				lblParentChildLevels.Visible = isParentChildLevels;
				clbParentChildLevels.Visible = isParentChildLevels;
			}
		}
		/// <summary>
		/// Returns hierarchy for UC.
		/// </summary>
		public IDateRangeHierarchy Hierarchy {
			get { return hierarchy; }
		}
		#endregion
		#region Public events
		/// <summary>
		/// This event fires on editing complete.
		/// </summary>
		public event System.EventHandler EventEditValueChanged {
			// Handlers go into the component's EventHandlerList and are invoked by
			// OnEditValueChanged.
			add { Events.AddHandler(EVENT_EDITVALUECHANGED, value); }
			remove { Events.RemoveHandler(EVENT_EDITVALUECHANGED, value); }
		}
		#endregion
		#region Overridden methods
		/// <summary>
		/// Cleanup all allocated resources.
		/// </summary>
		/// <param name="disposing">True if object disposing.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
		#region Construction
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// A single shared key for the EditValueChanged handler entry, used for every instance.
		/// </summary>
		private static readonly object EVENT_EDITVALUECHANGED = new object();

		/// <summary>
		/// Creates and lays out all editors. Every editor's EditValueChanged, including the spin
		/// edit and the inclusive check edit, is wired to LevelOnSelectIndexChanged. The two mode
		/// check edits form radio group 1 and also fire PeriodOnCheckedChanged. seLastLast starts
		/// with a maximum of 1 until a floating level is chosen.
		/// </summary>
		private void InitializeComponent() {
			this.lblLastLastYMD = new FormsFramework.Windows.Forms.AdvancedLabel();
			this.ceLastInclusive = new DevExpress.XtraEditors.CheckEdit();
			this.lblLastLast = new FormsFramework.Windows.Forms.AdvancedLabel();
			this.lblLastYMD = new FormsFramework.Windows.Forms.AdvancedLabel();
			this.lblPeriodYMD = new FormsFramework.Windows.Forms.AdvancedLabel();
			this.pnlYears = new FormsFramework.Windows.Forms.AdvancedPanel();
			this.cbYearsTo = new DevExpress.XtraEditors.ComboBoxEdit();
			this.cbYearsFrom = new DevExpress.XtraEditors.ComboBoxEdit();
			this.lblYearsTo = new FormsFramework.Windows.Forms.AdvancedLabel();
			this.lblYearsFrom = new FormsFramework.Windows.Forms.AdvancedLabel();
			this.pnlMonth = new FormsFramework.Windows.Forms.AdvancedPanel();
			this.cbMonthYearTo = new DevExpress.XtraEditors.ComboBoxEdit();
			this.cbMonthYearFrom = new DevExpress.XtraEditors.ComboBoxEdit();
			this.cbMonthTo = new DevExpress.XtraEditors.ComboBoxEdit();
			this.cbMonthFrom = new DevExpress.XtraEditors.ComboBoxEdit();
			this.lblMonthTo = new FormsFramework.Windows.Forms.AdvancedLabel();
			this.lblMonthFrom = new FormsFramework.Windows.Forms.AdvancedLabel();
			this.pnlDays = new FormsFramework.Windows.Forms.AdvancedPanel();
			this.dePeriodTo = new DevExpress.XtraEditors.DateEdit();
			this.dePeriodFrom = new DevExpress.XtraEditors.DateEdit();
			this.lblPeriodTo = new FormsFramework.Windows.Forms.AdvancedLabel();
			this.lblPeriodFrom = new FormsFramework.Windows.Forms.AdvancedLabel();
			this.pnlWeeks = new FormsFramework.Windows.Forms.AdvancedPanel();
			this.cbWeeksYearTo = new DevExpress.XtraEditors.ComboBoxEdit();
			this.cbWeeksYearFrom = new DevExpress.XtraEditors.ComboBoxEdit();
			this.cbWeeksTo = new DevExpress.XtraEditors.ComboBoxEdit();
			this.cbWeeksFrom = new DevExpress.XtraEditors.ComboBoxEdit();
			this.lblWeeksTo = new FormsFramework.Windows.Forms.AdvancedLabel();
			this.lblWeeksFrom = new FormsFramework.Windows.Forms.AdvancedLabel();
			this.pnlQuarters = new FormsFramework.Windows.Forms.AdvancedPanel();
			this.cbQuartersYearTo = new DevExpress.XtraEditors.ComboBoxEdit();
			this.cbQuartersYearFrom = new DevExpress.XtraEditors.ComboBoxEdit();
			this.cbQuartersTo = new DevExpress.XtraEditors.ComboBoxEdit();
			this.cbQuartersFrom = new DevExpress.XtraEditors.ComboBoxEdit();
			this.lblQuartersTo = new FormsFramework.Windows.Forms.AdvancedLabel();
			this.lblQuartersFrom = new FormsFramework.Windows.Forms.AdvancedLabel();
			this.cbPeriodYMD = new DevExpress.XtraEditors.ComboBoxEdit();
			this.cbLastYMD = new DevExpress.XtraEditors.ComboBoxEdit();
			this.seLastLast = new DevExpress.XtraEditors.SpinEdit();
			this.lblLastMode = new FormsFramework.Windows.Forms.AdvancedLabel();
			this.chbPeriodFixed = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
			this.chbPeriodFloating = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
			this.lblParentChildLevels = new FormsFramework.Windows.Forms.AdvancedLabel();
			this.clbParentChildLevels = new FormsFramework.Windows.Forms.Editors.AdvancedCheckedListBox();
			((System.ComponentModel.ISupportInitialize)(this.ceLastInclusive.Properties)).BeginInit();
			this.pnlYears.BeginInit();
			this.pnlYears.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cbYearsTo.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbYearsFrom.Properties)).BeginInit();
			this.pnlMonth.BeginInit();
			this.pnlMonth.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cbMonthYearTo.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbMonthYearFrom.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbMonthTo.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbMonthFrom.Properties)).BeginInit();
			this.pnlDays.BeginInit();
			this.pnlDays.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dePeriodTo.Properties.VistaTimeProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dePeriodTo.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dePeriodFrom.Properties.VistaTimeProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dePeriodFrom.Properties)).BeginInit();
			this.pnlWeeks.BeginInit();
			this.pnlWeeks.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cbWeeksYearTo.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbWeeksYearFrom.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbWeeksTo.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbWeeksFrom.Properties)).BeginInit();
			this.pnlQuarters.BeginInit();
			this.pnlQuarters.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cbQuartersYearTo.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbQuartersYearFrom.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbQuartersTo.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbQuartersFrom.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbPeriodYMD.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbLastYMD.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.seLastLast.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chbPeriodFixed.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chbPeriodFloating.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.clbParentChildLevels)).BeginInit();
			this.SuspendLayout();
			// 
			// lblLastLastYMD
			// 
			this.lblLastLastYMD.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblLastLastYMD.IsResourceIDCustom = false;
			this.lblLastLastYMD.Location = new System.Drawing.Point(162, 154);
			this.lblLastLastYMD.Name = "_lblLastLastYMD";
			this.lblLastLastYMD.Reference = null;
			this.lblLastLastYMD.ResourceID = "DateRangeUC_lblPeriodTo_Text";
			this.lblLastLastYMD.Size = new System.Drawing.Size(48, 16);
			this.lblLastLastYMD.TabIndex = 9;
			this.lblLastLastYMD.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// ceLastInclusive
			// 
			this.ceLastInclusive.EditValue = true;
			this.ceLastInclusive.Location = new System.Drawing.Point(216, 153);
			this.ceLastInclusive.Name = "_ceLastInclusive";
			this.ceLastInclusive.Properties.Caption = "";
			this.ceLastInclusive.Size = new System.Drawing.Size(128, 19);
			this.ceLastInclusive.TabIndex = 10;
			this.ceLastInclusive.EditValueChanged += new System.EventHandler(this.LevelOnSelectIndexChanged);
			// 
			// lblLastLast
			// 
			this.lblLastLast.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblLastLast.IsResourceIDCustom = false;
			this.lblLastLast.Location = new System.Drawing.Point(30, 154);
			this.lblLastLast.Name = "_lblLastLast";
			this.lblLastLast.Reference = null;
			this.lblLastLast.ResourceID = "DateRangeUC_lblLastLast_Text";
			this.lblLastLast.Size = new System.Drawing.Size(64, 16);
			this.lblLastLast.TabIndex = 7;
			// 
			// lblLastYMD
			// 
			this.lblLastYMD.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblLastYMD.IsResourceIDCustom = false;
			this.lblLastYMD.Location = new System.Drawing.Point(30, 128);
			this.lblLastYMD.Name = "_lblLastYMD";
			this.lblLastYMD.Reference = null;
			this.lblLastYMD.ResourceID = "DateRangeUC_lblLastYMD_Text";
			this.lblLastYMD.Size = new System.Drawing.Size(64, 16);
			this.lblLastYMD.TabIndex = 5;
			// 
			// lblPeriodYMD
			// 
			this.lblPeriodYMD.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblPeriodYMD.IsResourceIDCustom = false;
			this.lblPeriodYMD.Location = new System.Drawing.Point(30, 36);
			this.lblPeriodYMD.Name = "_lblPeriodYMD";
			this.lblPeriodYMD.Reference = null;
			this.lblPeriodYMD.ResourceID = "DateRangeUC_lblPeriodYMD_Text";
			this.lblPeriodYMD.Size = new System.Drawing.Size(64, 16);
			this.lblPeriodYMD.TabIndex = 1;
			// 
			// pnlYears
			// 
			this.pnlYears.Controls.Add(this.cbYearsTo);
			this.pnlYears.Controls.Add(this.cbYearsFrom);
			this.pnlYears.Controls.Add(this.lblYearsTo);
			this.pnlYears.Controls.Add(this.lblYearsFrom);
			this.pnlYears.Location = new System.Drawing.Point(0, 59);
			this.pnlYears.Name = "_pnlYears";
			this.pnlYears.Size = new System.Drawing.Size(358, 24);
			this.pnlYears.TabIndex = 3;
			// 
			// cbYearsTo
			// 
			this.cbYearsTo.EditValue = "";
			this.cbYearsTo.Location = new System.Drawing.Point(216, 0);
			this.cbYearsTo.Name = "_cbYearsTo";
			this.cbYearsTo.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.cbYearsTo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbYearsTo.Properties.Mask.EditMask = "0000";
			this.cbYearsTo.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Simple;
			this.cbYearsTo.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.cbYearsTo.Properties.MaxLength = 4;
			this.cbYearsTo.Size = new System.Drawing.Size(80, 20);
			this.cbYearsTo.TabIndex = 3;
			this.cbYearsTo.EditValueChanged += new System.EventHandler(this.LevelOnSelectIndexChanged);
			// 
			// cbYearsFrom
			// 
			this.cbYearsFrom.EditValue = "";
			this.cbYearsFrom.Location = new System.Drawing.Point(100, 0);
			this.cbYearsFrom.Name = "_cbYearsFrom";
			this.cbYearsFrom.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.cbYearsFrom.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbYearsFrom.Properties.Mask.EditMask = "0000";
			this.cbYearsFrom.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Simple;
			this.cbYearsFrom.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.cbYearsFrom.Properties.MaxLength = 4;
			this.cbYearsFrom.Size = new System.Drawing.Size(80, 20);
			this.cbYearsFrom.TabIndex = 1;
			this.cbYearsFrom.EditValueChanged += new System.EventHandler(this.LevelOnSelectIndexChanged);
			// 
			// lblYearsTo
			// 
			this.lblYearsTo.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblYearsTo.IsResourceIDCustom = false;
			this.lblYearsTo.Location = new System.Drawing.Point(186, 2);
			this.lblYearsTo.Name = "_lblYearsTo";
			this.lblYearsTo.Reference = null;
			this.lblYearsTo.ResourceID = "DateRangeUC_lblPeriodTo_Text";
			this.lblYearsTo.Size = new System.Drawing.Size(24, 16);
			this.lblYearsTo.TabIndex = 2;
			this.lblYearsTo.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lblYearsFrom
			// 
			this.lblYearsFrom.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblYearsFrom.IsResourceIDCustom = false;
			this.lblYearsFrom.Location = new System.Drawing.Point(30, 2);
			this.lblYearsFrom.Name = "_lblYearsFrom";
			this.lblYearsFrom.Reference = null;
			this.lblYearsFrom.ResourceID = "DateRangeUC_lblPeriodFrom_Text";
			this.lblYearsFrom.Size = new System.Drawing.Size(64, 16);
			this.lblYearsFrom.TabIndex = 0;
			// 
			// pnlMonth
			// 
			this.pnlMonth.Controls.Add(this.cbMonthYearTo);
			this.pnlMonth.Controls.Add(this.cbMonthYearFrom);
			this.pnlMonth.Controls.Add(this.cbMonthTo);
			this.pnlMonth.Controls.Add(this.cbMonthFrom);
			this.pnlMonth.Controls.Add(this.lblMonthTo);
			this.pnlMonth.Controls.Add(this.lblMonthFrom);
			this.pnlMonth.Location = new System.Drawing.Point(0, 59);
			this.pnlMonth.Name = "_pnlMonth";
			this.pnlMonth.Size = new System.Drawing.Size(358, 24);
			this.pnlMonth.TabIndex = 3;
			this.pnlMonth.Visible = false;
			// 
			// cbMonthYearTo
			// 
			this.cbMonthYearTo.EditValue = "";
			this.cbMonthYearTo.Location = new System.Drawing.Point(266, 0);
			this.cbMonthYearTo.Name = "_cbMonthYearTo";
			this.cbMonthYearTo.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.cbMonthYearTo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbMonthYearTo.Properties.Mask.EditMask = "0000";
			this.cbMonthYearTo.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Simple;
			this.cbMonthYearTo.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.cbMonthYearTo.Properties.MaxLength = 4;
			this.cbMonthYearTo.Size = new System.Drawing.Size(50, 20);
			this.cbMonthYearTo.TabIndex = 5;
			this.cbMonthYearTo.EditValueChanged += new System.EventHandler(this.LevelOnSelectIndexChanged);
			// 
			// cbMonthYearFrom
			// 
			this.cbMonthYearFrom.EditValue = "";
			this.cbMonthYearFrom.Location = new System.Drawing.Point(140, 0);
			this.cbMonthYearFrom.Name = "_cbMonthYearFrom";
			this.cbMonthYearFrom.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.cbMonthYearFrom.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbMonthYearFrom.Properties.Mask.EditMask = "0000";
			this.cbMonthYearFrom.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Simple;
			this.cbMonthYearFrom.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.cbMonthYearFrom.Properties.MaxLength = 4;
			this.cbMonthYearFrom.Size = new System.Drawing.Size(50, 20);
			this.cbMonthYearFrom.TabIndex = 2;
			this.cbMonthYearFrom.EditValueChanged += new System.EventHandler(this.LevelOnSelectIndexChanged);
			// 
			// cbMonthTo
			// 
			this.cbMonthTo.EditValue = "";
			this.cbMonthTo.Location = new System.Drawing.Point(226, 0);
			this.cbMonthTo.Name = "_cbMonthTo";
			this.cbMonthTo.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.cbMonthTo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbMonthTo.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cbMonthTo.Size = new System.Drawing.Size(40, 20);
			this.cbMonthTo.TabIndex = 4;
			this.cbMonthTo.EditValueChanged += new System.EventHandler(this.LevelOnSelectIndexChanged);
			// 
			// cbMonthFrom
			// 
			this.cbMonthFrom.EditValue = "";
			this.cbMonthFrom.Location = new System.Drawing.Point(100, 0);
			this.cbMonthFrom.Name = "_cbMonthFrom";
			this.cbMonthFrom.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.cbMonthFrom.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbMonthFrom.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cbMonthFrom.Size = new System.Drawing.Size(40, 20);
			this.cbMonthFrom.TabIndex = 1;
			this.cbMonthFrom.EditValueChanged += new System.EventHandler(this.LevelOnSelectIndexChanged);
			// 
			// lblMonthTo
			// 
			this.lblMonthTo.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblMonthTo.IsResourceIDCustom = false;
			this.lblMonthTo.Location = new System.Drawing.Point(196, 2);
			this.lblMonthTo.Name = "_lblMonthTo";
			this.lblMonthTo.Reference = null;
			this.lblMonthTo.ResourceID = "DateRangeUC_lblPeriodTo_Text";
			this.lblMonthTo.Size = new System.Drawing.Size(24, 16);
			this.lblMonthTo.TabIndex = 3;
			this.lblMonthTo.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lblMonthFrom
			// 
			this.lblMonthFrom.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblMonthFrom.IsResourceIDCustom = false;
			this.lblMonthFrom.Location = new System.Drawing.Point(30, 2);
			this.lblMonthFrom.Name = "_lblMonthFrom";
			this.lblMonthFrom.Reference = null;
			this.lblMonthFrom.ResourceID = "DateRangeUC_lblPeriodFrom_Text";
			this.lblMonthFrom.Size = new System.Drawing.Size(64, 16);
			this.lblMonthFrom.TabIndex = 0;
			// 
			// pnlDays
			// 
			this.pnlDays.Controls.Add(this.dePeriodTo);
			this.pnlDays.Controls.Add(this.dePeriodFrom);
			this.pnlDays.Controls.Add(this.lblPeriodTo);
			this.pnlDays.Controls.Add(this.lblPeriodFrom);
			this.pnlDays.Location = new System.Drawing.Point(0, 59);
			this.pnlDays.Name = "_pnlDays";
			this.pnlDays.Size = new System.Drawing.Size(358, 24);
			this.pnlDays.TabIndex = 3;
			// 
			// dePeriodTo
			// 
			this.dePeriodTo.EditValue = null;
			this.dePeriodTo.Location = new System.Drawing.Point(216, 0);
			this.dePeriodTo.Name = "_dePeriodTo";
			this.dePeriodTo.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
			this.dePeriodTo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.dePeriodTo.Properties.ShowToday = false;
			this.dePeriodTo.Properties.ShowWeekNumbers = true;
			this.dePeriodTo.Properties.VistaDisplayMode = DevExpress.Utils.DefaultBoolean.True;
			this.dePeriodTo.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.dePeriodTo.Size = new System.Drawing.Size(80, 20);
			this.dePeriodTo.TabIndex = 3;
			this.dePeriodTo.EditValueChanged += new System.EventHandler(this.LevelOnSelectIndexChanged);
			// 
			// dePeriodFrom
			// 
			this.dePeriodFrom.EditValue = null;
			this.dePeriodFrom.Location = new System.Drawing.Point(100, 0);
			this.dePeriodFrom.Name = "_dePeriodFrom";
			this.dePeriodFrom.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
			this.dePeriodFrom.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.dePeriodFrom.Properties.ShowToday = false;
			this.dePeriodFrom.Properties.ShowWeekNumbers = true;
			this.dePeriodFrom.Properties.VistaDisplayMode = DevExpress.Utils.DefaultBoolean.True;
			this.dePeriodFrom.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.dePeriodFrom.Size = new System.Drawing.Size(80, 20);
			this.dePeriodFrom.TabIndex = 1;
			this.dePeriodFrom.EditValueChanged += new System.EventHandler(this.LevelOnSelectIndexChanged);
			// 
			// lblPeriodTo
			// 
			this.lblPeriodTo.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblPeriodTo.IsResourceIDCustom = false;
			this.lblPeriodTo.Location = new System.Drawing.Point(186, 2);
			this.lblPeriodTo.Name = "_lblPeriodTo";
			this.lblPeriodTo.Reference = null;
			this.lblPeriodTo.ResourceID = "DateRangeUC_lblPeriodTo_Text";
			this.lblPeriodTo.Size = new System.Drawing.Size(24, 16);
			this.lblPeriodTo.TabIndex = 2;
			this.lblPeriodTo.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lblPeriodFrom
			// 
			this.lblPeriodFrom.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblPeriodFrom.IsResourceIDCustom = false;
			this.lblPeriodFrom.Location = new System.Drawing.Point(30, 2);
			this.lblPeriodFrom.Name = "_lblPeriodFrom";
			this.lblPeriodFrom.Reference = null;
			this.lblPeriodFrom.ResourceID = "DateRangeUC_lblPeriodFrom_Text";
			this.lblPeriodFrom.Size = new System.Drawing.Size(64, 16);
			this.lblPeriodFrom.TabIndex = 0;
			// 
			// pnlWeeks
			// 
			this.pnlWeeks.Controls.Add(this.cbWeeksYearTo);
			this.pnlWeeks.Controls.Add(this.cbWeeksYearFrom);
			this.pnlWeeks.Controls.Add(this.cbWeeksTo);
			this.pnlWeeks.Controls.Add(this.cbWeeksFrom);
			this.pnlWeeks.Controls.Add(this.lblWeeksTo);
			this.pnlWeeks.Controls.Add(this.lblWeeksFrom);
			this.pnlWeeks.Location = new System.Drawing.Point(0, 59);
			this.pnlWeeks.Name = "_pnlWeeks";
			this.pnlWeeks.Size = new System.Drawing.Size(358, 24);
			this.pnlWeeks.TabIndex = 3;
			this.pnlWeeks.Visible = false;
			// 
			// cbWeeksYearTo
			// 
			this.cbWeeksYearTo.EditValue = "";
			this.cbWeeksYearTo.Location = new System.Drawing.Point(266, 0);
			this.cbWeeksYearTo.Name = "_cbWeeksYearTo";
			this.cbWeeksYearTo.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.cbWeeksYearTo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbWeeksYearTo.Properties.Mask.EditMask = "0000";
			this.cbWeeksYearTo.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Simple;
			this.cbWeeksYearTo.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.cbWeeksYearTo.Properties.MaxLength = 4;
			this.cbWeeksYearTo.Size = new System.Drawing.Size(50, 20);
			this.cbWeeksYearTo.TabIndex = 5;
			this.cbWeeksYearTo.EditValueChanged += new System.EventHandler(this.LevelOnSelectIndexChanged);
			// 
			// cbWeeksYearFrom
			// 
			this.cbWeeksYearFrom.EditValue = "";
			this.cbWeeksYearFrom.Location = new System.Drawing.Point(140, 0);
			this.cbWeeksYearFrom.Name = "_cbWeeksYearFrom";
			this.cbWeeksYearFrom.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.cbWeeksYearFrom.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbWeeksYearFrom.Properties.Mask.EditMask = "0000";
			this.cbWeeksYearFrom.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Simple;
			this.cbWeeksYearFrom.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.cbWeeksYearFrom.Properties.MaxLength = 4;
			this.cbWeeksYearFrom.Size = new System.Drawing.Size(50, 20);
			this.cbWeeksYearFrom.TabIndex = 2;
			this.cbWeeksYearFrom.EditValueChanged += new System.EventHandler(this.LevelOnSelectIndexChanged);
			// 
			// cbWeeksTo
			// 
			this.cbWeeksTo.EditValue = "";
			this.cbWeeksTo.Location = new System.Drawing.Point(226, 0);
			this.cbWeeksTo.Name = "_cbWeeksTo";
			this.cbWeeksTo.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.cbWeeksTo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbWeeksTo.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cbWeeksTo.Size = new System.Drawing.Size(40, 20);
			this.cbWeeksTo.TabIndex = 4;
			this.cbWeeksTo.EditValueChanged += new System.EventHandler(this.LevelOnSelectIndexChanged);
			// 
			// cbWeeksFrom
			// 
			this.cbWeeksFrom.EditValue = "";
			this.cbWeeksFrom.Location = new System.Drawing.Point(100, 0);
			this.cbWeeksFrom.Name = "_cbWeeksFrom";
			this.cbWeeksFrom.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.cbWeeksFrom.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbWeeksFrom.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cbWeeksFrom.Size = new System.Drawing.Size(40, 20);
			this.cbWeeksFrom.TabIndex = 1;
			this.cbWeeksFrom.EditValueChanged += new System.EventHandler(this.LevelOnSelectIndexChanged);
			// 
			// lblWeeksTo
			// 
			this.lblWeeksTo.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblWeeksTo.IsResourceIDCustom = false;
			this.lblWeeksTo.Location = new System.Drawing.Point(196, 2);
			this.lblWeeksTo.Name = "_lblWeeksTo";
			this.lblWeeksTo.Reference = null;
			this.lblWeeksTo.ResourceID = "DateRangeUC_lblPeriodTo_Text";
			this.lblWeeksTo.Size = new System.Drawing.Size(24, 16);
			this.lblWeeksTo.TabIndex = 3;
			this.lblWeeksTo.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lblWeeksFrom
			// 
			this.lblWeeksFrom.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblWeeksFrom.IsResourceIDCustom = false;
			this.lblWeeksFrom.Location = new System.Drawing.Point(30, 2);
			this.lblWeeksFrom.Name = "_lblWeeksFrom";
			this.lblWeeksFrom.Reference = null;
			this.lblWeeksFrom.ResourceID = "DateRangeUC_lblPeriodFrom_Text";
			this.lblWeeksFrom.Size = new System.Drawing.Size(64, 16);
			this.lblWeeksFrom.TabIndex = 0;
			// 
			// pnlQuarters
			// 
			this.pnlQuarters.Controls.Add(this.cbQuartersYearTo);
			this.pnlQuarters.Controls.Add(this.cbQuartersYearFrom);
			this.pnlQuarters.Controls.Add(this.cbQuartersTo);
			this.pnlQuarters.Controls.Add(this.cbQuartersFrom);
			this.pnlQuarters.Controls.Add(this.lblQuartersTo);
			this.pnlQuarters.Controls.Add(this.lblQuartersFrom);
			this.pnlQuarters.Location = new System.Drawing.Point(0, 59);
			this.pnlQuarters.Name = "_pnlQuarters";
			this.pnlQuarters.Size = new System.Drawing.Size(358, 24);
			this.pnlQuarters.TabIndex = 3;
			this.pnlQuarters.Visible = false;
			// 
			// cbQuartersYearTo
			// 
			this.cbQuartersYearTo.EditValue = "";
			this.cbQuartersYearTo.Location = new System.Drawing.Point(266, 0);
			this.cbQuartersYearTo.Name = "_cbQuartersYearTo";
			this.cbQuartersYearTo.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.cbQuartersYearTo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbQuartersYearTo.Properties.Mask.EditMask = "0000";
			this.cbQuartersYearTo.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Simple;
			this.cbQuartersYearTo.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.cbQuartersYearTo.Properties.MaxLength = 4;
			this.cbQuartersYearTo.Size = new System.Drawing.Size(50, 20);
			this.cbQuartersYearTo.TabIndex = 5;
			this.cbQuartersYearTo.EditValueChanged += new System.EventHandler(this.LevelOnSelectIndexChanged);
			// 
			// cbQuartersYearFrom
			// 
			this.cbQuartersYearFrom.EditValue = "";
			this.cbQuartersYearFrom.Location = new System.Drawing.Point(140, 0);
			this.cbQuartersYearFrom.Name = "_cbQuartersYearFrom";
			this.cbQuartersYearFrom.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.cbQuartersYearFrom.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbQuartersYearFrom.Properties.Mask.EditMask = "0000";
			this.cbQuartersYearFrom.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Simple;
			this.cbQuartersYearFrom.Properties.Mask.UseMaskAsDisplayFormat = true;
			this.cbQuartersYearFrom.Properties.MaxLength = 4;
			this.cbQuartersYearFrom.Size = new System.Drawing.Size(50, 20);
			this.cbQuartersYearFrom.TabIndex = 2;
			this.cbQuartersYearFrom.EditValueChanged += new System.EventHandler(this.LevelOnSelectIndexChanged);
			// 
			// cbQuartersTo
			// 
			this.cbQuartersTo.EditValue = "";
			this.cbQuartersTo.Location = new System.Drawing.Point(226, 0);
			this.cbQuartersTo.Name = "_cbQuartersTo";
			this.cbQuartersTo.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.cbQuartersTo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbQuartersTo.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cbQuartersTo.Size = new System.Drawing.Size(40, 20);
			this.cbQuartersTo.TabIndex = 4;
			this.cbQuartersTo.EditValueChanged += new System.EventHandler(this.LevelOnSelectIndexChanged);
			// 
			// cbQuartersFrom
			// 
			this.cbQuartersFrom.EditValue = "";
			this.cbQuartersFrom.Location = new System.Drawing.Point(100, 0);
			this.cbQuartersFrom.Name = "_cbQuartersFrom";
			this.cbQuartersFrom.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.cbQuartersFrom.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbQuartersFrom.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cbQuartersFrom.Size = new System.Drawing.Size(40, 20);
			this.cbQuartersFrom.TabIndex = 1;
			this.cbQuartersFrom.EditValueChanged += new System.EventHandler(this.LevelOnSelectIndexChanged);
			// 
			// lblQuartersTo
			// 
			this.lblQuartersTo.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblQuartersTo.IsResourceIDCustom = false;
			this.lblQuartersTo.Location = new System.Drawing.Point(196, 2);
			this.lblQuartersTo.Name = "_lblQuartersTo";
			this.lblQuartersTo.Reference = null;
			this.lblQuartersTo.ResourceID = "DateRangeUC_lblPeriodTo_Text";
			this.lblQuartersTo.Size = new System.Drawing.Size(24, 16);
			this.lblQuartersTo.TabIndex = 3;
			this.lblQuartersTo.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lblQuartersFrom
			// 
			this.lblQuartersFrom.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblQuartersFrom.IsResourceIDCustom = false;
			this.lblQuartersFrom.Location = new System.Drawing.Point(30, 2);
			this.lblQuartersFrom.Name = "_lblQuartersFrom";
			this.lblQuartersFrom.Reference = null;
			this.lblQuartersFrom.ResourceID = "DateRangeUC_lblPeriodFrom_Text";
			this.lblQuartersFrom.Size = new System.Drawing.Size(64, 16);
			this.lblQuartersFrom.TabIndex = 0;
			// 
			// cbPeriodYMD
			// 
			this.cbPeriodYMD.EditValue = "";
			this.cbPeriodYMD.Location = new System.Drawing.Point(100, 34);
			this.cbPeriodYMD.Name = "_cbPeriodYMD";
			this.cbPeriodYMD.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.cbPeriodYMD.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbPeriodYMD.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cbPeriodYMD.Size = new System.Drawing.Size(80, 20);
			this.cbPeriodYMD.TabIndex = 2;
			this.cbPeriodYMD.EditValueChanged += new System.EventHandler(this.LevelOnSelectIndexChanged);
			// 
			// cbLastYMD
			// 
			this.cbLastYMD.EditValue = "";
			this.cbLastYMD.Location = new System.Drawing.Point(100, 126);
			this.cbLastYMD.Name = "_cbLastYMD";
			this.cbLastYMD.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.cbLastYMD.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbLastYMD.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cbLastYMD.Size = new System.Drawing.Size(80, 20);
			this.cbLastYMD.TabIndex = 6;
			this.cbLastYMD.EditValueChanged += new System.EventHandler(this.LevelOnSelectIndexChanged);
			// 
			// seLastLast
			// 
			this.seLastLast.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.seLastLast.Location = new System.Drawing.Point(100, 152);
			this.seLastLast.Name = "_seLastLast";
			this.seLastLast.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.seLastLast.Properties.Appearance.Options.UseTextOptions = true;
			this.seLastLast.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.seLastLast.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.seLastLast.Properties.IsFloatValue = false;
			this.seLastLast.Properties.Mask.EditMask = "N00";
			this.seLastLast.Properties.MaxValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.seLastLast.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.seLastLast.Size = new System.Drawing.Size(56, 20);
			this.seLastLast.TabIndex = 8;
			this.seLastLast.EditValueChanged += new System.EventHandler(this.LevelOnSelectIndexChanged);
			// 
			// lblLastMode
			// 
			this.lblLastMode.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblLastMode.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblLastMode.IsResourceIDCustom = false;
			this.lblLastMode.Location = new System.Drawing.Point(30, 178);
			this.lblLastMode.Name = "_lblLastMode";
			this.lblLastMode.Reference = null;
			this.lblLastMode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblLastMode.ForeColor = System.Drawing.Color.Red;
			this.lblLastMode.Size = new System.Drawing.Size(314, 97);
			this.lblLastMode.TabIndex = 11;
			// 
			// chbPeriodFixed
			// 
			this.chbPeriodFixed.AutoSize = true;
			this.chbPeriodFixed.Location = new System.Drawing.Point(6, 10);
			this.chbPeriodFixed.Name = "_chbPeriodFixed";
			this.chbPeriodFixed.ResourceID = "DateRangeUC_lblPeriod_Text";
			this.chbPeriodFixed.Size = new System.Drawing.Size(140, 19);
			this.chbPeriodFixed.TabIndex = 0;
			this.chbPeriodFixed.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.chbPeriodFixed.Properties.RadioGroupIndex = 1;
			this.chbPeriodFixed.EditValueChanged += new System.EventHandler(this.LevelOnSelectIndexChanged);
			this.chbPeriodFixed.CheckedChanged += new System.EventHandler(this.PeriodOnCheckedChanged);
			// 
			// chbPeriodFloating
			// 
			this.chbPeriodFloating.AutoSize = true;
			this.chbPeriodFloating.Location = new System.Drawing.Point(6, 102);
			this.chbPeriodFloating.Name = "_chbPeriodFloating";
			this.chbPeriodFloating.ResourceID = "DateRangeUC_lblLast_Text";
			this.chbPeriodFloating.Size = new System.Drawing.Size(140, 19);
			this.chbPeriodFloating.TabIndex = 4;
			this.chbPeriodFloating.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.chbPeriodFloating.Properties.RadioGroupIndex = 1;
			this.chbPeriodFloating.EditValueChanged += new System.EventHandler(this.LevelOnSelectIndexChanged);
			this.chbPeriodFloating.CheckedChanged += new System.EventHandler(this.PeriodOnCheckedChanged);
			// 
			// lblParentChildLevels
			// 
			this.lblParentChildLevels.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblParentChildLevels.AutoSize = false;
			this.lblParentChildLevels.Location = new System.Drawing.Point(9, 287);
			this.lblParentChildLevels.Name = "_lblParentChildLevels";
			this.lblParentChildLevels.ResourceID = "DateRangeUC_lblParentChildLevels_Text";
			this.lblParentChildLevels.Size = new System.Drawing.Size(300, 13);
			this.lblParentChildLevels.TabIndex = 12;
			this.lblParentChildLevels.Visible = false;
			// 
			// clbParentChildLevels
			// 
			this.clbParentChildLevels.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.clbParentChildLevels.CheckOnClick = true;
			this.clbParentChildLevels.Location = new System.Drawing.Point(9, 306);
			this.clbParentChildLevels.Name = "_clbParentChildLevels";
			this.clbParentChildLevels.Size = new System.Drawing.Size(332, 110);
			this.clbParentChildLevels.TabIndex = 13;
			this.clbParentChildLevels.HighlightedItemStyle = DevExpress.XtraEditors.HighlightStyle.Skinned;
			this.clbParentChildLevels.Visible = false;
			this.clbParentChildLevels.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.ItemCheck);
			// 
			// DateRangeUC
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lblLastLastYMD);
			this.Controls.Add(this.ceLastInclusive);
			this.Controls.Add(this.lblLastLast);
			this.Controls.Add(this.lblLastYMD);
			this.Controls.Add(this.lblPeriodYMD);
			this.Controls.Add(this.pnlYears);
			this.Controls.Add(this.pnlMonth);
			this.Controls.Add(this.pnlDays);
			this.Controls.Add(this.pnlWeeks);
			this.Controls.Add(this.pnlQuarters);
			this.Controls.Add(this.cbPeriodYMD);
			this.Controls.Add(this.cbLastYMD);
			this.Controls.Add(this.seLastLast);
			this.Controls.Add(this.lblLastMode);
			this.Controls.Add(this.chbPeriodFixed);
			this.Controls.Add(this.chbPeriodFloating);
			this.Controls.Add(this.lblParentChildLevels);
			this.Controls.Add(this.clbParentChildLevels);
			this.MinimumSize = new System.Drawing.Size(350, 425);
			this.Name = "DateRangeUC";
			((System.ComponentModel.ISupportInitialize)(this.ceLastInclusive.Properties)).EndInit();
			this.pnlYears.EndInit();
			this.pnlYears.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.cbYearsTo.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbYearsFrom.Properties)).EndInit();
			this.pnlMonth.EndInit();
			this.pnlMonth.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.cbMonthYearTo.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbMonthYearFrom.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbMonthTo.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbMonthFrom.Properties)).EndInit();
			this.pnlDays.EndInit();
			this.pnlDays.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dePeriodTo.Properties.VistaTimeProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dePeriodTo.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dePeriodFrom.Properties.VistaTimeProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dePeriodFrom.Properties)).EndInit();
			this.pnlWeeks.EndInit();
			this.pnlWeeks.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.cbWeeksYearTo.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbWeeksYearFrom.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbWeeksTo.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbWeeksFrom.Properties)).EndInit();
			this.pnlQuarters.EndInit();
			this.pnlQuarters.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.cbQuartersYearTo.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbQuartersYearFrom.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbQuartersTo.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbQuartersFrom.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbPeriodYMD.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbLastYMD.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.seLastLast.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chbPeriodFixed.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chbPeriodFloating.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.clbParentChildLevels)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
