/*
 * Sets the application-wide DevExpress look and feel from a SkinStyle value through a static
 * property. The static constructor runs once, before the first use of the class. It registers the
 * bonus and Office skin libraries, enables skinning of form title bars, and forces a default
 * look-and-feel change notification. When the SkinStyle setter receives a different value, it
 * builds a short-lived instance. That instance's constructor maps the value either to a skin name
 * or to one of the built-in non-skin styles, applied through the component's LookAndFeel. No
 * instance is kept, because only the side effect on the shared look and feel matters.
 */
using System.ComponentModel;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.UserSkins;

namespace FormsFramework.Windows.Forms
{
    [ToolboxItem(false)]
    public class AdvancedDefaultLookAndFeel : DefaultLookAndFeel
    {
        #region Static Constructor

        /// <summary>
        /// Skins must be registered before SetSkinStyle is called with names such as "Caramel" or
        /// "Office 2007 Blue". The static constructor guarantees this, because it runs before the
        /// SkinStyle setter's first use.
        /// </summary>
        static AdvancedDefaultLookAndFeel()
        {
            BonusSkins.Register();
            OfficeSkins.Register();
            SkinManager.EnableFormSkins();
            LookAndFeelHelper.ForceDefaultLookAndFeelChanged();
        }
		
        #endregion Static Constructor
		
        #region Private Constructors
		
        /// <summary>
        /// Private, so instances come only from the SkinStyle setter.
        /// </summary>
        private AdvancedDefaultLookAndFeel(SkinStyle aSkinStyle)
        {
            switch (aSkinStyle)
            {
                case SkinStyle.Caramel:
                    // Skin names must match the registered skin names exactly, including spaces
                    // such as "Money Twins".
                    LookAndFeel.SetSkinStyle("Caramel");
                    break;
                case SkinStyle.MoneyTwins:
                    LookAndFeel.SetSkinStyle("Money Twins");
                    break;
                case SkinStyle.Lilian:
                    LookAndFeel.SetSkinStyle("Lilian");
                    break;
                case SkinStyle.TheAsphaltWorld:
                    LookAndFeel.SetSkinStyle("The Asphalt World");
                    break;
                case SkinStyle.iMaginary:
                    LookAndFeel.SetSkinStyle("iMaginary");
                    break;
                case SkinStyle.Black:
                    LookAndFeel.SetSkinStyle("Black");
                    break;
                case SkinStyle.Blue:
                    LookAndFeel.SetSkinStyle("Blue");
                    break;
                case SkinStyle.Coffee:
                    LookAndFeel.SetSkinStyle("Coffee");
                    break;
                case SkinStyle.LiquidSky:
                    LookAndFeel.SetSkinStyle("Liquid Sky");
                    break;
                case SkinStyle.LondonLiquidSky:
                    LookAndFeel.SetSkinStyle("London Liquid Sky");
                    break;
                case SkinStyle.GlassOceans:
                    LookAndFeel.SetSkinStyle("Glass Oceans");
                    break;
                case SkinStyle.Stardust:
                    LookAndFeel.SetSkinStyle("Stardust");
                    break;
                case SkinStyle.Office2007Blue:
                    LookAndFeel.SetSkinStyle("Office 2007 Blue");
                    break;
                case SkinStyle.Office2007Black:
                    LookAndFeel.SetSkinStyle("Office 2007 Black");
                    break;
                case SkinStyle.Office2007Silver:
                    LookAndFeel.SetSkinStyle("Office 2007 Silver");
                    break;
                case SkinStyle.Office2000:
                    // The last five cases use non-skin styles. Office2000 maps to flat, Office2003
                    // to the Office 2003 style, OfficeXP to ultra flat, Windows to 3D and
                    // WindowsXP to the XP style.
                    LookAndFeel.SetFlatStyle();
                    break;
                case SkinStyle.Office2003:
                    LookAndFeel.SetOffice2003Style();
                    break;
                case SkinStyle.OfficeXP:
                    LookAndFeel.SetUltraFlatStyle();
                    break;
                case SkinStyle.Windows:
                    LookAndFeel.SetStyle3D();
                    break;
                case SkinStyle.WindowsXP:
                    LookAndFeel.SetWindowsXPStyle();
                    break;
                // Any unlisted value leaves the current look and feel unchanged, even though
                // sSkinStyle has already been updated.
                default:
                    break;
            }
        }
		
        #endregion Private Constructors

        #region Public Properties

        public static SkinStyle SkinStyle
        {
            get { return sSkinStyle; }
            set
            {
                // sSkinStyle starts as default(SkinStyle). Assigning that same value before any
                // other is therefore ignored, and no style is applied.
                if (sSkinStyle != value)
                {
                    sSkinStyle = value;
                    // The instance is never stored. Its constructor applies the style, and then
                    // the object is discarded.
                    var vLookAndFeel = new AdvancedDefaultLookAndFeel(value);
                }
            }
        }
        #endregion Public Properties	

        #region Fields

        private static SkinStyle sSkinStyle;

        #endregion Fields
    }
}
