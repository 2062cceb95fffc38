/*
 * Keeps the game's saved values in one in-memory dictionary of objects keyed by string. The
 * dictionary is loaded from PlayerPrefs in Awake and written back as one binary-serialized,
 * encrypted, Base64 string under a single key. The typed Save and Get wrappers all route into the
 * generic Save<T> and Get<T>. Each Save updates the dictionary, then either writes at once or
 * schedules a single delayed commit on a coroutine, so a burst of saves becomes one write spaced
 * from the previous one. Restart reloads the stored data and the Main scene with saving switched
 * off until the scene has finished loading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using ScottGarland;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SaveGame : Singleton<SaveGame>
{
    private const string _GAME_NOT_LOADED_EXCEPTION = "Trying to access save game value before save game is loaded.";
    private const string _DESERIALIZING_ERROR = "Error deserializing saved game.";
    private const string _WRONG_VALUE_TYPE = "The value type you're trying to get ({0}) differs from the one stored in the SaveGame ({1}).";
    private const string _SAVE_GAME_KEY = "savegame";
    /// <summary>
    /// Smallest delay before a scheduled commit runs, even when the last write was long ago.
    /// </summary>
    private const float _DEFAULT_COMMIT_TIMEOUT_SEC = 0.5f;
    /// <summary>
    /// Target spacing between writes; a commit scheduled sooner than this after the last one is
    /// pushed back to meet it.
    /// </summary>
    private const int _COMMIT_FREQUENCY_SEC = 5;
    /// <summary>
    /// Set true by LoadGame on every path, including a failed deserialization; Get and GetBig throw
    /// while it is false.
    /// </summary>
    private bool _gameLoaded = false;
    /// <summary>
    /// True while a delayed commit coroutine is pending, so PrepareCommit schedules nothing more
    /// and many saves fold into one write.
    /// </summary>
    private bool _waitingToCommit = false;
    // used when we're restarting the game
    private bool _savingDisabled = false;

    // time played before we started this game session
    // (i.e.: time played last time the game was saved)
    private TimeSpan _previousGameSessionTimePlayed;
    /// <summary>
    /// Start of the current session for play-time math; reset by every LoadGame, including the one
    /// in Restart.
    /// </summary>
    private DateTime _loadedAt;
    /// <summary>
    /// Holds DateTime.MinValue until the first commit, so the first PrepareCommit sees a huge gap
    /// and waits only the half-second minimum.
    /// </summary>
    private DateTime _lastSaveDateTime;
    /// <summary>
    /// Kept so _ForceInstantCommit can stop the pending coroutine.
    /// </summary>
    private IEnumerator _waitingToCommitCoroutine;

    /// <summary>
    /// Replaced wholesale by LoadGame, so always reach it through Instance rather than caching it.
    /// </summary>
    private SaveGameData _saveGameData = new SaveGameData();
    /// <summary>
    /// Shared by loading and saving so both use the same Vector3/Vector2 surrogate mapping.
    /// </summary>
    private readonly BinaryFormatter _binaryFormatter = new BinaryFormatter() {
        SurrogateSelector = GetSurrogateSelector()
    };

    protected SaveGame() {}

    /// <summary>
    /// Loading here makes Get usable from Awake onward; before that it throws.
    /// </summary>
    private void Awake() {
        LoadGame();
    }

    public static void Restart() {
        Instance._Restart();
    }

    private void _Restart() {
        StartCoroutine(LoadSceneAsync("Main"));
    }

    /// <summary>
    /// Saving is disabled before LoadGame so no pending or new commit writes while the stored data
    /// replaces the in-memory values. Unsaved changes are discarded. Saves made during the load
    /// still land in the dictionary and are written by the first commit after EnableSaving.
    /// </summary>
    private IEnumerator LoadSceneAsync(string sceneName) {
        // restart game flow
        DisableSaving();
        LoadGame();

        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName);
        while (!asyncLoad.isDone) {
            yield return null;
        }

        EnableSaving();
        // collect garbage
        GC.Collect();
    }

    #region Public

    /// <summary>
    /// The key is overwritten whatever type it held before. For example, three Save calls within a
    /// second start only one commit coroutine, because PrepareCommit returns early while one is
    /// pending.
    /// </summary>
    public static void Save<T>(string key, T value, bool forceInstantCommit = false) {
        UpdateKey(key, value);

        if (forceInstantCommit) {
            Instance._ForceInstantCommit();
        }
        else {
            Instance.PrepareCommit();
        }
    }

    public static void SaveString(string key, string value, bool forceInstantCommit = false) {
        Save(key, value, forceInstantCommit);
    }

    public static void SaveInt(string key, int value, bool forceInstantCommit = false) {
        Save(key, value, forceInstantCommit);
    }

    public static void SaveLong(string key, long value, bool forceInstantCommit = false) {
        Save(key, value, forceInstantCommit);
    }

    public static void SaveFloat(string key, float value, bool forceInstantCommit = false) {
        Save(key, value, forceInstantCommit);
    }

    public static void SaveDouble(string key, double value, bool forceInstantCommit = false) {
        Save(key, value, forceInstantCommit);
    }

    public static void SaveDecimal(string key, decimal value, bool forceInstantCommit = false) {
        Save(key, value, forceInstantCommit);
    }

    public static void SaveBigInteger(string key, BigInteger value, bool forceInstantCommit = false)
    {
        Save(key, value, forceInstantCommit);
    }
    
    public static void SaveBool(string key, bool value, bool forceInstantCommit = false) {
        Save(key, value, forceInstantCommit);
    }

    public static void SaveDateTime(string key, DateTime value, bool forceInstantCommit = false) {
        Save(key, value, forceInstantCommit);
    }

    /// <summary>
    /// Lists and arrays are stored by reference, so mutating the list after saving changes what the
    /// next commit writes.
    /// </summary>
    public static void SaveListInt(string key, List<int> value, bool forceInstantCommit = false) {
        Save(key, value, forceInstantCommit);
    }

    public static void SaveTableInt(string key, int[] value, bool forceInstantCommit = false) 
    {
        Save(key, value, forceInstantCommit);
    }

    public static void SaveListBool(string key, List<bool> value, bool forceInstantCommit = false) {
        Save(key, value, forceInstantCommit);
    }

    public static void SaveListFloat(string key, List<float> value, bool forceInstantCommit = false) {
        Save(key, value, forceInstantCommit);
    }

    public static void SaveListDouble(string key, List<double> value, bool forceInstantCommit = false) {
        Save(key, value, forceInstantCommit);
    }

    public static void SaveListDecimal(string key, List<decimal> value, bool forceInstantCommit = false) {
        Save(key, value, forceInstantCommit);
    }

    public static void SaveListLong(string key, List<long> value, bool forceInstantCommit = false) {
        Save(key, value, forceInstantCommit);
    }

    public static void SaveListBigInteger(string key, List<BigInteger> value, bool forceInstantCommit = false) {
        Save(key, value, forceInstantCommit);
    }

    public static void SaveListString(string key, List<string> value, bool forceInstantCommit = false) {
        Save(key, value, forceInstantCommit);
    }

    public static void SaveDictionaryStringBool(string key, Dictionary<string, bool> value, bool forceInstantCommit = false) {
        Save(key, value, forceInstantCommit);
    }

    public static void SaveEncryptedInt(string key, EncryptedInt value, bool forceInstantCommit = false) {
        Save(key, value, forceInstantCommit);
    }

    public static void SaveEncryptedDouble(string key, EncryptedDouble value, bool forceInstantCommit = false) {
        Save(key, value, forceInstantCommit);
    }

    public static void SaveEncryptedDecimal(string key, EncryptedDecimal value, bool forceInstantCommit = false) {
        Save(key, value, forceInstantCommit);
    }

    public static void SaveEncryptedBigInteger(string key, EncryptedBigInteger value, bool forceInstantCommit = false) {
        Save(key, value, forceInstantCommit);
    }

    /// <summary>
    /// The cast unboxes an object, so a value type must match exactly. SaveInt("gold", 5) followed
    /// by GetLong("gold") raises InvalidCastException, which becomes the wrapped type-mismatch
    /// exception. A missing key returns defaultValue. A null key is not caught here.
    /// </summary>
    public static T Get<T>(string key, T defaultValue = default(T)) {
        if (!Instance._gameLoaded) {
            throw new Exception(_GAME_NOT_LOADED_EXCEPTION);
        }

        try {
            return (T) Instance._saveGameData.dictionary[key];
        }
        catch (KeyNotFoundException) {
            return defaultValue;
        }
        catch (InvalidCastException) {
            Type expected = typeof(T);
            Type got = Instance._saveGameData.dictionary[key].GetType();
            throw new Exception(string.Format(_WRONG_VALUE_TYPE, expected, got));
        }
    }

    /// <summary>
    /// Same lookup as Get, but the mismatch message formats defaultValue itself instead of
    /// typeof(T), so it shows the default's text, or nothing when it is null.
    /// </summary>
    public static T GetBig<T>(string key, T defaultValue = default(T))
    {
        if (!Instance._gameLoaded)
        {
            throw new Exception(_GAME_NOT_LOADED_EXCEPTION);
        }


        try
        {
            return (T)Instance._saveGameData.dictionary[key];
        }
        catch (KeyNotFoundException)
        {
            return defaultValue;
        }
        catch (InvalidCastException)
        {
            T expected = defaultValue;
            Type got = Instance._saveGameData.dictionary[key].GetType();

            throw new Exception(string.Format(_WRONG_VALUE_TYPE, expected, got));
        }
    }
    public static string GetString(string key, string defaultValue = null) {
        return Get(key, defaultValue);
    }

    public static int GetInt(string key, int defaultValue = 0) {
        return Get(key, defaultValue);
    }

    public static long GetLong(string key, long defaultValue = 0) {
        return Get(key, defaultValue);
    }

    public static bool GetBool(string key, bool defaultValue = false) {
        return Get(key, defaultValue);
    }

    public static float GetFloat(string key, float defaultValue = 0f) {
        return Get(key, defaultValue);
    }

    public static double GetDouble(string key, double defaultValue = 0.0) {
        return Get(key, defaultValue);
    }

    public static decimal GetDecimal(string key, decimal defaultValue = decimal.Zero) {
        return Get(key, defaultValue);
    }

    /// <summary>
    /// A null default compiles because this BigInteger is a reference type, so a missing key
    /// returns null here.
    /// </summary>
    public static BigInteger GetBigInteger(string key, BigInteger defaultValue = null)
    {
        return Get(key, defaultValue);
    }

    public static DateTime GetDateTime(string key, DateTime defaultValue = default(DateTime)) {
        return Get(key, defaultValue);
    }

    public static List<int> GetListInt(string key, List<int> defaultValue = null) {
        var l = Get(key, defaultValue);
        // A missing key with a null default, or a stored null, yields a new empty list. That list
        // is not written back, so changes to it are lost unless it is saved.
        return l ?? defaultValue ?? new List<int>();
    }

    public static int[] GetTableInt(string key, int[] defaultValue = null) 
    {
        var l = Get(key, defaultValue);
        // Same fallback chain as the list getters, ending in a zero-length array.
        return l ?? defaultValue ?? new int[0];
    }

    public static List<bool> GetListBool(string key, List<bool> defaultValue = null) {
        var l = Get(key, defaultValue);
        return l ?? defaultValue ?? new List<bool>();
    }

    public static List<float> GetListFloat(string key, List<float> defaultValue = null) {
        var l = Get(key, defaultValue);
        return l ?? defaultValue ?? new List<float>();
    }

    public static List<double> GetListDouble(string key, List<double> defaultValue = null) {
        var l = Get(key, defaultValue);
        return l ?? defaultValue ?? new List<double>();
    }

    public static List<decimal> GetListDecimal(string key, List<decimal> defaultValue = null) {
        var l = Get(key, defaultValue);
        return l ?? defaultValue ?? new List<decimal>();
    }

    public static List<long> GetListLong(string key, List<long> defaultValue = null) {
        var l = Get(key, defaultValue);
        return l ?? defaultValue ?? new List<long>();
    }

    public static List<BigInteger> GetListBigInteger(string key, List<BigInteger> defaultValue = null) {
        var l = Get(key, defaultValue);
        return l ?? defaultValue ?? new List<BigInteger>();
    }

    public static List<string> GetListString(string key, List<string> defaultValue = null) {
        var l = Get(key, defaultValue);
        return l ?? defaultValue ?? new List<string>();
    }

    public static Dictionary<string, bool> GetDictionaryStringBool(string key, Dictionary<string, bool> defaultValue = null) {
        var l = Get(key, defaultValue);
        return l ?? defaultValue ?? new Dictionary<string, bool>();
    }

    public static EncryptedInt GetEncryptedInt(string key, EncryptedInt defaultValue = null) {
        var l = Get(key, defaultValue);
        // The fresh instance is only returned, not stored under the key.
        return l ?? defaultValue ?? new EncryptedInt();
    }

    public static EncryptedDouble GetEncryptedDouble(string key, EncryptedDouble defaultValue = null) {
        var l = Get(key, defaultValue);
        return l ?? defaultValue ?? new EncryptedDouble();
    }

    public static EncryptedDecimal GetEncryptedDecimal(string key, EncryptedDecimal defaultValue = null) {
        var l = Get(key, defaultValue);
        return l ?? defaultValue ?? new EncryptedDecimal();
    }

    public static EncryptedBigInteger GetEncryptedBigInteger(string key, EncryptedBigInteger defaultValue = null) {
        var l = Get(key, defaultValue);
        return l ?? defaultValue ?? new EncryptedBigInteger();
    }

    // SaveGame utils

    public static void ClearSavedGame() {
        // Wipes every PlayerPrefs key, not only the save blob. The in-memory dictionary is
        // untouched, so the next commit writes it back unless Restart reloads first.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    public static void ResetSavedGame() {
        PlayerPrefs.DeleteAll();
        // Written after DeleteAll so this flag survives the wipe.
        PlayerPrefs.SetInt("ResetSaveFinal", 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The default DateTime acts as "now". Example: 2 h stored from earlier sessions and a load 10
    /// min ago give 2 h 10 min.
    /// </summary>
    public static TimeSpan GetTimePlayed(DateTime currentTime = new DateTime()) {
        if (currentTime == default(DateTime)) {
            currentTime = DateTime.UtcNow;
        }


        var playedInThisSession = currentTime - Instance._loadedAt;
        return Instance._previousGameSessionTimePlayed + playedInThisSession;
    }

    /// <summary>
    /// Becomes true again after ClearSavedGame or ResetSavedGame removes the blob.
    /// </summary>
    public static bool IsFirstLaunch() {
        return !SaveGameExists();
    }
    
    public static bool SaveGameExists() {
        return PlayerPrefs.HasKey(_SAVE_GAME_KEY);
    }
    #endregion

    #region Private

    private void DisableSaving() {
        _savingDisabled = true;
    }

    private void EnableSaving() {
        _savingDisabled = false;
    }

    private static void UpdateKey<T>(string key, T value) {
        // Changes memory only; the caller decides when to commit.
        Instance._saveGameData.dictionary[key] = value;
    }

    /// <summary>
    /// Reverses Commit's pipeline: Base64 decode, then decrypt, then deserialize. On any failure
    /// the exception is logged and _gameLoaded is still set, so the game runs on whatever
    /// _saveGameData held before. The next commit then overwrites the stored blob.
    /// </summary>
    private void LoadGame() {
        if (SaveGameExists()) {
            try {
                var data64 = PlayerPrefs.GetString(_SAVE_GAME_KEY);
                var dataBytes = Convert.FromBase64String(data64);
                var decryptedData = Cryptography.Decrypt(dataBytes);

                var memoryStream = new MemoryStream(decryptedData);

                _saveGameData = (SaveGameData) _binaryFormatter.Deserialize(memoryStream);
                if (_saveGameData.dictionary == null) {
                    // An empty dictionary is installed before throwing, so later Get calls see no
                    // keys instead of hitting a null dictionary.
                    _saveGameData.dictionary = new Dictionary<string, object>();
                    throw new Exception(_DESERIALIZING_ERROR);
                }

                _gameLoaded = true;
                // Must follow setting _gameLoaded, because Get throws while it is false.
                _previousGameSessionTimePlayed = Get("timePlayed", new TimeSpan());
            }
            catch (Exception e) {
                _gameLoaded = true;
                Debug.LogException(e);
            }
        }
        else {
            // A save cleared in this run (Reset) leaves no old values or play time to be committed again.
            _saveGameData = new SaveGameData();
            _previousGameSessionTimePlayed = new TimeSpan();
            _gameLoaded = true;
        }
        
        // Set on every path, so play time in this session counts from the latest load.
        _loadedAt = DateTime.UtcNow;
    }

    private void PrepareCommit() {
        if (_waitingToCommit) {
            return;
        }

        // last save was < _COMMIT_FREQUENCY_SEC ago 
        DateTime now = DateTime.UtcNow;
        // Duration() takes the absolute value, so a clock that moved backwards still counts as
        // elapsed time.
        double secondsSinceLastSave = (now - _lastSaveDateTime).Duration().TotalSeconds;
        double elapsedSaveDiff = _COMMIT_FREQUENCY_SEC - secondsSinceLastSave;

        // Example: last save 2 s ago gives 5 − 2 = 3 s of wait. A last save 10 s ago gives −5,
        // raised to the 0.5 s minimum.
        float secondsToWait = (float) Math.Max(elapsedSaveDiff, _DEFAULT_COMMIT_TIMEOUT_SEC);

        _waitingToCommitCoroutine = WaitingToCommitCoroutine(secondsToWait);
        StartCoroutine(_waitingToCommitCoroutine);
    }

    public static void ForceInstantCommit() {
        Instance._ForceInstantCommit();
    }

    private void _ForceInstantCommit() {
        // Stopping the pending coroutine first keeps it from writing a second time after this
        // commit.
        if (_waitingToCommit) {
            StopCoroutine(_waitingToCommitCoroutine);
            _waitingToCommit = false;
        }
        Commit();
    }

    private void Commit() {
        // While disabled, _lastSaveDateTime is not touched, so spacing is measured from the last
        // real write.
        if (_savingDisabled) {
            return;
        }

        DateTime now = DateTime.UtcNow;

        _lastSaveDateTime = now;
        // Stored so the next LoadGame restores it as the earlier-session play time.
        UpdateKey("timePlayed", GetTimePlayed(now));
        UpdateKey("savedAt", now);

        byte[] encryptedData = PrepareEncryptedData();
        SaveEncryptedDataToPlayerPrefs(encryptedData);
    }

    public static void SaveEncryptedDataToPlayerPrefs(byte[] encryptedData)
    {
        var base64 = Convert.ToBase64String(encryptedData);
        PlayerPrefs.SetString(_SAVE_GAME_KEY, base64);
        // PlayerPrefs.Save flushes to disk now, not only when Unity quits.
        PlayerPrefs.Save();
    }

    public static byte[] PrepareEncryptedData()
    {
        var memoryStream = new MemoryStream();
        // Serializes the whole SaveGameData, every key, on each commit.
        Instance._binaryFormatter.Serialize(memoryStream, Instance._saveGameData);
        byte[] serializedData = memoryStream.ToArray();
        return Cryptography.Encrypt(serializedData);
    }

    private IEnumerator WaitingToCommitCoroutine(float secondsToWait) {
        // Unity runs a coroutine up to its first yield inside StartCoroutine, so this flag is
        // already set when PrepareCommit returns.
        _waitingToCommit = true;
        yield return new WaitForSeconds(secondsToWait);
        Commit();
        // Not reached if _ForceInstantCommit stops the coroutine, which is why that method clears
        // the flag itself.
        _waitingToCommit = false;
    }

    #endregion

    private void OnApplicationQuit () {
        // No commit happens here; quitting is handed to SaveLoad.instance.PrepareToQuit.
        SaveLoad.instance.PrepareToQuit();
    }

    void OnApplicationPause (bool isPaused) {
        if(isPaused) {
            SaveLoad.instance.PrepareToPause();
        } else {
            // A missing key does not match "true", so only a stored "true" leads OnResume to call
            // Restart.
            OnResume(PlayerPrefs.GetString("KilledApkSave"));
        }
    }

    public void OnResume(string state)
    {
        if(state == "true")
        {
            // Reloads stored data and the Main scene, dropping any in-memory changes that were not
            // committed.
            SaveGame.Restart();
        }
    }


    /// <summary>
    /// Both surrogates are registered for every streaming context, so they apply whenever the
    /// shared formatter saves or loads.
    /// </summary>
    private static SurrogateSelector GetSurrogateSelector() {
        var selector = new SurrogateSelector();
        selector.AddSurrogate(
            typeof(Vector3),
            new StreamingContext(StreamingContextStates.All), 
            new Vector3SerializationSurrogate()
        );
        selector.AddSurrogate(
            typeof(Vector2), 
            new StreamingContext(StreamingContextStates.All), 
            new Vector2SerializationSurrogate()
        );
        return selector;
    }
}
