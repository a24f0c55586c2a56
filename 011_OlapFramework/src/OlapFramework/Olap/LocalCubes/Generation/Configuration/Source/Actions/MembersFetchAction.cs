using System;
using System.Collections.Specialized;
using System.Data;

using OlapFramework.AdomdClient;
using OlapFramework.Olap.DataPortal;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Source.Actions
{
	/// <summary>
	/// Reads the members of a hierarchy (or attribute) through ADOMD with the caller's access info:
	/// the children of a parent member, the members of a level, or else the members of the top level.
	/// </summary>
	[Serializable]
	public class MembersFetchAction : ActionBase
	{
		private SourceObjectsCollection<SourceMemberItem> _Members;
		private readonly string _Cube;
		private readonly string _Dimension;
		private readonly string _Hierarchy;
		private readonly string _Level;
		private readonly string _ParentMember;

		public MembersFetchAction(string aServer, ASServerVersion aServerVersion, string aDatabase, string aCube, string aDimension, string aHierarchy, string aLevel, string aParentMember, ASAccessInfo aAccessInfo)
			: base(aServer, aServerVersion, aDatabase, aAccessInfo)
		{
			_Cube = aCube;
			_Dimension = aDimension;
			_Hierarchy = aHierarchy;
			_Level = aLevel;
			_ParentMember = aParentMember;
		}

		/// <summary>
		/// Null until the action has run.
		/// </summary>
		public SourceObjectsCollection<SourceMemberItem> Members
		{
			get { return _Members; }
		}

		protected override void ExecuteImplementation(OlapExecutionContext aContext)
		{
			OlapConnectionInfo lInfo = OlapConnectionInfoGet();
			// The connection carries the roles, effective user and locale of the action's access info.
			ConnectionString lConnectionString = new ConnectionString()
			{
				DataSource = lInfo.ServerInfo.Server,
				DataSourceVersion = lInfo.ServerVersion,
				Catalog = Database,
				Roles = lInfo.AccessInfo.Roles,
				EffectiveUserName = lInfo.AccessInfo.EffectiveUserName,
				LocaleID = lInfo.AccessInfo.LCID,
				UseSSPI = lInfo.ServerInfo.UseSSPI,
				UserName = lInfo.ServerInfo.Login,
				Password = lInfo.ServerInfo.Password,
				MDXUniqueNameStyle = lInfo.MDXUniqueNameStyle
			};
			ListDictionary lRestrictions = new ListDictionary();
			lRestrictions.Add(OlapFrameworkDefs.CUBE_NAME, _Cube);
			lRestrictions.Add(OlapFrameworkDefs.HIERARCHY_UNIQUE_NAME, string.Format("[{0}].[{1}]", _Dimension, _Hierarchy));
			if (_ParentMember != null)
			{
				lRestrictions.Add(OlapFrameworkDefs.MEMBER_UNIQUE_NAME, _ParentMember);
				// 1 is MDTREEOP_CHILDREN.
				lRestrictions.Add(OlapFrameworkDefs.TREE_OP, 1);
			}
			else if (_Level != null)
				lRestrictions.Add(OlapFrameworkDefs.LEVEL_UNIQUE_NAME, _Level);
			else
				lRestrictions.Add(OlapFrameworkDefs.LEVEL_NUMBER, 0);

			_Members = new SourceObjectsCollection<SourceMemberItem>();
			using (AdomdConnection lConnection = new AdomdConnection(lConnectionString.ToString()))
			{
				lConnection.Open();
				foreach (DataRow lRow in AdomdUtils.GetRows(lConnection, OlapFrameworkDefs.MDSCHEMA_MEMBERS, lRestrictions))
					_Members.Add(new SourceMemberItem((string)lRow[OlapFrameworkDefs.MEMBER_CAPTION], (string)lRow[OlapFrameworkDefs.MEMBER_UNIQUE_NAME], Convert.ToInt32(lRow[OlapFrameworkDefs.CHILDREN_CARDINALITY])));
			}
		}
	}
}
