/*
 * Builds the list of page types in memory instead of fetching it: Table is always included, and
 * TreeMap and Scatter only when their CustomSettings flags are on.
 */
using System;
using OlapFramework;
using LorsaZo.Res;

namespace LorsaZo.Business
{
	/// <summary>
	/// Summary description for PageTypesClass.
	/// </summary>
	[Serializable()]
	public class PageTypesClass:BATBusinessCollectionBase
	{
		#region .ctor 

		public PageTypesClass():base(typeof(PageTypeClass))
		{
			IsAutoFetched = false;
			Add(0, new PageTypeClass(PageType.Table));
			// The keys are fixed, so with only Scatter enabled the keys are 0 and 2.
			if (CustomSettings.TreeMapEnabled) Add(1, new PageTypeClass(PageType.TreeMap));
			if (CustomSettings.ScatterEnabled) Add(2, new PageTypeClass(PageType.Scatter));
		}

		#endregion
	}
}
