/*
 * Defines a callback type that takes no arguments and returns a Boolean.
 */
using System;

namespace BATDesktopLicenser.Proxy {
    public delegate Boolean ProxyLoginErrorDelegate();
}
