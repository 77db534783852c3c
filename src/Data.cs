/*
 * Restores and backs up the game's local save files through the platform cloud services: Google
 * Play snapshots on Android and ISN_GameSaves on iPhone. loadSaveData checks the service, network,
 * connection and "LoadGame" flags first. It then starts an asynchronous fetch. The callbacks
 * unpack the blob with loadData, which writes each entry back through Rms, and call loadScene to
 * set isFinish. saveData packs every file in the documents folder into one blob using the same
 * layout, then hands it to the platform uploader. Callers poll isLoad and isFinish, because the
 * results arrive through event handlers that each handler unsubscribes itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class Data
{
    /// <summary>
    /// Lazily created shared instance; getInstance is the only accessor in this file that creates
    /// it.
    /// </summary>
    private static Data instance;
    private float fetchTime;
    /// <summary>
    /// Set by loadScene once a restore attempt ends, whether it succeeded, failed or was skipped.
    /// </summary>
    public bool isFinish;
    /// <summary>
    /// True while a cloud restore is in flight; cleared in the load callbacks.
    /// </summary>
    public bool isLoad;
    /// <summary>
    /// Fetched iCloud saves grouped by name, holding only names with exactly one save after
    /// CheckSavesOnDuplicates runs.
    /// </summary>
    public Dictionary<string, List<GK_SavedGame>> GameSaves = new Dictionary<string, List<GK_SavedGame>>();
    /// <summary>
    /// Names that had more than one save; the first list stored for a name is kept, and later
    /// duplicates do not replace it.
    /// </summary>
    public Dictionary<string, List<GK_SavedGame>> SavesConflicts = new Dictionary<string, List<GK_SavedGame>>();

    public Data()
    {
    }

    public static Data getInstance()
    {
        if (instance == null)
        {
            instance = new Data();
        }

        return instance;
    }

    /// <summary>
    /// Subscribes before requesting the fetch so the result event cannot be missed; the handler
    /// removes itself afterwards.
    /// </summary>
    public void Fetch()
    {
        Debug.Log("Start to fetch games!");
        ISN_GameSaves.ActionSavesFetched += HandleActionSavesFetched;
        ISN_GameSaves.Instance.FetchSavedGames();
    }

    void HandleActionSavesFetched(GK_FetchResult res)
    {
        if (res.IsSucceeded)
        {
            Debug.Log("Received " + res.SavedGames.Count + " game saves");
            foreach (GK_SavedGame save in res.SavedGames)
                Debug.Log("The name of the save game " + save.Name);
            Debug.Log("------------------------------------------");
            // Clearing first keeps saves from an earlier fetch from being counted twice under the
            // same name.
            GameSaves.Clear();
            //Group saves by name
            foreach (GK_SavedGame save in res.SavedGames)
            {
                if (!GameSaves.ContainsKey(save.Name))
                    GameSaves.Add(save.Name, new List<GK_SavedGame>());

                GameSaves[save.Name].Add(save);
            }
            //Check save conflicts
            Debug.Log("Check the saves on duplicates");
            // Conflict splitting must run before Load, because GetLoadedSave looks in GameSaves
            // first and then in SavesConflicts.
            CheckSavesOnDuplicates();
            Load();
        }
        else
        {
            loadScene();
            Debug.Log("Failed: " + res.Error.Message + " with code " + res.Error.Code);
        }
        ISN_GameSaves.ActionSavesFetched -= HandleActionSavesFetched;
    }

    void HandleActionDataLoaded(GK_SaveDataLoaded res)
    {
        if (res.IsSucceeded)
        {
            Debug.Log("Data loaded. data Length: " + res.SavedGame.Data.Length);
            loadData(res.SavedGame.Data);
            // Marks the restore as done so later loadSaveData calls return at the "LoadGame"
            // check.
            Rms.saveRMSInt("LoadGame", 1);
        }
        else
        {
            Debug.Log("Failed: " + res.Error.Message);
        }
        isLoad = false;
        loadScene();

        // The handler was attached to this specific saved game in Load, so it is detached from the
        // same object.
        res.SavedGame.ActionDataLoaded -= HandleActionDataLoaded;
    }

    void loadScene()
    {
        isFinish = true;
    }

    void Load()
    {
        Debug.Log("Start to load game!");
        GK_SavedGame savedGame = GetLoadedSave("dataPlanetHunter");
        if (savedGame == null)
        {
            Debug.Log("You don't have any saved game!");
            // With no cloud save present, the flag is still set so the fetch is not repeated on
            // the next launch.
            Rms.saveRMSInt("LoadGame", 1);
            loadScene();
            return;
        }
        else
        {
            Debug.Log("load");
        }

        // Loading is asynchronous; HandleActionDataLoaded finishes the restore and sets isFinish.
        savedGame.ActionDataLoaded += HandleActionDataLoaded;
        savedGame.LoadData();
    }

    private void CheckSavesOnDuplicates()
    {
        // Iterates a copy because removing keys from GameSaves while enumerating it would throw
        // InvalidOperationException.
        Dictionary<string, List<GK_SavedGame>> buff = new Dictionary<string, List<GK_SavedGame>>(GameSaves);
        foreach (KeyValuePair<string, List<GK_SavedGame>> pair in buff)
        {
            if (pair.Value.Count > 1)
            {
                if (!SavesConflicts.ContainsKey(pair.Key))
                    SavesConflicts.Add(pair.Key, pair.Value);

                // For example, two saves named "dataPlanetHunter" move to SavesConflicts, and
                // GameSaves loses that key.
                GameSaves.Remove(pair.Key);
            }
        }
        Debug.Log("------------------------------------------");
        Debug.Log("Duplicates " + SavesConflicts.Count);
        Debug.Log("Unique saves " + GameSaves.Count);
        Debug.Log("------------------------------------------");

    }

    /// <summary>
    /// Each guard ends the attempt immediately by setting isFinish, so a caller waiting on isFinish
    /// is released without a restore.
    /// </summary>
    public void loadSaveData()
    {
        if (Setting.isServiceOff)
        {
            loadScene();
            Debug.Log("return 1");
            return;
        }
        else if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("return 2");
            loadScene();
            return;
        }
        else if (!UM_GameServiceManager.HasInstance || !UM_GameServiceManager.Instance.IsConnected)
        {
            Debug.Log("return 3");
            loadScene();
            return;
        }
        else if (Rms.loadRMSInt("LoadGame") == 1)
        {
            Debug.Log("return 4");
            loadScene();
            return;
        }
        else
        {
            Debug.Log("load");
        }

        // On platforms other than Android and iPhone, nothing is started and isFinish stays
        // unchanged.
        if (Application.platform == RuntimePlatform.Android)
        {
            isLoad = true;
            GooglePlaySavedGamesManager.ActionGameSaveLoaded += ActionGameSaveLoaded;
            GooglePlaySavedGamesManager.Instance.LoadSpanshotByName("dataPlanetHunter");
        }
        else
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                isLoad = true;
                Fetch();
            }
        }
    }

    public void ActionGameSaveLoaded(GP_SpanshotLoadResult result)
    {
        Debug.Log("ActionGameSaveLoaded: " + result.Message);
        try
        {
            if (result.IsSucceeded)
            {
                // Null or empty snapshot bytes skip loadData, but a successful result still sets
                // the "LoadGame" flag below.
                if (result.Snapshot.bytes != null)
                {
                    if (result.Snapshot.bytes.Length != 0)
                    {
                        loadData(result.Snapshot.bytes);
                        GooglePlaySavedGamesManager.ActionGameSaveLoaded -= ActionGameSaveLoaded;
                    }

                }
                Rms.saveRMSInt("LoadGame", 1);
            }
            isLoad = false;
            Debug.Log("xong");
        }
        catch
        {
            Debug.Log("loi");
            isLoad = false;
            Rms.saveRMSInt("LoadGame", 1);
        }
        loadScene();
        // Removes the scene object named "loading", if one exists.
        if (GameObject.Find("loading") != null)
        {
            GameObject.Destroy(GameObject.Find("loading"));
        }
    }

    public void ActionGameSaveResult(GP_SpanshotLoadResult result)
    {
        GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;

        if (result.IsSucceeded)
        {
            Debug.Log("Games Saved: " + result.Snapshot.meta.Title);
        }
        else
        {
            Debug.Log("Games Saved fail");
        }
    }

    public void ActionConflict(GP_SnapshotConflict result)
    {
        Debug.Log("Conflict Detected: ");
        GP_Snapshot localSnapshot = result.Snapshot;
        GP_Snapshot conflictingSnapshot = result.ConflictingSnapshot;
        // Keeps whichever snapshot has the later LastModifiedTimestamp; on a tie the local
        // snapshot wins.
        GP_Snapshot resolvedSnapshot = localSnapshot;
        if (localSnapshot.meta.LastModifiedTimestamp < conflictingSnapshot.meta.LastModifiedTimestamp)
        {
            resolvedSnapshot = conflictingSnapshot;
        }

        result.Resolve(resolvedSnapshot);
        GooglePlaySavedGamesManager.ActionConflict -= ActionConflict;
    }

    /// <summary>
    /// Reads the layout written by saveData: an int count, then for each entry a UTF name, an int
    /// length and that many bytes.
    /// </summary>
    public void loadData(byte[] data)
    {
        Debug.Log("ASDASDASDASDASDASDASDASD");
        sbyte[] bytes = convertToSbyte(data);
        DataInputStream dataInput = new DataInputStream(bytes);
        int n = dataInput.readInt();
        for (int i = 0; i < n; i++)
        {
            string name = dataInput.readUTF();
            int length = dataInput.readInt();
            sbyte[] bytesData = new sbyte[length];
            for (int j = 0; j < length; j++)
            {
                bytesData[j] = dataInput.readByte();
            }
            Debug.Log("save name " + name);
            // The "LoadGame" entry is skipped so restored data cannot overwrite the local restore
            // flag.
            if (!name.Equals("LoadGame"))
            {
                Rms.saveRMS(name, bytesData);
            }
        }
    }

    public void saveData()
    {
        if (Setting.isServiceOff)
        {
            return;
        }
        else if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }
        else if (!UM_GameServiceManager.HasInstance || !UM_GameServiceManager.Instance.IsConnected)
        {
            return;
        }
        DataOutputStream dataOut = new DataOutputStream();

        // Every file in this folder is packed, in the order Directory.GetFiles returns them.
        string[] files = Directory.GetFiles(Rms.GetiPhoneDocumentsPath());

        // The count is written before the loop, so it includes any file later skipped for an empty
        // name.
        dataOut.writeInt(files.Length); //Number	file
        Debug.Log("file lent= " + files.Length);
        foreach (string file in files)
        {
            FileStream inp = new FileStream(file, FileMode.Open);
            string nameFile = inp.Name;
            // Strips the directory part of the path. Backslash is tried first, then forward slash;
            // for example, "a/b/save" becomes "save".
            if (inp.Name.LastIndexOf("\\") != -1)
            {
                nameFile = inp.Name.Substring(inp.Name.LastIndexOf("\\") + 1);
            }
            else if (inp.Name.LastIndexOf("/") != -1)
            {
                nameFile = inp.Name.Substring(inp.Name.LastIndexOf("/") + 1);
            }
            if(nameFile.Equals(string.Empty))
            {
                continue;
            }
            dataOut.writeUTF(nameFile); //1.name

            byte[] data = new byte[inp.Length];
            inp.Read(data, 0, data.Length);
            inp.Close();
            sbyte[] dataSb = ArrayCast.cast(data);
            dataOut.writeInt(data.Length); //2.Data Length
            dataOut.write(dataSb); //3.Data byte
            Debug.Log("name= " + nameFile);
        }
        sbyte[] vl = dataOut.toByteArray();
        byte[] bres = new byte[vl.Length];
        // Turns the stream's signed bytes back into unsigned bytes for the platform APIs; for
        // example, -1 becomes 255.
        for (int i = 0; i < bres.Length; i++)
        {
            bres[i] = convertSbyteToByte(vl[i]);
        }
        Debug.Log("data lent= " + bres.Length);
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                {
                    // Runs as a coroutine on MainUI so the screenshot can wait until the frame has
                    // finished rendering.
                    MainUI.main.GetComponent<MainUI>().StartCoroutine(MakeScreenshotAndSaveGameData(bres));
                    break;
                }
            case RuntimePlatform.IPhonePlayer:
                {
                    iCloudSave(bres);
                    break;
                }
        }
    }

    public void iCloudSave(byte[] dataByte)
    {
        ISN_GameSaves.ActionGameSaved += HandleActionGameSaved;
        ISN_GameSaves.Instance.SaveGame(dataByte, "dataPlanetHunter");
    }

    public IEnumerator MakeScreenshotAndSaveGameData(byte[] dataByte)
    {

        // ReadPixels needs the frame to be fully rendered, which is only guaranteed after
        // WaitForEndOfFrame.
        yield return new WaitForEndOfFrame();

        // Only a single pixel is captured to serve as the snapshot cover image.
        int width = 1;  // size is 1 px 
        int height = 1;
        Texture2D Screenshot = new Texture2D(width, height, TextureFormat.RGB24, false);
        Screenshot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        Screenshot.Apply();

        GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
        GooglePlaySavedGamesManager.ActionConflict += ActionConflict;
        GooglePlaySavedGamesManager.Instance.CreateNewSnapshot("dataPlanetHunter", "saveGame", Screenshot, dataByte, 20000);
        // The texture is destroyed right after CreateNewSnapshot is called.
        GameObject.Destroy(Screenshot);
    }

    public GK_SavedGame GetLoadedSave(string saveGameName)
    {
        if (GameSaves.ContainsKey(saveGameName))
            return GameSaves[saveGameName][0];
        if (SavesConflicts.ContainsKey(saveGameName))
            return SavesConflicts[saveGameName][0];
        return null;
    }

    public void HandleActionGameSaved(GK_SaveResult res)
    {
        ISN_GameSaves.ActionGameSaved -= HandleActionGameSaved;
        if (res.IsSucceeded)
        {
            Debug.Log("Saved");
        }
        else
        {
            Debug.Log("Failed: ");
        }
    }

    public byte convertSbyteToByte(sbyte var)
    {
        if (var > 0)
        {
            return (byte)var;
        }
        // Maps negative values into 0–255 by adding 256; for example, -128 becomes 128.
        return (byte)(var + 256);
    }

    public sbyte[] convertToSbyte(byte[] scr)
    {
        sbyte[] bytes = new sbyte[scr.Length];
        for (int i = 0; i < scr.Length; i++)
        {
            // The unchecked cast reinterprets the bits; for example, 200 becomes -56.
            bytes[i] = (sbyte)scr[i];
        }
        return bytes;
    }
}
