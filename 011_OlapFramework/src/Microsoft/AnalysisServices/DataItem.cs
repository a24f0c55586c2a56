/*
 * Describes one bound column value: an OLE DB data type limited to a fixed list, plus size,
 * collation, format, MIME type, null handling, trimming, invalid XML character handling,
 * annotations and a Binding source. Ownership is held in a private parent that is either a
 * DataItemCollection or a model component. The static ChangeValue helpers detach the old item and
 * attach the new one, moving the item and its source between IContainer instances. Changing
 * DataType validates the value and, for a dimension attribute key column, pushes the new type to
 * the matching measure group attribute key columns in the database's cubes. CopyTo and Clone build
 * detached copies with a cloned Binding.
 */
namespace Microsoft.AnalysisServices {
	using System;
	using System.Runtime.InteropServices;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Data.OleDb;
	using System.Drawing.Design;
	using System.Xml.Serialization;
	using System.Security.Permissions;

	[Guid("DC06C2CC-28F4-41d0-AB97-7C78561AC9DC")]
	[TypeConverter("Microsoft.AnalysisServices.Design.DataItemTypeConverter, Microsoft.AnalysisServices.Design")]
	[Designer("Microsoft.AnalysisServices.Design.DataItemDesigner, Microsoft.AnalysisServices.Design", typeof(IDesigner))]
	public sealed class DataItem : Component, ICloneable {

	#region Fields
		/// <summary>
		/// Whitelist scanned linearly by the DataType setter; AllowedDataTypes hands out a copy, so
		/// callers cannot alter it.
		/// </summary>
		private static OleDbType[] allowedDataTypes = new OleDbType[] {
			OleDbType.BigInt,    
			OleDbType.Binary,
			OleDbType.Boolean,
			OleDbType.Currency,
			OleDbType.Date,
			OleDbType.Double,
			OleDbType.Integer,
			OleDbType.Single,
			OleDbType.SmallInt,
			OleDbType.TinyInt,
			OleDbType.UnsignedBigInt,
			OleDbType.UnsignedInt,
			OleDbType.UnsignedSmallInt,
			OleDbType.UnsignedTinyInt,
			OleDbType.WChar,
		};
		private AnnotationCollection annotations;
		private string collation;
		private int dataSize;
		private OleDbType dataType;
		private string format;
		private InvalidXmlCharacters invalidXmlCharacters;
		private string mimeType;
		private NullProcessing nullProcessing;
		/// <summary>
		/// Filled by the static constructor through reflection, so it holds the actual name of the
		/// NullProcessing property.
		/// </summary>
		internal static string NullProcessingPropertyName;
		/// <summary>
		/// Either the DataItemCollection holding this item or the owning component, and null while
		/// detached; only MoveTo assigns it.
		/// </summary>
		private object parent;
		private Binding source;
		private Trimming trimming;
	#endregion

	#region Constructors
		/// <summary>
		/// Every constructor starts from the same defaults: WChar, automatic null processing and
		/// right trimming.
		/// </summary>
		public DataItem() {
			this.dataType = OleDbType.WChar;
			this.nullProcessing = NullProcessing.Automatic;
			this.trimming = Trimming.Right;
			this.annotations = new AnnotationCollection();
		}

		/// <summary>
		/// Source is assigned through the property rather than the field, so the assignment goes
		/// through Binding.ChangeValue.
		/// </summary>
		public DataItem(Binding source) {
			this.dataType = OleDbType.WChar;
			this.nullProcessing = NullProcessing.Automatic;
			this.trimming = Trimming.Right;
			this.annotations = new AnnotationCollection();
			this.Source = source;
		}

		public DataItem(
			Binding source, 
			OleDbType dataType
			) {
			// The field is preset to WChar before the DataType setter runs, so passing WChar skips
			// validation and propagation. Any other value is checked against the whitelist and may
			// throw ArgumentOutOfRangeException.
			this.dataType = OleDbType.WChar;
			this.nullProcessing = NullProcessing.Automatic;
			this.trimming = Trimming.Right;
			this.annotations = new AnnotationCollection();
			this.Source = source;
			this.DataType = dataType;
		}

		public DataItem(
			string tableName, 
			string columnName
			) {
			this.dataType = OleDbType.WChar;
			this.nullProcessing = NullProcessing.Automatic;
			this.trimming = Trimming.Right;
			this.annotations = new AnnotationCollection();
			// The table and column names are wrapped in a new ColumnBinding.
			this.Source = new ColumnBinding(tableName, columnName);
		}

