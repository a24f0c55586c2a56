/*
 * Base for business collections that empties Params right after the base constructor runs.
 */
using System;

using FrameworkBase.Business;

namespace LorsaZo.Business
{
	[Serializable]
	public abstract class BATBusinessCollectionBase : DataPortableBusinessCollection
	{
		protected BATBusinessCollectionBase(Type aItemType) : base(aItemType)
		{
			Params.Clear();
		}
	}
}
