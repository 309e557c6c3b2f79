// Stand-in for the VK sign-in service, not rebuilt: friends are a list to fill; a page of them comes
// on another thread, never inside the call, and fails while offline; invites are kept.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

public static class VK {
    public class User { public string id, name, photo100, photo200; }

    public static readonly List<User> friends = new();
    public static readonly List<string> invites = new();
    public static bool offline;

    public static Task<User[]> GetFriends(int offset, int count) {
        var page = offline ? null : friends.Skip(offset).Take(count).ToArray();
        return Task.Run(() => page ?? throw new IOException("offline"));
    }

    public static void Invite(string userId) => invites.Add(userId);
}
