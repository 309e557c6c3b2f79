/// <summary>
/// Type of a VkInvitePopup member that nothing uses.
/// </summary>
public class CooldownTaskUpdatePopup : Popup {}
