/*
 * Holds a set of license restriction values as plain read-write properties: an admin user count
 * and a report user count, each with its own flag saying whether it is limited, a domain name, and
 * a series of boolean switches for features and usage. No property checks its input or ties its
 * value to another property. For example, AdminUsersCount keeps whatever was set even while
 * AdminUsersCountLimited is false, and negative counts are accepted.
 */
using System;
using FrameworkBase.Data;

namespace LorsaZo.Utils
{
    [Serializable]
	public class LicenseRestrictionsClass : XmlSerializableBase
	{
        /// <summary>
        /// Sets nothing, so a new instance has both counts at 0, every flag false and DomainName
        /// null; being public and parameterless, it lets serializers and callers create an empty
        /// instance.
        /// </summary>
        public LicenseRestrictionsClass()
        { }

        /// <summary>
        /// Stored apart from _AdminUsersCountLimited; the class never reads that flag, so a caller
        /// must check both values together.
        /// </summary>
        private int _AdminUsersCount;

        public int AdminUsersCount
        {
            get { return _AdminUsersCount; }
            set { _AdminUsersCount = value; }
        }

        private bool _AdminUsersCountLimited;

        public bool AdminUsersCountLimited
        {
            get { return _AdminUsersCountLimited; }
            set { _AdminUsersCountLimited = value; }
        }

        private bool _CustomAccessToReportsRestricted;

        public bool CustomAccessToReportsRestricted
        {
            get { return _CustomAccessToReportsRestricted; }
            set { _CustomAccessToReportsRestricted = value; }
        }

        private bool _DimensionSecurityRestricted;

        public bool DimensionSecurityRestricted
        {
            get { return _DimensionSecurityRestricted; }
            set { _DimensionSecurityRestricted = value; }
        }

        /// <summary>
        /// Null until set; no format or emptiness check is made, and nothing links it to
        /// IsDomainMember.
        /// </summary>
        private string _DomainName;

        public string DomainName
        {
            get { return _DomainName; }
            set { _DomainName = value; }
        }

        private bool _IsDomainMember;

        public bool IsDomainMember
        {
            get { return _IsDomainMember; }
            set { _IsDomainMember = value; }
        }

        /// <summary>
        /// The field name differs from the property name; under [Serializable], field-based
        /// serialization records the field name, so renaming this field changes the stored form.
        /// </summary>
        private bool _OnlyThanOneCopyAllowed;

        public bool OnlyOneCopyAllowed
        {
            get { return _OnlyThanOneCopyAllowed; }
            set { _OnlyThanOneCopyAllowed = value; }
        }

        private bool _MDXStatisticsRestricted;

        public bool MDXStatisticsRestricted
        {
            get { return _MDXStatisticsRestricted; }
            set { _MDXStatisticsRestricted = value; }
        }

        private bool _OnlyLANUsageAllowed;

        public bool OnlyLANUsageAllowed
        {
            get { return _OnlyLANUsageAllowed; }
            set { _OnlyLANUsageAllowed = value; }
        }

        /// <summary>
        /// Like the admin count, this is not read against _ReportUsersCountLimited anywhere in the
        /// class.
        /// </summary>
        private int _ReportUsersCount;

        public int ReportUsersCount
        {
            get { return _ReportUsersCount; }
            set { _ReportUsersCount = value; }
        }

        private bool _ReportUsersCountLimited;

        public bool ReportUsersCountLimited
        {
            get { return _ReportUsersCountLimited; }
            set { _ReportUsersCountLimited = value; }
        }

        private bool _ReportUserProfileRestricted;

        public bool ReportUserProfileRestricted
        {
            get { return _ReportUserProfileRestricted; }
            set { _ReportUserProfileRestricted = value; }
        }
        
        private bool _RoleRestrictionsRestricted;

        public bool RoleRestrictionsRestricted
        {
            get { return _RoleRestrictionsRestricted; }
            set { _RoleRestrictionsRestricted = value; }
        }

        private bool _ScheduleServiceRestricted;

        public bool ScheduleServiceRestricted
        {
            get { return _ScheduleServiceRestricted; }
            set { _ScheduleServiceRestricted = value; }
        }
	}
}
