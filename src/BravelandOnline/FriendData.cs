namespace BravelandOnline {
/// <summary>
/// A friend on a sign-in service.
/// </summary>
public class FriendData {
    public string id;
    public string invName;
    public string avaUrlNormal;
    public string avaUrlLarge;
}
} // namespace BravelandOnline
