/*
 * Empty class carrying a DefaultNamespace attribute set to BATClientSetupWizard.
 */
#pragma warning disable 1591

[global::FrameworkBase.Business.Attributes.DefaultNamespaceAttribute("BATClientSetupWizard")]
internal sealed class ClientSetupMarker
{
}
#pragma warning restore 1591
