/*
 * Builds and configures DevExpress editors for a business object property, driven by a column
 * description. EditorGet creates a standalone editor and InstanceGet creates a repository item
 * (for example, for a grid column), each picking a class from the column's EditorType. Both then
 * pass the editor settings to Initialize, which applies per-editor setup such as lookup items,
 * check states and spin ranges. After that it applies the steps common to all editors: max length,
 * display and edit format, alignment and read-only state. Lookup-based editors call the optional
 * EventHandlerLookupPrepare callback before binding, so the caller can act on the lookup source.
 */
using System.Drawing;
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

using FormsFramework.Common.Actions;
using FormsFramework.Common.EventArguments;
using FormsFramework.Windows.Forms.DMC.Configuration.Description;
using FormsFramework.Windows.Forms.Editors;

using FrameworkBase;

using FrameworkBase.Business;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Utils;
using FormsFramework.Common;
using System.ComponentModel;

namespace FormsFramework.Windows.Forms.RepositoryItems
{
    /// <summary>
    /// Class representing a business object editor control.
    /// </summary>
    public abstract class RIBusinessObject : RepositoryItem
    {
        #region Fields

        /// <summary>
        /// Default text length for int properties that have no MaxLength attribute, so an int
        /// column gets MaxLength 10 on text-based items.
        /// </summary>
        private const int TYPE_INT_DEFAULT_MAX_LENGTH      = 10;
        /// <summary>
        /// Zero means no limit, so MaxLengthGet reports false for DateTime properties and leaves
        /// MaxLength unchanged.
        /// </summary>
        private const int TYPE_DATETIME_DEFAULT_MAX_LENGTH = 0;

        /// <summary>
        /// Check-state pictures shared by all instances, used only when a check box is bound to an
        /// enum property.
        /// </summary>
        private static readonly Image _checked;
        private static readonly Image _grayed;
        private static readonly Image _unchecked;

        #endregion 

        #region Constructors

        /// <summary>
        /// Runs once before the first use of the class and loads the three images from embedded
        /// resources of this assembly. Each resource name is the default namespace suffix read from
        /// the assembly attribute plus a fixed path.
        /// </summary>
        static RIBusinessObject() 
        {
            System.Reflection.Assembly assembly                   = System.Reflection.Assembly.GetExecutingAssembly();
            FrameworkBase.Business.Attributes.DefaultNamespaceAttribute namespaceAttribute = FrameworkBase.Utils.SystemUtils.DefaultNamespaceAttributeGet(assembly);

            _checked = Image.FromStream(assembly.GetManifestResourceStream(namespaceAttribute.DefaultNamespaceSufix + "Windows.Forms.RepositoryItems.Images.Checked.png"));
            _grayed = Image.FromStream(assembly.GetManifestResourceStream(namespaceAttribute.DefaultNamespaceSufix + "Windows.Forms.RepositoryItems.Images.Grayed.png"));
            _unchecked = Image.FromStream(assembly.GetManifestResourceStream(namespaceAttribute.DefaultNamespaceSufix + "Windows.Forms.RepositoryItems.Images.Unchecked.png"));
        }

        /// <summary>
        /// RIBusinessObject class constructor.
        /// </summary>
        protected RIBusinessObject() {}

        #endregion

        #region Methods

        /// <summary>
        /// Resolves the lookup type name, or the property's own type when the name is empty, and
        /// returns a new instance if it derives from the framework's business collection type. It
        /// returns null when the type cannot be found or is not a collection.
        /// </summary>
        private static DataPortableBusinessCollection BusinessCollectionGet(string aLookupType, PropertyInfo aPropertyInfo)
        {
            Type type;
            type = !(aLookupType == string.Empty) ? Type.GetType(aLookupType) : aPropertyInfo.PropertyType;

            if ((type != null) && (type.IsSubclassOf(FrameworkBaseDefs.TYPE_BUSINESS_COLLECTION)))
                return (DataPortableBusinessCollection)Activator.CreateInstance(type);

            return null;
        }