		public DataItem(
			Binding source, 
			OleDbType dataType, 
			int dataSize
			) {
			this.dataType = OleDbType.WChar;
			this.nullProcessing = NullProcessing.Automatic;
			this.trimming = Trimming.Right;
			this.annotations = new AnnotationCollection();
			this.Source = source;
			this.DataType = dataType;
			this.DataSize = dataSize;
		}

		public DataItem(
			string tableName, 
			string columnName, 
			OleDbType dataType
			) {
			this.dataType = OleDbType.WChar;
			this.nullProcessing = NullProcessing.Automatic;
			this.trimming = Trimming.Right;
			this.annotations = new AnnotationCollection();
			this.Source = new ColumnBinding(tableName, columnName);
			this.DataType = dataType;
		}

		public DataItem(
			string tableName, 
			string columnName, 
			OleDbType dataType, 
			int dataSize
			) {
			this.dataType = OleDbType.WChar;
			this.nullProcessing = NullProcessing.Automatic;
			this.trimming = Trimming.Right;
			this.annotations = new AnnotationCollection();
			this.Source = new ColumnBinding(tableName, columnName);
			this.DataType = dataType;
			this.DataSize = dataSize;
		}

		static DataItem() {
			NullProcessingPropertyName = typeof(DataItem).GetProperty("NullProcessing").Name;
		}
	#endregion

	#region Methods
		/// <summary>
		/// Adds the source together with the item, so both share one container; RemoveFromContainer
		/// undoes both steps.
		/// </summary>
		internal void AddToContainer(IContainer container) {
			container.Add(this);
			if (this.source != null) {
				container.Add(this.source);
			}
		}

