/*
 * A list of assembly names whose own Contains matches on full name, ignoring case, instead of
 * using the list's default equality; calls made through a List<AssemblyName> reference still use
 * the base method.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace InstallFramework.Utils
{
	public class AssemblyNamesCollection : List<AssemblyName>
	{ 
		public bool Contains(AssemblyName aAssemblyName)
		{
			foreach (AssemblyName lAssemblyName in this)
			{
				if(lAssemblyName.FullName.Equals(aAssemblyName.FullName, StringComparison.OrdinalIgnoreCase))
					return true;
			}
			return false;
		}
	}
}