        /// <summary>
        /// Returns False only when the property carries exactly one AllowNull attribute with
        /// IsAllowed false. Any other case returns True, including when there is no attribute.
        /// </summary>
        private static DefaultBoolean AllowNullCheck(PropertyInfo aPropertyInfo)
        {
            object[] attributes = aPropertyInfo.GetCustomAttributes(FrameworkBaseDefs.TYPE_ALLOW_NULL_ATTRIBUTE, false);

            if (attributes.Length == 1)
                if (!((AllowNullAttribute)attributes[0]).IsAllowed)
                    return DefaultBoolean.False;

            return DefaultBoolean.True;
        }

        /// <summary>
        /// Per-type fallback used by MaxLengthGet: 10 for int, and 0 (no limit) for DateTime and
        /// every other type.
        /// </summary>
        private static int DefaultMaxLenForDataTypeGet(PropertyInfo aPropertyInfo) 
        {
            if (aPropertyInfo.PropertyType.Equals(FrameworkBaseDefs.TYPE_INT))
                return RIBusinessObject.TYPE_INT_DEFAULT_MAX_LENGTH;

            if (aPropertyInfo.PropertyType.Equals(FrameworkBaseDefs.TYPE_DATETIME))
                return RIBusinessObject.TYPE_DATETIME_DEFAULT_MAX_LENGTH;

            return 0;
        }

