using System;
using System.Runtime.InteropServices;
using Microsoft.AnalysisServices;
namespace Microsoft.AnalysisServices {
	/// <summary>
	/// Represents a User Defined Groups Binding object
	/// </summary>
	[Guid("219486F2-3440-4943-A30E-059DF7CD50CB")]
	public sealed class UserDefinedGroupBinding : Binding {
		string attributeID = null;
		/// <summary>
		/// Never replaced, since Groups has no setter; XmlSerializer fills this instance when
		/// reading.
		/// </summary>
		GroupCollection groups = new GroupCollection();
		/// <summary>
		/// Instantiates new UserDefinedGroupBinding object
		/// </summary>
		public UserDefinedGroupBinding() {}
		/// <summary>
		/// Creates a copy of this object.
		/// </summary>
		/// <returns></returns>
		public override Binding Clone() {
			return (CopyTo(new UserDefinedGroupBinding()));
		}
		public UserDefinedGroupBinding CopyTo(UserDefinedGroupBinding obj) {
			base.CopyTo(obj);
			obj.AttributeID = this.AttributeID;
			// Copied into the target's own collection because Groups cannot be assigned.
			this.Groups.CopyTo(obj.Groups);
			return obj;
		}

		/// <summary>
		/// [ID/Name] of Attribute affected by this User Defined Group definition.
		/// </summary>
		[System.Xml.Serialization.XmlElement(IsNullable=false)]
		public string AttributeID {
			get {return attributeID;}
			// Stored through Utils.Trim, so the getter may not return the exact string assigned.
			set {attributeID = Utils.Trim(value);}
		}
		/// <summary>
		/// Collection of user defined group objects
		/// </summary>
		[System.Xml.Serialization.XmlArray]
		[System.Xml.Serialization.XmlArrayItem("Group", typeof(Group))]
		public GroupCollection Groups {
			get {return groups;}
		}
	}
}
