/*
 * Concrete calculated-member item type; each constructor only forwards its arguments to
 * CalculatedMemberXBOBase.
 */
using System;
using LorsaZo.Business.XML;

public sealed class CalculatedMember : CalculatedMemberXBOBase
{
    public CalculatedMember() { }
    public CalculatedMember(String fromFile) : base(fromFile) { }
    public CalculatedMember(Int32 length) : base(length) { }
    public CalculatedMember(Int32 length, String prefix) : base(length, prefix) { }
}
