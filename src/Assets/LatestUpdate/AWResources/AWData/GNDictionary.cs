using System;
using System.Collections.Generic;

// String-to-string map that JsonUtility can save inside a game: entries in insertion order, one per key.
[Serializable]
public class GNDictionary {
    public List<GNStringEntry> entries = new List<GNStringEntry>();

    public GNDictionary() {
    }
    public GNDictionary(string key, string value) {
        Add(key, value);
    }

    public void Add(string key, string value) {
        GNStringEntry entry = EntryForKey(key);
        if (entry != null)
            entry.value = value;
        else
            entries.Add(new GNStringEntry(key, value));
    }
    public bool ContainsKey(string key) {
        return EntryForKey(key) != null;
    }
    public string ValueForKey(string key) {
        GNStringEntry entry = EntryForKey(key);
        return entry != null ? entry.value : null;
    }

    public GNDictionary Copy() {
        GNDictionary copy = new GNDictionary();
        foreach (GNStringEntry entry in entries) {
            copy.entries.Add(new GNStringEntry(entry.key, entry.value));
        }
        return copy;
    }

    private GNStringEntry EntryForKey(string key) {
        if (entries == null)
            entries = new List<GNStringEntry>();
        foreach (GNStringEntry entry in entries) {
            if (entry.key == key)
                return entry;
        }
        return null;
    }
}
