/*
 * Gives typed access to the CubeDimensionPermission entries owned by a CubePermission, keyed by
 * cube dimension ID. Every member forwards to the ModelComponentCollection base and casts results
 * back to CubeDimensionPermission. The string overloads of Add and Insert first build a new
 * permission from the ID, then return that object instead of an index.
 */
#region Using directives

using System;
using System.Runtime.InteropServices;

#endregion

namespace Microsoft.AnalysisServices
{
	/// <summary>
	/// A collection of CubeDimensionPermission objects.
	/// </summary>
	[Guid("A55A629A-E1D9-492f-AE40-4F225C9F1A23")]
	public sealed class CubeDimensionPermissionCollection : ModelComponentCollection
	{
        /// <summary>
        /// Only code in the same assembly can create the collection, and it is tied to its owning
        /// CubePermission when it is constructed.
        /// </summary>
        internal CubeDimensionPermissionCollection(CubePermission parent) : base(parent) {}
		
		public int Add(CubeDimensionPermission item)
		{
			return base.Add(item);
		}
		
		/// <summary>
		/// Returns the created permission rather than the index that the item overload of Add
		/// returns.
		/// </summary>
		public CubeDimensionPermission Add(string cubeDimensionId)
		{
			CubeDimensionPermission permission = new CubeDimensionPermission(cubeDimensionId);
			base.Add(permission);
			return permission;
		}
		
		public bool Contains(CubeDimensionPermission item)
		{
			return base.Contains(item);
		}
		
		public bool Contains(string cubeDimensionId)
		{
			return base.Contains(cubeDimensionId);
		}
		
		public CubeDimensionPermission Find(string cubeDimensionId)
		{
			// Shares GetItem with the string indexer, but passes false and no property name where
			// the indexer passes true and "CubeDimensionID".
			return (CubeDimensionPermission)GetItem(cubeDimensionId, false, null);
		}
		
		public int IndexOf(CubeDimensionPermission item)
		{
			return base.IndexOf(item);
		}
		
		public int IndexOf(string cubeDimensionId)
		{
			return base.IndexOf(cubeDimensionId);
		}
		
		public void Insert(int index, CubeDimensionPermission item)
		{
			base.Insert(index, item);
		}
		
		public CubeDimensionPermission Insert(int index, string cubeDimensionId)
		{
			// The index is checked before a permission is built, so a bad index throws without
			// creating one; Count itself is allowed and appends, so for 3 items the valid range is
			// 0 to 3.
			if(index < 0 || index > Count)
				throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
				
			CubeDimensionPermission permission = new CubeDimensionPermission(cubeDimensionId);
			base.Insert(index, permission);
			return permission;
		}
		
		public void Move(CubeDimensionPermission item, int toIndex)
		{
			base.Move(item, toIndex);
		}
		
		public CubeDimensionPermission Move(int fromIndex, int toIndex)
		{
			return (CubeDimensionPermission)base.Move(fromIndex, toIndex);
		}
		
		public CubeDimensionPermission Move(string cubeDimensionId, int toIndex)
		{
			return (CubeDimensionPermission)base.Move(cubeDimensionId, toIndex);
		}

		/// <summary>
		/// Shorthand for the two-argument overload with cleanUp set to true.
		/// </summary>
		public void Remove(CubeDimensionPermission item)
		{
			Remove(item, true);
		}
		
		public void Remove(string cubeDimensionId)
		{
			Remove(cubeDimensionId, true);
		}

		public void Remove(CubeDimensionPermission item, bool cleanUp)
		{
			base.Remove(item, cleanUp);
		}
		
		public void Remove(string cubeDimensionId, bool cleanUp)
		{
			base.Remove(cubeDimensionId, cleanUp);
		}
		
		/// <summary>
		/// Hides the base indexer with a read-only typed one.
		/// </summary>
		public new CubeDimensionPermission this[int index]
		{
			get
			{
				return (CubeDimensionPermission)base[index];
			}
		}
		
		public CubeDimensionPermission this[string cubeDimensionId]
		{
			get
			{
				return (CubeDimensionPermission)GetItem(cubeDimensionId, true, "CubeDimensionID");
			}
		}
        
        protected override Type ItemsType
        {
            get
            {
                return typeof(CubeDimensionPermission);
            }
        }
    }
}
