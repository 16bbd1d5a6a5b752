/*
 * Builds a rendered world from two primitive spheres: a surface sphere with a custom planet shader
 * and a slightly larger atmosphere sphere around it. Populate stores the world's levels and site
 * list and then calls CreateWorld, which assembles the textures. Diffuse and height maps come from
 * a bundled resource, or from a PNG already written under the archive path, or are generated and
 * written there. The emission map joins an optional bundled glow texture with city lights drawn
 * for each site. The static CreateMap and CreateMiniMap reuse the same texture builders to dress a
 * UI Image instead of a sphere, and Update spins both spheres each frame and, when shouldAnimate
 * is set, plays a terraforming animation by rewriting shader values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// ## GN World Sphere ##
public class WorldSphere : MonoBehaviour
{
  /// <summary>
  /// Picks the bundled resources and cache file names for this world, and sets the spin direction
  /// in Update.
  /// </summary>
  public string planetName;
  public GameObject planetSphere;
  public GameObject atmoSphere;
  /// <summary>
  /// Turns on the terraform animation in Update; it only has an effect once Populate has created
  /// both spheres.
  /// </summary>
  public bool shouldAnimate;
  /// <summary>
  /// Seconds added up by Update while shouldAnimate is set, then divided by 25 to give normalized
  /// progress; every animated value has reached its cap by about 34 seconds.
  /// </summary>
  private float AnimationProgress;

  /// <summary>
  /// Levels passed to the shaders as floats by CreateWorld. CloudColorLevel feeds the atmosphere's
  /// OxygenLevel property, and Update overwrites it during the animation.
  /// </summary>
  public double WaterLevel;
  public double BioLevel;
  public double IceLevel;
  public double CloudLevel;
  public double CloudColorLevel;
  public double ScienceLevel;

  // ## determines if buildings should appear on the night side of a planet.
  public static double cityLightsLimit()
  {
    // Returns a fixed constant; nothing in this class reads it.
    return 100000000000;
  }

  /// <summary>
  /// Sites drawn as city lights into the emission map; it must be non-null when CreateWorld runs,
  /// because its Count is read without a check.
  /// </summary>
  public List<GNSite> sites;
  public Material surfaceMaterial;
  /// <summary>
  /// Degrees per second for the surface; Update turns the atmosphere at twice this rate.
  /// </summary>
  public float RotationSpeed = 10f;
  /// <summary>
  /// Read inside CreateWorld, so it has to be set before Populate is called.
  /// </summary>
  public bool shouldAddNormal = true;
  public float AnimationSpeed = 1f;

  /// <summary>
  /// Copies every level and the site list into the fields, then builds the spheres; each call
  /// creates a new pair of primitives.
  /// </summary>
  public void Populate(string aPlanetName, double aBioLevel, double aWaterLevel, double aIceLevel, double aCloudLevel, double aCloudColorLevel, double aScienceLevel, List<GNSite> aSites)
  {
    planetName = aPlanetName;
    BioLevel = aBioLevel;
    WaterLevel = aWaterLevel;
    IceLevel = aIceLevel;
    CloudLevel = aCloudLevel;
    CloudColorLevel = aCloudColorLevel;
    ScienceLevel = aScienceLevel;
    sites = aSites;
    CreateWorld();
  }

  // # - Instantiating World
  void CreateWorld()
  {
    // # -- Planet Setup & Color change 
    planetSphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);
    planetSphere.name = planetName;
    // Unit scale at the origin; the atmosphere copies this position, and Move or Resize change
    // both spheres later.
    planetSphere.transform.localScale = new Vector3(1f, 1f, 1f);
    planetSphere.transform.position = new Vector3(0f, 0f, 0f);

    // ### --- Creating Texture
    Texture2D surfaceHeightMap = HeightMap(planetName);

    // ### --- Loading Shader & Applying Biome
    surfaceMaterial = new Material(Shader.Find("Custom/PlanetSurface"));
    // Comes after the HeightMap call above. When DiffuseMap has to generate colors it calls
    // HeightMap again, which then loads the PNG that the first call wrote, so the colors follow
    // the same terrain.
    surfaceMaterial.mainTexture = DiffuseMap(planetName);

    // ### --- Applying Tectonics
    surfaceMaterial.SetTexture("_HeightMap", surfaceHeightMap);
    // The ocean bump and ice pole textures are shared by every world, unlike the per-world height
    // and diffuse maps.
    surfaceMaterial.SetTexture("_OceanBumpMap", Resources.Load("oceans_normal") as Texture);
    surfaceMaterial.SetTexture("_IcePolesMap", Resources.Load("ice_base") as Texture);

    // ### --- Adding Normal Mapping

    if (shouldAddNormal)
      StartCoroutine(AddNormalMap(surfaceMaterial));

    // ### --- Adding Science & Glow Maps
      // ### --- Adding Science & Glow from World
        Texture2D sciMap;
        // A per-world glow texture is optional: Resources.Load gives null when it is absent, and
        // Unity's object truth test below treats that as false.
        sciMap = Resources.Load("Planet_" + planetName + "_Glow") as Texture2D;

        // ### --- Adding Sci Overlay & Other Second Maps
        // ### --- Creating a default Transparent Emission Map if none exists
        if (sites.Count > 0 && sciMap)
        {
              // Sites plus a bundled glow: the generated city lights are the base, and the glow is
              // blended on top by its own alpha, starting at pixel 0,0.
              sciMap = overlayTextureAtOrigin(cityLightsMapForCitiesWithScienceLevel(sites, ScienceLevel), sciMap, new Vector2(0, 0));
        }
        else if (sites.Count > 0)
        {
              // Sites but no glow: the city lights layer is used on its own.
              sciMap = cityLightsMapForCitiesWithScienceLevel(sites, ScienceLevel);
        }
        else if (!sciMap)
        {
              // Neither sites nor glow: a 2x2 fully transparent texture, so _EmissionMap is always
              // bound. With a glow but no sites, none of the branches run and the glow is used as
              // loaded.
              sciMap = new Texture2D(2, 2, TextureFormat.ARGB32, false);
              sciMap.SetPixel(0, 0, Color.clear);
              sciMap.SetPixel(0, 1, Color.clear);
              sciMap.SetPixel(1, 0, Color.clear);
              sciMap.SetPixel(1, 1, Color.clear);
              sciMap.Apply();
        }
        surfaceMaterial.SetTexture("_EmissionMap", sciMap);

    // ### --- Feeding values to Shader 
    surfaceMaterial.SetFloat("WaterLevel", (float)WaterLevel);
    surfaceMaterial.SetFloat("BioLevel", (float)BioLevel);
    surfaceMaterial.SetFloat("IceLevel", (float)IceLevel);
    // Fixed ocean color; CreateMap and CreateMiniMap pass the same value.
    surfaceMaterial.SetColor("WaterColor", new Color(0.004f, 0.211f, 0.348f, 1.0f));

    // ### --- Completing the Surface Orb
    planetSphere.GetComponent<Renderer>().material = surfaceMaterial;

    // # -- Atmosphere Setup & Color Change
    atmoSphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);
    atmoSphere.name = planetName + " Atmosphere";
    // 2% larger than the surface so it wraps the planet; Resize and animateScale keep this 1.02
    // ratio.
    atmoSphere.transform.localScale = new Vector3(1.02f, 1.02f, 1.02f);
    atmoSphere.transform.position = planetSphere.transform.position;

    // ### --- Creating the texture
    Texture atmoMask;
    // Attempt to find special only if exists, elsewise we continue!
    atmoMask = Resources.Load("Planet_" + planetName + "_Clouds") as Texture;
    // Falls back to a shared cloud mask when the world has no bundled one.
    if (!atmoMask)
      atmoMask = Resources.Load("Clouds_Max") as Texture;

    // ### --- Loading Shader & Applying Special Feature
    Material atmoMaterial = new Material(Shader.Find("Custom/Atmosphere"));
    atmoMaterial.mainTexture = Resources.Load("Clouds_Base") as Texture;
    // The base clouds go in the main texture and the per-world mask in _MaxTex.
    atmoMaterial.SetTexture("_MaxTex", atmoMask);

    atmoMaterial.SetFloat("CloudLevel", (float)CloudLevel);
    // The atmosphere shader names this value OxygenLevel; it is fed from CloudColorLevel.
    atmoMaterial.SetFloat("OxygenLevel", (float)CloudColorLevel);

    // ### --- Completing the Atmosphere Orb
    atmoSphere.GetComponent<Renderer>().material = atmoMaterial;
  }

  //#### -- Create map image and apply
  public static Image CreateMap(string planetName, double BioLevel, double WaterLevel, double IceLevel, double CloudLevel, double CloudColorLevel, double ScienceLevel, List<GNSite> sites, Image inputImage)
  {
    // ### --- Creating Textures
    Texture2D diffuseMap = DiffuseMap(planetName);
    // The sprite covers the whole diffuse texture, with its pivot at the bottom-left corner.
    Sprite diffuseMapSprite = Sprite.Create(diffuseMap, new Rect(0f, 0f, diffuseMap.width, diffuseMap.height), new Vector2(0f, 0f));
    diffuseMapSprite.name = planetName;

    // ### --- Creating the texture
    Texture2D surfaceHeightMap = HeightMap(planetName);

    // ### --- Loading Shader & Applying Biome
    Material surfaceMaterial = new Material(Shader.Find("Unlit/PlanetMapShader"));
    surfaceMaterial.mainTexture = diffuseMap;

    // ### --- Applying Tectonics
    surfaceMaterial.SetTexture("_HeightMap", surfaceHeightMap);
    // Unlike the sphere, the flat map gets no ocean bump texture and no normal map.
    surfaceMaterial.SetTexture("_IcePolesMap", Resources.Load("ice_base") as Texture);

    // ### --- Adding Science & Glow from World
      Texture2D sciMap;
      // Picks the emission texture with the same three cases as CreateWorld, so a glow with no
      // sites is used as loaded.
      sciMap = Resources.Load("Planet_" + planetName + "_Glow") as Texture2D;

      // ### --- Adding Sci Overlay & Other Second Maps
      // ### --- Creating a default Transparent Emission Map if none exists
      if (sites.Count > 0 && sciMap)
      {
          sciMap = overlayTextureAtOrigin(cityLightsMapForCitiesWithScienceLevel(sites, ScienceLevel), sciMap, new Vector2(0, 0));
      }
      else if (sites.Count > 0)
      {
          sciMap = cityLightsMapForCitiesWithScienceLevel(sites, ScienceLevel);
      }
      else if (!sciMap)
      {
          sciMap = new Texture2D(2, 2, TextureFormat.ARGB32, false);
          sciMap.SetPixel(0, 0, Color.clear);
          sciMap.SetPixel(0, 1, Color.clear);
          sciMap.SetPixel(1, 0, Color.clear);
          sciMap.SetPixel(1, 1, Color.clear);
          sciMap.Apply();
      }
      surfaceMaterial.SetTexture("_EmissionMap", sciMap);

    // ### --- Feeding values to Shader
    surfaceMaterial.SetFloat("WaterLevel", (float)WaterLevel);
    surfaceMaterial.SetFloat("BioLevel", (float)BioLevel);
    surfaceMaterial.SetFloat("IceLevel", (float)IceLevel);
    surfaceMaterial.SetColor("WaterColor", new Color(0.004f, 0.211f, 0.348f, 1.0f));

    // ### --- Completing the Surface Map Material
    inputImage.sprite = diffuseMapSprite;
    // The caller's Image is changed in place and also returned, so the return value is inputImage
    // itself.
    inputImage.material = surfaceMaterial;

    return inputImage;
  }

  // #### -- Create mini map and apply
  public static Image CreateMiniMap(string planetName, double BioLevel, double WaterLevel, double IceLevel, double CloudLevel, double CloudColorLevel, double ScienceLevel, List<GNSite> sites, Rect mapArea, Image inputImage)
  {
    // ### --- Creating Textures
    Texture2D diffuseMap = DiffuseMap(planetName);
    // DiffuseMap is called twice: the first result only supplies the width that scales mapArea
    // into other textures' pixel space, and the second is cropped to mapArea for display.
    Texture2D diffuseMapCropped = GraphicExtensions.cropAtRect(DiffuseMap(planetName), mapArea);
    Sprite diffuseMapSprite = Sprite.Create(diffuseMapCropped, new Rect(0f, 0f, diffuseMapCropped.width, diffuseMapCropped.height), new Vector2(0f, 0f));
    diffuseMapSprite.name = planetName;

    // ### --- Creating the texture
    Texture2D surfaceHeightMap = HeightMap(planetName);

    // mapArea is measured in diffuse-map pixels, so each other texture is cropped with the
    // rectangle scaled by its width ratio. Example: a 1024-wide height map against a 2048-wide
    // diffuse map gives 0.5, turning (400, 200, 300, 150) into (200, 100, 150, 75).
    float rawMultiplier = (float)surfaceHeightMap.width / diffuseMap.width;
    surfaceHeightMap = GraphicExtensions.cropAtRect(surfaceHeightMap, new Rect(mapArea.x * rawMultiplier, mapArea.y * rawMultiplier, mapArea.width * rawMultiplier, mapArea.height * rawMultiplier));

    // Loaded as a Texture2D because cropAtRect needs one, and it is scaled the same way as the
    // height map.
    Texture2D icePolesMap = Resources.Load<Texture2D>("ice_base");

    // cut mapper to match diffuse source.
    float iceMultiplier = (float)icePolesMap.width / diffuseMap.width;
    icePolesMap = GraphicExtensions.cropAtRect(icePolesMap, new Rect(mapArea.x * iceMultiplier, mapArea.y * iceMultiplier, mapArea.width * iceMultiplier, mapArea.height * iceMultiplier));

    // ### --- Loading Shader & Applying Biome
    Material surfaceMaterial = new Material(Shader.Find("Unlit/PlanetMapShader"));
    surfaceMaterial.mainTexture = diffuseMapCropped;

    // ### --- Applying Tectonics
    surfaceMaterial.SetTexture("_HeightMap", surfaceHeightMap);
    surfaceMaterial.SetTexture("_IcePolesMap", icePolesMap);

    // ### --- Adding Science & Glow from World
      Texture2D sciMap;
      sciMap = Resources.Load("Planet_" + planetName + "_Glow") as Texture2D;

      // ### --- Adding Sci Overlay & Other Second Maps
      if (sites.Count > 0 && sciMap)
      {
          sciMap = overlayTextureAtOrigin(cityLightsMapForCitiesWithScienceLevel(sites, ScienceLevel), sciMap, new Vector2(0, 0));
      }
      else if (sites.Count > 0)
      {
          sciMap = cityLightsMapForCitiesWithScienceLevel(sites, ScienceLevel);
      }

      // ### --- Creating a default Transparent Emission Map if none exists
      if (!sciMap)
      {
          sciMap = new Texture2D(2, 2, TextureFormat.ARGB32, false);
          sciMap.SetPixel(0, 0, Color.clear);
          sciMap.SetPixel(0, 1, Color.clear);
          sciMap.SetPixel(1, 0, Color.clear);
          sciMap.SetPixel(1, 1, Color.clear);
          sciMap.Apply();
      }
      else
      {
        // Any real emission texture, whether a bundled glow or the 2048-wide city lights, is
        // cropped to the same region; the 2x2 placeholder stays whole.
        float sciMultiplier = (float)sciMap.width / diffuseMap.width;
        sciMap = GraphicExtensions.cropAtRect(sciMap, new Rect(mapArea.x * sciMultiplier, mapArea.y * sciMultiplier, mapArea.width * sciMultiplier, mapArea.height * sciMultiplier));
      }

      surfaceMaterial.SetTexture("_EmissionMap", sciMap);

    // ### --- Feeding values to Shader
    surfaceMaterial.SetFloat("WaterLevel", (float)WaterLevel);
    surfaceMaterial.SetFloat("BioLevel", (float)BioLevel);
    surfaceMaterial.SetFloat("IceLevel", (float)IceLevel);
    surfaceMaterial.SetColor("WaterColor", new Color(0.004f, 0.211f, 0.348f, 1.0f));

    // ### --- Completing the Surface Map Material
    inputImage.sprite = diffuseMapSprite;
    inputImage.material = surfaceMaterial;

    // Same object that was passed in, now holding the cropped sprite and its material.
    return inputImage;
  }

  /// <summary>
  /// Runs every frame and uses both spheres without a null check, so it needs Populate to have run
  /// first.
  /// </summary>
  void Update()
  {
    // # -- Setting Direction & SPEED for World - Listing
    if (planetName == "Venus" || planetName == "Huanca")
    {
      // Worlds named Venus or Huanca spin the opposite way to all others. In both branches the
      // atmosphere turns at twice the surface rate, so the clouds drift over the ground.
      planetSphere.transform.Rotate(Vector3.up, RotationSpeed * Time.deltaTime);
      atmoSphere.transform.Rotate(Vector3.up, 2f * RotationSpeed * Time.deltaTime);
    }
    else
    {
      planetSphere.transform.Rotate(Vector3.up, -1f * RotationSpeed * Time.deltaTime);
      atmoSphere.transform.Rotate(Vector3.up, -2f * RotationSpeed * Time.deltaTime);
    }

    // # -- Terraform Animation
    if (shouldAnimate)
    {
      AnimationProgress += Time.deltaTime;
      // 25 seconds maps to 1.0; values above 1 are allowed, because each stage clamps itself.
      float animationProgressNormalized = AnimationProgress / 25f;

      // The first material on each renderer, which is the one CreateWorld assigned.
      Material surfaceMaterial = planetSphere.GetComponent<Renderer>().materials[0];
      Material atmoMaterial = atmoSphere.GetComponent<Renderer>().materials[0];

      // Bio animation       Uniform Bio Effect !
      float animatedBioLevel = Mathf.Max(0, Mathf.Min((1.75f) * (animationProgressNormalized - 0.80f), 1.0f));
      surfaceMaterial.SetFloat("BioLevel", animatedBioLevel);

      // 0.2 max water level
      // waterlevel
      float animatedWaterLevel = Mathf.Max(0, Mathf.Min((1.0f) * (animationProgressNormalized - 0.70f), 0.2f));
      surfaceMaterial.SetFloat("WaterLevel", animatedWaterLevel);

      // clouds
      float animatedCloudLevel = Mathf.Max(0, Mathf.Min((1.5f) * (animationProgressNormalized - 0.20f), 1.0f));
      atmoMaterial.SetFloat("CloudLevel", animatedCloudLevel);

      // cloud color
      CloudColorLevel = Mathf.Max(0, Mathf.Min((0.2f) * animationProgressNormalized, 0.2f));
      atmoMaterial.SetFloat("OxygenLevel", (float)CloudColorLevel);

      // melting
      float iceLevel = surfaceMaterial.GetFloat("IceLevel");
      iceLevel = Mathf.Max(iceLevel, 0.65f);
      surfaceMaterial.SetFloat("IceLevel", iceLevel - ((Time.deltaTime / 100f) * 2f));
    }
  }

  // MANUAL MOVEMENT OR ROTATING ===========
  //#### -- manual Moving Function
  public void Move(Vector3 position)
  {
    // Surface and atmosphere are separate root objects, so both transforms must be moved together
    // to stay lined up.
    planetSphere.transform.position = position;
    atmoSphere.transform.position = position;
  }

  //#### -- manual Rotating Functions
  public void Rotate(Vector3 rotation)
  {
    // Applies the same Euler delta to both; Update keeps adding its own spin on top.
    planetSphere.transform.Rotate(rotation);
    atmoSphere.transform.Rotate(rotation);
  }

  //#### -- manual Resizing Function
  public void Resize(float scale)
  {
    planetSphere.transform.localScale = new Vector3(scale, scale, scale);
    // Keeps the atmosphere at 1.02 times the surface scale.
    atmoSphere.transform.localScale = new Vector3(scale * 1.02f, scale * 1.02f, scale * 1.02f);
  }

  // Animation Helping Funcs
  public IEnumerator animatePosition(Vector3 newPosition, float duration = 1.0f)
  {
      // Starts both animations on this component and ends at once, so a caller that yields on this
      // coroutine does not wait for the move to finish.
      StartCoroutine(GraphicExtensions.animatePosition(planetSphere, newPosition, duration));
      StartCoroutine(GraphicExtensions.animatePosition(atmoSphere, newPosition, duration));
      yield break;
  }

  public IEnumerator animateRotation(Vector3 rotation, float duration = 1.0f)
  {
      // Same pattern as animatePosition: both rotations run on their own, and this coroutine ends
      // at once.
      StartCoroutine(GraphicExtensions.animateRotation(planetSphere, rotation, duration));
      StartCoroutine(GraphicExtensions.animateRotation(atmoSphere, rotation, duration));
      yield break;
  }

  // animate Resizing - NOTE: applying new scale to the atmosphere will go here for now
  public IEnumerator animateScale(float newScale, float duration = 1.0f)
  {
      StartCoroutine(GraphicExtensions.animateScale(planetSphere, newScale, duration));
      // The atmosphere's target is scaled by 1.02 to keep its shell around the surface.
      StartCoroutine(GraphicExtensions.animateScale(atmoSphere, newScale * 1.02f, duration));
      yield break;
  }
  // /Animation Helping Funcs
  // =======================================

  // ### --- Functional Testing Scripts
  // Gradient Tester: ColorAtPositionBetweenColors(); Used at Cities.
  public static Color ColorAtPositionBetweenColors(float position, Color[] colors)
  {
    // Clamped to 0..1. The exact ends return the first or last color directly, which also keeps
    // the index below from running past the array.
    position = Mathf.Min(1f, Mathf.Max(0f, position));

    if (position == 1f)
      return colors[colors.Length - 1];
    else if (position == 0f)
      return colors[0];

    // Splits 0..1 into Length-1 equal segments and blends inside the one that holds position, so
    // interior positions need at least two colors. Example with three colors: segment 0.5, and
    // position 0.7 gives loop 1 and newPosition (0.7 - 0.5) / 0.5 = 0.4, meaning 40% of the way
    // from the second color to the third.
    float segment = 1.0f / (colors.Length - 1);
    int loop = (int)Mathf.Floor(position / segment);
    Color firstColor = colors[loop];
    Color secondColor = colors[loop + 1];
    float newPosition = (position - (loop * segment)) / segment;
    return colorAtPositionBetweenColorAndColor(newPosition, firstColor, secondColor);
  }

  /// <summary>
  /// Linear blend per channel, alpha included, with position clamped to 0..1: 0 gives firstColor, 1
  /// gives secondColor and 0.25 lies a quarter of the way between them.
  /// </summary>
  public static Color colorAtPositionBetweenColorAndColor(float position, Color firstColor, Color secondColor)
  {
    position = Mathf.Min(1f, Mathf.Max(0f, position));

    Color newColor = new Color() {
      r = (secondColor.r - firstColor.r) * position + firstColor.r,
      g = (secondColor.g - firstColor.g) * position + firstColor.g,
      b = (secondColor.b - firstColor.b) * position + firstColor.b,
      a = (secondColor.a - firstColor.a) * position + firstColor.a
    };

    return newColor;
  }

  // Texture Overlay Func
  public static Texture2D overlayTextureAtOrigin(Texture2D texture, Texture2D overlayTexture, Vector2 origin)
  {
    // The result has the base texture's size; overlay pixels are blended in from origin onward,
    // using the overlay's alpha as the weight (alpha 1 replaces the base pixel, alpha 0 keeps it).
    Texture2D newTexture = new Texture2D(texture.width, texture.height);
    Graphics.CopyTexture(texture, newTexture);

    // Walks the base from origin to its far edges and reads the overlay at the matching offset
    // coordinate.
    for (int x = (int)origin.x; x < texture.width; x++)
    {
      for (int y = (int)origin.y; y < texture.height; y++)
      {
        // Skips base pixels that lie past the overlay's extent, measured from origin.
        if (x > overlayTexture.width + origin.x || y > overlayTexture.height + origin.y)
        {
          continue;
        }
        Color originalPixel = texture.GetPixel(x, y);
        Color overlayPixel = overlayTexture.GetPixel(x - (int)origin.x, y - (int)origin.y);
        Color newPixel = Color.Lerp(originalPixel, overlayPixel, overlayPixel.a / 1.0f);
        newTexture.SetPixel(x, y, newPixel);
      }
    }
    // Uploads the SetPixel changes so the texture can be sampled.
    newTexture.Apply();

    return newTexture;
  }
  // ### --- /Functional Testing Scripts

// # - /Instantiating World

  // ## Normal Map & Asynch processing.
  public IEnumerator AddNormalMap(Material surfaceMaterial)
  {
    // All the work runs before the single yield break, so the normal map is built at once on the
    // frame CreateWorld starts this coroutine.
    Texture2D normalMap = NormalMap(HeightMap(planetName), 2f);
    surfaceMaterial.SetTexture("_BumpMap", normalMap);
    yield break;
  }

  // ### --- Recreating LAMBAL FORMAT
  public Texture2D NormalMap(Texture2D source, float strength = 2.0f)
  {
      // Check for directory and create one in case it doesn't exist. (The following ln)
      if (!(System.IO.Directory.Exists(Archiver.ArchivePath() + "Textures/")))
      {
        // Makes sure the cache folder exists before the write at the end.
        System.IO.Directory.CreateDirectory(Archiver.ArchivePath() + "Textures/");
      }
      // Checked in order: a bundled normal map, then a cached PNG for this world and app version,
      // and only then a fresh computation, which is written out so later runs take the second
      // path.
      Texture2D textureNormal = Resources.Load("Planet_" + planetName + "_Normal") as Texture2D; // # Bundeled with game!

      if (textureNormal) return textureNormal;

      // ### Try to load from file...
      else if (System.IO.File.Exists(Archiver.ArchivePath() + "Textures/Planet_" + planetName + "_Normal_" + Application.version + ".png"))
      {
        // Because Application.version is part of the name, a new build computes the map again
        // instead of reading an older cached one.
        byte[] map = System.IO.File.ReadAllBytes(Archiver.ArchivePath() + "Textures/Planet_" + planetName + "_Normal_" + Application.version + ".png");
        // The size given here is replaced by the PNG's own dimensions when LoadImage decodes it.
        textureNormal = new Texture2D(source.width, source.height);
        textureNormal.LoadImage(map);
        return textureNormal;
      }

      // === above is an attempt to skip the following codes. =========================

      Texture2D normalMap = new Texture2D(source.width, source.height, TextureFormat.ARGB32, true);
      float xLeft, xRight, yUp, yDown; float yDelta, xDelta;

      // to log when starting the render.
      print(System.DateTime.UtcNow.ToString("HH:mm:ss.fff: ") + "Rendering Normal: " + planetName);

      // Works on flat pixel arrays stored row by row, where index = y * width + x.
      Color[] sourcePix = source.GetPixels();
      Color[] normalPix = new Color[source.height * source.width];

      for (int y = 0; y < source.height; y++)
      {
        for (int x = 0; x < source.width; x++)
        {
          // left
          if (x > 0)
          {
            // Neighbours wrap around at the edges: column 0 reads the last column and the last
            // column reads column 0, so there is no seam where the map closes around the sphere.
            xLeft = sourcePix[y * source.width + (x - 1)].grayscale * strength;
          }
          else
          {
            xLeft = sourcePix[y * source.width + (source.width - 1)].grayscale * strength;
          }
          // right <= maxWidth
          if (x < source.width - 1)
          {
            xRight = sourcePix[y * source.width + (x + 1)].grayscale * strength;
          }
          else
          {
            xRight = sourcePix[y * source.width].grayscale * strength;
          }
          // up
          if (y > 0)
          {
            // Rows wrap in the same way, with the first row reading the last one and the last row
            // reading the first.
            yUp = sourcePix[(y - 1) * source.width + x].grayscale * strength;
          }
          else
          {
            yUp = sourcePix[(source.height - 1) * source.width + x].grayscale * strength;
          }
          // down <= maxHeight
          if (y < source.height - 1)
          {
            yDown = sourcePix[(y + 1) * source.width + x].grayscale * strength;
          }
          else
          {
            yDown = sourcePix[0 * source.width + x].grayscale * strength;
          }

          // The slope between neighbours' scaled grayscale, moved so flat ground sits at 0.5.
          // Example: left 0.6 and right 0.4 at strength 2 give (1.2 - 0.8 + 1) * 0.5 = 0.7.
          xDelta = ((xLeft - xRight) + 1) * 0.5f;
          yDelta = ((yUp - yDown) + 1) * 0.5f;

          // The X slope goes in red, the Y slope in green and again in alpha, and blue is fixed at
          // 1.
          normalPix[y * source.width + x] = new Color(xDelta, yDelta, 1.0f, yDelta);
        }
      }

      // Repaint pixels with complete data.
      normalMap.SetPixels(normalPix);
      // Uploads the pixels before the PNG is encoded and before the material uses the map.
      normalMap.Apply();

      // Saving...
      System.IO.File.WriteAllBytes(Archiver.ArchivePath() + "Textures/Planet_" + planetName +"_Normal_" + Application.version + ".png", normalMap.EncodeToPNG());

      // to log when completing the render.
      print("    " + System.DateTime.UtcNow.ToString("HH:mm:ss.fff: ") + "Finished Rendering Normal: " + planetName);
      return normalMap;
  }
  // # - /Creating Textures

  public void PopulateWithDefaultValues(string planetName)
  {
    // Worlds Never Been Touched!
    if (planetName == "Boreas") {
      // Arguments follow Populate's order: bio, water, ice, cloud, cloud color, science. Every
      // preset has zero science and an empty site list.
      Populate(planetName, 0d, 0d, 0.2f, 0d, 0d, 0d, new List<GNSite>());
    } else if (planetName == "Earth") {
      Populate(planetName, 0.77f, 0.625d, 0.82f, 1d, 0.2f, 0d, new List<GNSite>());
    } else if (planetName == "Lethe") {
      Populate(planetName, 0.65f, 0.42f, 0.77f, 1d, 0.2f, 0d, new List<GNSite>());
    } else if (planetName == "Pontus") {
      Populate(planetName, 0d, 0.89f, 1d, 0.5d, 0d, 0d, new List<GNSite>());
    } else if (planetName == "Ragnarok") {
      Populate(planetName, 0d, 0d, 1d, 2.35f, 0.2f, 0d, new List<GNSite>());
    } else if (planetName == "Titan") {
      Populate(planetName, 0d, 0d, 1d, 2.3f, 0d, 0d, new List<GNSite>());
    }
    // Worlds Touched
    else if (planetName == "Aja") {
      Populate(planetName, 0d, 0.3f, 1d, 2.2f, 0d, 0d, new List<GNSite>());
    } else if (planetName == "Huanca") {
      Populate(planetName, 0d, 0.42f, 1d, 0.2f, 0.5d, 0d, new List<GNSite>());
    } else if (planetName == "Ruaumoko") {
      Populate(planetName, 0d, 1d, 1d, 1.2f, 0.2f, 0d, new List<GNSite>());
    // Worlds F.P.Donuts.
    } else if (planetName == "Asintmah") {
      Populate(planetName, 0d, 0.294f, 0.58f, 0.7f, 0.2f, 0d, new List<GNSite>());
    } else if (planetName == "Ostara") {
      Populate(planetName, 0d, 0d, 1d, 5.4f, 0d, 0d, new List<GNSite>());
    } else if (planetName == "Venus") {
      Populate(planetName, 0d, 0d, 1d, 9d, 1d, 0d, new List<GNSite>());
    } else {
      // Any name not listed above gets full ice and nothing else.
      Populate(planetName, 0d, 0d, 1d, 0d, 0d, 0d, new List<GNSite>());
    }
  }

  // ## Noise override
  public void PopulateWithPercentOfIdeal(string planetName, float percentIdeal)
  {
    // ## Percent Ideal 50%
    // 100% is probably not achievable on some moons, given all max values + Hydration; this might need to change
    // potential percentages : oxygen level (+100% would be undefined), hdyration level

    Dictionary<string, float> planetHydrationAverages = new Dictionary<string, float>();
    // Average hydration by world name; a name missing from this table makes the indexer below
    // throw KeyNotFoundException.
    planetHydrationAverages.Add("Mercury", 0.43f);
    planetHydrationAverages.Add("Venus", 0.214f);
    planetHydrationAverages.Add("Earth", 0.5585f);
    planetHydrationAverages.Add("Moon", 0.4f);
    planetHydrationAverages.Add("Mars", 0.2f);

    planetHydrationAverages.Add("Io", 0.337f);
    planetHydrationAverages.Add("Europa", 0.275f);
    planetHydrationAverages.Add("Ganymede", 0.445f);
    planetHydrationAverages.Add("Callisto", 0.18f);

    planetHydrationAverages.Add("Tethys", 0.302f);
    planetHydrationAverages.Add("Dione", 0.424f);
    planetHydrationAverages.Add("Rhea", 0.345f);
    planetHydrationAverages.Add("Titan", 0.639f);
    planetHydrationAverages.Add("Iapetus", 0.212f);

    planetHydrationAverages.Add("Miranda", 0.353f);
    planetHydrationAverages.Add("Ariel", 0.533f);
    planetHydrationAverages.Add("Umbriel", 0.357f);
    planetHydrationAverages.Add("Titania", 0.373f);
    planetHydrationAverages.Add("Oberon", 0.153f);

    planetHydrationAverages.Add("Triton", 0.439f);

    planetHydrationAverages.Add("Ceres", 0.514f);

    planetHydrationAverages.Add("Pluto", 0.478f);
    planetHydrationAverages.Add("Charon", 0.439f);
    planetHydrationAverages.Add("Makemake", 0.353f);
    planetHydrationAverages.Add("Eris", 0.478f);
    planetHydrationAverages.Add("Sedna", 0.478f);

    planetHydrationAverages.Add("Damu", 0.33f);
    planetHydrationAverages.Add("Aja", 0.278f);
    planetHydrationAverages.Add("Huanca", 0.42f);
    planetHydrationAverages.Add("Ruaumoko", 0.59f);
    planetHydrationAverages.Add("Asintmah", 0.49f);
    planetHydrationAverages.Add("Ostara", 0.486f);
    planetHydrationAverages.Add("Aranyani", 0.35f);
    planetHydrationAverages.Add("Bacchus", 0.4f);
    planetHydrationAverages.Add("Pontus", 0.391f);
    planetHydrationAverages.Add("Lethe", 0.42f);
    planetHydrationAverages.Add("Ragnarok", 0.53f);
    planetHydrationAverages.Add("Boreas", 0.433f);

    float averageHydration = planetHydrationAverages[planetName];

    // percentIdeal scales every level: bio = p, water = hydration * p, ice = 1 - 0.13p, cloud = p,
    // cloud color = 0.2p. Example: Earth at 0.5 gives water 0.27925, ice 0.935 and cloud color
    // 0.1.
    Populate(planetName, percentIdeal, (averageHydration * percentIdeal), (1 - (0.13f * percentIdeal)), percentIdeal, (0.2f * percentIdeal), 0f, new List<GNSite>());
  }

  // ## Arbitrary scaling factors for each planet calculated by percentage difference of their real radii.
  public void SetScaleForPlanet(float baseScale)
  {
    // the inner solar system
    if (planetName == "Mercury")
      Resize(baseScale * 0.67f);
    else if (planetName == "Venus")
      Resize(baseScale * 1.0f);
    else if (planetName == "Earth")
      Resize(baseScale * 1.0f);
    else if (planetName == "Moon")
      Resize(baseScale * 0.33f);
    else if (planetName == "Mars")
      Resize(baseScale * 0.67f);

    // Moons of Jupiter
    if (planetName == "Io")
      Resize(baseScale * 1.0f);
    else if (planetName == "Europa")
      Resize(baseScale * 0.67f);
    else if (planetName == "Ganymede")
      Resize(baseScale * 1.67f);
    else if (planetName == "Callisto")
      Resize(baseScale * 1.33f);

    // Moons of Saturn
    if (planetName == "Tethys")
      Resize(baseScale * 0.67f);
    else if (planetName == "Dione")
      Resize(baseScale * 0.67f);
    else if (planetName == "Rhea")
      Resize(baseScale * 1.0f);
    else if (planetName == "Titan")
      Resize(baseScale * 1.85f);
    else if (planetName == "Iapetus")
      Resize(baseScale * 1.0f);

    // Moons of Uranus
    if (planetName == "Miranda")
      Resize(baseScale * 0.33f);
    else if (planetName == "Ariel")
      Resize(baseScale * 1.0f);
    else if (planetName == "Umbriel")
      Resize(baseScale * 1.0f);
    else if (planetName == "Titania")
      Resize(baseScale * 1.33f);
    else if (planetName == "Oberon")
      Resize(baseScale * 1.33f);

    // Moons of Neptune
    if (planetName == "Triton")
      Resize(baseScale * 1.0f);

    // TNOs
    if (planetName == "Ceres")
      Resize(baseScale * 0.33f);
    else if (planetName == "Pluto")
      Resize(baseScale * 1.0f);
     else if (planetName == "Charon")
      Resize(baseScale * 0.33f);
    else if (planetName == "Makemake")
      Resize(baseScale * 0.67f);
    else if (planetName == "Eris")
      Resize(baseScale * 1.0f);
    else if (planetName == "Sedna")
      Resize(baseScale * 0.33f);

    // Player Moons
    if (planetName == "Damu")
      Resize(baseScale * 1.15f);
    else if (planetName == "Aja")
      Resize(baseScale * 1.15f);
    else if (planetName == "Huanca")
      Resize(baseScale * 0.85f);
    else if (planetName == "Ruaumoko")
      Resize(baseScale * 1.0f);
    else if (planetName == "Asintmah")
      Resize(baseScale * 1.15f);
    else if (planetName == "Ostara")
      Resize(baseScale * 1.15f);
    else if (planetName == "Aranyani")
      Resize(baseScale * 0.85f);

    // F.P.DONUTS
    if (planetName == "Bacchus")
      Resize(baseScale * 1f);
    else if (planetName == "Pontus")
      Resize(baseScale * 1.33f);
    else if (planetName == "Lethe")
      Resize(baseScale * 0.67f);
    else if (planetName == "Ragnarok")
      Resize(baseScale * 1.67f);
    else if (planetName == "Boreas")
      Resize(baseScale * 1f);
  }

  // ### --- DM Rework
  // Creating Diffuse Map (World Dependent)
  public static Texture2D DiffuseMap(string planetName)
  {
    // etc!! External Planet Supporter
    Texture2D diffuseMap = Resources.Load<Texture2D>("Planet_" + planetName + "_Diffuse");
    // A bundled texture wins; otherwise a PNG already written to the archive folder is loaded;
    // otherwise colors are generated from the height map.
    if (diffuseMap == null)
    {
      // 1. we check for create file
      string textureFileName = TextureNameForPlanetAndMap(planetName, "Diffuse");
      if (System.IO.File.Exists(Archiver.ArchivePath() + "Textures/" + textureFileName))
      {
        // 1.1. if file exist return that...
        byte[] map = System.IO.File.ReadAllBytes(Archiver.ArchivePath() + "Textures/" + textureFileName);
        // A 2048x1024 starting size; LoadImage replaces it with the PNG's real size.
        Vector2 mapSize = TextureSizeAtPercentOfFull(1.0f);
        diffuseMap = new Texture2D((int)mapSize.x, (int)mapSize.y);
        diffuseMap.LoadImage(map);
      }
      else
      {
        // 1.2. else we mimic heightMap in random colors
        List<Color> colors = new List<Color>() { Color.black, GraphicExtensions.darkGray(Color.black), GraphicExtensions.lightGray(Color.black), new Color(139f/255f, 69f/255f, 19f/255f), new Color(1f, 235f/255f, 178f/255f), new Color(207f/255f, 154f/255f, 88f/255f), new Color(247f/255f, 186f/255f, 79f/255f), new Color(206f/255f, 119f/255f, 39f/255f), new Color(159f/255f, 73f/255f, 24f/255f), new Color(175f/255f, 104f/255f, 60f/255f) };
        // Half the time four brighter colors join the palette, which makes a bright pick more
        // likely.
        if (AWConstants.AWRandPercent(50))
        {
          colors.Add(Color.red);
          colors.Add(new Color(1, 165 / 255f, 0));
          colors.Add(Color.yellow);
          colors.Add(new Color(138 / 255f, 43 / 255f, 226 / 255f));
        }
        // Four picks with repeats allowed; the top and bottom colors are each a random blend of
        // two of them.
        Color pickRandom1 = GraphicExtensions.randomObject<Color>(colors);
        Color pickRandom2 = GraphicExtensions.randomObject<Color>(colors);

        Color pickColorRandom3 = GraphicExtensions.randomObject<Color>(colors);
        Color pickColorRandom4 = GraphicExtensions.randomObject<Color>(colors);

        // The random integer is divided by 100000 to give the blend weight between the two picks.
        Color topColor = colorAtPositionBetweenColorAndColor(((float)AWConstants.AWRand(100000)) / 100000f, pickRandom1, pickRandom2);
        Color bottomColor = colorAtPositionBetweenColorAndColor(((float)AWConstants.AWRand(100000)) / 100000f, pickColorRandom3, pickColorRandom4);

        int darkingRatio = AWConstants.AWRand(3) + 2; // 2-4 times only (otherwise might darker no dif)

        // One end of the gradient, chosen at random, is darkened several times so low and high
        // ground stand apart.
        if (AWConstants.AWRandPercent(50))
        {
          for (int i = 0; i < darkingRatio; i++)
          {
            topColor = GraphicExtensions.darkerColor(topColor);
          }
        } else {
          for (int i = 0; i < darkingRatio; i++)
          {
            bottomColor = GraphicExtensions.darkerColor(bottomColor);
          }
        }

        // Each height pixel's red channel picks a point on the top-to-bottom gradient, so equal
        // heights get equal colors and the colors trace the terrain.
        Texture2D heightMap = HeightMap(planetName);
        diffuseMap = new Texture2D(heightMap.width, heightMap.height);
        Color[] hPix = heightMap.GetPixels();
        // Only gives an array of the right length; every entry is overwritten in the loop.
        Color[] dPix = diffuseMap.GetPixels();
        for (int i = 0; i < hPix.Length; i++)
        {
          float normalProgress = hPix[i].r;
          Color finalColor = colorAtPositionBetweenColorAndColor(normalProgress, topColor, bottomColor);
          dPix[i] = finalColor;
        }
        diffuseMap.SetPixels(dPix);
        diffuseMap.Apply();

        // Cached so later calls load this same coloring instead of rolling new random colors.
        System.IO.File.WriteAllBytes(Archiver.ArchivePath() + "Textures/" + textureFileName, diffuseMap.EncodeToPNG());
      }
    }
    return diffuseMap;
  }

  /// <summary>
  /// Step used to round the science level in city texture names, so nearby levels share one cached
  /// file.
  /// </summary>
  public static float GNWorldMakerRoundingConstant = 0.01f;
  // Creating HeightMap (World Dependent)
  public static Texture2D HeightMap(string planetName)
  {
    // etc!! External Planet Supporter
    Texture2D heightMap = Resources.Load<Texture2D>("Planet_" + planetName + "_Height");
    if (heightMap == null)
    {
      // 1. we check for create file
      string textureFileName = TextureNameForPlanetAndMap(planetName, "Height");
      if (System.IO.File.Exists(Archiver.ArchivePath() + "Textures/" + textureFileName))
      {
        // 1.1. if file exist return that...
        byte[] map = System.IO.File.ReadAllBytes(Archiver.ArchivePath() + "Textures/" + textureFileName);
        Vector2 mapSize = TextureSizeAtPercentOfFull(1.0f); // load at full quality.
        heightMap = new Texture2D((int)mapSize.x, (int)mapSize.y);
        heightMap.LoadImage(map);
      }
      else
      {
        // A random width between 300 and 700, with height set to half the width, giving a 2:1 map
        // like the 2048x1024 layout used elsewhere.
        float worldNoiseWidth = AWConstants.AWRandBetween(300,700);
        Vector2 noiseSize = new Vector2(worldNoiseWidth * 2, worldNoiseWidth);

        heightMap = AWConstants.wrappedPerlinMapOfSizeAndContrast((int)noiseSize.x, (int)noiseSize.y, 1);

        Vector2 mapSize = TextureSizeAtPercentOfFull(1.0f);
        Debug.Log("MISSING CODE - Add features");

        // Creates the folder before writing, so the first generated map is cached; later calls
        // read it back, and the world keeps the same terrain.
        System.IO.Directory.CreateDirectory(Archiver.ArchivePath() + "Textures/");
        System.IO.File.WriteAllBytes(Archiver.ArchivePath() + "Textures/" + textureFileName, heightMap.EncodeToPNG());
      }
    }
    return heightMap;
  }

  // ### --- City Lights Texture
  public static Texture2D cityLightsMapForCitiesWithScienceLevel(List<GNSite> sites, double scienceLevel)
  {
    // A fixed 2048x1024 canvas filled with clear pixels, so only the drawn dots glow.
    Vector2 textureSize = new Vector2(2048f, 1024f);
    Texture2D newCity = new Texture2D((int)textureSize.x, (int)textureSize.y);
    Color[] newCityPixels = new Color[newCity.width * newCity.height];
    for (int i = 0; i < newCityPixels.Length; i++)
    {
      newCityPixels[i] = Color.clear;
    }
    newCity.SetPixels(newCityPixels);
    newCity.Apply();

    if (sites.Count > 0)
    {
      Color[] scienceGradientColor = new Color[] {
        new Color(255f / 255f, 173f / 255f, 31f / 255f),
        Color.white,
        new Color(31f / 255f, 203f / 255f, 255f / 255f)
      }; // Each color represents 1/3 of the slider

      // The science level picks the dot color from the three-stop gradient: 0 gives the first
      // color, 0.5 white and 1 the third.
      Color cityColor = ColorAtPositionBetweenColors((float)scienceLevel, scienceGradientColor); // from science level

      foreach (GNSite site in sites)
      {
        // site.x and site.y are fractions of the map; the y value is flipped at placement because
        // texture rows count up from the bottom.
        float siteX = (float)site.x * textureSize.x;
        float siteY = (float)site.y * textureSize.y;
        int mapRadius = (int)site.mapRadius();
        // Prevent city from disappearing.
        if (mapRadius == 0) // meaning no city
          continue;

        // Round the Bit Count for easier caching
        int numDigits = site.mapLightCount().ToString().Length;
        // Rounding by the leading power of ten lets many sites reuse one cached dot pattern, since
        // the file name carries the rounded count and the science level.
        int powerOfTen = (int)Mathf.Pow(10, (numDigits - 1)); // if it is 1500 we get 1000
        double lightCountRounded = AWConstants.AWFloorByFactor((float)site.mapLightCount(), powerOfTen);

        Texture2D thisCity;
        string textureFileName = TextureNameForCityWithDotsAndScienceLevel((int)lightCountRounded, scienceLevel);
        if (System.IO.File.Exists(Archiver.ArchivePath() + "Textures/" + textureFileName))
        {
          print("LOADING SAVED CITY");
          byte[] map = System.IO.File.ReadAllBytes(Archiver.ArchivePath() + "Textures/" + textureFileName);
          Vector2 mapSize = TextureSizeAtPercentOfFull(1.0f);
          // The size given here is replaced by the PNG's own dimensions when LoadImage decodes it.
          thisCity = new Texture2D((int)mapSize.x, (int)mapSize.y);
          thisCity.LoadImage(map);
        }
        else
        {
          print("GENERATING NEW CITY: " + lightCountRounded + " (" + mapRadius + ")");
          // A square canvas with the city's centre at (mapRadius, mapRadius).
          Vector2 cityCanvasSize = new Vector2(mapRadius * 2, mapRadius * 2);
          thisCity = new Texture2D((int)cityCanvasSize.x, (int)cityCanvasSize.y);
          Color[] thisCityPixels = thisCity.GetPixels();
          for (int i = 0; i < thisCityPixels.Length; i++)
          {
            thisCityPixels[i] = Color.clear;
          }

          for (int i = 0; i < lightCountRounded; i++)
          {
            // The product of two random factors divided by 100 gives a shrunken radius, so dots
            // cluster toward the centre.
            float randRadius = ((float)AWConstants.AWRand(mapRadius)) * ((float)AWConstants.AWRand(25)) / 100f;
            float randBulgedRadius = Mathf.Round(randRadius * Mathf.Sin((float)AWConstants.AWRand(900) / 10f) + mapRadius);

            // Solves x from x² + dy² = r², where dy is the vertical offset from the centre, then
            // mirrors it left or right; an offset larger than the radius gives NaN, which the
            // check below drops.
            float dotPosX = (Mathf.Sqrt(Mathf.Pow(randRadius, 2) - Mathf.Pow(Mathf.Abs(mapRadius - randBulgedRadius), 2))) * ((AWConstants.AWRand(1) == 1) ? -1 : 1) + mapRadius;
            float dotPosY = randBulgedRadius;

            // Drops dots that fall outside the canvas or have no real solution.
            if (dotPosX > thisCity.width || dotPosY > thisCity.height || dotPosX < 0f || dotPosY < 0f || float.IsNaN(dotPosX) || float.IsNaN(dotPosY))
            {
              continue;
            }

            // Row-major index into the city's pixel array, rounded to the nearest pixel.
            thisCityPixels[Mathf.RoundToInt((dotPosY * thisCity.width) + dotPosX)] = cityColor;
          }

          thisCity.SetPixels(thisCityPixels);
          thisCity.Apply();

          System.IO.Directory.CreateDirectory(Archiver.ArchivePath() + "Textures/");
          System.IO.File.WriteAllBytes(Archiver.ArchivePath() + "Textures/" + textureFileName, thisCity.EncodeToPNG());
        }

        // Places the city with its centre on the site, with y measured from the top: origin =
        // (siteX - r, 1024 - siteY - r). Example: a site at (0.25, 0.5) with radius 20 gets origin
        // (492, 492).
        newCity = overlayTextureAtOrigin(newCity, thisCity, new Vector2(siteX - mapRadius, textureSize.y - siteY - mapRadius));
      }
    }
    return newCity;
  }

  // ### --- significant routines
  public static string TextureNameForPlanetAndMap(string planetName, string map)
  {
    // Names the cached diffuse and height PNGs; unlike the normal and city names it leaves out
    // Application.version, so these files are reused across builds.
    return "Planet_" + planetName + "_" + map + ".png";
  }
  public static string TextureNameForCityWithDotsAndScienceLevel(int dotCount, double scienceLevel)
  {
    // The level is rounded with GNWorldMakerRoundingConstant and formatted with N2, so the name
    // carries it to two decimals, as in City_Sci0.50_Dots1000 followed by the app version.
    scienceLevel = AWConstants.AWRoundByFactor((float)scienceLevel, GNWorldMakerRoundingConstant); // this should give us a bunch of cities
    return "City_Sci" + scienceLevel.ToString("N2") + "_Dots" + dotCount.ToString() + "_" + Application.version + ".png";
  }
  public static Vector2 TextureSizeAtPercentOfFull(float percentFull)
  {
    float fullRes = 2048;
    // Width is 2048 times the percent and height half of that, each rounded: 1.0 gives 2048x1024
    // and 0.5 gives 1024x512.
    Vector2 mapSize = new Vector2((float)Mathf.RoundToInt(fullRes * percentFull), (float)Mathf.RoundToInt((fullRes / 2) * percentFull));
    return mapSize;
  }
}
