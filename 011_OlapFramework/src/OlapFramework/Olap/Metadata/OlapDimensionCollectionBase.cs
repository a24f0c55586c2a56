/*
 * Base for a collection of dimension metadata fetched for one cube in one database.
 * FetchProcessEnd replaces the fetched contents with the same items ordered by caption.
 * RestrictionsFilter prunes hierarchies whose IDs are not in a given set and drops any dimension
 * left with none. Filtering fetches each dimension's hierarchy collection on demand.
 */
namespace OlapFramework.Olap.Metadata
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Xml;
	using OlapFramework.AdomdClient;
	using OlapFramework.Olap.DataPortal;
	using OlapFramework.Olap.DataPortal.Parameters;
	using OlapFramework.Olap.Metadata.OlapInterfaces;

	public abstract class OlapDimensionCollectionBase : OlapMetadataCollectionBase, IOlapCube, IOlapDataBase
	{
		private string _Cube;
		private string _Database;

		public OlapDimensionCollectionBase(OlapConnectionInfo aConnection, Type aItemType, string aDatabase, string aCube) : base(aConnection, aItemType)
		{
			_Database = aDatabase;
			_Cube = aCube;
		}

		public OlapDimensionCollectionBase(OlapConnectionInfo aConnection, XmlNode aXmlNode) : base(aConnection, aXmlNode)
		{
		}

		protected override OlapDataPortalParameterMetadata FetchProcessBegin()
		{
			OlapDataPortalParameterMetadata parameterMetadata = base.FetchProcessBegin();
			parameterMetadata.RequestKind = OlapRequestKind.orDimensions;
			parameterMetadata.Parameters.Add("Cube", _Cube);
			parameterMetadata.Parameters.Add("Database", _Database);
			return parameterMetadata;
		}

		protected override void FetchProcessEnd(OlapDataPortalResultTable aDataPortalResult)
		{
			List<OlapMetadataObjectBase> collection = ResultCollectionPrepare(aDataPortalResult);
			List<OlapMetadataObjectBase> items = new List<OlapMetadataObjectBase>(collection.Count);
			foreach (OlapMetadataObjectBase item in collection)
			{
				// This is an insertion sort using String.Compare. The index moves past every item
				// whose caption is less than or equal to the new one, so equal captions keep their
				// fetch order. For example, B1, A, B2 becomes A, B1, B2.
				int index = 0;
				while ((index < items.Count) && (String.Compare(item.Caption, ((OlapMetadataObjectBase) items[index]).Caption) >= 0))
				{
					index++;
				}
				items.Insert(index, item);
			}
			// Sorted is set to false before the items are re-added by ID, so the caption order
			// built above is the insertion order.
			Clear();
			Capacity = collection.Count;
			Sorted = false;
			foreach (OlapMetadataObjectBase item in items)
			{
				Add(item.ID, item);
			}
		}

		protected override string XmlNodeName => "Dimensions";

		public void RestrictionsFilter(ICollection<string> aRestrictions)
		{
			if (aRestrictions != null)
			{
				IList dimensions = this;
				// Both loops run backwards so that RemoveAt does not shift indices still to be
				// visited. A null restriction set changes nothing. A dimension whose Children is
				// not a hierarchy collection is kept as it is.
				for (int i = dimensions.Count - 1; i >= 0; i--)
				{
					IList hierarchies = (IList) (((OlapDimensionObjectBase) dimensions[i]).Children as OlapHierarchyCollectionBase);
					if (hierarchies != null)
					{
						if (!((OlapHierarchyCollectionBase) hierarchies).IsFetched)
						{
							((OlapHierarchyCollectionBase) hierarchies).Fetch();
						}
						for (int j = hierarchies.Count - 1; j >= 0; j--)
						{
							if (!aRestrictions.Contains(((OlapHierarchyObjectBase) hierarchies[j]).ID))
							{
								hierarchies.RemoveAt(j);
							}
						}
						if (hierarchies.Count == 0)
						{
							dimensions.RemoveAt(i);
						}
					}
				}
			}
		}

		public string Cube => _Cube;

		public string Database => _Database;
	}
}
