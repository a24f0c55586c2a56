/*
 * Holds the layout and dependency settings of one column in a business-object editor or view, read
 * from its XML element on top of the common column attributes. Because the base constructor calls
 * Load, the field initializer for _Dependents has already run when Load fills it, while this
 * class's constructor body runs only afterwards. Dependents maps other column names to values,
 * taken pairwise from a semicolon-separated attribute.
 */
using System;
using System.Xml;
using FrameworkBase.Collections;
using FrameworkBase.Utils;


namespace FormsFramework.Windows.Forms.DMC.Configuration.Description
{
	/// <summary>
	/// XmlConfiguration for DMC BOEditor & BOView ColumnDescription
	/// </summary>
	[Serializable]
	public sealed class BOColumnDescription : ColumnDescriptionBase
	{
		private bool _DependentUpdateOnInit;
		private int _Height;
		private bool _IsVertical;
		private bool _Selected;
		private int _Width;
		/// <summary>
		/// Initialized here rather than in a constructor body because Load runs from the base
		/// constructor, before any constructor body of this class.
		/// </summary>
		private NameValueCollectionEx _Dependents = new NameValueCollectionEx();

		/// <param name="aXmlNode"></param>
		public BOColumnDescription(XmlNode aXmlNode) : base (aXmlNode)
		{
		}

		private string[] DependentsSplit(XmlNode aNode, string aName)
		{
			string _Value = XmlUtils.AttributeStringGet(aNode, aName, string.Empty);
			if (_Value.Length == 0)
			{
				return new string[0];
			}
			else
			{
				return _Value.Split(';');
			}
		}

		/// <param name="aXmlNode"></param>
		protected override void Load(XmlNode aXmlNode)
		{
			// Set before base.Load and before any pair is added.
			_Dependents.Sorted = false;
			base.Load(aXmlNode);
			// Width and Height default to 0 when the attribute is absent; IsVertical and Selected
			// default to false.
			_Width = XmlUtils.AttributeIntGet(aXmlNode, "Width", 0);
			_IsVertical = XmlUtils.AttributeBoolGet(aXmlNode, "IsVertical", false);
			_Selected = XmlUtils.AttributeBoolGet(aXmlNode, "Selected", false);
			_Height = XmlUtils.AttributeIntGet(aXmlNode, "Height", 0);
			{
				string _Value = XmlUtils.AttributeStringGet(aXmlNode, "Dependent", string.Empty);
				// An absent or empty Dependent attribute leaves Dependents empty but not null.
				if (_Value.Length > 0)
				{
					// Items are read as name/value pairs, so the index advances by two:
					// "Country;DE;Currency;EUR" adds Country=DE and Currency=EUR.
					string[] _Items = _Value.Split(';');
					for (int _Index = 0; _Index < _Items.Length; _Index = _Index + 2)
					{
						_Dependents.Add(_Items[_Index], _Items[_Index + 1]);
					}
				}
			}
			// Unlike the other flags, this one defaults to true when absent.
			_DependentUpdateOnInit = XmlUtils.AttributeBoolGet(aXmlNode, "DependentUpdateOnInit", true);
		}

		/// <summary>
		/// Dependent ColumnDescribe.Name and Value
		/// </summary>
		public NameValueCollectionEx Dependents
		{
			get
			{
				return _Dependents;
			}
		}

		/// <summary>
		/// Take Dependent Value on Initiation
		/// </summary>
		public bool DependentUpdateOnInit 
		{
			get
			{
				return _DependentUpdateOnInit;
			}
		}

		/// <summary>
		/// Columns Height
		/// </summary>
		public int Height
		{
			get
			{
				return _Height;
			}
		}

		/// <summary>
		/// IsVertical
		/// </summary>
		public bool IsVertical 
		{
			get
			{
				return _IsVertical;
			}
		}

		/// <summary>
		/// Selected
		/// </summary>
		public bool Selected
		{
			get
			{
				return _Selected;
			}
		}
		/// <summary>
		/// Width
		/// </summary>
		public int Width
		{
			get
			{
				return _Width;
			}
		}
	}
}
