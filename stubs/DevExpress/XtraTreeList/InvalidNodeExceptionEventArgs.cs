// Stand-in for DevExpress.XtraTreeList.InvalidNodeExceptionEventArgs (DevExpress WinForms): a refused node edit and how to report it.
using System;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class InvalidNodeExceptionEventArgs : NodeEventArgs
    {
        public InvalidNodeExceptionEventArgs(TreeListNode aNode, Exception aException, string aErrorText) : base(aNode)
        {
            Exception = aException;
            ErrorText = aErrorText;
            ExceptionMode = ExceptionMode.DisplayError;
        }

        public Exception Exception { get; private set; }
        public string ErrorText { get; set; }
        public ExceptionMode ExceptionMode { get; set; }
    }
}
