#pragma warning disable 1591

namespace DSO
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// A ComImport interface with no InterfaceType attribute is treated as dual, so the order in
    /// which members are declared fixes their vtable slots. Keep every member of this and the
    /// following interfaces in its written order, because moving, removing or inserting one makes
    /// early-bound calls reach the wrong slot.
    /// </summary>
    [TypeLibType(((short)(4304)))]
    [Guid("E8AC582F-7127-11D2-8A35-00C04FB9898D")]
    [ComImport()]
    public interface _CubeCommand
    {

        /// <summary>
        /// set_Valid and get_Valid share DispId 1745027118, which is how IDispatch callers see them
        /// as one property. The setter's bool is marshalled [In, Out] by ref, so the COM side can
        /// write a value back into the caller's variable.
        /// </summary>
        [DispId(1745027118)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_Valid([In, Out] ref bool p0);

        [DispId(1745027118)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool get_Valid();

        /// <summary>
        /// The Num pair uses short, so values are limited to the 16-bit range of -32768 to 32767.
        /// </summary>
        [DispId(1745027114)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_Num([In, Out] ref short p0);

        [DispId(1745027114)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        short get_Num();

        /// <summary>
        /// ClearCollections takes no arguments and returns nothing, so any failure reaches the
        /// caller only as a COM exception.
        /// </summary>
        [DispId(1610809406)]
        [TypeLibFunc(((short)(64)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ClearCollections();

        /// <summary>
        /// Update has no parameters and no return value; any result is observable only through the
        /// object's other members or an exception.
        /// </summary>
        [DispId(1610809471)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Update();

        /// <summary>
        /// The lock type travels as the OlapLockTypes enum value, and the description is marshalled
        /// as a BSTR. Nothing in these declarations pairs LockObject with UnlockObject, so a caller
        /// that locks must arrange the release itself.
        /// </summary>
        [DispId(1610809472)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void LockObject(
                    [In]
                    OlapLockTypes LockType, 
                    [In][MarshalAs(UnmanagedType.BStr)]
                    string LockDescription);

        [DispId(1610809473)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void UnlockObject();

        /// <summary>
        /// The target is passed as a COM interface pointer of type _Command. Options defaults to
        /// cloneMajorChildren, and that default is compiled into each call site, so changing it
        /// here affects only callers that are recompiled.
        /// </summary>
        [DispId(1610809474)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Clone(
                    [In][MarshalAs(UnmanagedType.Interface)]
                    _Command TargetObject, 
                    [In]
                    CloneOptions Options = CloneOptions.cloneMajorChildren);
    }
    
    /// <summary>
    /// Unlike the surrounding interfaces, _CubeDimension declares get_Num before set_Num. That
    /// order is part of its slot layout and must stay as written.
    /// </summary>
    [TypeLibType(((short)(4304)))]
    [Guid("E8AC582C-7127-11D2-8A35-00C04FB9898D")]
    [ComImport()]
    public interface _CubeDimension
    {

        [DispId(1745027143)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_Valid([In, Out] ref bool p0);

        [DispId(1745027143)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool get_Valid();

        /// <summary>
        /// This getter shares DispId 1745027133 with the setter below, so both address the same Num
        /// property.
        /// </summary>
        [DispId(1745027133)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        short get_Num();

        [DispId(1745027133)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_Num([In, Out] ref short p0);

        [DispId(1610809436)]
        [TypeLibFunc(((short)(64)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ClearCollections();

        /// <summary>
        /// Options is marked Optional without a default value, so C# callers may leave it out and
        /// the compiler then supplies a value in its place.
        /// </summary>
        [DispId(1610809616)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Process([In, Optional] ProcessTypes Options);

        [DispId(1610809617)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Update();

        [DispId(1610809618)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void LockObject(
                    [In]
                    OlapLockTypes LockType, 
                    [In][MarshalAs(UnmanagedType.BStr)]
                    string LockDescription);

        [DispId(1610809619)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void UnlockObject();

        /// <summary>
        /// Clone here targets a _Dimension rather than a _Command; the target type differs per
        /// interface, so cloning between unrelated kinds is rejected at compile time.
        /// </summary>
        [DispId(1610809620)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Clone(
                    [In][MarshalAs(UnmanagedType.Interface)]
                    _Dimension TargetObject, 
                    [In]
                    CloneOptions Options = CloneOptions.cloneMajorChildren);
    }
    
    /// <summary>
    /// _CubeGroup follows the same Valid/Num/lock/clone shape as its siblings and adds
    /// SetPermissions.
    /// </summary>
    [TypeLibType(((short)(4304)))]
    [Guid("E8AC582E-7127-11D2-8A35-00C04FB9898D")]
    [ComImport()]
    public interface _CubeGroup
    {

        [DispId(1745027121)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_Valid([In, Out] ref bool p0);

        [DispId(1745027121)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool get_Valid();

        [DispId(1745027117)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_Num([In, Out] ref short p0);

        [DispId(1745027117)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        short get_Num();

        [DispId(1610809413)]
        [TypeLibFunc(((short)(64)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ClearCollections();

        /// <summary>
        /// Both strings are marshalled as BSTRs, and the bool result is whatever the COM method
        /// reports. A COM failure surfaces as an exception rather than as false.
        /// </summary>
        [DispId(1610809461)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool SetPermissions(
                    [In][MarshalAs(UnmanagedType.BStr)]
                    string Key, 
                    [In][MarshalAs(UnmanagedType.BStr)]
                    string Rights);

        [DispId(1610809561)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Update();

        [DispId(1610809562)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void LockObject(
                    [In]
                    OlapLockTypes LockType, 
                    [In][MarshalAs(UnmanagedType.BStr)]
                    string LockDescription);

        [DispId(1610809563)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void UnlockObject();

        /// <summary>
        /// The clone target for this interface is a _Role.
        /// </summary>
        [DispId(1610809564)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Clone(
                    [In][MarshalAs(UnmanagedType.Interface)]
                    _Role TargetObject, 
                    [In]
                    CloneOptions Options = CloneOptions.cloneMajorChildren);
    }
    
    /// <summary>
    /// _CubeLevel exposes neither Num nor the Update, lock and Clone members. It adds Validate and
    /// the UniqueItems property instead.
    /// </summary>
    [TypeLibType(((short)(4304)))]
    [Guid("E8AC582B-7127-11D2-8A35-00C04FB9898D")]
    [ComImport()]
    public interface _CubeLevel
    {

        /// <summary>
        /// Validate returns its outcome as a ValidateErrorCodes value instead of a bool, so callers
        /// compare against that enum's members.
        /// </summary>
        [DispId(1610809443)]
        [TypeLibFunc(((short)(64)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        ValidateErrorCodes Validate();

        /// <summary>
        /// The UniqueItems setter comes before the Valid pair, while its getter sits after it under
        /// the same DispId 1745027161. This split placement is part of the slot order and must not
        /// be tidied into adjacent methods.
        /// </summary>
        [DispId(1745027161)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_UniqueItems([In, Out] ref bool p0);

        [DispId(1745027152)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_Valid([In, Out] ref bool p0);

        [DispId(1745027152)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool get_Valid();

        [DispId(1745027161)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool get_UniqueItems();

        [DispId(1610809445)]
        [TypeLibFunc(((short)(64)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ClearCollections();
    }
    
    /// <summary>
    /// _CubeMeasure declares each getter before its setter, the reverse of most interfaces here,
    /// and that order must be kept.
    /// </summary>
    [TypeLibType(((short)(4304)))]
    [Guid("E8AC5830-7127-11D2-8A35-00C04FB9898D")]
    [ComImport()]
    public interface _CubeMeasure
    {

        [DispId(1745027150)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool get_Valid();

        [DispId(1745027150)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_Valid([In, Out] ref bool p0);

        /// <summary>
        /// The return value is marshalled from a BSTR into a managed string, so the caller receives
        /// a managed copy of the text.
        /// </summary>
        [DispId(1745027145)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_SourceField();

        /// <summary>
        /// The setter passes the string by ref as an in/out BSTR, so the string in the caller's
        /// variable can be replaced after the call.
        /// </summary>
        [DispId(1745027145)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_SourceField([In, Out, MarshalAs(UnmanagedType.BStr)] ref string p0);

        [DispId(1745027144)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_AggregationColumn();

        [DispId(1745027144)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_AggregationColumn([In, Out, MarshalAs(UnmanagedType.BStr)] ref string p0);

        /// <summary>
        /// ColumnType is carried as a short with no enum, so callers pass the raw 16-bit code.
        /// </summary>
        [DispId(1745027143)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        short get_ColumnType();

        [DispId(1745027143)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_ColumnType([In, Out] ref short p0);

        /// <summary>
        /// Num here uses DispId 1745027136, a different number from Num on the other interfaces,
        /// because DispIds only need to be unique within one interface.
        /// </summary>
        [DispId(1745027136)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        short get_Num();

        [DispId(1745027136)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_Num([In, Out] ref short p0);

        [DispId(1610809433)]
        [TypeLibFunc(((short)(64)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ClearCollections();
    }
    
    /// <summary>
    /// _DBCommand and _DBGroup take an _ICommon as their Clone target and add SaveObject and
    /// editing members.
    /// </summary>
    [TypeLibType(((short)(4304)))]
    [Guid("E8AC5856-7127-11D2-8A35-00C04FB9898D")]
    [ComImport()]
    public interface _DBCommand
    {

        /// <summary>
        /// The same cloneMajorChildren default applies here, and _ICommon is marshalled as a COM
        /// interface pointer.
        /// </summary>
        [DispId(1610809393)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Clone(
                    [In][MarshalAs(UnmanagedType.Interface)]
                    _ICommon TargetObject, 
                    [In]
                    CloneOptions Options = CloneOptions.cloneMajorChildren);

        /// <summary>
        /// AssumeInsert is an optional bool passed by ref and marshalled in and out, so the COM
        /// side can change the caller's value.
        /// </summary>
        [DispId(1610809397)]
        [TypeLibFunc(((short)(64)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SaveObject([In, Out, Optional] ref bool AssumeInsert);

        [DispId(1745027109)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_Valid([In, Out] ref bool p0);

        [DispId(1745027109)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool get_Valid();

        [DispId(1745027106)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_Num([In, Out] ref short p0);

        [DispId(1745027106)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        short get_Num();

        /// <summary>
        /// Edit takes no arguments and returns nothing; it is declared between get_Num and
        /// EditNewChild, and that position is part of the slot layout.
        /// </summary>
        [DispId(1610809399)]
        [TypeLibFunc(((short)(64)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Edit();

        /// <summary>
        /// obj is marshalled as an IDispatch pointer by ref, so the callee may replace the object
        /// reference the caller holds. Passing a managed object that is not COM-visible would fail
        /// during marshalling.
        /// </summary>
        [DispId(1610809400)]
        [TypeLibFunc(((short)(64)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void EditNewChild([In, Out, MarshalAs(UnmanagedType.IDispatch)] ref object obj);

        [DispId(1610809402)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void LockObject(
                    [In]
                    OlapLockTypes LockType, 
                    [In][MarshalAs(UnmanagedType.BStr)]
                    string LockDescription);

        [DispId(1610809403)]
        [TypeLibFunc(((short)(64)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void UnlockObject();

        /// <summary>
        /// DispId 1610809406 also names ClearCollections on _CubeCommand and LockObject on
        /// _DBGroup. This reuse is allowed because each interface resolves its DispIds separately.
        /// </summary>
        [DispId(1610809406)]
        [TypeLibFunc(((short)(64)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ClearCollections();

        [DispId(1610809466)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Update();
    }
    
    /// <summary>
    /// _DBGroup mirrors _DBCommand's Clone, SaveObject, Valid, Num and lock members, but it omits
    /// Edit and EditNewChild and adds SetPermissions.
    /// </summary>
    [TypeLibType(((short)(4304)))]
    [Guid("E8AC582D-7127-11D2-8A35-00C04FB9898D")]
    [ComImport()]
    public interface _DBGroup
    {

        [DispId(1610809400)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Clone(
                    [In][MarshalAs(UnmanagedType.Interface)]
                    _ICommon TargetObject, 
                    [In]
                    CloneOptions Options = CloneOptions.cloneMajorChildren);

        [DispId(1610809403)]
        [TypeLibFunc(((short)(64)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SaveObject([In, Out, Optional] ref bool AssumeInsert);

        [DispId(1745027119)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_Valid([In, Out] ref bool p0);

        [DispId(1745027119)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool get_Valid();

        [DispId(1745027115)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_Num([In, Out] ref short p0);

        [DispId(1745027115)]
        [TypeLibFunc(((short)(64)))]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        short get_Num();

        [DispId(1610809406)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void LockObject(
                    [In]
                    OlapLockTypes LockType, 
                    [In][MarshalAs(UnmanagedType.BStr)]
                    string LockDescription);

        [DispId(1610809407)]
        [TypeLibFunc(((short)(64)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void UnlockObject();

        [DispId(1610809410)]
        [TypeLibFunc(((short)(64)))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ClearCollections();

        /// <summary>
        /// This is the same shape as SetPermissions on _CubeGroup, but its second string is named
        /// PermissionExpression. Both strings are BSTRs and the bool comes from the COM side.
        /// </summary>
        [DispId(1610809486)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool SetPermissions(
                    [In][MarshalAs(UnmanagedType.BStr)]
                    string Key, 
                    [In][MarshalAs(UnmanagedType.BStr)]
                    string PermissionExpression);

        /// <summary>
        /// Update is the last slot of _DBGroup, so any member added after it would occupy a new
        /// slot at the end.
        /// </summary>
        [DispId(1610809506)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Update();
    }
}
#pragma warning restore 1591
