/*
 * Represents a data source view inside a Database: it holds a data source ID and a DataSet schema
 * in a body object that can be loaded separately. Changing the schema goes through ChangeValue,
 * which keeps the component container in step by removing the old DataSet, tables and columns and
 * adding the new ones. Dependency walks go over the parent database's dimensions, cubes and mining
 * structures and recurse into each one bound to this view. Parent lookups come in pairs: one
 * returns null when there is no parent, the other throws. Validation and the data source lookups
 * treat a DataSourceID of "." as needing no data source.
 */
namespace Microsoft.AnalysisServices 
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.ComponentModel.Design.Serialization;
    using System.Data;
    using System.Runtime.InteropServices;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Xml.Schema;

    /// <summary>
    /// DesignXmlSerializer, DesignerComponentSerializer, OnlineComponentSerializer.
    /// </summary>
    [DesignerSerializer("Microsoft.DataWarehouse.Serialization.DesignXmlSerializer, Microsoft.DataWarehouse, PublicKeyToken=89845dcd8080cc91", "Microsoft.DataWarehouse.Serialization.DesignerComponentSerializer, Microsoft.DataWarehouse, PublicKeyToken=89845dcd8080cc91")]
    [Designer("Microsoft.AnalysisServices.Design.DataSourceDesigner, Microsoft.AnalysisServices.Design", typeof(IDesigner))]
    [Designer("Microsoft.AnalysisServices.Design.DataSourceDesigner, Microsoft.AnalysisServices.Design", typeof(IRootDesigner))]
    [DesignerCategory("Designer")]
    [Guid("66A0FB41-ADB5-4729-B315-C191F7FD3E90")]
    [XmlRoot("DataSourceView", Namespace = "http://schemas.microsoft.com/analysisservices/2003/engine")]
    [DesignerSerializer("Microsoft.DataWarehouse.Serialization.OnlineComponentSerializer, Microsoft.DataWarehouse, PublicKeyToken=89845dcd8080cc91", "Microsoft.DataWarehouse.Serialization.OnlineComponentSerializer, Microsoft.DataWarehouse, PublicKeyToken=89845dcd8080cc91")]
    public sealed class DataSourceView : MajorObject, IComponent, IMajorObject, IModelComponent, INamedComponent, ICloneable, IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the DataSourceView class
        /// </summary>
        public DataSourceView()
        {
        }

        /// <summary>
        /// Initializes a new instance of the DataSourceView class
        /// </summary>
        public DataSourceView(string name) : base(name) 
        {
        }

        /// <summary>
        /// Initializes a new instance of the DataSourceView class
        /// </summary>
        public DataSourceView(string name, string id) : base(name, id)
        {
        }

        /// <summary>
        /// Keeps the container's registrations in step with the Schema value and returns newValue
        /// in every case. Nothing happens if the value is the same reference or there is no
        /// container. Columns are removed before their table and tables before their DataSet.
        /// Adding runs the other way, DataSet first and then each table followed by its columns.
        /// For example, a new DataSet with one table of two columns leads to four Add calls.
        /// </summary>
        internal static DataSet ChangeValue(DataSourceView obj, DataSet oldValue, DataSet newValue)
        {
            if (oldValue != newValue)
            {
                if (obj.Container != null)
                {
                    if (oldValue != null)
                    {
                        foreach (DataTable table in oldValue.Tables)
                        {
                            foreach (DataColumn column in table.Columns)
                            {
                                obj.Container.Remove(column);
                            }
                            obj.Container.Remove(table);
                        }
                        obj.Container.Remove(oldValue);
                    }
                    if (newValue != null)
                    {
                        obj.Container.Add(newValue);
                        foreach (DataTable table2 in newValue.Tables)
                        {
                            obj.Container.Add(table2);
                            foreach (DataColumn column2 in table2.Columns)
                            {
                                obj.Container.Add(column2);
                            }
                        }
                    }
                }
            }
            return newValue;
        }

        ///<Summary>
        /// <para>
        ///   Make a clone of this object,
        ///   can insert it into another Database
        ///   without conflicts in ID or Name
        /// </para>
        ///</Summary>
        public DataSourceView Clone()
        {
            // Always forces the body to load, so the copy has DataSourceID and Schema even if this
            // view's body was never loaded.
            return this.CopyTo(new DataSourceView());
        }

        protected internal override MajorObject Clone(bool forceBodyLoading)
        {
            // Passes the caller's forceBodyLoading on unchanged, unlike the public Clone, which
            // always forces it.
            MajorObject obj2 = new DataSourceView();
            this.CopyTo(obj2, forceBodyLoading);
            return obj2;
        }

        ///<Summary>
        /// <para>
        ///   Make a clone of this object into
        ///   the given destination.
        ///   can insert it into another Database
        ///   without conflicts in ID or Name
        /// </para>
        ///</Summary>
        public DataSourceView CopyTo(DataSourceView obj)
        {
            // Always copies the body by passing forceBodyLoading as true, and returns the same
            // destination so calls can be chained.
            this.CopyTo(obj, true);
            return obj;
        }

        protected internal override void CopyTo(MajorObject destination, bool forceBodyLoading)
        {
            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }
            // The destination must be a DataSourceView, because the body fields copied below exist
            // only on this type.
            DataSourceView obj2 = destination as DataSourceView;
            if (obj2 == null)
            {
                throw new ArgumentException(SR.Copy_InvalidDestination, "destination");
            }
            base.CopyTo(destination, forceBodyLoading);
            // The body is copied only if it is already loaded or the caller forces it; otherwise
            // only the base part is copied.
            if (this.IsLoaded || forceBodyLoading)
            {
                obj2.DataSourceID = this.DataSourceID;
                DataSet schema = this.Schema;
                // DataSet.Copy gives the destination its own DataSet, so later edits to one schema
                // do not affect the other. Assigning it through the Schema setter also registers
                // it in the destination's container.
                obj2.Schema = (schema == null) ? null : schema.Copy();
            }
        }

        /// <summary>
        /// Adds nothing to createReferences, and all three parameters are ignored.
        /// </summary>
        protected internal override void GetCreateReferences(Hashtable createReferences, bool considerPermissions, bool considerPartitions)
        {
        }

        /// <summary>
        /// Recursively gets all the objects that are related to this object in any way (objects that it refers to and objects that refer to it).
        /// </summary>
        /// <param name="dependents">The target list</param>
        /// <returns>The target list</returns>
        public override Hashtable GetDependents(Hashtable dependents)
        {
            if (dependents == null)
            {
                throw new ArgumentNullException("dependents");
            }
            // With no parent database there is nothing to search, so the table is returned
            // unchanged.
            Database parent = this.ParentOrNull;
            if (parent != null)
            {
                foreach (Dimension dimension in parent.Dimensions)
                {
                    // The Contains check stops an object from being added twice and keeps the
                    // recursive calls from looping through objects that refer to each other. Each
                    // value records this view as the object that led to the key.
                    if (!dependents.Contains(dimension) && (dimension.DataSourceView == this))
                    {
                        dependents.Add(dimension, this);
                        dimension.GetDependents(dependents);
                    }
                }
                foreach (Cube cube in parent.Cubes)
                {
                    if (!dependents.Contains(cube) && (cube.DataSourceView == this))
                    {
                        dependents.Add(cube, this);
                        cube.GetDependents(dependents);
                    }
                }
                foreach (MiningStructure structure in parent.MiningStructures)
                {
                    if (!dependents.Contains(structure) && (structure.DataSourceView == this))
                    {
                        dependents.Add(structure, this);
                        structure.GetDependents(dependents);
                    }
                }
            }
            return dependents;
        }

        /// <summary>
        /// Recursively gets all the objects related to this actual object that require to be altered when an object is dropped.
        /// </summary>
        protected internal override void GetDropDependents(Hashtable dependentsToAlter, Hashtable dependentsToDrop)
        {
            // Unlike GetDependents, this method does not check its Hashtable arguments for null.
            // dependentsToAlter is only passed on to the recursive calls and is never written
            // here.
            Database parent = this.ParentOrNull;
            if (parent != null)
            {
                foreach (Dimension dimension in parent.Dimensions)
                {
                    if (!dependentsToDrop.Contains(dimension) && (dimension.DataSourceView == this))
                    {
                        dependentsToDrop.Add(dimension, this);
                        dimension.GetDropDependents(dependentsToAlter, dependentsToDrop);
                    }
                }
                foreach (Cube cube in parent.Cubes)
                {
                    if (!dependentsToDrop.Contains(cube))
                    {
                        // A cube bound to this view is dropped whole. Otherwise only the
                        // partitions in its measure groups that are bound to this view are marked
                        // for dropping, and the cube itself is not.
                        if (cube.DataSourceView == this)
                        {
                            dependentsToDrop.Add(cube, this);
                            cube.GetDropDependents(dependentsToAlter, dependentsToDrop);
                        }
                        else
                        {
                            foreach (MeasureGroup group in cube.MeasureGroups)
                            {
                                foreach (Partition partition in group.Partitions)
                                {
                                    if (!dependentsToDrop.Contains(partition) && (partition.DataSourceView == this))
                                    {
                                        dependentsToDrop.Add(partition, this);
                                        partition.GetDropDependents(dependentsToAlter, dependentsToDrop);
                                    }
                                }
                            }
                        }
                    }
                }
                foreach (MiningStructure structure in parent.MiningStructures)
                {
                    if (!dependentsToDrop.Contains(structure) && (structure.DataSourceView == this))
                    {
                        dependentsToDrop.Add(structure, this);
                        structure.GetDropDependents(dependentsToAlter, dependentsToDrop);
                    }
                }
            }
        }

        /// <summary>
        /// Recursively gets all the objects that this object refers to.
        /// </summary>
        /// <param name="references">The target list</param>
        /// <param name="forMajorChildrenAlso">true if child objects that require binding should also be considered</param>
        /// <returns>The target list</returns>
        public override Hashtable GetReferences(Hashtable references, bool forMajorChildrenAlso)
        {
            references = base.GetReferences(references, forMajorChildrenAlso);
            DataSource dataSourceOrNull = this.DataSourceOrNull;
            if (dataSourceOrNull != null)
            {
                // Assigning through the indexer instead of calling Add means a data source that is
                // already listed does not raise an error.
                references[dataSourceOrNull] = null;
            }
            return references;
        }

        void IMajorObject.CreateBody()
        {
            base.body = new DataSourceViewBody(this);
        }

        bool IMajorObject.DependsOn(IMajorObject obj)
        {
            if (obj == null)
            {
                return false;
            }
            Database parentOrNull = this.ParentOrNull;
            // True only if obj is the parent database, the parent server, or the data source this
            // view refers to; a null obj gives false.
            return (((parentOrNull == obj) || (this.ParentServerOrNull == obj)) || ((obj is DataSource) && (this.DataSourceOrNull == obj)));
        }

        void IMajorObject.WriteRef(XmlWriter writer)
        {
            ((IMajorObject) this.ParentOrException).WriteRef(writer);
            // The parent database writes its own reference elements first, and this view's ID
            // element follows them. This throws if there is no parent.
            writer.WriteElementString("DataSourceViewID", this.ID);
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// Calls to base.Validate, checks not null
        /// </summary>
        /// <returns>True if validation succeeds, false if it fails</returns>
        public override bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, ServerEdition serverEdition)
        {
            if (!base.Validate(errors, includeDetailedErrors, serverEdition))
            {
                return false;
            }
            string dataSourceID = this.DataSourceID;
            if (dataSourceID == null)
            {
                errors.Add(this, ValidationSR.DataSourceView_DataSourceNotSpecified);
                return false;
            }
            // "." skips the data source lookup, so it passes without a matching DataSource. Any
            // other ID must resolve in the parent database's DataSources.
            if ((dataSourceID != ".") && (this.DataSourceOrNull == null))
            {
                errors.Add(this, ValidationSR.ReferenceIsInvalid(SR.DataSource, dataSourceID, "DataSourceID"));
                return false;
            }
            return true;
        }

        private DataSourceViewBody Body
        {
            get
            {
                return (DataSourceViewBody) base.Body;
            }
        }

        [LocalizedDescription("PropertyDescription_DataSourceView_DataSourceID")]
        [XmlIgnore]
        [Browsable(false)]
        public DataSource DataSource
        {
            get
            {
                if (this.DataSourceID != null)
                {
                    // Returns null when DataSourceID is null. Otherwise it resolves through
                    // DataSourceOrExceptionOrNull, which needs a parent database.
                    return this.DataSourceOrExceptionOrNull;
                }
                return null;
            }
        }

        [XmlElement(IsNullable=false)]
        [LocalizedDescription("PropertyDescription_DataSourceView_DataSourceID")]
        public string DataSourceID
        {
            get
            {
                return this.Body.dataSourceID;
            }
            set
            {
                // The value passes through Utils.Trim before it is stored in the body.
                this.Body.dataSourceID = Utils.Trim(value);
            }
        }

        internal DataSource DataSourceOrExceptionOrNull
        {
            get
            {
                string dataSourceID = this.DataSourceID;
                string name = dataSourceID;
                // "." returns null before any lookup, so it needs no parent. Other IDs go through
                // ParentOrException and the DataSources indexer, not Find.
                if (name == ".")
                {
                    return null;
                }
                return this.ParentOrException.DataSources[dataSourceID];
            }
        }

        internal DataSource DataSourceOrNull
        {
            get
            {
                Database parentOrNull = this.ParentOrNull;
                if (parentOrNull == null)
                {
                    return null;
                }
                // Returns null when there is no parent, and otherwise returns whatever
                // DataSources.Find gives for the ID.
                return parentOrNull.DataSources.Find(this.DataSourceID);
            }
        }

        Type IMajorObject.BaseType
        {
            get
            {
                return typeof(DataSourceView);
            }
        }

        ObjectReference IMajorObject.ObjectReference
        {
            get
            {
                IMajorObject parent = this.Parent;
                if (parent == null)
                {
                    return null;
                }
                ObjectReference objectReference = parent.ObjectReference;
                if (objectReference != null)
                {
                    // The parent's reference is extended with this view's ID. The result is null
                    // if there is no parent or the parent has no reference.
                    objectReference.DataSourceViewID = this.ID;
                    return objectReference;
                }
                return null;
            }
        }

        Database IMajorObject.ParentDatabase
        {
            get
            {
                return this.ParentOrNull;
            }
        }

        Server IMajorObject.ParentServer
        {
            get
            {
                return this.ParentServerOrNull;
            }
        }

        string IMajorObject.Path
        {
            get
            {
                IMajorObject parent = this.Parent;
                // Appends this view's ID element to the parent's path. For example, ID "Dsv 1"
                // with no parent gives "<DataSourceViewID>Dsv 1</DataSourceViewID>".
                return (((parent != null) ? parent.Path : string.Empty) + "<DataSourceViewID>" + this.ID + "</DataSourceViewID>");
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Database Parent
        {
            get
            {
                return this.ParentOrNull;
            }
        }

        internal Database ParentOrException
        {
            get
            {
                IModelComponent parent = base.Parent;
                if (parent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Database));
                }
                return (Database) parent;
            }
        }

        internal Database ParentOrNull
        {
            get
            {
                return (Database) base.Parent;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public Server ParentServer
        {
            get
            {
                return this.ParentServerOrNull;
            }
        }

        internal Server ParentServerOrException
        {
            get
            {
                IModelComponent parent = base.Parent;
                if (parent == null)
                {
                    // Both missing-parent cases report Database as the missing type here; only a
                    // Database with no parent reports Server.
                    throw Utils.CreateParentMissingException(this, typeof(Database));
                }
                parent = parent.Parent;
                if (parent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Server));
                }
                return (Server) parent;
            }
        }

        internal Server ParentServerOrNull
        {
            get
            {
                IModelComponent parent = base.Parent;
                if (parent == null)
                {
                    return null;
                }
                // With a parent, this casts the parent's own Parent, which can itself be null.
                return (Server) parent.Parent;
            }
        }

        [XmlElement(IsNullable=false)]
        [Browsable(false)]
        public DataSet Schema
        {
            get
            {
                return this.Body.schema;
            }
            set
            {
                // Goes through ChangeValue so that the old DataSet's parts leave the container and
                // the new one's parts join it. The stored value is always the value passed in.
                this.Body.schema = ChangeValue(this, this.Body.schema, value);
            }
        }
    }
}
