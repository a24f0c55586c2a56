using System;

namespace FormsFramework.Common.EventArguments
{
    /// <summary>
    /// Summary description for EventArgsFindNext.
    /// </summary>
    public class EventArgsFindNext : EventArgs
    {
        private readonly string mFindText;
        private readonly bool mIsUp = true;
        private readonly bool mMatchCase;

        /// <summary>
        /// Конструктор класса EventArgsFindNext
        /// </summary>
        /// <param name="aFindText">Текст для поиска</param>
        /// <param name="aIsUp">Направление поиска</param>
        /// <param name="aMatchCase">Учитывать регистр</param>
        public EventArgsFindNext(string aFindText, bool aIsUp, bool aMatchCase)
        {
            mFindText = aFindText;
            mIsUp = aIsUp;
            mMatchCase = aMatchCase;
            return;
        }

        /// <summary>
        /// Текст для поиска
        /// </summary>
        public string FindText
        {
            get
            {
                return mFindText;
            }
        }

        /// <summary>
        /// Направление поиска
        /// </summary>
        public bool IsUp
        {
            get
            {
                return mIsUp;
            }
        }

        /// <summary>
        /// Учитывать регистр
        /// </summary>
        public bool MatchCase
        {
            get
            {
                return mMatchCase;
            }
        }
    }
}
