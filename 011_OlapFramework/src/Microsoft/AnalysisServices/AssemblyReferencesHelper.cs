/*
 * Collects the file paths of an assembly and of those of its dependencies that sit in the same
 * directory. GetAssemblyReferences reads the public key of the executing assembly and starts a
 * recursive walk in ResolveReferences. That walk loads each file, records it, and follows its
 * references as "<Name>.dll" in the start directory. A case-insensitive table of file names,
 * shared through the recursion, stops revisits and cycles. Assemblies signed with the executing
 * assembly's public key are neither listed nor followed. Deriving from MarshalByRefObject lets the
 * helper be called through a proxy from another application domain.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;

namespace Microsoft.AnalysisServices
{
    public sealed class AssemblyReferencesHelper : MarshalByRefObject
    {
        public AssemblyReferencesHelper()
        {
        }

        /// <summary>
        /// Compares the lengths first, then the elements from the last index down. Both arrays must
        /// be non-null, because their Length is read directly.
        /// </summary>
        private bool AreArraysEqual(byte[] a, byte[] b)
        {
            if (a.Length != b.Length)
                return false;
            for (int i = a.Length - 1; i >= 0; i--)
            {
                if (a[i] != b[i])
                    return false;
            }
            return true;
        }

        public void GetAssemblyReferences(string startPoint, ref StringCollection files)
        {
            byte[] publicKey = System.Reflection.Assembly.GetExecutingAssembly().GetName().GetPublicKey();
            string dir = Path.GetDirectoryName(startPoint);
            ResolveReferences(dir, Path.GetFileName(startPoint), files, new Hashtable(StringComparer.InvariantCultureIgnoreCase), publicKey, true);
        }

        private void ResolveReferences(string dir, string fileName, StringCollection files, Hashtable assemblyNames, byte[] publicKeyToSkip, bool isMainAssembly)
        {
            string path = Path.Combine(dir, fileName);
            // A missing file, or one that throws FileLoadException or BadImageFormatException, is
            // skipped without error, so an unresolved reference simply drops out of the result.
            if (!File.Exists(path))
                return;

            System.Reflection.Assembly assembly;
            try
            {
                assembly = System.Reflection.Assembly.LoadFrom(path);
            }
            catch (FileLoadException)
            {
                return;
            }
            catch (BadImageFormatException)
            {
                return;
            }

            if (assemblyNames.Contains(fileName))
                return;

            if (AreArraysEqual(publicKeyToSkip, assembly.GetName().GetPublicKey()))
            {
                // Only the start assembly raises an error for carrying this key. A dependency that
                // carries it is skipped, and its references are not followed.
                if (isMainAssembly)
                    throw new InvalidOperationException(SR.ClrAssembly_MainAssemblyHasAMOsPublicKey);
            }
            else
            {
                assemblyNames.Add(fileName, assembly);
                files.Add(path);
                foreach (System.Reflection.AssemblyName reference in assembly.GetReferencedAssemblies())
                {
                    // mscorlib is matched case-insensitively and never followed. Other references
                    // are looked up only with a .dll extension; for example, a reference named
                    // Helper resolves to Helper.dll beside the start file.
                    if (string.Compare("mscorlib", reference.Name, true, CultureInfo.InvariantCulture) != 0)
                        ResolveReferences(dir, reference.Name + ".dll", files, assemblyNames, publicKeyToSkip, false);
                }
            }
        }
    }
}
