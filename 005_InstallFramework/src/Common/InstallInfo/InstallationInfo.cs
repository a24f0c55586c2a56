/*
 * Describes, as XML-serializable data, what an install puts where. InstallationInfo holds a list
 * of TargetInfo, each keyed by an InstallTargets value and holding EntryInfo values. Serialize and
 * Deserialize turn the tree into an XML string and back with XmlSerializer. The named target
 * properties use TargetEnsure to find or create their target on first read and then cache it, so
 * reading one can add a target to Targets.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using InstallFramework.Utils;
using System.Xml.Schema;

namespace InstallFramework.Common.InstallInfo
{
	[Serializable]
	public class InstallationInfo
	{
		/// <summary>
		/// Caches for the named properties. They point at items inside Targets and are null, also
		/// right after deserializing, until their property is first read.
		/// </summary>
		private TargetInfo _ApplicationDir;
		private TargetInfo _DeskTop;
		private TargetInfo _StartMenuAllUsers;
		private TargetInfo _StartMenuCurrentUser;
		private TargetInfo _ProgramFiles;
		private TargetInfo _Registry;
		private List<TargetInfo> _Targets;

		#region Static Methods

		/// <summary>
		/// Loads XML in the form Serialize writes. The named caches stay empty and are resolved
		/// against the loaded Targets on first access.
		/// </summary>
		public static InstallationInfo Deserialize(string aXml)
		{
			using (StringReader lStringReader = new StringReader(aXml))
			{
				return (InstallationInfo)new XmlSerializer(typeof(InstallationInfo)).Deserialize(lStringReader);
			}
		}

		#endregion
	
		#region Public Methods

		/// <summary>
		/// Sums entry counts over all targets; e.g. targets with 3 and 4 entries give 7, and no
		/// targets gives 0.
		/// </summary>
		public int EntriesCountGet()
		{
			int lResult = 0;
			foreach (TargetInfo lTarget in Targets)
			{
				lResult += lTarget.Entries.Count;
			}
			return lResult;
		}
		
		/// <summary>
		/// Returns the first target with this ID, or appends a new empty one and returns it, so a
		/// second call with the same ID returns the same instance.
		/// </summary>
		public TargetInfo TargetEnsure(InstallTargets aID)
		{
			foreach (TargetInfo lItem in Targets)
			{
				if (lItem.ID == aID)
				{
					return lItem;
				}
			}
			TargetInfo lTarget = new TargetInfo(aID);
			Targets.Add(lTarget);
			return lTarget;
		}

		/// <summary>
		/// Same search as TargetEnsure, but returns null instead of adding a target when no ID
		/// matches.
		/// </summary>
		public TargetInfo TargetGet(InstallTargets aID)
		{
			foreach (TargetInfo lItem in Targets)
			{
				if (lItem.ID == aID)
				{
					return lItem;
				}
			}
			return null;
		}

		/// <summary>
		/// Writes the whole object graph to an XML string; Deserialize reads it back.
		/// </summary>
		public string Serialize()
		{
			using (StringWriter lStringWriter = new StringWriter())
			{
				new XmlSerializer(typeof(InstallationInfo)).Serialize(lStringWriter, this);
				return lStringWriter.ToString();
			}
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Resolved once through TargetEnsure and then served from the cache, as are the other
		/// named target properties.
		/// </summary>
		public TargetInfo ApplicationDir
		{
			get
			{
				return _ApplicationDir ?? (_ApplicationDir = TargetEnsure(InstallTargets.itApplicationDirectory));
			}
		}
		
		public TargetInfo DeskTop
		{
			get
			{
				return _DeskTop ?? (_DeskTop = TargetEnsure(InstallTargets.itDesktop));
			}
		}
		
		public TargetInfo ProgramFiles
		{
			get
			{
				return _ProgramFiles ?? (_ProgramFiles = TargetEnsure(InstallTargets.itProgramFiles));
			}
		}
		
		public TargetInfo Registry
		{
			get
			{
				return _Registry ?? (_Registry = TargetEnsure(InstallTargets.itRegistry));
			}
		}
		
		/// <summary>
		/// Created empty on first access, so callers and XmlSerializer never see a null list.
		/// </summary>
		public List<TargetInfo> Targets
		{
			get
			{
				return _Targets ?? (_Targets = new List<TargetInfo>());
			}
		}

		public TargetInfo StartMenuAllUsers
		{
			get
			{
				return _StartMenuAllUsers ?? (_StartMenuAllUsers = TargetEnsure(InstallTargets.itStartMenuAllUsers));
			}
		}

		public TargetInfo StartMenuCurrentUser
		{
			get
			{
				return _StartMenuCurrentUser ?? (_StartMenuCurrentUser = TargetEnsure(InstallTargets.itStartMenuCurrentUser));
			}
		}

		#endregion
	}

	#region TargetInfo

	[Serializable]
	public class TargetInfo
	{
		private List<EntryInfo> _Entries;
		private InstallTargets _ID;
		private string _Value;

		#region Public Methods

		/// <summary>
		/// Wraps the value in a new EntryInfo and appends it; duplicates and null are stored as
		/// given.
		/// </summary>
		public void Add(string aEntryValue)
		{
			Entries.Add(new EntryInfo(aEntryValue));
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Created lazily like Targets; setting it to null just makes the next read create a fresh
		/// empty list.
		/// </summary>
		public List<EntryInfo> Entries
		{
			get { return _Entries ?? (_Entries = new List<EntryInfo>()); }
			set { _Entries = value; }
		}

		public InstallTargets ID
		{
			get { return _ID; }
			set { _ID = value; }
		}

		public string Value
		{
			get { return _Value; }
			set { _Value = value; }
		}

		#endregion Public Properties

		#region Constructors

		/// <summary>
		/// XmlSerializer needs this parameterless constructor to create instances while
		/// deserializing.
		/// </summary>
		public TargetInfo()
		{ }

		public TargetInfo(InstallTargets aID) : this()
		{
			_ID = aID;
		}

		#endregion Constructors
	}
	#endregion TargetInfo

	#region EntryInfo

	[Serializable]
	public class EntryInfo
	{
		private string _Value;

		#region Public Properties

		public string Value
		{
			get { return _Value; }
			set { _Value = value; }
		}

		#endregion Public Properties

		#region Constructors

		/// <summary>
		/// Parameterless constructor for XmlSerializer, as in TargetInfo.
		/// </summary>
		public EntryInfo()
		{ }

		public EntryInfo(string aValue) : this()
		{
			_Value = aValue;
		}

		#endregion Constructors
	}

	#endregion EntryInfo
}
