using UnityEngine;
using System;
using System.Diagnostics;

namespace DataPlatform
{
    public class Events
    {
        [Conditional("UNITY_XBOXONE")]
        public static void SendGameProgress(string UserId, ref Guid PlayerSessionId, float CompletionPercent)
        {
#if UNITY_XBOXONE
            var Context = new DataPlatformEventContext();
            Context.m_SimpleType = CompletionPercent;

            EventsV1.GameProgress(
                Context,
                UserId,
                PlayerSessionId,
                GameSessionId.BestGuess());
#endif
        }

        [Conditional("UNITY_XBOXONE")]
        public static void SendJotunKill(string UserId, ref Guid PlayerSessionId)
        {
#if UNITY_XBOXONE
            EventsV1.BasicGameEvent(
                UserId,
                "JotunIsDead",
                PlayerSessionId,
                GameSessionId.BestGuess());
#endif
        }

        [Conditional("UNITY_XBOXONE")]
        public static void SendPlayerDeath(string UserId, ref Guid PlayerSessionId)
        {
#if UNITY_XBOXONE
            EventsV1.BasicGameEvent(
                UserId,
                "PlayerDeath",
                PlayerSessionId,
                GameSessionId.BestGuess());
#endif
        }

        [Conditional("UNITY_XBOXONE")]
        public static void SendGodshrineFound(string UserId, ref Guid PlayerSessionId, int NumberGodshrines)
        {
#if UNITY_XBOXONE
            var Context = new DataPlatformEventContext();
            Context.m_Uint32 = (uint) NumberGodshrines;

            EventsV1.BasicGameEvent(
                UserId,
                "GodshrineFound",
                PlayerSessionId,
                GameSessionId.BestGuess(),
                Context);
#endif
        }

        [Conditional("UNITY_XBOXONE")]
        public static void SendAppleCollected(string UserId, ref Guid PlayerSessionId, int NumberApple)
        {
#if UNITY_XBOXONE
            var Context = new DataPlatformEventContext();
            Context.m_Uint32 = (uint) NumberApple;

            EventsV1.BasicGameEvent(
                UserId,
                "AppleCollected",
                PlayerSessionId,
                GameSessionId.BestGuess(),
                Context);
#endif
        }

        [Conditional("UNITY_XBOXONE")]
        public static void SendGodpowerUsed(string UserId, ref Guid PlayerSessionId)
        {
#if UNITY_XBOXONE
            EventsV1.BasicGameEvent(
                UserId,
                "GodpowerUsed",
                PlayerSessionId,
                GameSessionId.BestGuess());
#endif
        }

        [Conditional("UNITY_XBOXONE")]
        public static void SendAchievementDone(string UserId, ref Guid PlayerSessionId, string AchievementId)
        {
#if UNITY_XBOXONE
            var Context = new DataPlatformEventContext();
            Context.m_String = AchievementId;

            EventsV1.BasicGameEvent(
                UserId,
                "AchievementDone",
                PlayerSessionId,
                GameSessionId.BestGuess(),
                Context);
#endif
        }
    }
}
