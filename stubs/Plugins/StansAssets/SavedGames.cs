// Stand-in for Stan's Assets' cloud saves (Google Play snapshots and Game Center saves): each save
// is a file named after it in a folder of this machine that stands for the cloud. The folder lies
// beside persistentDataPath, not in it, so that a new install finds it; GAME_CLOUD_PATH moves it.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

internal static class CloudFolder
{
    public static string Get(string service)
    {
        string root = Environment.GetEnvironmentVariable("GAME_CLOUD_PATH");
        if (string.IsNullOrEmpty(root))
            root = Path.Combine(Path.GetDirectoryName(Application.persistentDataPath.TrimEnd(Path.DirectorySeparatorChar)), "cloud");
        string path = Path.Combine(root, service);
        Directory.CreateDirectory(path);
        return path;
    }
}

public class GP_SnapshotMeta
{
    public string Title { get; internal set; }
    public string Description { get; internal set; }
    public long LastModifiedTimestamp { get; internal set; }
}

public class GP_Snapshot
{
    public byte[] bytes { get; internal set; }
    public GP_SnapshotMeta meta { get; internal set; }
}

public class GP_SpanshotLoadResult
{
    public bool IsSucceeded { get; internal set; }
    public string Message { get; internal set; }
    public GP_Snapshot Snapshot { get; internal set; }
}

public class GP_SnapshotConflict
{
    public GP_Snapshot Snapshot { get; internal set; }
    public GP_Snapshot ConflictingSnapshot { get; internal set; }

    public void Resolve(GP_Snapshot snapshot) { GooglePlaySavedGamesManager.Write(snapshot); }
}

public class GooglePlaySavedGamesManager
{
    static GooglePlaySavedGamesManager instance;

    public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded;
    public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult;
    // One machine's folder never holds two versions of a snapshot, so no conflict is raised.
#pragma warning disable CS0067
    public static event Action<GP_SnapshotConflict> ActionConflict;
#pragma warning restore CS0067

    public static GooglePlaySavedGamesManager Instance { get { return instance ?? (instance = new GooglePlaySavedGamesManager()); } }

    static string FileOf(string name) { return Path.Combine(CloudFolder.Get("snapshots"), name); }

    internal static void Write(GP_Snapshot snapshot) { File.WriteAllBytes(FileOf(snapshot.meta.Title), snapshot.bytes); }

    public void LoadSpanshotByName(string name)
    {
        var result = new GP_SpanshotLoadResult();
        if (File.Exists(FileOf(name)))
        {
            result.IsSucceeded = true;
            result.Message = "Snapshot loaded";
            // Only the bytes, the name and the file's write time come back, since
            // CreateNewSnapshot stores neither the description, the cover image nor the played
            // time; Google Play keeps all three in the snapshot's metadata.
            result.Snapshot = new GP_Snapshot
            {
                bytes = File.ReadAllBytes(FileOf(name)),
                meta = new GP_SnapshotMeta { Title = name, LastModifiedTimestamp = new DateTimeOffset(File.GetLastWriteTimeUtc(FileOf(name))).ToUnixTimeMilliseconds() }
            };
        }
        else result.Message = "No snapshot named " + name;
        Later.Run(() => ActionGameSaveLoaded?.Invoke(result));
    }

    public void CreateNewSnapshot(string name, string description, Texture2D image, byte[] data, long playedTime)
    {
        var snapshot = new GP_Snapshot
        {
            bytes = data,
            meta = new GP_SnapshotMeta { Title = name, Description = description, LastModifiedTimestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() }
        };
        Write(snapshot);
        Later.Run(() => ActionGameSaveResult?.Invoke(new GP_SpanshotLoadResult { IsSucceeded = true, Message = "Snapshot saved", Snapshot = snapshot }));
    }
}

public class GK_Error
{
    public int Code { get; internal set; }
    public string Message { get; internal set; }
}

public class GK_SavedGame
{
    public event Action<GK_SaveDataLoaded> ActionDataLoaded;
    public string Name { get; internal set; }
    public byte[] Data { get; internal set; }

    public void LoadData()
    {
        string file = Path.Combine(CloudFolder.Get("gamecenter"), Name);
        var result = new GK_SaveDataLoaded { SavedGame = this, IsSucceeded = File.Exists(file) };
        if (result.IsSucceeded) Data = File.ReadAllBytes(file);
        else result.Error = new GK_Error { Code = 1, Message = "No save named " + Name };
        Later.Run(() => ActionDataLoaded?.Invoke(result));
    }
}

public class GK_FetchResult
{
    public bool IsSucceeded { get; internal set; }
    public List<GK_SavedGame> SavedGames { get; internal set; }
    public GK_Error Error { get; internal set; }
}

public class GK_SaveDataLoaded
{
    public bool IsSucceeded { get; internal set; }
    public GK_SavedGame SavedGame { get; internal set; }
    public GK_Error Error { get; internal set; }
}

public class GK_SaveResult
{
    public bool IsSucceeded { get; internal set; }
}

public class ISN_GameSaves
{
    static ISN_GameSaves instance;

    public static event Action<GK_FetchResult> ActionSavesFetched;
    public static event Action<GK_SaveResult> ActionGameSaved;

    public static ISN_GameSaves Instance { get { return instance ?? (instance = new ISN_GameSaves()); } }

    public void FetchSavedGames()
    {
        var result = new GK_FetchResult { IsSucceeded = true, SavedGames = new List<GK_SavedGame>() };
        foreach (string file in Directory.GetFiles(CloudFolder.Get("gamecenter")))
            result.SavedGames.Add(new GK_SavedGame { Name = Path.GetFileName(file) });
        Later.Run(() => ActionSavesFetched?.Invoke(result));
    }

    public void SaveGame(byte[] data, string name)
    {
        File.WriteAllBytes(Path.Combine(CloudFolder.Get("gamecenter"), name), data);
        Later.Run(() => ActionGameSaved?.Invoke(new GK_SaveResult { IsSucceeded = true }));
    }
}
