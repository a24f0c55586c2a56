// Stand-in for the AMO core (Microsoft.AnalysisServices): Utils, the helpers the AMO classes share (IDs, exceptions, lists, binding checks).
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.Data;
    using System.Globalization;
    using System.IO;
    using System.Text;

    /// <summary>The helpers the AMO classes share.</summary>
    internal static class Utils
    {
        #region Constants
        /// <summary>The characters a name may not hold.</summary>
        private const string InvalidNameCharacters = ".,;'`:/\\*|?\"&%$!+=()[]{}<>";
        #endregion

        #region IDs and names
        /// <summary>The value without leading and trailing blanks; null stays null.</summary>
        internal static string Trim(string value)
        {
            return value == null ? null : value.Trim();
        }

        /// <summary>Tells whether two IDs are the same (case does not count).</summary>
        internal static bool AreIDsEqual(string id1, string id2)
        {
            return string.Compare(id1, id2, StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>Tells whether two IDs are the same once trimmed.</summary>
        internal static bool AreTrimmedIDsEqual(string id1, string id2)
        {
            return AreIDsEqual(Trim(id1), Trim(id2));
        }

        /// <summary>Tells whether the name is usable for an object of the type; the error says why not.</summary>
        internal static bool IsSyntacticallyValidName(string name, Type type, out string error)
        {
            error = null;
            if (name == null || name.Trim().Length == 0)
            {
                error = SR.Collections_KeyIsNull("Name", type.Name);
                return false;
            }
            if (name.IndexOfAny(InvalidNameCharacters.ToCharArray()) >= 0)
            {
                error = SR.ValueHasInvalidCharacters("Name", InvalidNameCharacters);
                return false;
            }
            return true;
        }

        /// <summary>The name without the characters a name may not hold.</summary>
        internal static string GetSyntacticallyValidName(string name, Type type)
        {
            StringBuilder valid = new StringBuilder();
            foreach (char c in name)
            {
                if (InvalidNameCharacters.IndexOf(c) < 0)
                {
                    valid.Append(c);
                }
            }
            string result = valid.ToString().Trim();
            return result.Length == 0 ? type.Name : result;
        }

        /// <summary>An ID made from the name: the name without the characters a name may not hold.</summary>
        internal static string GetSyntacticallyValidID(string name)
        {
            return GetSyntacticallyValidName(name, typeof(NamedComponent));
        }

        /// <summary>Throws when the path holds characters a path may not hold.</summary>
        internal static void CheckValidPath(string path)
        {
            if (path != null && path.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
            {
                throw new ArgumentException(SR.InvalidPath(path));
            }
        }

        /// <summary>Tells whether the edition is Standard (which allows no translations, partitions …).</summary>
        internal static bool IsStandardEdition(ServerEdition edition)
        {
            return edition == ServerEdition.Standard;
        }
        #endregion

        #region Exceptions
        /// <summary>The exception for an object whose owner of the type is missing.</summary>
        internal static InvalidOperationException CreateParentMissingException(IModelComponent obj, Type parentType)
        {
            return new InvalidOperationException(SR.Parent_DirectOrIndirectIsMissing(obj.FriendlyName, parentType.Name));
        }

        /// <summary>The exception for a key not found in a collection.</summary>
        internal static ArgumentException CreateItemNotFoundException(string key, string keyName, string itemClassName)
        {
            return new ArgumentException(SR.Collections_KeyNotFound(key, keyName, itemClassName));
        }
        #endregion

        #region Lists
        /// <summary>Replaces the destination's strings by the source's.</summary>
        internal static void Copy(StringCollection source, StringCollection destination)
        {
            destination.Clear();
            foreach (string item in source)
            {
                destination.Add(item);
            }
        }

        /// <summary>The strings of the array as a collection.</summary>
        internal static StringCollection GetCollectionFromArray(string[] values)
        {
            StringCollection result = new StringCollection();
            result.AddRange(values);
            return result;
        }

        /// <summary>Removes the ID from the collection (case does not count).</summary>
        internal static void RemoveIdFromCollection(StringCollection ids, string id)
        {
            for (int i = ids.Count - 1; i >= 0; i--)
            {
                if (AreIDsEqual(ids[i], id))
                {
                    ids.RemoveAt(i);
                }
            }
        }

        /// <summary>The items as a list for a message: names of objects and types, comma separated.</summary>
        internal static string GetLocalizedList(IEnumerable items)
        {
            StringBuilder list = new StringBuilder();
            foreach (object item in items)
            {
                if (list.Length > 0)
                {
                    list.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator).Append(' ');
                }
                Type type = item as Type;
                IModelComponent component = item as IModelComponent;
                list.Append(type != null ? type.Name : (component != null ? component.FriendlyName : Convert.ToString(item, CultureInfo.CurrentCulture)));
            }
            return list.ToString();
        }
        #endregion

        #region Bindings
        /// <summary>Checks the column binding against the tables of the data source view.</summary>
        internal static BindingTestingResult TestBinding(DataTableCollection tables, string tableID, string columnID)
        {
            if (tables == null || !tables.Contains(tableID))
            {
                return BindingTestingResult.InvalidTable;
            }
            return tables[tableID].Columns.Contains(columnID) ? BindingTestingResult.Ok : BindingTestingResult.InvalidColumn;
        }

        /// <summary>The table the first column binding of the items reads, or null.</summary>
        internal static string GetTableID(DataItemCollection items)
        {
            foreach (DataItem item in items)
            {
                ColumnBinding binding = item.Source as ColumnBinding;
                if (binding != null)
                {
                    return binding.TableID;
                }
            }
            return null;
        }

        /// <summary>Adds an error when the column binding names a table or column the view lacks.</summary>
        internal static void ValidateColumnBinding(ValidationErrorCollection errors, IModelComponent obj, ColumnBinding binding, DataTableCollection tables, string propertyName, int index)
        {
            if (tables == null)
            {
                return;
            }
            string property = index < 0 ? propertyName : propertyName + "[" + index.ToString(CultureInfo.InvariantCulture) + "]";
            switch (TestBinding(tables, binding.TableID, binding.ColumnID))
            {
                case BindingTestingResult.InvalidTable:
                    errors.Add(obj, ValidationSR.ReferenceIsInvalid("Table", binding.TableID, property));
                    break;
                case BindingTestingResult.InvalidColumn:
                    errors.Add(obj, ValidationSR.ReferenceIsInvalid("Column", binding.ColumnID, property));
                    break;
            }
        }

        /// <summary>
        /// Checks the data items: each needs a column binding the view has, all on one table. isTableStructureDefined
        /// tells whether the view's tables were there to check against; tableID is the one table, or null.
        /// </summary>
        internal static void ValidateDataItems(ValidationErrorCollection errors, IModelComponent obj, string propertyName, DataItemCollection items, DataTableCollection tables, out bool isTableStructureDefined, out string tableID)
        {
            isTableStructureDefined = tables != null;
            tableID = null;
            for (int i = 0; i < items.Count; i++)
            {
                ColumnBinding binding = items[i].Source as ColumnBinding;
                if (binding == null)
                {
                    errors.Add(obj, ValidationSR.DataItem_Source_NotSpecified(propertyName));
                    continue;
                }
                ValidateColumnBinding(errors, obj, binding, tables, propertyName, i);
                if (tableID == null)
                {
                    tableID = binding.TableID;
                }
                else if (!AreIDsEqual(tableID, binding.TableID))
                {
                    errors.Add(obj, ValidationSR.ReferenceIsInvalid("Table", binding.TableID, propertyName));
                }
            }
        }

        /// <summary>How many relation paths of the data set join the two tables.</summary>
        internal static PathSearchResult CheckIfPathExists(DataTableCollection tables, string fromTableID, string toTableID)
        {
            if (tables == null || !tables.Contains(fromTableID) || !tables.Contains(toTableID))
            {
                return PathSearchResult.None;
            }
            int count = PathsCount(tables[fromTableID], tables[toTableID], new ArrayList());
            return count == 0 ? PathSearchResult.None : (count == 1 ? PathSearchResult.One : PathSearchResult.Multiple);
        }

        /// <summary>Adds an error for each column whose table no relation path (or more than one) joins to the key's table.</summary>
        internal static void CheckThePathsBetweenTheKeyAndTheOtherColumns(ValidationErrorCollection errors, ScalarMiningStructureColumn key, IList columns, DataSourceView dataSourceView)
        {
            string keyTable = GetTableID(key.KeyColumns);
            if (keyTable == null || dataSourceView == null || dataSourceView.Schema == null)
            {
                return;
            }
            foreach (MiningStructureColumn column in columns)
            {
                ScalarMiningStructureColumn scalar = column as ScalarMiningStructureColumn;
                string table = scalar == null ? null : GetTableID(scalar.KeyColumns);
                if (table != null && !AreIDsEqual(table, keyTable) && CheckIfPathExists(dataSourceView.Schema.Tables, keyTable, table) != PathSearchResult.One)
                {
                    errors.Add(column, ValidationSR.ReferenceIsInvalid("Table", table, AllowedBindingsHelper.ScalarMiningStructureColumnKeyColumns));
                }
            }
        }

        /// <summary>The number of relation paths from the table to the target that pass no table twice.</summary>
        private static int PathsCount(DataTable from, DataTable to, ArrayList visited)
        {
            if (from == to)
            {
                return 1;
            }
            visited.Add(from);
            int count = 0;
            foreach (DataRelation relation in from.ParentRelations)
            {
                if (!visited.Contains(relation.ParentTable))
                {
                    count += PathsCount(relation.ParentTable, to, visited);
                }
            }
            foreach (DataRelation relation in from.ChildRelations)
            {
                if (!visited.Contains(relation.ChildTable))
                {
                    count += PathsCount(relation.ChildTable, to, visited);
                }
            }
            visited.Remove(from);
            return count;
        }
        #endregion
    }
}
