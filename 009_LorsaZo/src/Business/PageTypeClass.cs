/*
 * Wraps one PageType value as a read-only business object whose ID is the enum's integer value and
 * whose Name is a resource string for that value.
 */
using System;
using FrameworkBase.Utils;
using FrameworkBase.Business.Attributes;
using OlapFramework;

namespace LorsaZo.Business
{
	/// <summary>
	/// Summary description for PageTypeClass.
	/// </summary>
	[Serializable]
	[DBTable("", "")]
	public class PageTypeClass:BATNonEditableBOBase
	{
		#region Fields

		private PageType _PageType;

		#endregion Fields

		#region .ctor

		/// <summary>
		/// This constructor leaves _PageType at its default value, so Name does not follow the ID
		/// given here.
		/// </summary>
		public PageTypeClass(int aID):base(aID){}

		public PageTypeClass(PageType aPageType):base((int)aPageType) 
		{
			_PageType = aPageType;
		}

		#endregion .ctor

		#region Properties

		public string Name
		{
			get { return ResourceUtils.StringGet(_PageType); }
		}

		#endregion Properties
	}
}
