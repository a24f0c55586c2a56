using System;

namespace BATDesktopServiceFramework
{
    public static class BATDesktopAssemblyInfo
    {
        public const String ASSEMBLY_VERSION = "2.26.0.0";
        public const String ASSEMBLY_COMPANY = "ZalneRix";
        public const String ASSEMBLY_COPYRIGHT = "Copyright  ZalneRix 2005-2010";
        public const String ASSEMBLY_PRODUCT = "Business Analysis Tool";
        public const String ASSEMBLY_TRADEMARK = "ZalneRix";
    }
}
