/*
 * Base for column descriptions shared by editor and view columns. It reads the column's bound
 * name, lookup source, editor type, format, alignment, sorting and an optional action command from
 * its XML element. Columns of kind Buttons also load their own Button children. ActionAssign
 * resolves the column's action command and passes the action table down to each of its buttons, so
 * it has to be called after construction before Action and the button actions are set.
 */
using System;
using System.Xml;
using FrameworkBase.Collections;
using FrameworkBase.Utils;


namespace FormsFramework.Windows.Forms.DMC.Configuration.Description
{
	/// <summary>
	/// Base class XmlConfiguration for DMC BCOEditor & BOView ColumnDescription
	/// </summary>
	[Serializable]
	public abstract class ColumnDescriptionBase : DescriptionBase
	{
		private ActionDescription _Action;
		private string _actionCommand;
		private string _Align;
		/// <summary>
		/// Null for any column whose Kind is not Buttons.
		/// </summary>
		private ButtonDescription[] _Buttons;
		private EditorType _Editor;
		private string _Format;
		private string _LookupField;
		private string _LookupFile;
		private string _LookupType;
		private bool _LookupUpdateOnLanguageChange;
		private ColumnKind _Kind;
		private string _Name;
		private bool _ReadOnly;
		private bool _Sorted;

		/// <param name="aXmlNode"></param>
		protected ColumnDescriptionBase(XmlNode aXmlNode) : base (aXmlNode)
		{
		}

		internal EditorType Editor
		{
			get
			{
				return _Editor;
			}
		}

		internal string LookupType
		{
			get
			{
				return _LookupType;
			}
		}

		internal ColumnKind Kind
		{
			get
			{
				return _Kind;
			}
		}

		/// <param name="aXmlNode"></param>
		protected override void Load(XmlNode aXmlNode)
		{
			base.Load(aXmlNode);
			// Kind is read first because it decides whether Button children are loaded; it
			// defaults to ColumnKind.Data.
			_Kind = (ColumnKind)XmlUtils.AttributeEnumGet(aXmlNode, "Kind", typeof(ColumnKind), ColumnKind.Data);
			if (Kind == ColumnKind.Buttons)
			{
				// The buttons are the direct Button children of the column element itself.
				_Buttons = ButtonsLoad(aXmlNode);
			}
			_Name = XmlUtils.AttributeStringGet(aXmlNode, "Name", string.Empty);
			_LookupField = XmlUtils.AttributeStringGet(aXmlNode, "LookupField", string.Empty);
			_LookupUpdateOnLanguageChange = XmlUtils.AttributeBoolGet(aXmlNode, "LookupUpdateOnLanguageChange", false);
			_LookupFile = XmlUtils.AttributeStringGet(aXmlNode, "LookupFile", string.Empty);
			_LookupType = XmlUtils.AttributeStringGet(aXmlNode, "LookupType", string.Empty);
			_ReadOnly = XmlUtils.AttributeBoolGet(aXmlNode, "ReadOnly", false);
			// Sorted defaults to true; ReadOnly and LookupUpdateOnLanguageChange default to false.
			_Sorted = XmlUtils.AttributeBoolGet(aXmlNode, "Sorted", true);
			// Editor defaults to EditorType.Edit and Align to the string "Default"; the other
			// string attributes default to empty.
			_Editor = (EditorType)XmlUtils.AttributeEnumGet(aXmlNode, "Editor", typeof (EditorType), EditorType.Edit);
			_Format = XmlUtils.AttributeStringGet(aXmlNode, "Format", string.Empty);
			_Align = XmlUtils.AttributeStringGet(aXmlNode, "Align", "Default");
			_actionCommand = XmlUtils.AttributeStringGet(aXmlNode, "ActionCommand", string.Empty);
		}

		/// <param name="aActions"></param>
		public override void ActionAssign(NameValueCollectionEx aActions)
		{
			base.ActionAssign(aActions);
			// Without an ActionCommand attribute the lookup is skipped and Action stays null.
			if (_actionCommand.Length != 0)
			{
				_Action = (ActionDescription)aActions[_actionCommand];
			}
			// Buttons is null for columns that are not of kind Buttons, hence the check.
			if (Buttons != null)
			{
				foreach (ButtonDescription _Button in Buttons)
				{
					_Button.ActionAssign(aActions);
				}
			}
		}


		/// <summary>
		/// Action
		/// </summary>
		public ActionDescription Action
		{
			get
			{
				return _Action;
			}
		}

		/// <summary>
		/// alignment
		/// </summary>
		public string Align
		{
			get
			{
				return _Align;
			}
		}

		/// <summary>
		/// Buttons
		/// </summary>
		public ButtonDescription[] Buttons
		{
			get
			{
				return _Buttons;
			}
		}

		/// <summary>
		/// FormatString
		/// </summary>
		public string Format
		{
			get
			{
				return _Format;
			}
		}

		/// <summary>
		/// LookupField
		/// </summary>
		public string LookupField
		{
			get
			{
				return _LookupField;
			}
		}


		/// <summary>
		/// Update LookupTable OnLanguage Change
		/// </summary>
		public bool LookupUpdateOnLanguageChange
		{
			get
			{
				return _LookupUpdateOnLanguageChange;
			}
		}

		/// <summary>
		/// LookupFile
		/// </summary>
		public string LookupFile
		{
			get
			{
				return _LookupFile;
			}
		}

		/// <summary>
		/// Name or full Name of DataView Column
		/// </summary>
		public string Name
		{
			get
			{
				return _Name;
			}
		}

		/// <summary>
		/// Column is ReadOnly
		/// </summary>
		public bool ReadOnly 
		{
			get
			{
				return _ReadOnly;
			}
		}

		/// <summary>
		/// Sorted
		/// </summary>
		public bool Sorted
		{
			get
			{
				return _Sorted;
			}
		}
	}

}
