using System;
using System.Collections;
using System.Collections.Generic;

namespace OlapFramework.Olap.DataPortal.Parameters
{
	/// <summary>
	/// Defines object used for getting ancestors data.
	/// </summary>
	[Serializable]
	public class OlapDataPortalParameterAncestors : OlapDataPortalParameterBase
	{
		#region _Cube
		private string _Cube;
		#endregion
		#region _Hierarchy
		private string _Hierarchy;
		#endregion
		#region _Level
		private string _Level;
		#endregion
		#region _MemberInfoCollection
		/// <summary>
		/// Held as an untyped collection; element types are not checked here.
		/// </summary>
		private ICollection _MemberInfoCollection;
		#endregion
		#region _ReturnCaptions
		/// <summary>
		/// True returns captions, false returns values.
		/// </summary>
		private bool _ReturnCaptions;
		#endregion

		#region Constructors

		/// <summary>
		/// Constructs a new <see cref="OlapDataPortalParameterAncestors"/> instance.
		/// </summary>
		public OlapDataPortalParameterAncestors() : base()
		{
		}

		#region OlapDataPortalParameterAncestors

		/// <summary>
		/// Constructs a new <see cref="OlapDataPortalParameterAncestors"/>.
		/// </summary>
		/// <param name="aConnectionInfo">The connection info.</param>
		/// <param name="aDatabase">The database.</param>
		/// <param name="aCube">Thecube.</param>
		/// <param name="aHierarchy">The hierarchy unique name.</param>
		/// <param name="aLevel">The level unique name.</param>
		/// <param name="aMemberInfoCollection">List of <see cref="MemberInfo"/>.</param>
		/// <param name="aReturnCaptions">Return caption or value.</param>
		public OlapDataPortalParameterAncestors(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, string aHierarchy, string aLevel, ICollection aMemberInfoCollection, bool aReturnCaptions)
			: base(aConnectionInfo, aDatabase)
		{
			// The member collection is stored by reference, so later changes the caller makes to
			// it show up in this request.
			this._Cube = aCube;
			this._Hierarchy = aHierarchy;
			this._Level = aLevel;
			this._MemberInfoCollection = aMemberInfoCollection;
			this._ReturnCaptions = aReturnCaptions;
		}

		#endregion
		#region OlapDataPortalParameterAncestors

		/// <summary>
		/// Constructs a new <see cref="OlapDataPortalParameterAncestors"/>.
		/// </summary>
		/// <param name="aConnectionInfo">The connection info.</param>
		/// <param name="aDatabase">The database.</param>
		/// <param name="aCube">Thecube.</param>
		/// <param name="aMemberInfoCollection">List of <see cref="MemberInfo"/>.</param>
		/// <param name="aReturnCaptions">Return caption or value.</param>
		public OlapDataPortalParameterAncestors(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, ICollection aMemberInfoCollection, bool aReturnCaptions)
			: base(aConnectionInfo, aDatabase)
		{
			// This overload leaves Hierarchy and Level null.
			this._Cube = aCube;
			this._MemberInfoCollection = aMemberInfoCollection;
			this._ReturnCaptions = aReturnCaptions;
		}

		#endregion

		#endregion
		#region Properties

		/// <summary>
		/// Gets the cube name.
		/// </summary>
		public string Cube
		{
			// The properties have no setters, so values come only from a constructor. The
			// parameterless one leaves every field null or false.
			get
			{
				return _Cube;
			}
		}

		/// <summary>
		/// Gets the hierarchy unique name.
		/// </summary>
		public string Hierarchy
		{
			get
			{
				return _Hierarchy;
			}
		}

		/// <summary>
		/// Gets the level unique name.
		/// </summary>
		public string Level
		{
			get
			{
				return _Level;
			}
		}

		/// <summary>
		/// Gets the list of <see cref="MemberInfo"/>
		/// </summary>
		public ICollection MemberInfoCollection
		{
			get
			{
				return _MemberInfoCollection;
			}
		}

		/// <summary>
		/// Gets return caption or value.<br/>
		/// Return caption <see cref="bool"/> <b>true</b>.<br/>
		/// Return value <see cref="bool"/> <b>false</b>.<br/>
		/// </summary>
		public bool ReturnCaptions
		{
			get
			{
				return _ReturnCaptions;
			}
		}

		#endregion
	}
}
