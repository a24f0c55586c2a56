/*
 * Reads the PageType attribute from the page configuration XML, treating a missing attribute as
 * Table, and returns the matching MDX builder. Each builder also receives the raw XML string.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using FrameworkBase.Utils;
using FrameworkBase.Exceptions;

namespace OlapFramework.Olap.MDX
{
	public static class MDXBuilderFactory
	{
		public static MDXBuilderBase MDXBuilderCreate(string aPageConfigXML, Dictionary<string, CalculationMDX> aCalculations, Boolean aSubSelect, ASServerVersion aServerVersion)
		{
			XmlDocument xConfigPage = new XmlDocument();
			xConfigPage.LoadXml(aPageConfigXML);
			switch ((PageType)XmlUtils.AttributeEnumGet(xConfigPage.DocumentElement, "PageType", typeof(PageType), PageType.Table))
			{
				case PageType.Table: return new MDXBuilder(aPageConfigXML, aCalculations, aSubSelect, aServerVersion);
				// TreeMap and Scatter pages share the tree-map builder. Any other page type throws
				// an InvalidArgument framework exception.
				case PageType.TreeMap:
				case PageType.Scatter: return new MDX.TreeMap.TreeMapMDXBuilder(aPageConfigXML, aCalculations, aSubSelect, aServerVersion);
				default: throw new ExceptionFramework("PageType not specified in XML or specified PageType not implemented in code", ExceptionKind.InvalidArgument);
			}
		}
	}
}
