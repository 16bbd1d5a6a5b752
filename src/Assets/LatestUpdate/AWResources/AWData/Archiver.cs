/*
 * Keeps all saved values in one JSON file, data.json in a SavedData folder under the app's
 * persistent data path, in the shape of GNData. Every read goes through LoadAll, which creates the
 * file if it is missing and deserializes the whole file with JsonUtility. Every write loads the
 * whole file, changes one entry and rewrites the complete file. Nothing is cached, so each call
 * sees the file as it is at that moment, and the whole file is parsed again on each access.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Archiver {

    #region file functions
    public static string ArchivePath() {
        string path = String.Empty;

        path = Application.persistentDataPath;

        return path + "/SavedData/";
    }
    static string DataPath() {
        return ArchivePath() + "data.json";
    }
    /// <summary>
    /// Writes a minimal seed object only when data.json is absent, so existing data is left alone;
    /// CreateDirectory does nothing when the folder already exists.
    /// </summary>
    static void CreateArchive() {
        if (File.Exists(DataPath()) == false) {
            Directory.CreateDirectory(ArchivePath());
            string json = "{\"name\": \"TerraGenesis\"}";
            StreamWriter sr = File.CreateText(DataPath());
            sr.Close();
            File.WriteAllText(DataPath(), json);
        }
    }
    /// <summary>
    /// CreateText creates or truncates the file before WriteAllText replaces its contents, so the
    /// file holds only the new JSON.
    /// </summary>
    public static void SaveToFile(string json) {

        StreamWriter sr = File.CreateText(DataPath());
        sr.Close();
        File.WriteAllText(DataPath(), json);
    }
    #endregion

    #region access functions
    /// <summary>
    /// Every access method below starts here, so the file is created on first use.
    /// </summary>
    public static GNData LoadAll() {
        CreateArchive();
        string filePath = DataPath();
        string dataAsJson = File.ReadAllText(filePath);
        GNData loadedData = JsonUtility.FromJson<GNData>(dataAsJson);
        return loadedData;
    }
    /// <summary>
    /// Empties all five entry lists but keeps firstInstalled, then writes the result back.
    /// </summary>
    public static void Clear() {
        GNData data = LoadAll();
        data.stringEntries.Clear();
        data.dictEntries.Clear();
        data.listEntries.Clear();
        data.gameEntries.Clear();
        data.worldEntries.Clear();
        string json = JsonUtility.ToJson(data);
        SaveToFile(json);
    }
    /// <summary>
    /// Removes only the saved game under this key; strings, dictionaries, lists and worlds with the
    /// same key stay, because each kind has its own key space.
    /// </summary>
    public static void DeleteGame(string identifier) {
        GNData data = LoadAll();
        data.RemoveGame(identifier);
        string json = JsonUtility.ToJson(data);
        SaveToFile(json);
    }
    /// <summary>
    /// True if the identifier is used in any of the five collections.
    /// </summary>
    public static bool Exists(string identifier) {
        GNData data = LoadAll();
        bool exists = false;
        if (data.ContainsKey(identifier))
            exists = true;
        if (data.ContainsDictKey(identifier))
            exists = true;
        if (data.ContainsListKey(identifier))
            exists = true;
        if (data.ContainsGameKey(identifier))
            exists = true;
        if (data.ContainsWorldKey(identifier))
            exists = true;

        return exists;
    }
    #endregion

    #region info functions
    /// <summary>
    /// Turns the stored file-time count back into a DateTime with DateTime.FromFileTime, which
    /// yields local time.
    /// </summary>
    public static DateTime firstInstalled() {

        return DateTime.FromFileTime(LoadAll().firstInstalled);
    }

    public static int CountEntries() {
        return LoadAll().CountEntries();
    }
    public static int CountDicts() {
        return LoadAll().CountDicts();
    }
    public static int CountLists() {
        return LoadAll().CountLists();
    }
    public static int CountGames() {
        return LoadAll().CountGames();
    }
    public static int CountWorlds() {
        return LoadAll().CountWorlds();
    }

    /// <summary>
    /// Returns the stored values in file order with their keys dropped; AllGeneratedWorldNames
    /// below returns only the keys of the world entries.
    /// </summary>
    public static List<GNSavedGame> AllGames() {
        List<GNSavedGameEntry> loadedGames = LoadAll().gameEntries;
        List<GNSavedGame> games = new List<GNSavedGame>();
        foreach (GNSavedGameEntry entry in loadedGames)
            games.Add(entry.value);
        return games;
    }
    public static List<GNGeneratedWorld> AllWorlds() {
        List<GNGeneratedWorldEntry> loadedWorlds = LoadAll().worldEntries;
        List<GNGeneratedWorld> worlds = new List<GNGeneratedWorld>();
        foreach (GNGeneratedWorldEntry entry in loadedWorlds)
            worlds.Add(entry.value);
        return worlds;
    }
    public static List<string> AllGeneratedWorldNames() {
        List<GNGeneratedWorldEntry> loadedWorlds = LoadAll().worldEntries;
        List<string> names = new List<string>();
        foreach (GNGeneratedWorldEntry entry in loadedWorlds)
            names.Add(entry.key);
        return names;
    }
    #endregion

    #region load functions
    /// <summary>
    /// Returns null when no string entry has this key; LoadBool, LoadInt, LoadFloat and LoadDouble
    /// parse this result with string extension methods.
    /// </summary>
    public static string Load(string identifier) {

        GNData data = LoadAll();
        if (data.ContainsKey(identifier)) {
            return data.ValueForKey(identifier);
        }

        return null;
    }
    public static bool LoadBool(string identifier) {
        return Load(identifier).boolValue();
    }
    public static int LoadInt(string identifier) {
        return Load(identifier).intValue();
    }
    public static float LoadFloat(string identifier) {
        return Load(identifier).floatValue();
    }
    public static double LoadDouble(string identifier) {
        return Load(identifier).doubleValue();
    }
    public static GNDictionary LoadDict(string identifier) {
        GNData data = LoadAll();
        if (data.ContainsDictKey(identifier))
            return data.DictForKey(identifier);

        return null;
    }
    /// <summary>
    /// Unlike the other loaders, a missing key yields a new empty list rather than null.
    /// </summary>
    public static List<string> LoadList(string identifier) {

        GNData data = LoadAll();
        if (data.ContainsListKey(identifier))
            return data.ListForKey(identifier);

        return new List<string>();
    }
    public static GNSavedGame LoadGame(string identifier) {
        GNData data = LoadAll();
        if (data.ContainsGameKey(identifier))
            return data.GameForKey(identifier);
        return null;
    }
    public static GNGeneratedWorld LoadWorld(string identifier) {
        GNData data = LoadAll();
        if (data.ContainsWorldKey(identifier))
            return data.WorldForKey(identifier);
        return null;
    }
    #endregion

    #region save functions
    /// <summary>
    /// The scalar overloads below store value.ToString(), so every scalar becomes a string entry
    /// and they share one key space; saving an int under a key that held a bool replaces it. Float
    /// and double text follows the current culture's number format.
    /// </summary>
    public static void Save(string value, string identifier) {
        GNData data = LoadAll();
        data.Add(identifier, value);
        string json = JsonUtility.ToJson(data);
        SaveToFile(json);
    }
    public static void Save(bool value, string identifier) {
        Save(value.ToString(), identifier);
    }
    public static void Save(Int32 value, string identifier) {
        Save(value.ToString(), identifier);
    }
    public static void Save(float value, string identifier) {
        Save(value.ToString(), identifier);
    }
    public static void Save(Double value, string identifier) {
        Save(value.ToString(), identifier);
    }
    /// <summary>
    /// Each overload replaces any entry of the same kind under this key and rewrites the whole
    /// file.
    /// </summary>
    public static void Save(GNDictionary value, string identifier) {
        GNData data = LoadAll();
        data.Add(identifier, value);
        string json = JsonUtility.ToJson(data);
        SaveToFile(json);
    }
    public static void Save(List<string> value, string identifier) {
        GNData data = LoadAll();
        data.Add(identifier, value);
        string json = JsonUtility.ToJson(data);
        SaveToFile(json);
    }
    public static void Save(GNSavedGame value, string identifier) {
        GNData data = LoadAll();
        data.Add(identifier, value);
        string json = JsonUtility.ToJson(data);
        SaveToFile(json);
    }
    public static void Save(GNGeneratedWorld value, string identifier) {
        GNData data = LoadAll();
        data.Add(identifier, value);
        string json = JsonUtility.ToJson(data);
        SaveToFile(json);
    }
    #endregion
}
