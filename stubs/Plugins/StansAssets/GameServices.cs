// Stand-in for Stan's Assets' game services (sign-in and leaderboards): one local player signs in;
// each player's best score per leaderboard id is kept in a file under persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> where T : class, new()
    {
        static T instance;
        public static T Instance { get { return instance ?? (instance = new T()); } }
        public static bool HasInstance { get { return instance != null; } }
    }
}

namespace UnionAssets.FLE { internal static class Imported { } }

public enum UM_TimeSpan { ALLTIME, WEEK, TODAY }

public enum UM_CollectionType { GLOBAL, FRIENDS }

public class UM_Player
{
    public string Name { get; internal set; }
}

public class UM_Score
{
    public UM_Player Player { get; internal set; }
    public long LongScore { get; internal set; }
}

public class UM_Error
{
    public int Code { get; internal set; }
    public string Description { get; internal set; }
}

public class UM_Leaderboard
{
    internal readonly List<UM_Score> scores = new List<UM_Score>();

    /// <summary>
    /// Returns a copy of every loaded score whatever time span and collection are asked for; Google
    /// Play and Game Center give separate results per time span and for friends or everyone.
    /// </summary>
    public List<UM_Score> GetScoresList(UM_TimeSpan timeSpan, UM_CollectionType collection) { return new List<UM_Score>(scores); }
}

public class UM_LeaderboardResult
{
    public bool IsSucceeded { get; internal set; }
    public UM_Leaderboard Leaderboard { get; internal set; }
    public UM_Error Error { get; internal set; }
}

public class UM_GameServiceManager : SA.Common.Pattern.Singleton<UM_GameServiceManager>
{
    public static event Action OnPlayerConnected;
    public static event Action OnPlayerDisconnected;
    public static event Action<UM_LeaderboardResult> ActionScoresListLoaded;
    public static event Action<UM_LeaderboardResult> ActionScoreSubmitted;

    public bool IsConnected { get; private set; }
    public UM_Player Player { get; private set; }

    public void Connect()
    {
        // Sign-in here cannot fail and IsConnected is already true when Connect returns; the real
        // services sign in asynchronously and can fail or be cancelled.
        IsConnected = true;
        Player = new UM_Player { Name = Environment.UserName };
        Debug.Log("Game services: signed in as " + Player.Name);
        Later.Run(() => OnPlayerConnected?.Invoke());
    }

    public void Disconnect()
    {
        IsConnected = false;
        Debug.Log("Game services: signed out");
        Later.Run(() => OnPlayerDisconnected?.Invoke());
    }

    static string ScoreFile { get { return Path.Combine(Application.persistentDataPath, "leaderboards.txt"); } }

    /// <summary>Lines of leaderboard id, player name and best score, tab separated.</summary>
    static List<string[]> ReadScores()
    {
        var rows = new List<string[]>();
        if (File.Exists(ScoreFile))
            foreach (string line in File.ReadAllLines(ScoreFile))
            {
                string[] row = line.Split('\t');
                if (row.Length == 3) rows.Add(row);
            }
        return rows;
    }

    public void LoadTopScores(string leaderboardId, int maxResults, UM_TimeSpan timeSpan, UM_CollectionType collection)
    {
        var result = new UM_LeaderboardResult { IsSucceeded = IsConnected };
        if (IsConnected)
        {
            result.Leaderboard = new UM_Leaderboard();
            foreach (string[] row in ReadScores())
                if (row[0] == leaderboardId)
                    result.Leaderboard.scores.Add(new UM_Score { Player = new UM_Player { Name = row[1] }, LongScore = long.Parse(row[2]) });
            result.Leaderboard.scores.Sort((a, b) => b.LongScore.CompareTo(a.LongScore));
            if (result.Leaderboard.scores.Count > maxResults) result.Leaderboard.scores.RemoveRange(maxResults, result.Leaderboard.scores.Count - maxResults);
        }
        else result.Error = new UM_Error { Code = 1, Description = "not signed in" };
        Later.Run(() => ActionScoresListLoaded?.Invoke(result));
    }

    public UM_Score GetCurrentPlayerScore(string leaderboardId, UM_TimeSpan timeSpan, UM_CollectionType collection)
    {
        if (!IsConnected) return null;
        foreach (string[] row in ReadScores())
            if (row[0] == leaderboardId && row[1] == Player.Name)
                return new UM_Score { Player = Player, LongScore = long.Parse(row[2]) };
        return null;
    }

    /// <summary>Keeps the player's best score.</summary>
    public void SubmitScore(string leaderboardId, long score, int context)
    {
        var result = new UM_LeaderboardResult { IsSucceeded = IsConnected };
        if (IsConnected)
        {
            List<string[]> rows = ReadScores();
            string[] mine = rows.Find(r => r[0] == leaderboardId && r[1] == Player.Name);
            if (mine == null) rows.Add(mine = new[] { leaderboardId, Player.Name, "0" });
            if (score > long.Parse(mine[2])) mine[2] = score.ToString();
            File.WriteAllLines(ScoreFile, rows.ConvertAll(r => string.Join("\t", r)));
        }
        else result.Error = new UM_Error { Code = 1, Description = "not signed in" };
        Later.Run(() => ActionScoreSubmitted?.Invoke(result));
    }
}
