using System;
using System.Collections.Generic;
using System.DirectoryServices;
using FrameworkBase.Exceptions;

namespace FrameworkBase.Utils
{
  /// <summary>
  /// Group membership lookups in Active Directory (LDAP).
  /// </summary>
  public static class ADUtils
  {
    private const string ATTRIBUTE_ACCOUNT = "sAMAccountName";

    private static List<string> AccountsOfAttributeGet(string aFilter, string aAttribute, string aDomain)
    {
      try
      {
        List<string> lResult = new List<string>();
        using (DirectoryEntry lRoot = new DirectoryEntry("LDAP://" + aDomain))
        using (DirectorySearcher lSearcher = new DirectorySearcher(lRoot, aFilter, new string[] { aAttribute }))
        {
          SearchResult lFound = lSearcher.FindOne();
          // Only the first match is used; no match gives an empty list, not null.
          if (lFound == null) return lResult;
          foreach (string lDistinguishedName in lFound.Properties[aAttribute])
            using (DirectoryEntry lEntry = new DirectoryEntry("LDAP://" + aDomain + "/" + lDistinguishedName))
              lResult.Add((string)lEntry.Properties[ATTRIBUTE_ACCOUNT].Value);
        }
        return lResult;
      }
      catch (Exception e)
      {
        throw new ExceptionActiveDirectory(string.Format("Active Directory query '{0}' on domain '{1}' failed.", aFilter, aDomain), e);
      }
    }

    /// <summary>Account names of the members of a domain group.</summary>
    public static List<string> GroupUsersGet(string aGroup, string aDomain)
    {
      // For group "Sales" the filter is "(&(objectCategory=group)(sAMAccountName=Sales))" and the
      // member attribute is read.
      return AccountsOfAttributeGet(string.Format("(&(objectCategory=group)({0}={1}))", ATTRIBUTE_ACCOUNT, aGroup), "member", aDomain);
    }

    /// <summary>Account names of the groups a domain user belongs to.</summary>
    public static List<string> UserGroupsGet(string aLogin, string aDomain)
    {
      // Only the groups stored in the user's memberOf attribute are returned.
      return AccountsOfAttributeGet(string.Format("(&(objectCategory=user)({0}={1}))", ATTRIBUTE_ACCOUNT, aLogin), "memberOf", aDomain);
    }

    /// <summary>Display name and e-mail of a domain user; null when the user does not exist.</summary>
    public static ADUserInfo UserInfoGet(string aLogin, string aDomain)
    {
      try
      {
        using (DirectoryEntry lRoot = new DirectoryEntry("LDAP://" + aDomain))
        using (DirectorySearcher lSearcher = new DirectorySearcher(lRoot, string.Format("(&(objectCategory=user)({0}={1}))", ATTRIBUTE_ACCOUNT, aLogin),
          new string[] { "displayName", "mail" }))
        {
          SearchResult lFound = lSearcher.FindOne();
          // An unknown user gives null rather than an exception.
          if (lFound == null) return null;
          ADUserInfo lInfo = new ADUserInfo { Login = aLogin, Domain = aDomain };
          // A missing attribute leaves DisplayName or Email null.
          if (lFound.Properties["displayName"].Count > 0) lInfo.DisplayName = (string)lFound.Properties["displayName"][0];
          if (lFound.Properties["mail"].Count > 0) lInfo.Email = (string)lFound.Properties["mail"][0];
          return lInfo;
        }
      }
      catch (Exception e)
      {
        throw new ExceptionActiveDirectory(string.Format("Active Directory lookup of '{0}' on domain '{1}' failed.", aLogin, aDomain), e);
      }
    }
  }
}
