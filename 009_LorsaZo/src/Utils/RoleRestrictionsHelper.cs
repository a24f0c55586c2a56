/*
 * Turns per-role restriction settings into one cube restriction set, then prunes a destination
 * cube's dimensions, hierarchies, attributes, measures, calculations and KPIs to match it.
 * RoleRestrictionsPrepare loads settings for each of a user's roles that has restrictions.
 * RestrictionsAllPrepare merges those settings: the allowed names from every role are combined,
 * and any one role marked unrestricted for a category sets that category's list to null.
 * RestictionsApply stores the result on the source cube and removes the items it does not name,
 * leaving a category untouched when its list is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorsaZo.Business;
using LorsaZo.Business.Settings;

namespace LorsaZo.Utils
{
    public static class RoleRestrictionsHelper
    {
        /// <summary>
        /// Returns null for a null sequence. For example, if role 1 allows measures A and B and
        /// role 2 allows B and C, the measure list becomes A, B, C. If role 2 were instead
        /// unrestricted for measures, the list would become null and later roles would no longer
        /// add to it.
        /// </summary>
        public static OlapFramework.Olap.LocalCubes.InitStructs.CubeRestrictions RestrictionsAllPrepare(IEnumerable<RoleRestrictionsSettings> aRoleRestrictionsSettingsList, LorsaZo.Business.CubeClass aCubeInfo)
        {
            if(aRoleRestrictionsSettingsList == null) 
                return null;

            List<OlapFramework.Olap.LocalCubes.InitStructs.DimensionHierarchyRestriction> dimRestrictions = new List<OlapFramework.Olap.LocalCubes.InitStructs.DimensionHierarchyRestriction>();
            List<string> measureRestrictions = new List<string>();
            List<string> kpiRestrictions = new List<string>();
            List<string> calcRestrictions = new List<string>();

            // KPI settings are read only when the server version is not as2000, so for that
            // version the KPI list receives no names from the settings.
            bool isASS2008 = aCubeInfo.ServerInfoGet().ServerVersion != OlapFramework.Olap.ASServerVersion.as2000; // not ass 2000

            // Each flag turns true once any role is unrestricted for that category and is never
            // reset, so the list its helper set to null is not touched again.
            bool dimUnrestricted, measUnrestricted, kpisUnrestricted, calcsUnrestricted;
            dimUnrestricted = measUnrestricted = kpisUnrestricted = calcsUnrestricted = false;

            // Stays true only when the sequence has no entries, that is, no role supplied
            // restrictions.
            bool isAllRestricted = true;
            foreach(RoleRestrictionsSettings roleRes in aRoleRestrictionsSettingsList)
            {
                isAllRestricted = false;
                if(!dimUnrestricted)
                    dimUnrestricted = DimensionRestrictionsPrepare(roleRes.HierarchiesUnrestricted, roleRes.HierarchiesRestrictions, ref dimRestrictions);
                if(!measUnrestricted)
                    measUnrestricted = RestrictionsPrepare(roleRes.MeasuresUnrestricted, roleRes.MeasuresRestrictions, ref measureRestrictions);
                if(isASS2008 && !kpisUnrestricted)
                    kpisUnrestricted = RestrictionsPrepare(roleRes.KPIsUnrestricted, roleRes.KPIsRestrictions, ref kpiRestrictions);
                if(!calcsUnrestricted)
                    calcsUnrestricted = RestrictionsPrepare(roleRes.CalculationsUnrestricted, roleRes.CalculationsRestrictions, ref calcRestrictions);
            }
            // Lists become null rather than staying empty, because RestictionsApply skips a
            // category whose list is null but removes every item missing from a non-null list.
            if(isAllRestricted)
            {
                dimRestrictions = null;
                calcRestrictions = kpiRestrictions = measureRestrictions = null;
            }

            OlapFramework.Olap.LocalCubes.InitStructs.CubeRestrictions restrictions = new OlapFramework.Olap.LocalCubes.InitStructs.CubeRestrictions()
            {
                CalculationRestrictions = calcRestrictions,
                DimensionHierarchyRestrictions = dimRestrictions,
                MeasureRestrictions = OlapFramework.Olap.LocalCubes.InitStructs.CubeRestrictions.MeasuresRestrictionsPrepare(measureRestrictions), 
                KpiRestrictions = kpiRestrictions
            };
            return restrictions;
        }

        /// <summary>
        /// Expects aRestrictions to be non-null. Each loop runs from the last index to the first,
        /// so removing an item does not shift the items still to be visited.
        /// </summary>
        public static void RestictionsApply(OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.DestinationCubeItem aCube, OlapFramework.Olap.LocalCubes.InitStructs.CubeRestrictions aRestrictions)
        {
            aCube.SourceCube.Restrictions = aRestrictions;

            // remove restricted hierarchies and dims
            if(aRestrictions.DimensionHierarchyRestrictions != null)
            {
                for(int i = aCube.Dimensions.Count - 1; i >= 0; i--)
                {
                    OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.DestinationDimensionItem dimItem = aCube.Dimensions[i];
                    OlapFramework.Olap.LocalCubes.InitStructs.DimensionHierarchyRestriction restrictions = aRestrictions.DimensionRestrictionFind(dimItem.Name);
                    // A dimension with no matching restriction entry is dropped whole, together
                    // with all its hierarchies and attributes.
                    if(restrictions == null)
                    {
                        aCube.Dimensions.Remove(dimItem);
                        continue;
                    }

                    for(int ih = dimItem.HierarchyItems.Count - 1; ih >= 0; ih--)
                    {
                        OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.DestinationHierarchyItem hierarchyItem = dimItem.HierarchyItems[ih];
                        if(!restrictions.Hierarchies.Contains(hierarchyItem.Name))
                            dimItem.HierarchyItems.Remove(hierarchyItem);
                    }
                    // Attributes are checked against the same Hierarchies name list as
                    // hierarchies.
                    for(int ia = dimItem.AttributeItems.Count - 1; ia >= 0; ia--)
                    {
                        OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.DestinationAttributeItem attributeItem = dimItem.AttributeItems[ia];
                        if(!restrictions.Hierarchies.Contains(attributeItem.Name))
                            dimItem.AttributeItems.Remove(attributeItem);
                    }
                }
            }

            // remove restricted measures and calculations
            if(aRestrictions.MeasureRestrictions != null)
            {
                foreach(OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.DestinationMeasureGroupItem measureGroup in aCube.MeasureGroups)
                {
                    for(int im = measureGroup.Items.Count - 1; im >= 0; im--)
                    {
                        OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.DestinationMeasureItem measure = measureGroup.Items[im];
                        if(!aRestrictions.MeasureRestrictions.Contains(measure.Name))
                            measureGroup.Items.Remove(measure);
                    }
                }
                // Regular calculations are kept only if their name appears in the measure list,
                // not in the calculation list.
                for(int ic = aCube.Calculations.Count - 1; ic >= 0; ic--)
                {
                    OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.DestinationCalculationItem calculation = aCube.Calculations[ic];
                    if(!aRestrictions.MeasureRestrictions.Contains(calculation.Name))
                        aCube.Calculations.Remove(calculation);
                }
            }

            // remove restricted custom calculations
            if(aRestrictions.CalculationRestrictions != null)
            {
                for(int ic = aCube.CustomCalculations.Count - 1; ic >= 0; ic--)
                {
                    OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.DestinationCalculationItem calculation = aCube.CustomCalculations[ic];
                    // Custom calculations are matched by their source calculation's ID rather than
                    // by name.
                    if(!aRestrictions.CalculationRestrictions.Contains(calculation.SourceCalculation.ID))
                        aCube.CustomCalculations.Remove(calculation);
                }
            }

            // remove restricted kpis
            if(aRestrictions.KpiRestrictions != null)
            {
                for(int ic = aCube.Kpis.Count - 1; ic >= 0; ic--)
                {
                    OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.DestinationKpiItem kpi = aCube.Kpis[ic];
                    if(!aRestrictions.KpiRestrictions.Contains(kpi.Name))
                        aCube.Kpis.Remove(kpi);
                }
            }

        }

        /// <summary>
        /// When aIsUnrestricted is false, adds each name from aSettingsRestrictions to
        /// aRestrictions, skipping names already present. When it is true, replaces the caller's
        /// list with null. Returns aIsUnrestricted, and callers keep that value so they stop
        /// calling once the list is null, because Contains needs a non-null list.
        /// </summary>
        public static bool RestrictionsPrepare(bool aIsUnrestricted, List<string> aSettingsRestrictions, ref List<string> aRestrictions)
        {
            if (!aIsUnrestricted)
            {
                foreach (string restriction in aSettingsRestrictions)
                {
                    if (!aRestrictions.Contains(restriction))
                        aRestrictions.Add(restriction);
                }
            }
            else
                aRestrictions = null;
            return aIsUnrestricted;
        }


        /// <summary>
        /// Same contract as RestrictionsPrepare, but for dimension-hierarchy entries. Merging each
        /// setting string into the list is left to CubeRestrictions.DimensionRestrictionAdd.
        /// </summary>
        public static bool DimensionRestrictionsPrepare(bool aIsUnrestricted, List<string> aSettingsRestrictions, ref List<OlapFramework.Olap.LocalCubes.InitStructs.DimensionHierarchyRestriction> aRestrictions)
        {
            if(!aIsUnrestricted)
            {
                foreach(string restriction in aSettingsRestrictions)
                {
                    OlapFramework.Olap.LocalCubes.InitStructs.CubeRestrictions.DimensionRestrictionAdd(aRestrictions, restriction);
                }
            }
            else
                aRestrictions = null;
            return aIsUnrestricted;
        }

        // roles and calculations settings selection
        public static IEnumerable<RoleRestrictionsSettings> RoleRestrictionsPrepare(ReportUserClass aReportUser, CubeClass aCubeInfo)
        {
            List<RoleRestrictionsSettings> roleRestrictions = new List<RoleRestrictionsSettings>();
            foreach(int roleId in aReportUser.RoleIDsGet())
            {
                RoleRestrictionClass roleResStruct = new RoleRestrictionClass(new RoleClass(roleId), aCubeInfo);
                if(roleResStruct.RestrictionsExist)
                {
                    RoleRestrictionsSettings roleSettings = new RoleRestrictionsSettings();
                    roleSettings.Load(roleResStruct.Restrictions);
                    roleRestrictions.Add(roleSettings);
                }
            }
            return roleRestrictions;
        }
    }
}
