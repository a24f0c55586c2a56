using System;
using FormsFramework.Windows.Forms;

namespace FormsFramework.Common.EventArguments
{
    /// <summary>
    /// EventArgs для обработки создания элемента с надписью данных
    /// </summary>
    public class EventArgsDataItemCaptionPrepare : EventArgs
    {
        /// <summary>
        /// Event data raised while a captioned data item is created.
        /// </summary>
        private readonly AdvancedLabel mCaption;
        private readonly string mDataItemName;

        /// <summary>
        /// Создает объект любого класса для вывода надписи Access-ключа.
        /// </summary>
        /// <param name="aCaption">Объект с надписью для ввода данных. Например, TextBoxCaptionAssociated</param>
        /// <param name="aDataItemName">Имя связанного с надписью данных</param>
        public EventArgsDataItemCaptionPrepare(AdvancedLabel aCaption, string aDataItemName)
        {
            // Both values are stored as given. The caption is the raiser's own label object, so
            // changes made through Caption apply to that label, not to a copy.
            mCaption = aCaption;
            mDataItemName = aDataItemName;
        }

        /// <summary>
        /// Объект с надписью для ввода данных. Например, TextBoxCaptionAssociated
        /// </summary>
        public AdvancedLabel Caption
        {
            get
            {
                return mCaption;
            }
        }

        /// <summary>
        /// Имя связанного с надписью данных
        /// </summary>
        public string DataItemName
        {
            get
            {
                return mDataItemName;
            }
        }
    }
}
