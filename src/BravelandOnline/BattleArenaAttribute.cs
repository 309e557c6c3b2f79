/*
 * Lists every battle.*.unity scene under Assets/Scenes/Campaign, including subfolders, as options
 * whose value is the scene file name and whose label is a path-style name.
 */
using System.Collections.Generic;
using System.IO;

namespace BravelandOnline {

public class BattleArenaAttribute : StringSelectAttribute {
    public override void FillItems(List<KeyValuePair<string, string>> items) {
        foreach(var path in Directory.GetFiles("Assets/Scenes/Campaign", "battle.*.unity", SearchOption.AllDirectories)) {
            var name = Path.GetFileNameWithoutExtension(path);
            // The prefix is cut and the remaining dots become slashes, so "battle.forest.boss"
            // gets the label "forest/boss".
            items.Add(new KeyValuePair<string, string>(name, name.Substring("battle.".Length).Replace('.', '/')));
        }
    }
}

} // namespace BravelandOnline
