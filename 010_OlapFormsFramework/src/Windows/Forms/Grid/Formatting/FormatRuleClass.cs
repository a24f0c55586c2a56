using System.Xml;

using FrameworkBase.Business.Attributes;
using FrameworkBase.Utils;

namespace OlapFormsFramework.Windows.Forms.Grid.Formatting
{
	[DBTable("", "")]
	[System.Serializable]
	public class FormatRuleClass : FormattingBOBase
	{
		#region Константы

		private const string XML_ATTIBUTE_ITEM_ID = "ItemID";
		private const string XML_FONT = "Font";
		private const string XML_FORMAT = "Format";
		private const string XML_LAYOUT = "Layout";

		#endregion

		#region Fields

		private FontSettings _Font;
		private FormatSettings _Format;
		private LayoutSettings _Layout;
		private string _ItemID;

		#endregion

		#region Конструкторы и деструкторы

		/// <summary>
		/// Создает объект основанный на данных из переданного XML Node
		/// </summary>
		public FormatRuleClass(XmlNode aNode) : this(true)
		{
			// A missing attribute yields an empty string rather than null.
			ItemID = XmlUtils.AttributeStringGet(aNode, XML_ATTIBUTE_ITEM_ID, string.Empty);

			// Each part is replaced only when its child element exists. Otherwise the data-cell
			// defaults from this(true) remain, even for row or column rules.
			XmlNode lNode;
			if ((lNode = XmlUtils.ChildNodeFind(aNode, XML_FONT)) != null)
				Font = new FontSettings(lNode);

			if ((lNode = XmlUtils.ChildNodeFind(aNode, XML_FORMAT)) != null)
				Format = new FormatSettings(lNode);

			if ((lNode = XmlUtils.ChildNodeFind(aNode, XML_LAYOUT)) != null)
				Layout = new LayoutSettings(lNode);
		}

		/// <summary>
		/// Конструктор по умолчанию ( только для внутреннего использования!!! )
		/// </summary>
		/// <param name="aIsData">Правило для ячеек данных?</param>
		public FormatRuleClass(bool aIsData)
			: base(-1)
		{
			// The flag reaches the font and layout defaults only. The format defaults do not
			// depend on it.
			this.Font = new FontSettings(aIsData);
			this.Format = new FormatSettings();
			this.Layout = new LayoutSettings(aIsData);
		}

		#endregion

		#region Методы

		/// <summary>
		/// Метод для внутреннего использования!!! Сохраняет данные объекта в XML ноду.
		/// </summary>
		public XmlNode Save(XmlNode aNode)
		{
			// All three parts are always written, so Font, Format and Layout must not be null when
			// saving.
			XmlUtils.AttributeValueSet(aNode, XML_ATTIBUTE_ITEM_ID, ItemID);

			Font.Save(XmlUtils.ChildNodeAdd(aNode, XML_FONT));
			Format.Save(XmlUtils.ChildNodeAdd(aNode, XML_FORMAT));
			Layout.Save(XmlUtils.ChildNodeAdd(aNode, XML_LAYOUT));

			return aNode;
		}

		#endregion

		#region Свойства

		/// <summary>
		/// Настройки шрифта,текста и задника ячейки
		/// </summary>
		public FontSettings Font
		{
			get { return _Font; }
			set { _Font = value; }
		}

		/// <summary>
		/// Настройки форматирования
		/// </summary>
		public FormatSettings Format
		{
			get { return _Format; }
			set { _Format = value; }
		}

		/// <summary>
		/// Настройки расположения и границ ячейки
		/// </summary>
		public LayoutSettings Layout
		{
			get { return _Layout; }
			set { _Layout = value; }
		}

		public string ItemID
		{
			get { return _ItemID; }
			set { _ItemID = value; }
		}

		#endregion
	}
}
