/*
 * Works out, for a distinct-count source measure, which cube attribute and which ordinary measures
 * can serve as its templates in the generated destination cube. The parent chain of measure,
 * measure group and source cube supplies the AMO objects. The template attribute is the
 * granularity attribute keyed on the same column as the measure. The template measures are the
 * non-distinct-count measures of measure groups that read the same partition source and also
 * reference that attribute. The Template* properties map these names onto selected destination
 * items, and ShouldSave being false keeps this object from being persisted.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using OlapFramework.Olap.LocalCubes.Generation.Configuration.Attributes;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;

using Microsoft.AnalysisServices;

#endregion

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Source
{
	[Serializable]
	[XmlTagName("DistinctCountMeasureProperties")]
	public class DistinctCountMeasureProperties : StructureObjectBase
	{
		#region Fields (3) 

		private string _TemplateAttributeName;
		private List<string> _TemplateMeasureNames;
		private string _DistinctCountMeasureSource;

		#endregion Fields 

		#region Constructors (2) 

		public DistinctCountMeasureProperties()
		{
		}

		public DistinctCountMeasureProperties(SourceMeasureItem aSourceMeasure)
		{
			Parent = aSourceMeasure;
		}

		#endregion Constructors 

		#region Properties (8) 

		public SourceMeasureItem SourceMeasure
		{
			get { return (SourceMeasureItem)Parent; }
		}

		protected override bool ShouldSave
		{
			get { return false; }
		}

		public string TemplateAttributeName
		{
			get
			{
				// A null result is not cached, so the AMO search in GetTemplateAttributeName runs
				// again on every read until it finds a name.
				if (string.IsNullOrEmpty(_TemplateAttributeName))
				{
					_TemplateAttributeName = GetTemplateAttributeName();
				}

				return _TemplateAttributeName;
			}
		}

		public DestinationAttributeItem TemplateDestinationAttribute
		{
			get
			{
				if (!string.IsNullOrEmpty(TemplateAttributeName))
				{
					// Unselected destination dimensions are ignored, so deselecting the template
					// attribute's dimension makes this null.
					foreach (DestinationDimensionItem item in GetAsSourceCube().Destination.Dimensions)
					{
						if (item.Selected)
						{
							foreach (DestinationAttributeItem aItem in item.AttributeItems)
							{
								if (aItem.SourceAttribute.AttributeName == TemplateAttributeName)
								{
									return aItem;
								}
							}
						}
					}
				}

				return null;
			}
		}

		public DestinationMeasureItem TemplateMeasure
		{
			get
			{
				if (TemplateMeasureNames != null)
				{
					foreach (DestinationMeasureGroupItem item in GetAsSourceCube().Destination.MeasureGroups)
					{
						foreach (DestinationMeasureItem aItem in item.Items)
						{
							// Picks the first selected destination measure, in measure-group
							// order, whose source name is in the template list.
							if (aItem.Selected && TemplateMeasureNames.Contains(aItem.SourceMeasure.MeasureName))
							{
								return aItem;
							}
						}

					}
				}

				return null;
			}
		}

		public List<string> TemplateMeasureNames
		{
			// The list is built once and kept even when empty, so later changes to the destination
			// selection do not alter it.
			get { return _TemplateMeasureNames ?? (_TemplateMeasureNames = GetTemplateMeasureNames()); }
		}

		public SourceAttributeItem TemplateSourceAttribute
		{
			get
			{
				DestinationAttributeItem templateAttribute = TemplateDestinationAttribute;
				return templateAttribute == null ? null : templateAttribute.SourceAttribute;
			}
		}

		public SourceMeasureItem TemplateSourceMeasure
		{
			get
			{
				DestinationMeasureItem templateMeasure = TemplateMeasure;
				return templateMeasure == null ? null : templateMeasure.SourceMeasure;
			}
		}

		#endregion Properties 

		#region Methods (8) 

		private SourceMeasureItem GetAsMeasure()
		{
			return (SourceMeasureItem) Parent;
		}

		private SourceMeasureGroupItem GetAsMeasureGroup()
		{
			return GetAsMeasure() != null ? (SourceMeasureGroupItem) GetAsMeasure().Parent : null;
		}

		private SourceCubeItem GetAsSourceCube()
		{
			// Assumes the parent is a measure whose parent is a measure group inside a source
			// cube; the casts fail on any other chain.
			return GetAsMeasureGroup() != null ? (SourceCubeItem) GetAsMeasureGroup().Parent : null;
		}

		private static MeasureGroupAttribute GetMeasureGroupAttribute(RegularMeasureGroupDimension aDimension,
		                                                              string aAttributeName)
		{
			foreach (MeasureGroupAttribute current in aDimension.Attributes)
			{
				if (string.Equals(current.Attribute.Name, aAttributeName))
				{
					return current;
				}
			}

			return null;
		}

		private static MeasureGroupDimension GetMeasureGroupDimension(MeasureGroup aMeasureGroup, string aDimensionName)
		{
			foreach (MeasureGroupDimension current in aMeasureGroup.Dimensions)
			{
				if (string.Equals(current.CubeDimension.Name, aDimensionName))
				{
					return current;
				}
			}

			return null;
		}

		private static bool GetMeasureGroupsEqual(MeasureGroup aMeasureGroup, MeasureGroup aOtherMeasureGroup)
		{
			// Only the source binding of each group's first partition is compared; a group without
			// partitions or without a binding never matches.
			if (aMeasureGroup.Partitions.Count <= 0)
				return false;
			if (aOtherMeasureGroup.Partitions.Count <= 0)
				return false;
			TabularBinding ours = aMeasureGroup.Partitions[0].Source;
			TabularBinding theirs = aOtherMeasureGroup.Partitions[0].Source;
			if (ours == null || theirs == null)
				return false;
			Type r0 = ours.GetType();
			Type r1 = theirs.GetType();
			if (r0 != r1)
				return false;
			// Bindings must be of the exact same type, and their fields are compared ignoring
			// case; any other binding type is treated as unequal.
			if (r0 == typeof(QueryBinding))
			{
				return
					string.Equals(((QueryBinding) ours).DataSourceID, ((QueryBinding) theirs).DataSourceID,
					              StringComparison.InvariantCultureIgnoreCase) &&
					string.Equals(((QueryBinding) ours).QueryDefinition, ((QueryBinding) theirs).QueryDefinition,
					              StringComparison.InvariantCultureIgnoreCase);
			}
			if (r0 == typeof(TableBinding))
			{
				return
                    string.Equals(((TableBinding)ours).DataSourceID, ((TableBinding)theirs).DataSourceID, StringComparison.InvariantCultureIgnoreCase) && 
					string.Equals(((TableBinding)ours).DbSchemaName, ((TableBinding)theirs).DbSchemaName, StringComparison.InvariantCultureIgnoreCase) &&
					string.Equals(((TableBinding)ours).DbTableName, ((TableBinding)theirs).DbTableName, StringComparison.InvariantCultureIgnoreCase);
			}
			if (r0 == typeof(DsvTableBinding))
			{
				return
                    string.Equals(((DsvTableBinding)ours).DataSourceViewID, ((DsvTableBinding)theirs).DataSourceViewID, StringComparison.InvariantCultureIgnoreCase) && 
					string.Equals(((DsvTableBinding)ours).TableID, ((DsvTableBinding)theirs).TableID, StringComparison.InvariantCultureIgnoreCase);
			}
			return false;
		}

		private string GetTemplateAttributeName()
		{
			foreach (CubeDimension dimension in GetAsSourceCube().Cube.Dimensions)
			{
				// The measure group's dimension is looked up by the cube dimension's ID, and only
				// RegularMeasureGroupDimension relationships are searched.
				MeasureGroupDimension mgDimension = GetAsMeasureGroup().MeasureGroup.Dimensions.Find(dimension.ID);
                if (mgDimension != null && mgDimension is RegularMeasureGroupDimension)
                {
                    foreach (CubeAttribute cubeAttribute in dimension.Attributes)
                    {
                        MeasureGroupAttribute mgAttribute = ((RegularMeasureGroupDimension)mgDimension).Attributes.Find(cubeAttribute.AttributeID);
                        if (mgAttribute != null)
                        {
                            // Only the first key column of the granularity attribute is compared,
                            // and both it and the measure's source must be plain column bindings.
                            // Equal column IDs mean the attribute is keyed on the very column the
                            // measure counts, and the first such attribute in cube dimension order
                            // is returned.
                            if (mgAttribute.Type == MeasureGroupAttributeType.Granularity &&
                                mgAttribute.KeyColumns[0].Source is ColumnBinding &&
                                GetAsMeasure().Measure.Source.Source is ColumnBinding)
                            {
                                if (((ColumnBinding)mgAttribute.KeyColumns[0].Source).ColumnID ==
                                    ((ColumnBinding)GetAsMeasure().Measure.Source.Source).ColumnID)
                                {
                                    return cubeAttribute.Attribute.Name;
                                }
                            }
                        }
                    }
                }
			}

			return null;
		}

		private List<string> GetTemplateMeasureNames()
		{
			List<string> measureNames = new List<string>();
			// The destination item is needed as well as the name, because its dimension and
			// attribute names decide which measure groups qualify.
			if (!string.IsNullOrEmpty(TemplateAttributeName) && TemplateDestinationAttribute != null)
			{
				foreach (MeasureGroup current in GetAsSourceCube().Cube.MeasureGroups)
				{
					// The measure's own group equals itself when it has a bound partition, so its
					// ordinary measures are included.
					if (GetMeasureGroupsEqual(GetAsMeasureGroup().MeasureGroup, current))
					{
						MeasureGroupDimension mgDimension = GetMeasureGroupDimension(current,
						                                                             TemplateDestinationAttribute.
						                                                             	ParentDimension.Name);
                        // The matching group must relate to the template attribute's dimension
                        // through an attribute of the same name, compared by exact case-sensitive
                        // name.
                        if (mgDimension != null && mgDimension is RegularMeasureGroupDimension && GetMeasureGroupAttribute((RegularMeasureGroupDimension)mgDimension, TemplateDestinationAttribute.Name) != null)
						{
							foreach (Measure current2 in current.Measures)
							{
								// Distinct-count measures are left out, and a name can appear
								// twice when several qualifying groups hold measures of the same
								// name.
								if (current2.AggregateFunction != AggregationFunction.DistinctCount)
								{
									measureNames.Add(current2.Name);
								}
							}
						}
					}
				}
			}

			return measureNames;
		}

		#endregion Methods 
	}
}
