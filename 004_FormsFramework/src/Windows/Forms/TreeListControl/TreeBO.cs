/*
 * Holds one tree node's caption, checked state, ID and tag, plus a child list of the same type
 * that TreeBC hands to the tree. Every constructor that takes arguments funnels into the
 * four-argument one, filling in the ID and tag when they are not given.
 */
namespace FormsFramework.Windows.Forms.TreeListControl {
    public class TreeBO {

        #region Constructors

        public TreeBO() { }
        /// <summary>
        /// With a caption only, the caption doubles as the ID and the tag is null: ("Apples", true)
        /// gives ID "Apples".
        /// </summary>
        public TreeBO(string aCaption, bool aChecked) : this(aCaption, aChecked, aCaption, null) { }
        /// <summary>
        /// Wraps any object: ToString gives the caption, GetHashCode the ID, and the object itself
        /// becomes the tag; a null item throws.
        /// </summary>
        public TreeBO(object aItem, bool aChecked) : this(aItem.ToString(), aChecked, aItem.GetHashCode(), aItem) { }
        public TreeBO(string aCaption, bool aChecked, object aTag) : this(aCaption, aChecked, aCaption, aTag) { }
        public TreeBO(string aCaption, bool aChecked, object aID, object aTag) {
            this.caption = aCaption;
            this.isChecked = aChecked;
            this.id = aID;
            this.tag = aTag;
        }

        #endregion

        #region ChildAppend

        /// <summary>
        /// Returns the appended child so further children can be added to it in turn.
        /// </summary>
        public TreeBO ChildAppend(object aItem, bool aChecked) { return ChildAppend(new TreeBO(aItem, aChecked)); }
        public TreeBO ChildAppend(TreeBO aItem) {
            Items.Add(aItem);
            return aItem;
        }

        #endregion

        #region Properties

        public string Caption { get { return this.caption; } set { this.caption = value; } }
        public bool Checked { get { return this.isChecked; } set { this.isChecked = value; } }
        public object ID { get { return this.id; } set { this.id = value; } }
        public object Tag { get { return this.tag; } set { this.tag = value; } }
        /// <summary>
        /// These names match the columns built by AdvancedTreeList and the captions TreeBC switches
        /// on.
        /// </summary>
        public const string FIELD_CAPTION = @"Caption";
        public const string FIELD_CHECKED = @"Checked";
        public const string FIELD_ID = @"ID";
        /// <summary>
        /// The child list is created lazily on first access; assigning null makes the next read
        /// create a fresh empty list.
        /// </summary>
        public TreeBC Items { get { return this.items ?? (this.items = new TreeBC()); } set { this.items = value; } }

        #endregion

        #region Fields

        private string caption;
        private bool isChecked;
        private object id;
        private object tag;
        private TreeBC items;

        #endregion
    }
}
