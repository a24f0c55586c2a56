/*
 * Mirrors one source cube as a destination configuration and builds the matching AMO cube inside
 * the parent database. Each *Create method asks the source cube to fetch one kind of child
 * (calculations, dimensions, KPIs or measure groups), then rebuilds the matching collection from
 * each source child's Destination. Create must run after the parent DestinationDatabaseItem has
 * built its AMO Database, because the cube is added to it. Create then writes the MDX script and
 * builds the chosen dimensions, measure groups and KPIs. Validation walks the same chosen children
 * and stores the outcome for IsValid.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Attributes;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source;
using Microsoft.AnalysisServices;
using OlapFramework.Olap.LocalCubes.Generation.Validation;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination
{
	[XmlTagName("DestinationCube")]
	[Serializable] //to be operated under cross process remoting context
	public class DestinationCubeItem
		: DestinationObjectBase, IValidatable, IDisposable
	{

		#region Private members

		SourceCubeItem _Source;

		DestinationObjectsCollection<DestinationDimensionItem> _Dimensions;

		DestinationObjectsCollection<DestinationMeasureGroupItem> _MeasureGroups;

		DestinationObjectsCollection<DestinationCalculationItem> _Calculations;
		/// <summary>
		/// Not set in the constructor; the CustomCalculations getter creates it on first read.
		/// </summary>
		DestinationObjectsCollection<DestinationCalculationItem> _CustomCalculations;

		DestinationObjectsCollection<DestinationKpiItem> _Kpis;

		string _Script;

		/// <summary>
		/// Excluded from serialization and assigned only by Create, so Cube returns null until
		/// Create has run on this instance.
		/// </summary>
		[NonSerialized()]
		Cube _AmoCube;

		#endregion

		#region Ctor

		public DestinationCubeItem()
		{
			_Dimensions = new DestinationObjectsCollection<DestinationDimensionItem>(this); //to be operated under cross process remoting context
			
			_MeasureGroups = new DestinationObjectsCollection<DestinationMeasureGroupItem>(this); //to be operated under cross process remoting context

			_Calculations = new DestinationObjectsCollection<DestinationCalculationItem>(this); //to be operated under cross process remoting context
			
			_Kpis = new DestinationObjectsCollection<DestinationKpiItem>(this); //to be operated under cross process remoting context
			
		}

		/// <summary>
		/// Sets up a two-way link: the source gets this object as its Destination, and Dispose
		/// clears that link again. aSource is dereferenced, so it must not be null.
		/// </summary>
		public DestinationCubeItem(SourceCubeItem aSource)
			: this()
		{
			_Source = aSource;
			_Source.Destination = this;
		}

		#endregion

		#region Privates

		/// <summary>
		/// Returns the first item in _Calculations whose source caption equals aCaption exactly, or
		/// null if none does. CustomCalculations is not searched.
		/// </summary>
		DestinationCalculationItem GetCalculationByCaption(string aCaption)
		{
			foreach (DestinationCalculationItem d in _Calculations)
			{
				if (d.SourceCalculation.Caption == aCaption) return d;
			}
			return null;
		}

		#endregion

		#region

		/// <summary>
		/// Replaces the collection rather than merging into it, so calling this again drops items
		/// that are not the Destination of a current source calculation. The fetch must come first
		/// because it fills _Source.Calculations.
		/// </summary>
		public void CalculationsCreate()
		{
			_Source.ScriptsAndCalculationsFetch();
			_Calculations = new DestinationObjectsCollection<DestinationCalculationItem>(this); //to be operated under cross process remoting context
			foreach (SourceCalculationItem aSourceCalc in _Source.Calculations)
			{
				this._Calculations.Add(aSourceCalc.Destination);
			}
		}

		public void DimensionsCreate()
		{
			_Source.DimensionsFetch();
			_Dimensions = new DestinationObjectsCollection<DestinationDimensionItem>(this); //to be operated under cross process remoting context
			foreach (SourceDimensionItem aSourceDim in _Source.Dimensions)
			{
				this._Dimensions.Add(aSourceDim.Destination);
			}
			// Only dimensions are sorted; the other collections keep the order in which the source
			// lists them.
			_Dimensions.Sort();
		}

		public void KpisCreate()
		{
			_Source.KpisFetch();
			_Kpis = new DestinationObjectsCollection<DestinationKpiItem>(this); //to be operated under cross process remoting context
			foreach (SourceKpiItem aSourceKpi in _Source.Kpis)
			{
				this._Kpis.Add(aSourceKpi.Destination);
			}
		}

		public void MeasureGroupsCreate()
		{
			_Source.MeasureGroupsFetch();
			_MeasureGroups = new DestinationObjectsCollection<DestinationMeasureGroupItem>(this); //to be operated under cross process remoting context
			foreach (SourceMeasureGroupItem aSourceMg in _Source.MeasuresGroups)
			{
				this._MeasureGroups.Add(aSourceMg.Destination);
			}
		}

		#endregion
		#region Public methods

		/// <summary>
		/// Parent must be a DestinationDatabaseItem whose Database was already created, or the cast
		/// or the Cubes access fails. The order of steps is fixed: the cube is added, the MDX
		/// script is filled first, and then the dimensions, measure groups and KPIs are built.
		/// </summary>
		public CreationResult Create()
		{
			_AmoCube = ((DestinationDatabaseItem)this.Parent).Database.Cubes.Add(this.SourceCube.CubeName, "LC");
			_AmoCube.Visible = true;
			// With IgnoreAll, errors inside the MDX script do not stop the cube. The script text
			// can refer to members of dimensions or measure groups that the loops below leave out.
			this._AmoCube.ScriptErrorHandlingMode = ScriptErrorHandlingMode.IgnoreAll;
			//Inherit some settings from source cube: 
			_AmoCube.Collation = SourceCube.Cube.Collation;
			_AmoCube.Language = SourceCube.Cube.Language;
			// Cloning keeps the destination from sharing the source's ErrorConfiguration object; a
			// null configuration stays null.
			_AmoCube.ErrorConfiguration = (SourceCube.Cube.ErrorConfiguration == null) ? null : SourceCube.Cube.ErrorConfiguration.Clone();	
			//First create script with Calculations (members)
			this.ScriptBuild(_AmoCube.MdxScripts.Count > 0 ? _AmoCube.MdxScripts[0] : _AmoCube.MdxScripts.Add("Scripts"));
			//Dimensions:
			foreach (DestinationDimensionItem dimItem in this._Dimensions)
			{
				// Only dimensions that are selected or have a slice are created.
				if (dimItem.ShouldCreateDimension())
				{
					dimItem.Create();
				}
			}
			//MeasureGroups: 
			foreach (DestinationMeasureGroupItem mgItem in _MeasureGroups)
			{
				// A measure group is built when it is selected itself or when IsOneMeasureSelected
				// returns true.
				if (mgItem.Selected || mgItem.IsOneMeasureSelected())
				{
					mgItem.Create();
				}

			}
			//KPIs:
			foreach (DestinationKpiItem kpiItem in this._Kpis)
			{
				if (kpiItem.Selected)
				{
					kpiItem.Create();
				}
			}
			// Always reports success; failures surface only as exceptions from AMO or from the
			// child Create calls.
			return CreationResult.CreationSuccessedResult;
		}



		
		#endregion


		#region Properties

		public override string Caption
		{
			get { return this.Name; }
		}

		#region Generation config properties

		/// <summary>
		/// Used by XML serializer !
		/// </summary>
		[XmlSave]
		public DestinationObjectsCollection<DestinationCalculationItem> Calculations
		{
			get { return _Calculations; }
		}

		/// <summary>
		/// Used by XML serializer !
		/// </summary>
		[XmlSave]
		public DestinationObjectsCollection<DestinationCalculationItem> CustomCalculations
		{
			get
			{
				if (_CustomCalculations == null)
					_CustomCalculations = new DestinationObjectsCollection<DestinationCalculationItem>(this); //to be operated under cross process remoting context
				return _CustomCalculations;
			}
		}


		public Cube Cube
		{
			get { return _AmoCube; }
		}

		/// <summary>
		/// Used by XML serializer !
		/// </summary>
		[XmlSave]
		public DestinationObjectsCollection<DestinationDimensionItem> Dimensions
		{
			get { return _Dimensions; }
		}
		/// <summary>
		/// Used by XML serializer !
		/// </summary>
		[XmlSave]
		public DestinationObjectsCollection<DestinationKpiItem> Kpis
		{
			get { return _Kpis; }
		}

		/// <summary>
		/// Used by XML serializer !
		/// </summary>
		[XmlSave]
		public DestinationObjectsCollection<DestinationMeasureGroupItem> MeasureGroups
		{
			get { return _MeasureGroups; }
		}

		public override string Name
		{
			get { return SourceCube == null ? string.Empty : SourceCube.CubeName; }
		}

		/// <summary>
		/// Used by XML serializer !
		/// </summary>
		[XmlSave]
		public string Script
		{
			get { return _Script; }
			set { _Script = value; }
		}

		#endregion

		#region References To Source Objects

		[XmlSave]
		[XmlPropertySource]
		protected override StructureObjectBase Source
		{
			get { return SourceCube; }
		}

		/// <summary>
		/// Used by XML serializer !
		/// </summary>
		public SourceCubeItem SourceCube
		{
            // Never returns null: on first read it creates an empty SourceCubeItem already linked
            // back to this item, so Name and Source always have an object to read.
            get { return this._Source ?? (this._Source = new SourceCubeItem {Destination = this}); }
		    set { _Source = value; }
		}
		#endregion

		#endregion
		#region IDisposable implementation

		void IDisposable.Dispose()
		{
			this._Source.Destination = null;
		}

		#endregion
		#region Validation related

		/// <summary>
		/// Collects the AMO measure groups behind all destination measure groups, selected or not.
		/// Contains drops repeats, so two items that point at the same MeasureGroup yield one
		/// entry, kept in order of first appearance.
		/// </summary>
		public List<Microsoft.AnalysisServices.MeasureGroup> MeasureGroupsGet()
		{
			List<Microsoft.AnalysisServices.MeasureGroup> result = new List<Microsoft.AnalysisServices.MeasureGroup>();
			foreach (DestinationMeasureGroupItem item in this.MeasureGroups)
			{
				if (!result.Contains(item.SourceMeasureGroup.MeasureGroup))
				{
					result.Add(item.SourceMeasureGroup.MeasureGroup);
				}
			}
			return result;
		}

		#region IValidatable Members

		/// <summary>
		/// Each child is validated only when chosen: dimensions through ShouldCreateDimension,
		/// measure groups through IsOneMeasureSelected, and KPIs and both calculation lists through
		/// Selected. If a child throws, no report line is added and _IsValid keeps its earlier
		/// value.
		/// </summary>
		void IValidatable.Validate(ValidationArgs aArgs)
		{
			foreach (var dimItem in this.Dimensions)
			{
				if (dimItem.ShouldCreateDimension())
				{
					((IValidatable)dimItem).Validate(aArgs);
				}
			}
			foreach (DestinationMeasureGroupItem mgItem in MeasureGroups)
			{
				if (mgItem.IsOneMeasureSelected())
				{
					((IValidatable)mgItem).Validate(aArgs);
				}
			}
			foreach (var kpiItem in Kpis)
			{
				if (kpiItem.Selected)
				{
					((IValidatable)kpiItem).Validate(aArgs);
				}
			}
			foreach (var calcItem in Calculations)
			{
				if (calcItem.Selected)
				{
					((IValidatable)calcItem).Validate(aArgs);
				}
			}
			foreach (var calcItem in CustomCalculations)
			{
				if (calcItem.Selected)
				{
					((IValidatable)calcItem).Validate(aArgs);
				}
			}
			aArgs.Report.ItemAdd(string.Format("Cube {0} validated successfully.", Caption));
			_IsValid = true;
		}

		bool _IsValid;

		bool IValidatable.IsValid()
		{
			return _IsValid;
		}

		#endregion

		#endregion
		#region Other methods

		public void ScriptBuild(MdxScript aScript)
		{
			List<string> aSelectedCalculationsCaptions = new List<string>(); //captions of calculations already put into the script
			string s = string.Empty;

			//Take script and remove placeholders
			if (!string.IsNullOrEmpty(_Script))
			{
				Regex displayFolderReg = new Regex(@"\/\* Placeholder for (?<name>.*) \*\/");
				s = displayFolderReg.Replace(_Script, delegate(Match m)
				{
					DestinationCalculationItem dc = GetCalculationByCaption(m.Groups["name"].Captures[0].Value);
					if (dc != null && dc.Selected)
					{
						aSelectedCalculationsCaptions.Add(dc.SourceCalculation.Caption);
						return dc.SourceCalculation.MDX;
					}
					return string.Empty;
				}
				);
			}
			else
			{
				// With no stored script, the body starts with just this statement, and all
				// selected calculations are appended after it.
				s = "Calculate;";
			}

			//Take standard mesaures from 'Placeholder' script and add to destination cube script
			foreach (var d in this._Calculations)
			{
				CalculationProperty o;
				// An existing property found by d.Name is updated in place; otherwise a new one
				// built from d.FullName is added. Properties are written for every calculation,
				// selected or not.
				if (aScript.CalculationProperties.Contains(d.Name)) o = aScript.CalculationProperties[d.Name]; else aScript.CalculationProperties.Add(o = new CalculationProperty(d.FullName));
				{
					o.DisplayFolder = d.DisplayFoldersString;
					o.FormatString = d.FormatString;
					o.CalculationType = Microsoft.AnalysisServices.CalculationType.Member;
					o.Visible = true;

					if (d.Selected && !aSelectedCalculationsCaptions.Contains(d.SourceCalculation.Caption))
					{
						// MDX texts are joined without any separator, so each calculation's MDX
						// has to end its own statement.
						s += d.SourceCalculation.MDX;
					}
				}
			}

			//Assign the body of the script to the cube
			aScript.Commands.Add(new Command(s));
		}

		#endregion

	}
}
