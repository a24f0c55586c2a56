using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;

namespace Microsoft.AnalysisServices {
  /// <summary>
  /// Defines the relationship between a key attribute and another dimension attribute.
  /// </summary>
  [Designer("Microsoft.AnalysisServices.Design.MemberPropertyDesigner, Microsoft.AnalysisServices.Design", typeof(IDesigner))]
  [Guid("7BE640AB-7EF4-4e4c-A97E-1BE1AF45BA19")]
  public sealed class AttributeRelationship : ModelComponent, ICloneable {

    private string attributeID;
    private Cardinality cardinality;
    private string name;
    private Optionality optionality;
    private OverrideBehavior overrideBehavior;
    private RelationshipType relationshipType;
    private TranslationCollection translations;
    private bool visible;

    public AttributeRelationship() {
      // These defaults match the DefaultValue attributes on RelationshipType, OverrideBehavior and
      // Visible.
      relationshipType = RelationshipType.Flexible;
      overrideBehavior = OverrideBehavior.Strong;
      visible = true;

      Initialize();
    }


    public AttributeRelationship(string attributeId) {
      relationshipType = RelationshipType.Flexible;
      overrideBehavior = OverrideBehavior.Strong;
      visible = true;

      // Translations must exist before any other member runs, because CopyTo and serialization
      // read them.
      Initialize();

      // This assignment goes through the setter, so the ID is trimmed. A new object has no owning
      // collection, so the setter cannot throw here.
      AttributeID = attributeId;
    }


    public new AttributeRelationship Clone() {
      return CopyTo(new AttributeRelationship());
    }


    /// <summary>
    /// Copy all attributes to obj
    /// </summary>
    public AttributeRelationship CopyTo(AttributeRelationship obj) {
      base.CopyTo(obj);
      // The target object must not belong to a collection yet, or the AttributeID setter throws.
      // Clone is free of this because it always passes a fresh, detached object.
      obj.AttributeID = AttributeID;
      obj.RelationshipType = RelationshipType;
      obj.Cardinality = Cardinality;
      obj.Optionality = Optionality;
      obj.OverrideBehavior = OverrideBehavior;
      // Name reads back the target attribute's name when no explicit name is set. The copy
      // therefore gets that name stored as an explicit value, and it no longer follows later
      // renames of the attribute.
      obj.Name = Name;
      obj.Visible = Visible;
      // Translations are appended into the target's own collection instead of sharing this one, so
      // each object keeps its own translation list.
      this.Translations.CopyTo(obj.Translations);


      return obj;
    }


    private void Initialize() {
      this.translations = new TranslationCollection(this);
    }


    object ICloneable.Clone() {
      return CopyTo(new AttributeRelationship());
    }


    [LocalizedCategory("PropertyCategory_Basic")]
    [XmlIgnore]
    [ReadOnly(false)]
    [LocalizedDescription("PropertyDescription_AttributeRelationship_Attribute")]
    [MergableProperty(false)]
    [TypeConverter("Microsoft.AnalysisServices.Design.MemberPropertyAttributeTypeConverter, Microsoft.AnalysisServices.Design")]
    public DimensionAttribute Attribute {
      get {
        // A null ID gives null. A non-null ID is resolved through ParentDimensionOrException, so a
        // detached relationship that has an ID throws instead of returning null.
        return attributeID == null ? null : AttributeOrException;
      }
      set {
        if (value == null)
          AttributeID = null;
        else
          AttributeID = value.ID;
      }
    }


    [Browsable(false)]
    [XmlElement(IsNullable = false)]
    public string AttributeID {
      get { return attributeID; }
      set {
        if (value == attributeID) return;

        // AttributeID is the key the owning collection looks items up by, so changing it in place
        // would break that lookup. Remove the item from the collection, change the ID, then add it
        // back.
        if (OwningCollection != null)
          throw new InvalidOperationException(SR.PropertyCannotBeChangedForObjectInCollection("AttributeID", typeof(AttributeRelationship).Name));

        attributeID = Utils.Trim(value);
      }
    }


    internal DimensionAttribute AttributeOrException {
      get { return ParentDimensionOrException.Attributes[attributeID]; }
    }


    internal DimensionAttribute AttributeOrNull {
      get {
        Dimension dim = ParentDimensionOrNull;
        if (dim == null) return null;
        return dim.Attributes.Find(attributeID);
      }
    }


    [LocalizedDescription("PropertyDescription_AttributeRelationship_Cardinality")]
    [DefaultValue(Cardinality.Many)]
    public Cardinality Cardinality {
      get { return cardinality; }
      set { cardinality = value; }
    }


