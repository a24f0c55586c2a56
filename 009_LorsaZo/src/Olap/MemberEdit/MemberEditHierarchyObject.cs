using System.Collections.Generic;
using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;

namespace LorsaZo.Olap.MemberEdit {
	/// <summary>
	/// Metadata collection object of type Hierarchy. 
	/// Can get childs of type MemberEditLevelObject.
	/// </summary>
	public class MemberEditHierarchyObject : OlapHierarchyObjectBase {
		/// <summary>
		/// Levels are read from this hierarchy on demand; only its ID and caption are copied into
		/// the base object.
		/// </summary>
		private readonly OlapHierarchyObjectBase sourceHierarchy;

		/// <summary>
		/// Creates instance.
		/// </summary>
		/// <param name="aHierarchy">Hierarchy</param>
		public MemberEditHierarchyObject(OlapHierarchyObjectBase aHierarchy): base(aHierarchy.ID, aHierarchy.Caption) {
			this.sourceHierarchy = aHierarchy;
		}

		/// <summary>
		/// Overriden function for create list of subobjects. 
		/// </summary>
		/// <returns></returns>
		protected override OlapMetadataCollectionBase ChildCollectionCreate() {
			// No child collection is built here; levels are reached through LevelsGet on the
			// wrapped hierarchy instead.
			return null;
		}

		public override List<OlapLevelObjectBase> LevelsGet() {
			return this.sourceHierarchy.LevelsGet();
		}

		public override int EstimatedChildrenCount {
			get {
				// Always zero, in line with the null child collection.
				return (0);
			}
		}
	}
}
