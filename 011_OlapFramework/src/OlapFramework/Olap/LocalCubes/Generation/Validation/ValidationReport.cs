/*
 * Collects validation messages as ValidationReportItem entries, each marked as success or failure,
 * and folds them into one overall status. Reports combine through Merge or +, and the implicit
 * bool conversion lets a report be tested directly, with null counting as failure.
 */
using System.Collections;
using System.Collections.Generic;
using System;

namespace OlapFramework.Olap.LocalCubes.Generation.Validation
{
    [Serializable]
    public class ValidationReport : IEnumerable<ValidationReportItem>
    {
        private readonly List<ValidationReportItem> _Items;

        public ValidationReport()
        {
            _Items = new List<ValidationReportItem>();
        }

        public void ItemAdd(ValidationReportItem aItem)
        {
            _Items.Add(aItem);
        }

        /// <summary>
        /// An item with an exception is recorded as a failure (Status false); the message-only
        /// overload records a success.
        /// </summary>
        public void ItemAdd(string aMessage, Exception aException)
        {
            var newItem = new ValidationReportItem()
            {
                Exception = aException,
                Message = aMessage,
                Status = false
            };
            _Items.Add(newItem);
        }

        public void ItemAdd(string aMessage)
        {
            var newItem = new ValidationReportItem()
            {
                Message = aMessage,
                Status = true
            };
            _Items.Add(newItem);
        }

        /// <summary>
        /// Appends the other report's items by reference, so both reports then hold the same item
        /// objects. A null report is ignored.
        /// </summary>
        public void Merge(ValidationReport aReport)
        {
            if (aReport == null)
                return;

            _Items.AddRange(aReport._Items);
        }
        /// <summary>
        /// Builds a new report so that neither operand changes, and either operand may be null.
        /// Example: a report holding one success plus null gives a new report with that one item
        /// and status true.
        /// </summary>
        public static ValidationReport operator +(ValidationReport aReport1, ValidationReport aReport2)
        {
            ValidationReport _retVal = new ValidationReport();
            _retVal.Merge(aReport1);
            _retVal.Merge(aReport2);
            return _retVal;
        }

        public static implicit operator bool(ValidationReport aReport)
        {
            if (aReport == null)
                return false;

            return aReport.Status;
        }
        /// <summary>
        /// True unless some item failed, and an empty report counts as true. Example: items true,
        /// false, true return false at the second item.
        /// </summary>
        public bool Status
        {
            get
            {
                foreach (var _item in _Items)
                    if (_item.Status == false)
                        return false;
                return true;
            }
        }

        #region Члены IEnumerable<ValidationReportItem>

        IEnumerator<ValidationReportItem> IEnumerable<ValidationReportItem>.GetEnumerator()
        {
            return _Items.GetEnumerator();
        }

        #endregion

        #region Члены IEnumerable

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<ValidationReportItem>)this).GetEnumerator();
        }
        #endregion
    }

    /// <summary>
    /// Plain data holder: Status false marks a failure, and Exception is null unless it is set.
    /// </summary>
    [Serializable]
    public class ValidationReportItem
    {
        #region Fields

        private Exception exception;
        private string message;
        private bool status;

        #endregion

        #region Properties

        public Exception Exception
        {
            get { return exception; }
            set { exception = value; }
        }

        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        public bool Status
        {
            get { return status; }
            set { status = value; }
        }
        #endregion
    }
}
