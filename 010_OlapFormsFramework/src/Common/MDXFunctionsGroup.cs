/*
 * Groups MDX functions under a name and caption and tracks whether the group is expanded. Expand
 * and Collapse set that flag and return the resulting image index, so a caller can switch the
 * group's icon in one step. Functions returns the list itself, so callers add to it directly.
 */
using System.Collections.Generic;
using OlapFramework.Olap.MDX.Configuration;

namespace OlapFormsFramework.Common
{
	/// <summary>
	/// 
	/// </summary>
	public class MDXFunctionsGroup
	{
		private readonly string				_Name;
		private readonly string				_Caption;
		private bool						_Expanded;
		private readonly List<MDXFunction>	_Functions = new List<MDXFunction>();

		/// <summary>
		/// 
		/// </summary>
		/// <param name="aName"></param>
		/// <param name="aCaption"></param>
		public MDXFunctionsGroup(string aName, string aCaption)
		{
			_Name = aName;
			_Caption = aCaption;
		}


		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public int Collapse()
		{
			_Expanded = false;
			return(ImageIndex);
		}


		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public int Expand()
		{
			_Expanded = true;
			return(ImageIndex);
		}


		/// <summary>
		/// 
		/// </summary>
		public string Name
		{
			get {return(_Name);}
		}

		/// <summary>
		/// 
		/// </summary>
		public string Caption
		{
			get {return(_Caption);}
		}

		/// <summary>
		/// 
		/// </summary>
		public List<MDXFunction> Functions
		{
			get {return(_Functions);}
		}

		/// <summary>
		/// 
		/// </summary>
		public int ImageIndex
		{
			get
			{
				// Groups start collapsed because the flag defaults to false, so a new group
				// reports index 0 and an expanded one reports 1.
				if(_Expanded == false) return(0);
				return(1);
			}
		}
	}
}
