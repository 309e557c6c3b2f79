using System.Linq;
using BravelandOnline.Core;

namespace BravelandOnline {
/// <summary>
/// Sign-in through VK: the player's friends, a page at a time, and invites to them.
/// </summary>
public class VKRegisterProvider : RegisterProvider {
    public RemoteRequest<FriendData[]> GetFriendsFromIndex(int index, int count) {
        return Remote.current.Wait(VK.GetFriends(index, count).ContinueWith(t => t.Result.Select(user => new FriendData {
            id = user.id, invName = user.name, avaUrlNormal = user.photo100, avaUrlLarge = user.photo200
        }).ToArray()));
    }

    public void InviteFriend(string id, string name) => VK.Invite(id);
}
} // namespace BravelandOnline