        /// <summary>
        /// Shared setup for both factory methods. The casts in each case expect aRepositoryItem to
        /// be the class created for the same EditorType; any other class fails the cast. Editor
        /// types with no case here (Edit, Memo, Time, Color, FilePicker) get only the common steps
        /// after the switch.
        /// </summary>
        private static RepositoryItem Initialize(
            RepositoryItem aRepositoryItem, 
            PropertyInfo aPropertyInfo, 
            ColumnDescriptionBase aColumnDescription, 
            ActionCollection aActions, 
            Assembly aResourceAssembly,
            EventHandlerLookupPrepare aEventLookupPrepare, 
            bool aIsNew)
        {
            EditorType editorType = aColumnDescription.Editor;

            switch (editorType)
            {
                case EditorType.CheckBox:
                    #region Parametrizacao CheckEdit

                    RepositoryItemCheckEdit tempCheckEdit      = (RepositoryItemCheckEdit)aRepositoryItem;
                    tempCheckEdit.AllowFocused = false;
                    tempCheckEdit.FullFocusRect = false;

                    // ThreeState properties map the three check states directly onto ThreeState
                    // values.
                    if (aPropertyInfo.PropertyType == FrameworkBaseDefs.TYPE_THREESTATE)
                    {
                        tempCheckEdit.AllowGrayed = true;
                        tempCheckEdit.ValueChecked = ThreeState.tsTrue;
                        tempCheckEdit.ValueUnchecked = ThreeState.tsFalse;
                        tempCheckEdit.ValueGrayed = ThreeState.tsNull;
                    }
                    else
                        if (aPropertyInfo.PropertyType.IsEnum)
                        {
                            tempCheckEdit.AllowGrayed = true;
                            tempCheckEdit.CheckStyle  = CheckStyles.UserDefined;
                            string[] states = Enum.GetNames(aPropertyInfo.PropertyType);
                            tempCheckEdit.ValueGrayed        = Enum.Parse(aPropertyInfo.PropertyType, states[0]);
                            tempCheckEdit.PictureGrayed      = _grayed;
                            tempCheckEdit.ValueChecked       = Enum.Parse(aPropertyInfo.PropertyType, states[1]);
                            tempCheckEdit.PictureChecked     = _checked;
                            tempCheckEdit.ValueUnchecked     = Enum.Parse(aPropertyInfo.PropertyType, states[2]);
                            tempCheckEdit.PictureUnchecked   = _unchecked;
                        }
                        else
                        {
                            // Any other property type is treated as a plain bool with no grayed
                            // state.
                            tempCheckEdit.AllowGrayed        = false; 
                            tempCheckEdit.ValueChecked       = true;
                            tempCheckEdit.ValueUnchecked     = false;
                            tempCheckEdit.ValueGrayed        = null;
                        }
                
                    break;

                    #endregion
                case EditorType.ButtonEdit:
                    #region Parametrizacao ButtonEdit

                    RepositoryItemButtonEdit tempButtonEdit = (RepositoryItemButtonEdit)aRepositoryItem;
                    // Registers the column's action in the caller's collection, wrapping the
                    // button edit so the action can work on this editor.
                    aActions.Add(new FormsFramework.Common.Actions.Action(aColumnDescription.Action, new ActionItemRIButtonEdit(tempButtonEdit)));
                    break;

                    #endregion
                case EditorType.Calendar:
                    #region Parametrizacao Calendar

                    RepositoryItemDateEdit tempCalendarEdit      = (RepositoryItemDateEdit)aRepositoryItem;
                    // Maps the framework's null-date value to the editor's empty state.
                    tempCalendarEdit.NullDate = FrameworkBaseDefs.BC_DATETIME_PROPERTY_VALUE_NULL;
                    break;

                    #endregion
                case EditorType.ComboBox:
                    #region Parametrizacao ComboBox

                    RIAdvancedComboBox tempComboBox      = (RIAdvancedComboBox)aRepositoryItem;
                    tempComboBox.AllowNullInput = AllowNullCheck(aPropertyInfo);
                    Type tempPropertyType = aPropertyInfo.PropertyType;

                    // Items come from one source, checked in priority order. A lookup field means
                    // a business collection. Otherwise a lookup type means a dictionary data
                    // source. Otherwise an enum property means its values. If none of these apply,
                    // the list stays empty.
                    if (aColumnDescription.LookupField.Length > 0)
                    {
                        tempComboBox.Items.BeginUpdate();

                        // The collection comes from the lookup type, or from the property type
                        // when no lookup type is given.
                        DataPortableBusinessCollection collection = BusinessCollectionGet(aColumnDescription.LookupType, aPropertyInfo);

                        // The callback runs before the collection is read, so whatever it does to
                        // the collection shows up in the items.
                        if (aEventLookupPrepare != null) aEventLookupPrepare(new EventArgsLookupPrepare(aIsNew, collection));

                        PropertyInfo temp = collection.ItemType.GetProperty(aColumnDescription.LookupField);

                        // Each item shows the lookup field's value as its text, which is cast to
                        // string, and stores the object's ID as its value.
                        foreach (DataPortableBusinessObject item in collection.Values)
                            tempComboBox.Items.Add(new ImageComboBoxItem((string)temp.GetValue(item, null), item.ID));

                        // Sorting is set before EndUpdate, so it takes effect when the batched
                        // update ends.
                        tempComboBox.Sorted = aColumnDescription.Sorted;

                        tempComboBox.Items.EndUpdate();
                    }
                    else
                        if (!string.IsNullOrEmpty(aColumnDescription.LookupType))
                        {
                            // The lookup type must create an object that implements IDictionary.
                            // The callback gets the data source before DataBind reads it.
                            tempComboBox.DataSource = (IDictionary)Activator.CreateInstance(Type.GetType(aColumnDescription.LookupType));

                            if (aEventLookupPrepare != null) aEventLookupPrepare(new EventArgsLookupPrepare(aIsNew, tempComboBox.DataSource));

                            tempComboBox.DataBind();
                        }
                        else
                            if (tempPropertyType.IsEnum)
                            {
                                tempComboBox.Items.BeginUpdate();

                                // Enum values keep the value itself as the item value, and the
                                // display text comes from the resource lookup for that value.
                                foreach (ValueType item in Enum.GetValues(tempPropertyType))
                                    tempComboBox.Items.Add(new ImageComboBoxItem(ResourceUtils.StringGet(item), item));

                                tempComboBox.Items.EndUpdate();
                            }
                    // Applies to every ComboBox source, so the user can only pick from the list
                    // and cannot type.
                    tempComboBox.TextEditStyle = TextEditStyles.DisableTextEditor;
                    break;

                    #endregion
                case EditorType.ComboBoxEditable:
                    #region Parametrizacao ComboBoxEditable

                    // Unlike ComboBox, this case always needs LookupType, because it builds the
                    // IDictionary source with no fallback.
                    RIAdvancedComboBoxEdit tempComboBoxEdit1 = (RIAdvancedComboBoxEdit)aRepositoryItem;
                    tempComboBoxEdit1.AllowNullInput = AllowNullCheck(aPropertyInfo);
                    tempComboBoxEdit1.DataSource     = (IDictionary)Activator.CreateInstance(Type.GetType(aColumnDescription.LookupType));

                    if (aEventLookupPrepare != null) aEventLookupPrepare(new EventArgsLookupPrepare(aIsNew, tempComboBoxEdit1.DataSource));

                    tempComboBoxEdit1.DataBind();
                    break;

                    #endregion
                case EditorType.ComboBoxTree:
                    #region Parametrizacao ComboBoxTree

                    // The tree combo gets the resource assembly and configuration file before its
                    // data source. The lookup field becomes its DataMember, and DataBind runs
                    // after the callback.
                    RIAdvancedComboBoxTree tempComboBoxTree = (RIAdvancedComboBoxTree)aRepositoryItem;
                    tempComboBoxTree.AllowNullInput = AllowNullCheck(aPropertyInfo);
                    tempComboBoxTree.ResourceAssembly = aResourceAssembly;
                    tempComboBoxTree.ConfigurationFile = aColumnDescription.LookupFile;
                    tempComboBoxTree.DataMember  = aColumnDescription.LookupField;
                    tempComboBoxTree.DataSource = BusinessCollectionGet(aColumnDescription.LookupType, aPropertyInfo);

                    if (aEventLookupPrepare != null) 
                        aEventLookupPrepare(new EventArgsLookupPrepare(aIsNew, tempComboBoxTree.DataSource));

                    tempComboBoxTree.DataBind();
                    break;

                    #endregion
                case EditorType.MemoEx:
                    #region Parametrizacao MemoEx

                    RepositoryItemMemoExEdit tempMemo    = (RepositoryItemMemoExEdit)aRepositoryItem;
                    // Both scroll bars with no word wrap, so long lines scroll sideways instead of
                    // wrapping.
                    tempMemo.ScrollBars               = ScrollBars.Both;
                    tempMemo.WordWrap                 = false;
                    break;

                    #endregion
                case EditorType.Password:
                    #region Parametrizacao Password

                    RepositoryItemTextEdit tempPassword   = (RepositoryItemTextEdit)aRepositoryItem;
                    tempPassword.PasswordChar          = '*';
                    break;

                    #endregion
                case EditorType.RadioGroup:
                    #region Parametrizacao RadioGroup

                    RepositoryItemRadioGroup tempRadioGroup   = (RepositoryItemRadioGroup)aRepositoryItem;
                    // Items are added in a single column from the business collection, with the
                    // object's ID as the value and the lookup field as the caption. This case does
                    // not call the lookup callback.
                    tempRadioGroup.Items.BeginUpdate();
                    tempRadioGroup.Columns = 1;

                    if (aColumnDescription.LookupField.Length > 0)
                    {
                        DataPortableBusinessCollection collection = BusinessCollectionGet(aColumnDescription.LookupType, aPropertyInfo);
                        PropertyInfo temp = collection.ItemType.GetProperty(aColumnDescription.LookupField);

                        foreach (DataPortableBusinessObject item in collection.Values)
                            tempRadioGroup.Items.Add(new RadioGroupItem(item.ID, (string)temp.GetValue(item, null)));

                    }

                    // EndUpdate sits outside the if, so the BeginUpdate above is always balanced,
                    // even when no items are added.
                    tempRadioGroup.Items.EndUpdate();
                    break;

                    #endregion
                case EditorType.Spin:
                    #region Parametrizacao Spin

                    RepositoryItemSpinEdit tempSpinEdit = (RepositoryItemSpinEdit) aRepositoryItem;
                    // Typing is disabled and the mask is set to the "D" format, so the value
                    // changes only through the spin buttons.
                    tempSpinEdit.TextEditStyle = TextEditStyles.DisableTextEditor;
                    tempSpinEdit.Mask.EditMask = "D";

                    // Only the first NumberRange attribute is read. Its MinValue and MaxValue are
                    // treated as int, then converted to decimal.
                    NumberRangeAttribute [] numberRangeAttributes = (NumberRangeAttribute []) aPropertyInfo.GetCustomAttributes(FrameworkBaseDefs.TYPE_NUMBER_RANGE_ATTRIBUTE, false);

                    // Without the attribute, this break leaves only the switch. The common
                    // max-length, format, alignment and read-only steps below still run.
                    if (numberRangeAttributes.Length == 0)
                        break;

                    tempSpinEdit.MinValue = (decimal) (int)numberRangeAttributes[0].MinValue;
                    tempSpinEdit.MaxValue = (decimal) (int)numberRangeAttributes[0].MaxValue;
                    break;

                    #endregion
                case EditorType.SpinEditable:
                    #region Parametrizacao SpinEditable

                    RepositoryItemSpinEdit tempSpinEditable    = (RepositoryItemSpinEdit)aRepositoryItem;
                    // Same as Spin except that direct typing is allowed.
                    tempSpinEditable.TextEditStyle              = TextEditStyles.Standard;
                    tempSpinEditable.Mask.EditMask              = "D";

                    NumberRangeAttribute [] numberRangeAttributes2 = (NumberRangeAttribute []) aPropertyInfo.GetCustomAttributes(FrameworkBaseDefs.TYPE_NUMBER_RANGE_ATTRIBUTE, false);

                    if (numberRangeAttributes2.Length == 0)
                        break;

                    tempSpinEditable.MinValue = (decimal)(int)numberRangeAttributes2[0].MinValue;
                    tempSpinEditable.MaxValue = (decimal)(int)numberRangeAttributes2[0].MaxValue;
                    break;

                    #endregion
            }

            // The max length is applied only to items based on RepositoryItemTextEdit, and only
            // when MaxLengthGet finds an attribute or a non-zero default.
            if ((aRepositoryItem is RepositoryItemTextEdit)  && MaxLengthGet(aPropertyInfo, out int maxLength))
                ((RepositoryItemTextEdit)aRepositoryItem).MaxLength = maxLength;

            aRepositoryItem.DisplayFormat.FormatString    = aColumnDescription.Format;
            // Every editor formats through the shared BOFormatProvider, with the column's Format
            // string passed to it as a custom format.
            aRepositoryItem.DisplayFormat.Format          = BOFormatProvider.Instance;
            aRepositoryItem.DisplayFormat.FormatType      = FormatType.Custom;
            // The edit format copies the display format, so values look the same while editing as
            // while displayed.
            aRepositoryItem.EditFormat.Assign(aRepositoryItem.DisplayFormat);
            // Align must name a HorzAlignment member, matched ignoring case. For example, "center"
            // resolves to Center.
            aRepositoryItem.Appearance.TextOptions.HAlignment = (HorzAlignment)System.Enum.Parse(typeof(HorzAlignment), aColumnDescription.Align, true);
            // The editor is read-only when the property has no setter or when the column is marked
            // read-only.
            aRepositoryItem.ReadOnly = !aPropertyInfo.CanWrite || aColumnDescription.ReadOnly;

            return aRepositoryItem;
        }

