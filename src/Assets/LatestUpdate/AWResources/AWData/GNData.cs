/*
 * The in-memory form of the save file, with five separate collections of key/value entries:
 * strings, dictionaries, string lists, saved games and generated worlds. They are Lists of small
 * serializable entry classes because JsonUtility does not serialize Dictionary fields. Lookups
 * scan linearly and return the first match. Each collection is its own key space, so one key can
 * appear in several. Add removes any existing entry before appending, so through Add a key appears
 * at most once per collection, and a replaced entry moves to the end.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GNData {
    /// <summary>
    /// Set from the clock when a GNData is constructed, as UTC file-time ticks;
    /// Archiver.firstInstalled converts it back.
    /// </summary>
    public long firstInstalled = DateTime.Now.ToFileTimeUtc();

    public List<GNStringEntry> stringEntries = new List<GNStringEntry>();
    public List<GNDictEntry> dictEntries = new List<GNDictEntry>();
    public List<GNListEntry> listEntries = new List<GNListEntry>();

    public List<GNSavedGameEntry> gameEntries = new List<GNSavedGameEntry>();
    public List<GNGeneratedWorldEntry> worldEntries = new List<GNGeneratedWorldEntry>();

    /// <summary>
    /// Each count covers one collection; CountEntries counts only the string entries.
    /// </summary>
    public int CountEntries() {
        return stringEntries.Count;
    }
    public int CountDicts() {
        return dictEntries.Count;
    }
    public int CountLists() {
        return listEntries.Count;
    }
    public int CountGames() {
        return gameEntries.Count;
    }
    public int CountWorlds() {
        return worldEntries.Count;
    }

    /// <summary>
    /// A null value is stored as given, and ValueForKey then returns null just as for a missing
    /// key.
    /// </summary>
    public void Add(string key, string value) {
        if (ContainsKey(key)) {
            Remove(key);
        }
        GNStringEntry entry = new GNStringEntry(key, value);
        stringEntries.Add(entry);
    }
    public void Add(string key, GNDictionary value) {
        if (ContainsDictKey(key))
            RemoveDict(key);
        GNDictEntry entry = new GNDictEntry(key, value);
        dictEntries.Add(entry);
    }
    public void Add(string key, List<string> value) {
        if (ContainsListKey(key))
            RemoveList(key);
        GNListEntry entry = new GNListEntry(key, value);
        listEntries.Add(entry);
    }
    public void Add(string key, GNSavedGame value) {
        if (ContainsGameKey(key))
            RemoveGame(key);
        GNSavedGameEntry entry = new GNSavedGameEntry(key, value);
        gameEntries.Add(entry);
    }
    public void Add(string key, GNGeneratedWorld value) {
        if (ContainsWorldKey(key))
            RemoveWorld(key);
        GNGeneratedWorldEntry entry = new GNGeneratedWorldEntry(key, value);
        worldEntries.Add(entry);
    }

    /// <summary>
    /// Starts from a fresh sentinel entry that is not in the list. The entry classes don't override
    /// Equals, so Contains compares references and the sentinel never matches, which leaves the
    /// list unchanged when the key is absent. Only the first entry with the key is removed. The
    /// other Remove methods follow the same pattern.
    /// </summary>
    public void Remove(string key) {
        GNStringEntry entryToBeRemoved = new GNStringEntry(string.Empty, string.Empty);
        foreach (GNStringEntry entry in stringEntries) {
            if (entry.key == key) {
                entryToBeRemoved = entry;
                break;
            }
        }
        if (stringEntries.Contains(entryToBeRemoved)) {
            stringEntries.Remove(entryToBeRemoved);
        }
    }
    public void RemoveDict(string key) {
        GNDictEntry entryToBeRemoved = new GNDictEntry(string.Empty, null);
        foreach (GNDictEntry entry in dictEntries) {
            if (entry.key == key) {
                entryToBeRemoved = entry;
                break;
            }
        }
        if (dictEntries.Contains(entryToBeRemoved)) {
            dictEntries.Remove(entryToBeRemoved);
        }
    }
    public void RemoveList(string key) {
        GNListEntry entryToBeRemoved = new GNListEntry(string.Empty, null);
        foreach (GNListEntry entry in listEntries) {
            if (entry.key == key) {
                entryToBeRemoved = entry;
                break;
            }
        }
        if (listEntries.Contains(entryToBeRemoved)) {
            listEntries.Remove(entryToBeRemoved);
        }
    }
    public void RemoveGame(string key) {
        GNSavedGameEntry entryToBeRemoved = new GNSavedGameEntry(string.Empty, null);
        foreach (GNSavedGameEntry entry in gameEntries) {
            if (entry.key == key) {
                entryToBeRemoved = entry;
                break;
            }
        }
        if (gameEntries.Contains(entryToBeRemoved)) {
            gameEntries.Remove(entryToBeRemoved);
        }
    }
    public void RemoveWorld(string key) {
        GNGeneratedWorldEntry entryToBeRemoved = new GNGeneratedWorldEntry(string.Empty, null);
        foreach (GNGeneratedWorldEntry entry in worldEntries) {
            if (entry.key == key) {
                entryToBeRemoved = entry;
                break;
            }
        }
        if (worldEntries.Contains(entryToBeRemoved)) {
            worldEntries.Remove(entryToBeRemoved);
        }
    }

    /// <summary>
    /// Keys are compared with string ==, which is ordinal and case-sensitive; a null key matches
    /// only entries whose key is null.
    /// </summary>
    public bool ContainsKey(string key) {
        foreach (GNStringEntry entry in stringEntries) {
            if (entry.key == key)
                return true;
        }

        return false;
    }
    public bool ContainsDictKey(string key) {
        foreach (GNDictEntry entry in dictEntries) {
            if (entry.key == key)
                return true;
        }

        return false;
    }
    public bool ContainsListKey(string key) {
        foreach (GNListEntry entry in listEntries) {
            if (entry.key == key)
                return true;
        }

        return false;
    }
    public bool ContainsGameKey(string key) {
        foreach (GNSavedGameEntry entry in gameEntries) {
            if (entry.key == key)
                return true;
        }
        return false;
    }
    public bool ContainsWorldKey(string key) {
        foreach (GNGeneratedWorldEntry entry in worldEntries) {
            if (entry.key == key)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Returns null both for a missing key and for an entry holding null; callers that must tell
    /// these apart check ContainsKey first, as Archiver.Load does.
    /// </summary>
    public string ValueForKey(string key) {
        foreach (GNStringEntry entry in stringEntries) {
            if (entry.key == key)
                return entry.value;
        }

        return null;
    }
    public GNDictionary DictForKey(string key) {
        foreach (GNDictEntry entry in dictEntries) {
            if (entry.key == key)
                return entry.value;
        }

        return null;
    }
    /// <summary>
    /// Returns the stored list itself, so changes made by the caller alter this object's entry.
    /// </summary>
    public List<string> ListForKey(string key) {
        foreach (GNListEntry entry in listEntries) {
            if (entry.key == key)
                return entry.value;
        }

        return null;
    }
    public GNSavedGame GameForKey(string key) {
        foreach (GNSavedGameEntry entry in gameEntries) {
            if (entry.key == key)
                return entry.value;
        }
        return null;
    }
    public GNGeneratedWorld WorldForKey(string key) {
        foreach (GNGeneratedWorldEntry entry in worldEntries) {
            if (entry.key == key)
                return entry.value;
        }
        return null;
    }
}

/// <summary>
/// Pairs a key with its value so that JsonUtility writes it as one object in stringEntries; the
/// entry classes below do the same for their value types.
/// </summary>
[Serializable]
public class GNStringEntry {
    public string key;
    public string value;

    public GNStringEntry(string inputKey, string inputValue) {
        key = inputKey;
        value = inputValue;
    }
}

[Serializable]
public class GNDictEntry {
    public string key;
    public GNDictionary value;

    public GNDictEntry(string inputKey, GNDictionary inputValue) {
        key = inputKey;
        value = inputValue;
    }
}

[Serializable]
public class GNListEntry {
    public string key;
    public List<string> value;

    public GNListEntry(string inputKey, List<string> inputValue) {
        key = inputKey;
        value = inputValue;
    }
}

[Serializable]
public class GNSavedGameEntry {
    public string key;
    public GNSavedGame value;

    public GNSavedGameEntry(string inputKey, GNSavedGame inputValue) {
        key = inputKey;
        value = inputValue;
    }
}

[Serializable]
public class GNGeneratedWorldEntry {
    public string key;
    public GNGeneratedWorld value;

    public GNGeneratedWorldEntry(string inputKey, GNGeneratedWorld inputValue) {
        key = inputKey;
        value = inputValue;
    }
}