    protected internal override string FriendlyName {
      get {
        if (name != null) return name;
        // This differs from Name, which gives null here. FriendlyName falls back to the raw ID, so
        // an unnamed relationship whose target can't be resolved still has a label.
        DimensionAttribute attr = AttributeOrNull;
        if (attr != null) return attr.Name;
        return attributeID;
      }
    }


    /// <summary>
    /// A relationship is redundant when its target can already be reached from the target of a
    /// sibling relationship. For example, if A relates to B and C, and B already reaches C, then
    /// A's relationship to C is redundant. It returns false when the parent or the target cannot be
    /// resolved, or when the relationship points back at its own parent.
    /// </summary>
    internal bool IsRedundant {
      get {
        DimensionAttribute entity = Parent;
        DimensionAttribute target = AttributeOrNull;
        Hashtable path = new Hashtable();

        if (entity == null || target == null || entity == target)
          return false;

        foreach (AttributeRelationship candidate in OwningCollection) {
          if (candidate == this) continue;

          DimensionAttribute candidateTarget = candidate.AttributeOrNull;
          // Candidates that cannot be resolved are skipped. So are candidates that point at the
          // owning attribute, or at the same target as this relationship, because a route through
          // these would prove nothing.
          if (candidateTarget == null || candidateTarget == entity || candidateTarget == target) continue;

          // The path table is cleared for each candidate and seeded with the owning attribute.
          // This stops the search from walking back through the entity and counting that as a
          // route to the target.
          path.Clear();
          path.Add(entity, null);

          if (DimensionAttribute.PathExists(candidateTarget, target, path))
            return true;
        }

        return false;
      }
    }


    protected internal override string KeyForCollection {
      get { return AttributeID; }
    }


    [XmlElement(IsNullable = false)]
    [LocalizedDescription("PropertyDescription_AttributeRelationship_Name")]
    public string Name {
      get {
        if (name != null) return name;
        DimensionAttribute attr = AttributeOrNull;
        if (attr != null) return attr.Name;
        return null;
      }
      set { name = Utils.Trim(value); }
    }


    [LocalizedDescription("PropertyDescription_AttributeRelationship_Optionality")]
    [Browsable(false)]
    [DefaultValue(Optionality.Mandatory)]
    public Optionality Optionality {
      get { return optionality; }
      set { optionality = value; }
    }


    [Browsable(false)]
    [LocalizedDescription("PropertyDescription_AttributeRelationship_OverrideBehavior")]
    [DefaultValue(OverrideBehavior.Strong)]
    public OverrideBehavior OverrideBehavior {
      get { return overrideBehavior; }
      set { overrideBehavior = value; }
    }


    [Browsable(false)]
    [XmlIgnore]
    public DimensionAttribute Parent {
      get { return ParentOrNull; }
    }


    [Browsable(false)]
    [XmlIgnore]
    public Database ParentDatabase {
      get { return ParentDatabaseOrNull; }
    }


    /// <summary>
    /// The ownership chain runs from the relationship to the DimensionAttribute, then the
    /// Dimension, then the Database, then the Server. Each missing level throws an exception that
    /// names the type expected at that level.
    /// </summary>
    internal Database ParentDatabaseOrException {
      get {
        IModelComponent parent = base.Parent;
        if (parent == null) throw Utils.CreateParentMissingException(this, typeof(DimensionAttribute));
        parent = parent.Parent;
        if (parent == null) throw Utils.CreateParentMissingException(this, typeof(Dimension));
        parent = parent.Parent;
        if (parent == null) throw Utils.CreateParentMissingException(this, typeof(Database));
        return (Database) parent;
      }
    }


    internal Database ParentDatabaseOrNull {
      get {
        IModelComponent parent = base.Parent;
        if (parent == null) return null;
        parent = parent.Parent;
        if (parent == null) return null;
        // The last level is cast without a null check, so a missing database yields null from the
        // cast. A parent of any other type makes the cast throw.
        return (Database) parent.Parent;
      }
    }


    [Browsable(false)]
    [XmlIgnore]
    public Dimension ParentDimension {
      get { return ParentDimensionOrNull; }
    }


    internal Dimension ParentDimensionOrException {
      get {
        IModelComponent parent = base.Parent;
        if (parent == null) throw Utils.CreateParentMissingException(this, typeof(DimensionAttribute));
        parent = parent.Parent;
        if (parent == null) throw Utils.CreateParentMissingException(this, typeof(Dimension));
        return (Dimension) parent;
      }
    }


