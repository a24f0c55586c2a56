/*
 * Lists every attribute of one dimension as it is used in one cube. It walks the AMO object tree
 * on the context's server by name: database, then cube, then cube dimension. The three names are
 * fixed at construction, and each run replaces Attributes with a new collection holding one
 * SourceAttributeItem per CubeAttribute, in AMO order.
 */
using System;

using OlapFramework.Olap.DataPortal;

using Microsoft.AnalysisServices;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Source.Actions
{
	/// <summary>
	/// Reads the attributes of one cube dimension.
	/// </summary>
	[Serializable]
	public class AttributesFetchAction : ActionBase
	{
		private SourceObjectsCollection<SourceAttributeItem> _Attributes;
		private readonly string _Database;
		private readonly string _Cube;
		private readonly string _Dimension;

		public AttributesFetchAction(string aServer, ASServerVersion aServerVersion, string aDatabase, string aCube, string aDimension)
			: base(aServer, aServerVersion, aDatabase, (ASAccessInfo)null)
		{
			_Database = aDatabase;
			_Cube = aCube;
			_Dimension = aDimension;
		}

		/// <summary>
		/// Null until the action has run.
		/// </summary>
		public SourceObjectsCollection<SourceAttributeItem> Attributes
		{
			get { return _Attributes; }
		}

		protected override void ExecuteImplementation(OlapExecutionContext aContext)
		{
			// Created before the name lookups, so if any name fails to resolve, the exception
			// leaves Attributes empty rather than null.
			_Attributes = new SourceObjectsCollection<SourceAttributeItem>();
			foreach (CubeAttribute attribute in aContext.AMOServer.Databases.GetByName(_Database).Cubes.GetByName(_Cube).Dimensions.GetByName(_Dimension).Attributes)
				_Attributes.Add(new SourceAttributeItem(attribute));
		}
	}
}
