namespace Microsoft.AnalysisServices
{
	using System;
	using System.Xml.Serialization;
	using System.Runtime.InteropServices;
	using System.ComponentModel;

	[Guid("72245140-F8BD-4705-AE23-6DFABA51F92D")]
	public sealed class CubeDimensionBinding : Binding
	{
		private string cubeDimensionID;
		private string cubeID;
		private string dataSourceID;
		private string filter;

		// construction -----------------------------------------------------------------

		// - public -

		public CubeDimensionBinding()
		{
		}

		public CubeDimensionBinding(string dataSourceId, string cubeId, string cubeDimensionId)
		{
			DataSourceID = dataSourceId; // normalize
			CubeID = cubeId; // normalize
			CubeDimensionID = cubeDimensionId; // normalize
		}

		// operations --------------------------------------------------------------------

		// base

		/// <summary>
		/// Returns a clone of this object
		/// </summary>
		public override Binding Clone()
		{
			return CopyTo(new CubeDimensionBinding());
		}

		// - public -

		/// <summary>
		/// Copies this CubeDimensionBinding to another CubeDimensionBinding
		/// </summary>
		public CubeDimensionBinding CopyTo(CubeDimensionBinding obj)
		{
			base.CopyTo(obj);

			obj.DataSourceID = DataSourceID;
			obj.CubeID = CubeID;
			obj.CubeDimensionID = CubeDimensionID;
			obj.Filter = Filter;

			return obj;
		}

		// base

		public override string ToString()
		{
			String[] items =
			{
				DataSourceID, ".", CubeID, ".", CubeDimensionID
			};

			// Null parts become empty text. Example: "DS", "C", "D" gives "DS.C.D", and a null
			// cube ID gives "DS..D".
			return string.Concat(items);
		}

		// - internal -

		internal void Validate(ModelComponent obj,
		                       string propertyName,
		                       Database parentDatabase,
		                       ValidationErrorCollection errors,
		                       ServerEdition serverEdition)
		{
			// validate data source
			bool isIMDA = (dataSourceID == ".");
			// This stays null unless DataSourceID is "." and a cube with that ID exists. Only then
			// is the cube dimension ID checked against a real cube.
			Cube cube = null;

			// The three checks run independently and add to errors. Nothing is returned, so
			// callers must inspect the collection.
			if (dataSourceID == null)
			{
				errors.Add(obj, ValidationSR.BindingProperty_UnspecifiedReference(propertyName, SR.DataSource));
			}
			else
			{
				// The DataSources collection is checked only when the data source ID is not ".".
				// The value "." is accepted without a lookup.
				if (!isIMDA)
				{
					if (parentDatabase == null)
					{
						errors.Add(
							obj,
							ValidationSR.BindingProperty_CannotCheckReference(propertyName, SR.DataSource, SR.Database));
					}
					else if (!parentDatabase.DataSources.Contains(dataSourceID))
					{
						errors.Add(
							obj,
							ValidationSR.BindingProperty_UnknownReference(propertyName, SR.DataSource, dataSourceID));
					}
				}
			}

			// validate cube
			if (cubeID == null)
			{
				errors.Add(obj, ValidationSR.BindingProperty_UnspecifiedReference(propertyName, SR.Cube));
			}
			else
			{
				// The cube is looked up only for the "." data source. For any other data source,
				// CubeID is checked only for null.
				if (isIMDA)
				{
					if (parentDatabase == null)
					{
						errors.Add(
							obj,
							ValidationSR.BindingProperty_CannotCheckReference(propertyName, SR.Cube, SR.Database));
					}
					else
					{
						cube = parentDatabase.Cubes.Find(cubeID);

						if (cube == null)
						{
							errors.Add(
								obj,
								ValidationSR.BindingProperty_UnknownReference(propertyName, SR.Cube, cubeID));
						}
					}
				}
			}

			// validate cube dimension
			if (cubeDimensionID == null)
			{
				errors.Add(obj, ValidationSR.BindingProperty_UnspecifiedReference(propertyName, SR.CubeDimension));
			}
			else
			{
				// When no cube was resolved, a non-null CubeDimensionID passes without a lookup.
				if (cube != null)
				{
					if (!cube.Dimensions.Contains(cubeDimensionID))
					{
						errors.Add(
							obj,
							ValidationSR.BindingProperty_UnknownReference(
								propertyName, SR.CubeDimension, cubeDimensionID));
					}
				}
			}
		}

		// operations ---------------------------------------------

		// - accessors -

		/// <summary>
		/// Represents the identifier of the dimension as it appears inside a cube. See CubeDimension.ID.
		/// </summary>
		[ReadOnly(true)]
		[LocalizedDescription("PropertyDescription_CubeDimensionBinding_CubeDimensionID")]
		[XmlElement(IsNullable = false)]
		public string CubeDimensionID
		{
			get { return this.cubeDimensionID; }
			set { this.cubeDimensionID = Utils.Trim(value); }
		}

		/// <summary>
		/// Represents a reference to a Cube.ID in the parent Database.
		/// </summary>
		[ReadOnly(true)]
		[LocalizedDescription("PropertyDescription_CubeDimensionBinding_CubeID")]
		[XmlElement(IsNullable = false)]
		public string CubeID
		{
			get { return this.cubeID; }
			set { this.cubeID = Utils.Trim(value); }
		}

		/// <summary>
		/// Represents a reference to a DataSource.ID in the parent Database.
		/// </summary>
		[LocalizedDescription("PropertyDescription_CubeDimensionBinding_DataSourceID")]
		[ReadOnly(true)]
		[XmlElement(IsNullable = false)]
		public string DataSourceID
		{
			get { return this.dataSourceID; }
			set { this.dataSourceID = Utils.Trim(value); }
		}

		/// <summary>
		/// Returns the original filter for extending or restricting the data returned by the Integrated Data Source.
		/// </summary>
		[LocalizedDescription("PropertyDescription_CubeDimensionBinding_Filter")]
		[ReadOnly(true)]
		[XmlElement(IsNullable = false)]
		public string Filter
		{
			get { return this.filter; }
			// Unlike the ID properties, the filter is stored as given, without trimming.
			set { this.filter = value; }
		}
	} // CubeDimensionBinding
}
