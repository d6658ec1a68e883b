// Stand-in for the Parse cloud server that keeps the levels players share: only what the game's
// LevelEditorParse calls. Each submitted level is kept as a file on this machine under a new id.
// When told the server is unreachable (Reachable = false), a submission fails.
using System;
using System.IO;
using UnityEngine;

namespace Parse
{
    public static class ParseLevelStore
    {
        public static bool Reachable { get; set; } = true;

        public static string Folder => Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "shared-levels")).FullName;

        public static void Save(string levelJson, Action<string> onSaved, Action onFailed)
        {
            if (!Reachable)
            {
                onFailed();
                return;
            }
            string id = Guid.NewGuid().ToString("N");
            File.WriteAllText(Path.Combine(Folder, id + ".json"), levelJson);
            onSaved(id);
        }
    }
}
