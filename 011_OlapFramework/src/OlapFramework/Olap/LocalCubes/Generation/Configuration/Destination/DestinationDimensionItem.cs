/*
 * Configures one dimension of a cube being generated and links it to a source dimension. It holds
 * destination attribute and hierarchy items for that source, either built from the source's own
 * Destination objects or filled and topped up from source metadata. Create builds a Dimension in
 * the destination database and a CubeDimension in the parent cube, copying settings from the
 * source, then creates child items and sets the binding filter from SliceGet. The slice comes
 * either from members selected in a tree or from a key-range MDX query run on the source server.
 * Create expects Parent to be a DestinationCubeItem whose Parent is a DestinationDatabaseItem,
 * with their Database and Cube already built. Validation fills the item collections first, then
 * runs the dimension validator and each child's validation.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.AnalysisServices;
using FrameworkBase;
using FrameworkBase.Exceptions;
using OlapFramework.Olap.MDX;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Attributes;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.Events;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.Interfaces;
using OlapFramework.Olap.LocalCubes.Generation.Validation;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination
{
    /// <summary>
    /// Применяется только к равномерному измерению.
    /// </summary>
    [Serializable]
    [XmlTagName("DestinationDimension")]
    public class DestinationDimensionItem : DestinationObjectBase, IValidatable, IDisposable
    {
        /// <summary>
        /// Saved with the item; stays null until a property getter, ItemsCreate or
        /// CreateItemsOnDemand assigns it.
        /// </summary>
        private DestinationObjectsCollection<DestinationAttributeItem> _AttributeItems;
        /// <summary>
        /// Not serialized; set only by Create, so it is null before Create runs.
        /// </summary>
        [NonSerialized]
        private CubeDimension FCubeDimension;
        [NonSerialized]
        private Dimension FDimension;
        private DestinationObjectsCollection<DestinationHierarchyItem> _HierarchyItems;
        private SourceDimensionItem _SourceDimension;
        /// <summary>
        /// Caches a successful validation; once true, Validate skips the DimensionValidator for
        /// this instance but still validates the children.
        /// </summary>
        private Boolean _IsValid = false;
        /// <summary>
        /// Read by the AttributeItems and HierarchyItems getters to choose between building items
        /// from the source and returning an empty collection.
        /// </summary>
        private Boolean FAutoCreateItems = false;

        /// <summary>
        /// Конструктор для xml сериализации.
        /// </summary>
        public DestinationDimensionItem() { }
        /// <summary>
        /// Основной конструктор класса.
        /// </summary>
        /// <param name="aSource"></param>
        public DestinationDimensionItem(SourceDimensionItem aSource)
        {
            // The source gets a back link to this item; Dispose clears it again.
            this._SourceDimension = aSource;
            this._SourceDimension.Destination = this;
        }

        private void CreateItemsOnDemand()
        {
            // ItemsCreate replaces both collections with the source items' Destination objects,
            // so it runs only when neither collection holds items yet.
            if ((this._AttributeItems == null || this._AttributeItems.Count == 0) && (this._HierarchyItems == null || this._HierarchyItems.Count == 0))
            {
                this.ItemsCreate();
            }
            else
            {
                // Items already exist, for example loaded from saved XML, so only the source
                // metadata is fetched for the top-up below.
                this.SourceDimension.ItemsFetch();
            }
            // If the collection is still empty here, a new one gets one selected item per source
            // attribute; with no source attributes it stays empty.
            if (this._AttributeItems == null || this._AttributeItems.Count == 0)
            {
                this._AttributeItems = new DestinationObjectsCollection<DestinationAttributeItem>(this);
                foreach (SourceAttributeItem attribute in this.SourceDimension.Attributes)
                {
                    this._AttributeItems.Add(new DestinationAttributeItem(attribute) {Selected = true});
                }
            }
            else
            {
                // Missing attributes are found by name only when there are fewer destination items
                // than source attributes. For example, with 5 source attributes and 3 saved items,
                // the 2 missing ones are added as selected but hidden. With equal counts no names
                // are compared.
                if (this._AttributeItems.Count < this.SourceDimension.Attributes.Count)
                {
                    foreach (SourceAttributeItem attribute in this.SourceDimension.Attributes)
                    {
                        if (this._AttributeItems.GetByName(attribute.AttributeName) == null)
                        {
                            this._AttributeItems.Add(new DestinationAttributeItem(attribute) {Selected = true,Hidden = true});
                        }
                    }
                }
            }
            this._AttributeItems.Sort();
            // Unlike attributes, an existing non-empty hierarchy collection is not topped up with
            // new source hierarchies.
            if (this._HierarchyItems == null || this._HierarchyItems.Count == 0)
            {
                this._HierarchyItems = new DestinationObjectsCollection<DestinationHierarchyItem>(this);
                foreach (SourceHierarchyItem hierarchy in this.SourceDimension.Hierarchies)
                {
                    this._HierarchyItems.Add(new DestinationHierarchyItem(hierarchy) {Selected = true});
                }
            }
            this._HierarchyItems.Sort();
        }

        /// <summary>
        /// Direct cast; a Parent of another type throws InvalidCastException.
        /// </summary>
        private DestinationCubeItem GetDestinationCubeParent()
        {
            return (DestinationCubeItem)this.Parent;
        }

        /// <summary>
        /// Assumes the parent cube's own Parent is the destination database.
        /// </summary>
        private DestinationDatabaseItem GetDestinationDatabaseParent()
        {
            return (DestinationDatabaseItem)this.Parent.Parent;
        }

        /// <summary>
        /// A dimension that is not selected is still created when a slice is defined, so its filter
        /// can restrict the cube's data.
        /// </summary>
        internal Boolean ShouldCreateDimension()
        {
            return (this.Selected || this.HasSliceDefined);
        }

        /// <summary>
        /// Slice-only or hidden dimensions are still added to the cube but made invisible, as
        /// Create uses this for Visible.
        /// </summary>
        internal Boolean ShouldCreateCubeDimension()
        {
            return (this.Selected && !this.Hidden);
        }

        #region overridden overriden_XmlConfig implemenation override

        /// <summary>
        /// Uses the same rule as creation, so unselected dimensions without a slice are not written
        /// to the saved configuration.
        /// </summary>
        protected override Boolean ShouldSave
        {
            get { return this.ShouldCreateDimension(); }
        }

        #endregion

        public CreationResult Create()
        {
            // The new dimension reuses the source dimension's name and ID; the binding on the next
            // line points at the destination data source, the source cube ID and the source
            // dimension ID.
            this.FDimension = this.GetDestinationDatabaseParent().Database.Dimensions.Add(this.SourceDimension.Dimension.Name,this.SourceDimension.Dimension.ID);
            this.FDimension.Source = new CubeDimensionBinding(this.GetDestinationDatabaseParent().DataSource.ID, this.GetDestinationCubeParent().SourceCube.Cube.ID, this.SourceDimension.Dimension.ID);
            this.FDimension.Type = this.SourceDimension.Dimension.Dimension.Type;
            this.FDimension.Collation = this.SourceDimension.Dimension.Dimension.Collation;
            this.FDimension.Language = this.SourceDimension.Dimension.Dimension.Language;
            this.FDimension.Description = this.SourceDimension.Dimension.Dimension.Description;
            this.FDimension.AttributeAllMemberName = this.SourceDimension.Dimension.Dimension.AttributeAllMemberName;
            this.FDimension.DependsOnDimensionID = this.SourceDimension.Dimension.Dimension.DependsOnDimensionID;
            this.FDimension.MdxMissingMemberMode = this.SourceDimension.Dimension.Dimension.MdxMissingMemberMode;
            this.FDimension.UnknownMemberName = this.SourceDimension.Dimension.Dimension.UnknownMemberName;
            this.FDimension.UnknownMember = this.SourceDimension.Dimension.Dimension.UnknownMember;
            // The error configuration is cloned rather than shared with the source object; a null
            // source value stays null.
            this.FDimension.ErrorConfiguration = this.SourceDimension.Dimension.Dimension.ErrorConfiguration == null ? null : this.SourceDimension.Dimension.Dimension.ErrorConfiguration.Clone();
            // The cube dimension refers to the dimension just added, by its ID.
            this.FCubeDimension = this.GetDestinationCubeParent().Cube.Dimensions.Add(this.FDimension.ID,this.SourceDimension.Dimension.Name,this.SourceDimension.Dimension.ID);
            this.FCubeDimension.AllMemberAggregationUsage = this.SourceDimension.Dimension.AllMemberAggregationUsage;
            this.FCubeDimension.HierarchyUniqueNameStyle = this.SourceDimension.Dimension.HierarchyUniqueNameStyle;
            this.FCubeDimension.Visible = this.ShouldCreateCubeDimension();
            // Create is called on every attribute item, while hierarchies below are filtered by
            // Selected.
            foreach (DestinationAttributeItem attribute in this._AttributeItems)
            {
                attribute.Create();
            }
            foreach (DestinationHierarchyItem hierarchy in this._HierarchyItems)
            {
                if (hierarchy.Selected)
                {
                    hierarchy.Create();
                }
            }
            ((CubeDimensionBinding)this.FDimension.Source).Filter = this.SliceGet();

            // Always reports success; failures show up only as exceptions from the calls above.
            return CreationResult.CreationSuccessedResult;
        }

        /// <summary>
        /// Replaces any existing items with the Destination objects of the freshly fetched source
        /// attributes and hierarchies, raising a child-added event for each.
        /// </summary>
        public void ItemsCreate()
        {
            this._SourceDimension.ItemsFetch();
            this._AttributeItems = new DestinationObjectsCollection<DestinationAttributeItem>(this);
            this._HierarchyItems = new DestinationObjectsCollection<DestinationHierarchyItem>(this);
            foreach (SourceAttributeItem attribute in this._SourceDimension.Attributes)
            {
                this._AttributeItems.Add(attribute.Destination);
                this.ChildAddedRaise(attribute.Destination);
            }
            foreach (SourceHierarchyItem hierarchy in this._SourceDimension.Hierarchies)
            {
                this._HierarchyItems.Add(hierarchy.Destination);
                this.ChildAddedRaise(hierarchy.Destination);
            }
        }

        /// <summary>
        /// Возвращает уникальные имена выбранных элементов.
        /// </summary>
        public List<String> SliceMembersGet(DestinationMemberItem aItem)
        {
            // Walks the member tree depth first: a selected member adds its unique name and its
            // children are not visited; an unselected one adds what its children yield. For a root
            // not selected with children A selected and B not selected, where B has a selected
            // child B1, the result is A and B1.
            List<String> result = new List<String>();

            if (aItem.Selected)
            {
                result.Add(aItem.SourceMember.UniqueName);
            }
            else
            {
                foreach (DestinationMemberItem item in aItem.Items)
                {
                    result.AddRange(this.SliceMembersGet(item));
                }
            }

            return result;
        }

        /// <summary>
        /// Only one slice is used per dimension: the first hierarchy with a slice wins, and
        /// attributes are checked only if no hierarchy has one.
        /// </summary>
        private IDimensionHierarchy HierarchyForSliceGet()
        {
            foreach (DestinationHierarchyItem hierarchy in this.HierarchyItems)
            {
                if (hierarchy.HasSliceDefined)
                {
                    return hierarchy;
                }
            }
            foreach (DestinationAttributeItem attribute in this.AttributeItems)
            {
                if (attribute.HasSliceDefined)
                {
                    return attribute;
                }
            }
            return null;
        }

        /// <summary>
        /// Возвращает срез для создаваемоего измерения.
        /// </summary>
        public String SliceGet()
        {
            IDimensionHierarchy hierarchy = this.HierarchyForSliceGet();
            if (hierarchy != null)
            {
                // Without a slice configuration the slice is the set of selected members, e.g.
                // "{[D].[A],[D].[B1]}"; if none is selected the method falls through to an empty
                // string.
                if (hierarchy.SliceConfig == null)
                {
                    List<string> allItemsList = new List<string>();
                    foreach (DestinationMemberItem member in hierarchy.Members)
                    {
                        allItemsList.AddRange(this.SliceMembersGet(member));
                    }
                    if (allItemsList.Count > 0)
                    {
                        return String.Format("{{{0}}}",String.Join(",", allItemsList.ToArray()));
                    }
                }
                else
                {
                    StringBuilder resultFilter = new StringBuilder();
                    // Builds a key-range MDX statement from the source cube name and
                    // "[dimension].[hierarchy]", escapes it for XML, wraps it in a Statement
                    // element and executes it on the source server.
                    XmlaResultCollection result = ((SourceServerItem)this.GetDestinationDatabaseParent().SourceDatabase.Parent).Server.Execute(String.Format("<Statement>{0}</Statement>", System.Security.SecurityElement.Escape(SetInfoBase.KeyRangePrepareMDXGet(String.Format("[{0}]",this.GetDestinationCubeParent().SourceCube.CubeName), String.Format("[{0}].[{1}]",hierarchy.ParentDimension.Name, hierarchy.Name), hierarchy.SliceConfig.Kind, hierarchy.SliceConfig.LevelID, hierarchy.SliceConfig.From, hierarchy.SliceConfig.To))));
                    // When the collection holds anything other than exactly one result, nothing is
                    // parsed and an empty string is returned.
                    if (result.Count == 1)
                    {
                        // Any error message in the result stops creation with an exception
                        // carrying all message text.
                        foreach (XmlaMessage message in result[0].Messages)
                        {
                            if (message is XmlaError)
                            {
                                throw new ExceptionFramework(result[0].MessagesText);
                            }
                        }
                        if (!String.IsNullOrEmpty(result[0].Value))
                        {
                            // The returned value is wrapped in a root element so the XML reader
                            // sees a single document element.
                            using (System.Xml.XmlReader reader = new System.Xml.XmlTextReader(new System.IO.StringReader(String.Format("<root>{0}</root>", result[0].Value))))
                            {
                                SetInfoBase.AggregateSetBuild(resultFilter, OlapFramework.Olap.Remoting.OlapRemotingExecutor.MDXKeyRangeSetParser(reader));
                            }
                        }
                        else
                        {
                            // An empty value is also treated as an error, reporting the result's
                            // messages.
                            throw new ExceptionFramework(result[0].MessagesText);
                        }
                    }
                    return resultFilter.ToString();
                }
            }

            return String.Empty;
        }

        #region Properties public properties

        /// <summary>
        /// Возвращает атрибуты измерения.
        /// </summary>
        [XmlSave]
        public DestinationObjectsCollection<DestinationAttributeItem> AttributeItems
        {
            get
            {
                // The getter has side effects: with AutoCreateItems set it calls ItemsCreate,
                // which also replaces the hierarchy collection; otherwise it stores an empty
                // collection.
                if (this._AttributeItems == null)
                {
                    if (this.AutoCreateItems)
                    {
                        this.ItemsCreate();
                        return this._AttributeItems;
                    }
                    else
                    {
                        this._AttributeItems = new DestinationObjectsCollection<DestinationAttributeItem>(this);
                    }
                }
                return this._AttributeItems;
            }
        }

        /// <summary>
        /// Возвращает или задает признак необходимости автоматического создания, используемых в измерении полей.
        /// </summary>
        public Boolean AutoCreateItems
        {
            get { return this.FAutoCreateItems; }
            set { this.FAutoCreateItems = value; }
        }

        /// <summary>
        /// Возвращает заголовок созданного измерения.
        /// </summary>
        public override String Caption
        {
            // The caption is always the same as Name.
            get { return this.Name; }
        }

        /// <summary>
        /// Возвращает измерение куба.
        /// </summary>
        public CubeDimension CubeDimension
        {
            get { return this.FCubeDimension; }
        }

        /// <summary>
        /// Возвращает измерение OLAP системы.
        /// </summary>
        public Dimension Dimension
        {
            get { return this.FDimension; }
        }

        /// <summary>
        /// Возвращает признак существования среза для измерения.
        /// </summary>
        public Boolean HasSliceDefined
        {
            get
            {
                // Reads the fields rather than the properties so that checking for a slice never
                // triggers lazy item creation.
                if (this._AttributeItems != null)
                {
                    foreach (DestinationAttributeItem attribute in this._AttributeItems)
                    {
                        if (attribute.HasSliceDefined)
                        {
                            return true;
                        }
                    }
                }
                if (this._HierarchyItems != null)
                {
                    foreach (DestinationHierarchyItem hierarchy in this._HierarchyItems)
                    {
                        if (hierarchy.HasSliceDefined)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Возвращает иерархии измерения.
        /// </summary>
        [XmlSave]
        public DestinationObjectsCollection<DestinationHierarchyItem> HierarchyItems
        {
            get
            {
                // Mirrors AttributeItems: with AutoCreateItems set, ItemsCreate also replaces the
                // attribute collection.
                if (this._HierarchyItems == null)
                {
                    if (this.AutoCreateItems)
                    {
                        this.ItemsCreate();
                        return this._HierarchyItems;
                    }
                    else
                    {
                        this._HierarchyItems = new DestinationObjectsCollection<DestinationHierarchyItem>(this);
                    }
                }
                return this._HierarchyItems;
            }
        }

        /// <summary>
        /// Возвращает имя созданного измерения.
        /// </summary>
        public override String Name
        {
            get
            {
                // Without a source dimension, for example before any is attached, the name is
                // empty.
                if (this.SourceDimension != null)
                {
                    return this.SourceDimension.DimensionName;
                }
                return String.Empty;
            }
        }

        /// <summary>
        /// Exposes the source dimension for saving; the getter of SourceDimension never returns
        /// null.
        /// </summary>
        [XmlSave]
        [XmlPropertySource]
        protected override StructureObjectBase Source
        {
            get { return this.SourceDimension; }
        }

        /// <summary>
        /// Возвращает источник данных.
        /// </summary>
        public SourceDimensionItem SourceDimension
        {
            get
            {
                // An item made with the parameterless constructor gets an empty source dimension
                // on first read, linked back to this item.
                if (this._SourceDimension == null)
                {
                    SourceDimensionItem source = new SourceDimensionItem();
                    source.Destination = this;
                    this._SourceDimension = source;
                }
                return this._SourceDimension;
            }
        }

        #endregion

        /// <summary>
        /// Only the back link on the source is cleared; the AMO objects built by Create are left
        /// alone.
        /// </summary>
        void IDisposable.Dispose()
        {
            this._SourceDimension.Destination = null;
        }

        void IValidatable.Validate(ValidationArgs aArgs)
        {
            // Items are filled before validating so the validator and the child loops below see
            // every source attribute and hierarchy.
            this.CreateItemsOnDemand();
            if (!this._IsValid)
            {
                DimensionValidator item = new DimensionValidator(this);
                // The handler is attached so DimensionValidator can ask the caller to change
                // settings during validation.
                item.OnChangeRequested += aArgs.ChangeRequestDelegate;
                // The status assignment also updates _IsValid, so a failed run is repeated on the
                // next Validate call.
                ValidationCaseResult settings = item.Validate();
                aArgs.Report.ItemAdd(new ValidationReportItem()
                {
                    Exception = settings.Exception,
                    Message = String.Join(System.Environment.NewLine, settings.Messages.ToArray()),
                    Status = (this._IsValid = settings.State == ValidationCaseState.vcsSuccess)
                });
            }
            // Children are validated on every call, even when the dimension itself is already
            // valid.
            foreach (DestinationAttributeItem attribute in this.AttributeItems)
            {
                ((IValidatable)attribute).Validate(aArgs);
            }
            foreach (DestinationHierarchyItem hierarchy in this.HierarchyItems)
            {
                ((IValidatable)hierarchy).Validate(aArgs);
            }
        }

        /// <summary>
        /// False until a Validate call has reported success.
        /// </summary>
        Boolean IValidatable.IsValid()
        {
            return this._IsValid;
        }
    }
}
