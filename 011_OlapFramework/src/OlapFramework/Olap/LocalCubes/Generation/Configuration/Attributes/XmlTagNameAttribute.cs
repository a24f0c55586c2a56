/*
 * An attribute holding one tag string, set at construction and read-only through Tag.
 */
using System;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Attributes
{
	public class XmlTagNameAttribute : Attribute
	{
		private string _Tag;

		public XmlTagNameAttribute(string aTag)
		{			
			_Tag = aTag;
		}

		public string Tag
		{
			get { return _Tag; }
		}
	}
}
