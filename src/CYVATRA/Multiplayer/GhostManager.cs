/*
 * The ghost run being raced: its data (the recorded player's costume, its buffs and the power-ups
 * it had on) and the recording of its path, time point by time point. StartRun dresses the ghost,
 * sets its limits and sends it along the recording. The spawner dresses the
 * ghost. The multiplayer settings (Resources/MultiplayerSettings) say whether ghost and player
 * bump into each other and how hard.
 */
using System;
using System.Collections.Generic;
using CYVATRA.Game;
using CYVATRA.Game.Costumes;
using CYVATRA.Game.Dolphin;
using CYVATRA.PowerUp;
using UnityEngine;

namespace CYVATRA.Multiplayer
{
    [Serializable]
    public class GhostData
    {
        public int CostumeId;
        public float Speed;
        public float AirTime;
        public List<PowerUpType> Equip = new List<PowerUpType>();
    }

    [Serializable]
    public struct TimePoint
    {
        public float time;
        public Vector3 position;
    }

    [Serializable]
    public class GhostTricksetRecording
    {
        public List<TimePoint> TimePoints = new List<TimePoint>();
    }

    public static class GhostManager
    {
        public static GhostData CurrentGhostData { get; set; }

        public static PlayerData CurrentGhostPlayerData
        {
            get { return new PlayerData(CostumeDatabase.GetCostumeItem(CurrentGhostData.CostumeId)); }
        }

        public static void StartRun(Ghost ghost, GhostData data, GhostTricksetRecording recording)
        {
            CurrentGhostData = data;
            ghost.Initialize(data);
            ghost.Controls.StartGhost(recording);
            ghost.Controls.InputEnabled = true;
        }
    }

    public class GhostSpawner : DolphinSpawner, IPlayerSpawner
    {
        public List<PowerUpType> Equip { get; private set; }

        public void SetCostume(int costumeId, List<PowerUpType> equip)
        {
            SetCostume(costumeId);
            Equip = equip;
        }
    }

    public sealed class Settings : ScriptableObject
    {
        [SerializeField]
        private bool ghostCollision = true;
        [SerializeField]
        private float bounceForce = 10f;

        private static Settings instance;

        private static Settings Instance
        {
            get { return instance ? instance : instance = Resources.Load<Settings>("MultiplayerSettings"); }
        }

        public static bool GhostCollision { get { return Instance.ghostCollision; } }

        public static float BounceForce { get { return Instance.bounceForce; } }
    }
}
