/*
 * Builds one measure of a generated local cube from a source measure, and validates and describes
 * it for the rest of the generation configuration. Create takes one of two paths by source measure
 * type. A distinct-count measure becomes a calculated member written into the cube's first MDX
 * script. Any other measure is added to the parent measure group, with its binding and display
 * properties copied from the source. The item and its SourceMeasureItem point at each other, set
 * up by the constructor or the lazy getter and cleared on Dispose. Parent must be a
 * DestinationMeasureGroupItem whose own parent is a DestinationCubeItem.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.AnalysisServices;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.Interfaces;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Attributes;
using OlapFramework.Olap.LocalCubes.Generation.Validation;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination
{
  [Serializable]
  [XmlTagName("DestinationMeasure")]
  public class DestinationMeasureItem : DestinationObjectBase, IValidatable, IDisposable, IMeasureObject
  {

    #region Internal data

    /// <summary>
    /// Created on demand by SourceMeasure when no source was passed to the constructor.
    /// </summary>
    SourceMeasureItem _SourceMeasure = null;

    #region IsValid

    /// <summary>
    /// Set only by Validate; once true, later Validate calls do nothing.
    /// </summary>
    bool _IsValid = false;

    #endregion

    #endregion

    #region Constructor

    public DestinationMeasureItem() : base ()
    {}

    public DestinationMeasureItem(SourceMeasureItem aSource) : base()
    {
      // Links both ways, so the source can reach this destination through its Destination
      // property.
      _SourceMeasure = aSource;
      _SourceMeasure.Destination = this;                
    }

    #endregion

    #region Create

    void CreateDistinctCount(MdxScript aScript,  SourceMeasureItem aSource)
    {
      StringBuilder vBuilder = new StringBuilder();
      
      #region Calculate; 
                      
        // For a source MeasureName of "Customers" this starts with "Calculate; \n Create Member
        // CurrentCube.[Measures].[Customers] as \n".
        vBuilder.AppendFormat("Calculate; \n"
                              + " Create Member CurrentCube.[Measures].[{0}] as \n"
                              , aSource.MeasureName);
        
      #endregion

      #region DistinctCount

      {
        vBuilder.AppendFormat("DistinctCount (");                                        
        // With template dimension "Customer" and attribute "Id" this appends "(Existing
        // [Customer].[Id].[Id].Members) * ", so the set follows the current query context.
        vBuilder.AppendFormat("(Existing {0}.Members) * "
                              , string.Format("[{0}].[{1}].[{1}]"
                                              , aSource.DistinctCountMeasureProperties.TemplateDestinationAttribute.DimensionAttribute.Parent.Name
                                              , aSource.DistinctCountMeasureProperties.TemplateDestinationAttribute.DimensionAttribute.Name));                  
               
        // The doubled braces write literal braces, giving for example "{[Measures].[Sales
        // Count]}", so the whole line reads "DistinctCount ((Existing ...) * {[Measures].[Sales
        // Count]});".
        vBuilder.AppendFormat("{{[Measures].[{0}]}}"
                              , aSource.DistinctCountMeasureProperties.TemplateMeasure.SourceMeasure.Measure.Name);        

        vBuilder.AppendFormat(");");
		
		  vBuilder.ToString();                                                                             
		
      }

      #endregion			
      
      // Index 0 puts the member ahead of the commands already in the script, so each later
      // distinct-count measure lands before the ones added earlier.
      aScript.Commands.Insert(0, new Command(vBuilder.ToString()));
	    
      CalculationProperty vCalculationProperty = null;
      string vCalculationPropertyName = string.Format("[Measures].[{0}]", aSource.MeasureName);

      // The property is looked up by the same "[Measures].[name]" key as the member, so an
      // existing entry is reused and not added twice.
      if (aScript.CalculationProperties.Contains(vCalculationPropertyName))
        vCalculationProperty = aScript.CalculationProperties[vCalculationPropertyName];
      else
      {
        vCalculationProperty = new CalculationProperty(vCalculationPropertyName);
        aScript.CalculationProperties.Add(vCalculationProperty);
      }

      vCalculationProperty.DisplayFolder = aSource.Measure.DisplayFolder;
      vCalculationProperty.FormatString  = aSource.Measure.FormatString;

    }

    #region DestinationMeasureGroup

    /// <summary>
    /// The cast throws if Parent is not a measure group item.
    /// </summary>
    DestinationMeasureGroupItem DestinationMeasureGroup
    {
      get
      {
        return (DestinationMeasureGroupItem) Parent;
      }
    }

    #endregion

    /// <summary>
    /// Assumes the measure group's parent is a cube item; another type raises an invalid cast.
    /// </summary>
    DestinationCubeItem DestinationCube
    {
      get
      {
        return (DestinationCubeItem) Parent.Parent;
      }
    }
  
    [XmlPropertySource]
    [XmlSave]
    protected override StructureObjectBase Source
    {
      get
      {
        return SourceMeasure;
      }
    }

    public CreationResult Create()
    {
      // Distinct-count measures are not added to the measure group; they exist only as script
      // members, and the cube gets a script named "Scripts" if it has none.
      if( SourceMeasure.Type == MeasureType.mtDistinctCount )
      {
        #region DistinctCount
        
        {
          MdxScript vScript;
		              
          if (DestinationCube.Cube.MdxScripts.Count > 0)
            vScript = DestinationCube.Cube.MdxScripts[0];                                               
		  else
            vScript = DestinationCube.Cube.MdxScripts.Add("Scripts");          
		            
          CreateDistinctCount(vScript, SourceMeasure);
		            
        }

        #endregion
      }
      else
      {
        // Keeps the source measure's name and ID, so the new measure matches the source measure's
        // identity.
        Measure vMeasure = DestinationMeasureGroup.MeasureGroup.Measures.Add(SourceMeasure.Measure.Name, SourceMeasure.Measure.ID);

        #region Set properties of measure

        vMeasure.DataType           = SourceMeasure.Measure.DataType;            
        
		// Binds to the source measure by its ID and copies type, size, collation, null handling,
		// format and trimming from the source binding.
		vMeasure.Source             = new DataItem(new MeasureBinding(SourceMeasure.Measure.ID))
                                      {
                                        DataType = SourceMeasure.Measure.Source.DataType,
                                        DataSize = SourceMeasure.Measure.Source.DataSize,
                                        Collation = SourceMeasure.Measure.Source.Collation,
                                        NullProcessing = SourceMeasure.Measure.Source.NullProcessing, 
                                        Format = SourceMeasure.Measure.Source.Format, 
                                        Trimming = SourceMeasure.Measure.Source.Trimming
                                      };
                                                                        
        vMeasure.DisplayFolder      = SourceMeasure.Measure.DisplayFolder;        
        vMeasure.AggregateFunction  = SourceMeasure.Measure.AggregateFunction;        
		
        vMeasure.FormatString       = SourceMeasure.Measure.FormatString;
        vMeasure.FontFlags          = SourceMeasure.Measure.FontFlags;
        vMeasure.FontName           = SourceMeasure.Measure.FontName;
          
        vMeasure.FontSize           = SourceMeasure.Measure.FontSize;
        vMeasure.ForeColor          = SourceMeasure.Measure.ForeColor;
        vMeasure.BackColor          = SourceMeasure.Measure.BackColor;
          
        vMeasure.MeasureExpression  = SourceMeasure.Measure.MeasureExpression;
        // A measure shows only if it is visible in the source and this item is not Hidden.
        vMeasure.Visible            = SourceMeasure.Measure.Visible && !Hidden;
                
        #endregion

      }

      // Returns success on both paths; a failure inside Create shows up as an exception, not as a
      // result.
      return CreationResult.CreationSuccessedResult;
    }

    #endregion

    #region Caption

    public override string Caption
    {
      get
      {
        return Name;
      }
    }

    #endregion

    #region Name

    public override string Name
    {
      get
      {
        // SourceMeasure creates a source when none exists, so this branch and the null checks in
        // DataType and DisplayFolders always take the non-null side.
        if (SourceMeasure != null)
          return SourceMeasure.MeasureName;
        else
          return string.Empty;
      }
    }

    #endregion

    #region SourceMeasure

    public SourceMeasureItem SourceMeasure
    {
      get
      {
        if (_SourceMeasure == null)
        {
          _SourceMeasure = new SourceMeasureItem();
          _SourceMeasure.Destination = this;
        }

        return _SourceMeasure;
      }
    }
    
    #endregion

    #region Type

    public MeasureObjectType Type
    {
      get
      {
        return MeasureObjectType.mtMeasure;
      }
    }

    #endregion

    #region IDisposable Members

    void IDisposable.Dispose()
    {
      SourceMeasure.Destination = null;
    }

    #endregion

    #region IValidatable Members

    void IValidatable.Validate(ValidationArgs aParams)
    {
      if (!_IsValid)
      {
        ValidationCaseBase vValidator;

        // The validator depends on the measure type, matching the two paths in Create.
        if (SourceMeasure.Type == MeasureType.mtDistinctCount)
          vValidator = new DistinctCountMeasureValidator(this);
        else
          vValidator = new DestinationMeasureValidationCase(this);

        // Lets the caller handle change requests raised by the validator while it runs.
        if (aParams.ChangeRequestDelegate != null)
          vValidator.OnChangeRequested += aParams.ChangeRequestDelegate;

        ValidationCaseResult vResult = vValidator.Validate();

        // Adds one report item per run, with messages joined by new lines; the same assignment
        // records success in _IsValid.
        aParams.Report.ItemAdd(
          new ValidationReportItem()
          {
            Message = string.Join(Environment.NewLine, vResult.Messages.ToArray()),
            Exception = vResult.Exception,
            Status = _IsValid = (vResult.State == ValidationCaseState.vcsSuccess)
          });

      }
    }

    bool IValidatable.IsValid()
    {
      return this._IsValid;
    }

    #endregion

    #region IMeasureObject Members

    string IMeasureObject.Group { get { return DestinationMeasureGroup.Caption; } }
    /// <summary>
    /// The first display folder, or null when there are none.
    /// </summary>
    string IMeasureObject.SubGroup { get { return (((IMeasureObject) this).DisplayFolders != null && ((IMeasureObject) this).DisplayFolders.Count > 0 ? ((IMeasureObject) this).DisplayFolders[0] : null); } }
    List<IMeasureObject> IMeasureObject.Childs { get { return new List<IMeasureObject>(0); } }
    string IMeasureObject.DataType { get { return SourceMeasure != null ? SourceMeasure.Measure.DataType.ToString() : string.Empty; } }

    List<string> IMeasureObject.DisplayFolders
    {
      get
      {
        if (this.SourceMeasure != null)
          return this.SourceMeasure.DisplayFolders;
        else
          return null;
      }
    }

    #endregion
  }

}
