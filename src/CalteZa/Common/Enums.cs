namespace CalteZa.Common.Enums
{
    /// <summary>
    /// Kind of device a design is built for (StructureNode.CurrentTarget, written by name as
    /// current_target).
    /// </summary>
    public enum TargetType
    {
        Simulator,
        Device
    }
}
