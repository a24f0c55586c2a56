/*
 * Wraps one source member as a selectable node in the destination tree, with child members loaded
 * from the source on request. The item and its SourceMemberItem point at each other. Items is
 * built lazily: it is either filled from the source's fetched children or left as an empty
 * collection. ShouldSave keeps a member in the saved configuration when it or any descendant is
 * selected.
 */
using System;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.Interfaces;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Attributes;
using OlapFramework.Olap.LocalCubes.Generation.Validation;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination
{
  [Serializable]
  [XmlTagName("DestinationMember")]
  public class DestinationMemberItem : DestinationObjectBase, IValidatable, IDisposable
  {

    #region Internal data

    /// <summary>
    /// Stays null until Items or ItemsCreate builds it; once built, the getter returns it as it is.
    /// </summary>
    DestinationObjectsCollection<DestinationMemberItem> _Items = null;

    SourceMemberItem _SourceMember;

    #region AutoCreateItems

    /// <summary>
    /// Read only when Items is first built.
    /// </summary>
    bool _AutoCreateItems = false;

    #endregion

    #region IsValid

    bool _IsValid = false;

    #endregion

    #endregion

    #region Constructor

    public DestinationMemberItem() : base()
    { }

    public DestinationMemberItem(SourceMemberItem aSource) : base()
    {
      _SourceMember = aSource;
      // Links both ways through the source's Destination property.
      SourceMember.Destination = this;
    }

    #endregion

    #region ShouldSave

    protected override bool ShouldSave
    {
      get
      {
        // Recursive: an unselected member is still saved while any member below it is selected, so
        // the path to a selection survives.
        if (Selected)
          return true;

        if (_Items != null)
          foreach (DestinationMemberItem i in _Items)
            if (i.ShouldSave)
              return true;

        return false;
      }
    }

    #endregion

    #region Source

    [XmlPropertySource]
    [XmlSave]
    protected override StructureObjectBase Source
    {
      get
      {
        return SourceMember;
      }
    }
    #endregion

    #region ItemsCreate

    /// <summary>
    /// Fetches the source's children first, then wraps each child's own Destination instead of
    /// creating new items. This replaces any earlier collection.
    /// </summary>
    public void ItemsCreate()
    {
      SourceMember.ItemsFetch();

      _Items = new DestinationObjectsCollection<DestinationMemberItem>(this);

      foreach (SourceMemberItem i in SourceMember.Items)
      {
        _Items.Add(i.Destination);
        // Raises the child-added event for each child, in source order.
        ChildAddedRaise(i.Destination);
      }

      // Marks the collection as loaded from the source.
      _Items.SetState(DestinationObjectsCollectionState.docsOnline);

    }

    #endregion

    #region ItemsFetchCancel

    public void ItemsFetchCancel()
    {
      if (_SourceMember != null)
        _SourceMember.ItemsFetchCancel();
    }

    #endregion

    #region AutoCreateItems

    public bool AutoCreateItems
    {
      get
      {
        return _AutoCreateItems;
      }
      set
      {
        this._AutoCreateItems = value;
      }
    }

    #endregion

    #region Caption

    public override string Caption
    {
      get
      {
        if (SourceMember != null)
          return SourceMember.Caption;
        else
          return string.Empty;
      }
    }

    #endregion

    #region HasChildren

    public bool HasChildren
    {
      get
      {
        if (SourceMember != null)
          return SourceMember.HasChildren;
        else
          return false;
      }
    }

    #endregion

    #region Items

    [XmlSave]
    public DestinationObjectsCollection<DestinationMemberItem> Items
    {
      get
      {

        // A collection built while AutoCreateItems was false stays cached and empty, so setting
        // the flag later has no effect until ItemsCreate is called.
        if (_Items != null)
          return _Items;
        else
          if (AutoCreateItems)
          {
            ItemsCreate();
            return _Items;
          }
          else
            return _Items = new DestinationObjectsCollection<DestinationMemberItem>(this);
      }
    }

    #endregion

    #region Name

    public override string Name
    {
      get
      {
        // Uses the source member's unique name, not its caption, as the identity.
        if (SourceMember != null)
          return SourceMember.UniqueName;

        return string.Empty;
      }
    }

    #endregion

    #region SourceMember

    public SourceMemberItem SourceMember
    {
      get
      {
        if (_SourceMember == null)
        {
          _SourceMember = new SourceMemberItem();
          _SourceMember.Destination = this;
        }

        return _SourceMember;
      }
    }
    
    #endregion

    #region IDisposable Members

    void IDisposable.Dispose()
    {
      SourceMember.Destination = null;
    }

    #endregion

    #region IValidatable Members

    /// <summary>
    /// Sets the member valid unconditionally; nothing is checked or reported.
    /// </summary>
    void IValidatable.Validate(ValidationArgs aParams)
    {
      _IsValid = true;
    }

    bool IValidatable.IsValid()
    {
      return _IsValid;
    }
    #endregion
  }

}