		/// <summary>
		/// Acts only when this item sits in its DimensionAttribute's KeyColumns, the dimension is
		/// Ready and has a database. For each cube dimension that references the dimension, it
		/// looks in each measure group for a regular measure group dimension with that cube
		/// dimension's ID and an attribute with the same ID. It then sets the key column at the
		/// same position to the new type. Example: this item is key column 1, so a measure group
		/// attribute with only one key column is skipped.
		/// </summary>
		private void ChangeDataTypeForDependents() {
			DimensionAttribute parentAttr = this.Parent as DimensionAttribute;
			if (parentAttr != null) {
				DataItemCollection col = parentAttr.KeyColumns;
				if (col == this.OwningCollection) {
					Dimension parentDim = parentAttr.Parent;
					if (parentDim != null && parentDim.InternalState == MajorObjectState.Ready) {
						Database parentDB = parentDim.Parent;
						if (parentDB != null) {
							int pos = this.OwningCollection.IndexOf(this);
							string dimID = parentDim.ID;
							string attrID = parentAttr.ID;
							foreach (Cube cube in parentDB.Cubes) {
								foreach (CubeDimension cubeDim in cube.Dimensions) {
									if (Utils.AreIDsEqual(cubeDim.DimensionID, dimID)) {
										foreach (MeasureGroup measureGroup in cube.MeasureGroups) {
											RegularMeasureGroupDimension mGroupDim = measureGroup.Dimensions.Find(cubeDim.ID) as RegularMeasureGroupDimension;
											if (mGroupDim != null) {
												MeasureGroupAttribute mGroupAttr = mGroupDim.Attributes.Find(attrID);
												if (mGroupAttr != null && mGroupAttr.KeyColumns.Count > pos) {
													mGroupAttr.KeyColumns[pos].DataType = this.dataType;
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Assigning the same instance does nothing. A new item that already has a parent is
		/// rejected before anything changes. The old item is detached first, then the new one joins
		/// the collection's owner's container, so col.parent must be set.
		/// </summary>
		internal static void ChangeValue(DataItemCollection col, DataItem oldValue, DataItem newValue) {
			if (oldValue != newValue) {
				if (newValue != null && newValue.parent != null) {
					throw new InvalidOperationException(SR.DataItem_IsAlreadyUsedForAnotherObject);
				}
				if (oldValue != null) {
					oldValue.MoveTo(null, null);
				}
				if (newValue != null) {
					newValue.MoveTo(col, col.parent.Container);
				}
			}
		}

		/// <summary>
		/// Returns newValue so a property setter can store the result in its field in one
		/// statement.
		/// </summary>
		internal static DataItem ChangeValue(ModelComponent obj, DataItem oldValue, DataItem newValue) {
			if (oldValue != newValue) {
				if (newValue != null && newValue.parent != null) {
					throw new InvalidOperationException(SR.DataItem_IsAlreadyUsedForAnotherObject);
				}
				if (oldValue != null) {
					oldValue.MoveTo(null, null);
				}
				if (newValue != null) {
					newValue.MoveTo(obj, obj.Container);
				}
			}
			return newValue;
		}

		public DataItem Clone() {
			return this.CopyTo(new DataItem());
		}

		/// <summary>
		/// Values are copied through the property setters, so obj's DataType is validated and
		/// propagated to its own dependents. The Binding is cloned so the two items never share
		/// one. Annotations are copied into obj's existing collection. The parent is not copied, so
		/// obj keeps whatever owner it already had.
		/// </summary>
		public DataItem CopyTo(DataItem obj) {
			if (obj == null) {
				throw new ArgumentNullException("obj");
			}
			if (obj == this) {
				throw new InvalidOperationException(SR.Copy_DestinationIsSelf);
			}
			obj.DataType = this.DataType;
			obj.DataSize = this.DataSize;
			obj.MimeType = this.MimeType;
			obj.NullProcessing = this.NullProcessing;
			obj.Trimming = this.Trimming;
			obj.InvalidXmlCharacters = this.InvalidXmlCharacters;
			obj.Collation = this.Collation;
			obj.Format = this.Format;
			obj.Source = (this.Source != null) ? (Binding) this.Source.Clone() : null;
			this.Annotations.CopyTo(obj.Annotations);
			return obj;
		}

		/// <summary>
		/// A null source yields null and discards dest; a null dest is replaced by a new DataItem.
		/// </summary>
		internal static DataItem CopyTo(DataItem source, DataItem dest) {
			if (source != null) {
				if (dest == null) {
					dest = new DataItem();
				}
				source.CopyTo(dest);
				return dest;
			}
			return null;
		}

		/// <summary>
		/// Includes Single, Double and Currency as well as every integer type; Boolean, Date,
		/// Binary and WChar return false.
		/// </summary>
		internal static bool IsNumericType(OleDbType restrictedType) {
			switch (restrictedType) {
				case OleDbType.SmallInt: {
					return true;
				}
				case OleDbType.Integer: {
					return true;
				}
				case OleDbType.Single: {
					return true;
				}
				case OleDbType.Double: {
					return true;
				}
				case OleDbType.Currency: {
					return true;
				}
				case OleDbType.TinyInt: {
					return true;
				}
				case OleDbType.UnsignedTinyInt: {
					return true;
				}
				case OleDbType.UnsignedSmallInt: {
					return true;
				}
				case OleDbType.UnsignedInt: {
					return true;
				}
				case OleDbType.BigInt: {
					return true;
				}
				case OleDbType.UnsignedBigInt: {
					return true;
				}
				default: {
					return false;
				}
			}
		}

		/// <summary>
		/// The container is swapped only when it differs, but parent is always updated, so a move
		/// between two owners in the same container still changes Parent.
		/// </summary>
		private void MoveTo(object newParent, IContainer newContainer) {
			IContainer oldContainer = this.Container;
			if (oldContainer != newContainer) {
				if (oldContainer != null) {
					this.RemoveFromContainer(oldContainer);
				}
				if (newContainer != null) {
					this.AddToContainer(newContainer);
				}
			}
			this.parent = newParent;
		}

		internal void RemoveFromContainer(IContainer container) {
			container.Remove(this);
			if (this.source != null) {
				container.Remove(this.source);
			}
		}

		/// <summary>
		/// The explicit interface version returns the same copy that the public Clone builds.
		/// </summary>
		object ICloneable.Clone() {
			return this.CopyTo(new DataItem());
		}

		/// <summary>
		/// A detached or unbound item prints a fixed placeholder instead of throwing.
		/// </summary>
		public override string ToString() {
			Binding source = this.Source;
			if (source != null) {
				return source.ToString();
			}
			return "[ ? ]";
		}
	#endregion

	#region Properties
		/// <summary>
		/// Returns a fresh copy on each call, so edits by callers never reach the whitelist.
		/// </summary>
		public static OleDbType[] AllowedDataTypes { get {return (OleDbType[]) allowedDataTypes.Clone();} }

		[Browsable(false)]
		[XmlArrayItem(typeof(Annotation))]
		[XmlArray]
		public AnnotationCollection Annotations { get {return this.annotations;} }

		[XmlElement(IsNullable=false)]
		[Editor("Microsoft.AnalysisServices.Design.CollationPropertyTypeEditor, Microsoft.AnalysisServices.Design", typeof(UITypeEditor))]
		[LocalizedDescription("PropertyDescription_DataItem_Collation")]
		[TypeConverter("Microsoft.AnalysisServices.Design.CollationTypeConverter, Microsoft.AnalysisServices.Design")]
		public string Collation { get {return this.collation;} set {this.collation = Utils.Trim(value);} }

		[LocalizedDescription("PropertyDescription_DataItem_DataSize")]
		[DefaultValue(0)]
		public int DataSize { get {return this.dataSize;} set {this.dataSize = value;} }

		[Editor("Microsoft.AnalysisServices.Design.DataItemDataTypePropertyTypeEditor, Microsoft.AnalysisServices.Design", typeof(UITypeEditor))]
		[TypeConverter("Microsoft.AnalysisServices.Design.DataItemDataTypePropertyTypeConverter, Microsoft.AnalysisServices.Design")]
		[LocalizedDescription("PropertyDescription_DataItem_DataType")]
		public OleDbType DataType {
			get { return this.dataType; }
			set {
				// Reassigning the current type returns at once, with no validation and no
				// propagation. An unsupported type throws and leaves the field unchanged. A
				// supported type is stored before ChangeDataTypeForDependents runs, because that
				// method reads the field.
				if (this.dataType != value) {
					int i = 0, num = allowedDataTypes.Length;
					while (i < num) {
						if (allowedDataTypes[i] == value) {
							this.dataType = value;
							this.ChangeDataTypeForDependents();
							return;
						}
						i++;
					}
					throw new ArgumentOutOfRangeException("value", (object) value, SR.DataItem_UnsupportedDataType(value.ToString()));
				}
			}
		}

		[TypeConverter("Microsoft.AnalysisServices.Design.FormatConverter, Microsoft.AnalysisServices.Design")]
		[XmlElement(IsNullable=false)]
		[LocalizedDescription("PropertyDescription_DataItem_Format")]
		public string Format { get {return this.format;} set {this.format = Utils.Trim(value);} }

		/// <summary>
		/// Unlike IsNumericType, this excludes Single, Double and Currency.
		/// </summary>
		internal bool HasIntegerDataType {
			get {
				switch (this.dataType) {
					case OleDbType.SmallInt: {
						return true;
					}
					case OleDbType.Integer: {
						return true;
					}
					case OleDbType.TinyInt: {
						return true;
					}
					case OleDbType.UnsignedTinyInt: {
						return true;
					}
					case OleDbType.UnsignedSmallInt: {
						return true;
					}
					case OleDbType.UnsignedInt: {
						return true;
					}
					case OleDbType.BigInt: {
						return true;
					}
					case OleDbType.UnsignedBigInt: {
						return true;
					}
					default: {
						return false;
					}
				}
			}
		}

		[DefaultValue(0)]
		[LocalizedDescription("PropertyDescription_DataItem_InvalidXmlCharacters")]
		public InvalidXmlCharacters InvalidXmlCharacters { get {return this.invalidXmlCharacters;} set {this.invalidXmlCharacters = value;} }

		[XmlElement(IsNullable=false)]
		[TypeConverter("Microsoft.AnalysisServices.Design.MimeTypeConverter, Microsoft.AnalysisServices.Design")]
		[LocalizedDescription("PropertyDescription_DataItem_MimeType")]
		public string MimeType { get {return this.mimeType;} set {this.mimeType = value;} }

		[DefaultValue(NullProcessing.Automatic)]
		[TypeConverter("Microsoft.AnalysisServices.Design.DataItemNullProcessingPropertyTypeConverter, Microsoft.AnalysisServices.Design")]
		[Editor("Microsoft.AnalysisServices.Design.DataItemNullProcessingPropertyTypeEditor, Microsoft.AnalysisServices.Design", typeof(UITypeEditor))]
		[LocalizedDescription("PropertyDescription_DataItem_NullProcessing")]
		public NullProcessing NullProcessing { get {return this.nullProcessing;} set {this.nullProcessing = value;} }

		[XmlIgnore]
		internal DataItemCollection OwningCollection { get {return this.parent as DataItemCollection;} }

		[XmlIgnore]
		[Browsable(false)]
		public IModelComponent Parent {
			get
			{
				if (this.parent is DataItemCollection)
				{
					return ((DataItemCollection)this.parent).parent;
				}
				return (IModelComponent)this.parent;
			}
		}

		[TypeConverter("Microsoft.AnalysisServices.Design.BindingTypeConverter, Microsoft.AnalysisServices.Design")]
		[ReadOnly(true)]
		[XmlElement(IsNullable=false)]
		[LocalizedDescription("PropertyDescription_DataItem_Source")]
		public Binding Source { get {return this.source;} set {this.source = Binding.ChangeValue(this, this.source, value);} }

		[DefaultValue(Trimming.Right)]
		[LocalizedDescription("PropertyDescription_DataItem_Trimming")]
		public Trimming Trimming { get {return this.trimming;} set {this.trimming = value;} }
	#endregion
	}
}
