/*
 * A level node in the basic metadata tree. Its icon index can be fixed when it is built, and its
 * children are members fetched through a BasicMemberCollection.
 */
using OlapFramework.Olap.Metadata;

namespace LorsaZo.Olap.Basic
{
	public class BasicLevelObject : OlapLevelObjectBase
	{
		#region Private Fields

		/// <summary>
		/// The value -1 means no override, and any negative value has the same effect: ImageIndex
		/// then returns the base class value.
		/// </summary>
		private int imageIndex = -1;

		#endregion

		#region Constructors

		public BasicLevelObject(string aID, string aCaption)
			: base(aID, aCaption)
		{
		}

		public BasicLevelObject(string aID, string aCaption, int aImageIndex)
			: base(aID, aCaption)
		{
			imageIndex = aImageIndex;
		}

		#endregion
	
		#region Protected Methods

		protected override OlapMetadataCollectionBase ChildCollectionCreate()
		{
			// This passes the level's ID as the parent level and null as the parent member, so the
			// collection is scoped to this level rather than to a member.
			return new BasicMemberCollection(ConnectionInfo, Database, Cube, Dimension, Hierarchy, ID, null);
		}

		#endregion

		#region Public Properties

		public override int EstimatedChildrenCount
		{
			get
			{
				return 0;
			}
		}

		public override int ImageIndex
		{
			get
			{
				if (imageIndex >= 0)
					return imageIndex;

				return base.ImageIndex;
			}
		}

		#endregion
	}
}
