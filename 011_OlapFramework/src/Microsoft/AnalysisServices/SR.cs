/*
 * Localized message and label text for the Microsoft.AnalysisServices namespace is fetched from
 * one embedded resource table through the nested Keys class. Each static method or property of SR
 * passes a fixed key string, equal to its own name, to one of the Keys.GetString overloads.
 * Methods with parameters hand them on in declaration order, so they fill the {0}, {1} and {2}
 * placeholders of the stored text. Keys holds the one shared ResourceManager and the culture used
 * to pick the text, which SR.Culture reads and writes. SR itself caches no lookup result, so every
 * read goes back to the ResourceManager and reflects the culture set at that moment.
 */
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Resources;

    /// <summary>
    /// Static facade over the Keys lookup, with two shapes of accessor: methods that take values
    /// and return formatted text, and read-only properties that return the stored text unchanged.
    /// When a key has no entry for the chosen culture or any fallback culture,
    /// ResourceManager.GetString yields null. A property then returns null, while a method hands
    /// null to string.Format as the format string, which throws ArgumentNullException.
    /// </summary>
    internal class SR
    {
        /// <summary>
        /// Protected and empty, so SR can only be created through a derived class; no accessor
        /// needs an instance, because each one is static and reads only Keys.
        /// </summary>
        protected SR()
        {
        }

        /// <summary>
        /// Looks up the stored pattern and substitutes reservedName for {0}. string.Format turns a
        /// null argument into an empty string, so a null name still yields the pattern text with
        /// that slot blank rather than an exception.
        /// </summary>
        public static string AttributeRelationshipNameFromReservedName(string reservedName)
        {
            return SR.Keys.GetString("AttributeRelationshipNameFromReservedName", reservedName);
        }

        /// <summary>
        /// path goes into {0} exactly as passed. No quoting, trimming or normalization is done
        /// here, so a relative path stays relative in the resulting text.
        /// </summary>
        public static string ClrAssembly_AssemblyFileNotFound(string path)
        {
            return SR.Keys.GetString("ClrAssembly_AssemblyFileNotFound", path);
        }

        /// <summary>
        /// Same single-path shape as ClrAssembly_AssemblyFileNotFound but a different key, so the
        /// two can carry different wording. Calling the wrong one still compiles, and only the
        /// message changes.
        /// </summary>
        public static string ClrAssemblyFile_FileNotFound(string path)
        {
            return SR.Keys.GetString("ClrAssemblyFile_FileNotFound", path);
        }

        /// <summary>
        /// objectType fills {0}. Because it is already a string, the CurrentCulture provider passed
        /// to string.Format has no effect on how it appears.
        /// </summary>
        public static string Collections_AddingObjectOfInvalidType(string objectType)
        {
            return SR.Keys.GetString("Collections_AddingObjectOfInvalidType", objectType);
        }

        /// <summary>
        /// collectionType fills {0}. Only the formatted text is returned, so whether it ends up in
        /// an exception is up to the caller.
        /// </summary>
        public static string Collections_CannotSetItems(string collectionType)
        {
            return SR.Keys.GetString("Collections_CannotSetItems", collectionType);
        }

        /// <summary>
        /// id becomes {0} and itemTypeNameUnlocalized becomes {1}. Both parameters are strings, so
        /// exchanging them at a call site compiles cleanly and only shows up as a misleading
        /// message. The second value is inserted as given, with no translation step here.
        /// </summary>
        public static string Collections_IDIsNotUnique(string id, string itemTypeNameUnlocalized)
        {
            return SR.Keys.GetString("Collections_IDIsNotUnique", id, itemTypeNameUnlocalized);
        }

        /// <summary>
        /// Argument order is itemTypeName, then collectionTypeName, mapping to {0} and {1}.
        /// Reordering the parameters here without editing every culture's resource text would swap
        /// the two names in the output, because the stored pattern fixes where each index lands.
        /// </summary>
        public static string Collections_ItemIsAlreadyInAnotherCollection(string itemTypeName, string collectionTypeName)
        {
            return SR.Keys.GetString("Collections_ItemIsAlreadyInAnotherCollection", itemTypeName, collectionTypeName);
        }

        /// <summary>
        /// Uses the three-argument Keys overload, the widest one Keys offers: itemName to {0},
        /// itemType to {1}, collectionType to {2}. A pattern that referenced {3} or higher would
        /// make string.Format throw FormatException, because the array built in Keys holds exactly
        /// three items.
        /// </summary>
        public static string Collections_ItemIsAlreadyInCollectionException(string itemName, string itemType, string collectionType)
        {
            return SR.Keys.GetString("Collections_ItemIsAlreadyInCollectionException", itemName, itemType, collectionType);
        }

        /// <summary>
        /// The single key value fills {0}. If key is null it is formatted as an empty string, so
        /// the text shows an empty slot where the key would be.
        /// </summary>
        public static string Collections_ItemNotInCollectionException(string key)
        {
            return SR.Keys.GetString("Collections_ItemNotInCollectionException", key);
        }

        /// <summary>
        /// key fills {0} and itemTypeNameUnlocalized fills {1}, the same value-then-type-name order
        /// that Collections_IDIsNotUnique and Collections_NameIsNotUnique use.
        /// </summary>
        public static string Collections_KeyIsNotUniqueException(string key, string itemTypeNameUnlocalized)
        {
            return SR.Keys.GetString("Collections_KeyIsNotUniqueException", key, itemTypeNameUnlocalized);
        }

        /// <summary>
        /// keyPropertyName fills {0} and itemClassName fills {1}. Unlike Collections_KeyNotFound,
        /// no key value is among the arguments.
        /// </summary>
        public static string Collections_KeyIsNull(string keyPropertyName, string itemClassName)
        {
            return SR.Keys.GetString("Collections_KeyIsNull", keyPropertyName, itemClassName);
        }

        /// <summary>
        /// keyValue, keyPropertyName and itemClassName fill {0}, {1} and {2}. For example, with the
        /// arguments "42", "ID" and "Cube", a stored pattern such as "{2} with {1} {0} not found"
        /// would produce "Cube with ID 42 not found". The real wording comes from the resource, but
        /// this call fixes which argument each index receives.
        /// </summary>
        public static string Collections_KeyNotFound(string keyValue, string keyPropertyName, string itemClassName)
        {
            return SR.Keys.GetString("Collections_KeyNotFound", keyValue, keyPropertyName, itemClassName);
        }

        /// <summary>
        /// name goes to {0} and itemTypeNameUnlocalized to {1}. This is the name counterpart of
        /// Collections_IDIsNotUnique and keeps its argument order, so patterns for the two keys
        /// place the duplicate value and the type name in matching slots.
        /// </summary>
        public static string Collections_NameIsNotUnique(string name, string itemTypeNameUnlocalized)
        {
            return SR.Keys.GetString("Collections_NameIsNotUnique", name, itemTypeNameUnlocalized);
        }

        /// <summary>
        /// The only accessor taking a System.Type. string.Format renders it through Type.ToString,
        /// which yields the full type name, so typeof(System.Collections.ArrayList) appears as
        /// System.Collections.ArrayList. A null Type renders as an empty string.
        /// </summary>
        public static string Collections_NoServiceForAddNew(Type type)
        {
            return SR.Keys.GetString("Collections_NoServiceForAddNew", type);
        }

        /// <summary>
        /// collectionType fills {0}. Only the collection type is passed, not the object, so the
        /// text cannot name the particular item involved.
        /// </summary>
        public static string Collections_RemoveInexistentObject(string collectionType)
        {
            return SR.Keys.GetString("Collections_RemoveInexistentObject", collectionType);
        }

        /// <summary>
        /// Same single collectionType argument as Collections_RemoveInexistentObject but under its
        /// own key, so the two cases can be worded separately.
        /// </summary>
        public static string Collections_RemoveNullObject(string collectionType)
        {
            return SR.Keys.GetString("Collections_RemoveNullObject", collectionType);
        }

        /// <summary>
        /// collectionType goes to {0} and objectType to {1}. Call sites must pass the collection
        /// type first; both are strings, so a swap is not caught at compile time.
        /// </summary>
        public static string Collections_RemoveObjectOfInvalidType(string collectionType, string objectType)
        {
            return SR.Keys.GetString("Collections_RemoveObjectOfInvalidType", collectionType, objectType);
        }

        /// <summary>
        /// sourceAttributeName fills {0}. The result is plain text, and the condition it describes
        /// is checked by the caller, not here.
        /// </summary>
        public static string CubeAttribute_AttributeHierarchyEnabled_CannotBeTrueIfSourceDisabled(string sourceAttributeName)
        {
            return SR.Keys.GetString("CubeAttribute_AttributeHierarchyEnabled_CannotBeTrueIfSourceDisabled", sourceAttributeName);
        }

        /// <summary>
        /// cubeID fills {0} and cubeContainingThePerspective fills {1}.
        /// CubeNameIsAlreadyUsedByAPerspective below has the same pair shape, with a name instead
        /// of an ID.
        /// </summary>
        public static string CubeIDIsAlreadyUsedByAPerspective(string cubeID, string cubeContainingThePerspective)
        {
            return SR.Keys.GetString("CubeIDIsAlreadyUsedByAPerspective", cubeID, cubeContainingThePerspective);
        }

        /// <summary>
        /// cubeName goes to {0} and cubeContainingThePerspective to {1}. It shares the argument
        /// order of the ID variant, so both patterns can put the conflicting value and the owning
        /// cube in the same slots.
        /// </summary>
        public static string CubeNameIsAlreadyUsedByAPerspective(string cubeName, string cubeContainingThePerspective)
        {
            return SR.Keys.GetString("CubeNameIsAlreadyUsedByAPerspective", cubeName, cubeContainingThePerspective);
        }

        /// <summary>
        /// value fills {0}. It arrives already converted to a string, so string.Format applies no
        /// culture-specific number or date formatting to it.
        /// </summary>
        public static string DataItem_UnsupportedDataType(string value)
        {
            return SR.Keys.GetString("DataItem_UnsupportedDataType", value);
        }

        /// <summary>
        /// objectPath fills {0}. The three DependenciesCalculator_ methods differ only in key and
        /// each takes one path, so choosing among them selects the wording while the argument stays
        /// the same.
        /// </summary>
        public static string DependenciesCalculator_ObjectWillBeDeleted(string objectPath)
        {
            return SR.Keys.GetString("DependenciesCalculator_ObjectWillBeDeleted", objectPath);
        }

        public static string DependenciesCalculator_ObjectWillBeModified(string objectPath)
        {
            return SR.Keys.GetString("DependenciesCalculator_ObjectWillBeModified", objectPath);
        }

        public static string DependenciesCalculator_ObjectWillRemainInvalid(string objectPath)
        {
            return SR.Keys.GetString("DependenciesCalculator_ObjectWillRemainInvalid", objectPath);
        }

        /// <summary>
        /// detailsStatementToConcatenate is inserted into {0} as an argument, not appended to the
        /// pattern. Any braces it contains are therefore output literally and cannot trigger a
        /// FormatException.
        /// </summary>
        public static string Deserialization_Failed(string detailsStatementToConcatenate)
        {
            return SR.Keys.GetString("Deserialization_Failed", detailsStatementToConcatenate);
        }

        /// <summary>
        /// methodName fills {0}. The value is text only; nothing here reflects over or checks the
        /// named method.
        /// </summary>
        public static string Deserialization_FailedInMethod(string methodName)
        {
            return SR.Keys.GetString("Deserialization_FailedInMethod", methodName);
        }

        public static string Deserialization_UnexpectedRoot(string name, string @namespace, string type)
        {
            return SR.Keys.GetString("Deserialization_UnexpectedRoot", name, @namespace, type);
        }

        /// <summary>
        /// className, propertyName and key map to {0}, {1} and {2}, so the stored pattern decides
        /// how the three pieces are arranged. Null pieces format as empty strings.
        /// </summary>
        public static string FriendlyKey(string className, string propertyName, string key)
        {
            return SR.Keys.GetString("FriendlyKey", className, propertyName, key);
        }

        /// <summary>
        /// className fills {0} and name fills {1}. The output is ordinary text and can itself be
        /// passed as an argument to FriendlyPath or another formatting method.
        /// </summary>
        public static string FriendlyName(string className, string name)
        {
            return SR.Keys.GetString("FriendlyName", className, name);
        }

        /// <summary>
        /// parentPath fills {0} and objFriendlyName fills {1}. A nested result, for example a
        /// FriendlyName result passed here as objFriendlyName, keeps its braces as literal text.
        /// Only the format string taken from the resource is scanned for placeholders.
        /// </summary>
        public static string FriendlyPath(string parentPath, string objFriendlyName)
        {
            return SR.Keys.GetString("FriendlyPath", parentPath, objFriendlyName);
        }

        /// <summary>
        /// path fills {0}. What makes a path invalid is decided before this call; the method only
        /// builds the text.
        /// </summary>
        public static string InvalidPath(string path)
        {
            return SR.Keys.GetString("InvalidPath", path);
        }

        /// <summary>
        /// processType fills {0} and objectType fills {1}. Both are strings, so an enum value must
        /// be turned into text by the caller before it reaches this method.
        /// </summary>
        public static string InvalidProcessType(string processType, string objectType)
        {
            return SR.Keys.GetString("InvalidProcessType", processType, objectType);
        }

        /// <summary>
        /// propertyName, value and className fill {0}, {1} and {2}. The value sits between the two
        /// names, so call sites must follow this order exactly.
        /// </summary>
        public static string InvalidPropertyValue(string propertyName, string value, string className)
        {
            return SR.Keys.GetString("InvalidPropertyValue", propertyName, value, className);
        }

        /// <summary>
        /// typeName fills {0} and name fills {1}. The four MajorObject_*_NoConnectedParentServer
        /// methods share this exact signature and argument order and differ only in key, so each
        /// operation has its own wording while callers pass the same two values.
        /// </summary>
        public static string MajorObject_Delete_NoConnectedParentServer(string typeName, string name)
        {
            return SR.Keys.GetString("MajorObject_Delete_NoConnectedParentServer", typeName, name);
        }

        public static string MajorObject_Process_NoConnectedParentServer(string typeName, string name)
        {
            return SR.Keys.GetString("MajorObject_Process_NoConnectedParentServer", typeName, name);
        }

        public static string MajorObject_Refresh_NoConnectedParentServer(string typeName, string name)
        {
            return SR.Keys.GetString("MajorObject_Refresh_NoConnectedParentServer", typeName, name);
        }

        public static string MajorObject_Update_NoConnectedParentServer(string typeName, string name)
        {
            return SR.Keys.GetString("MajorObject_Update_NoConnectedParentServer", typeName, name);
        }

        /// <summary>
        /// type fills {0}. Being a string, it is inserted exactly as the caller formatted it.
        /// </summary>
        public static string MergePartitions_InvalidSourceType(string type)
        {
            return SR.Keys.GetString("MergePartitions_InvalidSourceType", type);
        }

        /// <summary>
        /// id fills {0} and miningStructureName fills {1}. The Name variant below uses the same
        /// order, with a name in place of the ID.
        /// </summary>
        public static string MiningModelIDIsAlreadyUsedInAnotherStructure(string id, string miningStructureName)
        {
            return SR.Keys.GetString("MiningModelIDIsAlreadyUsedInAnotherStructure", id, miningStructureName);
        }

        public static string MiningModelNameIsAlreadyUsedInAnotherStructure(string name, string miningStructureName)
        {
            return SR.Keys.GetString("MiningModelNameIsAlreadyUsedInAnotherStructure", name, miningStructureName);
        }

        /// <summary>
        /// unknownReference fills {0}. The method only builds text; the exception that carries it
        /// is chosen by the caller.
        /// </summary>
        public static string OutOfSyncException(string unknownReference)
        {
            return SR.Keys.GetString("OutOfSyncException", unknownReference);
        }

        /// <summary>
        /// objectFriendlyName fills {0} and parentType fills {1}. Both are plain strings, so a
        /// FriendlyName result can be passed as the first argument.
        /// </summary>
        public static string Parent_DirectOrIndirectIsMissing(string objectFriendlyName, string parentType)
        {
            return SR.Keys.GetString("Parent_DirectOrIndirectIsMissing", objectFriendlyName, parentType);
        }

        /// <summary>
        /// Only perspectiveID fills {0}. The variant PerspectiveIDIsAlreadyUsedInAnotherCube also
        /// inserts the cube name.
        /// </summary>
        public static string PerspectiveIDIsAlreadyUsedByACube(string perspectiveID)
        {
            return SR.Keys.GetString("PerspectiveIDIsAlreadyUsedByACube", perspectiveID);
        }

        /// <summary>
        /// Here the cube comes first: cubeName fills {0} and perspectiveID fills {1}. This is the
        /// opposite of CubeIDIsAlreadyUsedByAPerspective, where the conflicting ID is {0}, which
        /// matters when copying a call between the two.
        /// </summary>
        public static string PerspectiveIDIsAlreadyUsedInAnotherCube(string cubeName, string perspectiveID)
        {
            return SR.Keys.GetString("PerspectiveIDIsAlreadyUsedInAnotherCube", cubeName, perspectiveID);
        }

        public static string PerspectiveNameIsAlreadyUsedByACube(string perspectiveName)
        {
            return SR.Keys.GetString("PerspectiveNameIsAlreadyUsedByACube", perspectiveName);
        }

        /// <summary>
        /// cubeName goes to {0} and perspectiveName to {1}, matching the argument order of the ID
        /// variant above.
        /// </summary>
        public static string PerspectiveNameIsAlreadyUsedInAnotherCube(string cubeName, string perspectiveName)
        {
            return SR.Keys.GetString("PerspectiveNameIsAlreadyUsedInAnotherCube", cubeName, perspectiveName);
        }

        /// <summary>
        /// propertyName fills {0} and typeName fills {1}. Both are strings, so their order is not
        /// checked by the compiler.
        /// </summary>
        public static string PropertyCannotBeChangedForObjectInCollection(string propertyName, string typeName)
        {
            return SR.Keys.GetString("PropertyCannotBeChangedForObjectInCollection", propertyName, typeName);
        }

        /// <summary>
        /// index is an int and is boxed into object for the Keys overload. string.Format then
        /// converts it with CultureInfo.CurrentCulture, so 3 appears as 3, while a negative value
        /// takes the current culture's negative sign.
        /// </summary>
        public static string ScriptInfo_IsNull(int index)
        {
            return SR.Keys.GetString("ScriptInfo_IsNull", index);
        }

        /// <summary>
        /// Same boxed int in {0} as ScriptInfo_IsNull, under a different key.
        /// </summary>
        public static string ScriptInfo_ObjectAlreadyUsed(int index)
        {
            return SR.Keys.GetString("ScriptInfo_ObjectAlreadyUsed", index);
        }

        public static string ScriptInfo_ObjectDoesntHaveParentDatabase(int index)
        {
            return SR.Keys.GetString("ScriptInfo_ObjectDoesntHaveParentDatabase", index);
        }

        /// <summary>
        /// Mixed argument types: the int index goes to {0} and the action string to {1}. The
        /// two-argument overload takes object parameters, so the int is boxed and culture-formatted
        /// while the string is inserted as is.
        /// </summary>
        public static string ScriptInfo_UnexpectedScriptAction(int index, string action)
        {
            return SR.Keys.GetString("ScriptInfo_UnexpectedScriptAction", index, action);
        }

        /// <summary>
        /// type fills {0}. Serialization_UnexpectedType has the same signature but a separate key,
        /// so the two texts can differ.
        /// </summary>
        public static string Serialization_InvalidType(string type)
        {
            return SR.Keys.GetString("Serialization_InvalidType", type);
        }

        public static string Serialization_UnexpectedElement(string element, string @namespace)
        {
            return SR.Keys.GetString("Serialization_UnexpectedElement", element, @namespace);
        }

        public static string Serialization_UnexpectedType(string type)
        {
            return SR.Keys.GetString("Serialization_UnexpectedType", type);
        }

        /// <summary>
        /// typeName fills {0}. The string is inserted without any check that it names a real type.
        /// </summary>
        public static string SystemTypeHasNoRestrictedOleDbTypeEquivalent(string typeName)
        {
            return SR.Keys.GetString("SystemTypeHasNoRestrictedOleDbTypeEquivalent", typeName);
        }

        /// <summary>
        /// traceName fills {0}. The SessionTrace_AlreadyStarted property further down returns
        /// related text with no name slot.
        /// </summary>
        public static string Trace_AlreadyStarted(string traceName)
        {
            return SR.Keys.GetString("Trace_AlreadyStarted", traceName);
        }

        /// <summary>
        /// The long value is boxed and formatted with CultureInfo.CurrentCulture. A plain {0} shows
        /// 1048576 as 1048576. If the stored pattern used {0:N0}, the group separator would follow
        /// the current culture, for example 1,048,576 under en-US and 1.048.576 under de-DE,
        /// whatever SR.Culture is.
        /// </summary>
        public static string Trace_LogFileSize_InvalidValue(long value)
        {
            return SR.Keys.GetString("Trace_LogFileSize_InvalidValue", value);
        }

        /// <summary>
        /// traceName fills {0}, the same shape as Trace_AlreadyStarted.
        /// </summary>
        public static string Trace_NoConnectedParentServer(string traceName)
        {
            return SR.Keys.GetString("Trace_NoConnectedParentServer", traceName);
        }

        /// <summary>
        /// propertyName fills {0} and reservedString fills {1}. The reserved value is inserted as
        /// text, without quoting.
        /// </summary>
        public static string ValueCannotBeReservedString(string propertyName, string reservedString)
        {
            return SR.Keys.GetString("ValueCannotBeReservedString", propertyName, reservedString);
        }

        /// <summary>
        /// propertyName fills {0} and invalidChars fills {1}. Because invalidChars is an argument,
        /// braces among the listed characters print literally and do not break the formatting.
        /// </summary>
        public static string ValueHasInvalidCharacters(string propertyName, string invalidChars)
        {
            return SR.Keys.GetString("ValueHasInvalidCharacters", propertyName, invalidChars);
        }

        /// <summary>
        /// propertyName fills {0}. It is the only value passed, so the text cannot show what was
        /// supplied.
        /// </summary>
        public static string ValueIsRequired(string propertyName)
        {
            return SR.Keys.GetString("ValueIsRequired", propertyName);
        }

        /// <summary>
        /// Three slots: propertyName, actualLenght and maxLenght go to {0}, {1} and {2}. For
        /// ValueIsTooLong("Name", 120, 100) the array is {"Name", 120, 100}, and the two ints are
        /// boxed and formatted with CultureInfo.CurrentCulture. A pattern like "{0} is {1} long,
        /// limit {2}" would then give "Name is 120 long, limit 100".
        /// </summary>
        public static string ValueIsTooLong(string propertyName, int actualLenght, int maxLenght)
        {
            return SR.Keys.GetString("ValueIsTooLong", propertyName, actualLenght, maxLenght);
        }

        /// <summary>
        /// Property accessors use the one-argument GetString, which returns the stored text without
        /// passing it through string.Format, so braces in such text stay literal and no
        /// FormatException can occur. Each read performs a fresh lookup, so a change to SR.Culture
        /// shows on the next read.
        /// </summary>
        public static string Account
        {
            get
            {
                return SR.Keys.GetString("Account");
            }
        }

        /// <summary>
        /// A fresh lookup runs on every read. A caller that stores the result in its own static
        /// field keeps the text in the culture active when it was stored.
        /// </summary>
        public static string Action
        {
            get
            {
                return SR.Keys.GetString("Action");
            }
        }

        /// <summary>
        /// Aggregation and the Aggregation* keys after it are separate resource entries, so each
        /// text can be changed without affecting the others.
        /// </summary>
        public static string Aggregation
        {
            get
            {
                return SR.Keys.GetString("Aggregation");
            }
        }

        public static string AggregationAttribute
        {
            get
            {
                return SR.Keys.GetString("AggregationAttribute");
            }
        }

        public static string AggregationDesign
        {
            get
            {
                return SR.Keys.GetString("AggregationDesign");
            }
        }

        /// <summary>
        /// Returned unformatted, so a {0} written into this entry would come back literally rather
        /// than filled, since no argument is passed.
        /// </summary>
        public static string AggregationDesign_DesignAggregations_QueriesCanOnlyBeUsedOnFirstCall
        {
            get
            {
                return SR.Keys.GetString("AggregationDesign_DesignAggregations_QueriesCanOnlyBeUsedOnFirstCall");
            }
        }

        /// <summary>
        /// This key and AggregationDesign_InitializeDesign_NoParentDatabase are distinct entries
        /// read the same way; the caller picks the one that matches the failing check.
        /// </summary>
        public static string AggregationDesign_InitializeDesign_NoConnectedParentServer
        {
            get
            {
                return SR.Keys.GetString("AggregationDesign_InitializeDesign_NoConnectedParentServer");
            }
        }

        public static string AggregationDesign_InitializeDesign_NoParentDatabase
        {
            get
            {
                return SR.Keys.GetString("AggregationDesign_InitializeDesign_NoParentDatabase");
            }
        }

        /// <summary>
        /// This and the NotInitialized, WasCancelled, WasFinalized and WasInitialized properties
        /// below are plain lookups. None of them inspects any design state; they only supply text.
        /// </summary>
        public static string AggregationDesign_InvalidInternalState
        {
            get
            {
                return SR.Keys.GetString("AggregationDesign_InvalidInternalState");
            }
        }

        public static string AggregationDesign_NotInitialized
        {
            get
            {
                return SR.Keys.GetString("AggregationDesign_NotInitialized");
            }
        }

        public static string AggregationDesign_WasCancelled
        {
            get
            {
                return SR.Keys.GetString("AggregationDesign_WasCancelled");
            }
        }

        public static string AggregationDesign_WasFinalized
        {
            get
            {
                return SR.Keys.GetString("AggregationDesign_WasFinalized");
            }
        }

        public static string AggregationDesign_WasInitialized
        {
            get
            {
                return SR.Keys.GetString("AggregationDesign_WasInitialized");
            }
        }

        /// <summary>
        /// AggregationDesignAttribute and AggregationDesignDimension have their own keys and do not
        /// reuse the AggregationAttribute or AggregationDimension entries, so their texts can
        /// differ.
        /// </summary>
        public static string AggregationDesignAttribute
        {
            get
            {
                return SR.Keys.GetString("AggregationDesignAttribute");
            }
        }

        public static string AggregationDesignDimension
        {
            get
            {
                return SR.Keys.GetString("AggregationDesignDimension");
            }
        }

        public static string AggregationDimension
        {
            get
            {
                return SR.Keys.GetString("AggregationDimension");
            }
        }

        /// <summary>
        /// AggregationInstance and its Attribute, Dimension and Measure companions are four
        /// separate keys. Each getter returns the text for the resolved culture, falling back to
        /// the neutral resources when that culture lacks the entry.
        /// </summary>
        public static string AggregationInstance
        {
            get
            {
                return SR.Keys.GetString("AggregationInstance");
            }
        }

        public static string AggregationInstanceAttribute
        {
            get
            {
                return SR.Keys.GetString("AggregationInstanceAttribute");
            }
        }

        public static string AggregationInstanceDimension
        {
            get
            {
                return SR.Keys.GetString("AggregationInstanceDimension");
            }
        }

        public static string AggregationInstanceMeasure
        {
            get
            {
                return SR.Keys.GetString("AggregationInstanceMeasure");
            }
        }

        /// <summary>
        /// This is an SR property returning text. Inside SR the bare name Assembly binds to this
        /// property, so code added to SR that needs the reflection type must write
        /// System.Reflection.Assembly in full.
        /// </summary>
        public static string Assembly
        {
            get
            {
                return SR.Keys.GetString("Assembly");
            }
        }

        /// <summary>
        /// This key and AttributeNameIsAlreadyUsedByAHierarchy take no argument, so the conflicting
        /// ID or name cannot appear in the text. A placeholder in their resource entries would be
        /// returned literally.
        /// </summary>
        public static string AttributeIDIsAlreadyUsedByAHierarchy
        {
            get
            {
                return SR.Keys.GetString("AttributeIDIsAlreadyUsedByAHierarchy");
            }
        }

        public static string AttributeNameIsAlreadyUsedByAHierarchy
        {
            get
            {
                return SR.Keys.GetString("AttributeNameIsAlreadyUsedByAHierarchy");
            }
        }

        /// <summary>
        /// Like the other single-word type texts in SR, this is read with the culture held in Keys
        /// at the time of the call.
        /// </summary>
        public static string AttributePermission
        {
            get
            {
                return SR.Keys.GetString("AttributePermission");
            }
        }

        public static string AttributeRelationship
        {
            get
            {
                return SR.Keys.GetString("AttributeRelationship");
            }
        }

        /// <summary>
        /// This key and DataItem_IsAlreadyUsedForAnotherObject further down have parallel names but
        /// are separate entries; each getter reads only its own.
        /// </summary>
        public static string Binding_IsAlreadyUsedForAnotherObject
        {
            get
            {
                return SR.Keys.GetString("Binding_IsAlreadyUsedForAnotherObject");
            }
        }

        public static string CalculationProperty
        {
            get
            {
                return SR.Keys.GetString("CalculationProperty");
            }
        }

        /// <summary>
        /// Plain text with no arguments. A caller that adds detail by passing this text to
        /// string.Format as the format string would have any braces in it parsed as placeholders at
        /// that point.
        /// </summary>
        public static string CannotDismissValidationErrors
        {
            get
            {
                return SR.Keys.GetString("CannotDismissValidationErrors");
            }
        }

        public static string CellPermission
        {
            get
            {
                return SR.Keys.GetString("CellPermission");
            }
        }

        /// <summary>
        /// Only text is returned; no assembly or key is inspected here.
        /// </summary>
        public static string ClrAssembly_MainAssemblyHasAMOsPublicKey
        {
            get
            {
                return SR.Keys.GetString("ClrAssembly_MainAssemblyHasAMOsPublicKey");
            }
        }

        /// <summary>
        /// The five argument-free collection texts start here. Their parameterised relatives, such
        /// as Collections_KeyNotFound, are the methods above and use different keys.
        /// </summary>
        public static string Collections_CannotAddANullItem
        {
            get
            {
                return SR.Keys.GetString("Collections_CannotAddANullItem");
            }
        }

        /// <summary>
        /// This key and Collections_InvalidIndex are separate entries. Neither takes the index, so
        /// the offending value is not part of either text.
        /// </summary>
        public static string Collections_IndexOutOfRangeException
        {
            get
            {
                return SR.Keys.GetString("Collections_IndexOutOfRangeException");
            }
        }

        public static string Collections_InvalidIndex
        {
            get
            {
                return SR.Keys.GetString("Collections_InvalidIndex");
            }
        }

        public static string Collections_ItemAlreadyExists
        {
            get
            {
                return SR.Keys.GetString("Collections_ItemAlreadyExists");
            }
        }

        public static string Collections_KeyPropertyNotDefined
        {
            get
            {
                return SR.Keys.GetString("Collections_KeyPropertyNotDefined");
            }
        }

        /// <summary>
        /// This key and Copy_InvalidDestination are plain lookups; any comparison of source and
        /// destination is done by the caller.
        /// </summary>
        public static string Copy_DestinationIsSelf
        {
            get
            {
                return SR.Keys.GetString("Copy_DestinationIsSelf");
            }
        }

        public static string Copy_InvalidDestination
        {
            get
            {
                return SR.Keys.GetString("Copy_InvalidDestination");
            }
        }

        /// <summary>
        /// Cube and the Cube* type texts below share a naming pattern with their keys, but each is
        /// an independent resource entry; CubeAttribute's text is not derived from Cube's.
        /// </summary>
        public static string Cube
        {
            get
            {
                return SR.Keys.GetString("Cube");
            }
        }

        public static string CubeAttribute
        {
            get
            {
                return SR.Keys.GetString("CubeAttribute");
            }
        }

        public static string CubeDimension
        {
            get
            {
                return SR.Keys.GetString("CubeDimension");
            }
        }

        public static string CubeDimensionPermission
        {
            get
            {
                return SR.Keys.GetString("CubeDimensionPermission");
            }
        }

        public static string CubeHierarchy
        {
            get
            {
                return SR.Keys.GetString("CubeHierarchy");
            }
        }

        /// <summary>
        /// Public face of Keys.UICulture. The getter returns null until something assigns a
        /// culture, and null makes each lookup use the calling thread's CurrentUICulture. A value
        /// that is set lives in a static field shared by all threads, so assigning it on one thread
        /// changes the language of later lookups on every thread. It selects the resource text
        /// only; argument formatting still uses CurrentCulture.
        /// </summary>
        public static System.Globalization.CultureInfo Culture
        {
            get
            {
                return SR.Keys.UICulture;
            }
            set
            {
                // The value is stored without checks. A culture with no satellite resources is
                // accepted, and lookups then fall back through its parent cultures to the neutral
                // resources.
                SR.Keys.UICulture = value;
            }
        }

        /// <summary>
        /// No cache lives in SR. Each read calls ResourceManager.GetString, which keeps its own
        /// per-culture resource sets after their first load.
        /// </summary>
        public static string Database
        {
            get
            {
                return SR.Keys.GetString("Database");
            }
        }

        /// <summary>
        /// Parallel to Binding_IsAlreadyUsedForAnotherObject, with its own key and text.
        /// </summary>
        public static string DataItem_IsAlreadyUsedForAnotherObject
        {
            get
            {
                return SR.Keys.GetString("DataItem_IsAlreadyUsedForAnotherObject");
            }
        }

        public static string DataSource
        {
            get
            {
                return SR.Keys.GetString("DataSource");
            }
        }

        /// <summary>
        /// The allowed range is not part of this text, so the stored wording has to agree with
        /// whatever limit the caller enforces.
        /// </summary>
        public static string DataSource_MaxActiveConnections_OutOfRange
        {
            get
            {
                return SR.Keys.GetString("DataSource_MaxActiveConnections_OutOfRange");
            }
        }

        public static string DataSourceView
        {
            get
            {
                return SR.Keys.GetString("DataSourceView");
            }
        }

        public static string Dimension
        {
            get
            {
                return SR.Keys.GetString("Dimension");
            }
        }

        public static string DimensionAttribute
        {
            get
            {
                return SR.Keys.GetString("DimensionAttribute");
            }
        }

        public static string Hierarchy
        {
            get
            {
                return SR.Keys.GetString("Hierarchy");
            }
        }

        /// <summary>
        /// This key and HierarchyNameIsAlreadyUsedByAnAttribute mirror the
        /// AttributeIDIsAlreadyUsedByAHierarchy pair with the roles reversed; all four are distinct
        /// keys.
        /// </summary>
        public static string HierarchyIDIsAlreadyUsedByAnAttribute
        {
            get
            {
                return SR.Keys.GetString("HierarchyIDIsAlreadyUsedByAnAttribute");
            }
        }

        public static string HierarchyNameIsAlreadyUsedByAnAttribute
        {
            get
            {
                return SR.Keys.GetString("HierarchyNameIsAlreadyUsedByAnAttribute");
            }
        }

        /// <summary>
        /// Text only; no reference is passed in to describe.
        /// </summary>
        public static string ImpactAnalysisResult_ObjectReferenceMissing
        {
            get
            {
                return SR.Keys.GetString("ImpactAnalysisResult_ObjectReferenceMissing");
            }
        }

        public static string InvalidAnnotationValue
        {
            get
            {
                return SR.Keys.GetString("InvalidAnnotationValue");
            }
        }

        /// <summary>
        /// No name slot, unlike the MajorObject_*_NoConnectedParentServer methods, which take
        /// typeName and name.
        /// </summary>
        public static string InvalidOperation_NoConnectedParentServer
        {
            get
            {
                return SR.Keys.GetString("InvalidOperation_NoConnectedParentServer");
            }
        }

        public static string Kpi
        {
            get
            {
                return SR.Keys.GetString("Kpi");
            }
        }

        public static string Level
        {
            get
            {
                return SR.Keys.GetString("Level");
            }
        }

        public static string MdxScript
        {
            get
            {
                return SR.Keys.GetString("MdxScript");
            }
        }

        public static string Measure
        {
            get
            {
                return SR.Keys.GetString("Measure");
            }
        }

        /// <summary>
        /// This key and Measure_NameShouldBeUniqueInCube take no arguments, unlike
        /// Collections_IDIsNotUnique and Collections_NameIsNotUnique, which insert the duplicate
        /// value.
        /// </summary>
        public static string Measure_IDShouldBeUniqueInCube
        {
            get
            {
                return SR.Keys.GetString("Measure_IDShouldBeUniqueInCube");
            }
        }

        public static string Measure_NameShouldBeUniqueInCube
        {
            get
            {
                return SR.Keys.GetString("Measure_NameShouldBeUniqueInCube");
            }
        }

        public static string MeasureGroup
        {
            get
            {
                return SR.Keys.GetString("MeasureGroup");
            }
        }

        public static string MeasureGroupAttribute
        {
            get
            {
                return SR.Keys.GetString("MeasureGroupAttribute");
            }
        }

        public static string MeasureGroupDimension
        {
            get
            {
                return SR.Keys.GetString("MeasureGroupDimension");
            }
        }

        /// <summary>
        /// The argument-free partner of MergePartitions_InvalidSourceType, which takes a type
        /// string.
        /// </summary>
        public static string MergePartitions_NullSource
        {
            get
            {
                return SR.Keys.GetString("MergePartitions_NullSource");
            }
        }

        public static string MiningModel
        {
            get
            {
                return SR.Keys.GetString("MiningModel");
            }
        }

        public static string MiningModelColumn
        {
            get
            {
                return SR.Keys.GetString("MiningModelColumn");
            }
        }

        public static string MiningStructure
        {
            get
            {
                return SR.Keys.GetString("MiningStructure");
            }
        }

        public static string MiningStructureColumn
        {
            get
            {
                return SR.Keys.GetString("MiningStructureColumn");
            }
        }

        /// <summary>
        /// Text only; no object name or permission detail is passed in.
        /// </summary>
        public static string ObjectDoesNotExistOrYouDontHaveReadPermissions
        {
            get
            {
                return SR.Keys.GetString("ObjectDoesNotExistOrYouDontHaveReadPermissions");
            }
        }

        /// <summary>
        /// Fixed text; none of the objects involved is named in it.
        /// </summary>
        public static string OrderObjects_CircuitFound
        {
            get
            {
                return SR.Keys.GetString("OrderObjects_CircuitFound");
            }
        }

        public static string Partition
        {
            get
            {
                return SR.Keys.GetString("Partition");
            }
        }

        public static string Permission
        {
            get
            {
                return SR.Keys.GetString("Permission");
            }
        }

        /// <summary>
        /// Perspective and the Perspective* texts up to PerspectiveMeasureGroup are nine separate
        /// keys, each a plain lookup.
        /// </summary>
        public static string Perspective
        {
            get
            {
                return SR.Keys.GetString("Perspective");
            }
        }

        public static string PerspectiveAction
        {
            get
            {
                return SR.Keys.GetString("PerspectiveAction");
            }
        }

        public static string PerspectiveAttribute
        {
            get
            {
                return SR.Keys.GetString("PerspectiveAttribute");
            }
        }

        public static string PerspectiveCalculation
        {
            get
            {
                return SR.Keys.GetString("PerspectiveCalculation");
            }
        }

        public static string PerspectiveDimension
        {
            get
            {
                return SR.Keys.GetString("PerspectiveDimension");
            }
        }

        public static string PerspectiveHierarchy
        {
            get
            {
                return SR.Keys.GetString("PerspectiveHierarchy");
            }
        }

        public static string PerspectiveKpi
        {
            get
            {
                return SR.Keys.GetString("PerspectiveKpi");
            }
        }

        public static string PerspectiveMeasure
        {
            get
            {
                return SR.Keys.GetString("PerspectiveMeasure");
            }
        }

        public static string PerspectiveMeasureGroup
        {
            get
            {
                return SR.Keys.GetString("PerspectiveMeasureGroup");
            }
        }

        /// <summary>
        /// The ten PropertyCategory_ texts, Advanced to Storage, are returned as stored. Within SR
        /// they are ordinary strings with no link to any attribute or grouping logic.
        /// </summary>
        public static string PropertyCategory_Advanced
        {
            get
            {
                return SR.Keys.GetString("PropertyCategory_Advanced");
            }
        }

        public static string PropertyCategory_Algorithm
        {
            get
            {
                return SR.Keys.GetString("PropertyCategory_Algorithm");
            }
        }

        public static string PropertyCategory_Basic
        {
            get
            {
                return SR.Keys.GetString("PropertyCategory_Basic");
            }
        }

        public static string PropertyCategory_Configurable
        {
            get
            {
                return SR.Keys.GetString("PropertyCategory_Configurable");
            }
        }

        public static string PropertyCategory_DataType
        {
            get
            {
                return SR.Keys.GetString("PropertyCategory_DataType");
            }
        }

        public static string PropertyCategory_General
        {
            get
            {
                return SR.Keys.GetString("PropertyCategory_General");
            }
        }

        public static string PropertyCategory_ParentChildRelated
        {
            get
            {
                return SR.Keys.GetString("PropertyCategory_ParentChildRelated");
            }
        }

        public static string PropertyCategory_Security
        {
            get
            {
                return SR.Keys.GetString("PropertyCategory_Security");
            }
        }

        public static string PropertyCategory_SourceRelated
        {
            get
            {
                return SR.Keys.GetString("PropertyCategory_SourceRelated");
            }
        }

        public static string PropertyCategory_Storage
        {
            get
            {
                return SR.Keys.GetString("PropertyCategory_Storage");
            }
        }

        /// <summary>
        /// The PropertyDescription_ keys start here: PropertyDescription_, then a class segment,
        /// then a property segment, each written as a literal identical to the getter's name.
        /// Renaming a getter does not rename its key, and renaming a resource entry without
        /// changing the literal makes the getter return null. Action_ has eight keys.
        /// </summary>
        public static string PropertyDescription_Action_Application
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Action_Application");
            }
        }

        public static string PropertyDescription_Action_Caption
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Action_Caption");
            }
        }

        public static string PropertyDescription_Action_CaptionIsMdx
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Action_CaptionIsMdx");
            }
        }

        public static string PropertyDescription_Action_Condition
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Action_Condition");
            }
        }

        public static string PropertyDescription_Action_Invocation
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Action_Invocation");
            }
        }

        public static string PropertyDescription_Action_Target
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Action_Target");
            }
        }

        public static string PropertyDescription_Action_TargetType
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Action_TargetType");
            }
        }

        public static string PropertyDescription_Action_Type
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Action_Type");
            }
        }

        /// <summary>
        /// The AttributeID suffix also appears under CubeAttribute_, AttributeBinding_ and
        /// CubeAttributeBinding_. Each is its own key, so editing one text leaves the others
        /// unchanged.
        /// </summary>
        public static string PropertyDescription_AggregationAttribute_AttributeID
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_AggregationAttribute_AttributeID");
            }
        }

        /// <summary>
        /// Related keys DataSource_ImpersonationInfo and Database_DataSourceImpersonationInfo
        /// appear further down; the three keys are independent.
        /// </summary>
        public static string PropertyDescription_Assembly_ImpersonationInfo
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Assembly_ImpersonationInfo");
            }
        }

        /// <summary>
        /// The AttributeBinding_ trio parallels the CubeAttributeBinding_ keys below, which add
        /// CubeDimensionID and CubeID. Shared suffixes do not share resource entries.
        /// </summary>
        public static string PropertyDescription_AttributeBinding_AttributeID
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_AttributeBinding_AttributeID");
            }
        }

        public static string PropertyDescription_AttributeBinding_Ordinal
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_AttributeBinding_Ordinal");
            }
        }

        public static string PropertyDescription_AttributeBinding_Type
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_AttributeBinding_Type");
            }
        }

        /// <summary>
        /// AttributeRelationship_ has seven description keys. Cardinality also appears as
        /// RegularMeasureGroupDimension_Cardinality, a separate entry.
        /// </summary>
        public static string PropertyDescription_AttributeRelationship_Attribute
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_AttributeRelationship_Attribute");
            }
        }

        public static string PropertyDescription_AttributeRelationship_Cardinality
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_AttributeRelationship_Cardinality");
            }
        }

        public static string PropertyDescription_AttributeRelationship_Name
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_AttributeRelationship_Name");
            }
        }

        public static string PropertyDescription_AttributeRelationship_Optionality
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_AttributeRelationship_Optionality");
            }
        }

        public static string PropertyDescription_AttributeRelationship_OverrideBehavior
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_AttributeRelationship_OverrideBehavior");
            }
        }

        public static string PropertyDescription_AttributeRelationship_RelationshipType
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_AttributeRelationship_RelationshipType");
            }
        }

        public static string PropertyDescription_AttributeRelationship_Visible
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_AttributeRelationship_Visible");
            }
        }

        /// <summary>
        /// MembersWithDataCaption reappears under DimensionAttribute_ as a distinct key, so the
        /// translation text and the attribute text can be worded differently.
        /// </summary>
        public static string PropertyDescription_AttributeTranslation_CaptionColumn
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_AttributeTranslation_CaptionColumn");
            }
        }

        public static string PropertyDescription_AttributeTranslation_MembersWithDataCaption
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_AttributeTranslation_MembersWithDataCaption");
            }
        }

        /// <summary>
        /// The only key in its family, and separate from MeasureBinding_MeasureID further down.
        /// </summary>
        public static string PropertyDescription_CalculatedMeasureBinding_MeasureName
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CalculatedMeasureBinding_MeasureName");
            }
        }

        /// <summary>
        /// CalculationProperty_ has fifteen keys. Several suffixes, such as DisplayFolder,
        /// FormatString and Visible, recur under Measure_, Kpi_ and others as separate entries.
        /// </summary>
        public static string PropertyDescription_CalculationProperty_AssociatedMeasureGroupID
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CalculationProperty_AssociatedMeasureGroupID");
            }
        }

        public static string PropertyDescription_CalculationProperty_BackColor
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CalculationProperty_BackColor");
            }
        }

        public static string PropertyDescription_CalculationProperty_CalculationReference
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CalculationProperty_CalculationReference");
            }
        }

        public static string PropertyDescription_CalculationProperty_CalculationType
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CalculationProperty_CalculationType");
            }
        }

        public static string PropertyDescription_CalculationProperty_Description
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CalculationProperty_Description");
            }
        }

        public static string PropertyDescription_CalculationProperty_DisplayFolder
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CalculationProperty_DisplayFolder");
            }
        }

        public static string PropertyDescription_CalculationProperty_FontFlags
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CalculationProperty_FontFlags");
            }
        }

        public static string PropertyDescription_CalculationProperty_FontName
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CalculationProperty_FontName");
            }
        }

        public static string PropertyDescription_CalculationProperty_FontSize
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CalculationProperty_FontSize");
            }
        }

        public static string PropertyDescription_CalculationProperty_ForeColor
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CalculationProperty_ForeColor");
            }
        }

        public static string PropertyDescription_CalculationProperty_FormatString
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CalculationProperty_FormatString");
            }
        }

        public static string PropertyDescription_CalculationProperty_Language
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CalculationProperty_Language");
            }
        }

        public static string PropertyDescription_CalculationProperty_NonEmptyBehavior
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CalculationProperty_NonEmptyBehavior");
            }
        }

        public static string PropertyDescription_CalculationProperty_SolveOrder
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CalculationProperty_SolveOrder");
            }
        }

        public static string PropertyDescription_CalculationProperty_Visible
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CalculationProperty_Visible");
            }
        }

        /// <summary>
        /// The only description key for its class, read like every other getter here.
        /// </summary>
        public static string PropertyDescription_ClrAssembly_PermissionSet
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ClrAssembly_PermissionSet");
            }
        }

        /// <summary>
        /// ColumnBinding_ColumnID and ColumnBinding_TableID are a pair of independent keys.
        /// </summary>
        public static string PropertyDescription_ColumnBinding_ColumnID
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ColumnBinding_ColumnID");
            }
        }

        public static string PropertyDescription_ColumnBinding_TableID
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ColumnBinding_TableID");
            }
        }

        /// <summary>
        /// A one-key family. It shares the Source suffix with many other families but none of their
        /// entries.
        /// </summary>
        public static string PropertyDescription_ComAssembly_Source
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ComAssembly_Source");
            }
        }

        /// <summary>
        /// Cube_ description keys. AggregationPrefix, Collation, ErrorConfiguration, Language,
        /// ProactiveCaching, ProcessingMode and ProcessingPriority recur under Database_,
        /// Dimension_, MeasureGroup_ or Partition_ with their own keys.
        /// </summary>
        public static string PropertyDescription_Cube_AggregationPrefix
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Cube_AggregationPrefix");
            }
        }

        public static string PropertyDescription_Cube_Collation
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Cube_Collation");
            }
        }

        public static string PropertyDescription_Cube_DefaultMeasure
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Cube_DefaultMeasure");
            }
        }

        public static string PropertyDescription_Cube_ErrorConfiguration
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Cube_ErrorConfiguration");
            }
        }

        public static string PropertyDescription_Cube_EstimatedRows
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Cube_EstimatedRows");
            }
        }

        public static string PropertyDescription_Cube_Language
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Cube_Language");
            }
        }

        public static string PropertyDescription_Cube_ProactiveCaching
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Cube_ProactiveCaching");
            }
        }

        public static string PropertyDescription_Cube_ProcessingMode
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Cube_ProcessingMode");
            }
        }

        public static string PropertyDescription_Cube_ProcessingPriority
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Cube_ProcessingPriority");
            }
        }

        public static string PropertyDescription_Cube_ScriptCacheProcessingMode
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Cube_ScriptCacheProcessingMode");
            }
        }

        public static string PropertyDescription_Cube_ScriptErrorHandlingMode
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Cube_ScriptErrorHandlingMode");
            }
        }

        public static string PropertyDescription_Cube_Source
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Cube_Source");
            }
        }

        public static string PropertyDescription_Cube_StorageLocation
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Cube_StorageLocation");
            }
        }

        public static string PropertyDescription_Cube_StorageMode
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Cube_StorageMode");
            }
        }

        public static string PropertyDescription_Cube_Visible
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Cube_Visible");
            }
        }

        /// <summary>
        /// The three AttributeHierarchy* keys in this family also exist under DimensionAttribute_,
        /// each as a separate entry.
        /// </summary>
        public static string PropertyDescription_CubeAttribute_AggregationUsage
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CubeAttribute_AggregationUsage");
            }
        }

        /// <summary>
        /// Separate from the CubeAttribute_AttributeHierarchyEnabled_CannotBeTrueIfSourceDisabled
        /// method above, which has its own key and a {0} slot.
        /// </summary>
        public static string PropertyDescription_CubeAttribute_AttributeHierarchyEnabled
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CubeAttribute_AttributeHierarchyEnabled");
            }
        }

        public static string PropertyDescription_CubeAttribute_AttributeHierarchyOptimizedState
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CubeAttribute_AttributeHierarchyOptimizedState");
            }
        }

        public static string PropertyDescription_CubeAttribute_AttributeHierarchyVisible
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CubeAttribute_AttributeHierarchyVisible");
            }
        }

        public static string PropertyDescription_CubeAttribute_AttributeID
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CubeAttribute_AttributeID");
            }
        }

        /// <summary>
        /// CubeAttributeBinding_ has five keys. Ordinal and Type also exist under AttributeBinding_
        /// as different entries.
        /// </summary>
        public static string PropertyDescription_CubeAttributeBinding_AttributeID
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CubeAttributeBinding_AttributeID");
            }
        }

        public static string PropertyDescription_CubeAttributeBinding_CubeDimensionID
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CubeAttributeBinding_CubeDimensionID");
            }
        }

        public static string PropertyDescription_CubeAttributeBinding_CubeID
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CubeAttributeBinding_CubeID");
            }
        }

        public static string PropertyDescription_CubeAttributeBinding_Ordinal
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CubeAttributeBinding_Ordinal");
            }
        }

        public static string PropertyDescription_CubeAttributeBinding_Type
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CubeAttributeBinding_Type");
            }
        }

        /// <summary>
        /// HierarchyUniqueNameStyle and MemberUniqueNameStyle are separate entries even though
        /// their names differ only in the first word.
        /// </summary>
        public static string PropertyDescription_CubeDimension_AllMemberAggregationUsage
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CubeDimension_AllMemberAggregationUsage");
            }
        }

        public static string PropertyDescription_CubeDimension_DimensionID
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CubeDimension_DimensionID");
            }
        }

        public static string PropertyDescription_CubeDimension_HierarchyUniqueNameStyle
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CubeDimension_HierarchyUniqueNameStyle");
            }
        }

        public static string PropertyDescription_CubeDimension_MemberUniqueNameStyle
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CubeDimension_MemberUniqueNameStyle");
            }
        }

        public static string PropertyDescription_CubeDimension_Visible
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CubeDimension_Visible");
            }
        }

        /// <summary>
        /// CubeDimensionBinding_ has four keys. DataSourceID recurs under DimensionBinding_ and
        /// MeasureGroupBinding_, and Filter under MeasureGroupBinding_, as separate entries.
        /// </summary>
        public static string PropertyDescription_CubeDimensionBinding_CubeDimensionID
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CubeDimensionBinding_CubeDimensionID");
            }
        }

        public static string PropertyDescription_CubeDimensionBinding_CubeID
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CubeDimensionBinding_CubeID");
            }
        }

        public static string PropertyDescription_CubeDimensionBinding_DataSourceID
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CubeDimensionBinding_DataSourceID");
            }
        }

        public static string PropertyDescription_CubeDimensionBinding_Filter
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CubeDimensionBinding_Filter");
            }
        }

        /// <summary>
        /// CubeHierarchy_ has four keys. OptimizedState here is distinct from the
        /// AttributeHierarchyOptimizedState keys of the attribute classes.
        /// </summary>
        public static string PropertyDescription_CubeHierarchy_Enabled
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CubeHierarchy_Enabled");
            }
        }

        public static string PropertyDescription_CubeHierarchy_HierarchyID
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CubeHierarchy_HierarchyID");
            }
        }

        public static string PropertyDescription_CubeHierarchy_OptimizedState
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CubeHierarchy_OptimizedState");
            }
        }

        public static string PropertyDescription_CubeHierarchy_Visible
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_CubeHierarchy_Visible");
            }
        }

        /// <summary>
        /// Database_ has ten description keys. LastUpdate among them is plain description text; no
        /// timestamp is inserted or formatted.
        /// </summary>
        public static string PropertyDescription_Database_AggregationPrefix
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Database_AggregationPrefix");
            }
        }

        public static string PropertyDescription_Database_Collation
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Database_Collation");
            }
        }

        public static string PropertyDescription_Database_DataSourceImpersonationInfo
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Database_DataSourceImpersonationInfo");
            }
        }

        public static string PropertyDescription_Database_DbStorageLocation
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Database_DbStorageLocation");
            }
        }

        public static string PropertyDescription_Database_EstimatedSize
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Database_EstimatedSize");
            }
        }

        public static string PropertyDescription_Database_Language
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Database_Language");
            }
        }

        public static string PropertyDescription_Database_LastUpdate
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Database_LastUpdate");
            }
        }

        public static string PropertyDescription_Database_MasterDataSourceID
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Database_MasterDataSourceID");
            }
        }

        public static string PropertyDescription_Database_ProcessingPriority
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Database_ProcessingPriority");
            }
        }

        public static string PropertyDescription_Database_ReadWriteMode
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Database_ReadWriteMode");
            }
        }

        /// <summary>
        /// DataItem_ has nine description keys. InvalidXmlCharacters is a description entry,
        /// unrelated to the ValueHasInvalidCharacters method, which formats a property name and a
        /// character list.
        /// </summary>
        public static string PropertyDescription_DataItem_Collation
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DataItem_Collation");
            }
        }

        public static string PropertyDescription_DataItem_DataSize
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DataItem_DataSize");
            }
        }

        public static string PropertyDescription_DataItem_DataType
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DataItem_DataType");
            }
        }

        public static string PropertyDescription_DataItem_Format
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DataItem_Format");
            }
        }

        public static string PropertyDescription_DataItem_InvalidXmlCharacters
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DataItem_InvalidXmlCharacters");
            }
        }

        public static string PropertyDescription_DataItem_MimeType
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DataItem_MimeType");
            }
        }

        public static string PropertyDescription_DataItem_NullProcessing
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DataItem_NullProcessing");
            }
        }

        public static string PropertyDescription_DataItem_Source
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DataItem_Source");
            }
        }

        public static string PropertyDescription_DataItem_Trimming
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DataItem_Trimming");
            }
        }

        /// <summary>
        /// DataSource_ has seven description keys. MaxActiveConnections has the companion error
        /// text DataSource_MaxActiveConnections_OutOfRange under a different key.
        /// </summary>
        public static string PropertyDescription_DataSource_ConnectionString
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DataSource_ConnectionString");
            }
        }

        public static string PropertyDescription_DataSource_ConnectionStringSecurity
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DataSource_ConnectionStringSecurity");
            }
        }

        public static string PropertyDescription_DataSource_ImpersonationInfo
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DataSource_ImpersonationInfo");
            }
        }

        public static string PropertyDescription_DataSource_Isolation
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DataSource_Isolation");
            }
        }

        public static string PropertyDescription_DataSource_ManagedProvider
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DataSource_ManagedProvider");
            }
        }

        public static string PropertyDescription_DataSource_MaxActiveConnections
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DataSource_MaxActiveConnections");
            }
        }

        public static string PropertyDescription_DataSource_Timeout
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DataSource_Timeout");
            }
        }

        /// <summary>
        /// DataSourceView_DataSourceID and DataSourceViewBinding_DataSourceViewID form one-key
        /// families each.
        /// </summary>
        public static string PropertyDescription_DataSourceView_DataSourceID
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DataSourceView_DataSourceID");
            }
        }

        public static string PropertyDescription_DataSourceViewBinding_DataSourceViewID
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DataSourceViewBinding_DataSourceViewID");
            }
        }

        /// <summary>
        /// Dimension_ has eighteen description keys, up to WriteEnabled. UnknownMember and
        /// UnknownMemberName are distinct entries.
        /// </summary>
        public static string PropertyDescription_Dimension_AttributeAllMemberName
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Dimension_AttributeAllMemberName");
            }
        }

        public static string PropertyDescription_Dimension_Collation
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Dimension_Collation");
            }
        }

        /// <summary>
        /// CurrentStorageMode and StorageMode are separate keys, a split that Partition_ repeats.
        /// The getters return description text only and read no storage state.
        /// </summary>
        public static string PropertyDescription_Dimension_CurrentStorageMode
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Dimension_CurrentStorageMode");
            }
        }

        public static string PropertyDescription_Dimension_DependsOnDimensionID
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Dimension_DependsOnDimensionID");
            }
        }

        public static string PropertyDescription_Dimension_ErrorConfiguration
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Dimension_ErrorConfiguration");
            }
        }

        public static string PropertyDescription_Dimension_Language
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Dimension_Language");
            }
        }

        public static string PropertyDescription_Dimension_MdxMissingMemberMode
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Dimension_MdxMissingMemberMode");
            }
        }

        public static string PropertyDescription_Dimension_MiningModelID
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Dimension_MiningModelID");
            }
        }

        public static string PropertyDescription_Dimension_ProactiveCaching
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Dimension_ProactiveCaching");
            }
        }

        public static string PropertyDescription_Dimension_ProcessingGroup
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Dimension_ProcessingGroup");
            }
        }

        public static string PropertyDescription_Dimension_ProcessingMode
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Dimension_ProcessingMode");
            }
        }

        public static string PropertyDescription_Dimension_ProcessingPriority
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Dimension_ProcessingPriority");
            }
        }

        public static string PropertyDescription_Dimension_Source
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Dimension_Source");
            }
        }

        public static string PropertyDescription_Dimension_StorageMode
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Dimension_StorageMode");
            }
        }

        public static string PropertyDescription_Dimension_Type
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Dimension_Type");
            }
        }

        public static string PropertyDescription_Dimension_UnknownMember
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Dimension_UnknownMember");
            }
        }

        public static string PropertyDescription_Dimension_UnknownMemberName
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Dimension_UnknownMemberName");
            }
        }

        public static string PropertyDescription_Dimension_WriteEnabled
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Dimension_WriteEnabled");
            }
        }

        /// <summary>
        /// DimensionAttribute_ keys run to ValueColumn. Each of the *Column keys is its own entry.
        /// </summary>
        public static string PropertyDescription_DimensionAttribute_AttributeHierarchyDisplayFolder
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DimensionAttribute_AttributeHierarchyDisplayFolder");
            }
        }

        public static string PropertyDescription_DimensionAttribute_AttributeHierarchyEnabled
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DimensionAttribute_AttributeHierarchyEnabled");
            }
        }

        public static string PropertyDescription_DimensionAttribute_AttributeHierarchyOptimizedState
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DimensionAttribute_AttributeHierarchyOptimizedState");
            }
        }

        public static string PropertyDescription_DimensionAttribute_AttributeHierarchyOrdered
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DimensionAttribute_AttributeHierarchyOrdered");
            }
        }

        public static string PropertyDescription_DimensionAttribute_AttributeHierarchyVisible
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DimensionAttribute_AttributeHierarchyVisible");
            }
        }

        public static string PropertyDescription_DimensionAttribute_CustomRollupColumn
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DimensionAttribute_CustomRollupColumn");
            }
        }

        public static string PropertyDescription_DimensionAttribute_CustomRollupPropertiesColumn
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DimensionAttribute_CustomRollupPropertiesColumn");
            }
        }

        public static string PropertyDescription_DimensionAttribute_DefaultMember
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DimensionAttribute_DefaultMember");
            }
        }

        /// <summary>
        /// DiscretizationBucketCount and DiscretizationMethod also exist under
        /// ScalarMiningStructureColumn_. This getter returns only the DimensionAttribute_ text.
        /// </summary>
        public static string PropertyDescription_DimensionAttribute_DiscretizationBucketCount
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DimensionAttribute_DiscretizationBucketCount");
            }
        }

        public static string PropertyDescription_DimensionAttribute_DiscretizationMethod
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DimensionAttribute_DiscretizationMethod");
            }
        }

        public static string PropertyDescription_DimensionAttribute_EstimatedCount
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DimensionAttribute_EstimatedCount");
            }
        }

        public static string PropertyDescription_DimensionAttribute_GroupingBehavior
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DimensionAttribute_GroupingBehavior");
            }
        }

        public static string PropertyDescription_DimensionAttribute_InstanceSelection
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DimensionAttribute_InstanceSelection");
            }
        }

        public static string PropertyDescription_DimensionAttribute_IsAggregatable
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DimensionAttribute_IsAggregatable");
            }
        }

        /// <summary>
        /// KeyColumns and NameColumn appear again under ScalarMiningStructureColumn_; keys are not
        /// shared across the two classes.
        /// </summary>
        public static string PropertyDescription_DimensionAttribute_KeyColumns
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DimensionAttribute_KeyColumns");
            }
        }

        public static string PropertyDescription_DimensionAttribute_MemberNamesUnique
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DimensionAttribute_MemberNamesUnique");
            }
        }

        public static string PropertyDescription_DimensionAttribute_MembersWithData
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DimensionAttribute_MembersWithData");
            }
        }

        public static string PropertyDescription_DimensionAttribute_MembersWithDataCaption
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DimensionAttribute_MembersWithDataCaption");
            }
        }

        public static string PropertyDescription_DimensionAttribute_NameColumn
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DimensionAttribute_NameColumn");
            }
        }

        public static string PropertyDescription_DimensionAttribute_NamingTemplate
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DimensionAttribute_NamingTemplate");
            }
        }

        public static string PropertyDescription_DimensionAttribute_OrderBy
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DimensionAttribute_OrderBy");
            }
        }

        public static string PropertyDescription_DimensionAttribute_RootMemberIf
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DimensionAttribute_RootMemberIf");
            }
        }

        public static string PropertyDescription_DimensionAttribute_SkippedLevelsColumn
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DimensionAttribute_SkippedLevelsColumn");
            }
        }

        public static string PropertyDescription_DimensionAttribute_Type
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DimensionAttribute_Type");
            }
        }

        public static string PropertyDescription_DimensionAttribute_UnaryOperatorColumn
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DimensionAttribute_UnaryOperatorColumn");
            }
        }

        public static string PropertyDescription_DimensionAttribute_Usage
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DimensionAttribute_Usage");
            }
        }

        public static string PropertyDescription_DimensionAttribute_ValueColumn
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DimensionAttribute_ValueColumn");
            }
        }

        /// <summary>
        /// DimensionBinding_ has five keys. Persistence, RefreshInterval and RefreshPolicy recur
        /// under MeasureGroupBinding_ as separate entries.
        /// </summary>
        public static string PropertyDescription_DimensionBinding_DataSourceID
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DimensionBinding_DataSourceID");
            }
        }

        public static string PropertyDescription_DimensionBinding_DimensionID
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DimensionBinding_DimensionID");
            }
        }

        public static string PropertyDescription_DimensionBinding_Persistence
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DimensionBinding_Persistence");
            }
        }

        public static string PropertyDescription_DimensionBinding_RefreshInterval
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DimensionBinding_RefreshInterval");
            }
        }

        public static string PropertyDescription_DimensionBinding_RefreshPolicy
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DimensionBinding_RefreshPolicy");
            }
        }

        /// <summary>
        /// The two DrillThroughAction_ keys. MaximumRows is description text and does not carry any
        /// configured number.
        /// </summary>
        public static string PropertyDescription_DrillThroughAction_Default
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DrillThroughAction_Default");
            }
        }

        public static string PropertyDescription_DrillThroughAction_MaximumRows
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_DrillThroughAction_MaximumRows");
            }
        }

        /// <summary>
        /// ErrorConfiguration_ has eight keys for individual settings. The description of the
        /// container property itself sits in the ErrorConfiguration keys of Cube_, Dimension_,
        /// MeasureGroup_, Partition_ and MiningStructure_.
        /// </summary>
        public static string PropertyDescription_ErrorConfiguration_KeyDuplicate
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ErrorConfiguration_KeyDuplicate");
            }
        }

        public static string PropertyDescription_ErrorConfiguration_KeyErrorAction
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ErrorConfiguration_KeyErrorAction");
            }
        }

        public static string PropertyDescription_ErrorConfiguration_KeyErrorLimit
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ErrorConfiguration_KeyErrorLimit");
            }
        }

        public static string PropertyDescription_ErrorConfiguration_KeyErrorLimitAction
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ErrorConfiguration_KeyErrorLimitAction");
            }
        }

        public static string PropertyDescription_ErrorConfiguration_KeyErrorLogFile
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ErrorConfiguration_KeyErrorLogFile");
            }
        }

        /// <summary>
        /// A description key unrelated to the Collections_KeyNotFound method, which formats three
        /// arguments; the names overlap but the keys differ.
        /// </summary>
        public static string PropertyDescription_ErrorConfiguration_KeyNotFound
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ErrorConfiguration_KeyNotFound");
            }
        }

        public static string PropertyDescription_ErrorConfiguration_NullKeyConvertedToUnknown
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ErrorConfiguration_NullKeyConvertedToUnknown");
            }
        }

        public static string PropertyDescription_ErrorConfiguration_NullKeyNotAllowed
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ErrorConfiguration_NullKeyNotAllowed");
            }
        }

        /// <summary>
        /// Hierarchy_ has five keys. AllMemberName is separate from
        /// Dimension_AttributeAllMemberName, and MemberNamesUnique from
        /// DimensionAttribute_MemberNamesUnique.
        /// </summary>
        public static string PropertyDescription_Hierarchy_AllMemberName
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Hierarchy_AllMemberName");
            }
        }

        public static string PropertyDescription_Hierarchy_AllowDuplicateNames
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Hierarchy_AllowDuplicateNames");
            }
        }

        public static string PropertyDescription_Hierarchy_DisplayFolder
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Hierarchy_DisplayFolder");
            }
        }

        public static string PropertyDescription_Hierarchy_MemberKeysUnique
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Hierarchy_MemberKeysUnique");
            }
        }

        public static string PropertyDescription_Hierarchy_MemberNamesUnique
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Hierarchy_MemberNamesUnique");
            }
        }

        /// <summary>
        /// Kpi_ has eleven keys. StatusGraphic and TrendGraphic are separate from Status and Trend.
        /// </summary>
        public static string PropertyDescription_Kpi_AssociatedMeasureGroupID
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Kpi_AssociatedMeasureGroupID");
            }
        }

        public static string PropertyDescription_Kpi_CurrentTimeMember
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Kpi_CurrentTimeMember");
            }
        }

        public static string PropertyDescription_Kpi_DisplayFolder
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Kpi_DisplayFolder");
            }
        }

        public static string PropertyDescription_Kpi_Goal
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Kpi_Goal");
            }
        }

        public static string PropertyDescription_Kpi_ParentKpiID
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Kpi_ParentKpiID");
            }
        }

        public static string PropertyDescription_Kpi_Status
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Kpi_Status");
            }
        }

        public static string PropertyDescription_Kpi_StatusGraphic
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Kpi_StatusGraphic");
            }
        }

        public static string PropertyDescription_Kpi_Trend
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Kpi_Trend");
            }
        }

        public static string PropertyDescription_Kpi_TrendGraphic
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Kpi_TrendGraphic");
            }
        }

        public static string PropertyDescription_Kpi_Value
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Kpi_Value");
            }
        }

        public static string PropertyDescription_Kpi_Weight
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Kpi_Weight");
            }
        }

        /// <summary>
        /// Level_ has two keys, HideMemberIf and SourceAttribute.
        /// </summary>
        public static string PropertyDescription_Level_HideMemberIf
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Level_HideMemberIf");
            }
        }

        public static string PropertyDescription_Level_SourceAttribute
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Level_SourceAttribute");
            }
        }

        /// <summary>
        /// Like Database_LastUpdate, this is description text with no date inserted.
        /// </summary>
        public static string PropertyDescription_MajorObject_LastSchemaUpdate
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MajorObject_LastSchemaUpdate");
            }
        }

        /// <summary>
        /// The only key for its class.
        /// </summary>
        public static string PropertyDescription_ManyToManyMeasureGroupDimension_DirectSlice
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ManyToManyMeasureGroupDimension_DirectSlice");
            }
        }

        /// <summary>
        /// Measure_ has seven description keys. Measure_DataType is separate from
        /// DataItem_DataType, and Source from the other *_Source keys.
        /// </summary>
        public static string PropertyDescription_Measure_AggregateFunction
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Measure_AggregateFunction");
            }
        }

        public static string PropertyDescription_Measure_DataType
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Measure_DataType");
            }
        }

        public static string PropertyDescription_Measure_DisplayFolder
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Measure_DisplayFolder");
            }
        }

        public static string PropertyDescription_Measure_FormatString
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Measure_FormatString");
            }
        }

        public static string PropertyDescription_Measure_MeasureExpression
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Measure_MeasureExpression");
            }
        }

        public static string PropertyDescription_Measure_Source
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Measure_Source");
            }
        }

        public static string PropertyDescription_Measure_Visible
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Measure_Visible");
            }
        }

        /// <summary>
        /// Different from CalculatedMeasureBinding_MeasureName above: one key's suffix names an ID,
        /// the other a name, and the two entries are unrelated.
        /// </summary>
        public static string PropertyDescription_MeasureBinding_MeasureID
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MeasureBinding_MeasureID");
            }
        }

        /// <summary>
        /// MeasureGroup_ has thirteen keys. EstimatedRows and EstimatedSize are both present, as
        /// they are for Partition_.
        /// </summary>
        public static string PropertyDescription_MeasureGroup_AggregationPrefix
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MeasureGroup_AggregationPrefix");
            }
        }

        public static string PropertyDescription_MeasureGroup_DataAggregation
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MeasureGroup_DataAggregation");
            }
        }

        public static string PropertyDescription_MeasureGroup_ErrorConfiguration
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MeasureGroup_ErrorConfiguration");
            }
        }

        public static string PropertyDescription_MeasureGroup_EstimatedRows
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MeasureGroup_EstimatedRows");
            }
        }

        public static string PropertyDescription_MeasureGroup_EstimatedSize
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MeasureGroup_EstimatedSize");
            }
        }

        public static string PropertyDescription_MeasureGroup_IgnoreUnrelatedDimensions
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MeasureGroup_IgnoreUnrelatedDimensions");
            }
        }

        public static string PropertyDescription_MeasureGroup_ProactiveCaching
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MeasureGroup_ProactiveCaching");
            }
        }

        public static string PropertyDescription_MeasureGroup_ProcessingMode
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MeasureGroup_ProcessingMode");
            }
        }

        public static string PropertyDescription_MeasureGroup_ProcessingPriority
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MeasureGroup_ProcessingPriority");
            }
        }

        public static string PropertyDescription_MeasureGroup_Source
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MeasureGroup_Source");
            }
        }

        public static string PropertyDescription_MeasureGroup_StorageLocation
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MeasureGroup_StorageLocation");
            }
        }

        public static string PropertyDescription_MeasureGroup_StorageMode
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MeasureGroup_StorageMode");
            }
        }

        public static string PropertyDescription_MeasureGroup_Type
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MeasureGroup_Type");
            }
        }

        /// <summary>
        /// MeasureGroupBinding_ has seven keys, each its own entry even where the suffix matches a
        /// DimensionBinding_ or CubeDimensionBinding_ key.
        /// </summary>
        public static string PropertyDescription_MeasureGroupBinding_CubeID
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MeasureGroupBinding_CubeID");
            }
        }

        public static string PropertyDescription_MeasureGroupBinding_DataSourceID
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MeasureGroupBinding_DataSourceID");
            }
        }

        public static string PropertyDescription_MeasureGroupBinding_Filter
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MeasureGroupBinding_Filter");
            }
        }

        public static string PropertyDescription_MeasureGroupBinding_MeasureGroupID
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MeasureGroupBinding_MeasureGroupID");
            }
        }

        public static string PropertyDescription_MeasureGroupBinding_Persistence
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MeasureGroupBinding_Persistence");
            }
        }

        public static string PropertyDescription_MeasureGroupBinding_RefreshInterval
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MeasureGroupBinding_RefreshInterval");
            }
        }

        public static string PropertyDescription_MeasureGroupBinding_RefreshPolicy
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MeasureGroupBinding_RefreshPolicy");
            }
        }

        /// <summary>
        /// Distinct from the MeasureGroup_Source key above despite the shared prefix.
        /// </summary>
        public static string PropertyDescription_MeasureGroupDimension_Source
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MeasureGroupDimension_Source");
            }
        }

        /// <summary>
        /// MiningModel_ has eight keys. Filter and NestedTable_Filter are separate, the latter with
        /// an extra underscore segment in its name.
        /// </summary>
        public static string PropertyDescription_MiningModel_Algorithm
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MiningModel_Algorithm");
            }
        }

        public static string PropertyDescription_MiningModel_AlgorithmParameters
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MiningModel_AlgorithmParameters");
            }
        }

        public static string PropertyDescription_MiningModel_AllowDrillThrough
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MiningModel_AllowDrillThrough");
            }
        }

        public static string PropertyDescription_MiningModel_Collation
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MiningModel_Collation");
            }
        }

        public static string PropertyDescription_MiningModel_Filter
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MiningModel_Filter");
            }
        }

        public static string PropertyDescription_MiningModel_FoldingParameters
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MiningModel_FoldingParameters");
            }
        }

        public static string PropertyDescription_MiningModel_Language
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MiningModel_Language");
            }
        }

        public static string PropertyDescription_MiningModel_NestedTable_Filter
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MiningModel_NestedTable_Filter");
            }
        }

        /// <summary>
        /// MiningModelColumn_ has three keys. ModelingFlags also exists under
        /// ScalarMiningStructureColumn_.
        /// </summary>
        public static string PropertyDescription_MiningModelColumn_ModelingFlags
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MiningModelColumn_ModelingFlags");
            }
        }

        public static string PropertyDescription_MiningModelColumn_SourceColumnID
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MiningModelColumn_SourceColumnID");
            }
        }

        public static string PropertyDescription_MiningModelColumn_Usage
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MiningModelColumn_Usage");
            }
        }

        /// <summary>
        /// MiningStructure_ has nine keys, among them four independent Holdout* entries.
        /// </summary>
        public static string PropertyDescription_MiningStructure_CacheMode
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MiningStructure_CacheMode");
            }
        }

        public static string PropertyDescription_MiningStructure_Collation
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MiningStructure_Collation");
            }
        }

        public static string PropertyDescription_MiningStructure_ErrorConfiguration
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MiningStructure_ErrorConfiguration");
            }
        }

        public static string PropertyDescription_MiningStructure_HoldoutActualSize
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MiningStructure_HoldoutActualSize");
            }
        }

        public static string PropertyDescription_MiningStructure_HoldoutMaxCases
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MiningStructure_HoldoutMaxCases");
            }
        }

        public static string PropertyDescription_MiningStructure_HoldoutMaxPercent
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MiningStructure_HoldoutMaxPercent");
            }
        }

        public static string PropertyDescription_MiningStructure_HoldoutSeed
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MiningStructure_HoldoutSeed");
            }
        }

        public static string PropertyDescription_MiningStructure_Language
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MiningStructure_Language");
            }
        }

        public static string PropertyDescription_MiningStructure_Source
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_MiningStructure_Source");
            }
        }

        /// <summary>
        /// The key literal repeats the getter name exactly, Descripton included. The literal, not
        /// the getter name, is what has to match the resource entry.
        /// </summary>
        public static string PropertyDescription_NamedComponent_Descripton
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_NamedComponent_Descripton");
            }
        }

        public static string PropertyDescription_NamedComponent_ID
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_NamedComponent_ID");
            }
        }

        public static string PropertyDescription_NamedComponent_Name
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_NamedComponent_Name");
            }
        }

        /// <summary>
        /// Partition_ has fifteen keys. RemoteDataSourceID and Slice have no counterpart in the
        /// other families.
        /// </summary>
        public static string PropertyDescription_Partition_AggregationDesignID
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Partition_AggregationDesignID");
            }
        }

        public static string PropertyDescription_Partition_AggregationPrefix
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Partition_AggregationPrefix");
            }
        }

        public static string PropertyDescription_Partition_CurrentStorageMode
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Partition_CurrentStorageMode");
            }
        }

        public static string PropertyDescription_Partition_ErrorConfiguration
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Partition_ErrorConfiguration");
            }
        }

        public static string PropertyDescription_Partition_EstimatedRows
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Partition_EstimatedRows");
            }
        }

        public static string PropertyDescription_Partition_EstimatedSize
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Partition_EstimatedSize");
            }
        }

        public static string PropertyDescription_Partition_ProactiveCaching
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Partition_ProactiveCaching");
            }
        }

        public static string PropertyDescription_Partition_ProcessingMode
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Partition_ProcessingMode");
            }
        }

        public static string PropertyDescription_Partition_ProcessingPriority
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Partition_ProcessingPriority");
            }
        }

        public static string PropertyDescription_Partition_RemoteDataSourceID
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Partition_RemoteDataSourceID");
            }
        }

        public static string PropertyDescription_Partition_Slice
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Partition_Slice");
            }
        }

        public static string PropertyDescription_Partition_Source
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Partition_Source");
            }
        }

        public static string PropertyDescription_Partition_StorageLocation
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Partition_StorageLocation");
            }
        }

        public static string PropertyDescription_Partition_StorageMode
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Partition_StorageMode");
            }
        }

        public static string PropertyDescription_Partition_Type
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Partition_Type");
            }
        }

        /// <summary>
        /// Separate from Cube_DefaultMeasure.
        /// </summary>
        public static string PropertyDescription_Perspective_DefaultMeasure
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Perspective_DefaultMeasure");
            }
        }

        /// <summary>
        /// ProactiveCaching_ has seven keys. SilenceInterval and SilenceOverrideInterval are
        /// distinct entries.
        /// </summary>
        public static string PropertyDescription_ProactiveCaching_AggregationStorage
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ProactiveCaching_AggregationStorage");
            }
        }

        public static string PropertyDescription_ProactiveCaching_Enabled
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ProactiveCaching_Enabled");
            }
        }

        public static string PropertyDescription_ProactiveCaching_ForceRebuildInterval
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ProactiveCaching_ForceRebuildInterval");
            }
        }

        public static string PropertyDescription_ProactiveCaching_Latency
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ProactiveCaching_Latency");
            }
        }

        public static string PropertyDescription_ProactiveCaching_OnlineMode
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ProactiveCaching_OnlineMode");
            }
        }

        public static string PropertyDescription_ProactiveCaching_SilenceInterval
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ProactiveCaching_SilenceInterval");
            }
        }

        public static string PropertyDescription_ProactiveCaching_SilenceOverrideInterval
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ProactiveCaching_SilenceOverrideInterval");
            }
        }

        /// <summary>
        /// This key and ProcessableMajorObject_State return description text; no processing state
        /// is read.
        /// </summary>
        public static string PropertyDescription_ProcessableMajorObject_LastProcessed
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ProcessableMajorObject_LastProcessed");
            }
        }

        public static string PropertyDescription_ProcessableMajorObject_State
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ProcessableMajorObject_State");
            }
        }

        public static string PropertyDescription_ReferenceMeasureGroupDimension_Materialization
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ReferenceMeasureGroupDimension_Materialization");
            }
        }

        /// <summary>
        /// Its own entry, separate from AttributeRelationship_Cardinality.
        /// </summary>
        public static string PropertyDescription_RegularMeasureGroupDimension_Cardinality
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_RegularMeasureGroupDimension_Cardinality");
            }
        }

        /// <summary>
        /// ReportAction_Path and ReportAction_ReportServer return text only; nothing here builds or
        /// checks a path.
        /// </summary>
        public static string PropertyDescription_ReportAction_Path
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ReportAction_Path");
            }
        }

        public static string PropertyDescription_ReportAction_ReportServer
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ReportAction_ReportServer");
            }
        }

        /// <summary>
        /// ScalarMiningStructureColumn_ has eleven keys. Suffixes shared with DimensionAttribute_
        /// and MiningModelColumn_ are separate entries.
        /// </summary>
        public static string PropertyDescription_ScalarMiningStructureColumn_ClassifiedColumns
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ScalarMiningStructureColumn_ClassifiedColumns");
            }
        }

        public static string PropertyDescription_ScalarMiningStructureColumn_Content
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ScalarMiningStructureColumn_Content");
            }
        }

        public static string PropertyDescription_ScalarMiningStructureColumn_DiscretizationBucketCount
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ScalarMiningStructureColumn_DiscretizationBucketCount");
            }
        }

        public static string PropertyDescription_ScalarMiningStructureColumn_DiscretizationMethod
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ScalarMiningStructureColumn_DiscretizationMethod");
            }
        }

        public static string PropertyDescription_ScalarMiningStructureColumn_Distribution
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ScalarMiningStructureColumn_Distribution");
            }
        }

        public static string PropertyDescription_ScalarMiningStructureColumn_IsKey
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ScalarMiningStructureColumn_IsKey");
            }
        }

        public static string PropertyDescription_ScalarMiningStructureColumn_KeyColumns
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ScalarMiningStructureColumn_KeyColumns");
            }
        }

        public static string PropertyDescription_ScalarMiningStructureColumn_ModelingFlags
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ScalarMiningStructureColumn_ModelingFlags");
            }
        }

        public static string PropertyDescription_ScalarMiningStructureColumn_NameColumn
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ScalarMiningStructureColumn_NameColumn");
            }
        }

        public static string PropertyDescription_ScalarMiningStructureColumn_Source
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ScalarMiningStructureColumn_Source");
            }
        }

        public static string PropertyDescription_ScalarMiningStructureColumn_Type
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_ScalarMiningStructureColumn_Type");
            }
        }

        /// <summary>
        /// The only key for its class.
        /// </summary>
        public static string PropertyDescription_StandardAction_Expression
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_StandardAction_Expression");
            }
        }

        /// <summary>
        /// The two TableMiningStructureColumn_ keys.
        /// </summary>
        public static string PropertyDescription_TableMiningStructureColumn_ForeignKeyColumns
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_TableMiningStructureColumn_ForeignKeyColumns");
            }
        }

        public static string PropertyDescription_TableMiningStructureColumn_SourceMeasureGroup
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_TableMiningStructureColumn_SourceMeasureGroup");
            }
        }

        /// <summary>
        /// TimeBinding_ has thirteen description keys. They are separate from the
        /// TimeBinding_*_OutOfRange error texts near the end of SR.
        /// </summary>
        public static string PropertyDescription_TimeBinding_CalendarEndDate
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_TimeBinding_CalendarEndDate");
            }
        }

        public static string PropertyDescription_TimeBinding_CalendarLanguage
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_TimeBinding_CalendarLanguage");
            }
        }

        public static string PropertyDescription_TimeBinding_CalendarStartDate
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_TimeBinding_CalendarStartDate");
            }
        }

        public static string PropertyDescription_TimeBinding_FirstDayOfWeek
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_TimeBinding_FirstDayOfWeek");
            }
        }

        public static string PropertyDescription_TimeBinding_FiscalFirstDayOfMonth
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_TimeBinding_FiscalFirstDayOfMonth");
            }
        }

        public static string PropertyDescription_TimeBinding_FiscalFirstMonth
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_TimeBinding_FiscalFirstMonth");
            }
        }

        public static string PropertyDescription_TimeBinding_FiscalYearName
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_TimeBinding_FiscalYearName");
            }
        }

        public static string PropertyDescription_TimeBinding_ManufacturingExtraMonthQuarter
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_TimeBinding_ManufacturingExtraMonthQuarter");
            }
        }

        public static string PropertyDescription_TimeBinding_ManufacturingFirstMonth
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_TimeBinding_ManufacturingFirstMonth");
            }
        }

        public static string PropertyDescription_TimeBinding_ManufacturingFirstWeekOfMonth
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_TimeBinding_ManufacturingFirstWeekOfMonth");
            }
        }

        public static string PropertyDescription_TimeBinding_ReportingFirstMonth
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_TimeBinding_ReportingFirstMonth");
            }
        }

        public static string PropertyDescription_TimeBinding_ReportingFirstWeekOfMonth
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_TimeBinding_ReportingFirstWeekOfMonth");
            }
        }

        public static string PropertyDescription_TimeBinding_ReportingWeekToMonthPattern
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_TimeBinding_ReportingWeekToMonthPattern");
            }
        }

        /// <summary>
        /// Translation_ has four keys. Each is separate from the same-suffix keys of
        /// CalculationProperty_ and the other families.
        /// </summary>
        public static string PropertyDescription_Translation_Caption
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Translation_Caption");
            }
        }

        public static string PropertyDescription_Translation_Description
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Translation_Description");
            }
        }

        public static string PropertyDescription_Translation_DisplayFolder
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Translation_DisplayFolder");
            }
        }

        public static string PropertyDescription_Translation_Language
        {
            get
            {
                return SR.Keys.GetString("PropertyDescription_Translation_Language");
            }
        }

        /// <summary>
        /// A plain lookup, resolved against Keys.UICulture at read time.
        /// </summary>
        public static string Role
        {
            get
            {
                return SR.Keys.GetString("Role");
            }
        }

        /// <summary>
        /// This text and the three ScriptInfo_Option* texts after it take no index, unlike the
        /// ScriptInfo_ methods above, which insert a position number.
        /// </summary>
        public static string ScriptInfo_InvalidObjectType
        {
            get
            {
                return SR.Keys.GetString("ScriptInfo_InvalidObjectType");
            }
        }

        public static string ScriptInfo_OptionExcludePartitionsNotApplicable
        {
            get
            {
                return SR.Keys.GetString("ScriptInfo_OptionExcludePartitionsNotApplicable");
            }
        }

        public static string ScriptInfo_OptionExcludePermissionsNotApplicable
        {
            get
            {
                return SR.Keys.GetString("ScriptInfo_OptionExcludePermissionsNotApplicable");
            }
        }

        public static string ScriptInfo_OptionsIncompatibleWithDeleteAction
        {
            get
            {
                return SR.Keys.GetString("ScriptInfo_OptionsIncompatibleWithDeleteAction");
            }
        }

        /// <summary>
        /// This text and the six Serialization_ texts after it take no arguments, unlike
        /// Serialization_InvalidType, Serialization_UnexpectedElement and
        /// Serialization_UnexpectedType, which format values.
        /// </summary>
        public static string Serialization_EmptyXmlString
        {
            get
            {
                return SR.Keys.GetString("Serialization_EmptyXmlString");
            }
        }

        public static string Serialization_IDictionaryNotSupported
        {
            get
            {
                return SR.Keys.GetString("Serialization_IDictionaryNotSupported");
            }
        }

        public static string Serialization_InternalError
        {
            get
            {
                return SR.Keys.GetString("Serialization_InternalError");
            }
        }

        public static string Serialization_NoAddMethod
        {
            get
            {
                return SR.Keys.GetString("Serialization_NoAddMethod");
            }
        }

        public static string Serialization_NoDefaultAccessors
        {
            get
            {
                return SR.Keys.GetString("Serialization_NoDefaultAccessors");
            }
        }

        public static string Serialization_UnexpectedMapping
        {
            get
            {
                return SR.Keys.GetString("Serialization_UnexpectedMapping");
            }
        }

        public static string Serialization_UnexpectedPrimitive
        {
            get
            {
                return SR.Keys.GetString("Serialization_UnexpectedPrimitive");
            }
        }

        public static string Server
        {
            get
            {
                return SR.Keys.GetString("Server");
            }
        }

        /// <summary>
        /// This key and Server_IsNotConnected are plain texts; the connection state is not checked
        /// in SR.
        /// </summary>
        public static string Server_CannotUpdateFull
        {
            get
            {
                return SR.Keys.GetString("Server_CannotUpdateFull");
            }
        }

        public static string Server_IsNotConnected
        {
            get
            {
                return SR.Keys.GetString("Server_IsNotConnected");
            }
        }

        /// <summary>
        /// The first of three separate keys sharing the Server_NotifyTableChange_ prefix; each
        /// getter reads only its own entry.
        /// </summary>
        public static string Server_NotifyTableChange_DataSourceIsInvalid
        {
            get
            {
                return SR.Keys.GetString("Server_NotifyTableChange_DataSourceIsInvalid");
            }
        }

        public static string Server_NotifyTableChange_DataSourceNotSpecified
        {
            get
            {
                return SR.Keys.GetString("Server_NotifyTableChange_DataSourceNotSpecified");
            }
        }

        public static string Server_NotifyTableChange_TableNotificationsNotSpecified
        {
            get
            {
                return SR.Keys.GetString("Server_NotifyTableChange_TableNotificationsNotSpecified");
            }
        }

        /// <summary>
        /// No name slot, unlike Trace_AlreadyStarted(traceName) above.
        /// </summary>
        public static string SessionTrace_AlreadyStarted
        {
            get
            {
                return SR.Keys.GetString("SessionTrace_AlreadyStarted");
            }
        }

        /// <summary>
        /// Likewise no slot, unlike Trace_NoConnectedParentServer(traceName).
        /// </summary>
        public static string SessionTrace_NoConnectedParentServer
        {
            get
            {
                return SR.Keys.GetString("SessionTrace_NoConnectedParentServer");
            }
        }

        public static string SourceMeasureGroupForLinkingNeedsParentCube
        {
            get
            {
                return SR.Keys.GetString("SourceMeasureGroupForLinkingNeedsParentCube");
            }
        }

        /// <summary>
        /// The five TimeBinding_*_OutOfRange texts carry no bounds and no offending value, so a
        /// month of 13 cannot be inserted. Any range stated in the wording must agree with the
        /// limits the caller checks.
        /// </summary>
        public static string TimeBinding_DayOfMonth_OutOfRange
        {
            get
            {
                return SR.Keys.GetString("TimeBinding_DayOfMonth_OutOfRange");
            }
        }

        public static string TimeBinding_DayOfWeek_OutOfRange
        {
            get
            {
                return SR.Keys.GetString("TimeBinding_DayOfWeek_OutOfRange");
            }
        }

        public static string TimeBinding_Month_OutOfRange
        {
            get
            {
                return SR.Keys.GetString("TimeBinding_Month_OutOfRange");
            }
        }

        public static string TimeBinding_Quarter_OutOfRange
        {
            get
            {
                return SR.Keys.GetString("TimeBinding_Quarter_OutOfRange");
            }
        }

        public static string TimeBinding_WeekOfMonth_OutOfRange
        {
            get
            {
                return SR.Keys.GetString("TimeBinding_WeekOfMonth_OutOfRange");
            }
        }

        /// <summary>
        /// Trace and Translation after it are the last plain lookups, and like the others they
        /// resolve against Keys.UICulture when read.
        /// </summary>
        public static string Trace
        {
            get
            {
                return SR.Keys.GetString("Trace");
            }
        }

        public static string Translation
        {
            get
            {
                return SR.Keys.GetString("Translation");
            }
        }

        /// <summary>
        /// Holds the shared ResourceManager and the lookup culture, and offers four GetString
        /// overloads taking zero to three format arguments. The zero-argument form returns the raw
        /// entry; the others pass that entry as the format string to string.Format. Keys is public
        /// but nested in an internal class, so it is reachable only where SR is. The private
        /// constructor and sealed modifier keep it a holder of static members.
        /// </summary>
        public sealed class Keys
        {
            /// <summary>
            /// Private and empty, so no Keys instance is ever created, and sealed prevents a
            /// derived type from adding one.
            /// </summary>
            private Keys()
            {
            }

            /// <summary>
            /// Lookup culture for all four GetString overloads. Null, the initial value, makes
            /// ResourceManager use the calling thread's CurrentUICulture on each call. Because the
            /// field is static, a non-null value overrides that for every thread.
            /// </summary>
            private static System.Globalization.CultureInfo resources_culture = null;

            /// <summary>
            /// Resources are looked up under the base name "OlapFramework.JALNERIX.SR" in the
            /// assembly that contains SR. The string must match the manifest name of the embedded
            /// resource exactly. The constructor does not load anything, so a wrong name only shows
            /// up at the first GetString call, as a MissingManifestResourceException. Satellite
            /// assemblies for other cultures are searched for relative to this same assembly.
            /// </summary>
            private static ResourceManager resourceManager = new ResourceManager("OlapFramework.JALNERIX.SR", typeof(SR).Module.Assembly);

            /// <summary>
            /// Returns the entry for key in resources_culture, walking the culture fallback chain
            /// of specific culture, then parent, then neutral resources. A key absent from all of
            /// them yields null. The text is not formatted, so braces come back as written.
            /// </summary>
            public static string GetString(string key)
            {
                return Keys.resourceManager.GetString(key, Keys.resources_culture);
            }

            /// <summary>
            /// Looks up the entry, then formats it with arg0 as {0}. Two cultures are involved:
            /// resources_culture picks the text, and CultureInfo.CurrentCulture formats the
            /// argument. A null entry makes string.Format throw ArgumentNullException, and a
            /// pattern referencing {1} or higher throws FormatException, since the array has one
            /// element.
            /// </summary>
            public static string GetString(string key, object arg0)
            {
                return string.Format(System.Globalization.CultureInfo.CurrentCulture, Keys.resourceManager.GetString(key, Keys.resources_culture), new object[] { arg0 });
            }

            /// <summary>
            /// Same as the one-argument form but with a two-element array, so indices {0} and {1}
            /// are valid. For example, GetString("Collections_IDIsNotUnique", "Sales", "Cube")
            /// builds {"Sales", "Cube"}, and a pattern "{1} '{0}' exists" would give "Cube 'Sales'
            /// exists".
            /// </summary>
            public static string GetString(string key, object arg0, object arg1)
            {
                return string.Format(System.Globalization.CultureInfo.CurrentCulture, Keys.resourceManager.GetString(key, Keys.resources_culture), new object[] { arg0, arg1 });
            }

            /// <summary>
            /// Three-element array, so indices {0} to {2} are valid. string.Format ignores unused
            /// arguments, so a pattern that mentions only {0} and {2} still formats without error.
            /// </summary>
            public static string GetString(string key, object arg0, object arg1, object arg2)
            {
                return string.Format(System.Globalization.CultureInfo.CurrentCulture, Keys.resourceManager.GetString(key, Keys.resources_culture), new object[] { arg0, arg1, arg2 });
            }

            /// <summary>
            /// Internal accessor behind SR.Culture. Reads and writes go straight to the static
            /// field, so the last value written from any thread is the one all later lookups use.
            /// </summary>
            internal static System.Globalization.CultureInfo UICulture
            {
                get
                {
                    return Keys.resources_culture;
                }
                // Null is accepted and returns lookups to each thread's CurrentUICulture; no other
                // value is checked.
                set
                {
                    Keys.resources_culture = value;
                }
            }
        }
    }
}