    internal Dimension ParentDimensionOrNull {
      get {
        IModelComponent parent = base.Parent;
        if (parent == null) return null;
        return (Dimension) parent.Parent;
      }
    }


    internal DimensionAttribute ParentOrException {
      get {
        IModelComponent parent = base.Parent;
        if (parent == null) throw Utils.CreateParentMissingException(this, typeof(DimensionAttribute));
        return (DimensionAttribute) parent;
      }
    }


    internal DimensionAttribute ParentOrNull {
      get { return (DimensionAttribute) base.Parent; }
    }


    [Browsable(false)]
    [XmlIgnore]
    public Server ParentServer {
      get { return ParentServerOrNull; }
    }


    internal Server ParentServerOrException {
      get {
        IModelComponent parent = base.Parent;
        if (parent == null) throw Utils.CreateParentMissingException(this, typeof(DimensionAttribute));
        parent = parent.Parent;
        if (parent == null) throw Utils.CreateParentMissingException(this, typeof(Dimension));
        parent = parent.Parent;
        if (parent == null) throw Utils.CreateParentMissingException(this, typeof(Database));
        parent = parent.Parent;
        if (parent == null) throw Utils.CreateParentMissingException(this, typeof(Server));
        return (Server) parent;
      }
    }


    internal Server ParentServerOrNull {
      get {
        IModelComponent parent = base.Parent;
        if (parent == null) return null;
        parent = parent.Parent;
        if (parent == null) return null;
        parent = parent.Parent;
        if (parent == null) return null;
        return (Server) parent.Parent;
      }
    }


    [LocalizedCategory("PropertyCategory_Advanced")]
    [DefaultValue(RelationshipType.Flexible)]
    [LocalizedDescription("PropertyDescription_AttributeRelationship_RelationshipType")]
    public RelationshipType RelationshipType {
      get { return relationshipType; }
      set { relationshipType = value; }
    }


    [XmlArray]
    [Browsable(false)]
    public TranslationCollection Translations {
      get { return translations; }
    }


    [LocalizedDescription("PropertyDescription_AttributeRelationship_Visible")]
    [DefaultValue(true)]
    public bool Visible {
      get { return visible; }
      set { visible = value; }
    }
  }


  [Guid("C43BCBCC-4DF3-4b26-88DB-93D058F4315C")]
  public sealed class AttributeRelationshipCollection : ModelComponentCollection {
    internal AttributeRelationshipCollection(DimensionAttribute parent)
        : base(parent) { }


    public int Add(AttributeRelationship item) {
      return base.Add(item);
    }


    /// <summary>
    /// Create a new AttributeRelationship object, and add it to the end of the collection.
    /// </summary>
    /// <returns>Returns a reference to the newly created object.</returns>
    public AttributeRelationship Add(string attributeId) {
      AttributeRelationship item = new AttributeRelationship(attributeId);
      Add(item);
      return item;
    }


    /// <summary>
    /// Gets a value indicating whether the specified item is in the ModelComponentCollection object.
    /// </summary>
    /// <param name="item">The item to find in the ModelComponentCollection object.</param>
    /// <returns>Returns true if the specified item is in the ModelComponentCollection object; otherwise, false.</returns>
    public bool Contains(AttributeRelationship item) {
      return base.Contains(item);
    }


    /// <summary>
    /// Gets a value indicating whether an item with the specified attributeId in the ModelComponentCollection object.
    /// </summary>
    /// <returns>Returns true if an item with the specified attributeId is in the ModelComponentCollection object; otherwise, false.</returns>
    public bool Contains(string attributeId) {
      return base.Contains(attributeId);
    }


    /// <summary>
    /// Gets a value indicating whether an item with the specified name in the ModelComponentCollection object.
    /// </summary>
    /// <returns>Returns true if an item with the specified name is in the ModelComponentCollection object; otherwise, false.</returns>
    public bool ContainsName(string name) {
      return IndexOfName(name) != -1;
    }


    /// <summary>
    /// Gets the item in the collection with the specified attributeId, if existing.
    /// </summary>
    /// <returns>Returns an AttributeRelationship object specified by attributeId if that object is in the collection, otherwise null.</returns>
    public AttributeRelationship Find(string attributeId) {
      return (AttributeRelationship) GetItem(attributeId, false, null);
    }