        /// <summary>
        /// An explicit MaxLength attribute wins, even with length 0, and the method returns true.
        /// Otherwise the per-type default is used, and 0 returns false. For example, an int
        /// property with no attribute yields 10 and true, and a string property with no attribute
        /// yields 0 and false.
        /// </summary>
        private static bool MaxLengthGet(PropertyInfo aPropertyInfo, out int aMaxLength)
        {
            object[] attributes = aPropertyInfo.GetCustomAttributes(FrameworkBaseDefs.TYPE_MAX_LENGTH_ATTRIBUTE, false);

            if (attributes.Length == 1)
            {
                aMaxLength = ((MaxLengthAttribute)attributes[0]).Length;
                return true;
            }

            aMaxLength = DefaultMaxLenForDataTypeGet(aPropertyInfo);

            if (aMaxLength != 0)
                return true;

            return false;
        }

        /// <summary>
        /// Creates a standalone editor control for the column's EditorType, then configures its
        /// Properties through Initialize, forwarding aIsNew to the lookup callback. Unknown types
        /// fall back to an AdvancedTextEdit.
        /// </summary>
        public static BaseEdit EditorGet(
            PropertyInfo aPropertyInfo, 
            ColumnDescriptionBase aColumnDescription, 
            ActionCollection aActions, 
            Assembly aResourceAssembly, 
            EventHandlerLookupPrepare aEventLookupPrepare,
            bool aIsNew)
        {
            EditorType editorType = aColumnDescription.Editor;
            BaseEdit editor;

            switch (editorType)
            {
                case EditorType.Edit:
                    editor = new AdvancedTextEdit();
                    break;
                case EditorType.MemoEx:
                    editor = new AdvancedMemoExEdit();
                    break;
                case EditorType.Memo:
                    editor = new AdvancedMemoEdit();
                    break;
                case EditorType.ComboBoxEditable:
                    editor = new AdvancedComboBoxEdit();
                    break;
                case EditorType.CheckBox:
                    editor = new CheckEdit();
                    break;
                case EditorType.ButtonEdit:
                    editor = new ButtonEdit();
                    break;
                case EditorType.Time:
                    editor = new TimeEdit();
                    break;
                case EditorType.Calendar:
                    editor = new DateEdit();
                    break;
                case EditorType.ComboBox:
                    editor = new AdvancedComboBox();
                    break;
                case EditorType.ComboBoxTree:
                    editor = new AdvancedComboBoxTree();
                    break;
                // Password uses the same text editor as Edit. The masking character is set later
                // by Initialize.
                case EditorType.Password:
                    editor = new AdvancedTextEdit();
                    break;
                case EditorType.RadioGroup:
                    editor = new RadioGroup();
                    break;
                case EditorType.Color:
                    editor = new ColorEdit();
                    break;
                case EditorType.Spin:
                // Spin and SpinEditable share one control class. Initialize tells them apart by
                // the text editing style.
                case EditorType.SpinEditable:
                    editor = new SpinEdit();
                    break;
                case EditorType.FilePicker:
                    editor = new FilePicker();
                    break;
                default:
                    editor = new AdvancedTextEdit();
                    break;
            }

            // The editor's Properties object is configured in place, and the control itself is
            // returned.
            Initialize(editor.Properties, aPropertyInfo, aColumnDescription, aActions, aResourceAssembly, aEventLookupPrepare, aIsNew);
            return editor;
        }

