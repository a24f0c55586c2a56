/*
 * Gives typed access to the CubeHierarchy entries of a CubeDimension, keyed by hierarchy ID,
 * forwarding each call to ModelComponentCollection and casting results back to CubeHierarchy. The
 * string overloads of Add and Insert construct the CubeHierarchy with its ID before it joins the
 * collection. This order matters because CubeHierarchy rejects a changed HierarchyID once it has
 * an owning collection.
 */
#region Using directives

using System;
using System.Runtime.InteropServices;

#endregion

namespace Microsoft.AnalysisServices
{
	/// <summary>
	/// A collection of CubeHierarchy objects.
	/// </summary>
	[Guid("76B25468-4425-4020-8BD7-2C20C4BE089F")]
	public sealed class CubeHierarchyCollection : ModelComponentCollection
	{
		internal CubeHierarchyCollection(CubeDimension parent) : base(parent) {}
		
		public int Add(CubeHierarchy item)
		{
			return base.Add(item);
		}
		
		public CubeHierarchy Add(string hierarchyId)
		{
			CubeHierarchy hierarchy = new CubeHierarchy(hierarchyId);
			base.Add(hierarchy);
			return hierarchy;
		}
		
		/// <summary>
		/// Same as Add(string), but passes the caller's updateDependents flag through to the
		/// two-argument base Add.
		/// </summary>
		public CubeHierarchy Add(string hierarchyId, bool updateDependents)
		{
			CubeHierarchy hierarchy = new CubeHierarchy(hierarchyId);
			base.Add(hierarchy, updateDependents);
			return hierarchy;
		}

		public bool Contains(CubeHierarchy item)
		{
			return base.Contains(item);
		}
		
		public bool Contains(string hierarchyId)
		{
			return base.Contains(hierarchyId);
		}

		public CubeHierarchy Find(string hierarchyId)
		{
			return (CubeHierarchy)GetItem(hierarchyId, false, null);
		}
		
		public int IndexOf(CubeHierarchy item)
		{
			return base.IndexOf(item);
		}
		
		public int IndexOf(string hierarchyId)
		{
			return base.IndexOf(hierarchyId);
		}
		
		public void Insert(int index, CubeHierarchy item)
		{
			base.Insert(index, item);
		}
		
		public CubeHierarchy Insert(int index, string hierarchyId)
		{
			// The index is validated before construction and may be 0 through Count inclusive;
			// with 2 hierarchies, index 2 appends at the end and 3 throws
			// ArgumentOutOfRangeException.
			if(index < 0 || index > Count)
				throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
				
			CubeHierarchy hierarchy = new CubeHierarchy(hierarchyId);
			base.Insert(index, hierarchy);
			return hierarchy;
		}
		
		public void Move(CubeHierarchy item, int toIndex)
		{
			base.Move(item, toIndex);
		}
		
		public CubeHierarchy Move(int fromIndex, int toIndex)
		{
			return (CubeHierarchy)base.Move(fromIndex, toIndex);
		}
		
		public CubeHierarchy Move(string hierarchyId, int toIndex)
		{
			return (CubeHierarchy)base.Move(hierarchyId, toIndex);
		}

		/// <summary>
		/// Uses cleanUp set to true; pass false to the two-argument overload to remove without
		/// clean-up.
		/// </summary>
		public void Remove(CubeHierarchy item)
		{
			Remove(item, true);
		}
		
		public void Remove(string hierarchyId)
		{
			Remove(hierarchyId, true);
		}

		public void Remove(CubeHierarchy item, bool cleanUp)
		{
			base.Remove(item, cleanUp);
		}
		
		public void Remove(string hierarchyId, bool cleanUp)
		{
			base.Remove(hierarchyId, cleanUp);
		}
		
		public new CubeHierarchy this[int index]
		{
			get
			{
				return (CubeHierarchy)base[index];
			}
		}
		
		public CubeHierarchy this[string hierarchyId]
		{
			get
			{
				// Passes true and the property name "HierarchyID" to GetItem, where Find passes
				// false and null.
				return (CubeHierarchy)GetItem(hierarchyId, true, "HierarchyID");
			}
		}

        protected override Type ItemsType
        {
            get
            {
                return typeof(CubeHierarchy);
            }
        }
    }
}
