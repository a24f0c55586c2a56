/*
 * Attribute placed at most once on a class to hold an ID, which is set by the constructor and can
 * be replaced through the property setter.
 */
using System;

namespace OlapFramework.Olap.Attributes
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class OlapDataPortalAttribute : Attribute
	{
		public OlapDataPortalAttribute(string aID)
		{
			fID = aID;
		}

		private string fID;

		public string ID
		{
			get
			{
				return fID;
			}
			set
			{
				fID = value;
			}
		}
	}
}
