namespace Ixdalin.DeviceCommunicator.Dto.SignalR
{
    public enum SubjectType
    {
        Component
    }

    /// <summary>
    /// A group on the hub: what kind of thing it is about and that thing's id.
    /// </summary>
    public record Subject(SubjectType Type, string Id);
}
