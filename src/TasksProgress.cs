/// <summary>
/// Type of a VkInvitePopupSlot member that nothing uses.
/// </summary>
public class TasksProgress {}
