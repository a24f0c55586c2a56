#region Using directives

using System;
using OlapFramework.Olap.Metadata;

#endregion

namespace OlapFormsFramework.Common 
{
	/// <summary>
	/// Summary description for MDXItemDragDropObject.
	/// </summary>
	public class MDXItemDragDropObject
	{
		/// <summary>
		/// Exception starts null and is the only settable member; the dragged item is fixed at
		/// construction.
		/// </summary>
		private Exception	_Exception = null;
		private IMDXItem	_Item = null;

		/// <summary>
		/// 
		/// </summary>
		/// <param name="aItem"></param>
		public MDXItemDragDropObject(IMDXItem aItem)
		{
			_Item = aItem;
		}


		/// <summary>
		/// 
		/// </summary>
		public Exception Exception
		{
			get {return(_Exception);} 
			set {_Exception = value;}
		}

		/// <summary>
		/// 
		/// </summary>
		public IMDXItem Item
		{
			get {return(_Item);} 
		}
	}
}
