/*
 * Closes the generic calculated-members collection over the CalculatedMember item type.
 */
using LorsaZo.Business.XML;

public sealed class CalculatedMembersList : CalculatedMembersXBCBase<CalculatedMember> { }
