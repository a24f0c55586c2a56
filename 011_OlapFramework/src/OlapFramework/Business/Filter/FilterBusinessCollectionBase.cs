/*
 * Filter item collection that stores each added item under the next integer key, starting at 0,
 * and turns auto-fetching off on construction.
 */
using FrameworkBase.Business;
using System;
namespace OlapFramework.Business.Filter
{
	[Serializable]
	public class FilterBusinessCollectionBase : DataPortableBusinessCollection
	{
		private int _nextKey;
		public DataPortableBusinessObject this[int index]
		{
			get
			{
				return (DataPortableBusinessObject)base[index];
			}
		}
		public FilterBusinessCollectionBase(Type aItemType) : base(aItemType)
		{
			this.IsAutoFetched = false;
		}
		/// <summary>
		/// Hides the keyed base Add; keys only increase and are never reused.
		/// </summary>
		protected new void Add(object aItem)
		{
			base.Add(this._nextKey++, aItem);
		}
	}
}
