/*
 * Holds an OLAP metadata pair, an XML configuration node and five flags, all fixed when the object
 * is built. The two private setters are called only by the constructor, so from outside every
 * value is read-only.
 */
using System.Xml;
using OlapFramework.Olap.Metadata;

namespace LorsaZo.Windows.Forms.ReportDesigner
{
	public class InitParamsInfo
	{
		/// <summary>
		/// Passes false for all five flags, so IsSet, OptionsShow, SortingShow, GenerateMode and
		/// KeyRangeParentChildLevelsShow all read false.
		/// </summary>
		public InitParamsInfo(OlapMetadataObjectBase aPrimaryItem, OlapMetadataObjectBase aItem, XmlNode aConfiguration) :
			this(aPrimaryItem, aItem, aConfiguration, false, false, false, false, false)
		{
		}

		/// <summary>
		/// Stores each argument as given without null checks, so PrimaryItem, Item and
		/// Configuration can return null.
		/// </summary>
		public InitParamsInfo(OlapMetadataObjectBase aPrimaryItem, OlapMetadataObjectBase aItem, XmlNode aConfiguration, bool aIsSet, bool aOptionsShow, bool aSortingShow, bool aGenerateMode, bool aKeyRangeParentChildLevelsShow)
		{
			PrimaryItem = aPrimaryItem;
			_item = aItem;
			_configuration = aConfiguration;
			IsSet = aIsSet;
			_optionsShow = aOptionsShow;
			_sortingShow = aSortingShow;
			_generateMode = aGenerateMode;
			_keyRangeParentChildLevelsShow = aKeyRangeParentChildLevelsShow;
		}

		public XmlNode Configuration
		{
			get { return _configuration; }
		}

		public bool GenerateMode
		{
			get { return _generateMode; }
		}

		public bool IsSet
		{
			get { return _isSet; }
			private set { _isSet = value; }
		}

		public OlapMetadataObjectBase Item
		{
			get { return _item; }
		}

		public bool KeyRangeParentChildLevelsShow
		{
			get { return _keyRangeParentChildLevelsShow; }
		}

		public bool OptionsShow
		{
			get { return _optionsShow; }
		}

		public OlapMetadataObjectBase PrimaryItem
		{
			// PrimaryItem is stored in _mainItem, the only property whose field name differs from
			// its own.
			get { return _mainItem; }
			private set { _mainItem = value; }
		}
		public bool SortingShow
		{
			get { return _sortingShow; }
		}
		private readonly XmlNode _configuration;
		private readonly bool _generateMode;
		private readonly OlapMetadataObjectBase _item;
		private readonly bool _keyRangeParentChildLevelsShow;
		private readonly bool _optionsShow;
		private readonly bool _sortingShow;
		private bool _isSet;
		private OlapMetadataObjectBase _mainItem;
	}
}
