/*
 * Where shared levels go: a cloud storage takes a level and answers with its new id, or fails.
 * LevelEditorParse keeps them on the Parse server.
 */
using System;
using System.Text.Json;
using CYVATRA.LevelEditor.Level;
using Parse;

namespace CYVATRA.LevelEditor.CloudStorage
{
    public interface ILevelEditorCloudStorage
    {
        void SubmitToCloud(SaveData level, Action<string> onSuccess, Action onFailure);
    }

    public class LevelEditorParse : ILevelEditorCloudStorage
    {
        public void SubmitToCloud(SaveData level, Action<string> onSuccess, Action onFailure)
        {
            ParseLevelStore.Save(JsonSerializer.Serialize(level), onSuccess, onFailure);
        }
    }
}