    public string GetNewName(string namePrefix) {
      if (namePrefix != null)
        namePrefix = Utils.GetSyntacticallyValidName(namePrefix, typeof(AttributeRelationship));
      else
        namePrefix = SR.AttributeRelationship;

      // The prefix is used as it is when it is free. Otherwise the generator supplies candidates
      // until one is unused.
      if (!ContainsName(namePrefix))
        return namePrefix;
      else {
        StringGenerator gen = new StringGenerator(namePrefix, 100);
        string name = gen.Next;
        while (name != null) {
          if (!ContainsName(name))
            return name;
          name = gen.Next;
        }
        // This is reached only if the generator runs out of candidates before finding a free name.
        throw new Exception();//never reach
      }
    }


    public int IndexOf(AttributeRelationship item) {
      return base.IndexOf(item);
    }


    /// <summary>
    /// Gets the index in the ModelComponentCollection object of the item with the specified attributeId.
    /// </summary>
    /// <param name="attributeId">The ID of the item to retrieve the index for.</param>
    /// <returns>Returns -1 if no item with the specified attributeId is in the collection.</returns>
    public int IndexOf(string attributeId) {
      return base.IndexOf(attributeId);
    }


    /// <summary>
    /// Returns the index of the specified name, it ignores case.
    /// </summary>
    /// <returns>Returns -1 if the specified name is not found.</returns>
    public int IndexOfName(string name) {
      // A null name matches nothing and returns -1.
      if (name != null) {
        for (int i = 0, count = Count; i < count; i++) {
          // Name falls back to the target attribute's name. As a result, an unnamed relationship
          // takes part in name matching, and a duplicate check can collide with it, under its
          // attribute's name.
          string itemName = this[i].Name;

          // invariant-culture ignore-case comparison first
          if (string.Compare(name, itemName, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            return i;

          // current-culture ignore-case comparison second, for better cultural behavior
          if (string.Compare(name, itemName, true, System.Globalization.CultureInfo.CurrentCulture) == 0)
            return i;
        }
      }
      return -1;
    }


    /// <summary>
    /// Inserts an item into the ModelComponentCollection object at the specified index.
    /// </summary>
    public void Insert(int index, AttributeRelationship item) {
      base.Insert(index, item);
    }


    /// <summary>
    /// Create a new AttributeRelationship object, insert it at the specified index at the collection.
    /// </summary>
    /// <returns>Returns a reference to the newly created object.</returns>
    public AttributeRelationship Insert(int index, string attributeId) {
      // The index is checked before the item is built, so a bad index never creates an object.
      // Count itself is allowed and appends at the end.
      if (index < 0 || index > Count)
        throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);

      AttributeRelationship item = new AttributeRelationship(attributeId);
      Insert(index, item);
      return item;
    }


    /// <summary>
    /// Returns true if the name can be applied to an object in the collection.
    /// </summary>
    public bool IsValidName(string name) {
      string error;
      return IsValidName(name, out error);
    }


    /// <summary>
    /// Returns true if the name can be applied to an object in the collection.  The out parameter error
    /// provides a description of why it is invalid.
    /// </summary>
    public bool IsValidName(string name, out string error) {
      if (!Utils.IsSyntacticallyValidName(name, typeof(AttributeRelationship), out error))
        return false;
      // Uniqueness is checked with IndexOfName's case-insensitive matching, so names that differ
      // only in case are rejected.
      if (ContainsName(name)) {
        error = SR.Collections_NameIsNotUnique(name, typeof(AttributeRelationship).Name);
        return false;
      }
      return true;
    }


    public void Move(AttributeRelationship item, int toIndex) {
      base.Move(item, toIndex);
    }

    public AttributeRelationship Move(int fromIndex, int toIndex) {
      return (AttributeRelationship) base.Move(fromIndex, toIndex);
    }


    public AttributeRelationship Move(string attributeId, int toIndex) {
      return (AttributeRelationship) base.Move(attributeId, toIndex);
    }


    public void Remove(AttributeRelationship item) {
      // The overloads without a cleanUp argument always pass true.
      base.Remove(item, true);
    }


    public void Remove(string attributeId) {
      base.Remove(attributeId, true);
    }

    public void Remove(AttributeRelationship item, bool cleanUp) {
      base.Remove(item, cleanUp);
    }

    public void Remove(string attributeId, bool cleanUp) {
      base.Remove(attributeId, cleanUp);
    }


    public new AttributeRelationship this[int index] {
      get { return (AttributeRelationship) base[index]; }
    }


    public new AttributeRelationship this[string attributeId] {
      // Find passes false where this indexer passes true, and Find's documented result for a
      // missing ID is null.
      get { return (AttributeRelationship) GetItem(attributeId, true, "AttributeID"); }
    }


    /// <summary>
    /// Gets the data type for collection.
    /// </summary>
    protected override Type ItemsType {
      get { return typeof(AttributeRelationship); }
    }
  }
}
