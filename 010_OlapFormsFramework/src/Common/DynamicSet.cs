/*
 * Holds a named item with a caption, string value, type and image index, none of which change
 * after construction, and forms a tree in which folder items own a child list while set items have
 * none. Callers grow the tree by adding to the list that Children returns.
 */
using System.Collections.Generic;

namespace OlapFormsFramework.Common
{
	public class DynamicSet : IMDXItem
	{
		private readonly string caption;
		private readonly int imageIndex;
		private readonly string name;
		private readonly DynamicSetType type;
		private readonly string val;

		private List<DynamicSet> children;

		/// <summary>
		/// Uses image index 51 when the caller gives none.
		/// </summary>
		public DynamicSet(DynamicSetType aType, string aName, string aCaption, string aValue)
			: this(aType, aName, aCaption, aValue, 51)
		{
		}

		public DynamicSet(DynamicSetType aType, string aName, string aCaption, string aValue, int aImageIndex)
		{
			type = aType;
			name = aName;
			caption = aCaption;
			val = aValue;
			imageIndex = aImageIndex;
		}

		/// <summary>
		/// Gets the caption.
		/// </summary>
		/// <value>The caption.</value>
		public string Caption
		{
			get { return caption; }
		}

		/// <summary>
		/// The list is created on first read for folders and kept; sets, and any other type, get
		/// null.
		/// </summary>
		public List<DynamicSet> Children
		{
			get
			{
				if (children == null)
				{
					switch (type)
					{
						case DynamicSetType.dstFolder:
							children = new List<DynamicSet>();
							break;
						case DynamicSetType.dstSet:
							return null;
					}
				}
				return children;
			}
		}

		/// <summary>
		/// Reads the field without creating the list, so a folder reports false until children have
		/// been added.
		/// </summary>
		public bool HasChildren
		{
			get
			{
				return children != null && children.Count > 0;
			}
		}

		public int ImageIndex
		{
			get { return imageIndex; }
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// Gets the type.
		/// </summary>
		/// <value>The type.</value>
		public DynamicSetType Type
		{
			get { return type; }
		}
		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <value>The value.</value>
		public string Value
		{
			get { return val; }
		}
	}
}
