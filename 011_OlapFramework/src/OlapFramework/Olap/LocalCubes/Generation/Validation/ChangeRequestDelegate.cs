namespace OlapFramework.Olap.LocalCubes.Generation.Validation
{
    /// <summary>
    /// Asks the caller how to resolve a problem found during validation.
    /// </summary>
    public delegate ChangeRequestResult ChangeRequestDelegate(ChangeBase aChange);
}
