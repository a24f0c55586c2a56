using System.Collections.Generic;
using System.Xml;

using FrameworkBase.Business.Attributes;
using FrameworkBase.Utils;

namespace OlapFormsFramework.Windows.Forms.Grid.Formatting
{
	[DBTable("", "")]
	[System.Serializable]
	public class FormatRulesClass
	{
		#region Константы

		private const string XML_ATTIBUTE_SHOW_TOOL_TIPS = "ShowToolTips";
		private const string XML_FORMAT_RULE = "FormatRule";

		#endregion

		#region Fields

		private List<FormatRuleClass> _Rules;
		private bool _ToolTipsShow = true;

		#endregion

		#region Конструкторы и деструкторы

		/// <summary>
		/// Создает объект на основе переданной коллекции правил
		/// </summary>
		public FormatRulesClass(List<FormatRuleClass> aRules, bool aToolTipsShow)
		{
			// The list is kept by reference, so the caller and this object share it.
			_Rules = aRules;
			_ToolTipsShow = aToolTipsShow;
		}

		/// <summary>
		/// Создает объект основанный на данных из переданного XML Node
		/// </summary>
		public FormatRulesClass(XmlNode aNode)
		{
			// A null node gives an empty list with tooltips on, from the field initializer.
			_Rules = new List<FormatRuleClass>();

			if (aNode != null)
			{
				ToolTipsShow = XmlUtils.AttributeBoolGet(aNode, XML_ATTIBUTE_SHOW_TOOL_TIPS, true);

				if (aNode.HasChildNodes)
				{
					// Only children named FormatRule are read, in document order, and any other
					// child is skipped.
					foreach (XmlNode lNode in aNode)
						if (lNode.Name == XML_FORMAT_RULE)
							_Rules.Add(new FormatRuleClass(lNode));
				}
			}
		}

		#endregion

		#region Методы

		/// <summary>
		/// Создает более глубокую по сравнению с MemberwiseClone копию объекта.
		/// </summary>
		public FormatRulesClass Clone()
		{
			// The list and each rule's Clone result are new. Adding to or removing from the copy
			// leaves this object's list unchanged.
			List<FormatRuleClass> lRules = new List<FormatRuleClass>(Rules.Count);
			foreach (FormatRuleClass lRule in Rules)
				lRules.Add((FormatRuleClass)lRule.Clone());

			return new FormatRulesClass(lRules, ToolTipsShow);
		}

		/// <summary>
		/// Поиск в колекции
		/// </summary>
		public FormatRuleClass FindByMeasureID(string aMeasureID)
		{
			// Returns the first match in list order, or null when there is none. The comparison is
			// ordinal and case-sensitive.
			return Rules.Find(delegate(FormatRuleClass x) { return x.ItemID == aMeasureID; });
		}

		/// <summary>
		/// Метод для внутреннего использования!!! Сохраняет данные объекта в XML ноду.
		/// </summary>
		public XmlNode Save(XmlNode aNode)
		{
			XmlUtils.AttributeValueSet(aNode, XML_ATTIBUTE_SHOW_TOOL_TIPS, ToolTipsShow);

			foreach (FormatRuleClass lRule in Rules)
				lRule.Save(XmlUtils.ChildNodeAdd(aNode, XML_FORMAT_RULE));

			return aNode;
		}

		#endregion

		#region Свойства

		/// <summary>
		/// Коллекция правил
		/// </summary>
		public List<FormatRuleClass> Rules
		{
			get { return _Rules; }
			set { _Rules = value; }
		}

		/// <summary>
		/// Использовать всплывающие сообщения тогда, когда значение выходить за границы?
		/// </summary>
		public bool ToolTipsShow
		{
			get { return _ToolTipsShow; }
			set { _ToolTipsShow = value; }
		}

		#endregion
	}
}
