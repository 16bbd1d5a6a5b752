/*
 * Models sites on a planet's surface and a saved-game record. A base site holds a position in 0–1
 * map coordinates and an elevation sampled from the planet's height texture. An outpost subclass
 * owns mine modules and keeps per-resource noise textures cached as PNG files. Sites read
 * `AppDelegate.Instance.currentGame` for the planet name and game values, so a game must be loaded
 * before sites are built or mapped. Outpost lighting, revenue, ticking and demolish price are each
 * sums over its modules.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;

using System.Runtime.CompilerServices;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;


#pragma warning disable 0168

[System.Serializable]
public class GNOutpost : GNSite
{
	public string outpostID;
	public List<GNMine> modules;

	public double treasury;

	#region Constructors
	public GNOutpost() {}

	public GNOutpost (string name, double xPos, double yPos) : base(name, xPos, yPos)
	{
		// A random 32-character ID; it is part of the texture file names, so each outpost gets its
		// own cached maps.
		outpostID = GraphicExtensions.RandomStringOfLength(string.Empty, 32);

		modules = new List<GNMine>();

		treasury = 0;
		// The coroutine body calls all five map builds before its only `yield break`, so the work
		// is not spread over frames.
		AppDelegate.Instance.StartChildCoroutine(generateDistributionMaps());
	}
	#endregion

	public IEnumerator generateDistributionMaps()
	{
		for (int i=0;i<5;i++)
		{
			distributionMapForResource(i);
		}
		yield break;
	}

	#region GNMap Protocol
	public override double mapRadius()
	{
		// Works out to 5 times the planet size modifier.
		return 0.05 * GNConstants.GNPlanetSizeModifier * 100;
	}

	public override double mapLightCount()
	{
		double count = 0;
		foreach (GNMine mine in modules)
		{
			count += mine.level;
		}
		// For example, mines of level 1 and 3 give (1+3)*10 = 40.
		return count * 10;
	}
	#endregion

	#region Procedural Textures
	/// <summary>
	/// The first call for a given outpost and resource generates a noise texture and writes it as a
	/// PNG; later calls load that file instead. `LoadImage` replaces the 500x500 size given to the
	/// constructor.
	/// </summary>
	public Texture2D distributionMapForResource(int resourceID)
	{
		int mapSize = 500;

		if (!Directory.Exists(Archiver.ArchivePath() + "Textures/"))
			Directory.CreateDirectory(Archiver.ArchivePath() + "Textures/");

		string resourceDistId = "ResourceDist-" + outpostID + "-" + resourceID + ".png";

		if (File.Exists(Archiver.ArchivePath() + "Textures/" + resourceDistId))
		{
			byte[] distTextureBytes = File.ReadAllBytes(Archiver.ArchivePath() + "Textures/" + resourceDistId);
			Texture2D texture = new Texture2D(mapSize, mapSize);
			texture.LoadImage(distTextureBytes);
			return texture;
		}
		// The third argument steps with `resourceID`: 0→1, 1→2, 2→4, 3→5, 4→7.
		Texture2D resourceMap = AWConstants.perlinMapOfSizeAndContrast(mapSize, mapSize, (int)(resourceID*1.5f)+1, false);
		File.WriteAllBytes(Archiver.ArchivePath() + "Textures/" + resourceDistId, resourceMap.EncodeToPNG());
		return resourceMap;

	}
	#endregion

	public void incrementWithCount(int iterationCount)
	{
		foreach (GNMine mine in modules)
		{
			mine.incrementWithCount(iterationCount);
		}
	}

	public double outpostRevenue()
	{
		double cash = 0;
		foreach (GNMine mine in modules)
		{
			// Every mine is asked for its return over a fixed count of 30.
			cash += mine.harvestReturnWithCount(30);
		}

		return cash;
	}

	public Boolean isErisable()
	{
		return true;
	}

	public double newModulePrice()
	{
		// For example, with 2 modules the next one costs 50*3 = 150.
		return 50 * (modules.Count + 1);
	}

	public double elevationAtRectFromFrame(CGRect rect, CGRect sourceFrame)
	{
		Texture2D hMap =  heightMap();
		Debug.Log("texture: " + hMap.width + " / " + hMap.height);
		Debug.Log("    Rect: " + rect.x + " / " + rect.y + " / " + rect.width + " / " + rect.height);

		float ratio = hMap.width / sourceFrame.width;

		// The frame's y runs downward but the texture's rows run upward, so y is flipped. The
		// absolute value of `rect.y` is used, then everything is scaled into texture pixels by
		// `ratio`.
		Rect usableRect = new Rect(rect.x*ratio, (sourceFrame.height - Mathf.Abs(rect.y) - rect.height)*ratio, rect.width*ratio, rect.height*ratio);

		Texture2D usableTexture = hMap.cropAtRect(usableRect);

		var avg = usableTexture.AverageColorFromTexture();
		// Only the red channel of the averaged crop is returned as the elevation value.
		float output = avg.r;

		Debug.Log("    brightness: " + output);
		return output;
	}

    public override double demolishPrice()
    {
       // A flat 500 plus each module's own demolish price.
       double total = 500;
       foreach (GNMine mine in modules)
       {
           total += mine.demolishPrice();
       }

       return total;
    }
}
[Serializable]
public class GNSavedGame : ISerializationCallbackReceiver
{
    public GNGame game;
    public DateTime savedDate;

    public double  atmosphereLevel;
    public double  atmosphereColor;
    public double  biosphereLevel;
    public double  civilizationLevel;
    public double  cloudLevel;
    public double  heatLevel;
    public double  oceanLevel;
    public double  scienceLevel;

    public string  gameID;
    public string  planetName;
    public string  localizedPlanetName;
    public string  planetDesc;

    public Boolean isPaused;

    public GNFaction factionID;
    public double  independence;
    public int     totalGPs;
    public int     transferrableGPs;
    public int     transferredGPs;


    public long savedDateTimestamp;

    public GNSavedGame()
    {
    }

	public void OnBeforeSerialize()
	{
		// The date is kept as a long of file-time ticks so it survives serialization;
		// `OnAfterDeserialize` rebuilds it.
		savedDateTimestamp = savedDate.ToFileTimeUtc();
	}

	public void OnAfterDeserialize()
	{
		savedDate = DateTime.FromFileTime(savedDateTimestamp);
	}
}
[Serializable]
public class GNSite
{
	public string siteID;

    public string name;

    public double x;
    public double y;
    public double elevation;

    public GNBackgroundEffects effects;

	public GNSite()
	{
		name = string.Empty;
		effects = new GNBackgroundEffects();
	}

	public GNSite(string inputName, double xPosition, double yPosition)
	{
		siteID = GraphicExtensions.RandomStringOfLength(string.Empty, 32);
	    name = inputName.Trim();
	    x = xPosition;
	    y = yPosition;

		// Moons keep an elevation of 0 so they can be told apart from other sites

		if (!(this is GNMoon))
		{
		    // This samples the current game's height map, so a game must already be loaded.
		    elevation = calculateElevation();
		}
	    effects = new GNBackgroundEffects();
	}

    public static double elevationForXPositionAndYPosition(double xPosition, double yPosition)
    {
		Texture2D elevationMap;
		// With an empty planet name, the Lethe height texture is used instead.
		if (AppDelegate.Instance.currentGame.planetName != string.Empty)
		{
			elevationMap = WorldSphere.HeightMap(AppDelegate.Instance.currentGame.planetName);
		}
		else
		{
			elevationMap = Resources.Load("Planet_Lethe_Height") as Texture2D;
		}
		int cropRadius = 1;

		// Takes a 3x3 pixel window centred on the position, with y flipped. For example, a
		// 1000-pixel-wide map at x=0.5 gives cropX = 499, covering pixels 499–501. The red average
		// is divided by 255, giving 0–1.
		double cropX = Mathf.Floor((float)(elevationMap.width  * xPosition - cropRadius));
		double cropY = Mathf.Floor((float)(elevationMap.height * (1 - yPosition) - cropRadius));

		Texture2D areaTexture = elevationMap.cropAtRect(new Rect((float)cropX, (float)cropY, (float)(cropRadius*2 + 1), (float)(cropRadius*2 + 1)));
		UnityEngine.Color32 avg = areaTexture.AverageColorFromTexture();
		return avg.r / 255f;
    }

    public virtual Image map (Image imageView)
    {
		Texture2D diffuseMap = WorldSphere.DiffuseMap(AppDelegate.Instance.currentGame.planetName);

		// The crop half-size starts at `mapRadius`/8 with a minimum of 40, scaled for a
		// 1500-pixel-wide texture. A base site (radius 0) on a 3000-wide map gets 80, so the crop
		// is 160x160.
		int rcValue = (int)(mapRadius() * 0.125);
		rcValue = Mathf.Max(rcValue, 40);
		rcValue = Mathf.RoundToInt(rcValue * (diffuseMap.width / 1500.0f));

		Rect cropFrame = new Rect();
		cropFrame.x = diffuseMap.width * (float)x - rcValue;
		cropFrame.y = diffuseMap.height * (float)(1-y) - rcValue;
		cropFrame.width =  rcValue * 2;
		cropFrame.height = rcValue * 2;

		GNGame game = AppDelegate.Instance.currentGame;
		imageView = WorldSphere.CreateMiniMap(game.planetName, game.biomassRatio(), game.oceanTotalRatio(), 1 - game.iceLevel(), game.airPressureRatio(), game.oxygenRatio(), game.scienceLevel(), game.allSites(), cropFrame, imageView);

		return imageView;
    }
    public virtual Texture2D heightMap()
    {
		// Loads the height texture straight from Resources by planet name and crops it the same
		// way as `map`.
		Texture2D heightMap = Resources.Load("Planet_" + AppDelegate.Instance.currentGame.planetName + "_Height") as Texture2D;

		int rcValue = (int)(mapRadius() * 0.125f);
		rcValue = Mathf.Max(rcValue, 40);
		rcValue = Mathf.RoundToInt(rcValue * (heightMap.width / 1500.0f));

		Texture2D croppedMap = heightMap.cropAtRect(new Rect(heightMap.width * (float)x - rcValue, heightMap.height * (float)(1-y) - rcValue, rcValue*2, rcValue*2));
		return croppedMap;
    }

    public double calculateElevation()
    {
        return elevationForXPositionAndYPosition(x, y);
    }
    public double heightAboveNadir()
    {
        // Scales the 0–1 elevation by the game's elevation range; `heightAboveSeaLevel` then
        // subtracts the sea level.
        return elevation * AppDelegate.Instance.currentGame.elevationRange;
    }
    public double heightAboveSeaLevel()
    {
        return heightAboveNadir() - AppDelegate.Instance.currentGame.seaLevel();
    }

    /// <summary>
    /// The base site returns zero for price, radius and light count; `GNOutpost` overrides all
    /// three.
    /// </summary>
    public virtual double demolishPrice()
    {
        return 0;
    }

	public virtual double mapRadius()
	{
		return 0;
	}

	public virtual double mapLightCount()
	{
		return 0;
	}

}