        /// <summary>
        /// Creates the repository item for the column's EditorType and returns it once Initialize
        /// has configured it. FilePicker has no case here, so it falls to a plain text edit. The
        /// lookup callback always receives false for aIsNew.
        /// </summary>
        public static RepositoryItem InstanceGet(PropertyInfo aPropertyInfo, ColumnDescriptionBase aColumnDescription, ActionCollection aActions, Assembly aResourceAssembly, EventHandlerLookupPrepare aEventLookupPrepare)
        {
            EditorType editorType = aColumnDescription.Editor;
            RepositoryItem tempRepositoryItem;

            switch (editorType)
            {
                case EditorType.Edit:
                    tempRepositoryItem = new RepositoryItemTextEdit();
                    break;
                case EditorType.MemoEx:
                    // MemoEx uses this framework's RIMemoExEdit, while Memo uses the stock
                    // DevExpress item.
                    tempRepositoryItem = new RIMemoExEdit();
                    break;
                case EditorType.Memo:
                    tempRepositoryItem = new RepositoryItemMemoEdit();
                    break;
                case EditorType.ComboBoxEditable:
                    tempRepositoryItem = new RIAdvancedComboBoxEdit();
                    break;
                case EditorType.CheckBox:
                    tempRepositoryItem = new RepositoryItemCheckEdit();
                    break;
                case EditorType.ButtonEdit:
                    tempRepositoryItem = new RepositoryItemButtonEdit();
                    break;
                case EditorType.Time:
                    tempRepositoryItem = new RepositoryItemTimeEdit();
                    break;
                case EditorType.Calendar:
                    tempRepositoryItem = new RepositoryItemDateEdit();
                    break;
                case EditorType.ComboBox:
                    tempRepositoryItem = new RIAdvancedComboBox();
                    break;
                case EditorType.ComboBoxTree:
                    tempRepositoryItem = new RIAdvancedComboBoxTree();
                    break;
                case EditorType.Password:
                    tempRepositoryItem = new RepositoryItemTextEdit();
                    break;
                case EditorType.RadioGroup:
                    tempRepositoryItem = new RepositoryItemRadioGroup();
                    break;
                case EditorType.Color:
                    tempRepositoryItem = new RepositoryItemColorEdit();
                    break;
                case EditorType.Spin:
                case EditorType.SpinEditable:
                    tempRepositoryItem = new RepositoryItemSpinEdit();
                    break;
                default:
                    tempRepositoryItem = new RepositoryItemTextEdit();
                    break;
            }

            return Initialize(tempRepositoryItem, aPropertyInfo, aColumnDescription, aActions, aResourceAssembly, aEventLookupPrepare, false);
        }
        #endregion
    }
}
