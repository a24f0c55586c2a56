/*
 * Holds ParameterLookupClass items, and a delete on this collection runs
 * sprParameterLookups_DeleteAll.
 */
using System;

namespace LorsaZo.Business
{
	/// <summary>
	/// Summary description for ParameterLookupsClass.
	/// </summary>
	[Serializable()]
	public class ParameterLookupsClass:BATBusinessCollectionBase
	{
		#region .ctor 

		public ParameterLookupsClass():base(typeof(ParameterLookupClass))
		{
			DeleteSP = "sprParameterLookups_DeleteAll";
		}

		#endregion

	}
}
