/*
 * Holds a cell's horizontal alignment, vertical alignment and text orientation, reads them from
 * XML attributes and writes them back with Save under the same names. The bool constructor makes
 * data cells right-aligned at the default middle and other cells top-left. The XML constructor
 * starts from the data layout and then overwrites all three properties, so a missing attribute
 * yields the class default rather than the data layout.
 */
using System;
using System.ComponentModel;

using FrameworkBase.Business.Attributes;

using System.Xml;
using FrameworkBase.Utils;

namespace OlapFormsFramework.Windows.Forms.Grid.Formatting
{
	[DBTable("", "")]
	[Serializable]
	public class LayoutSettings : FormattingBOBase
	{
		#region Constants
		private const string XML_ATTIBUTE_ALIGN_HORIZONTAL = "AlignHorizontal";
		private const string XML_ATTIBUTE_ALIGN_VERTICAL = "AlignVertical";
		private const string XML_ATTIBUTE_ORIENTATION = "Orientation";
		private const AlignHorizontal ALIGN_HORIZONTAL_DEFAULT = AlignHorizontal.ahCenter;
		private const AlignVertical ALIGN_VERTICAL_DEFAULT = AlignVertical.avMiddle;
		private const Orientation ORIENTATION_DEFAULT = Orientation.oAuto;
		#endregion

		#region Constructors
		/// <summary>
		/// Each attribute falls back to ahCenter, avMiddle or oAuto, so a node with no alignment
		/// attributes gives centred text even though this(true) first set ahRight.
		/// </summary>
		public LayoutSettings(XmlNode aNode)
			: this(true)
		{
			AlignHorizontal = (AlignHorizontal)XmlUtils.AttributeEnumGet(aNode, XML_ATTIBUTE_ALIGN_HORIZONTAL, typeof(AlignHorizontal), AlignHorizontal.ahCenter);
			AlignVertical = (AlignVertical)XmlUtils.AttributeEnumGet(aNode, XML_ATTIBUTE_ALIGN_VERTICAL, typeof(AlignVertical), AlignVertical.avMiddle);
			Orientation = (Orientation)XmlUtils.AttributeEnumGet(aNode, XML_ATTIBUTE_ORIENTATION, typeof(Orientation), Orientation.oAuto);
		}

		/// <summary>
		/// With aIsData true, AlignVertical keeps its field initializer avMiddle and Orientation
		/// stays at its type's default value; only the horizontal alignment changes.
		/// </summary>
		public LayoutSettings(bool aIsData)
			: base(-1)
		{
			if (aIsData)
				AlignHorizontal = AlignHorizontal.ahRight;
			else
			{
				AlignHorizontal = AlignHorizontal.ahLeft;
				AlignVertical = AlignVertical.avTop;
			}
		}
		#endregion

		#region Xml Persistence
		/// <summary>
		/// Writes the three layout properties under the names the XML constructor reads, and
		/// returns the same node.
		/// </summary>
		public XmlNode Save(XmlNode aNode)
		{
			string attributeName = XML_ATTIBUTE_ALIGN_HORIZONTAL;
			XmlUtils.AttributeValueSet(aNode, attributeName, AlignHorizontal);
			XmlUtils.AttributeValueSet(aNode, XML_ATTIBUTE_ALIGN_VERTICAL, AlignVertical);
			XmlUtils.AttributeValueSet(aNode, XML_ATTIBUTE_ORIENTATION, Orientation);
			return aNode;
		}
		#endregion

		#region Properties

		[AllowNull(false)]
		[DefaultValue(ALIGN_HORIZONTAL_DEFAULT)]
		public AlignHorizontal AlignHorizontal
		{
			get { return _AlignHorizontal; }
			set { _AlignHorizontal = value; }
		}
		[AllowNull(false)]
		[DefaultValue(ALIGN_VERTICAL_DEFAULT)]
		public AlignVertical AlignVertical
		{
			get { return _AlignVertical; }
			set { _AlignVertical = value; }
		}
		[DefaultValue(ORIENTATION_DEFAULT)]
		[AllowNull(false)]
		public Orientation Orientation
		{
			get { return _Orientation; }
			set { _Orientation = value; }
		}
		#endregion

		#region Data
		private AlignHorizontal _AlignHorizontal;
		private AlignVertical _AlignVertical = ALIGN_VERTICAL_DEFAULT;
		private Orientation _Orientation;
		#endregion
	}
}
