/*
 * Attribute placed at most once on a property. It pairs an InitSource with a property name, and
 * both are fixed at construction.
 */
using System;
using OlapFramework.Olap;

namespace OlapFramework.Olap.Attributes
{
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public class MetadataObjectPropertyAttribute : Attribute
	{
		public MetadataObjectPropertyAttribute(InitSource aInitSource, string aPropertyName)
		{
			fInitSource = aInitSource;
			fPropertyName = aPropertyName;
		}

		private InitSource fInitSource;
		private string fPropertyName;

		public InitSource InitSource
		{
			get
			{
				return fInitSource;
			}
		}
		
		public string PropertyName
		{
			get
			{
				return fPropertyName;
			}
		}
	}
}
