/*
 * Shows a dialog that defines a calculated OLAP member as Aggregate, Sum or Avg of a measure over
 * a set of members from one hierarchy, and exposes the result as properties such as MemberName,
 * MDX and Set. The constructor fills the editors and adds a "current measure" entry with an empty
 * ID to the shared measures collection, and Dispose removes it again. Choosing a parent hierarchy
 * reloads the parent members and the member selector. For hierarchies with key range levels it
 * also shows a choice between a tree selection and a date range. Save checks the mandatory fields,
 * a non-empty set and a unique name, then closes with OK so the caller can read the properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using FrameworkBase.Collections;
using FrameworkBase.Utils;

using FormsFramework;
using FormsFramework.Common.Actions;
using FormsFramework.Common.EventArguments;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;
using FormsFramework.Windows.Forms.Editors;

using OlapFramework;
using OlapFramework.Business.CalculatedMembers;
using OlapFramework.Common;
using OlapFramework.Olap;
using OlapFramework.Olap.MDX;
using OlapFramework.Olap.MDX.Configuration;
using OlapFramework.Olap.Metadata;

using OlapFormsFramework.Windows.Forms;

using LorsaZo.Olap.Designer;
using LorsaZo.Olap.MemberEdit;
using LorsaZo.Olap.Selector;

namespace LorsaZo.Windows.Forms.CalculatedMembers
{
	/// <summary>
	/// Kalkulace OverSet
	/// </summary>
	public class CalculatedMemberFunctionOverSetForm : AdvancedForm
	{
		/// <summary>
		/// Used only by MemberExists to detect a name clash; the narrower calculatedMembers
		/// collection goes to the selector hierarchy instead.
		/// </summary>
		private readonly SelectorCalculatedMemberCollection calculatedMembersAll;
		/// <summary>
		/// True only after the Back command; Back and Cancel both close with DialogResult.Cancel,
		/// so the caller reads this flag to tell them apart.
		/// </summary>
		private bool back = false;
		private readonly SelectorCalculatedMemberCollection calculatedMembers;
		/// <summary>
		/// Makes sure the incoming sourceSet is loaded into the controls only on the first
		/// hierarchy change after construction; later hierarchy changes bind empty selectors.
		/// </summary>
		private bool sourceSetAccept = true;
		private readonly OlapDimensionCollectionBase dimensions;
		private readonly string id;
		private readonly bool isNew;
		/// <summary>
		/// Indexed by hierarchy ID whenever the parent hierarchy changes, so every selectable
		/// hierarchy needs an entry or the lookup throws KeyNotFoundException.
		/// </summary>
		private readonly Dictionary<string, int> maxLevelNumbers;
		private readonly OlapMeasureCollectionBase measures;
		/// <summary>
		/// Becomes true once the user edits the name, which stops MemberNameChangedSet from
		/// overwriting it with a generated default.
		/// </summary>
		private bool memberNameChange = false;
		/// <summary>
		/// Raised while MemberNameChangedSet writes the name, so the resulting TextChanged is not
		/// counted as a user edit.
		/// </summary>
		private bool memberNameEventsBlock = false;
		private readonly OlapMemberTypeEnum memberType;
		/// <summary>
		/// The constructor value decides how sourceSet is restored (tree or key range); the
		/// SelectionKind getter later overwrites it with the current radio choice.
		/// </summary>
		private SelectionKindEnum selectionKind = SelectionKindEnum.skTree;
		private XmlNode sourceSet;
		/// <summary>
		/// Lazily built XML for the Set property; null until Set is first read.
		/// </summary>
		private XmlNode set;
		private readonly string uniqueId;
		private bool viewOnly = false;

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="aDimensions">Dimenze</param>
		/// <param name="aMeasures">Měřítka</param>
		/// <param name="aAllCalculatedMembers">Všechny definice</param>
		/// <param name="aCalculatedMembers">Definice členů aktuálního modelu</param>
		/// <param name="aSelectionKind">Způsob výběru</param>
		/// <param name="aSet">Výraz v X-tagu</param>
		/// <param name="aMaxLevelNumbers">Maximální úrovně hierarchií</param>
		/// <param name="aUniqueID">Jedinečný identifikátor definice</param>
		/// <param name="aID">ID prvku</param>
		/// <param name="aMemberType">Typ prvku</param>
		/// <param name="aIsNew">Příznak nové definice</param>
		public CalculatedMemberFunctionOverSetForm(OlapDimensionCollectionBase aDimensions, OlapMeasureCollectionBase aMeasures, SelectorCalculatedMemberCollection aAllCalculatedMembers, SelectorCalculatedMemberCollection aCalculatedMembers, SelectionKindEnum aSelectionKind, XmlNode aSet, Dictionary<string, int> aMaxLevelNumbers, string aUniqueID, string aID, OlapMemberTypeEnum aMemberType, bool aIsNew)
		{
			// Nastavení hodnot atributů
			dimensions = aDimensions;
			measures = aMeasures;
			calculatedMembersAll = aAllCalculatedMembers;
			calculatedMembers = aCalculatedMembers;
			selectionKind = aSelectionKind;
			sourceSet = aSet;
			maxLevelNumbers = aMaxLevelNumbers;
			uniqueId = aUniqueID;
			id = aID;
			memberType = aMemberType;
			isNew = aIsNew;
			// Inicializace komponenty
			InitializeComponent();
			// Prvky
			_rgKind.Properties.Items.Add(new RadioGroupItem(null, ResourceUtils.StringGet("CalculatedMemberFunctionOverSetForm_SelectionKind_DateRange", ResourceAssembly)));
			// Item order matters: index 0 is the date range and index 1 is the tree, and every
			// other SelectedIndex check in the form relies on these positions.
			_rgKind.Properties.Items.Add(new RadioGroupItem(null, ResourceUtils.StringGet("CalculatedMemberFunctionOverSetForm_SelectionKind_Tree", ResourceAssembly)));
			// Ovladací prvky
			MandatoryControlsPrepare(new Control[] { _txtMemberName, _oeParentHierarchy, _cbFunction, _oeMeasure });
			// Tlačítka
			_apMain.ConfigurationFile = "Windows.Forms.CalculatedMembers.Config."+(isNew ? "CalculatedMemberButtonsNew.xml" : "CalculatedMemberButtonsEdit.xml");
			_apMain.ResourceAssembly = ResourceAssembly;
			_apMain.DataBind();
			_apMain.Actions.Enable("Next", false);
			// Hierarchie
			_oeParentHierarchy.DataInit(aDimensions, OlapEditMode.oemHierarchies);
			// Funkce
			IDictionary hFunctions = new Dictionary<FunctionType, string>();
			// Keyed by FunctionType, so the combo's EditValue is a FunctionType and the Function
			// getter can cast it directly.
			hFunctions.Add(FunctionType.ftAggregate, ResourceUtils.StringGet(FunctionType.ftAggregate));
			hFunctions.Add(FunctionType.ftSum, ResourceUtils.StringGet(FunctionType.ftSum));
			hFunctions.Add(FunctionType.ftAverage, ResourceUtils.StringGet(FunctionType.ftAverage));
			_cbFunction.Properties.DataSource = hFunctions;
			_cbFunction.Properties.DataBind();
			// Měřítka
			OlapMeasureObjectBase hMeasure = new DesignerMeasureObject(string.Empty, StringGet("CalculatedMemberFunctionOverSetForm_CurrentMeasure"));
			hMeasure.MeasureType = OlapMeasureType.mtCalculated;
			((NameValueCollectionEx) measures).Add(string.Empty, hMeasure);
			_oeMeasure.DataInit(measures, OlapEditMode.oemMeasures);
			// Formát textu
			_cbFormatString.Properties.DataSource = CalculatedMemberFormats.FormatsGet();
			_cbFormatString.Properties.DataBind();
			// Editace
			if (aIsNew)
			{
				// Funkce
				_cbFunction.SelectedIndex = 0;
				// Měřítko (current member)
				_oeMeasure.SelectedItem = hMeasure;
				// Formát textu
				_cbFormatString.EditValue = "Standard";
			}
			// Tlačítka
			MemberEnabledSet();
			// Výchozí tlačítka
			AcceptButton = _apMain.AcceptButton;
			CancelButton = _apMain.CancelButton;
		}

		/// <summary>
		/// Rozhodnutí povoleného tlačítka
		/// </summary>
		private void MemberEnabledSet()
		{
			// Save is enabled in tree mode (index 1) or when the date range control allows it;
			// with index 0 and an incomplete range, e.g. a missing bound, Save stays disabled.
			_apMain.Actions.Enable(FixedCommand.Save, _rgKind.SelectedIndex!=0 || _drDateRange.ActionSaveEnable());
		}

		/// <summary>
		/// Reakce na stisk tlačítka v panelu
		/// </summary>
		/// <param name="e">Parametry události</param>
		/// <returns>Vstupní parametry jsou nezměnitelné</returns>
		private object _apMain_EventButtonClick(EventArgsCustomButtonClick e)
		{
			if (e.CommandKey.Equals("Back"))
			{
				back = true;
				DialogResult = DialogResult.Cancel;
				Close();
			}
			else if (e.CommandKey.Equals(FixedCommand.Save))
			{
				// Read-only mode skips validation. Otherwise the checks short-circuit in order, so
				// a missing mandatory field is reported before an empty set, and an empty set
				// before a duplicate name.
				if (viewOnly || (MandatoryControlsCheck() && SetCheck() && MemberExists() == false))
				{
					DialogResult = DialogResult.OK;
					Close();
				}
			}
			else if (e.CommandKey.Equals(FixedCommand.Cancel))
			{
				back = false;
				DialogResult = DialogResult.Cancel;
				Close();
			}
			// Nothing is returned to the action panel.
			return null;
		}

		/// <summary>
		/// Set nesmí být prázdný
		/// </summary>
		/// <returns>Vrací true, pokud je vše ok</returns>
		private bool SetCheck()
		{
			bool hReturn = true;
			// Only tree mode is checked here; in date range mode an invalid range has already
			// disabled Save through MemberEnabledSet.
			if (_rgKind.SelectedIndex==1 && _pMemberSelector.SelectedCountGet()<=0)
			{
				hReturn = false;
				AdvancedMessageBox.Show(this, StringGet("CalculatedMemberFunctionOverSetForm_Message_SetNotEmpty"), null, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			return hReturn;
		}

		/// <summary>
		/// Má jméno prvku předdefinovanou hodnotu?
		/// </summary>
		/// <param name="sender">Zdroj události</param>
		/// <param name="e">EventArgs</param>
		private void MemberNameChangedSet(object sender, EventArgs e)
		{
			memberNameEventsBlock = true;
			// A default name is generated only for a new definition the user has not renamed, and
			// only once both a hierarchy and a measure are chosen; it combines the function text
			// with the measure and hierarchy captions.
			if (isNew && !memberNameChange && _oeParentHierarchy.SelectedItem != null && _oeMeasure.SelectedItem != null)
			{
				MemberName = StringGet("CalculatedMemberFunctionOverSetForm_MemberNameDefault_Format", _cbFunction.Text, _oeMeasure.SelectedItem.Caption, _oeParentHierarchy.SelectedItem.Caption);
			}
			memberNameEventsBlock = false;
		}

		/// <summary>
		/// Stisk klávesy ve jménu prvku
		/// </summary>
		/// <param name="sender">Zdroj události</param>
		/// <param name="e">Parametry události</param>
		private void txtMemberName_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Any key press counts as a manual edit, even one that leaves the text unchanged.
			memberNameChange = true;
		}

		/// <summary>
		/// Změna jména prvku
		/// </summary>
		/// <param name="sender">Zdroj události</param>
		/// <param name="e">Parametry události</param>
		private void txtMemberName_TextChanged(object sender, EventArgs e)
		{
			if (!memberNameEventsBlock)
			{
				memberNameChange = true;
			}
		}

		/// <summary>
		/// Změna hierarchie
		/// </summary>
		/// <param name="sender">Zdroj události</param>
		/// <param name="e">Parametry události</param>
		private void oeParentHierarchy_EditValueChanged(object sender, EventArgs e)
		{
			// When nothing is selected, only the Save state is refreshed.
			OlapHierarchyObjectBase hHierarchy = _oeParentHierarchy.SelectedItem as OlapHierarchyObjectBase;
			if (hHierarchy != null)
			{
				// The parent object is cast directly to a dimension because its key range levels
				// serve as fallbacks below.
				OlapDimensionObjectBase hDimension = (OlapDimensionObjectBase) hHierarchy.ParentObject;
				// Nadřazené prvky
				MemberEditElementCollection hMembers = new MemberEditElementCollection(hHierarchy.ConnectionInfo, hHierarchy.Database, hHierarchy.Cube, hHierarchy.Dimension, hHierarchy.ID, null, maxLevelNumbers[hHierarchy.ID]);
				hMembers.Fetch();
				_oeParentMember.DataInit(hMembers, OlapEditMode.oemMemberSelector, maxLevelNumbers[hHierarchy.ID]);
				if (hMembers.Count > 0)
				{
					_oeParentMember.SelectedItem = (MemberEditElementObject) ((IList) hMembers)[0];
				}
				// Výběr prvků
				SelectorHierarchyObject hSelectorHierarchy = new SelectorHierarchyObject(hHierarchy.ConnectionInfo, hHierarchy.Database, hHierarchy.Cube, hHierarchy.Dimension, hHierarchy.ID, hHierarchy.Caption, hHierarchy.HierarchyType, hHierarchy.LevelsGet(), calculatedMembers);
				// A level defined on the hierarchy wins; otherwise the dimension's level is used.
				hSelectorHierarchy.KeyRangeLevelDay = hHierarchy.KeyRangeLevelDay ?? hDimension.KeyRangeLevelDay;
				hSelectorHierarchy.KeyRangeLevelMonth = hHierarchy.KeyRangeLevelMonth ?? hDimension.KeyRangeLevelMonth;
				hSelectorHierarchy.KeyRangeLevelYear = hHierarchy.KeyRangeLevelYear ?? hDimension.KeyRangeLevelYear;
				hSelectorHierarchy.KeyRangeLevelWeek = hHierarchy.KeyRangeLevelWeek ?? hDimension.KeyRangeLevelWeek;
				hSelectorHierarchy.KeyRangeLevelQuarter = hHierarchy.KeyRangeLevelQuarter ?? hDimension.KeyRangeLevelQuarter;
				_pMemberSelector.DataSource = hSelectorHierarchy;
				// A single key range level of any kind is enough to treat the hierarchy as a date
				// hierarchy and offer the date range choice.
				if (hSelectorHierarchy.KeyRangeLevelDay != null || hSelectorHierarchy.KeyRangeLevelMonth != null || hSelectorHierarchy.KeyRangeLevelYear != null || hSelectorHierarchy.KeyRangeLevelWeek != null || hSelectorHierarchy.KeyRangeLevelQuarter != null)
				{
					// Datumová hierarchie
					_pnlKind.Visible = true;
					_drDateRange.DataInit(hSelectorHierarchy);
					if (sourceSetAccept && sourceSet != null)
					{
						if (selectionKind == SelectionKindEnum.skTree)
						{
							SelectionKindSet(SelectionKindEnum.skTree);
							_rgKind.SelectedIndex = 1;
							// The tree selector restores from the parent of the stored node, while
							// the date range control in the other branch receives the node itself.
							_pMemberSelector.ConfigurationSet(sourceSet.ParentNode);
						}
						else if (selectionKind == SelectionKindEnum.skKeyRange)
						{
							SelectionKindSet(SelectionKindEnum.skKeyRange);
							_rgKind.SelectedIndex = 0;
							// The tree is still bound so that switching to tree mode later shows
							// members.
							_pMemberSelector.DataBind();
							_drDateRange.ConfigurationSet(sourceSet);
						}
						sourceSetAccept = false;
					}
					else
					{
						// Without a stored set a date hierarchy starts in tree mode.
						SelectionKindSet(SelectionKindEnum.skTree);
						_rgKind.SelectedIndex = 1;
						_pMemberSelector.DataBind();
					}
				}
				else
				{
					// Non-date hierarchies always use the tree and hide the kind choice.
					SelectionKindSet(SelectionKindEnum.skTree);
					_rgKind.SelectedIndex = 1;
					_pnlKind.Visible = false;
					if (sourceSetAccept && sourceSet != null)
					{
						_pMemberSelector.ConfigurationSet(sourceSet.ParentNode);
						sourceSetAccept = false;
					}
					else
					{
						_pMemberSelector.DataBind();
					}
				}
			}
			MemberEnabledSet();
		}

		/// <summary>
		/// Změna druhu výběru
		/// </summary>
		/// <param name="sender">Zdroj události</param>
		/// <param name="e">Parametry události</param>
		private void _rgKind_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Index 0 maps to key range and every other index to tree, matching the item order set
			// in the constructor.
			SelectionKindSet(_rgKind.SelectedIndex==0 ? SelectionKindEnum.skKeyRange : SelectionKindEnum.skTree);
			_pMemberSelector.FindFormDispose();
		}

		/// <summary>
		/// Změna rozsahu data
		/// </summary>
		/// <param name="sender">Zdroj události</param>
		/// <param name="e">Parametry události</param>
		private void drDateRange_EventEditValueChanged(object sender, EventArgs e)
		{
			MemberEnabledSet();
		}

		/// <summary>
		/// Existuje již takový prvek (se stejným jménem)
		/// </summary>
		/// <returns>Existuje již jméno?</returns>
		private bool MemberExists()
		{
			// The candidate ID is built from the parent member when one is selected, otherwise
			// from the hierarchy, together with the typed name.
			string hId = OlapFrameworkDefs.CALCULATED_MEMBER_ID_GET(!string.IsNullOrEmpty(ParentMember) ? ParentMember : ParentHierarchy, MemberName);
			// If the candidate equals this member's own ID, as when an existing member is saved
			// without renaming, there is no clash; otherwise the utility checks it against all
			// definitions, given uniqueId and memberType.
			return id!=hId && CalculatedMemberUtils.MemberExists(this, calculatedMembersAll, uniqueId, hId, memberType);
		}

		/// <summary>
		/// Typ výběru výrazu
		/// </summary>
		/// <param name="aSelectionKind">Typ výběru</param>
		private void SelectionKindSet(SelectionKindEnum aSelectionKind)
		{
			// Exactly one of the tree selector and the date range control is visible at a time.
			switch (aSelectionKind)
			{
				case SelectionKindEnum.skTree:
					_pMemberSelector.Visible = true;
					_drDateRange.Visible = false;
					break;
				case SelectionKindEnum.skKeyRange:
					_pMemberSelector.Visible = false;
					_drDateRange.Visible = true;
					break;
			}
			MemberEnabledSet();
		}

		/// <summary>
		/// Metoda uvolní prostředky používané objektem
		/// </summary>
		/// <param name="aDisposing">Uvolnit spravované prostředky</param>
		protected override void Dispose(bool aDisposing)
		{
			// Removes the placeholder measure added in the constructor, restoring the shared
			// collection; this happens only on a managed dispose.
			if (aDisposing)
			{
				if (measures != null)
				{
					((NameValueCollectionEx) measures).Remove(string.Empty);
				}
			}
			base.Dispose(aDisposing);
		}

		/// <summary>
		/// Metoda vyvolá událost OnLocationChanged
		/// </summary>
		/// <param name="aEventArgs">Parametry události</param>
		protected override void OnLocationChanged(EventArgs aEventArgs)
		{
			base.OnLocationChanged(aEventArgs);
			// Souřadnice okna
			Rectangle hRectangle = Screen.GetWorkingArea(this);
			// Interval pro umístění vyskakovacího formuláře
			const int IntervalForm = 10;
			// Places the selector's find form beside this form. Example: working area width 1920
			// and Right 1000 give hWidth = 1920 - 1000 - 10 - 366 = 544, so X = 1010 and Y =
			// Location.Y + 220.
			int hWidth = hRectangle.Width - Right - IntervalForm - 366;
			int hLeft = Left - IntervalForm - 366;
			// With no room on either side, the position falls back to (300, 300).
			int hPointX = hWidth > 0 ? Right + IntervalForm : hLeft > 0 ? hLeft : 300;
			int hPointY = hWidth > 0 || hLeft > 0 ? Location.Y + 220 : 300;
			_pMemberSelector.FindFormLocation = new Point(hPointX, hPointY);
		}

		/// <summary>
		/// Zpět
		/// </summary>
		public bool Back
		{
			get { return back; }
		}

		/// <summary>
		/// Jméno prvku
		/// </summary>
		public string MemberName
		{
			get { return _txtMemberName.Text; }
			set { _txtMemberName.Text = value; }
		}

		/// <summary>
		/// MDX výraz funkční definice
		/// </summary>
		public string MDX
		{
			get
			{
				// Tree example: IDs "[A]" and "[B]" with Sum and measure "[M]" give "Sum({[A],
				// [B]}, [M])"; an empty selection yields "{}".
				string hMDX = null;
				string hSet;
				// Reading SelectionKind also stores the current choice into the selectionKind
				// field.
				if (SelectionKind == SelectionKindEnum.skTree)
				{
					IList hValues = _pMemberSelector.SelectedItemsIDGet();
					StringBuilder hStringBuilderSet = new StringBuilder();
					hStringBuilderSet.Append("{");
					bool hFirst = true;
					foreach (string hValue in hValues)
					{
						if (hFirst)
						{
							hFirst = false;
						}
						else
						{
							hStringBuilderSet.Append(", ");
						}
						hStringBuilderSet.Append(hValue);
					}
					hStringBuilderSet.Append("}");
					hSet = hStringBuilderSet.ToString();
				}
				else
				{
					// Výraz setu
					SelectionKeyRangeConfiguration hConfigurationSelectionKeyRange = new SelectionKeyRangeConfiguration(Set);
					hSet = SetInfoBase.SelectionKeyRangeBuild(ParentHierarchy, hConfigurationSelectionKeyRange, null, null, false);
				}
				// Měřítko
				string hMeasure = Measure;
				// Funkce
				switch (Function)
				{
					case FunctionType.ftAggregate:
						hMDX = !string.IsNullOrEmpty(hMeasure) ? string.Format("Aggregate({0}, {1})", hSet, hMeasure) : string.Format("Aggregate({0})", hSet);
						break;
					case FunctionType.ftSum:
						hMDX = !string.IsNullOrEmpty(hMeasure) ? string.Format("Sum({0}, {1})", hSet, hMeasure) : string.Format("Sum({0})", hSet);
						break;
					case FunctionType.ftAverage:
						hMDX = !string.IsNullOrEmpty(hMeasure) ? string.Format("Avg({0}, {1})", hSet, hMeasure) : string.Format("Avg({0})", hSet);
						break;
				}
				// Stays null if Function holds a value other than the three cases above.
				return hMDX;
			}
		}

		/// <summary>
		/// Formátování textu
		/// </summary>
		public string FormatString
		{
			get { return _cbFormatString.EditValue.ToString(); }
			set
			{
				IDictionary hFormatStringsEnumerator = (IDictionary) _cbFormatString.Properties.DataSource;
				// Values that are not keys of the format list fall back to "Standard".
				_cbFormatString.EditValue = hFormatStringsEnumerator.Contains(value) ? value : "Standard";
			}
		}

		/// <summary>
		/// Úroveň hierarchie
		/// </summary>
		public string Level
		{
			get
			{
				OlapHierarchyObjectBase hParentHierarchy = (OlapHierarchyObjectBase) _oeParentHierarchy.SelectedItem;
				// Passes the parent member, which may be null, so the level is worked out from the
				// hierarchy and the optional parent member.
				return CalculatedMemberUtils.LevelGet(hParentHierarchy, _oeParentMember.SelectedItem);
			}
		}

		/// <summary>
		/// Identifikátor hierarchie, do které se prvek vkládá
		/// </summary>
		public string ParentHierarchy
		{
			get { return _oeParentHierarchy.SelectedItem.ID; }
			set
			{
				// Searches every hierarchy of every dimension and selects the first match, which
				// fires the hierarchy change handler; an unknown ID leaves the current selection
				// unchanged.
				foreach (OlapDimensionObjectBase hDimension in dimensions.Values)
				{
					foreach (OlapHierarchyObjectBase hHierarchy in hDimension.Children.Values)
					{
						if (hHierarchy.ID == value)
						{
							_oeParentHierarchy.SelectedItem = hHierarchy;
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Je možnost zadat parentHierarchy?
		/// </summary>
		public bool ParentHierarchyEnabled
		{
			get { return _oeParentHierarchy.Enabled; }
			set { _oeParentHierarchy.Enabled = value; }
		}

		/// <summary>
		/// Identifikátor nadřazeného prvku hierarchie, do které se prvek vkládá; je-li prvek v nejvyšší úrovni vrací se prva hodnota v ParentsGet nebo null
		/// </summary>
		public string ParentMember
		{
			// Null when no parent member is selected, for example when the fetched hierarchy had
			// no members.
			get { return _oeParentMember.SelectedItem!=null ? _oeParentMember.SelectedItem.ID : null; }
			set { CalculatedMemberUtils.ParentMemberSet(value, _oeParentHierarchy.SelectedItem, _oeParentMember, maxLevelNumbers); }
		}

		/// <summary>
		/// Rodiče členů v hierarchiích s uzávorkovanými jmény, kdy každá hierarchie začíná v novém řádku
		/// </summary>
		public string Parents
		{
			get { return _oeParentMember.SelectedItem!=null ? CalculatedMemberUtils.ParentsGet(_oeParentMember.SelectedItem) : null; }
		}

		/// <summary>
		/// Pořadí řešení vzhledem k ostatním kalkulacím
		/// </summary>
		public int SolveOrder
		{
			// The spin edit holds a decimal limited to the range 0 through 32767, so it always
			// fits in an int.
			get { return Convert.ToInt32(_seSolveOrder.EditValue); }
			set { _seSolveOrder.EditValue = value; }
		}

		/// <summary>
		/// Měřítko
		/// </summary>
		public string Measure
		{
			get { return _oeMeasure.SelectedItem.ID; }
			set
			{
				// Selects the first measure with this ID; "" selects the placeholder, and an
				// unknown ID leaves the selection unchanged.
				foreach (OlapMeasureObjectBase hMeasure in measures.Values)
				{
					if (hMeasure.ID == value)
					{
						_oeMeasure.SelectedItem = hMeasure;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Funkce
		/// </summary>
		public FunctionType Function
		{
			get { return (FunctionType) _cbFunction.EditValue; }
			set { _cbFunction.EditValue = value; }
		}

		/// <summary>
		/// Druh výběru
		/// </summary>
		public SelectionKindEnum SelectionKind
		{
			get
			{
				// Index 1 means tree and any other index means key range, including the unselected
				// index -1.
				SelectionKindEnum hSelectionKind = _rgKind.SelectedIndex==1 ? SelectionKindEnum.skTree : SelectionKindEnum.skKeyRange;
				selectionKind = hSelectionKind;
				return hSelectionKind;
			}
		}

		/// <summary>
		/// Množina prvků
		/// </summary>
		public XmlNode Set
		{
			get
			{
				// Built once on first read and cached; later reads return the same node even if
				// the controls have since changed.
				if (set == null)
				{
					// The node belongs to a fresh document and is not appended to it; the selector
					// or the date range control writes its configuration into it.
					XmlDocument doc = new XmlDocument();
					set = doc.CreateElement("Set");
					if (_rgKind.SelectedIndex==1)
					{
						_pMemberSelector.ConfigurationGet(set);
					}
					else
					{
						_drDateRange.ConfigurationGet(set);
					}
				}
				return set;
			}
		}

		/// <summary>
		/// Nastavení vlastnosti pouze na čtení
		/// </summary>
		public bool ViewOnly
		{
			get { return viewOnly; }
			set
			{
				viewOnly = value;
				_txtMemberName.Properties.ReadOnly = viewOnly;
				// The hierarchy stays read-only while ParentHierarchyEnabled is false, even after
				// view-only mode is turned off.
				_oeParentHierarchy.Properties.ReadOnly = !ParentHierarchyEnabled || viewOnly;
				_oeParentMember.Properties.ReadOnly = viewOnly;
				_cbFunction.Properties.ReadOnly = viewOnly;
				_oeMeasure.Properties.ReadOnly = viewOnly;
				_cbFormatString.Properties.ReadOnly = viewOnly;
				_seSolveOrder.Properties.ReadOnly = viewOnly;
				_rgKind.Properties.ReadOnly = viewOnly;
				// The date range control is switched through Enabled because this code sets no
				// ReadOnly flag on it.
				_drDateRange.Enabled = !viewOnly;
				_pMemberSelector.ReadOnly = viewOnly;
			}
		}

		#region Windows Form Designer generated code

		private AdvancedLabel _lblMemberName;
		private AdvancedTextEdit _txtMemberName;
		private AdvancedLabel _lblParentHierarchy;
		private OlapEdit _oeParentHierarchy;
		private AdvancedLabel _lblParentMember;
		private OlapEdit _oeParentMember;
		private AdvancedLabel _lblFunction;
		private AdvancedComboBox _cbFunction;
		private AdvancedLabel _lblMeasure;
		private OlapEdit _oeMeasure;
		private AdvancedLabel _lblFormatString;
		private AdvancedComboBox _cbFormatString;
		private AdvancedLabel _lblSolveOrder;
		private SpinEdit _seSolveOrder;
		private AdvancedGroupControl _gcMemberSelector;
		private AdvancedPanel _pnlKind;
		private RadioGroup _rgKind;
		private AdvancedLabel _lblKind;
		private DateRangeUC _drDateRange;
		private MemberSelector _pMemberSelector;
		private ActionPanel _apMain;

		/// <summary>
		/// Creates and lays out the controls and wires their events; a hierarchy change runs
		/// MemberNameChangedSet before oeParentHierarchy_EditValueChanged, while function and
		/// measure changes only refresh the default name.
		/// </summary>
		private void InitializeComponent()
		{
			this._apMain = new FormsFramework.Windows.Forms.DMC.ActionPanel();
			this._lblMemberName = new FormsFramework.Windows.Forms.AdvancedLabel();
			this._txtMemberName = new FormsFramework.Windows.Forms.Editors.AdvancedTextEdit();
			this._lblParentHierarchy = new FormsFramework.Windows.Forms.AdvancedLabel();
			this._oeParentHierarchy = new OlapFormsFramework.Windows.Forms.OlapEdit();
			this._lblParentMember = new FormsFramework.Windows.Forms.AdvancedLabel();
			this._oeParentMember = new OlapFormsFramework.Windows.Forms.OlapEdit();
			this._lblFunction = new FormsFramework.Windows.Forms.AdvancedLabel();
			this._cbFunction = new FormsFramework.Windows.Forms.Editors.AdvancedComboBox();
			this._lblMeasure = new FormsFramework.Windows.Forms.AdvancedLabel();
			this._oeMeasure = new OlapFormsFramework.Windows.Forms.OlapEdit();
			this._lblFormatString = new FormsFramework.Windows.Forms.AdvancedLabel();
			this._cbFormatString = new FormsFramework.Windows.Forms.Editors.AdvancedComboBox();
			this._lblSolveOrder = new FormsFramework.Windows.Forms.AdvancedLabel();
			this._seSolveOrder = new DevExpress.XtraEditors.SpinEdit();
			this._gcMemberSelector = new FormsFramework.Windows.Forms.AdvancedGroupControl();
			this._pMemberSelector = new LorsaZo.Windows.Forms.MemberSelector();
			this._pnlKind = new FormsFramework.Windows.Forms.AdvancedPanel();
			this._rgKind = new DevExpress.XtraEditors.RadioGroup();
			this._lblKind = new FormsFramework.Windows.Forms.AdvancedLabel();
			this._drDateRange = new LorsaZo.Windows.Forms.DateRangeUC();
			((System.ComponentModel.ISupportInitialize)(this._apMain)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._txtMemberName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._oeParentHierarchy.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._oeParentMember.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._cbFunction.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._oeMeasure.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._cbFormatString.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._seSolveOrder.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._gcMemberSelector)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._pnlKind)).BeginInit();
			this._pnlKind.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._rgKind.Properties)).BeginInit();
			this._drDateRange.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._pMemberSelector)).BeginInit();
			this.SuspendLayout();
			// 
			// _apMain
			// 
			this._apMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._apMain.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._apMain.Location = new System.Drawing.Point(0, 427);
			this._apMain.Name = "_apMain";
			this._apMain.Size = new System.Drawing.Size(380, 39);
			this._apMain.TabIndex = 15;
			this._apMain.EventButtonClick += new FormsFramework.EventHandlerCustomButtonClick(this._apMain_EventButtonClick);
			// 
			// _lblMemberName
			// 
			this._lblMemberName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
			this._lblMemberName.AutoSize = false;
			this._lblMemberName.Location = new System.Drawing.Point(9, 11);
			this._lblMemberName.Name = "_lblMemberName";
			this._lblMemberName.ResourceID = "Common_Caption_MemberName";
			this._lblMemberName.Size = new System.Drawing.Size(130, 13);
			this._lblMemberName.TabIndex = 0;
			// 
			// _txtMemberName
			// 
			this._txtMemberName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._txtMemberName.AutoSize = false;
			this._txtMemberName.Location = new System.Drawing.Point(152, 9);
			this._txtMemberName.Name = "_txtMemberName";
			this._txtMemberName.Size = new System.Drawing.Size(219, 20);
			this._txtMemberName.TabIndex = 1;
			this._txtMemberName.Text = "";
			this._txtMemberName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtMemberName_KeyPress);
			this._txtMemberName.TextChanged += new System.EventHandler(this.txtMemberName_TextChanged);
			// 
			// _lblParentHierarchy
			// 
			this._lblParentHierarchy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
			this._lblParentHierarchy.AutoSize = false;
			this._lblParentHierarchy.Location = new System.Drawing.Point(9, 37);
			this._lblParentHierarchy.Name = "_lblParentHierarchy";
			this._lblParentHierarchy.ResourceID = "Common_Caption_ParentHierarchy";
			this._lblParentHierarchy.Size = new System.Drawing.Size(132, 13);
			this._lblParentHierarchy.TabIndex = 2;
			// 
			// _oeParentHierarchy
			// 
			this._oeParentHierarchy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._oeParentHierarchy.Location = new System.Drawing.Point(152, 35);
			this._oeParentHierarchy.Name = "_oeParentHierarchy";
			this._oeParentHierarchy.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._oeParentHierarchy.Properties.ReadOnly = false;
			this._oeParentHierarchy.Size = new System.Drawing.Size(219, 20);
			this._oeParentHierarchy.TabIndex = 3;
			this._oeParentHierarchy.EditValueChanged += new System.EventHandler(this.MemberNameChangedSet);
			this._oeParentHierarchy.EditValueChanged += new System.EventHandler(this.oeParentHierarchy_EditValueChanged);
			// 
			// _lblParentMember
			// 
			this._lblParentMember.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
			this._lblParentMember.AutoSize = false;
			this._lblParentMember.Location = new System.Drawing.Point(9, 63);
			this._lblParentMember.Name = "_lblParentMember";
			this._lblParentMember.ResourceID = "Common_Caption_ParentMember";
			this._lblParentMember.Size = new System.Drawing.Size(130, 13);
			this._lblParentMember.TabIndex = 4;
			// 
			// _oeParentMember
			// 
			this._oeParentMember.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._oeParentMember.Location = new System.Drawing.Point(152, 61);
			this._oeParentMember.Name = "_oeParentMember";
			this._oeParentMember.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph)});
			this._oeParentMember.Properties.ReadOnly = false;
			this._oeParentMember.Size = new System.Drawing.Size(219, 20);
			this._oeParentMember.TabIndex = 5;
			// 
			// _lblFunction
			// 
			this._lblFunction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
			this._lblFunction.AutoSize = false;
			this._lblFunction.Location = new System.Drawing.Point(9, 89);
			this._lblFunction.Name = "_lblFunction";
			this._lblFunction.ResourceID = "CalculatedMemberFunctionOverSetForm_lblFunction_Text";
			this._lblFunction.Size = new System.Drawing.Size(130, 13);
			this._lblFunction.TabIndex = 6;
			// 
			// _cbFunction
			// 
			this._cbFunction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._cbFunction.AutoSize = false;
			this._cbFunction.EditValue = "";
			this._cbFunction.Location = new System.Drawing.Point(152, 87);
			this._cbFunction.Name = "_cbFunction";
			this._cbFunction.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this._cbFunction.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._cbFunction.Properties.DataMember = null;
			this._cbFunction.Properties.DataSource = null;
			this._cbFunction.Properties.ReadOnly = false;
			this._cbFunction.Size = new System.Drawing.Size(219, 20);
			this._cbFunction.TabIndex = 7;
			this._cbFunction.EditValueChanged += new System.EventHandler(this.MemberNameChangedSet);
			// 
			// _lblMeasure
			// 
			this._lblMeasure.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
			this._lblMeasure.AutoSize = false;
			this._lblMeasure.Location = new System.Drawing.Point(9, 115);
			this._lblMeasure.Name = "_lblMeasure";
			this._lblMeasure.ResourceID = "CalculatedMemberFunctionOverSetForm_lblMeasure_Text";
			this._lblMeasure.Size = new System.Drawing.Size(130, 13);
			this._lblMeasure.TabIndex = 8;
			// 
			// _oeMeasure
			// 
			this._oeMeasure.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._oeMeasure.Location = new System.Drawing.Point(152, 113);
			this._oeMeasure.Name = "_oeMeasure";
			this._oeMeasure.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._oeMeasure.Properties.ReadOnly = false;
			this._oeMeasure.Size = new System.Drawing.Size(219, 20);
			this._oeMeasure.TabIndex = 9;
			this._oeMeasure.EditValueChanged += new System.EventHandler(this.MemberNameChangedSet);
			// 
			// _lblFormatString
			// 
			this._lblFormatString.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
			this._lblFormatString.AutoSize = false;
			this._lblFormatString.Location = new System.Drawing.Point(9, 141);
			this._lblFormatString.Name = "_lblFormatString";
			this._lblFormatString.ResourceID = "Common_Caption_FormatString";
			this._lblFormatString.Size = new System.Drawing.Size(130, 13);
			this._lblFormatString.TabIndex = 10;
			// 
			// _cbFormatString
			// 
			this._cbFormatString.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._cbFormatString.AutoSize = false;
			this._cbFormatString.EditValue = "";
			this._cbFormatString.Location = new System.Drawing.Point(152, 139);
			this._cbFormatString.Name = "_cbFormatString";
			this._cbFormatString.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this._cbFormatString.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._cbFormatString.Properties.DataMember = null;
			this._cbFormatString.Properties.DataSource = null;
			this._cbFormatString.Properties.DropDownRows = 9;
			this._cbFormatString.Properties.ReadOnly = false;
			this._cbFormatString.Size = new System.Drawing.Size(110, 20);
			this._cbFormatString.TabIndex = 11;
			// 
			// _lblSolveOrder
			// 
			this._lblSolveOrder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
			this._lblSolveOrder.AutoSize = false;
			this._lblSolveOrder.Location = new System.Drawing.Point(9, 167);
			this._lblSolveOrder.Name = "_lblSolveOrder";
			this._lblSolveOrder.ResourceID = "Common_Caption_SolveOrder";
			this._lblSolveOrder.Size = new System.Drawing.Size(130, 13);
			this._lblSolveOrder.TabIndex = 12;
			// 
			// _seSolveOrder
			// 
			this._seSolveOrder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._seSolveOrder.AutoSize = false;
			this._seSolveOrder.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this._seSolveOrder.Location = new System.Drawing.Point(152, 165);
			this._seSolveOrder.Name = "_seSolveOrder";
			this._seSolveOrder.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this._seSolveOrder.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this._seSolveOrder.Size = new System.Drawing.Size(110, 20);
			this._seSolveOrder.Properties.Mask.EditMask = "D";
			this._seSolveOrder.Properties.MaxValue = new decimal(new int[] {
            32767,
            0,
            0,
            0});
			this._seSolveOrder.Properties.MinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this._seSolveOrder.TabIndex = 13;
			// 
			// _gcMemberSelector
			// 
			this._gcMemberSelector.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._gcMemberSelector.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
			this._gcMemberSelector.Controls.Add(this._drDateRange);
			this._gcMemberSelector.Controls.Add(this._pMemberSelector);
			this._gcMemberSelector.Controls.Add(this._pnlKind);
			this._gcMemberSelector.Location = new System.Drawing.Point(0, 191);
			this._gcMemberSelector.Name = "_gcMemberSelector";
			this._gcMemberSelector.ResourceID = "CalculatedMemberFunctionOverSetForm_gcMemberSelector_Text";
			this._gcMemberSelector.Size = new System.Drawing.Size(380, 256);
			this._gcMemberSelector.TabIndex = 14;
			// 
			// _pMemberSelector
			// 
			this._pMemberSelector.CanCheck = true;
			this._pMemberSelector.CanDrag = false;
			this._pMemberSelector.DataSource = null;
			this._pMemberSelector.Dock = System.Windows.Forms.DockStyle.Fill;
			this._pMemberSelector.FindAllowed = true;
			this._pMemberSelector.Location = new System.Drawing.Point(0, 0);
			this._pMemberSelector.Name = "_msMemberSelector";
			this._pMemberSelector.OptionsBehavior.Editable = false;
			this._pMemberSelector.OptionsSelection.EnableAppearanceFocusedCell = false;
			this._pMemberSelector.OptionsView.ShowColumns = false;
			this._pMemberSelector.OptionsView.ShowFocusedFrame = false;
			this._pMemberSelector.OptionsView.ShowHorzLines = false;
			this._pMemberSelector.OptionsView.ShowIndicator = false;
			this._pMemberSelector.OptionsView.ShowVertLines = false;
			this._pMemberSelector.RootValue = -1;
			this._pMemberSelector.ShowPopupMenu = false;
			this._pMemberSelector.TabIndex = 0;
			this._pMemberSelector.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
			this._pMemberSelector.Appearance.Empty.BackColor = System.Drawing.Color.FromArgb(230, 236, 242);
			this._pMemberSelector.Appearance.Empty.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
			this._pMemberSelector.Appearance.Empty.Options.UseBackColor = true;
			this._pMemberSelector.Appearance.Empty.Options.UseForeColor = true;
			this._pMemberSelector.Appearance.Row.BackColor = System.Drawing.Color.FromArgb(230, 236, 242);
			this._pMemberSelector.Appearance.Row.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
			this._pMemberSelector.Appearance.Row.Options.UseBackColor = true;
			this._pMemberSelector.Appearance.Row.Options.UseForeColor = true;
			// 
			// _pnlKind
			// 
			this._pnlKind.Appearance.BackColor = System.Drawing.Color.Transparent;
			this._pnlKind.BorderStyle = FormsFramework.AdvancedBorderStyle.Flat;
			this._pnlKind.Controls.Add(this._lblKind);
			this._pnlKind.Controls.Add(this._rgKind);
			this._pnlKind.Dock = System.Windows.Forms.DockStyle.Top;
			this._pnlKind.Location = new System.Drawing.Point(0, 0);
			this._pnlKind.Name = "_pnlKind";
			this._pnlKind.Size = new System.Drawing.Size(380, 28);
			this._pnlKind.TabIndex = 1;
			// 
			// _rgKind
			// 
			this._rgKind.Dock = System.Windows.Forms.DockStyle.Left;
			this._rgKind.Location = new System.Drawing.Point(2, 2);
			this._rgKind.Name = "_rgKind";
			this._rgKind.Properties.Appearance.BackColor = System.Drawing.Color.White;
			this._rgKind.Properties.Appearance.Options.UseBackColor = true;
			this._rgKind.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this._rgKind.Size = new System.Drawing.Size(256, 24);
			this._rgKind.TabIndex = 1;
			this._rgKind.SelectedIndexChanged += new System.EventHandler(this._rgKind_SelectedIndexChanged);
			// 
			// _lblKind
			// 
			this._lblKind.BackColor = System.Drawing.Color.White;
			this._lblKind.Dock = System.Windows.Forms.DockStyle.Fill;
			this._lblKind.IsResourceIDCustom = false;
			this._lblKind.Location = new System.Drawing.Point(258, 2);
			this._lblKind.Name = "_lblKind";
			this._lblKind.Reference = null;
			this._lblKind.ResourceID = null;
			this._lblKind.Size = new System.Drawing.Size(90, 24);
			this._lblKind.TabIndex = 2;
			// 
			// _drDateRange
			// 
			this._drDateRange.IsParentChildLevels = false;
			this._drDateRange.HintCalculatedMemberMode = true;
			this._drDateRange.Dock = System.Windows.Forms.DockStyle.Fill;
			this._drDateRange.Location = new System.Drawing.Point(0, 0);
			this._drDateRange.Name = "_drDateRange";
			this._drDateRange.Size = new System.Drawing.Size(600, 75);
			this._drDateRange.TabIndex = 1;
			this._drDateRange.EventEditValueChanged += new System.EventHandler(this.drDateRange_EventEditValueChanged);
			// 
			// CalculatedMemberFunctionOverSetForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(380, 486);
			this.Controls.Add(this._lblMemberName);
			this.Controls.Add(this._txtMemberName);
			this.Controls.Add(this._lblParentHierarchy);
			this.Controls.Add(this._oeParentHierarchy);
			this.Controls.Add(this._lblParentMember);
			this.Controls.Add(this._oeParentMember);
			this.Controls.Add(this._lblFunction);
			this.Controls.Add(this._cbFunction);
			this.Controls.Add(this._lblMeasure);
			this.Controls.Add(this._oeMeasure);
			this.Controls.Add(this._lblFormatString);
			this.Controls.Add(this._cbFormatString);
			this.Controls.Add(this._lblSolveOrder);
			this.Controls.Add(this._seSolveOrder);
			this.Controls.Add(this._gcMemberSelector);
			this.Controls.Add(this._apMain);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(386, 518);
			this.Name = "CalculatedMemberFunctionOverSetForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResourceID = "CalculatedMemberFunctionOverSetForm_FormCaption_Text";
			((System.ComponentModel.ISupportInitialize)(this._apMain)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._txtMemberName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._oeParentHierarchy.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._oeParentMember.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._cbFunction.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._oeMeasure.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._cbFormatString.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._seSolveOrder.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._gcMemberSelector)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._pnlKind)).EndInit();
			this._pnlKind.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._rgKind.Properties)).EndInit();
			this._drDateRange.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._pMemberSelector)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
