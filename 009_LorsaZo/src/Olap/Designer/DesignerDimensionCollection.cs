/*
 * The dimension collection for the designer tree. Its fetch asks the data portal to skip measures.
 * When it is built with aNeedsChildrenFetch set to true, it then loads the cube's hierarchies and
 * levels in two bulk fetches, attaches them under their dimensions, and switches to manual fetch
 * mode.
 */
using System.Xml;
using OlapFramework.Olap;
using OlapFramework.Olap.DataPortal;
using OlapFramework.Olap.DataPortal.Parameters;
using OlapFramework.Olap.Metadata;


namespace LorsaZo.Olap.Designer
{
	public class DesignerDimensionCollection : OlapDimensionCollectionBase
	{
		#region Private Fields

		/// <summary>
		/// Only the four-argument constructor sets this field. The other constructors leave it
		/// false, so no hierarchy or level fetch follows.
		/// </summary>
		private readonly bool forceChildrenFetch;

		#endregion

		#region Constructors

		public DesignerDimensionCollection(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, bool aNeedsChildrenFetch)
			: base(aConnectionInfo, LorsaZoDefs.TYPE_DesignerDimensionObject, aDatabase, aCube)
		{
			forceChildrenFetch = aNeedsChildrenFetch;
		}

		public DesignerDimensionCollection(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube)
			: base(aConnectionInfo, LorsaZoDefs.TYPE_DesignerDimensionObject, aDatabase, aCube)
		{
		}

		public DesignerDimensionCollection(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode)
			: base(aConnectionInfo, aXmlNode)
		{
		}

		#endregion

		#region Private Methods

		private void HierarchyLevelsFetch()
		{
			// Empty strings are passed in place of a single dimension and hierarchy. The results
			// are then matched to their parents by ID in the loops below.
			DesignerHierarchyCollection designerHierarchyCollection = new DesignerHierarchyCollection(ConnectionInfo, Database, Cube, string.Empty);
			designerHierarchyCollection.Fetch();

			DesignerLevelCollection designerLevelCollection = new DesignerLevelCollection(ConnectionInfo, Database, Cube, string.Empty, string.Empty);
			designerLevelCollection.Fetch();

			// Each dimension scans every hierarchy, and each matching hierarchy scans every level.
			// The cost therefore grows with the product of the three counts.
			foreach (DesignerDimensionObject designerDimensionObject in this.Values)
			{
				foreach (DesignerHierarchyObject designerHierarchyObject in designerHierarchyCollection.Values)
				{
					if (designerHierarchyObject.Dimension == designerDimensionObject.ID)
					{
						designerDimensionObject.ChildHierarchyAdd(designerHierarchyObject);

						foreach (DesignerLevelObject designerLevelObject in designerLevelCollection.Values)
						{
							if (designerLevelObject.Hierarchy == designerHierarchyObject.ID)
								designerHierarchyObject.ChildLevelAdd(designerLevelObject);
						}
					}
				}
			}

			ManualFetchModeSet(true);
		}

		#endregion

		#region Protected Methods

		protected override OlapDataPortalParameterMetadata FetchProcessBegin()
		{
			OlapDataPortalParameterMetadata retVal = base.FetchProcessBegin();
			retVal.Parameters.Add("SkipMeasures", true);
			return retVal;
		}

		protected override void FetchProcessEnd(OlapDataPortalResultTable aDataPortalResult)
		{
			base.FetchProcessEnd(aDataPortalResult);

			// This runs after the base has filled the collection, because HierarchyLevelsFetch
			// iterates this.Values.
			if (forceChildrenFetch)
				this.HierarchyLevelsFetch();
		}

		#endregion
	}
}
