/*
 * Represents a filter as groups of conditions joined by a single join type, with XML load/save and
 * a text rendering. Load clears the cached IsGenerate result and the groups before reading. Save
 * leaves out the join type when it is the fjtAnd default and skips group nodes that have no
 * children. ToString joins the groups' own text, putting the join type's resource string between
 * them.
 */
using FrameworkBase.Business.Attributes;
using FrameworkBase.Utils;
using System;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Xml;
namespace OlapFramework.Business.Filter
{
	[DBTable("", ""), Serializable]
	public class FilterClass : FrameworkBase.Business.DataPortableBusinessObject
	{
		public const string XML_FILTER = "Filter";
		private const string XML_ATTRIBUTE_JOIN_TYPE = "JoinType";
		private FilterGroupsClass _Groups;
		private bool _IsGenerate;
		private bool _isGenerateInitialized;
		private FilterJoinType _JoinType;
		public FilterGroupsClass Groups
		{
			get
			{
				return this._Groups;
			}
			set
			{
				this._Groups = value;
			}
		}
		/// <summary>
		/// Computed once and cached: true as soon as any condition in any group reports IsGenerate.
		/// Only Load clears the cache, so edits to Groups made after the first read are not
		/// reflected.
		/// </summary>
		public bool IsGenerate
		{
			get
			{
				if (this._isGenerateInitialized)
				{
					return this._IsGenerate;
				}
				this._isGenerateInitialized = true;
				foreach (FilterGroupClass filterGroupClass in this._Groups.Values)
				{
					foreach (FilterConditionClass filterConditionClass in filterGroupClass.Conditions.Values)
					{
						if (filterConditionClass.IsGenerate)
						{
							return this._IsGenerate = true;
						}
					}
				}
				this._IsGenerate = false;
				return false;
			}
		}
		[DefaultValue(FilterJoinType.fjtAnd)]
		public FilterJoinType JoinType
		{
			get
			{
				return this._JoinType;
			}
			set
			{
				this._JoinType = value;
			}
		}
		/// <summary>
		/// Starts with an empty group collection so Load, Save and ToString can run before any data
		/// is loaded.
		/// </summary>
		public FilterClass() : base(-1)
		{
			this._Groups = new FilterGroupsClass();
		}
		public void Load(XmlNode aNode)
		{
			this._isGenerateInitialized = false;
			this._Groups.Clear();
			// A null node yields an empty filter with the default fjtAnd join.
			if (aNode == null)
			{
				this._JoinType = FilterJoinType.fjtAnd;
				return;
			}
			this._JoinType = (FilterJoinType)XmlUtils.AttributeEnumGet(aNode, "JoinType", typeof(FilterJoinType), FilterJoinType.fjtAnd);
			this._Groups.Load(aNode);
		}
		public XmlNode Save(XmlNode aParentNode)
		{
			XmlNode xmlNode = XmlUtils.ChildNodeCreate(aParentNode, "Filter");
			if (this._JoinType != FilterJoinType.fjtAnd)
			{
				XmlUtils.AttributeValueSet(xmlNode, "JoinType", this._JoinType);
			}
			// Only group nodes that received children are attached, so empty groups leave no trace
			// in the XML.
			foreach (XmlNode xmlNode2 in this._Groups.Save(xmlNode))
			{
				if (xmlNode2.HasChildNodes)
				{
					xmlNode.AppendChild(xmlNode2);
				}
			}
			return xmlNode;
		}
		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			// A single group is returned without parentheses. With groups A and B, the output is
			// "(A) j (B)", where j is the resource string for the join type.
			if (this._Groups.Count == 1)
			{
				return this._Groups[0].ToString();
			}
			foreach (DictionaryEntry dictionaryEntry in this._Groups)
			{
				if (stringBuilder.Length != 0)
				{
					stringBuilder.Append(" ");
					stringBuilder.Append(ResourceUtils.StringGet(this._JoinType));
					stringBuilder.Append(" ");
				}
				stringBuilder.Append("(");
				stringBuilder.Append(dictionaryEntry.Value.ToString());
				stringBuilder.Append(")");
			}
			return stringBuilder.ToString();
		}
	}
}
