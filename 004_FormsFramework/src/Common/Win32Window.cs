/*
 * Wraps a raw window handle so it can be passed where an IWin32Window is expected.
 */
using System;
using System.Windows.Forms;

namespace FormsFramework.Common
{
    public class Win32Window : IWin32Window
    {
        public Win32Window(IntPtr aHandle)
        {
            _Handle = aHandle; 
        }
        IntPtr IWin32Window.Handle
        {
            get { return _Handle; }
        }
        IntPtr _Handle;
    }
}
