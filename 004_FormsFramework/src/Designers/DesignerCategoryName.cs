/*
 * Holds string constants used as category names; because they are const, their values are copied
 * into calling code when it is compiled.
 */
using System;

namespace FormsFramework.Designers
{
    public class DesignerCategoryName
    {
        public const string Accessibility       = "Accessibility";
        public const string Appearance          = "Appearance";
        public const string Behavior            = "Behavior";
        public const string BarManager          = "BarManager";
        public const string Properties          = "Properties";
        public const string Data                = "Data";
        public const string Format              = "Format";
        public const string Focus               = "Focus";

        public const string Events              = "Events";
        /// <summary>
        /// NativeEventsCategory has the same text as Events, so members tagged with either name
        /// fall into one category.
        /// </summary>
        public const string NativeEventsCategory  = "Events";
        public const string Action               = "Action";
        public const string ContainerEvents      = "ContainerEvents";
        public const string PropertyChanged      = "Property Changed";  
    }
}
