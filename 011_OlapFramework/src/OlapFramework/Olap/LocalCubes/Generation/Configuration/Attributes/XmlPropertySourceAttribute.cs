/*
 * A parameterless attribute that carries no data.
 */
using System;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Attributes
{
	public class XmlPropertySourceAttribute : Attribute
	{
		public XmlPropertySourceAttribute()
		{
		}
	}
}
