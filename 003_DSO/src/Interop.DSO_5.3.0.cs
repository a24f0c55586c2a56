/*
 * Declares COM interop interfaces over the DSO type library. Each ComImport interface binds to a
 * native interface by its Guid, and every member is an InternalCall stub with no managed body, so
 * a call goes straight through the runtime's COM marshaling to the native object. Property
 * accessors appear as get_, set_ and let_ methods that share one DispId. MarshalAs attributes fix
 * the wire types: BStr for strings, Struct for VARIANT-typed object arguments, and Interface for
 * object references. Members bind by their position in the native vtable, so the declaration order
 * inside each interface must not change.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using VBA;

namespace DSO
{
	/// <summary>
	/// A collection of Property objects that supports foreach and can be added to, removed from and
	/// cleared.
	/// </summary>
	[Guid("e8ac57ff-7127-11d2-8a35-00c04fb9898d")]
	[TypeLibType(4304)]
	[ComImport]
	public interface _Properties : global::System.Collections.IEnumerable
	{
		/// <summary>
		/// DispId -4 is the standard COM id for the new-enumerator member. The custom marshaler
		/// wraps the returned IEnumVARIANT as an IEnumerator, and new replaces
		/// IEnumerable.GetEnumerator, so foreach over the collection reaches the native enumerator.
		/// </summary>
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[TypeLibFunc(64)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		new IEnumerator GetEnumerator();

		/// <summary>
		/// Value crosses as a VARIANT, so its runtime type becomes the variant type. When DataType
		/// is omitted, -1 cast to VbVarType is sent rather than a named member. The result comes
		/// back as a Property interface.
		/// </summary>
		[DispId(1610809345)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Property Add([In][MarshalAs(UnmanagedType.Struct)] object Value, [In][Optional][MarshalAs(UnmanagedType.BStr)] string Name, [In] VbVarType DataType = (VbVarType)(-1));

		/// <summary>
		/// Index is marshaled as a VARIANT, so whatever type the caller passes is handed through
		/// unchanged for the native side to interpret.
		/// </summary>
		[DispId(1610809346)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Remove([In][MarshalAs(UnmanagedType.Struct)] object Index);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809347)]
		void Clear();
	}
	/// <summary>
	/// Gets the local and remote repository connection strings for a machine name, and sets both in
	/// one call.
	/// </summary>
	[Guid("e9f2cd38-6e8c-4070-b8f9-f196e2dc18ba")]
	[TypeLibType(4304)]
	[ComImport]
	public interface _RepositoryManager
	{
		/// <summary>
		/// sMachine is an in/out BSTR, so the call may overwrite the caller's variable. Pass a copy
		/// if the original value must be kept.
		/// </summary>
		[DispId(1610809344)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetReposositoryConnectionString([In][Out][MarshalAs(UnmanagedType.BStr)] ref string sMachine);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[DispId(1610809345)]
		string GetRemoteReposositoryConnectionString([In][Out][MarshalAs(UnmanagedType.BStr)] ref string sMachine);

		/// <summary>
		/// All three strings travel by reference in both directions, so any of them may come back
		/// changed after the call.
		/// </summary>
		[DispId(1610809346)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void UpdateRepositoryConnectionStrings([In][Out][MarshalAs(UnmanagedType.BStr)] ref string sMachine, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string sRepositoryConnectionString, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string sRemoteRepositoryConnectionString);
	}
	[Guid("e8ac57fe-7127-11d2-8a35-00c04fb9898d")]
	[TypeLibType(4304)]
	[ComImport]
	public interface _Property
	{
		/// <summary>
		/// let_ is the Let-style assignment accessor for Value. p0 is sent as a VARIANT, so the
		/// argument's runtime type decides what is stored.
		/// </summary>
		[DispId(1745027072)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void let_Value([In][MarshalAs(UnmanagedType.Struct)] object p0);
	}
	[Guid("e8ac5838-7127-11d2-8a35-00c04fb9898d")]
	[TypeLibType(4304)]
	[ComImport]
	public interface _Partition
	{
		/// <summary>
		/// Clones into TargetObject. Leaving Options out passes cloneMajorChildren.
		/// </summary>
		[DispId(1610809457)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Clone([In][MarshalAs(UnmanagedType.Interface)] _ICommon TargetObject, [In] CloneOptions Options = CloneOptions.cloneMajorChildren);

		/// <summary>
		/// AssumeInsert is optional and by reference, so a passed variable may be written back.
		/// </summary>
		[DispId(1610809459)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[TypeLibFunc(64)]
		void SaveObject([In][Out][Optional] ref bool AssumeInsert);

		/// <summary>
		/// This setter and get_Valid below share DispId 1745027174, as a property accessor pair
		/// does. The setter takes its value by reference, so the native side can write into the
		/// caller's variable.
		/// </summary>
		[DispId(1745027174)]
		[TypeLibFunc(64)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_Valid([In][Out] ref bool p0);

		[SpecialName]
		[DispId(1745027174)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[TypeLibFunc(64)]
		bool get_Valid();

		[DispId(1610809468)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[TypeLibFunc(64)]
		ValidateErrorCodes Validate();

		[DispId(1745027166)]
		[TypeLibFunc(64)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[return: MarshalAs(UnmanagedType.Interface)]
		OlapCollection get_Aggregations();

		/// <summary>
		/// The collection is passed by reference as a COM interface, so the caller's variable may
		/// refer to a different object after the call.
		/// </summary>
		[DispId(1745027166)]
		[SpecialName]
		[TypeLibFunc(64)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void set_Aggregations([In][Out][MarshalAs(UnmanagedType.Interface)] ref OlapCollection p0);

		/// <summary>
		/// LockObject and UnlockObject are separate stubs with nothing pairing them. A caller that
		/// locks has to unlock on every path, including when an exception is thrown.
		/// </summary>
		[DispId(1610809469)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void LockObject([In] OlapLockTypes LockType, [In][MarshalAs(UnmanagedType.BStr)] string LockDescription);

		[DispId(1610809470)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[TypeLibFunc(64)]
		void UnlockObject();

		[TypeLibFunc(64)]
		[SpecialName]
		[DispId(1745027156)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string get_DataSource();

		/// <summary>
		/// Like the other set_ accessors here, the BSTR goes by reference, so the caller's string
		/// may be replaced on return.
		/// </summary>
		[DispId(1745027156)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[TypeLibFunc(64)]
		[SpecialName]
		void set_DataSource([In][Out][MarshalAs(UnmanagedType.BStr)] ref string p0);

		[DispId(1745027153)]
		[TypeLibFunc(64)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[return: MarshalAs(UnmanagedType.BStr)]
		string get_FactTable();

		[DispId(1745027153)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[TypeLibFunc(64)]
		void set_FactTable([In][Out][MarshalAs(UnmanagedType.BStr)] ref string p0);

		[DispId(1745027151)]
		[TypeLibFunc(64)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[return: MarshalAs(UnmanagedType.BStr)]
		string get_Where();

		[SpecialName]
		[TypeLibFunc(64)]
		[DispId(1745027151)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void set_Where([In][Out][MarshalAs(UnmanagedType.BStr)] ref string p0);

		/// <summary>
		/// FactTableSize is a 32-bit int, and its setter below takes it by reference.
		/// </summary>
		[DispId(1745027149)]
		[TypeLibFunc(64)]
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int get_FactTableSize();

		[SpecialName]
		[DispId(1745027149)]
		[TypeLibFunc(64)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void set_FactTableSize([In][Out] ref int p0);

		[DispId(1610809481)]
		[TypeLibFunc(64)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void DeleteAggregations();

		[DispId(1610809484)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[TypeLibFunc(64)]
		void ClearCollections();

		/// <summary>
		/// ProcessOption is Optional with no default value, so a C# caller that omits it passes the
		/// enum's zero value.
		/// </summary>
		[TypeLibFunc(64)]
		[DispId(1610809486)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Process([In][Optional] ProcessTypes ProcessOption);
		/// <summary>
		/// BeginTrans, CommitTrans and Rollback take no arguments and forward directly.
		/// CommitTransEx differs from CommitTrans only by its ProcessTypes option, which is zero
		/// when omitted.
		/// </summary>
		[DispId(1610809680)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void BeginTrans();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809681)]
		void CommitTrans();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809682)]
		void Rollback();

		/// <summary>
		/// SourceName is sent as a BSTR by value and is not written back.
		/// </summary>
		[DispId(1610809683)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Merge([In][MarshalAs(UnmanagedType.BStr)] string SourceName);

		[DispId(1610809684)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Update();

		[DispId(1610809859)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void CommitTransEx([In][Optional] ProcessTypes Options);
	}
	[Guid("e8ac5814-7127-11d2-8a35-00c04fb9898d")]
	[TypeLibType(4304)]
	[ComImport]
	public interface _PartitionAnalyzer
	{
		[DispId(1610809349)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void CloseAggregationsAnalysis();

		/// <summary>
		/// OlapMode is an optional object, so a C# caller that omits it sends a missing-argument
		/// VARIANT rather than null.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809361)]
		void InitializeDesign([In][Optional][MarshalAs(UnmanagedType.Struct)] object OlapMode);

		/// <summary>
		/// agg is passed as an interface pointer. The three figures after it are in/out and are
		/// updated by the call.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809377)]
		void AddExisitingAggregation([In][MarshalAs(UnmanagedType.Interface)] _MDStore agg, [In][Out] ref double PercentageBenefit, [In][Out] ref double AccumulatedSize, [In][Out] ref int AggregationsCount);

		/// <summary>
		/// This method and AddExisitingAggregation take the same three running figures by
		/// reference. The caller can keep one set of variables across calls and read the updated
		/// values after each one. The bool result is the only value not returned through a
		/// parameter.
		/// </summary>
		[DispId(1610809378)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool NextAnalysisStep([In][Out] ref double PercentageBenefit, [In][Out] ref double AccumulatedSize, [In][Out] ref int AggregationsCount);

		/// <summary>
		/// Frequency is a double passed by value alongside the dataset name.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809381)]
		void AddGoalQuery([In][MarshalAs(UnmanagedType.BStr)] string DatasetName, [In] double Frequency);

		[DispId(1610809382)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void PrepareGoalQueries();
	}
	[TypeLibType(4304)]
	[Guid("e8ac5833-7127-11d2-8a35-00c04fb9898d")]
	[ComImport]
	public interface _PartitionDimension
	{
		/// <summary>
		/// The Valid accessor pair shares DispId 1745027141, and the setter writes through a
		/// by-reference bool.
		/// </summary>
		[SpecialName]
		[TypeLibFunc(64)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027141)]
		void set_Valid([In][Out] ref bool p0);

		[DispId(1745027141)]
		[TypeLibFunc(64)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		bool get_Valid();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[TypeLibFunc(64)]
		[DispId(1610809428)]
		ValidateErrorCodes Validate();

		[TypeLibFunc(64)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809434)]
		void ClearCollections();

		/// <summary>
		/// Options is Optional with no default value, so omitting it sends the zero value of
		/// ProcessTypes.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809615)]
		void Process([In][Optional] ProcessTypes Options);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809616)]
		void Update();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809617)]
		void LockObject([In] OlapLockTypes LockType, [In][MarshalAs(UnmanagedType.BStr)] string LockDescription);

		[DispId(1610809618)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void UnlockObject();

		/// <summary>
		/// The clone target here is a _Dimension rather than a partition dimension. Options
		/// defaults to cloneMajorChildren.
		/// </summary>
		[DispId(1610809619)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Clone([In][MarshalAs(UnmanagedType.Interface)] _Dimension TargetObject, [In] CloneOptions Options = CloneOptions.cloneMajorChildren);

	}
	[Guid("e8ac5832-7127-11d2-8a35-00c04fb9898d")]
	[TypeLibType(4304)]
	[ComImport]
	public interface _PartitionLevel
	{
		/// <summary>
		/// The Valid accessor pair shares DispId 1745027160.
		/// </summary>
		[DispId(1745027160)]
		[TypeLibFunc(64)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_Valid([In][Out] ref bool p0);

		[TypeLibFunc(64)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(1745027160)]
		bool get_Valid();

		[DispId(1610809443)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[TypeLibFunc(64)]
		ValidateErrorCodes Validate();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809445)]
		[TypeLibFunc(64)]
		void ClearCollections();
	}
	[Guid("e8ac5839-7127-11d2-8a35-00c04fb9898d")]
	[TypeLibType(4304)]
	[ComImport]
	public interface _PartitionMeasure
	{
		/// <summary>
		/// The Valid accessor pair shares DispId 1745027139, and the setter takes its bool by
		/// reference.
		/// </summary>
		[DispId(1745027139)]
		[TypeLibFunc(64)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_Valid([In][Out] ref bool p0);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[TypeLibFunc(64)]
		[DispId(1745027139)]
		[SpecialName]
		bool get_Valid();
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027137)]
		[TypeLibFunc(64)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string get_SourceField();

		/// <summary>
		/// SourceField is set through a by-reference BSTR, so the caller's string may be changed on
		/// return.
		/// </summary>
		[SpecialName]
		[DispId(1745027137)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[TypeLibFunc(64)]
		void set_SourceField([In][Out][MarshalAs(UnmanagedType.BStr)] ref string p0);

		[DispId(1610809429)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[TypeLibFunc(64)]
		void ClearCollections();
	}
	[TypeLibType(4304)]
	[Guid("e8ac580f-7127-11d2-8a35-00c04fb9898d")]
	[ComImport]
	public partial interface _Role
	{
		[DispId(1610809353)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Update();

		/// <summary>
		/// Both strings cross as BSTRs. The result is the bool the native call returns.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809354)]
		bool SetPermissions([In][MarshalAs(UnmanagedType.BStr)] string Key, [In][MarshalAs(UnmanagedType.BStr)] string PermissionExpression);

		[DispId(1610809355)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void LockObject([In] OlapLockTypes LockType, [In][MarshalAs(UnmanagedType.BStr)] string LockDescription);

		[DispId(1610809356)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void UnlockObject();

		/// <summary>
		/// The clone target is another _Role. Options defaults to cloneMajorChildren.
		/// </summary>
		[DispId(1610809357)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Clone([In][MarshalAs(UnmanagedType.Interface)] _Role TargetObject, [In] CloneOptions Options = CloneOptions.cloneMajorChildren);

	}
	[Guid("b7b6aad7-6e4c-4415-a61a-f6fc01a16e68")]
	[TypeLibType(4304)]
	[ComImport]
	public interface _RoleCommand
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027130)]
		[SpecialName]
		void set_Valid([In][Out] ref bool p0);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027130)]
		[SpecialName]
		bool get_Valid();

		/// <summary>
		/// Num is a 16-bit short, and its setter passes it by reference, so the caller's variable
		/// may be rewritten.
		/// </summary>
		[DispId(1745027126)]
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void set_Num([In][Out] ref short p0);
		[SpecialName]
		[DispId(1745027126)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		short get_Num();

		[DispId(1610809408)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ClearCollections();

		[DispId(1610809422)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Update();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809423)]
		void LockObject([In] OlapLockTypes LockType, [In][MarshalAs(UnmanagedType.BStr)] string LockDescription);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809424)]
		void UnlockObject();

		/// <summary>
		/// The clone target is a _Command, not a _RoleCommand. Options defaults to
		/// cloneMajorChildren.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809425)]
		void Clone([In][MarshalAs(UnmanagedType.Interface)] _Command TargetObject, [In] CloneOptions Options = CloneOptions.cloneMajorChildren);

	}

}
