/*
 * The level slot that a built or shared level is played in: its tricksets in order, filled with
 * the level's show type, arena and music, and whether the player built it; it counts for no quest. SaveData is a level as
 * the editor saves and shares it: its id, creator, tricksets (each trick's id and position as
 * text) and data ("World", "Regular"); it is saved as a JSON file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using CYVATRA.Level;
using CYVATRA.Show.Tricks;
using CYVATRA.World;
using elbeRo.Audio;
using UnityEngine;

namespace CYVATRA.LevelEditor.Level
{
    public class CustomLevelData : PlayableLevelData
    {
        [SerializeField]
        private List<Trickset> tricksets = new List<Trickset>();

        public IList<Trickset> OrderedTricksets { get { return tricksets; } }
        public ShowType ShowType { get; private set; }
        public GameObject ArenaPrefab { get; private set; }
        public AudioObject Music { get; private set; }
        public bool IsOwnedByPlayer { get; set; }

        /// <summary>Levels built in the editor don't count for quests.</summary>
        public override bool IsEligibleForQuests { get { return false; } }

        public void FillData(ShowType showType, GameObject arenaPrefab, List<Trickset> tricksets, AudioObject music)
        {
            ShowType = showType;
            ArenaPrefab = arenaPrefab;
            this.tricksets = tricksets;
            Music = music;
        }
    }

    [Serializable]
    public class SaveData
    {
        public string Id { get; set; }
        public string Creator { get; set; }
        public bool Submitted { get; set; }
        public List<List<Dictionary<string, string>>> Tricksets { get; set; } = new List<List<Dictionary<string, string>>>();
        public Dictionary<string, object> Data { get; set; } = new Dictionary<string, object>();

        public string FileName { get { return Id + ".json"; } }

        public string GetSavePath(string fileName)
        {
            return Path.Combine(Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "levels")).FullName, fileName);
        }

        public void Save(string path)
        {
            File.WriteAllText(path, JsonSerializer.Serialize(this));
        }
    }
}
