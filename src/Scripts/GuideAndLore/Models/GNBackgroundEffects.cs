/*
 * Keeps a list of background effect entries, each a dictionary mapping zone names to numeric
 * effects plus a "name" key, and answers queries over them. Adding an entry posts a
 * GNNotificationBackgroundEffectAdded notification. Queries either filter entries for one zone or
 * sum that zone's effects. For the "money" zone both entriesForZone and totalEffectForZone scale
 * values by the current game's culture boost factor while its boost end date is still in the
 * future.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GNBackgroundEffects : ISerializationCallbackReceiver
{
	public GNBackgroundEffects()
	{
		this.effects = new List<GNDictionary>();
	}

	public int countOfEffects()
	{
		return this.effects.Count;
	}

	public void addEntryWithEffects(string name, GNDictionary effects)
	{
		this.addEntryWithEffectsIsExclusive(name, effects, false);
	}

	/// <summary>
	/// The name is written into the caller's dictionary before the check, so the passed entry is
	/// changed even when it is rejected. With isExclusive, an entry is added only if no existing
	/// entry has that name; the return value tells whether it was added.
	/// </summary>
	public bool addEntryWithEffectsIsExclusive(string name, GNDictionary entry, bool isExclusive)
	{
		entry.Add("name", name);
		if (isExclusive)
		{
			if (this.entryWithName(name) == null)
			{
				this.effects.Add(entry);
				NSNotificationCenter.postNotification("GNNotificationBackgroundEffectAdded");
				return true;
			}
		}
		else
		{
			this.effects.Add(entry);
			NSNotificationCenter.postNotification("GNNotificationBackgroundEffectAdded");
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns copies, so the money rescaling below never changes the stored entries. Entries
	/// lacking the zone key, or whose value reads as zero through intValue, are left out.
	/// </summary>
	public List<GNDictionary> entriesForZone(string zoneName)
	{
		List<GNDictionary> list = new List<GNDictionary>();
		double timeMultiplier = 1;
		if (AppDelegate.Instance.currentGame.cultureBoostEndDate.timeIntervalSinceNow() > 0)	// is culture/mine boost active?
			timeMultiplier = AppDelegate.Instance.currentGame.cultureBoostFactor;
		foreach (GNDictionary item in this.effects)
		{
			GNDictionary entryCopy = item.Copy();
			list.Add(entryCopy);
			if (!entryCopy.ContainsKey(zoneName))
				list.Remove(entryCopy);
			else if (entryCopy.ValueForKey(zoneName).intValue() == 0)
				list.Remove(entryCopy);
			else if(zoneName == "money")
            {
				// Example: a money value of 1500 with an active factor of 2 becomes the string
				// "3,000" under current-culture N0 formatting, replacing the number in the copy.
				double newMoneyValue = entryCopy.ValueForKey("money").doubleValue() * timeMultiplier;
				entryCopy.Add("money", newMoneyValue.ToString("N0"));
            }
		}
		return list;
	}

	/// <summary>
	/// Entries whose value is exactly zero match neither sign, and matching entries are returned as
	/// stored, not copied.
	/// </summary>
	public List<GNDictionary> entriesForZoneAndIsPositive(string zoneName, bool isPositive)
	{
		List<GNDictionary> list = new List<GNDictionary>();
		foreach (GNDictionary item in this.effects)
		{
			if (item.ContainsKey(zoneName))
			{
				if (isPositive && item.ValueForKey(zoneName).doubleValue() > 0.0)
					list.Add(item);
				else if (!isPositive && item.ValueForKey(zoneName).doubleValue() < 0.0)
					list.Add(item);
			}
		}
		return list;
	}

	/// <summary>
	/// Entries without the zone count as zero. Example: money effects 100 and -20 with an active
	/// boost factor of 1.5 give 120; with no active boost they give 80.
	/// </summary>
	public double totalEffectForZone(string zoneName)
	{
		double total = 0.0;
		double timeMultiplier = 1;
		if (AppDelegate.Instance.currentGame.cultureBoostEndDate.timeIntervalSinceNow() > 0)	// is culture/mine boost active?
			timeMultiplier = AppDelegate.Instance.currentGame.cultureBoostFactor;
		foreach (GNDictionary current in this.effects)
		{
			double zoneEffect = 0.0;
			if (current.ContainsKey(zoneName))
				zoneEffect = current.ValueForKey(zoneName).doubleValue();
			if (zoneName == "money")
				total += zoneEffect * timeMultiplier;
			else
				total += zoneEffect;
		}
		return total;
	}

	/// <summary>
	/// Linear scan that returns the first entry with a matching name, or null if none matches.
	/// </summary>
	public GNDictionary entryWithName(string name)
	{
		foreach (GNDictionary item in this.effects)
		{
			if (item.ValueForKey("name") == name)
				return item;
		}
		return null;
	}

	public void OnBeforeSerialize()
	{
	}

	public void OnAfterDeserialize()
	{
	}

	/// <summary>
	/// Stored effect entries, in the order they were added.
	/// </summary>
	public List<GNDictionary> effects;
}
