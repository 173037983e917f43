namespace AEConfigurationToolFR
{
    /// <summary>The calibration file's module and the global one are one module.</summary>
    internal unsafe partial class Module1 : global::Module1
    {
    }
}
