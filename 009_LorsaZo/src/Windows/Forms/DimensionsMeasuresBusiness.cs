/*
 * Loads a cube's dimensions, measures, named sets and properties for a report, then merges the
 * report version's stored calculated members, calculated measures and calculated sets into them.
 * DataInit fills every collection property, and the add, new-get and MDX methods read those
 * collections, so they depend on DataInit having built them. Each stored calculation is parsed,
 * turned into a designer or selector object and placed in an "All" collection, where entries that
 * share an ID are settled by disabling one of them. Only enabled entries are then copied into
 * CalculatedMembers, Measures and Sets, and each copied entry gets an MDX record in
 * CalculatedMembersMDXInfo, keyed by its ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FrameworkBase.Collections;
using FrameworkBase.Exceptions;
using OlapFramework;
using OlapFramework.Business.CalculatedMembers;
using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.MDX;
using LorsaZo.Olap.Designer;
using LorsaZo.Olap.Selector;
using LorsaZo.Business;
using LorsaZo.Business.Interface;


#region UML define
/// <summary>
/// DimensionsMeasuresBusiness - buisness object of hierarchies measures and set of formlet's dimensions and a measures,
/// and all properties of dimensions
/// </summary>
#endregion UML define
namespace LorsaZo.Windows.Forms
{
  #region DimensionsMeasuresBusiness
  public class DimensionsMeasuresBusiness
  {
    #region Constructors/Destructor
    /// <summary>
    /// The constructor sets nothing, so every collection property stays null until DataInit runs.
    /// </summary>
    public DimensionsMeasuresBusiness()
    {
    } 
    #endregion Constructors/Destructor
    #region PrivateMethods
    /// <summary>
    /// Returns true when any hierarchy of any dimension in Dimensions has exactly this ID (ordinal
    /// comparison); DataInit uses it to skip stored members and sets whose hierarchy is not in
    /// Dimensions after restriction filtering.
    /// </summary>
    private bool HierarchyIDGet(string aID)
    {
      foreach (OlapDimensionObjectBase dimension in Dimensions.Values)
        foreach (OlapHierarchyObjectBase hierarchy in dimension.Children.Values) 
          if (hierarchy.ID == aID) 
            return true;
      return false;
    }
    /// <summary>
    /// Same search as HierarchyIDGet, but returns the first matching hierarchy object or null;
    /// SetNewGet turns null into an exception.
    /// </summary>
    private OlapHierarchyObjectBase HierarchyGet(string aID)
    {
      foreach (OlapDimensionObjectBase dimension in Dimensions.Values)
        foreach (OlapHierarchyObjectBase hierarchy in dimension.Children.Values) 
          if (hierarchy.ID == aID) 
            return hierarchy;
      return null;
    }
    /// <summary>
    /// Returns -1 when no hierarchy matches, and also as soon as the matching hierarchy has no
    /// level with this ID, without looking at hierarchies in later dimensions.
    /// </summary>
    private int LevelNumberGet(string aHierarchy, string aLevel)
    {
      foreach (OlapDimensionObjectBase dimension in Dimensions.Values)
        foreach (OlapHierarchyObjectBase hierarchy in dimension.Children.Values) 
          if (hierarchy.ID == aHierarchy)
          {
            foreach (OlapLevelObjectBase level in hierarchy.Children.Values)
              if (level.ID == aLevel)
                return level.LevelNumber;
            return -1;
          }
      return -1;
    }
    #endregion PrivateMethods
    #region PublicMethods
    /// <summary>
    /// Inserts into AllMeasures, keyed by UniqueID, ordering calculated measures by MeasureType and
    /// then by case-insensitive caption. index counts the calculated entries that sort at or before
    /// the new one, up to the first that sorts after it; fetched measures are not counted. Example:
    /// calculated "Alpha" and "Gamma" of the same type with new "beta" gives index 1, because Alpha
    /// is counted and Gamma stops the count.
    /// </summary>
    public void CalculatedMeasureAdd(DesignerCalculationObject aMeasure)
    {
      int index = 0;
      bool isMeasuresPosition = true;
      foreach (OlapMeasureObjectBase measure in AllMeasures.Values)
      {
        if (measure is DesignerCalculationObject)
        {
          // Counting stops at the first entry that sorts after the new one, but the loop goes on
          // so the ID check below still sees every calculated entry. For equal IDs the one with
          // the smaller MeasureType value is disabled; on a tie the existing entry is disabled and
          // the newcomer stays enabled.
          if (isMeasuresPosition)
            if ((aMeasure.MeasureType < measure.MeasureType ) || 
              (aMeasure.MeasureType == measure.MeasureType) && string.Compare(aMeasure.Caption, measure.Caption, StringComparison.InvariantCultureIgnoreCase) < 0)
              isMeasuresPosition = false;
            else
              index++;
          // check to first customer dimensions member or after of customer dimensons members
          if (measure.ID == aMeasure.ID)
            if (measure.MeasureType <= aMeasure.MeasureType)
              measure.Enabled = false;
            else
              aMeasure.Enabled = false;
        }
      }
      // The count of calculated entries is used as a position in the whole collection.
      AllMeasures.Insert(index, aMeasure.UniqueID, aMeasure);
    }
    /// <summary>
    /// Appends to AllCalculatedMembers with no ordering, applying the same ID conflict rule on
    /// MemberType.
    /// </summary>
    public void CalculatedMemberAdd(SelectorCalculatedMemberObject aMember)
    {
      foreach (SelectorCalculatedMemberObject calculation in AllCalculatedMembers.Values)
        if (calculation.ID == aMember.ID)
        {
          // On equal MemberType the existing member loses, so the last one added with that ID
          // stays enabled.
          if (calculation.MemberType <= aMember.MemberType)
            calculation.Enabled = false;
          else
            aMember.Enabled = false;
        }
      // The key is UniqueID, so members that share an ID can coexist here; DataInit later keys
      // CalculatedMembers by ID, using only the enabled member.
      AllCalculatedMembers.Add(aMember.UniqueID, aMember);
    }
    /// <summary>
    /// Same ordering and ID conflict handling as CalculatedMeasureAdd, applied to AllSets with
    /// SetType in place of MeasureType.
    /// </summary>
    public void CalculatedSetAdd(DesignerCalculatedSetObject aSet)
    {
      int index = 0;
      bool isSetsPosition = true;
      foreach (OlapSetObjectBase set in AllSets.Values)
      {
        if (set is DesignerCalculatedSetObject)
        {
          if (isSetsPosition)
            if ((aSet.SetType < set.SetType) || 
              (aSet.SetType == set.SetType) && string.Compare(aSet.Caption, set.Caption, StringComparison.InvariantCultureIgnoreCase) < 0)
              isSetsPosition = false;
            else
              index++;
          if (set.ID == aSet.ID)
            if (set.SetType <= aSet.SetType)
              set.Enabled = false;
            else
              aSet.Enabled = false;
        }
      }
      AllSets.Insert(index, aSet.UniqueID, aSet);
    }
    /// <summary>
    /// Dictionary.Add throws ArgumentException if the ID is already a key; DataInit calls these
    /// overloads only for entries still enabled after conflict resolution.
    /// </summary>
    public void CalculationMDXAdd(DesignerCalculationObject aMeasure)
    {
      CalculatedMembersMDXInfo.Add(aMeasure.ID, new CalculationMDX(aMeasure.FormatString, aMeasure.MDX, aMeasure.SolveOrder, aMeasure.IsDynamic, (int)aMeasure.OverType));
    }
    public void CalculationMDXAdd(SelectorCalculatedMemberObject aMember)
    {
      CalculatedMembersMDXInfo.Add(aMember.ID, new CalculationMDX(aMember.Hierarchy, aMember.FormatString, aMember.MDX, aMember.SolveOrder));
    }
    /// <summary>
    /// The wizard configuration XML is stored only when both WizardState and its Configuration are
    /// non-null; otherwise null is passed.
    /// </summary>
    public void CalculationMDXAdd(DesignerCalculatedSetObject aSet)
    {
      CalculatedMembersMDXInfo.Add(aSet.ID, new CalculationMDX(aSet.Hierarchy, aSet.Expression, aSet.WizardState != null && aSet.WizardState.Configuration != null ? aSet.WizardState.Configuration.OuterXml : null)); 
    }
    /// <summary>
    /// Inserts into Measures, keyed by ID. Because &amp;&amp; binds tighter than ||, the loop
    /// breaks when a calculated entry has a larger MeasureType, or when any entry of equal type has
    /// a caption that sorts after the new one. An empty collection gives index 0.
    /// </summary>
    public void MeasureAdd(OlapMeasureObjectBase aMeasure)
    {
      int index = 0;
      foreach (OlapMeasureObjectBase measure in Measures.Values)
      {
        if ((measure is DesignerCalculationObject) &&
          (aMeasure.MeasureType < measure.MeasureType) || 
          (aMeasure.MeasureType == measure.MeasureType) && 
          string.Compare(aMeasure.Caption, measure.Caption, StringComparison.InvariantCultureIgnoreCase) < 0)
            break;
        index++;
      }
      Measures.Insert(index, aMeasure.ID, aMeasure);
    }
    /// <summary>
    /// Builds a calculated measure without adding it anywhere; DataInit passes the result to
    /// CalculatedMeasureAdd.
    /// </summary>
    public DesignerCalculationObject MeasureNewGet(string aID, string aName, int aDBID, int aReportVersionID, int aCubeID, bool aIsCustom, int aUserID,
      string aMDX, string aFormatString, int aSolveOrder, CalculatedMemberWizardSettings aWizardState, bool aIsQuickCalculation, QuickCalculationType aQuickCalculationType)
    {
      DesignerCalculationObject measure = new DesignerCalculationObject(aID, aName, aDBID, aReportVersionID, aCubeID, aIsCustom, aUserID , aMDX, aFormatString, aSolveOrder, aWizardState);
      
      // Owner, dimension, hierarchy and level are taken from Measures, so the calculated measure
      // sits in the same measures dimension as the fetched ones.
      measure.OwnerCollectionSet(Measures);
      measure.Dimension = Measures.Dimension;
      measure.Hierarchy = Measures.Hierarchy;
      measure.Level = Measures.Level;
      
      measure.DisplayFolder = "Calculations";
      // Custom wins first; otherwise a cube ID of int.MinValue gives AdminReport. Example:
      // aIsCustom false with aCubeID 42 gives CalculatedMeasureAdminCube.
      measure.MeasureType = aIsCustom ? OlapMeasureType.CalculatedMeasureUserReport : aCubeID == int.MinValue ? OlapMeasureType.CalculatedMeasureAdminReport : OlapMeasureType.CalculatedMeasureAdminCube;

      measure.IsQuickCalculation = aIsQuickCalculation;
      measure.QuickCalculationType = aQuickCalculationType;

      return measure;
    }
    /// <summary>
    /// Builds a calculated member whose owner is CalculatedMembers; DataInit passes the result to
    /// CalculatedMemberAdd, which puts it in AllCalculatedMembers.
    /// </summary>
    public SelectorCalculatedMemberObject MemberNewGet(string aID, string aName, int aDBID, int aReportVersionID, int aCubeID, bool aIsCustom, int aUserID,
      string aMDX, string aFormatString, string aParentHierarchy, string aLevel, string aParentMember, string aParents, int aSolveOrder, CalculatedMemberWizardSettings aWizardState)
    {
      SelectorCalculatedMemberObject member = new SelectorCalculatedMemberObject(aID, aName, aDBID, aReportVersionID, aCubeID, aIsCustom, aUserID ,aMDX, aFormatString, aParents, aSolveOrder, aWizardState);
      
      member.OwnerCollectionSet(this.CalculatedMembers);
      member.Hierarchy = aParentHierarchy;
      member.Level = aLevel;
      // Becomes -1 when the hierarchy or the level is not found in Dimensions.
      member.LevelNumber = LevelNumberGet(aParentHierarchy, aLevel);
      member.ParentMember = aParentMember;

      // Same three-way type choice as MeasureNewGet.
      member.MemberType = aIsCustom ? OlapMemberTypeEnum.CalculatedMemberUserReport : aCubeID == int.MinValue ? OlapMemberTypeEnum.CalculatedMemberAdminReport : OlapMemberTypeEnum.CalculatedMemberAdminCube; 
      
      return member;
    }
    /// <summary>
    /// Same insertion rule as MeasureAdd, including the operator precedence, applied to Sets and
    /// SetType.
    /// </summary>
    public void SetAdd(OlapSetObjectBase aSet)
    {
      int index = 0;
      foreach (OlapSetObjectBase set in Sets.Values)
      {
        if ((set is DesignerCalculatedSetObject) &&
          (aSet.SetType < set.SetType) || 
          (aSet.SetType == set.SetType) && 
          string.Compare(aSet.Caption, set.Caption, StringComparison.InvariantCultureIgnoreCase) < 0)
            break;
        index++;
      }
      Sets.Insert(index, aSet.ID, aSet);
    }
    /// <summary>
    /// Builds a calculated set tied to the hierarchy object found in Dimensions; connection,
    /// database, cube and the CalculationMDXs of Sets are copied onto it.
    /// </summary>
    public DesignerCalculatedSetObject SetNewGet(string aID, string aName, int aDBID, int aReportVersionID, int aCubeID, bool aIsCustom, int aUserID,
      string aMDX, string aHierarchy, CalculatedMemberWizardSettings aWizardState)
    {
      DesignerCalculatedSetObject set = new DesignerCalculatedSetObject(aID, aName, aDBID, aReportVersionID, aCubeID, aIsCustom, aUserID,
                                                                        aMDX, aWizardState);
      set.OwnerCollectionSet(Sets);
      set.ConnectionInfo = Sets.ConnectionInfo;
      set.Database = Sets.Database;
      set.Cube = Sets.Cube;
      set.Dimensions = aHierarchy;
      set.CalculationMDXs = Sets.CalculationMDXs;
      set.HierarchyObject = HierarchyGet(aHierarchy);
      // DataInit checks HierarchyIDGet before calling, so this throws only when a caller skips
      // that check.
      if (set.HierarchyObject == null)
        throw new ExceptionFramework("SetNewGet() - set.HierarchyObject == null", ExceptionKind.Error);
      set.DisplayFolder = "CalculatedSets"; 
      set.SetType = aIsCustom ? OlapSetType.ostCalculatedSetUserReport : aCubeID == int.MinValue ? OlapSetType.ostCalculatedSetAdminReport : OlapSetType.ostCalculatedSetAdminCube; 
      return set;
    }
    /// <summary>
    /// The order matters: the MDX dictionary must exist before the set collections receive it, and
    /// AllMeasures and AllSets must be filled before the stored calculations are merged into them.
    /// </summary>
    public void DataInit(ASAccessInfo aAccessInfo, IReportVersion aReportVersion, ICubeInfo aCube, int aUserID, bool aIsCustom, List<string> aDimensionsRestrictions, 
      List<string> aMeasuresRestrictions, List<string> aKPIsRestrictions, List<string> aCalculationsRestrictions) 
    {
      CalculatedMembersMDXInfo = new Dictionary<string, CalculationMDX>();
      OlapConnectionInfo connectionInfo = aCube.ConnectionInfoGet(aAccessInfo);
      // fetched dimensions collection
      Dimensions = new DesignerDimensionCollection(connectionInfo, aCube.DB, aCube.Cube, true);
      Dimensions.Fetch();
      // Restrictions are applied right after fetching, so HierarchyIDGet later sees only the
      // hierarchies that remain.
      Dimensions.RestrictionsFilter(aDimensionsRestrictions);
      // fetched measures collection
      Measures = new DesignerMeasureCollection(connectionInfo, aCube.DB, aCube.Cube);
      Measures.Fetch();
      Measures.RestrictionsFilter(aMeasuresRestrictions, aKPIsRestrictions);
      // fetched sets collection
      Sets = new DesignerSetCollection(connectionInfo, aCube.DB, aCube.Cube, Dimensions, CalculatedMembersMDXInfo);
      Sets.Fetch();
      Properties = new DesignerPropertyCollection(connectionInfo, aCube.DB, aCube.Cube, null, null, null);
      Properties.Fetch();
      // Properties are filtered only when a dimension restriction list is given; null means no
      // filtering.
      if (aDimensionsRestrictions != null)
        Properties = Properties.FilterByHierarchiesRestriction(aDimensionsRestrictions);
      // AllMeasures and AllSets are filled by copying the fetched entries, not by fetching again,
      // so they start with the same keys and objects.
      AllMeasures = new DesignerMeasureCollection(connectionInfo, aCube.DB, aCube.Cube);
      AllMeasures.IsFetched = true;
      foreach (DictionaryEntry pair in Measures)
        AllMeasures.Add((string)pair.Key, pair.Value as OlapMeasureObjectBase);
      AllSets = new DesignerSetCollection(connectionInfo, aCube.DB, aCube.Cube, Dimensions, CalculatedMembersMDXInfo);
      AllSets.FetchedSet();
      foreach (DictionaryEntry pair in Sets)
        AllSets.Add((string)pair.Key, pair.Value as OlapSetObjectBase);
      AllCalculatedMembers = new SelectorCalculatedMemberCollection(connectionInfo, aCube.DB, aCube.Cube, null, null, null);
      CalculatedMembers = new SelectorCalculatedMemberCollection(connectionInfo, aCube.DB, aCube.Cube, null, null, null);
      // common fetches
      CalculatedMembersBC = aReportVersion.CalculatedMembersGet(aIsCustom, aUserID); 
      CalculatedMembersBC.Fetch();
      foreach (ICalculatedMember calculatedMember in CalculatedMembersBC.Values)
      {
        CalculatedMemberSettings settings = new CalculatedMemberSettings();
        // The stored Definition is parsed into settings that hold the name, MDX, hierarchy, level
        // and wizard state used below.
        settings.Load(calculatedMember.Definition);

        switch (calculatedMember.Type)
        {
          case CalculationType.ctMember:
            {
              if (HierarchyIDGet(settings.Hierarchy))
              {
                // The member ID is built from the parent member when one is set, otherwise from
                // the hierarchy, together with the name.
                string id = OlapFrameworkDefs.CALCULATED_MEMBER_ID_GET(!string.IsNullOrEmpty(settings.ParentMember) ? settings.ParentMember : settings.Hierarchy, settings.Name);
                CalculatedMemberAdd(MemberNewGet(id, settings.Name, calculatedMember.ID, calculatedMember.ReportVersionID, calculatedMember.CubeID, calculatedMember.IsCustom,
                    calculatedMember.UserID, settings.MDX, settings.FormatString, settings.Hierarchy, settings.Level, settings.ParentMember, settings.Parents, settings.SolveOrder, settings.WizardState));
              }
              break;
            }
          case CalculationType.ctMeasure:
            {
              string id = OlapFrameworkDefs.CALCULATION_ID_GET(settings.Name);
              // Only admin report-less entries (ReportVersionID of int.MinValue) are checked
              // against the restriction list; a null list lets every measure through.
              if ((aCalculationsRestrictions == null) || (calculatedMember.ReportVersionID != int.MinValue) || aCalculationsRestrictions.Contains(id))
                CalculatedMeasureAdd(MeasureNewGet(id, settings.Name, calculatedMember.ID, calculatedMember.ReportVersionID, calculatedMember.CubeID, calculatedMember.IsCustom,
                    calculatedMember.UserID, settings.MDX, settings.FormatString, settings.SolveOrder, settings.WizardState, settings.IsQuickCalculation, settings.QuickCalculationType));
              break;
            }
          case CalculationType.ctSet:
            {
              if (HierarchyIDGet(settings.Hierarchy))
              {
                string id = OlapFrameworkDefs.CALCULATED_SET_ID_GET(settings.Name);
                CalculatedSetAdd(SetNewGet(id, settings.Name, calculatedMember.ID, calculatedMember.ReportVersionID, calculatedMember.CubeID, calculatedMember.IsCustom,
                  calculatedMember.UserID, settings.MDX, settings.Hierarchy, settings.WizardState));
              }
              break;
            }
        }
      }
      // Only the enabled member of each ID reaches CalculatedMembers and the MDX dictionary.
      foreach (SelectorCalculatedMemberObject member in AllCalculatedMembers.Values)
        if (member.Enabled)
        {
          CalculatedMembers.Add(member.ID, member);
          CalculationMDXAdd(member);
        }
      OlapMeasureObjectBase measure;
      int i = 0;
      foreach (OlapMeasureObjectBase iMeasure in AllMeasures.Values)
      {
        if (iMeasure is DesignerCalculationObject)
        {
          measure = iMeasure;
          if (measure.Enabled)
          {
            // The assignment inside the condition disables a calculated measure whose ID is
            // already in Measures, for example a fetched measure with that ID, so it gets no MDX
            // record.
            if (measure.Enabled = !Measures.Contains(measure.ID))
            {
              // i++ places the enabled calculated measures at positions 0, 1, 2 and so on in
              // AllMeasures order, ahead of the fetched measures.
              Measures.Insert(i++, measure.ID, measure);
              CalculationMDXAdd(measure as DesignerCalculationObject);
            }
          }
        }
      }
      DesignerCalculatedSetObject set;
      int j = 0;
      foreach (OlapSetObjectBase iSet in AllSets.Values)
      {
        if (iSet is DesignerCalculatedSetObject)
        {
          set = iSet as DesignerCalculatedSetObject;
          if (set.Enabled)
          {
            // Same rule for sets: an ID already in Sets disables the calculated set, and the
            // others go to the front of Sets in AllSets order.
            if (set.Enabled = !Sets.Contains(set.ID))
            {
              Sets.Insert(j++, set.ID, set);
              CalculationMDXAdd(set);
            }
          }
        }
      }
    }
    #endregion PublicMethods
    #region PublicProperties
    /// <summary>
    /// Every collection below is assigned only inside DataInit and is null before it runs.
    /// </summary>
    public SelectorCalculatedMemberCollection AllCalculatedMembers { get; private set; }
    public DesignerMeasureCollection AllMeasures { get; private set; }
    public DesignerSetCollection AllSets { get; private set; }
    public SelectorCalculatedMemberCollection CalculatedMembers { get; private set; }
    public ICalculatedMembers CalculatedMembersBC { get; private set; }
    public Dictionary<string, CalculationMDX> CalculatedMembersMDXInfo { get; private set; }
    public DesignerDimensionCollection Dimensions { get; private set; }
    public DesignerMeasureCollection Measures { get; private set; }
    public DesignerPropertyCollection Properties { get; private set; }
    public DesignerSetCollection Sets { get; private set; }
    #endregion PublicProperties
  } 
  #endregion DimensionsMeasuresBusiness
}
