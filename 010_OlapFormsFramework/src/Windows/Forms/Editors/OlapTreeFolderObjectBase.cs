/*
 * A metadata tree folder node that counts as already fetched and creates its children in a folder
 * collection. Its image index depends on the KPI flag, its ID and an expanded flag, which Expand
 * and Collapse set before returning the new index. It can be checked only when built for
 * role-restriction KPIs and marked as a KPI.
 */
using OlapFramework.Olap.Metadata;

namespace OlapFormsFramework.Windows.Forms.Editors {
	public class OlapTreeFolderObjectBase : OlapMetadataObjectBase {
		private const int IMAGE_INDEX_OFFSET = 26;

		private readonly bool _isRoleRestrictionsKPIs;

		public OlapTreeFolderObjectBase( string aID, string aCaption )
			: base( aID, aCaption ) {
			// Sets the base class's private _IsFetched field by reflection so the folder is never
			// fetched; a NullReferenceException follows if that field is absent.
			typeof( OlapMetadataObjectBase ).GetField( "_IsFetched", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic ).SetValue( this, true ); // Never need to fetch
		}

		public OlapTreeFolderObjectBase( string aID, string aCaption, bool aIsRoleRestrictionsKPIs )
			: this( aID, aCaption ) {
			_isRoleRestrictionsKPIs = aIsRoleRestrictionsKPIs;
		}

		protected override OlapMetadataCollectionBase ChildCollectionCreate() {
			return new OlapTreeFolderCollectionBase( this );
		}

		protected override string XmlNodeName {
			get {
				return "Folder";
			}
		}

		private bool _expanded;
		public int Collapse() {
			_expanded = false;
			return ImageIndex;
		}

		public int Expand() {
			_expanded = true;
			return ImageIndex;
		}

		public override bool CanCheck {
			get {
				if ( _isRoleRestrictionsKPIs )
					return _IsKPI;

				return false;
			}
		}

		public override int ImageIndex {
			get {
				// The KPI flag wins over every ID check; an expanded "Calculations" folder gives
				// 26 + 10 = 36.
				if ( this._IsKPI )
					return 30; // KPI   
				else if ( this.ID == "Calculations" )
					return IMAGE_INDEX_OFFSET + (this._expanded ? 10 : 9); // Measures Folder
				else if ( this.ID == "CalculatedSets" )
					return 52; // Named Sets Folder
				else if ( this.ID == "KPI" )
					return IMAGE_INDEX_OFFSET + (this._expanded ? 3 : 2); // KPI Folder
				else
					return IMAGE_INDEX_OFFSET + (this._expanded ? 1 : 0); // Normal Folder
			}
		}

		/// <summary>
		/// Only writable through IsKPI and false until set.
		/// </summary>
		private bool _IsKPI;
		public bool IsKPI {
			set {
				this._IsKPI = value;
			}
		}
	}
}
