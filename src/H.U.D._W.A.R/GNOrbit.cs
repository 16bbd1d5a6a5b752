/*
 * Tracks what has been built in orbit around the current planet: five satellite projects, each
 * with a countdown and a built flag, the planet's moons, and the Soletta's temperature goal. To
 * build a satellite, callers read its static info dictionary for price and build time.
 * beginSatelliteConstructionOfType charges the money and starts a countdown whose callback runs
 * the matching finishConstruction method. That method sets the built flag, stops the countdown and
 * shows the completion popup, and hurrying a build runs it at once. The Soletta slider handler
 * sets solettaGoal, and incrementSolettaWithCount nudges the game's heat toward that goal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GNOrbit
{
	/// <summary>
	/// Filled only by the planet-based constructor; the parameterless constructor leaves it null.
	/// </summary>
	public List<GNMoon> moons;

	/// <summary>
	/// Each project's countdown is replaced with a fresh one when its construction begins, and
	/// constructionTimerForSatelliteOfType hands out these instances.
	/// </summary>
	public AWCountdown constructSpaceElevator;
	public bool hasBuiltSpaceElevator;
	public string elevatorBase;

	public AWCountdown constructSoletta;
	public bool hasBuiltSoletta;
	/// <summary>
	/// 0 means the Soletta is disabled. Otherwise the goal is 187000 plus the slider value ×
	/// 200000, shown to the player in mK.
	/// </summary>
	public double solettaGoal;
	/// <summary>
	/// Optional; the slider handler updates it only when it is assigned.
	/// </summary>
	public Text solettaGoalLabel;

	public AWCountdown constructSkyFarm;
	public bool hasBuiltSkyFarm;

	public AWCountdown constructAcademy;
	public bool hasBuiltAcademy;

	public AWCountdown constructSurveyor;
	public bool hasBuiltSurveyor;

	public GNOrbit() {
	}

	public GNOrbit(GNGame inputGame) {
		// Each countdown starts as a default instance, so constructionTimerForSatelliteOfType
		// returns a non-null timer even before any construction begins.
		constructSpaceElevator = new AWCountdown();
		hasBuiltSpaceElevator = false;
		elevatorBase = String.Empty;

		constructSoletta = new AWCountdown();
		hasBuiltSoletta = false;
		// The starting goal of 287000 equals the snap value in solettaSliderChanged and maps back
		// to slider value (287000 − 187000) / 200000 = 0.5.
		solettaGoal = 187000 + 100000;

		constructSkyFarm = new AWCountdown();
		hasBuiltSkyFarm = false;

		constructAcademy = new AWCountdown();
		hasBuiltAcademy = false;

		constructSurveyor = new AWCountdown();
		hasBuiltSurveyor = false;

		// Moons are chosen by an exact match on the unlocalized planet name, while the moon names
		// themselves are localized. Any planet not listed gets an empty list, so later loops over
		// moons still work.
		if (inputGame.planetName == @"Mars") {
			GNMoon phobos = new GNMoon(GNLocalization.stringForKey("Phobos"));
			phobos.size = GNPlanetSize.GNPlanetSizeSmall;
			GNMoon deimos = new GNMoon(GNLocalization.stringForKey("Deimos"));
			deimos.size = GNPlanetSize.GNPlanetSizeTiny;
			moons = new List<GNMoon>(){ phobos, deimos };
		} else if (inputGame.planetName == @"Earth") {
			GNMoon luna = new GNMoon(GNLocalization.stringForKey("Moon"));
			luna.size = GNPlanetSize.GNPlanetSizeNormal;
			moons = new List<GNMoon>(){ luna };
		} else if (inputGame.planetName == @"Pluto") {
			GNMoon charon = new GNMoon(GNLocalization.stringForKey("Charon"));
			charon.size = GNPlanetSize.GNPlanetSizeSmall;
			GNMoon nix = new GNMoon(GNLocalization.stringForKey("Nix"));
			nix.size = GNPlanetSize.GNPlanetSizeTiny;
			GNMoon hydra = new GNMoon(GNLocalization.stringForKey("Hydra"));
			hydra.size = GNPlanetSize.GNPlanetSizeTiny;
			moons = new List<GNMoon>(){ charon, nix, hydra };
		} else if (inputGame.planetName == @"Bacchus") {
			GNMoon maenad = new GNMoon(GNLocalization.stringForKey("Maenad"));
			maenad.size = GNPlanetSize.GNPlanetSizeNormal;
			moons = new List<GNMoon>(){ maenad };
		} else if (inputGame.planetName == @"Ragnarok") {
			GNMoon huginn = new GNMoon(GNLocalization.stringForKey("Huginn"));
			huginn.size = GNPlanetSize.GNPlanetSizeHuge;
			GNMoon muninn = new GNMoon(GNLocalization.stringForKey("Muninn"));
			muninn.size = GNPlanetSize.GNPlanetSizeLarge;
			moons = new List<GNMoon>(){ huginn, muninn };
		} else if (inputGame.planetName == @"Boreas") {
			GNMoon zephyrus = new GNMoon(GNLocalization.stringForKey("Zephyrus"));
			zephyrus.size = GNPlanetSize.GNPlanetSizeSmall;
			GNMoon notos = new GNMoon(GNLocalization.stringForKey("Notos"));
			notos.size = GNPlanetSize.GNPlanetSizeTiny;
			GNMoon eurus = new GNMoon(GNLocalization.stringForKey("Eurus"));
			eurus.size = GNPlanetSize.GNPlanetSizeTiny;
			moons = new List<GNMoon>(){ zephyrus, notos, eurus };
		} else if (inputGame.planetName == @"Lethe") {
			GNMoon moneta = new GNMoon(GNLocalization.stringForKey("Moneta"));
			moneta.size = GNPlanetSize.GNPlanetSizeNormal;
			moons = new List<GNMoon>(){ moneta };
		} else {
			moons = new List<GNMoon>();
		}
	}

	/// <summary>
	/// Returns a fresh dictionary of localized display strings. buildPrice and buildTime are stored
	/// as strings, and priceForSatelliteOfType and beginSatelliteConstructionOfType parse them
	/// back. The Space Elevator costs 100 × 1000 = 100000 and takes 12960 iterations; the other
	/// four cost 5000 and take 8640.
	/// </summary>
	public static Dictionary<string,string> infoForSatelliteType(GNSatelliteType type) {
		if(type == GNSatelliteType.GNSatelliteTypeSpaceElevator) {
			return new Dictionary<string,string>(){
				{ "name", GNLocalization.stringForKey("Space Elevator") },
				{ "tagline", GNLocalization.stringForKey("Population boom in all colonies") },
				{ "summary", GNLocalization.stringForKey("Without question, the most dangerous and expensive part of interplanetary travel is landing on and launching from a planet's surface. The creation of a space elevator, with an orbital station tethered to the planet's surface by a long traversable cable at the equator, will not only stimulate an explosion of safe and affordable immigration, but will also be a massive boost to the local economy.") },
				{ "effect", GNLocalization.stringForKey("SOCKET COLONY\n+%@ population\n+%@\n\nEVERY OTHER COLONY\n+%@ population",GNConstants.GNFormatPopulation(GNConstants.GNOrbitSpaceElevatorBasePopulationBonus),GNConstants.GNFormatCurrency(GNConstants.GNOrbitSpaceElevatorBaseMoneyBonus),GNConstants.GNFormatPopulation(GNConstants.GNOrbitSpaceElevatorOtherPopulationBonus)) },
				{ "buildPrice", (100 * 1000).ToString() },
				{ "buildTime", (12960).ToString() }
			};
		} else if(type == GNSatelliteType.GNSatelliteTypeSoletta) {
			return new Dictionary<string,string>(){
				{ "name", GNLocalization.stringForKey("Soletta") },
				{ "tagline", GNLocalization.stringForKey("Global temperature regulated automatically") },
				{ "summary", GNLocalization.stringForKey("Combining the strengths of a solar shade and an orbital mirror, and automating them with advanced A.I. programming and sensor arrays, the Soletta is the ultimate tool for regulating a global climate system. Dampening and amplifying solar radiation whenever necessary, the Soletta reacts automatically to maintain the ideal temperature across the entire planet.\n\n-50% construction cost for Gaians") },
				{ "effect", GNLocalization.stringForKey("Raises/Lowers Heat %.0f%%\nToward Goal Every Minute", AWConstants.AWRoundByFactor(10,5).ToString()) },
				{ "buildPrice", (5 * 1000).ToString() },
				{ "buildTime", (8640).ToString() }
			};
		} else if(type == GNSatelliteType.GNSatelliteTypeSkyFarm) {
			return new Dictionary<string,string>(){
				{ "name", GNLocalization.stringForKey("Sky Farm") },
				{ "tagline", GNLocalization.stringForKey("Biomass/Water restrictions lifted") },
				{ "summary", GNLocalization.stringForKey("The single greatest strain that can be placed on an ecosystem is requiring it to support a human population. Utilizing the latest advances in the fields of hydroponics and zero-G biology, we can construct a network of orbital farms and ranches massive enough to feed our entire global population. This will allow us to eliminate our global consumption of biomass, and even survive on the surface of a world devoid of water or life.\n\n-50% construction cost for Hephaestians") },
				{ "effect", GNLocalization.stringForKey("Population Consumes 0 Biomass,\nNo Biomass/Water Requirements\nfor Habitability") },
				{ "buildPrice", (5 * 1000).ToString() },
				{ "buildTime", (8640).ToString() }
			};
		} else if(type == GNSatelliteType.GNSatelliteTypeLagrangeAcademy) {
			return new Dictionary<string,string>(){
				{ "name", GNLocalization.stringForKey("Lagrange Academy") },
				{ "tagline", GNLocalization.stringForKey("All culture adjustments are free") },
				{ "summary", GNLocalization.stringForKey("Fixed in orbit at the L4 Lagrange point, the Lagrange Academy literally leads the world in higher education. Elite enough to carry incalculable prestige but large enough to educate vast swaths of public servants, entertainers, lawmakers and regular citizens, this facility will allow for an unprecedented level of cultural guidance, transforming our global culture from a rigid set of traditions into a fluid, adaptable entity.\n\n-50% construction cost for UNSA") },
				{ "effect", GNLocalization.stringForKey("Free Adjustments to\nCulture Sliders") },
				{ "buildPrice", (5 * 1000).ToString() },
				{ "buildTime", (8640).ToString() }
			};
		} else if(type == GNSatelliteType.GNSatelliteTypeOrbitalSurveyor) {
			return new Dictionary<string,string>(){
				{ "name", GNLocalization.stringForKey("Orbital Surveyor") },
				{ "tagline", GNLocalization.stringForKey("Mining resources visible without scanning") },
				{ "summary", GNLocalization.stringForKey("Ground-penetrating scanner technology mounted on a massive orbital platform will now allow us to pre-scan the area around outpost for valuable resources, so our miners know exactly where to dig before they even break ground.\n\n-50% construction cost for Horizon") },
				{ "effect", GNLocalization.stringForKey("Resource Distributions Visible\nWhen Placing New Mines") },
				{ "buildPrice", (5 * 1000).ToString() },
				{ "buildTime", (8640).ToString() }
			};
		} else {
			// An unknown type is logged both to the console and as a custom analytics event, and
			// the method then returns null.
			Debug.Log(@"=================  ERROR: NO SATELLITE FOR THAT ID (" + type + @") =================");
			AppDelegate.Instance.LogCustom(@"ERROR: Satellite Lookup", new Dictionary<string,object>(){
					{ @"SatelliteID", type.ToString() }
				});
		}
		return null;
	}
	
	/// <summary>
	/// Checks the enum values 0 through 4 as satellite types. Any moon with a population of at
	/// least 1 also counts as built, so colonising a moon alone makes this true.
	/// </summary>
	public bool hasBuiltAnySatellites() {
		for(int type = 0; type < 5; type++) {
			if(hasBuiltSatelliteOfType((GNSatelliteType)type)) {
				return true;
			}
		}
		foreach(GNMoon moon in moons) {
			if(moon.population >= 1) {
				return true;
			}
		}
		return false;
	}

	public bool hasBuiltSatelliteOfType(GNSatelliteType type) {
		if(type == GNSatelliteType.GNSatelliteTypeSpaceElevator) {
			return hasBuiltSpaceElevator;
		} else if(type == GNSatelliteType.GNSatelliteTypeSoletta) {
			return hasBuiltSoletta;
		} else if(type == GNSatelliteType.GNSatelliteTypeSkyFarm) {
			return hasBuiltSkyFarm;
		} else if(type == GNSatelliteType.GNSatelliteTypeLagrangeAcademy) {
			return hasBuiltAcademy;
		} else if(type == GNSatelliteType.GNSatelliteTypeOrbitalSurveyor) {
			return hasBuiltSurveyor;
		}
		return false;
	}

	/// <summary>
	/// The base price is halved when the satellite matches the player's faction; for example a
	/// Soletta for the Gaia faction costs 2500 instead of 5000. The Space Elevator never gets a
	/// discount.
	/// </summary>
	public double priceForSatelliteOfType(GNSatelliteType type) {
		Dictionary<string, string> satellite = infoForSatelliteType(type);
		double price = GraphicExtensions.doubleValue(satellite["buildPrice"]);
		if((type == GNSatelliteType.GNSatelliteTypeSoletta && AppDelegate.Instance.currentGame.factionID == GNFaction.GNFactionGaia)
		   || (type == GNSatelliteType.GNSatelliteTypeSkyFarm && AppDelegate.Instance.currentGame.factionID == GNFaction.GNFactionSons)
		   || (type == GNSatelliteType.GNSatelliteTypeLagrangeAcademy && AppDelegate.Instance.currentGame.factionID == GNFaction.GNFactionUNSA)
		   || (type == GNSatelliteType.GNSatelliteTypeOrbitalSurveyor && AppDelegate.Instance.currentGame.factionID == GNFaction.GNFactionHorizon)) {
			price *= 0.5;
		}
		return price;
	}

	public void beginSatelliteConstructionOfType(GNSatelliteType type) {
		Dictionary<string, string> satellite = infoForSatelliteType(type);
		// Build time shrinks as economy rises: iterations = round(buildTime × (1 − economy ×
		// 0.5)). Economy 1 turns 8640 into 4320, and economy −1 turns it into 12960.
		int inIterations = Mathf.RoundToInt((GraphicExtensions.intValue(satellite["buildTime"])) * (1 + (-1 * (float)AppDelegate.Instance.currentGame.economy) * 0.5f));
		// Money is deducted here, before any countdown runs, and this method does not check the
		// balance.
		AppDelegate.Instance.currentGame.changeMoney(priceForSatelliteOfType(type) * -1);
		NSNotificationCenter.postNotification(@"GNNotificationSatelliteChanged");
		// The local notification ID is "Satellite_" followed by the enum's name, and it is
		// scheduled for the same iteration count as the countdown.
		AppDelegate.Instance.ScheduleLocalNotificationWithID(@"Satellite_" + type, GNLocalization.stringForKey("Construction Complete"), GNLocalization.stringForKey("The %@ has finished construction on %@.", satellite["name"], AppDelegate.Instance.currentGame.localizedPlanetName()), inIterations);
		if(type == GNSatelliteType.GNSatelliteTypeSpaceElevator) {
			// The old countdown field is replaced by a new one whose callback finishes this
			// satellite; the third constructor argument is passed as false.
			constructSpaceElevator = new AWCountdown(inIterations, delegate() {
				finishConstructionOfSpaceElevator();
			}, false);
			constructSpaceElevator.startCountdown();
		} else if(type == GNSatelliteType.GNSatelliteTypeSoletta) {
			constructSoletta = new AWCountdown(inIterations, delegate() {
				finishConstructionOfSoletta();
			}, false);
			constructSoletta.startCountdown();
		} else if(type == GNSatelliteType.GNSatelliteTypeSkyFarm) {
			constructSkyFarm = new AWCountdown(inIterations, delegate() {
				finishConstructionOfSkyFarm();
			}, false);
			constructSkyFarm.startCountdown();
		} else if(type == GNSatelliteType.GNSatelliteTypeLagrangeAcademy) {
			constructAcademy = new AWCountdown(inIterations, delegate() {
				finishConstructionOfAcademy();
			}, false);
			constructAcademy.startCountdown();
		} else if(type == GNSatelliteType.GNSatelliteTypeOrbitalSurveyor) {
			constructSurveyor = new AWCountdown(inIterations, delegate() {
				finishConstructionOfSurveyor();
			}, false);
			constructSurveyor.startCountdown();
		}
	}

	/// <summary>
	/// Skips the remaining build time by running the finish step right away. No price is charged
	/// here.
	/// </summary>
	public void hurrySatelliteConstructionOfType(GNSatelliteType type) {
		if(type == GNSatelliteType.GNSatelliteTypeSpaceElevator) {
			finishConstructionOfSpaceElevator();
		} else if(type == GNSatelliteType.GNSatelliteTypeSoletta) {
			finishConstructionOfSoletta();
		} else if(type == GNSatelliteType.GNSatelliteTypeSkyFarm) {
			finishConstructionOfSkyFarm();
		} else if(type == GNSatelliteType.GNSatelliteTypeLagrangeAcademy) {
			finishConstructionOfAcademy();
		} else if(type == GNSatelliteType.GNSatelliteTypeOrbitalSurveyor) {
			finishConstructionOfSurveyor();
		}
	}

	/// <summary>
	/// The built flag is set before the popup so that listeners of the satellite-changed
	/// notification posted by the popup step see the satellite as built.
	/// </summary>
	public void finishConstructionOfSpaceElevator() {
		hasBuiltSpaceElevator = true;
		constructSpaceElevator.stopCountdown();
		showSateliteCompletePopupForType(GNSatelliteType.GNSatelliteTypeSpaceElevator);
	}

	public void finishConstructionOfSoletta() {
		hasBuiltSoletta = true;
		constructSoletta.stopCountdown();
		showSateliteCompletePopupForType(GNSatelliteType.GNSatelliteTypeSoletta);
	}

	public void finishConstructionOfSkyFarm() {
		hasBuiltSkyFarm = true;
		constructSkyFarm.stopCountdown();
		showSateliteCompletePopupForType(GNSatelliteType.GNSatelliteTypeSkyFarm);
	}

	public void finishConstructionOfAcademy() {
		hasBuiltAcademy = true;
		constructAcademy.stopCountdown();
		showSateliteCompletePopupForType(GNSatelliteType.GNSatelliteTypeLagrangeAcademy);
	}

	public void finishConstructionOfSurveyor() {
		hasBuiltSurveyor = true;
		constructSurveyor.stopCountdown();
		showSateliteCompletePopupForType(GNSatelliteType.GNSatelliteTypeOrbitalSurveyor);
	}

	public AWCountdown constructionTimerForSatelliteOfType(GNSatelliteType type) {
		if(type == GNSatelliteType.GNSatelliteTypeSpaceElevator) {
			return constructSpaceElevator;
		} else if(type == GNSatelliteType.GNSatelliteTypeSoletta) {
			return constructSoletta;
		} else if(type == GNSatelliteType.GNSatelliteTypeSkyFarm) {
			return constructSkyFarm;
		} else if(type == GNSatelliteType.GNSatelliteTypeLagrangeAcademy) {
			return constructAcademy;
		} else if(type == GNSatelliteType.GNSatelliteTypeOrbitalSurveyor) {
			return constructSurveyor;
		}
		return null;
	}

	/// <summary>
	/// Runs only when the current game has a non-empty planet name. It shows the completion popup,
	/// posts the satellite-changed notification, reports achievement progress through Unity's
	/// Social API and logs an analytics event with the satellite, planet, habitability and device
	/// model.
	/// </summary>
	public void showSateliteCompletePopupForType(GNSatelliteType type) {
		if(AppDelegate.Instance.currentGame.planetName != String.Empty) {
			GameObject popupObject = new GameObject(@"GNPopup", typeof(GNPopup));
			GNPopup popup = popupObject.GetComponent<GNPopup>();
			popup.init();
			popup.setTitle(GNLocalization.stringForKey("Construction Complete"));
			popup.setSummary(GNLocalization.stringForKey("The %@ has completed construction in orbit around %@!", infoForSatelliteType(type)["name"],AppDelegate.Instance.currentGame.localizedPlanetName()));
			popup.setImage(Resources.Load<Sprite>(@"Icon_Satellites"));
			popup.show();
			
			NSNotificationCenter.postNotification(@"GNNotificationSatelliteChanged");
			Social.ReportProgress(@"ACHIEVEMENT_ID_PLACEHOLDER", 100, delegate(bool success) {
			});
			AppDelegate.Instance.LogCustom(@"Satellite Built", new Dictionary<string,object>(){
					{ @"Satellite", infoForSatelliteType(type)["name"] },
					{ @"Planet Name", AppDelegate.Instance.currentGame.planetName },
					{ @"Habitability", AppDelegate.Instance.currentGame.habitabilityDesc() },
					{ @"Device Model", SystemInfo.deviceModel }
				});
		}
	}

	/// <summary>
	/// Returns the gap between goal and current heat scaled by a constant, so its sign pushes heat
	/// toward the goal. For example, with goal 287000 and heat 280000 the output is 7000 ×
	/// GNOrbitSolettaPercentPerMinute. It returns 0 when the Soletta is unbuilt or disabled.
	/// </summary>
	public double solettaOutput() {
		if(hasBuiltSoletta && solettaGoal != 0) {
			double distance = solettaGoal - AppDelegate.Instance.currentGame.heat();
			return distance * GNConstants.GNOrbitSolettaPercentPerMinute;
		}
		return 0;
	}
	
	/// <summary>
	/// solettaOutput is recomputed on every pass, so each of the iterationCount steps uses the heat
	/// left by the previous changeHeat call. Each step applies one thirtieth of the output.
	/// </summary>
	public void incrementSolettaWithCount(int iterationCount) {
		for(int i = 0; i < iterationCount; i++) {
			AppDelegate.Instance.currentGame.changeHeat(solettaOutput() / 30);
		}
	}

	/// <summary>
	/// A slider value below 0.001 disables the Soletta (goal 0). Otherwise the value maps linearly
	/// to 187000 + value × 200000, so 1 gives 387000.
	/// </summary>
	public void solettaSliderChanged(Slider sender) {
		if(sender.value < 0.001f) {
			solettaGoal = 0;
		} else {
			solettaGoal = (sender.value * 200000f) + 187000f;
		}
		// A goal between 284000 and 290000 snaps to 287000, and the slider is moved to match
		// (0.5). For example, a slider value of 0.49 gives 285000, which snaps.
		if(AWConstants.AWIsBetween(284000,solettaGoal,290000)) {
			solettaGoal = 287000;
			sender.value = (float)solettaCurrentSliderValue();
		}
		if(solettaGoalLabel != null) {
			if(solettaGoal < 0.001) {
				solettaGoalLabel.text = GNLocalization.stringForKey("Disabled");
			} else {
				solettaGoalLabel.text = GNLocalization.stringForKey("Target: %@ mK", solettaGoal.ToString(@"N0"));
			}
		}
	}
	
	/// <summary>
	/// Inverts the slider mapping and clamps at 0, so a disabled goal of 0 gives slider value 0
	/// instead of −0.935.
	/// </summary>
	public double solettaCurrentSliderValue() {
		return Mathf.Max(0, (float)(solettaGoal - 187000) / 200000f);
	}
}
