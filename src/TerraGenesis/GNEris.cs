/*
 * Runs the random event system for one game session. A countdown built in the constructor calls
 * eventOccurence on each tick. eventOccurence takes the first Action from a shuffled queue that
 * refreshEventsList fills, runs it only while the player is in one of three game scenes, and logs
 * the outcome. Each event method reads and changes the cached game, opens a popup through
 * newPopup, newLargePopup or newPermissionPopup, applies its effects directly or in yes/no blocks,
 * and reports through the shared returnType field whether it fired. lastUpdated gates the holiday
 * events and is saved through lastUpdatedTimestamp by the serialization callbacks, which also
 * rebind the countdown after a load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Implements ISerializationCallbackReceiver, so Unity calls OnBeforeSerialize before saving and
/// OnAfterDeserialize after loading. Fields marked NonSerialized are not written and come back
/// empty after a load.
/// </summary>
[Serializable]
public class GNEris : ISerializationCallbackReceiver
{
    /// <summary>
    /// Cached game that every event reads and changes. It is not saved, so after a load it stays
    /// null until eventOccurence copies AppDelegate.Instance.currentGame into it. Every event
    /// method, refreshEventsList and the popup factories assume that copy has already happened.
    /// </summary>
    [NonSerialized]
    GNGame GNCurrentGame;

    
    /// <summary>
    /// Queue of pending event methods. eventOccurence always reads index 0, removes it only when it
    /// actually runs it, and rebuilds the list once it is empty. Duplicate entries make an event
    /// come up more often within one pass of the queue.
    /// </summary>
    public List<Action> events;
    /// <summary>
    /// Timer that drives eventOccurence. Its interval, random radius and callback are set in the
    /// constructor and set again in OnAfterDeserialize.
    /// </summary>
    public AWVariableCountdown countdown;
    /// <summary>
    /// Time of the last holiday insertion, or of construction if none has happened yet.
    /// eventOccurence looks for holiday events only when this lies far enough in the past.
    /// </summary>
    public DateTime lastUpdated;
    /// <summary>
    /// Outcome flag that each event method writes before it returns. True means the event counts as
    /// having happened. False makes eventOccurence dismiss currentPopup and log a failure. A path
    /// that does not set it leaves the previous event's value in place.
    /// </summary>
    public bool returnType;
    /// <summary>
    /// Latest popup made by one of the three factory methods. Each factory dismisses it before
    /// replacing it, so at most one factory popup is open at a time. Follow-up popups built inside
    /// yes/no blocks are created directly and are not stored here.
    /// </summary>
    public AWPopupView currentPopup;

    /// <summary>
    /// Saved form of lastUpdated as UTC file-time ticks (100-nanosecond units counted from 1601).
    /// OnAfterDeserialize rebuilds lastUpdated from this value.
    /// </summary>
    public long lastUpdatedTimestamp;


    /// <summary>
    /// Starts with an empty queue, so the first eventOccurence fills it. lastUpdated starts at the
    /// current time, which keeps holiday events away until the age check in eventOccurence passes.
    /// </summary>
    public GNEris()
    {
        events = new List<Action>();
        lastUpdated = DateTime.Now;

        // Each tick of the countdown calls eventOccurence. The interval and the random radius both
        // come from GNConstants.
        countdown = new AWVariableCountdown(GNConstants.GNErisTimeInterval, GNConstants.GNErisRandRadius, new Action(eventOccurence), true);
        // Catch-up is switched off before the countdown starts.
        countdown.shouldCatchUp = false;

        this.countdown.startCountdown();
    }

    /// <summary>
    /// Rebuilds the queue from scratch and then shuffles it. It reads GNCurrentGame, so it has to
    /// run after eventOccurence has cached the game. Every queued entry is tried once per refill,
    /// whether it succeeds or not. Without planet, biosphere or difficulty extras the list holds 37
    /// entries, one per base event.
    /// </summary>
    public void refreshEventsList()
    {
        // Clears any leftovers. eventOccurence only calls this once the list is already empty.
        if (events.Count > 0)
        {
            events.RemoveRange(0, events.Count);
        }
        
        // The base pool comes in groups: three trade-offs, four avoidable crises, eight boons, six
        // choices, six disasters, four flavour events and six promotional offers.
        events.Add(new Action(acceptFacilityUpgradeForIndustrialBonus));
        events.Add(new Action(acceptMoneyForReductionOfIndependence));
        events.Add(new Action(acceptPopulationIncreaseForDemocracyBonus));
        
        // Avoidable crises: in each of these the player can pay to prevent a loss, and a no block
        // applies the loss.
        events.Add(new Action(avoidAntiIntellectualismSpread));
        events.Add(new Action(avoidAsteroidDestroyingFacility));
        events.Add(new Action(avoidPlagueStrike));
        events.Add(new Action(avoidSchoolFundingCrisis));

        // Boons apply their benefit at once and need no answer from the player.
        events.Add(new Action(boonAttractionBuilt));
        events.Add(new Action(boonGlamorousPortrayal));
        events.Add(new Action(boonMasterpieceCreated));
        events.Add(new Action(boonMineHitsPaydirt));
        events.Add(new Action(boonMineUpgraded));
        events.Add(new Action(boonResearchBreakthrough));
        events.Add(new Action(boonResourceDiscovered));
        events.Add(new Action(boonTradeRouteEstablished));

        // Choices use a permission popup in which both buttons carry an outcome.
        events.Add(new Action(chooseGreatArtistFocus));
        events.Add(new Action(chooseMeteorImpact));
        events.Add(new Action(chooseMineTappedAquifer));
        events.Add(new Action(chooseNewLocalFestival));
        events.Add(new Action(chooseRoverDiscovered));
        events.Add(new Action(chooseWorldWonder));

        // Disasters apply damage directly. Several are copied again for expert difficulty below.
        events.Add(new Action(disasterEarthquake));
        events.Add(new Action(disasterFacilityCrushed));
        events.Add(new Action(disasterFacilityDowngraded));
        events.Add(new Action(disasterResearchCanceled));
        events.Add(new Action(disasterRisingCrimeRate));
        events.Add(new Action(disasterTerroristDestroysFacility));

        // Flavour events mostly add effect entries that carry no modifiers.
        events.Add(new Action(flavorLocalLegend));
        events.Add(new Action(flavorCulturalHotspot));
        events.Add(new Action(flavorOlympicGames));
        events.Add(new Action(flavorUniqueArchitectureStyle));

        // Promotional offers, each gated by stored flags, random rolls or network reachability
        // inside the method.
        events.Add(new Action(otherFacebookLikeOffer));
        events.Add(new Action(otherInstagramFollowOffer));
        events.Add(new Action(otherPurchaseAllPlanetsOffer));
        events.Add(new Action(otherPurchaseDiscountedGPsOffer));
        events.Add(new Action(otherSoundtrackOffer));
        events.Add(new Action(otherTwitterFollowOffer));

        // Special Planets
        if (GNCurrentGame.planetName != String.Empty)
        {
            // The Lethe plague is not in the base pool. Lethe adds two entries here, so the plague
            // comes up twice per refill, and four times on expert.
            if (GNCurrentGame.planetName == "Lethe")
            {
                events.Add(new Action(disasterLethePlague));
                events.Add(new Action(disasterLethePlague));
            }

            // Biospheres
            if (GNCurrentGame.isUsingBiospheres)
            {
                // Biosphere events join only when the game uses biospheres. biosphereNewInfluence
                // is listed twice, making it the most frequent of these five entries.
                events.Add(new Action(biosphereExtinctSpeciesRevived));
                
                // The biosphere methods check isUsingBiospheres again themselves.
                events.Add(new Action(biosphereNewEffect));
                events.Add(new Action(biosphereNewInfluence));
                events.Add(new Action(biosphereNewInfluence));
                
                events.Add(new Action(biosphereSpeciesMutated));
            }

            // Difficulty-Based
            if (GNCurrentGame.difficulty == GNGameDifficulty.GNGameDifficultyExpert)
            {
                // Avoid
                events.Add(new Action(avoidAntiIntellectualismSpread));
                // On expert difficulty the four avoidable crises get a second copy and the six
                // disasters get two more copies each. A plain expert pass is therefore 37 + 4 + 12
                // + 1 = 54 entries, before the Lethe and biosphere extras.
                events.Add(new Action(avoidAsteroidDestroyingFacility));
                events.Add(new Action(avoidPlagueStrike));
                events.Add(new Action(avoidSchoolFundingCrisis));

                // Disaster
                events.Add(new Action(disasterEarthquake));
                // Together with the base copies, each disaster now appears three times per refill.
                events.Add(new Action(disasterFacilityCrushed));
                events.Add(new Action(disasterFacilityDowngraded));
                events.Add(new Action(disasterResearchCanceled));
                events.Add(new Action(disasterRisingCrimeRate));
                events.Add(new Action(disasterTerroristDestroysFacility));
                events.Add(new Action(disasterEarthquake));
                events.Add(new Action(disasterFacilityCrushed));
                events.Add(new Action(disasterFacilityDowngraded));
                events.Add(new Action(disasterResearchCanceled));
                events.Add(new Action(disasterRisingCrimeRate));
                events.Add(new Action(disasterTerroristDestroysFacility));

                // On Lethe with expert difficulty, two more plague entries are added, four in all.
                if (GNCurrentGame.planetName == "Lethe")
                {
                    events.Add(new Action(disasterLethePlague));
                    events.Add(new Action(disasterLethePlague));
                }

                // Misc
                events.Add(new Action(disasterNewBackgroundEffect));
            }
        }

        // The result of shuffle is not assigned, so it works on the list itself. The order it
        // leaves is the order in which eventOccurence tries the events.
        events.shuffle();
    }

    /// <summary>
    /// Countdown callback. It does nothing while no game is loaded and caches the game on first
    /// use. It refills an empty queue, may push holiday events to the front, and then runs the
    /// front event only if the tutorial step is at least 13, the game is not paused and one of the
    /// three named scenes is active.
    /// </summary>
    public void eventOccurence()
    {
        // Without a current game there is nothing to act on, so the tick is skipped and the queue
        // is left as it is.
        if (AppDelegate.Instance.currentGame == null)
        {
            // An early return here leaves lastUpdated and the queue untouched.
            return;
        }
        // Fills the non-serialized cache after construction or after a load. It is never refreshed
        // once set, so this instance keeps acting on the first game it saw.
        if (GNCurrentGame == null) { GNCurrentGame = AppDelegate.Instance.currentGame; }

        // The refill comes after the cache is set because refreshEventsList reads GNCurrentGame.
        if (events.Count == 0) { refreshEventsList(); }

        // On Holidays and anniversaries, do random bonus events
        if (this.lastUpdated.timeIntervalSinceNow() < -2592000.0)
        {
            // -2592000 is 30 × 86,400, thirty days when counted in seconds. Only today's month and
            // day are tested, never the year. If no branch matches, lastUpdated stays old and the
            // date test repeats on every tick.
            DateTime now = DateTime.Now;

            // Christmas
            if ((now.Month == 12) && (now.Day == 25))
            {
                // Inserting at indexes 0, 1 and 2 keeps the three Christmas events in this order
                // at the front, ahead of the shuffled pool.
                events.Insert(0, new Action(christmasSantaDetected));
                events.Insert(1, new Action(christmasRudolphRetelling));
                events.Insert(2, new Action(christmasGenesisPointsPresent));
                // Resetting lastUpdated stops the age check from passing again on the next tick,
                // which would queue the same holiday events once more.
                this.lastUpdated = DateTime.Now;
            } else if ((now.Month == 10) && (now.Day == 31)) // Halloween
            {
                // Two Halloween events, queued at the front in this order.
                events.Insert(0, new Action(halloweenDeadRising));
                events.Insert(1, new Action(halloweenMummyDiscovered));
                // Like the other holiday branches, this resets the age check.
                this.lastUpdated = DateTime.Now;
            } else if ((now.Month == 02) && (now.Day == 09)) // Ralrario Anniversary
            {
                // A single event for this month and day. Like the others, it resets lastUpdated.
                events.Insert(0, new Action(ralrarioGenesisPointsPresent));
                this.lastUpdated = DateTime.Now;
            }
        }

        // The front event is read before the gate. If the gate is closed, it stays at index 0 and
        // is tried again on the next tick, possibly on a later day.
        Action thisEvent = events[0];

        // Prevent events from occurring before the Editor View is ready
        if (AppDelegate.Instance.tutorialCurrentStep() >= 13 && !GNCurrentGame.isPaused && (SceneManager.GetActiveScene().name == "GameViewController" || SceneManager.GetActiveScene().name == "ExamineCityViewController" || SceneManager.GetActiveScene().name == "StatsPageViewController"))
        {
            // The entry is removed before the call, so it is used up whether the event succeeds or
            // fails.
            events.RemoveAt(0);
            // The event sets returnType and may open a popup, which becomes currentPopup if it
            // came from a factory method.
            thisEvent();

            // Method.Name of the delegate gives the event method's name. It is used both for the
            // debug line and for the analytics record.
            Debug.Log("ERIS EVENT: " + thisEvent.Method.Name);
            String success = "Success";
            // False means the event decided not to fire. Any popup held in currentPopup is closed
            // without animation, so a popup the event opened before giving up does not stay on
            // screen.
            if (!returnType)
            {
                if (this.currentPopup != null) { this.currentPopup.dismissPopupAnimated(false); }

                // Only the logged text changes. The event is still removed from the queue.
                success = "Failed";
                Debug.Log("    EVENT FAILED");
            }

            // Every attempted event is logged, successful or not. Days Played is the floor of the
            // whole days since the game was created, so 3.7 days is sent as 3.
            AppDelegate.Instance.LogCustom("Eris Event", new Dictionary<string, object>() {
                { "Name", thisEvent.Method.Name },
                { "Success", success },
                { "Language", Application.systemLanguage.ToString() },
                { "Device", SystemInfo.deviceModel.ToString() },
                { "AppVersion", Application.version.ToString() },
                { "Days Played", Mathf.FloorToInt((float) DateTime.Now.Subtract(GNCurrentGame.createdDate).TotalDays).ToString() },
                { "Android OS Version", SystemInfo.operatingSystem.ToString() },
                { "Planet", GNCurrentGame.planetName }
            });
        }
    }

    /// <summary>
    /// Creates a two-button popup on a new GameObject after dismissing the previous factory popup.
    /// Unlike the other factories it is marked not dismissable. Callers set the title, summary,
    /// button titles and blocks after this returns, which is after show() has already been called.
    /// </summary>
    public GNPermissionPopup newPermissionPopup()
    {
        // Dismissing first keeps currentPopup pointing at a single open popup.
        if (this.currentPopup != null) { this.currentPopup.dismissPopup(); }

        // Passing the type to the GameObject constructor adds the component, so GetComponent
        // returns the new popup.
        GameObject gameObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
        GNPermissionPopup popup = gameObject.GetComponent<GNPermissionPopup>();
        // init() is called before any setter is used.
        popup.init();

        // The faction icon needs GNCurrentGame to be set.
        popup.setImage(GNCurrentGame.factionIcon());

        popup.setDismissable(false);
        popup.show();

        // Stored so that eventOccurence can close it when the event reports false.
        this.currentPopup = popup;
        return popup;
    }

    /// <summary>
    /// Plain 400×175 information popup with the faction icon, shown at once. The caller fills in
    /// the title and summary afterwards. The previous factory popup is dismissed first.
    /// </summary>
    public GNPopup newPopup()
    {
        if (this.currentPopup != null) { this.currentPopup.dismissPopup(); }

        GameObject gameObject = new GameObject("GNPopup", typeof(GNPopup));
        GNPopup popup = gameObject.GetComponent<GNPopup>();
        // Size is fixed at 400 by 175. The large variant differs only in its 475 width.
        popup.initWithSize(new CGSize(400.0f, 175.0f));

        popup.setImage(GNCurrentGame.factionIcon());

        // The popup is visible before the caller has set its texts.
        popup.show();

        this.currentPopup = popup;
        return popup;
    }

    /// <summary>
    /// Same as newPopup but 475 wide. The holiday events use it for their longer texts.
    /// </summary>
    public GNPopup newLargePopup()
    {
        if (this.currentPopup != null) { this.currentPopup.dismissPopup(); }

        GameObject gameObject = new GameObject("GNPopup", typeof(GNPopup));
        GNPopup popup = gameObject.GetComponent<GNPopup>();
        popup.initWithSize(new CGSize(475.0f, 175.0f));

        popup.setImage(GNCurrentGame.factionIcon());

        popup.show();

        this.currentPopup = popup;
        return popup;
    }


    /// <summary>
    /// Offers a free one-level upgrade of a random facility in exchange for an economic shift. It
    /// fires only for an erisable facility that can still be upgraded, while economy is below 0.99.
    /// Otherwise returnType is false and no popup is made.
    /// </summary>
    public void acceptFacilityUpgradeForIndustrialBonus()
    {
        // A game with no facilities yields null, which ends the event as a failure.
        GNFacility facility = GNCurrentGame.randomFacility();
        if (facility == null)
        {
            returnType = false;
            return;
        }

        if (facility.isErisable() && GNCurrentGame.economy < 0.99 && facility.canBeUpgraded())
        {
            GNPermissionPopup popup = this.newPermissionPopup();
            popup.setTitle(GNLocalization.stringForKey("The Gift of Industry"));
            // The summary shows the current level and level + 1 as Roman numerals, for example III
            // to IV for a level 3 facility.
            popup.setSummary(GNLocalization.stringForKey("A wealthy donor is interested in offering to upgrade our Level %@ %@ in %@ to Level %@ for free. In return, she is hoping for a slight.change in our Economic policies, toward a more industrial model.\n\nShould we accept this offer?", new string[] { AWConstants.stringWithRomanNumeral(facility.level), facility.name(), facility.city().name, AWConstants.stringWithRomanNumeral(facility.level + 1) }));
            popup.setYesTitle(GNLocalization.stringForKey("+5% Industrial"));
            popup.setNoTitle(GNLocalization.stringForKey("Refuse"));

            // Accepting finishes the upgrade at once and moves the economy culture point by 0.1
            // with the flag false. No refuse block is set, so refusing changes nothing.
            popup.setYesBlock(delegate ()
            {
                facility.finishUpgrade();
                GNCurrentGame.changeCultureEconomySpendPoint(0.1, false);
            });

            this.returnType = true;
        }
        else
        {
            this.returnType = false;
        }
    }

    /// <summary>
    /// Trades cash for independence. It is offered only while independence is strictly between 0.2
    /// and 0.99.
    /// </summary>
    public void acceptMoneyForReductionOfIndependence()
    {
        if (GNCurrentGame.independence < 0.99 && GNCurrentGame.independence > 0.2)
        {
            // Drawn once, before the popup, so the amount in the text equals the amount paid. A
            // draw of 7 gives 7,000.
            double revenue = (AWConstants.AWRandBetween(1.0, 20.0) * 1000);

            GNPermissionPopup popup = this.newPermissionPopup();
            popup.setTitle(GNLocalization.stringForKey("Practical Idealism"));
            popup.setSummary(GNLocalization.stringForKey("A major metanational corporation is offering to invest %@ in your efforts at colonization. That being said, if you accept their investment they will expect to be given expanded rights on %@, signifying a 10%% reduction in the independence movement.\n\nWould you like to accept their offer?", new string[] { GNConstants.GNFormatCurrency(revenue), GNCurrentGame.localizedPlanetName() }));
            popup.setYesTitle(GNLocalization.stringForKey("Accept"));
            popup.setNoTitle(GNLocalization.stringForKey("Refuse"));

            // Accepting adds the money and moves the independence culture point by -0.1.
            popup.setYesBlock(delegate ()
            {
                GNCurrentGame.changeMoney(revenue);
                GNCurrentGame.changeCultureIndependenceSpendPoint(-0.1, false);
            });

            this.returnType = true;
        }
        else
        {
            this.returnType = false;
        }
    }

    /// <summary>
    /// Offered while politics is above -0.99. Accepting moves the politics culture point by -0.1,
    /// and refusing does nothing.
    /// </summary>
    public void acceptPopulationIncreaseForDemocracyBonus()
    {
        if (GNCurrentGame.politics > -0.99)
        {
            GNPermissionPopup popup = this.newPermissionPopup();
            popup.setTitle(GNLocalization.stringForKey("Give Me Your Tired, Your Poor"));
            popup.setSummary(GNLocalization.stringForKey("The citizens of %@ love their new home, but worlds away people are still suffering. If we were to adopt a more democratic style of government, we could encourage immigrants from throughout the solar system to come settle here, boosting population growth in every one of our colonies.\n\nShould we begin making preparations?", new string[] { GNCurrentGame.localizedPlanetName() }));
            popup.setYesTitle(GNLocalization.stringForKey("+5% Democracy"));
            popup.setNoTitle(GNLocalization.stringForKey("Refuse"));

            popup.setYesBlock(delegate ()
            {
                GNCurrentGame.changeCulturePoliticsSpendPoint(-0.1, false);
            });

            this.returnType = true;
        }
        else
        {
            this.returnType = false;
        }
    }

    public void avoidAsteroidDestroyingFacility()
    {
        // Lets the player pay to save a random facility from a meteor. It needs an erisable
        // facility, more than one city and air pressure below 350000.
        GNFacility facility = GNCurrentGame.randomFacility();
        if (facility == null)
        {
            returnType = false;
            return;
        }

        if (facility.isErisable() && GNCurrentGame.cities.Count > 1 && GNCurrentGame.airPressure < 350000)
        {
            // Cost grows with the facility level. A draw of 300 on a level 3 facility costs 900.
            double price = (AWConstants.AWRandBetween(100.0, 500.0) * (double)facility.level);

            GNPermissionPopup popup = this.newPermissionPopup();
            popup.setTitle(GNLocalization.stringForKey("The Sky is Falling"));
            popup.setSummary(GNLocalization.stringForKey("Our scientists have detected an incoming meteor!  If its course remains unchanged it will impact near %@ and destroy our Level %@ %@.  We have the ability to stop it, but doing so would cost %@.\n\nShould we begin the mission?", new string[] { facility.city().name, AWConstants.stringWithRomanNumeral(facility.level), facility.name(), GNConstants.GNFormatCurrency(price) }));
            popup.setNoTitle(GNLocalization.stringForKey("Refuse"));

            // When the player cannot afford it, the yes button shows Not Enough Credits and is
            // disabled, leaving refusal as the only choice.
            if (GNCurrentGame.money >= price)
            {
                popup.setYesTitle(GNLocalization.stringForKey("Accept"));
                popup.setYesBlock(delegate ()
                {
                    GNCurrentGame.changeMoney((-1) * price);
                });
            }
            else
            {
                popup.setYesTitle(GNLocalization.stringForKey("Not Enough Credits"));
                popup.yesButton.setEnabled(false);
            }

            // Refusing costs both lives and the facility.
            popup.setNoBlock(delegate()
            {
                // Deaths are AWRand of the city's population, scaled by level × 0.0001, plus the
                // facility's habitations, rounded and capped at the population. Example: a draw of
                // 20,000 on a level 2 facility with 100 habitations kills 20,000 × 2 × 0.0001 +
                // 100 = 104.
                int killedPopulation = Mathf.RoundToInt(Mathf.Min((float)facility.city().population, (float)Mathf.RoundToInt((float)((AWConstants.AWRand((int)facility.city().population) * facility.level * 0.0001) + facility.habitations()))));
                facility.city().changePopulation((-1) * killedPopulation);

                // This follow-up popup is built directly, not through newPopup, so it does not
                // replace currentPopup.
                GameObject gameObjectDeclined = new GameObject("GNPopup", typeof(GNPopup));
                GNPopup popupDeclined = gameObjectDeclined.GetComponent<GNPopup>();
                popupDeclined.init();
                popupDeclined.setTitle(GNLocalization.stringForKey("Facility Destroyed"));

                // When nobody died, the wording without a death count is used.
                if (killedPopulation > 0)
                {
                    popupDeclined.setSummary(GNLocalization.stringForKey("Our %@ in %@ was destroyed by a meteor impact. Evacuations were attempted, but %@ people were still killed during the impact.", new string[] { facility.name(), facility.city().name, GNConstants.GNFormatPopulation(killedPopulation) }));
                }
                else
                {
                    popupDeclined.setSummary(GNLocalization.stringForKey("Our %@ in %@ was destroyed by a meteor impact. Luckily, no one was killed during the impact.", new string[] { facility.name(), facility.city().name }));
                }

                popupDeclined.show();
                // Removal comes last, after the summary has read facility.city() for the city
                // name.
                facility.removeFromCity();
            });

            returnType = true;
        } else
        {
            returnType = false;
        }
    }
    
    public void avoidAntiIntellectualismSpread()
    {
        // The city must pass isErisable, and the game must have independence above 0.2 and values
        // above -0.99.
        GNCity city = GNCurrentGame.randomCity();
        if (city == null)
        {
            returnType = false;
            return;
        }

        if (city.isErisable() && GNCurrentGame.independence > 0.2 && GNCurrentGame.values > -0.99)
        {
            // The source is only flavour for the summary. The outcome is the same whichever phrase
            // is drawn.
            List<string> celebrityList = new List<String> {
                GNLocalization.stringForKey("A popular celebrity"),
                GNLocalization.stringForKey("A popular corporation"),
                GNLocalization.stringForKey("A popular entertainer"),
                GNLocalization.stringForKey("A popular politician"),
                GNLocalization.stringForKey("A popular radio host"),
                GNLocalization.stringForKey("A popular writer")
                };
            string celebrity = celebrityList.randomObject();

            // Price scales with 1.1 - values. At values 0.5 a draw of 10,000 costs 0.6 × 10,000 =
            // 6,000, while at values -0.5 the same draw costs 16,000.
            int price = Mathf.RoundToInt(((-1.0f * (float)GNCurrentGame.values + 1.1f)) * (float)AWConstants.AWRandBetween(1000.0, 20000.0));

            GNPermissionPopup popup = this.newPermissionPopup();
            popup.setTitle(GNLocalization.stringForKey("Idiocracy"));
            popup.setSummary(GNLocalization.stringForKey("%@ in %@ has begun promoting a powerfully anti-intellectual message, convincing people not to trust science and modern medicine. We could launch a campaign to educate the public before this attitude becomes a feature of the local culture, but doing so will cost %@.\n\nShould we launch the campaign?", new string[] { celebrity, city.name, GNConstants.GNFormatCurrency(price) }));
            popup.setNoTitle(GNLocalization.stringForKey("Decline"));

            // The rounded int price is compared with the money balance. If the player is short,
            // yes is disabled.
            if (GNCurrentGame.money >= price)
            {
                popup.setYesTitle(GNLocalization.stringForKey("Begin Campaign"));
                popup.setYesBlock(delegate ()
                {
                    GNCurrentGame.changeMoney((-1) * price);
                });
            }
            else
            {
                popup.setYesTitle(GNLocalization.stringForKey("Not Enough Credits"));
                popup.yesButton.setEnabled(false);
            }

            // Declining tags the city with an Anti-Intellectualism effect that carries no
            // modifiers, and moves the values culture point by -0.1.
            popup.setNoBlock(delegate ()
            {
                city.effects.addEntryWithEffects(GNLocalization.stringForKey("Anti-Intellectualism"), new GNDictionary());
                GNCurrentGame.changeCultureValuesSpendPoint(-0.1, false);
            });

            returnType = true;
        } else
        {
            returnType = false;
        }
    }

    /// <summary>
    /// Rare crisis. Besides an erisable city above 10,000 people, it needs a 2% roll, independence
    /// above 0.4, and any planet other than Lethe, which has its own plague.
    /// </summary>
    public void avoidPlagueStrike()
    {
        GNCity city = GNCurrentGame.randomCity();
        if (city == null)
        {
            returnType = false;
            return;
        }

        if (city.isErisable() && city.population > 10000 && AWConstants.AWRandPercent(2.0) && GNCurrentGame.independence > 0.4 && GNCurrentGame.planetName != "Lethe")
        {
            // The affected count is drawn once, between 10% and 70% of the city's population, and
            // both outcomes use it.
            double truePopulation = city.population;
            double affectedPopulation = AWConstants.AWRandBetween(truePopulation * 0.1, truePopulation * 0.7);
            // The quarantine price ranges from 2,000 to 12,000.
            double price = (AWConstants.AWRandBetween(2.0, 12.0) * 1000);

            GNPermissionPopup popup = newPermissionPopup();
            popup.setTitle(GNLocalization.stringForKey("Plague Outbreak"));
            // The text reports 40% of the affected count as already dead. For example, 30,000
            // affected shows 12,000.
            popup.setSummary(GNLocalization.stringForKey("A deadly new virus has broken out in %@, already costing %@ lives. We can lock down the colony to prevent it from spreading, but it will cost %@. Of course, failing to do so could cost many lives all across %@.", new string[] { city.name, Mathf.Round((float)affectedPopulation * 0.4f).ToString("N0"), GNConstants.GNFormatCurrency(price), GNCurrentGame.localizedPlanetName() }));
            popup.setNoTitle(GNLocalization.stringForKey("Decline"));

            if (GNCurrentGame.money >= price)
            {
                popup.setYesTitle(GNLocalization.stringForKey("Quarantine the Colony"));
                popup.setYesBlock(delegate ()
                {
                    // Quarantine still removes the whole affected count from the city, but nothing
                    // spreads.
                    GNCurrentGame.changeMoney((-1 * price));
                    city.changePopulation((-1 * affectedPopulation));

                    // The aftermath popup is built directly and is not tracked by currentPopup.
                    GameObject gameObjectSolved = new GameObject("GNPopup", typeof(GNPopup));
                    GNPopup popupSolved = gameObjectSolved.GetComponent<GNPopup>();
                    popupSolved.init();
                    popupSolved.setImage(GNCurrentGame.factionIcon());
                    popupSolved.setTitle(GNLocalization.stringForKey("Aftermath"));
                    popupSolved.setSummary(GNLocalization.stringForKey("The outbreak has been contained. A total of %@ people have died in %@, but your quick action kept the plague from spreading to other colonies. Now, all the survivors can do is try to carry on with their lives.", new string[] { Mathf.Round((float)affectedPopulation).ToString("N0"), city.name }));
                    popupSolved.show();
                });
            }
            else
            {
                popup.setYesTitle(GNLocalization.stringForKey("Not Enough Credits"));
                popup.yesButton.setEnabled(false);
            }

            // Declining, the only choice when the player cannot pay, lets the plague spread.
            popup.setNoBlock(delegate ()
            {
                city.changePopulation((-1 * affectedPopulation));

                // totalInfected starts at 1 for the city where the outbreak began.
                double totalDead = affectedPopulation;
                int totalInfected = 1;
                // The loop visits every city, the stricken one included. Each city whose
                // AWRand(1.0) result is 0 loses AWRand of its own population on top.
                foreach (var otherCity in GNCurrentGame.cities)
                {
                    if (AWConstants.AWRand(1.0) == 0)
                    {
                        // Each hit city's loss is drawn from its own population, so larger cities
                        // can lose more.
                        double dead = AWConstants.AWRand(otherCity.population);
                        otherCity.changePopulation((-1 * dead));

                        totalDead += dead;
                        totalInfected += 1;
                    }
                }

                GameObject gameObjectFailed = new GameObject("GNPopup", typeof(GNPopup));
                GNPopup popupFailed = gameObjectFailed.GetComponent<GNPopup>();
                popupFailed.init();
                popupFailed.setImage(GNCurrentGame.factionIcon());
                popupFailed.setTitle(GNLocalization.stringForKey("Aftermath"));
                // The death total is rounded and grouped with N0 formatting, for example 45,231.
                popupFailed.setSummary(GNLocalization.stringForKey("The outbreak is over. A total of %@ people have died in %d colonies, making this one of the darkest times in the history of %@. Now, all the survivors can do is try to carry on with their lives.", new string[] { Mathf.Round((float)totalDead).ToString("N0"), totalInfected.ToString("N0"), GNCurrentGame.localizedPlanetName() }));
                popupFailed.show();
            });

            returnType = true;
        }
        else
        {
            returnType = false;
        }
    }

    public void avoidSchoolFundingCrisis()
    {
        // Offered for an erisable city of more than 10,000 people while values is above -0.99.
        GNCity city = GNCurrentGame.randomCity();
        if (city == null)
        {
            returnType = false;
            return;
        }

        if (city.isErisable() && city.population > 10000 && GNCurrentGame.values > -0.99)
        {
            // Uses the same 1.1 - values scaling as the anti-intellectualism price but over a
            // smaller range. Values 0 and a draw of 500 give 550.
            double price = (((-1 * GNCurrentGame.values) + 1.1) * AWConstants.AWRandBetween(100.0, 1000.0));

            GNPermissionPopup popup = this.newPermissionPopup();
            popup.setTitle(GNLocalization.stringForKey("School Funding Crisis"));
            popup.setSummary(GNLocalization.stringForKey("The %@ School District is experiencing a funding crisis. As a result, fewer students are engaging with the sciences, and more are focusing only on what can make them rich. An infusion of %@ could help curtail a significant shift toward a focus on wealth in our global culture.", new string[] { city.name, GNConstants.GNFormatCurrency(price) }));
            popup.setNoTitle(GNLocalization.stringForKey("Decline"));

            if (GNCurrentGame.money >= price)
            {
                popup.setYesTitle(GNLocalization.stringForKey("Send the Money"));
                popup.setYesBlock(delegate ()
                {
                    GNCurrentGame.changeMoney((-1) * price);
                });
            }
            else
            {
                popup.setYesTitle(GNLocalization.stringForKey("Not Enough Credits"));
                popup.yesButton.setEnabled(false);
            }

            // Declining adds a School Funding Crisis effect to the city and moves the values
            // culture point by -0.1.
            popup.setNoBlock(delegate ()
            {
                city.effects.addEntryWithEffects(GNLocalization.stringForKey("School Funding Crisis"), new GNDictionary());
                GNCurrentGame.changeCultureValuesSpendPoint(-0.1, false);
            });

            returnType = true;
        }
        else
        {
            returnType = false;
        }
    }

    /// <summary>
    /// Brings a random extinct organism back with a 10% chance. It also needs positive projected
    /// health, and neither the same organism nor one with its name may already be alive.
    /// </summary>
    public void biosphereExtinctSpeciesRevived()
    {
        if (GNCurrentGame.isUsingBiospheres)
        {
            // Both the organism and the name checks are needed: one looks for the same organism,
            // the other for any living organism with that name.
            GNOrganism org = GNCurrentGame.biosphere.randomExtinctOrganism();
            if ((org != null) && 
                (AWConstants.AWRandPercent(10.0)) && 
                (org.totalProjectedHealth() > 0) && 
                (!GNCurrentGame.biosphere.organismExists(org)) && 
                (!GNCurrentGame.biosphere.organismExistsWithName(org.name)))
            {

                // The popup is only made once all checks have passed, so a failed roll leaves
                // nothing on screen.
                GNPopup popup = this.newPopup();
                popup.setTitle(GNLocalization.stringForKey("Resurrection"));
                popup.setSummary(GNLocalization.stringForKey("A wild %@ has been discovered surviving on the surface of %@! Previously thought to be extinct, our scientists are thrilled to announce that the %@ has not completely died out after all!", new string[] { org.name, GNCurrentGame.localizedPlanetName(), org.name }));

                // The organism is added to the living biosphere before it is taken off the extinct
                // list.
                GNCurrentGame.biosphere.addOrganism(org);
                GNCurrentGame.biosphere.extinctSpecies.Remove(org);

                returnType = true;
                return;
            }
        }

        // Every path that does not revive, including games without biospheres, still reports true.
        // eventOccurence then logs a success with no popup shown.
        returnType = true;
    }

    /// <summary>
    /// Gives a random organism of tier above 0 a lasting health effect, with a 50% chance. An empty
    /// biosphere yields false. A failed roll or a tier 0 organism yields true with no popup.
    /// </summary>
    public void biosphereNewEffect()
    {
        if (GNCurrentGame.isUsingBiospheres)
        {
            GNOrganism org = GNCurrentGame.biosphere.randomOrganism();

            if (org == null)
            {
                returnType = false;
                return;
            }

            // The popup is created only after both the roll and the tier test have passed.
            if (org != null && (AWConstants.AWRandPercent(50.0)) && ((int)org.tier > 0))
            {
                GNPopup popup = this.newPopup();

                // These English keys only select the branch. Each branch supplies its own
                // localized title and text.
                List<String> typeList = new List<String> { "popular pet", "new disease", "poaching", "new niche", "pests", "human focus" };
                String type = typeList.randomObject();

                if (type == "popular pet")
                {
                    // dHealth is a whole percentage from 10 to 35. The disease, poaching and pests
                    // branches negate it.
                    int dHealth = Mathf.RoundToInt((float)(AWConstants.AWRandBetween(10.0, 35.0)));
                    popup.setTitle(GNLocalization.stringForKey("Popular Pet"));
                    popup.setSummary(GNLocalization.stringForKey("After a popular celebrity started raving about their new %@, people all across your world have started getting their own, resulting in a %d%% boost to its health.", new string[] { org.name, dHealth.ToString("N0")}));
                    // The effect stores the fraction: 20 becomes "0.2" and -20 becomes "-0.2".
                    // ToString uses the current culture, which decides the decimal separator.
                    org.effects.addEntryWithEffects(GNLocalization.stringForKey("Popular Pet"), new GNDictionary("health", (dHealth / 100.0).ToString()));
                }
                else if (type == "new disease")
                {
                    int dHealth = Mathf.RoundToInt((float)(AWConstants.AWRandBetween(10.0, 35.0) * -1));
                    popup.setTitle(GNLocalization.stringForKey("New Disease"));
                    popup.setSummary(GNLocalization.stringForKey("A new disease has struck the %@ species, reducing its health by %d%%.", new string[] { org.name, dHealth.ToString("N0") }));
                    org.effects.addEntryWithEffects(GNLocalization.stringForKey("New Disease"), new GNDictionary("health", (dHealth / 100.0).ToString()));
                }
                else if (type == "poaching")
                {
                    int dHealth = Mathf.RoundToInt((float)(AWConstants.AWRandBetween(10.0, 35.0) * -1));
                    popup.setTitle(GNLocalization.stringForKey("Poaching"));
                    popup.setSummary(GNLocalization.stringForKey("Poachers have begun aggressively targeting %@ specimens, resulting in a permanent reduction of the species's health by %d%%.", new string[] { org.name, dHealth.ToString("N0") }));
                    org.effects.addEntryWithEffects(GNLocalization.stringForKey("Poaching"), new GNDictionary("health", (dHealth / 100.0).ToString()));
                }
                else if (type == "new niche")
                {
                    int dHealth = Mathf.RoundToInt((float)(AWConstants.AWRandBetween(10.0, 35.0)));
                    popup.setTitle(GNLocalization.stringForKey("New Niche"));
                    popup.setSummary(GNLocalization.stringForKey("Specimens of the %@ species have found a new niche in their local ecosystem. Our scientists are predicting that it will result in a %d%% boost to the species's overall health!", new string[] { org.name, dHealth.ToString("N0") }));
                    org.effects.addEntryWithEffects(GNLocalization.stringForKey("New Niche"), new GNDictionary("health", (dHealth / 100.0).ToString()));
                }
                else if (type == "pests")
                {
                    int dHealth = Mathf.RoundToInt((float)(AWConstants.AWRandBetween(10.0, 35.0) * -1));
                    popup.setTitle(GNLocalization.stringForKey("Pests"));
                    popup.setSummary(GNLocalization.stringForKey("People on %@ have begun to think of the %@ species as a pest, and many people are killing them wherever they can. This has resulted in a %d%% penalty to the species's health.", new string[] { GNCurrentGame.localizedPlanetName(), org.name, dHealth.ToString("N0") }));
                    org.effects.addEntryWithEffects(GNLocalization.stringForKey("Pests"), new GNDictionary("health", (dHealth / 100.0).ToString()));
                }
                else if (type == "human focus")
                {
                    int dHealth = Mathf.RoundToInt((float)(AWConstants.AWRandBetween(10.0, 35.0)));
                    popup.setTitle(GNLocalization.stringForKey("Anthropocentric Adaptation"));
                    popup.setSummary(GNLocalization.stringForKey("Several %@ specimens have begun exhibiting anthropocentric behaviors, benefiting from nearby human populations to boost their own wellbeing by as much as %d%%.", new string[] { org.name, dHealth.ToString("N0") }));
                    org.effects.addEntryWithEffects(GNLocalization.stringForKey("Anthropocentric Adaptation"), new GNDictionary("health", (dHealth / 100.0).ToString()));
                }

                returnType = true;
                return;
            }
        }

        returnType = true;
    }

    /// <summary>
    /// Applies a one-off health change to a random organism. Apart from picking the kind, there is
    /// no roll. Unlike biosphereNewEffect, it calls changeCurrentHealth instead of adding a stored
    /// effect.
    /// </summary>
    public void biosphereNewInfluence()
    {
        if (GNCurrentGame.isUsingBiospheres)
        {
            GNOrganism org = GNCurrentGame.biosphere.randomOrganism();
            if (org == null)
            {
                returnType = false;
                return;
            }

            if (org != null)
            {
                GNPopup popup = this.newPopup();

                List<String> typeList = new List<String> { "favorable summer", "rough winter", "rough weather" };
                String type = typeList.randomObject();

                if (type == "favorable summer")
                {
                    // The draw is used as an int percentage between 15 and 50. Winter and storm
                    // negate it.
                    int dHealth = AWConstants.AWRandBetween(15.0, 50.0);
                    popup.setTitle(GNLocalization.stringForKey("Favorable Summer"));
                    popup.setSummary(GNLocalization.stringForKey("A particularly favorable summer has temporarily boosted the health of the %@ species by %d%%!", new string[] { org.name, dHealth.ToString("N0") }));
                    // Health changes at once, and no effect entry is recorded.
                    org.changeCurrentHealth(dHealth);
                }
                else if (type == "rough winter")
                {
                    int dHealth = AWConstants.AWRandBetween(15.0, 50.0) * (-1);
                    popup.setTitle(GNLocalization.stringForKey("Harsh Winter"));
                    popup.setSummary(GNLocalization.stringForKey("A particularly harsh winter has temporarily reduced the health of the %@ species by %d%%.", new string[] { org.name, dHealth.ToString("N0") }));
                    org.changeCurrentHealth(dHealth);
                }
                else if (type == "rough weather")
                {
                    int dHealth = AWConstants.AWRandBetween(15.0, 50.0) * (-1);
                    popup.setTitle(GNLocalization.stringForKey("Rough Weather"));
                    popup.setSummary(GNLocalization.stringForKey("A terrible storm has temporarily reduced the health of the %@ species by %d%%.", new string[] { org.name, dHealth.ToString("N0") }));
                    org.changeCurrentHealth(dHealth);
                }

                returnType = true;
                return;
            }
        }

        returnType = true;
    }

    public void biosphereSpeciesMutated()
    {
        if (GNCurrentGame.isUsingBiospheres)
        {
            // An empty biosphere reports false before any roll.
            GNOrganism org = GNCurrentGame.biosphere.randomOrganism();
            if (org == null)
            {
                returnType = false;
                return;
            }

            // With a 25% chance, creates a sister species of a random organism with a new name and
            // at least one different attribute, and adds it to the biosphere.
            if (org != null && (AWConstants.AWRandPercent(25.0)))
            {
                GNPopup popup = this.newPopup();

                List<String> typeList = new List<String> { "Altered", "Mutant", "Mutated", "Native", "Neo", "New", "Variant" };

                // The name is a localized prefix joined directly to the parent's name. The loop
                // draws a new prefix while the name is already taken.
                String mutantName = GNLocalization.stringForKey(typeList.randomObject()) + org.name;
                while (GNCurrentGame.biosphere.organismExistsWithName(mutantName))
                {
                    mutantName = GNLocalization.stringForKey(typeList.randomObject()) + org.name;
                }

                popup.setTitle(GNLocalization.stringForKey("Mutation"));
                popup.setSummary(GNLocalization.stringForKey("Scientists have discovered a very unusual %@ during a routine conservation sweep. Further investigation has revealed that the species has mutated, spawning a sister species that is being called '%@.'", new string[] { org.name, mutantName }));

                // The mutant starts as a copy of the parent's tier, kingdom, phylum and all three
                // attributes.
                GNOrganism mutant = new GNOrganism();
                mutant.name = mutantName;
                mutant.tier = org.tier;
                mutant.kingdom = org.kingdom;
                mutant.phylum = org.phylum;
                mutant.attribute1 = org.attribute1;
                mutant.attribute2 = org.attribute2;
                mutant.attribute3 = org.attribute3;

                // Candidate gene values are 32 to 51 for every tier, plus 52 to 54 for tier 0, 55
                // to 59 for plants, or 60 to 63 for herbivores and carnivores.
                List<int> attributeList = new List<int>();

                for (int i = 32; i <= 51; i++)
                {
                    attributeList.Add(i);
                }
                if ((int)org.tier == 0)
                {
                    for (int i = 52; i <= 54; i++)
                    {
                        attributeList.Add(i);
                    }
                }
                else if (org.tier == GNOrganismTier.GNOrganismTierPlant)
                {
                    for (int i = 55; i <= 59; i++)
                    {
                        attributeList.Add(i);
                    }
                }
                else if (org.tier == GNOrganismTier.GNOrganismTierHerbivore || org.tier == GNOrganismTier.GNOrganismTierCarnivore)
                {
                    for (int i = 60; i <= 63; i++)
                    {
                        attributeList.Add(i);
                    }
                }

                // While organismExists still matches the mutant, one of the three attribute slots,
                // chosen by AWRandBetween(1.0, 3.0), is redrawn from the pool and cast to
                // GNOrganismGeneType.
                while (GNCurrentGame.biosphere.organismExists(mutant))
                {
                    int attribNum = AWConstants.AWRandBetween(1.0, 3.0);
                    if (attribNum == 1)
                    {
                        mutant.attribute1 = (GNOrganismGeneType)attributeList.randomObject();
                    }
                    else if (attribNum == 2)
                    {
                        mutant.attribute2 = (GNOrganismGeneType)attributeList.randomObject();
                    }
                    else
                    {
                        mutant.attribute3 = (GNOrganismGeneType)attributeList.randomObject();
                    }
                }

                // The mutant is added after the loop has found a combination that organismExists
                // does not match. The parent stays in the biosphere.
                GNCurrentGame.biosphere.addOrganism(mutant);

                returnType = true;
                return;
            }
        }

        returnType = true;
    }



    /// <summary>
    /// Builds a money-producing landmark in a random erisable city of more than 10,000 people.
    /// Cities that fail those tests end at the last line with returnType true and no popup.
    /// </summary>
    public void boonAttractionBuilt()
    {
        GNCity city = GNCurrentGame.randomCity();
        if (city == null)
        {
            returnType = false;
            return;
        }

        if (city.isErisable() && city.population > 10000)
        {
            // Each of the five kinds is equally likely to be drawn, but the museum has extra
            // conditions in its branch.
            List<string> typeList = new List<String> { "film studio", "great library", "museum", "genetic park", "stadium" };
            string type = typeList.randomObject();

            // The popup exists before the kind is checked, which is why the fall-through at the
            // end must report false.
            GNPopup popup = this.newPopup();

            if (type == "great library")
            {
                string name = GNLocalization.stringForKey("Great Library of %@", new string[] { GNCurrentGame.localizedPlanetName() });
                popup.setTitle(name);

                // The AWRand(1.0) result only chooses between two wordings of the same story.
                if (AWConstants.AWRand(1.0) == 0)
                {
                    popup.setSummary(GNLocalization.stringForKey("The richest woman on %@, among other things a famous book collector, has died in %@. In her will, she allocated funds for the construction of an enormous library, the largest ever built on this planet. Once complete, this will transform %@ into a powerful center for cutting-edge thought and culture on %@.", new string[] { GNCurrentGame.localizedPlanetName(), city.name, city.name, GNCurrentGame.localizedPlanetName() }));
                }
                else
                {
                    popup.setSummary(GNLocalization.stringForKey("The richest man on %@, among other things a famous book collector, has died in %@. In his will, he allocated funds for the construction of an enormous library, the largest ever built on this planet. Once complete, this will transform %@ into a powerful center for cutting-edge thought and culture on %@.", new string[] { GNCurrentGame.localizedPlanetName(), city.name, city.name, GNCurrentGame.localizedPlanetName() }));
                }

                // Money effects store a tenth of the draw, so 12 becomes 1.2 and the library adds
                // between 0.5 and 1.5.
                city.effects.addEntryWithEffects(name, new GNDictionary("money", (AWConstants.AWRandBetween(5.0, 15.0) / 10.0).ToString()));

                returnType = true;
                return;
            } else if (type == "film studio")
            {
                popup.setTitle(GNLocalization.stringForKey("Lights, Camera, Action!"));

                if (AWConstants.AWRand(1.0) == 0)
                {
                    popup.setSummary(GNLocalization.stringForKey("An enterprising young woman has opened a film studio in %@. Having secured financial backing and demonstrating a clear vision, her first few releases have already been big hits! Without a doubt, this will help stimulate the %@ economy.", new string[] { city.name, city.name }));
                }
                else
                {
                    popup.setSummary(GNLocalization.stringForKey("An enterprising young man has opened a film studio in %@. Having secured financial backing and demonstrating a clear vision, his first few releases have already been big hits! Without a doubt, this will help stimulate the %@ economy.", new string[] { city.name, city.name }));
                }
                
                // Film studio and genetic park give 1.5 to 2.5, the museum 1.0 to 2.0 and the
                // stadium 0.5 to 1.5, all by the same division by 10.
                city.effects.addEntryWithEffects(GNLocalization.stringForKey("Film Studio"), new GNDictionary("money", (AWConstants.AWRandBetween(15.0, 25.0) / 10.0).ToString()));

                returnType = true;
                return;
            } else if (type == "museum" && GNCurrentGame.cities.Count > 2 && GNCurrentGame.planetName != "Earth")
            {
                // Reached only with more than two cities on a planet other than Earth.
                popup.setTitle(GNLocalization.stringForKey("Echoes of the Past"));
                popup.setSummary(GNLocalization.stringForKey("One of the original colonists to land on %@ has begun gathering artifacts from those early days of colonization, with plans to build a museum around the collection in %@. When it opens it should bring in some welcome revenue, as well as encouraging interest in the science behind colonization.", new string[] { GNCurrentGame.localizedPlanetName(), city.name }));

                // The effect name includes the localized planet name.
                city.effects.addEntryWithEffects(GNLocalization.stringForKey("%@ Museum", new string[] { GNCurrentGame.localizedPlanetName() }), new GNDictionary("money", (AWConstants.AWRandBetween(10.0, 20.0) / 10.0).ToString()));

                returnType = true;
                return;
            } else if (type == "genetic park")
            {
                string name = GNLocalization.stringForKey("Genetic Park");
                popup.setTitle(name);
                popup.setSummary(GNLocalization.stringForKey("%@ is happy to announce the opening of its new Genetic Park, a sprawling tourist attraction featuring genetically-engineered specimens of extinct animal species, as well as creatures pulled from classical mythology and medieval fantasy. The park is already pulling in huge crowds, and we expect absolutely nothing to go wrong.", new string[] { city.name }));

                // Uses the same localized name for the popup title and the effect entry.
                city.effects.addEntryWithEffects(name, new GNDictionary("money", (AWConstants.AWRandBetween(15.0, 25.0) / 10.0).ToString()));

                returnType = true;
                return;
            } else if (type == "stadium")
            {
                popup.setTitle(GNLocalization.stringForKey("Ready to Rumble"));
                popup.setSummary(GNLocalization.stringForKey("Sports fans all across %@ are pouring into %@ for the opening of its brand new, state-of-the-art sports stadium, the largest ever built on %@. With such an incredible facility to enjoy, it's certain that %@ will be a worldwide sports hub for years to come.", new string[] { GNCurrentGame.localizedPlanetName(), city.name, GNCurrentGame.localizedPlanetName(), city.name }));

                // The stadium has the lowest range, the same as the library.
                city.effects.addEntryWithEffects(GNLocalization.stringForKey("Sports Stadium"), new GNDictionary("money", (AWConstants.AWRandBetween(5.0, 15.0) / 10.0).ToString()));

                returnType = true;
                return;
            }

            // The museum needs more colonies (and not Earth): no attraction, and the blank popup goes
            returnType = false;
            return;
        }

        returnType = true;
    }

    public void boonGlamorousPortrayal()
    {
        // A missing city ends the event as a failure.
        GNCity city = GNCurrentGame.randomCity();
        if (city == null)
        {
            returnType = false;
            return;
        }

        // Gives a random erisable city a population effect from a hit work of fiction.
        if (city.isErisable())
        {
            List<string> typeList = new List<String> { 
                GNLocalization.stringForKey("A hit film"), 
                GNLocalization.stringForKey("A hit hologram"), 
                GNLocalization.stringForKey("A hit musical"), 
                GNLocalization.stringForKey("A hit novel"), 
                GNLocalization.stringForKey("A hit painting"), 
                GNLocalization.stringForKey("A hit play"), 
                GNLocalization.stringForKey("A hit poem"), 
                GNLocalization.stringForKey("A hit song"), 
                GNLocalization.stringForKey("A hit symphony"),
                GNLocalization.stringForKey("A hit television show"),
                GNLocalization.stringForKey("A hit video game")
            };
            string type = typeList.randomObject();

            GNPopup popup = this.newPopup();
            popup.setTitle(GNLocalization.stringForKey("Local Mystique"));
            popup.setSummary(GNLocalization.stringForKey("%@ has been released which portrays %@ as a sexy, vibrant, exciting city full of thrilling adventures and exotic romance. People have begun flocking to %@ in the hope of capturing this dream for themselves, resulting in a minor population boom for %@.", new string[] { type, city.name, GNCurrentGame.localizedPlanetName(), city.name }));

            // The effect name capitalizes the drawn phrase. Its population value is the raw draw,
            // 2 to 8, not divided by 10.
            city.effects.addEntryWithEffects(GNLocalization.stringForKey("Featured in %@", new string[] { type.capitalizedString() }), new GNDictionary("population", (AWConstants.AWRandBetween(2.0, 8.0)).ToString()));

            returnType = true;
        } else
        {
            returnType = false;
        }
    }

    public void boonMasterpieceCreated()
    {
        // A missing city reports false with no popup.
        GNCity city = GNCurrentGame.randomCity();
        if (city == null)
        {
            returnType = false;
            return;
        }

        // Tags an erisable city with a masterpiece effect and grants one extra culture point
        // through cultureBonus.
        if (city.isErisable())
        {
            List<string> typeList = new List<String> {
                GNLocalization.stringForKey("a film"),
                GNLocalization.stringForKey("a hologram"),
                GNLocalization.stringForKey("a musical"),
                GNLocalization.stringForKey("a novel"),
                GNLocalization.stringForKey("a painting"),
                GNLocalization.stringForKey("a play"),
                GNLocalization.stringForKey("a poem"),
                GNLocalization.stringForKey("a song"),
                GNLocalization.stringForKey("a symphony"),
                GNLocalization.stringForKey("a television show"),
                GNLocalization.stringForKey("a video game")
            };

            List<string> reasonList = new List<String> {
                GNLocalization.stringForKey("Film"),
                GNLocalization.stringForKey("Hologram"),
                GNLocalization.stringForKey("Musical"),
                GNLocalization.stringForKey("Novel"),
                GNLocalization.stringForKey("Painting"),
                GNLocalization.stringForKey("Play"),
                GNLocalization.stringForKey("Poem"),
                GNLocalization.stringForKey("Song"),
                GNLocalization.stringForKey("Symphony"),
                GNLocalization.stringForKey("Television Show"),
                GNLocalization.stringForKey("Video Game")
            };

            // typeList and reasonList are parallel: one index picks the phrase for the text and
            // the matching noun for the effect name, so both lists must keep the same length and
            // order. The index comes from AWRand(Count - 1).
            int chosenReason = AWConstants.AWRand(reasonList.Count - 1);
            string type = typeList[chosenReason];
            string reason = reasonList[chosenReason];

            GNPopup popup = this.newPopup();
            popup.setTitle(GNLocalization.stringForKey("Masterpiece"));
            popup.setSummary(GNLocalization.stringForKey("A local artist in %@ has created %@ that is being hailed as a true masterpiece, and a landmark achievement in the developing culture of %@. It has spurred a new era of artistic development across the planet, giving you a new Culture Point to spend.", new string[] { city.name, type, GNCurrentGame.localizedPlanetName() }));

            city.effects.addEntryWithEffects(GNLocalization.stringForKey("Masterpiece: %@", new string[] { reason }), new GNDictionary());
            // The culture point is granted directly, with no player choice.
            GNCurrentGame.cultureBonus += 1;

            returnType = true;
        }
        else
        {
            returnType = false;
        }
    }

    public void boonMineHitsPaydirt()
    {
        // The only requirement is that some mine exists. A null mine reports false.
        GNMine mine = GNCurrentGame.randomModule();
        if (mine == null)
        {
            returnType = false;
            return;
        }

        if (mine != null) {
            GNPopup popup = this.newPopup();
            popup.setTitle(GNLocalization.stringForKey("Paydirt"));
            popup.setSummary(GNLocalization.stringForKey("The miners at %@ have hit paydirt with the discovery of a massive deposit of %@ in the area! The team is working around the clock, but it looks like mine will take a long time to deplete.", new string[] { mine.fullName(), GNMine.nameForResource(mine.resourceID) }));

            // The new quantity replaces the old one with 2 to 4 times maxKgPerMine, and scarcity
            // is set to 1.0.
            mine.resourceQuantity = AWConstants.AWRandBetween(GNMine.maxKgPerMine() * 2.0, GNMine.maxKgPerMine() * 4.0);
            mine.resourceScarcity = 1.0;
            
            // The effect is recorded on the mine's outpost, not on a city.
            mine.outpost().effects.addEntryWithEffects(GNLocalization.stringForKey("Paydirt: %@", new string[] { GNMine.nameForResource(mine.resourceID) }), new GNDictionary());

            returnType = true;
        }
        else
        {
            returnType = false;
        }
    }

    public void boonMineUpgraded()
    {
        // Raises a random mine that is below GNModuleMaximumLevel to a random higher level.
        GNMine mine = GNCurrentGame.randomModule();
        if (mine == null)
        {
            returnType = false;
            return;
        }

        if (mine != null && mine.level < GNConstants.GNModuleMaximumLevel)
        {
            // The lower bound of level + 1 guarantees a real upgrade. A level 3 mine lands
            // anywhere from 4 up to the maximum.
            int newLevel = AWConstants.AWRandBetween(mine.level + 1, GNConstants.GNModuleMaximumLevel);
            
            GNPopup popup = this.newPopup();
            popup.setTitle(GNLocalization.stringForKey("Miner Miracle"));
            // The summary is built before the level changes, so it shows both the old and the new
            // level.
            popup.setSummary(GNLocalization.stringForKey("A group of ambitious miners at %@ have been working day and night to improve their operation. Thanks to their efforts, the Level %@ mine has been upgraded to Level %@.", new string[] { mine.fullName(), AWConstants.stringWithRomanNumeral(mine.level), AWConstants.stringWithRomanNumeral(newLevel) }));
            
            mine.level = newLevel;

            returnType = true;
        }
        else
        {
            returnType = false;
        }
    }

    /// <summary>
    /// Needs an active research (researchType above 0) and an AWRand(4.0) result of 0. It then
    /// finishes that research at once and credits a random erisable city.
    /// </summary>
    public void boonResearchBreakthrough()
    {
        if ((int)GNCurrentGame.researchType > 0 && AWConstants.AWRand(4.0) == 0)
        {
            GNCity city = GNCurrentGame.randomCity();
            if (city == null)
            {
                returnType = false;
                return;
            }

            if (city.isErisable())
            {
                // The research name is read from infoForType before finishResearch is called.
                Dictionary<string, string> info = GNFacility.infoForType(GNCurrentGame.researchType);
                string name = info["name"];

                // Completion happens before the popup is built.
                GNCurrentGame.finishResearch();

                GNPopup popup = this.newPopup();
                popup.setTitle(GNLocalization.stringForKey("Eureka!"));

                // Results 0 and 1 share the first wording, 2 gives the second, and anything else
                // gives the third.
                int selected = AWConstants.AWRand(3.0);
                if (selected == 0 || selected == 1)
                {
                    popup.setSummary(GNLocalization.stringForKey("A research team in %@ has announced the unexpectedly sudden completion of their research into %@! By coordinating their efforts with other research teams throughout the solar system, they were able to finish their project far ahead of schedule.", new string[] { city.name, name }));
                } else if (selected == 2)
                {
                    popup.setSummary(GNLocalization.stringForKey("A research team in %@ has announced the unexpectedly sudden completion of their research into %@! Rumors from the campus suggest that the researchers went out for a meal and returned to find the solution left on a datapad in their lab, but the researchers insist this isn't the case.", new string[] { city.name, name }));
                } else
                {
                    popup.setSummary(GNLocalization.stringForKey("A research team in %@ has accidentally ruined a critical experiment after a mix-up in the lab. The potential disaster turned out to have a happy conclusion, though, as the resulting readings provided them with the key to finish their %@ research immediately!", new string[] { city.name, name }));
                }

                // Clears the pending completion notification for this research type and tells
                // listeners that research has changed.
                AppDelegate.Instance.RemoveLocalNotificationWithID("Research_" + GNCurrentGame.researchType);
                NSNotificationCenter.postNotification("GNNotificationResearchChanged");

                // Recorded on the city with the exclusive flag set to false.
                city.effects.addEntryWithEffectsIsExclusive(GNLocalization.stringForKey("Breakthrough: %@", new string[] { name }), new GNDictionary(), false);

                returnType = true;
                return;
            }
        }

        // Without active research, or when the roll fails, the event reports true with no popup.
        returnType = true;
    }

    public void boonResourceDiscovered()
    {
        // A missing city reports false.
        GNCity city = GNCurrentGame.randomCity();
        if (city == null)
        {
            returnType = false;
            return;
        }

        if (city.isErisable())
        {
            List<string> typeList = new List<String> {
                GNLocalization.stringForKey("Rich gem deposits"),
                GNLocalization.stringForKey("Rich gold deposits"),
                GNLocalization.stringForKey("Rich indium deposits"),
                GNLocalization.stringForKey("Rich iridium deposits"),
                GNLocalization.stringForKey("Rich magnesium deposits"),
                GNLocalization.stringForKey("Rich osmium deposits"),
                GNLocalization.stringForKey("Rich platinum deposits"),
                GNLocalization.stringForKey("Rich plutonium deposits"),
                GNLocalization.stringForKey("Rich rhenium deposits"),
                GNLocalization.stringForKey("Rich ruthenium deposits"),
                GNLocalization.stringForKey("Rich uranium deposits")
            };
            // The drawn phrase is used both in the text and, capitalized, as the effect name.
            string type = typeList.randomObject();

            GNPopup popup = this.newPopup();
            popup.setTitle(GNLocalization.stringForKey("Pay Dirt"));
            popup.setSummary(GNLocalization.stringForKey("%@ have been discovered throughout the %@ region. Prospectors are already flocking to the site, and we expect it to be a major boost to the local economy!", new string[] { type, city.name }));

            // A draw of 18 gives 1.8, so the range is 1.0 to 2.5.
            double revenue = AWConstants.AWRandBetween(10.0, 25.0) / 10.0;
            city.effects.addEntryWithEffects(type.capitalizedString(), new GNDictionary("money", revenue.ToString()));

           returnType = true;
        }
        else
        {
            returnType = false;
        }
    }

    /// <summary>
    /// Links two cities with money effects. It needs at least two cities and always reports true.
    /// </summary>
    public void boonTradeRouteEstablished()
    {
        if (GNCurrentGame.cities.Count > 1)
        {
            // Taking the first two positions of the shuffled list gives a random pair.
            List<GNCity> cities = GNCurrentGame.cities.shuffledArray();
            GNCity city = cities[0];
            GNCity otherCity = cities[1];

            GNPopup popup = this.newPopup();
            popup.setTitle(GNLocalization.stringForKey("Trade Route Established"));
            popup.setSummary(GNLocalization.stringForKey("The citizens of %@ and %@ have completed a high-speed shipping network between their two colonies. This new system will greatly stimulate trade between the two communities, with economic benefits for both.", new string[] { city.name, otherCity.name }));

            // The second city's matching route is added only when the exclusive add on the first
            // city returns true. Each side draws its own amount, from 3 to 9, undivided.
            bool result = city.effects.addEntryWithEffectsIsExclusive(GNLocalization.stringForKey("Trade Route with %@", new string[] { otherCity.name }), new GNDictionary("money", AWConstants.AWRandBetween(3.0, 9.0).ToString()), true);
            if (result)
            {
                otherCity.effects.addEntryWithEffects(GNLocalization.stringForKey("Trade Route with %@", new string[] { city.name }), new GNDictionary("money", AWConstants.AWRandBetween(3.0, 9.0).ToString()));
                // Both outcomes report true, so a route that is not added still counts as a
                // success and its popup stays open.
                returnType = true;
            } else
            {
                returnType = true;
            }
        }
        else
        {
            returnType = true;
        }
    }



    public void chooseGreatArtistFocus()
    {
        // A missing city reports false before any popup.
        GNCity city = GNCurrentGame.randomCity();
        if (city == null)
        {
            returnType = false;
            return;
        }

        // Lets the player steer a rising artist in a random erisable city toward population or
        // toward money.
        if (city.isErisable())
        {
            List<string> typeList = new List<String> {
                GNLocalization.stringForKey("Great Actor"),
                GNLocalization.stringForKey("Great Artist"),
                GNLocalization.stringForKey("Great Athlete"),
                GNLocalization.stringForKey("Great Chef"),
                GNLocalization.stringForKey("Great Comedian"),
                GNLocalization.stringForKey("Great Filmmaker"),
                GNLocalization.stringForKey("Great Game Designer"),
                GNLocalization.stringForKey("Great Holographer"),
                GNLocalization.stringForKey("Great Journalist"),
                GNLocalization.stringForKey("Great Magician"),
                GNLocalization.stringForKey("Great Musician"),
                GNLocalization.stringForKey("Great Painter"),
                GNLocalization.stringForKey("Great Poet"),
                GNLocalization.stringForKey("Great Programmer"),
                GNLocalization.stringForKey("Great Screenwriter"),
                GNLocalization.stringForKey("Great Sculptor"),
                GNLocalization.stringForKey("Great Singer"),
                GNLocalization.stringForKey("Great Songwriter"),
                GNLocalization.stringForKey("Great Writer")
            };

            List<string> chooseList = new List<String> {
                GNLocalization.stringForKey("A talented actor"),
                GNLocalization.stringForKey("A talented artist"),
                GNLocalization.stringForKey("A talented athlete"),
                GNLocalization.stringForKey("A talented chef"),
                GNLocalization.stringForKey("A talented comedian"),
                GNLocalization.stringForKey("A talented filmmaker"),
                GNLocalization.stringForKey("A talented game designer"),
                GNLocalization.stringForKey("A talented holographer"),
                GNLocalization.stringForKey("A talented journalist"),
                GNLocalization.stringForKey("A talented magician"),
                GNLocalization.stringForKey("A talented musician"),
                GNLocalization.stringForKey("A talented painter"),
                GNLocalization.stringForKey("A talented poet"),
                GNLocalization.stringForKey("A talented programmer"),
                GNLocalization.stringForKey("A talented screenwriter"),
                GNLocalization.stringForKey("A talented sculptor"),
                GNLocalization.stringForKey("A talented singer"),
                GNLocalization.stringForKey("A talented songwriter"),
                GNLocalization.stringForKey("A talented writer")
            };
            
            // typeList and chooseList are parallel. The shared index pairs the effect name with
            // the phrase shown in the text.
            int chosenType = AWConstants.AWRand(typeList.Count - 1);
            string artistType = typeList[chosenType];
            string actorChoice = chooseList[chosenType];

            GNPermissionPopup popup = this.newPermissionPopup();
            popup.setTitle(GNLocalization.stringForKey("A Rising Star"));

            // The AWRand(1.0) result only chooses between two pronoun wordings.
            if (AWConstants.AWRand(1.0) == 0)
            {
                popup.setSummary(GNLocalization.stringForKey("%@ in %@ is rapidly gaining popularity all across %@. With the right support, she could become a true cultural phenomenon. How should we promote her work?\n\n-Paid Broadcasts: +%@ in %@\n-Live Shows: +5/min population in %@", new string[] { actorChoice, city.name, GNCurrentGame.localizedPlanetName(), GNConstants.GNFormatCurrency(1.5), city.name, city.name}));
            }
            else
            {
                popup.setSummary(GNLocalization.stringForKey("%@ in %@ is rapidly gaining popularity all across %@. With the right support, he could become a true cultural phenomenon. How should we promote his work?\n\n-Paid Broadcasts: +%@ in %@\n-Live Shows: +5/min population in %@", new string[] { actorChoice, city.name, GNCurrentGame.localizedPlanetName(), GNConstants.GNFormatCurrency(1.5), city.name, city.name }));
            }
            
            popup.setYesTitle(GNLocalization.stringForKey("Live Shows"));
            popup.setNoTitle(GNLocalization.stringForKey("Paid Broadcasts"));

            // Live Shows (yes) adds a population effect of 5. Paid Broadcasts (no) adds a money
            // effect of 1.5, matching the figures in the text.
            popup.setYesBlock(delegate ()
            {
                city.effects.addEntryWithEffects(artistType, new GNDictionary("population", "5"));
            });
            popup.setNoBlock(delegate ()
            {
                city.effects.addEntryWithEffects(artistType, new GNDictionary("money", "1.5"));
            });

            returnType = true;
        }
        else
        {
            returnType = false;
        }
    }

    public void chooseMeteorImpact()
    {
        // Offers two ways to handle a meteor while air pressure is below 350000. Either choice
        // changes the planet and shows a result popup.
        if (GNCurrentGame.airPressure < 350000)
        {
            GNPermissionPopup popup = this.newPermissionPopup();
            popup.setTitle(GNLocalization.stringForKey("Falling Star"));
            popup.setSummary(GNLocalization.stringForKey("Satellites have discovered a massive incoming meteoroid that will impact %@ within days! It's too late to divert it entirely, but our scientists have proposed a unique solution: rather than letting it impact, which will result in a release of gasses to thicken the atmosphere, we could nudge it to aerobrake through the atmosphere, releasing water and oxygen as it burns up and leaving the pressure unchanged. Either way, we expect no damage from the collision.\n\nWhat should we do?", new string[] { GNCurrentGame.localizedPlanetName() }));
            popup.setYesTitle(GNLocalization.stringForKey("Aerobraking Maneuver"));
            popup.setNoTitle(GNLocalization.stringForKey("Let It Crash"));

            popup.setYesBlock(delegate ()
            {
                // Oxygen and sea level split a fixed total of 3000. An oxygen gain of 1200 leaves
                // 1800 for the sea level.
                int oxygenChange = AWConstants.AWRandBetween(1000.0, 2000.0);
                int heightChange = 3000 - oxygenChange;

                GNCurrentGame.changeOxygenRatio(oxygenChange);
                GNCurrentGame.changeSeaLevel(heightChange);

                // The result popup is built directly and does not replace currentPopup.
                GameObject gameObjectDiverted = new GameObject("GNPopup", typeof(GNPopup));
                GNPopup popupDiverted = gameObjectDiverted.GetComponent<GNPopup>();
                popupDiverted.init();
                popupDiverted.setTitle(GNLocalization.stringForKey("Meteor Diverted"));
                popupDiverted.setSummary(GNLocalization.stringForKey("The meteor was successfully aerobraked through the atmosphere, and burned up completely. As a result, our atmospheric oxygen has increased by %@ ppm, and our sea level has risen by %@ cm. As expected, no damage was reported.", new string[] { oxygenChange.ToString("N0"), heightChange.ToString("N0") }));
                popupDiverted.setImage(GNCurrentGame.factionIcon());
                popupDiverted.show();
            });

            popup.setNoBlock(delegate ()
            {
                // Letting the meteor crash adds 2000 to 4000 to air pressure instead.
                int dPressure = AWConstants.AWRandBetween(2000.0, 4000.0);
                GNCurrentGame.changeAirPressure(dPressure);
                

                GameObject gameObjectCrashed = new GameObject("GNPopup", typeof(GNPopup));
                GNPopup popupCrashed = gameObjectCrashed.GetComponent<GNPopup>();
                popupCrashed.init();
                popupCrashed.setTitle(GNLocalization.stringForKey("Meteor Impact"));
                popupCrashed.setSummary(GNLocalization.stringForKey("The meteor has landed. Though no damage was reported, the impact did release a huge amount of gas into the atmosphere, both from the meteor and from sub-surface pockets on %@. In the end, atmospheric pressure rose by %@ Pa.", new string[] { GNCurrentGame.localizedPlanetName(), dPressure.ToString("N0") }));
                popupCrashed.setImage(GNCurrentGame.factionIcon());
                popupCrashed.show();
            });

            returnType = true;
        }
        else
        {
            returnType = false;
        }
    }

    public void chooseMineTappedAquifer()
    {
        // A missing mine reports false.
        GNMine mine = GNCurrentGame.randomModule();
        if (mine == null)
        {
            returnType = false;
            return;
        }

        if (mine != null)
        {
            // The amount is drawn up front: about a tenth of idealSeaLevel, with a radius of a
            // twentieth. It is only applied on yes.
            double waterAmount = AWConstants.AWRandRadius((GNCurrentGame.idealSeaLevel * 0.1), (GNCurrentGame.idealSeaLevel * 0.05));

            GNPermissionPopup popup = this.newPermissionPopup();
            popup.setTitle(GNLocalization.stringForKey("Overflow"));
            popup.setSummary(GNLocalization.stringForKey("One of your mines, %@, has accidentally tapped a massive aquifer. Engineers have stabilized it temporarily, but they were forced to shut down operations.\n\nThey say they could resume mining if we drain the aquifer and release the water onto the surface, or we could simply shut down the mine and leave sea levels unchanged.\n\nWhat should they do?", new string[] { mine.fullName() }));
            popup.setYesTitle(GNLocalization.stringForKey("Release the Water"));
            popup.setYesBlock(delegate ()
            {
                GNCurrentGame.changeSeaLevel(waterAmount);
            });
            popup.setNoTitle(GNLocalization.stringForKey("Abandon the Mine"));
            popup.setNoBlock(delegate ()
            {
                // Abandoning removes the mine from its outpost's module list.
                mine.outpost().modules.Remove(mine);
            });

            returnType = true;
        }
        else
        {
            returnType = false;
        }
    }

    public void chooseNewLocalFestival()
    {
        // A missing city reports false.
        GNCity city = GNCurrentGame.randomCity();
        if (city == null)
        {
            returnType = false;
            return;
        }

        // Offers a new local tradition in an erisable city of more than 1000 people, trading money
        // against a culture point.
        if (city.isErisable() && city.population > 1000)
        {
            List<string> typeList = new List<String> { 
                GNLocalization.stringForKey("Local Music Festival"),
                GNLocalization.stringForKey("Local Film Festival"),
                GNLocalization.stringForKey("Local Gaming Festival"),
                GNLocalization.stringForKey("Local Secular Holiday"),
                GNLocalization.stringForKey("Local Religious Holiday"),
                GNLocalization.stringForKey("Local Scientific Conference"),
                GNLocalization.stringForKey("Local Technical Conference"),
                GNLocalization.stringForKey("Local Astronomical Society"),
                GNLocalization.stringForKey("Local Seasonal Festival"),
                GNLocalization.stringForKey("Local Food Festival"),
                GNLocalization.stringForKey("Local Historical Festival"),
                GNLocalization.stringForKey("Local Sport"),
                GNLocalization.stringForKey("Local Drink"),
                GNLocalization.stringForKey("Local Cuisine"),
                GNLocalization.stringForKey("Local Fashion Style"),
                GNLocalization.stringForKey("Local Music Genre"),
                GNLocalization.stringForKey("Local Art Style"),
                GNLocalization.stringForKey("Local Religion")
            };

            List<string> typeOf = new List<String> {
                GNLocalization.stringForKey("A new music festival"),
                GNLocalization.stringForKey("A new film festival"),
                GNLocalization.stringForKey("A new gaming festival"),
                GNLocalization.stringForKey("A new secular holiday"),
                GNLocalization.stringForKey("A new religious holiday"),
                GNLocalization.stringForKey("A new scientific conference"),
                GNLocalization.stringForKey("A new technical conference"),
                GNLocalization.stringForKey("A new astronomical society"),
                GNLocalization.stringForKey("A new seasonal festival"),
                GNLocalization.stringForKey("A new food festival"),
                GNLocalization.stringForKey("A new historical festival"),
                GNLocalization.stringForKey("A new sport"),
                GNLocalization.stringForKey("A new drink"),
                GNLocalization.stringForKey("A new style of cuisine"),
                GNLocalization.stringForKey("A new fashion style"),
                GNLocalization.stringForKey("A new music style"),
                GNLocalization.stringForKey("A new art style"),
                GNLocalization.stringForKey("A new religion")
            };

            // typeList and typeOf are parallel. The shared index gives both the effect name and
            // the phrase for the text.
            int choiceNum = AWConstants.AWRand(typeList.Count - 1);

            string festivalType = typeList[choiceNum];
            string festivalName = typeOf[choiceNum];
            // A draw of 15 gives 1.5, so a promoted festival yields between 0.8 and 2.5.
            double revenue = AWConstants.AWRandBetween(8.0, 25.0) / 10.0;

            GNPermissionPopup popup = this.newPermissionPopup();
            popup.setTitle(GNLocalization.stringForKey("Local Color"));
            popup.setSummary(GNLocalization.stringForKey("%@ is gaining popularity in %@. If we get the local government to endorse and promote it, it could bring in %@ worth of revenue. If we let it develop organically, we'll get a free Culture Point.\n\nWhat should we do?", new string[] { festivalName, city.name, GNConstants.GNFormatCurrency(revenue) }));
            popup.setYesTitle(GNLocalization.stringForKey("Promote It"));

            popup.setYesBlock(delegate ()
            {
                city.effects.addEntryWithEffects(festivalType, new GNDictionary("money", revenue.ToString()));
            });
            popup.setNoTitle(GNLocalization.stringForKey("Leave It Alone"));

            // Leaving it alone still records the festival, with no modifiers, and adds one to
            // cultureBonus.
            popup.setNoBlock(delegate ()
            {
                city.effects.addEntryWithEffects(festivalType, new GNDictionary());
                GNCurrentGame.cultureBonus += 1;
            });

            returnType = true;
        }
        else
        {
            returnType = false;
        }
    }

    public void chooseRoverDiscovered()
    {
        // A missing city reports false.
        GNCity city = GNCurrentGame.randomCity();
        if (city == null)
        {
            returnType = false;
            return;
        }

        // Offered only while independence is below 0.15 and the planet is not Earth. Selling pays
        // 500 to 2500; donating adds a monument effect and a culture point.
        if (city.isErisable() && GNCurrentGame.independence < 0.15 && GNCurrentGame.planetName != "Earth")
        {
            // Drawn before the popup, so the price in the text is the amount paid.
            double revenue = AWConstants.AWRandBetween(500.0, 2500.0);

            GNPermissionPopup popup = this.newPermissionPopup();
            popup.setTitle(GNLocalization.stringForKey("Our Robotic Past"));
            popup.setSummary(GNLocalization.stringForKey("A hiker near %@ has made a stunning discovery: a pre-colonial lander, a relic of the old days of robotic space exploration, half-buried but almost perfectly preserved on the surface of %@.\n\nA wealthy collector is offering you %@ for it, but a local museum is offering you a free Culture Point if you donate it as a public monument. What would you like to do?", new string[] { city.name, GNCurrentGame.localizedPlanetName(), GNConstants.GNFormatCurrency(revenue) }));
            popup.setYesTitle(GNLocalization.stringForKey("Sell to Collector"));

            popup.setYesBlock(delegate ()
            {
                GNCurrentGame.changeMoney(revenue);
            });
            popup.setNoTitle(GNLocalization.stringForKey("Donate to Museum"));

            popup.setNoBlock(delegate ()
            {
                city.effects.addEntryWithEffects(GNLocalization.stringForKey("Monument: Early Lander"), new GNDictionary());
                GNCurrentGame.cultureBonus += 1;
            });

            returnType = true;
        }
        else
        {
            returnType = false;
        }
    }

    public void chooseWorldWonder()
    {
        // A missing facility reports false.
        GNFacility facility = GNCurrentGame.randomFacility();
        if (facility == null)
        {
            returnType = false;
            return;
        }

        // Offers to raise a random erisable facility below level 10 straight to level 10.
        if (facility.isErisable() && facility.level < 10)
        {
            GNPermissionPopup popup = this.newPermissionPopup();
            popup.setTitle(GNLocalization.stringForKey("Wonder of %@", new string[] { GNCurrentGame.localizedPlanetName() }));

            // The AWRand(1.0) result only chooses between two pronoun wordings.
            if (AWConstants.AWRand(1.0) == 0)
            {
                popup.setSummary(GNLocalization.stringForKey("A seemingly normal engineer working at our Level %@ %@ in %@ has turned out to be something of a prodigy! Under her guidance the facility could be upgraded to a stunning Level X and run without any maintenance at all, becoming a true wonder of %@!", new string[] { AWConstants.stringWithRomanNumeral(facility.level), facility.name(), facility.city().name, GNCurrentGame.localizedPlanetName() }));
            }
            else
            {
                popup.setSummary(GNLocalization.stringForKey("A seemingly normal engineer working at our Level %@ %@ in %@ has turned out to be something of a prodigy! Under his guidance the facility could be upgraded to a stunning Level X and run without any maintenance at all, becoming a true wonder of %@!", new string[] { AWConstants.stringWithRomanNumeral(facility.level), facility.name(), facility.city().name, GNCurrentGame.localizedPlanetName() }));
            }

            popup.setYesTitle(GNLocalization.stringForKey("Accept"));

            // Accepting stops and replaces both the construction and the upgrade countdowns and
            // clears constructionType before the level is set, so neither old countdown keeps
            // running.
            popup.setYesBlock(delegate ()
            {
                facility.constructionTimer.stopCountdown();
                facility.constructionTimer = new AWCountdown();
                facility.constructionType = GNFacilityType.GNFacilityTypeEmpty;

                facility.upgradeTimer.stopCountdown();
                facility.upgradeTimer = new AWCountdown();

                Debug.Log("MISSING CODE - Remove local notification");

                // The level is set directly to 10, whatever it was before.
                facility.level = 10;
            });
            popup.setNoTitle(GNLocalization.stringForKey("Decline"));

            returnType = true;
        }
        else
        {
            returnType = false;
        }
    }


    /// <summary>
    /// Needs more than three cities. It strikes a random erisable city that is not a moon, with
    /// damage chosen by magnitude.
    /// </summary>
    public void disasterEarthquake()
    {
        if (GNCurrentGame.cities.Count > 3)
        {
            GNCity city = GNCurrentGame.randomCity();
            if (city == null)
            {
                returnType = false;
                return;
            }

            // Moons are skipped, and so are cities that fail isErisable. Both end with true and no
            // popup.
            if (city.isErisable() && (city is GNMoon == false))
            {
                // Magnitude is 10 - sqrt(draw from 1 to 64). A draw of 64 gives 2.0, 16 gives 6.0,
                // 4 gives 8.0 and 1 gives 9.0, so high magnitudes need small draws.
                double richterScale = (10 - Mathf.Sqrt((float)AWConstants.AWRandBetween(1.0, 64.0)));
                bool isDead = false;

                string damageDone = string.Empty;
                // Below 4 and below 5, only the text changes.
                if (richterScale < 4)

                {
                    damageDone = GNLocalization.stringForKey("While some citizens felt the shaking, it went largely unnoticed.");
                } else if (richterScale < 5)
                {
                    damageDone = GNLocalization.stringForKey("A few people experienced damage to unsecured items, but no significant property damage has been reported.");
                } else if (richterScale < 6)
                {
                    // From 5 to 6, the first facility in shuffled order with a level above 1 loses
                    // one level, and the loop stops there.
                    foreach (var facility in city.facilities.shuffledArray())
                    {
                        if (facility.level > 1)
                        {
                            damageDone = GNLocalization.stringForKey("Some minor damage was done to the Level %@ %@, which has dropped its rating to Level %@.", new string[] { AWConstants.stringWithRomanNumeral(facility.level), facility.name(), AWConstants.stringWithRomanNumeral(facility.level - 1) });
                            facility.level -= 1;
                            break;
                        }
                    }

                    // If every facility is level 1, or the city has none, the generic minor-damage
                    // text is used.
                    if (damageDone == string.Empty)
                    {
                        damageDone = GNLocalization.stringForKey("Some minor damage was reported to a few structures, but repairs are already underway.");
                    }
                } else if (richterScale < 7)
                {
                    // From 6 to 7, each facility with an AWRand(1.0) result of 1 loses a level, or
                    // is removed when it is already level 1.
                    int reducedLevel = 0;
                    int destroyed = 0;
                    foreach (var facility in city.facilities.shuffledArray())
                    {
                        if (AWConstants.AWRand(1.0) == 1)
                        {
                            if (facility.level > 1)
                            {
                                facility.level -= 1;
                                reducedLevel += 1;
                            } else
                            {
                                // Removal here goes straight through city.facilities, not through
                                // removeFromCity.
                                city.facilities.Remove(facility);
                                destroyed += 1;
                            }
                        }
                    }

                    // Only a count of exactly one gets the singular text. Zero uses the plural
                    // form.
                    if (reducedLevel == 1)
                    {
                        damageDone = GNLocalization.stringForKey("Significant damage was done to 1 facility");
                    } else
                    {
                        damageDone = GNLocalization.stringForKey("Significant damage was done to %d facilities", new string[] { reducedLevel.ToString() });
                    }

                    if (destroyed == 1)
                    {
                        damageDone += GNLocalization.stringForKey(", and 1 was destroyed entirely.");
                    } else
                    {
                        damageDone += GNLocalization.stringForKey(", and %d were destroyed entirely.", new string[] { destroyed.ToString() });
                    }
                } else if (richterScale < 8)
                {
                    // From 7 to 8, hit facilities above level 2 drop to a random level between 1
                    // and level - 1, the rest are removed, and the city loses between 2 and a
                    // quarter of its people.
                    int reducedLevel = 0;
                    int destroyed = 0;
                    foreach (var facility in city.facilities.shuffledArray())
                    {
                        if (AWConstants.AWRand(1.0) == 1)
                        {
                            if (facility.level > 2)
                            {
                                // A level 5 facility can fall anywhere from 1 to 4.
                                facility.level = AWConstants.AWRandBetween(1.0, facility.level - 1);
                                reducedLevel += 1;
                            }
                            else
                            {
                                city.facilities.Remove(facility);
                                destroyed += 1;
                            }
                        }
                    }

                    // The upper bound truncates population / 4, so 10,002 people gives 2500.
                    double deaths = AWConstants.AWRandBetween(2.0, (int)(city.population / 4.0));
                    city.changePopulation((-1 * deaths));

                    if (reducedLevel == 1)
                    {
                        damageDone = GNLocalization.stringForKey("Significant damage was done to 1 facility");
                    }
                    else
                    {
                        damageDone = GNLocalization.stringForKey("Significant damage was done to %d facilities", new string[] { reducedLevel.ToString() });
                    }

                    if (destroyed == 1)
                    {
                        damageDone += GNLocalization.stringForKey(", 1 was destroyed entirely, and %@ people were killed.", new string[] { Mathf.Round((float)deaths).ToString("N0") });
                    }
                    else
                    {
                        damageDone += GNLocalization.stringForKey(", %d were destroyed entirely, and %@ people were killed.", new string[] { destroyed.ToString(), Mathf.Round((float)deaths).ToString("N0") });
                    }
                } else if (richterScale < 9)
                {
                    // From 8 to 9, hit facilities above level 3 fall to level 1, lower ones are
                    // removed, and the death range is the same as in the band below.
                    int reducedLevel = 0;
                    int destroyed = 0;
                    foreach (var facility in city.facilities.shuffledArray())
                    {
                        if (AWConstants.AWRand(1.0) == 1)
                        {
                            if (facility.level > 3)
                            {
                                facility.level = 1;
                                reducedLevel += 1;
                            }
                            else
                            {
                                city.facilities.Remove(facility);
                                destroyed += 1;
                            }
                        }
                    }

                    double deaths = AWConstants.AWRandBetween(2.0, (int)(city.population / 4.0));
                    city.changePopulation((-1 * deaths));

                    if (reducedLevel == 1)
                    {
                        damageDone = GNLocalization.stringForKey("Significant damage was done to 1 facility");
                    }
                    else
                    {
                        damageDone = GNLocalization.stringForKey("Significant damage was done to %d facilities", new string[] { reducedLevel.ToString() });
                    }

                    if (destroyed == 1)
                    {
                        damageDone += GNLocalization.stringForKey(", 1 was destroyed entirely, and %@ people were killed.", new string[] { Mathf.Round((float)deaths).ToString("N0") });
                    }
                    else
                    {
                        damageDone += GNLocalization.stringForKey(", %d were destroyed entirely, and %@ people were killed.", new string[] { destroyed.ToString(), Mathf.Round((float)deaths).ToString("N0") });
                    }
                } else
                {
                    // Magnitude 9 and above destroys the city. The summary uses the population
                    // before the city is emptied below.
                    damageDone = GNLocalization.stringForKey("The world is in mourning as %@, home to %@ people, has been completely destroyed.", new string[] { city.name, Mathf.Round((float)city.population).ToString("N0") });
                    isDead = true;
                }

                GNPopup popup = this.newPopup();
                popup.setTitle(GNLocalization.stringForKey("Rumble & Roll"));
                // The magnitude is printed with one decimal, for example 6.4, after the lowercased
                // planet name.
                popup.setSummary(GNLocalization.stringForKey("An unexpected %@quake has struck near %@, measuring %.1f on the Richter scale. %@", new string[] { GNCurrentGame.localizedPlanetName().ToLower(), city.name, richterScale.ToString("0.0"), damageDone }));

                // The city is wiped after the popup text is set, so the text keeps the original
                // population.
                if (isDead)
                {
                    city.facilities.RemoveRange(0, city.facilities.Count);
                    city.population = 0;
                    city.habitations = 0;
                }

                returnType = true;
                return;
            }
        }

        returnType = true;
    }


    public void disasterFacilityCrushed()
    {
        // A missing facility reports false.
        GNFacility facility = GNCurrentGame.randomFacility();
        if (facility == null)
        {
            returnType = false;
            return;
        }
        
        // Under air pressure above 2,000,000, a random erisable facility that is not on a moon
        // loses a level or, at level 1, is removed.
        if (facility.isErisable() && GNCurrentGame.airPressure > 2000000 && (facility.city() is GNMoon == false))
        {
            GNPopup popup = this.newPopup();
            if (facility.level > 1)
            {
                popup.setTitle(GNLocalization.stringForKey("Facility Crushed"));
                // The text is set before the change, so it shows both the old and the reduced
                // level.
                popup.setSummary(GNLocalization.stringForKey("Due to a flaw in construction, your Level %@ %@ in %@ has been crushed by the intense atmospheric pressure of %@, reducing its rating to a Level %@.", new string[] { AWConstants.stringWithRomanNumeral(facility.level), facility.name(), facility.city().name, GNCurrentGame.localizedPlanetName(), AWConstants.stringWithRomanNumeral(facility.level - 1) }));

                facility.level -= 1;

                returnType = true;
                return;
            } else
            {
                popup.setTitle(GNLocalization.stringForKey("Facility Crushed"));
                popup.setSummary(GNLocalization.stringForKey("Due to a flaw in construction, your Level %@ %@ in %@ has been crushed by the intense atmospheric pressure of %@, destroying it in seconds.", new string[] { AWConstants.stringWithRomanNumeral(facility.level), facility.name(), facility.city().name, GNCurrentGame.localizedPlanetName() }));

                // A level 1 facility is removed from its city instead of dropping to level 0.
                facility.removeFromCity();

                returnType = true;
                return;
            }
        }

        // Facilities that fail the tests end here with true and no popup.
        returnType = true;
    }

    public void disasterFacilityDowngraded()
    {
        // A missing facility reports false.
        GNFacility facility = GNCurrentGame.randomFacility();
        if (facility == null)
        {
            returnType = false;
            return;
        }

        if (facility.isErisable())
        {
            // Downgrades a random erisable facility by one level if it is below level 6 and above
            // level 1, and it is either outside the population zone or of type 28 or higher.
            if (facility.typeZone() != GNFacilityZone.GNFacilityZonePopulation || (int)facility.type >= 28)
            {
                if (facility.level < 6)
                {
                    List<string> errorTypes = new List<String> { GNLocalization.stringForKey("several potentially disastrous construction flaws"), GNLocalization.stringForKey("several potentially disastrous design oversights"), GNLocalization.stringForKey("several potentially disastrous fungus colonies"), GNLocalization.stringForKey("several potentially disastrous radiation leaks"), GNLocalization.stringForKey("several potentially disastrous safety violations") };
                    // The drawn phrase only fills the text.
                    string errorType = errorTypes.randomObject();

                    if (facility.level > 1)
                    {
                        GNPopup popup = this.newPopup();
                        popup.setTitle(GNLocalization.stringForKey("Facility Downgraded"));
                        popup.setSummary(GNLocalization.stringForKey("During a routine inspection of the %@ %@, engineers discovered %@ which have led them to downgrade its rating from Level %@ to Level %@.", new string[] { facility.city().name, facility.name(), errorType, AWConstants.stringWithRomanNumeral(facility.level), AWConstants.stringWithRomanNumeral(facility.level - 1) }));

                        facility.level -= 1;

                        returnType = true;
                        return;
                    }
                }
            }
        }

        // Any facility that fails one of these tests reaches this line with true and no popup.
        returnType = true;
    }

    public void disasterNewBackgroundEffect()
    {
        // With a 15% chance, adds a planet-wide effect to GNCurrentGame.effects instead of to a
        // city.
        if (AWConstants.AWRandPercent(15.0))
        {
            List<string> typeList = new List<String> { "fissureVentsHeat", "fissureVentsPressure", "fissureVentsOxygen", "solarActivityHeat", "solarWindsPressure" };
            string type = typeList.randomObject();

            if (type == "fissureVentsHeat")
            {
                GNPopup popup = this.newPopup();
                popup.setTitle(GNLocalization.stringForKey("Fissure Vents"));
                popup.setSummary(GNLocalization.stringForKey("A massive fissure vent has opened on the surface of %@! It is spilling heat onto the surface, and our engineers have no way to close it anytime soon.", new string[] { GNCurrentGame.localizedPlanetName() }));

                // Amounts are twice a draw of 5 to 30, so 10 to 60. The oxygen and solar-wind
                // branches negate them.
                int amount = AWConstants.AWRandBetween(5.0, 30.0) * 2;
                GNCurrentGame.effects.addEntryWithEffects(GNLocalization.stringForKey("Fissure Vents"), new GNDictionary("heat", amount.ToString()));

                returnType = true;
                return;
            }
            else if (type == "fissureVentsPressure")
            {
                GNPopup popup = this.newPopup();
                popup.setTitle(GNLocalization.stringForKey("Fissure Vents"));
                popup.setSummary(GNLocalization.stringForKey("A massive fissure vent has opened on the surface of %@! It is spilling toxic gasses into the air and thickening our atmosphere significantly.", new string[] { GNCurrentGame.localizedPlanetName() }));

                int amount = AWConstants.AWRandBetween(5.0, 30.0) * 2;
                GNCurrentGame.effects.addEntryWithEffects(GNLocalization.stringForKey("Fissure Vents"), new GNDictionary("pressure", amount.ToString()));

                returnType = true;
                return;
            }
            else if (type == "fissureVentsOxygen")
            {
                GNPopup popup = this.newPopup();
                popup.setTitle(GNLocalization.stringForKey("Fissure Vents"));
                popup.setSummary(GNLocalization.stringForKey("A massive fissure vent has opened on the surface of %@! It is spilling toxic gasses into the atmosphere and diluting the oxygen content significantly.", new string[] { GNCurrentGame.localizedPlanetName() }));

                int amount = (AWConstants.AWRandBetween(5.0, 30.0) * 2) * -1;
                GNCurrentGame.effects.addEntryWithEffects(GNLocalization.stringForKey("Fissure Vents"), new GNDictionary("oxygen", amount.ToString()));

                returnType = true;
                return;
            }
            else if (type == "solarActivityHeat")
            {
                GNPopup popup = this.newPopup();
                popup.setTitle(GNLocalization.stringForKey("Solar Activity"));
                popup.setSummary(GNLocalization.stringForKey("A massive increase in solar activity has resulted in spiking temperatures all across %@! We hope the effects will die down eventually, but for now we will just have to adapt to these new conditions.", new string[] { GNCurrentGame.localizedPlanetName() }));
                
                int amount = AWConstants.AWRandBetween(5.0, 30.0) * 2;
                GNCurrentGame.effects.addEntryWithEffects(GNLocalization.stringForKey("Solar Activity"), new GNDictionary("heat", amount.ToString()));

                returnType = true;
                return;
            }
            else if (type == "solarWindsPressure")
            {
                GNPopup popup = this.newPopup();
                popup.setTitle(GNLocalization.stringForKey("Solar Winds"));
                popup.setSummary(GNLocalization.stringForKey("A massive increase in solar activity has resulted in significantly stronger solar winds heading toward %@. Already they have begun stripping away the upper layers of the atmosphere.", new string[] { GNCurrentGame.localizedPlanetName() }));

                int amount = (AWConstants.AWRandBetween(5.0, 30.0) * 2) * -1;
                GNCurrentGame.effects.addEntryWithEffects(GNLocalization.stringForKey("Solar Winds"), new GNDictionary("pressure", amount.ToString()));

                returnType = true;
                return;
            }
        }

        returnType = true;
    }

    public void disasterResearchCanceled()
    {
        // Restarts the current research from zero. It needs active research, independence above
        // 0.25 and an AWRand(2.0) result of 0, and it names a random erisable city as the source.
        if ((int)GNCurrentGame.researchType > 0 && GNCurrentGame.independence > 0.25 && AWConstants.AWRand(2.0) == 0)
        {
            GNCity city = GNCurrentGame.randomCity();
            if (city == null)
            {
                returnType = false;
                return;
            }

            if (city.isErisable())
            {
                // The research name is read before the timer is replaced.
                Dictionary<string, string> info = GNFacility.infoForType(GNCurrentGame.researchType);
                
                GNPopup popup = this.newPopup();
                popup.setTitle(GNLocalization.stringForKey("Network Overload"));
                popup.setSummary(GNLocalization.stringForKey("A massive power surge in %@ has led to a cascading failure in our data network. The damage has been contained, but unfortunately not before it overloaded our science systems and reset all of our research into %@.", new string[] { city.name, info["name"] }));

                // The full time for this research type is fetched first. Then the old countdown is
                // stopped and dropped.
                double researchTime = GNCurrentGame.researchTimeForType(GNCurrentGame.researchType);
                GNCurrentGame.researchTimer.stopCountdown();
                GNCurrentGame.researchTimer = null;

                // The new countdown runs the full time, rounded to a whole number, and calls
                // finishResearch when it ends.
                GNCurrentGame.researchTimer = new AWCountdown(Mathf.RoundToInt((float)researchTime), delegate
                {
                    GNCurrentGame.finishResearch();
                }, false);
                GNCurrentGame.researchTimer.startCountdown();
                NSNotificationCenter.postNotification("GNNotificationResearchChanged");
                

                // The completion notification is cleared and scheduled again for the new full
                // duration, truncated to an int.
                AppDelegate.Instance.ClearAndScheduleLocalNotification("Research_" + AppDelegate.Instance.currentGame.researchType, GNLocalization.stringForKey("Research Complete"), GNLocalization.stringForKey("Our research into %@ has had a breakthrough on %@!", new string[] { info["name"], GNCurrentGame.localizedPlanetName() }), (int)researchTime);
                

                returnType = true;
                return;
            }
        }

        returnType = true;
    }

    public void disasterRisingCrimeRate()
    {
        // A missing city reports false.
        GNCity city = GNCurrentGame.randomCity();
        if (city == null)
        {
            returnType = false;
            return;
        }

        // Adds a negative population effect of 2 to 10 to an erisable city of more than 10,000
        // people.
        if (city.isErisable() && city.population > 10000)
        {

            GNPopup popup = this.newPopup();
            popup.setTitle(GNLocalization.stringForKey("Rising Crime Rates"));
            popup.setSummary(GNLocalization.stringForKey("A rash of organized crime has spread throughout %@. The local police are doing their best to get it under control, but in the meantime %@ has become a substantially less attractive place to live.", new string[] { city.name, city.name}));

            int lost = AWConstants.AWRandBetween(2.0, 10.0);
            // Stored as a negative string, so a draw of 4 gives "-4".
            city.effects.addEntryWithEffects(GNLocalization.stringForKey("Organized Crime"), new GNDictionary("population", (-1 * lost).ToString()));
            returnType = true;
        } else
        {
            returnType = false;
        }
    }


    public void disasterTerroristDestroysFacility()
    {
        // A missing facility reports false.
        GNFacility facility = GNCurrentGame.randomFacility();
        if (facility == null)
        {
            returnType = false;
            return;
        }

        // While independence lies between 0.4 and 0.99, a cell targets a random erisable facility.
        // Whether the bomb works depends on independence.
        if (facility.isErisable() && GNCurrentGame.independence > 0.4 && GNCurrentGame.independence < 0.99)
        {
            GNPopup popup = this.newPopup();

            string type, protest;

            // 0 picks economics, 1 environmental policy, 2 government, and any other result picks
            // values. The protest word follows the sign of the matching policy value.
            int selectedType = AWConstants.AWRand(3.0);
            if (selectedType == 0)
            {
                type = GNLocalization.stringForKey("economics");

                if (GNCurrentGame.economy > 0) {
                    protest = GNLocalization.stringForKey("industrial");
                }
                else
                {
                    protest = GNLocalization.stringForKey("ecological");
                }
            }
            else if (selectedType == 1)
            {
                type = GNLocalization.stringForKey("environmental policy");

                if (GNCurrentGame.environmentalism >= 0.0)
                {
                    protest = GNLocalization.stringForKey("transformation");
                }
                else
                {
                    protest = GNLocalization.stringForKey("conservation");
                }
            }
            else if (selectedType == 2)
            {
                type = GNLocalization.stringForKey("government");

                if (GNCurrentGame.politics > 0)
                {
                    protest = GNLocalization.stringForKey("plutocratic");
                }
                else
                {
                    protest = GNLocalization.stringForKey("democratic");
                }
            }
            else
            {
                type = GNLocalization.stringForKey("values");

                if (GNCurrentGame.values > 0)
                {
                    protest = GNLocalization.stringForKey("scientific");
                }
                else
                {
                    protest = GNLocalization.stringForKey("materialistic");
                }
            }

            string tool;
            // The suspected source depends on the planet name.
            if (GNCurrentGame.planetName == "Earth")
            {
                tool = GNLocalization.stringForKey("local nationalists trying to stop planetary unification");
            }
            else if (GNCurrentGame.planetName == "Lethe")
            {
                tool = GNLocalization.stringForKey("suffering the effects of the Lethe Plague");
            }
            else
            {
                tool = GNLocalization.stringForKey("off-world agents trying to stop the independence movement");
            }

            popup.setTitle(GNLocalization.stringForKey("Terrorist Attack"));

            // The chance of destruction equals independence as a percentage. At 0.6 the facility
            // is removed 60% of the time; otherwise the attack fails and nothing changes.
            if (AWConstants.AWRandPercent(GNCurrentGame.independence * 100.0))
            {
                popup.setSummary(GNLocalization.stringForKey("A terrorist cell, calling itself the Sword of %@, has detonated a bomb inside your %@ in %@, destroying it completely. They claim to be protesting your %@ %@, but experts suggest they may actually be %@.", new string[] { GNCurrentGame.localizedPlanetName(), facility.name(), facility.city().name, protest, type, tool }));

                facility.removeFromCity();
            } else
            {
                // A failed attack only draws one of these reasons for the text.
                List<string> reasons = new List<String> { GNLocalization.stringForKey("a local citizen stopped them"), GNLocalization.stringForKey("a member of the cell got cold feet"), GNLocalization.stringForKey("the bomb misfired"), GNLocalization.stringForKey("the bomb was discovered"), GNLocalization.stringForKey("they were captured by local law enforcement") };

                popup.setSummary(GNLocalization.stringForKey("A terrorist cell, calling itself the Sword of %@, has attempted a bombing inside your %@ in %@, but %@ and no harm was done. Under interrogation they claimed to be protesting your %@ %@, but experts suggest they may actually be %@.", new string[] { GNCurrentGame.localizedPlanetName(), facility.name(), facility.city().name, reasons.randomObject(), protest, type, tool }));
            }

            returnType = true;
        }
        else
        {
            returnType = false;
        }
    }


    public void flavorCulturalHotspot()
    {
        // A missing city reports false.
        GNCity city = GNCurrentGame.randomCity();
        if (city == null)
        {
            returnType = false;
            return;
        }

        // Records a new community in a random erisable city as an effect with no modifiers.
        if (city.isErisable())
        {
            GNPopup popup = this.newPopup();

            List<string> typeList = new List<String> {
                GNLocalization.stringForKey("a thriving Christian community"),
                GNLocalization.stringForKey("a thriving Muslim community"),
                GNLocalization.stringForKey("a thriving Jewish community"),
                GNLocalization.stringForKey("a thriving Hindu community"),
                GNLocalization.stringForKey("a thriving Buddhist community"),
                GNLocalization.stringForKey("a thriving Neopagan community"),
                GNLocalization.stringForKey("a thriving Zoroastrian community"),
                GNLocalization.stringForKey("a thriving Romani community"),
                GNLocalization.stringForKey("a thriving Wiccan community"),
                GNLocalization.stringForKey("a thriving LGBT community"),
                GNLocalization.stringForKey("a thriving Aboriginal community"),
                GNLocalization.stringForKey("a thriving American community"),
                GNLocalization.stringForKey("a thriving Arab community"),
                GNLocalization.stringForKey("a thriving Australian community"),
                GNLocalization.stringForKey("a thriving Bangladeshi community"),
                GNLocalization.stringForKey("a thriving Bedouin community"),
                GNLocalization.stringForKey("a thriving Brazilian community"),
                GNLocalization.stringForKey("a thriving British community"),
                GNLocalization.stringForKey("a thriving Canadian community"),
                GNLocalization.stringForKey("a thriving Chinese community"),
                GNLocalization.stringForKey("a thriving Congolese community"),
                GNLocalization.stringForKey("a thriving Cuban community"),
                GNLocalization.stringForKey("a thriving Egyptian community"),
                GNLocalization.stringForKey("a thriving Ethiopian community"),
                GNLocalization.stringForKey("a thriving Filipino community"),
                GNLocalization.stringForKey("a thriving French community"),
                GNLocalization.stringForKey("a thriving German community"),
                GNLocalization.stringForKey("a thriving Greek community"),
                GNLocalization.stringForKey("a thriving Hungarian community"),
                GNLocalization.stringForKey("a thriving Indian community"),
                GNLocalization.stringForKey("a thriving Indonesian community"),
                GNLocalization.stringForKey("a thriving Inuit community"),
                GNLocalization.stringForKey("a thriving Irish community"),
                GNLocalization.stringForKey("a thriving Israeli community"),
                GNLocalization.stringForKey("a thriving Italian community"),
                GNLocalization.stringForKey("a thriving Jamaican community"),
                GNLocalization.stringForKey("a thriving Japanese community"),
                GNLocalization.stringForKey("a thriving Kenyan community"),
                GNLocalization.stringForKey("a thriving Maori community"),
                GNLocalization.stringForKey("a thriving Mexican community"),
                GNLocalization.stringForKey("a thriving Mongolian community"),
                GNLocalization.stringForKey("a thriving Moroccan community"),
                GNLocalization.stringForKey("a thriving Native American community"),
                GNLocalization.stringForKey("a thriving New Zealander community"),
                GNLocalization.stringForKey("a thriving Nigerian community"),
                GNLocalization.stringForKey("a thriving Pakistani community"),
                GNLocalization.stringForKey("a thriving Palestinian community"),
                GNLocalization.stringForKey("a thriving Persian community"),
                GNLocalization.stringForKey("a thriving Peruvian community"),
                GNLocalization.stringForKey("a thriving Polish community"),
                GNLocalization.stringForKey("a thriving Polynesian community"),
                GNLocalization.stringForKey("a thriving Portuguese community"),
                GNLocalization.stringForKey("a thriving Romanian community"),
                GNLocalization.stringForKey("a thriving Russian community"),
                GNLocalization.stringForKey("a thriving South African community"),
                GNLocalization.stringForKey("a thriving Spanish community"),
                GNLocalization.stringForKey("a thriving Swiss community"),
                GNLocalization.stringForKey("a thriving Syrian community"),
                GNLocalization.stringForKey("a thriving Thai community"),
                GNLocalization.stringForKey("a thriving Tibetan community"),
                GNLocalization.stringForKey("a thriving Turkish community"),
                GNLocalization.stringForKey("a thriving Vietnamese community"),
                GNLocalization.stringForKey("a thriving Zimbabwean community")
            };
            List<string> typeOf = new List<String> {
                GNLocalization.stringForKey("Christian Community"),
                GNLocalization.stringForKey("Muslim Community"),
                GNLocalization.stringForKey("Jewish Community"),
                GNLocalization.stringForKey("Hindu Community"),
                GNLocalization.stringForKey("Buddhist Community"),
                GNLocalization.stringForKey("Neopagan Community"),
                GNLocalization.stringForKey("Zoroastrian Community"),
                GNLocalization.stringForKey("Romani Community"),
                GNLocalization.stringForKey("Wiccan Community"),
                GNLocalization.stringForKey("LGBT Community"),
                GNLocalization.stringForKey("Aboriginal Community"),
                GNLocalization.stringForKey("American Community"),
                GNLocalization.stringForKey("Arab Community"),
                GNLocalization.stringForKey("Australian Community"),
                GNLocalization.stringForKey("Bangladeshi Community"),
                GNLocalization.stringForKey("Bedouin Community"),
                GNLocalization.stringForKey("Brazilian Community"),
                GNLocalization.stringForKey("British Community"),
                GNLocalization.stringForKey("Canadian Community"),
                GNLocalization.stringForKey("Chinese Community"),
                GNLocalization.stringForKey("Congolese Community"),
                GNLocalization.stringForKey("Cuban Community"),
                GNLocalization.stringForKey("Egyptian Community"),
                GNLocalization.stringForKey("Ethiopian Community"),
                GNLocalization.stringForKey("Filipino Community"),
                GNLocalization.stringForKey("French Community"),
                GNLocalization.stringForKey("German Community"),
                GNLocalization.stringForKey("Greek Community"),
                GNLocalization.stringForKey("Hungarian Community"),
                GNLocalization.stringForKey("Indian Community"),
                GNLocalization.stringForKey("Indonesian Community"),
                GNLocalization.stringForKey("Inuit Community"),
                GNLocalization.stringForKey("Irish Community"),
                GNLocalization.stringForKey("Israeli Community"),
                GNLocalization.stringForKey("Italian Community"),
                GNLocalization.stringForKey("Jamaican Community"),
                GNLocalization.stringForKey("Japanese Community"),
                GNLocalization.stringForKey("Kenyan Community"),
                GNLocalization.stringForKey("Maori Community"),
                GNLocalization.stringForKey("Mexican Community"),
                GNLocalization.stringForKey("Mongolian Community"),
                GNLocalization.stringForKey("Moroccan Community"),
                GNLocalization.stringForKey("Native American Community"),
                GNLocalization.stringForKey("New Zealander Community"),
                GNLocalization.stringForKey("Nigerian Community"),
                GNLocalization.stringForKey("Pakistani Community"),
                GNLocalization.stringForKey("Palestinian Community"),
                GNLocalization.stringForKey("Persian Community"),
                GNLocalization.stringForKey("Peruvian Community"),
                GNLocalization.stringForKey("Polish Community"),
                GNLocalization.stringForKey("Polynesian Community"),
                GNLocalization.stringForKey("Portuguese Community"),
                GNLocalization.stringForKey("Romanian Community"),
                GNLocalization.stringForKey("Russian Community"),
                GNLocalization.stringForKey("South African Community"),
                GNLocalization.stringForKey("Spanish Community"),
                GNLocalization.stringForKey("Swiss Community"),
                GNLocalization.stringForKey("Syrian Community"),
                GNLocalization.stringForKey("Thai Community"),
                GNLocalization.stringForKey("Tibetan Community"),
                GNLocalization.stringForKey("Turkish Community"),
                GNLocalization.stringForKey("Vietnamese Community"),
                GNLocalization.stringForKey("Zimbabwean Community")
            };

            // typeList and typeOf are parallel and must stay in the same order. The shared index
            // gives the phrase for the text and the effect name.
            int chosenType = AWConstants.AWRand(typeList.Count - 1);
            string migrantCommunity = typeList[chosenType];
            string communityType = typeOf[chosenType];
            
            popup.setTitle(GNLocalization.stringForKey("Cultural Hotspot"));
            popup.setSummary(GNLocalization.stringForKey("A recent influx of immigrants into %@ have formed %@. Mixing local traditions with their own, these settlers have enriched the native landscape and left a permanent mark on the culture of %@.", new string[] { city.name, migrantCommunity, city.name }));

            // The effect carries no modifiers. It only appears in the city's effect list.
            city.effects.addEntryWithEffects(communityType, new GNDictionary());

            returnType = true;
        }
        else
        {
            returnType = false;
        }
    }

    public void flavorLocalLegend()
    {
        // A missing city reports false before the mode is drawn.
        GNCity city = GNCurrentGame.randomCity();
        if (city == null)
        {
            returnType = false;
            return;
        }

        // Picks one of three legends with AWRand(2.0). Mode 0 needs an erisable non-moon city on a
        // planet that cannot support fauna, mode 1 an erisable non-moon city, and mode 2 an
        // erisable city of more than 1000 people.
        int chosenMode = AWConstants.AWRand(2.0);
        if (chosenMode == 0 && city.isErisable() && GNCurrentGame.canSupportFauna() == false && (city is GNMoon == false))
        {
            GNPopup popup = this.newPopup();
            popup.setTitle(GNLocalization.stringForKey("The Hiker"));
            popup.setSummary(GNLocalization.stringForKey("%@ is buzzing with rumors that a person, never clearly glimpsed but definitely humanoid, was seen walking freely on the surface without protection. A local legend has developed about the so-called \"Hiker\", a reclusive human (or even alien) surviving alone on the surface of %@.", new string[] { city.name, GNCurrentGame.localizedPlanetName() }));
            
            // returnType is whatever the exclusive add returns. When it reports false,
            // eventOccurence closes the popup shown just above.
            returnType = city.effects.addEntryWithEffectsIsExclusive(GNLocalization.stringForKey("Local Legend: The Hiker"), new GNDictionary(), true);
            return;
        }
        else if (chosenMode == 1 && city.isErisable() && (city is GNMoon == false))
        {
            GNPopup popup = this.newPopup();
            popup.setTitle(GNLocalization.stringForKey("Faces in a Storm"));
            popup.setSummary(GNLocalization.stringForKey("During an intense dust storm, over a dozen travelers reported seeing a huge stone face carved into the mountains near %@. When the dust settled it could not be re-located, but the witnesses insist that something is out there.", new string[] { city.name }));

            // Same rule as mode 0: a refused exclusive add turns the event into a failure.
            returnType = city.effects.addEntryWithEffectsIsExclusive(GNLocalization.stringForKey("Local Legend: Stone Face"), new GNDictionary(), true);
        }
        else if (chosenMode == 2 && city.isErisable() && city.population > 1000)
        {
            GNPopup popup = this.newPopup();

            // doList, whatList and titleList are parallel by index, with six entries each.
            List<string> doList = new List<String> {
                GNLocalization.stringForKey("a heroic firefighter"),
                GNLocalization.stringForKey("a heroic engineer"),
                GNLocalization.stringForKey("a heroic doctor"),
                GNLocalization.stringForKey("a heroic nurse"),
                GNLocalization.stringForKey("a heroic pilot"),
                GNLocalization.stringForKey("a heroic engineer")
            };

            List<string> whatList = new List<String> {
                GNLocalization.stringForKey("a catastrophic industrial fire"),
                GNLocalization.stringForKey("a massive structural collapse"),
                GNLocalization.stringForKey("a devastating pandemic"),
                GNLocalization.stringForKey("a devastating pandemic"),
                GNLocalization.stringForKey("a mid-flight engine failure"),
                GNLocalization.stringForKey("a terrible earthquake")
            };

            List<string> titleList = new List<String> {
                GNLocalization.stringForKey("Heroic Firefighter"),
                GNLocalization.stringForKey("Heroic Engineer"),
                GNLocalization.stringForKey("Heroic Doctor"),
                GNLocalization.stringForKey("Heroic Nurse"),
                GNLocalization.stringForKey("Heroic Pilot"),
                GNLocalization.stringForKey("Heroic Engineer")
            };

            // One index picks the hero, the incident and the effect title together.
            int chosenType = AWConstants.AWRand(doList.Count - 1);
            string hero = doList[chosenType];
            string what = whatList[chosenType];
            string title = titleList[chosenType];

            popup.setTitle(GNLocalization.stringForKey("Hero of the Hour"));

            if (AWConstants.AWRand(1.0) == 0)
            {
                popup.setSummary(GNLocalization.stringForKey("%@ is buzzing with news of %@ who saved hundreds of lives during %@. With the local government expected to announce a statue in her honor soon, it's all but certain that she will become a part of the local culture.", new string[] { city.name, hero, what }));

            }
            else
            {
                popup.setSummary(GNLocalization.stringForKey("%@ is buzzing with news of %@ who saved hundreds of lives during %@. With the local government expected to announce a statue in his honor soon, it's all but certain that he will become a part of the local culture.", new string[] { city.name, hero, what }));
            }
            
            // The effect name is built from the shared title, and the add's result becomes the
            // outcome.
            returnType = city.effects.addEntryWithEffectsIsExclusive(GNLocalization.stringForKey("Local Legend: %@", new string[] { title }), new GNDictionary(), true);
        }
        else
        {
            // A mode whose conditions fail ends here with true and no popup.
            returnType = true;
        }
    }

    public void flavorOlympicGames()
    {
        // A missing city reports false.
        GNCity city = GNCurrentGame.randomCity();
        if (city == null)
        {
            returnType = false;
            return;
        }

        // Holds a competition in an erisable city of more than 10,000 people when the game has
        // more than three cities, and records the outcome as an effect.
        if (city.isErisable() && GNCurrentGame.cities.Count > 3 && city.population > 10000)
        {
            GNPopup popup = this.newPopup();

            // The keys are localized strings, so each must stay distinct after translation,
            // because a Dictionary initializer throws on a duplicate key.
            Dictionary<string, string> dict = new Dictionary<string, string> {
                { GNLocalization.stringForKey("Triumph"), GNLocalization.stringForKey("From its breathtaking opening ceremony to the incredible feats of athleticism on display, this event will go down in history as a triumph!") },
                { GNLocalization.stringForKey("Success"), GNLocalization.stringForKey("With tight planning and creative execution, this was a particularly successful competition.") },
                { GNLocalization.stringForKey("Average"), GNLocalization.stringForKey("While the competition was entertaining enough, audiences largely agreed that overall it was an unremarkable event.") },
                { GNLocalization.stringForKey("Disappointment"), GNLocalization.stringForKey("Unfortunately, a series of delays and frustrations resulted in the entire event being something of a disappointment.") },
                { GNLocalization.stringForKey("Disaster"), GNLocalization.stringForKey("After being rocked by a series of major scandals and embarrasments, though, this competition will go down in history as a particularly infamous event.") }
            };

            // One random key picks both the outcome name and its description.
            string type = dict.Keys.ToList().randomObject();
            string desc = dict[type];

            popup.setTitle(GNLocalization.stringForKey("Spirit of Competition"));
            // The current year, planet and city fill the summary. The same year and outcome name
            // form the effect name.
            popup.setSummary(GNLocalization.stringForKey("The %d %@ Games has taken place in %@!\n\n%@", new string[] { GNCurrentGame.currentYear().ToString(), GNCurrentGame.localizedPlanetName(), city.name, desc }));

            city.effects.addEntryWithEffects(GNLocalization.stringForKey("%d %@ Games: %@", new string[] { GNCurrentGame.currentYear().ToString(), GNCurrentGame.localizedPlanetName(), type }), new GNDictionary());
            returnType = true;
        } else
        {
            returnType = false;
        }
    }

    public void flavorUniqueArchitectureStyle()
    {
        // A missing city reports false.
        GNCity city = GNCurrentGame.randomCity();
        if (city == null)
        {
            returnType = false;
            return;
        }

        // Gives a random erisable city an exclusive architecture style effect. The add's result is
        // not used, so the event reports true once the city passes.
        if (city.isErisable())
        {
            GNPopup popup = this.newPopup();

            // The same rule as the competition outcomes applies: the localized keys must remain
            // distinct.
            Dictionary<string, string> styles = new Dictionary<string, string> {
                { GNLocalization.stringForKey("Brutal Architecture Style"), GNLocalization.stringForKey("rough surfaces and uncomfortable edges") },
                { GNLocalization.stringForKey("Elegant Architecture Style"), GNLocalization.stringForKey("clean lines and elegant curves") },
                { GNLocalization.stringForKey("Classical Architecture Style"), GNLocalization.stringForKey("stone surfaces and geometric proportions") },
                { GNLocalization.stringForKey("Modern Architecture Style"), GNLocalization.stringForKey("fashionable lines and open layouts") },
                { GNLocalization.stringForKey("Opulent Architecture Style"), GNLocalization.stringForKey("expensive materials and hyper-detailing") },
                { GNLocalization.stringForKey("Industrial Architecture Style"), GNLocalization.stringForKey("unrefined edges and exposed elements") },
                { GNLocalization.stringForKey("Artistic Architecture Style"), GNLocalization.stringForKey("colorful patterns and experimental forms") },
                { GNLocalization.stringForKey("Cozy Architecture Style"), GNLocalization.stringForKey("comforting enclosures and communal spaces") },
                { GNLocalization.stringForKey("Quaint Architecture Style"), GNLocalization.stringForKey("pastel colors and small-town designs") },
                { GNLocalization.stringForKey("Professional Architecture Style"), GNLocalization.stringForKey("clean lines and straightforward layouts") },
                { GNLocalization.stringForKey("Futuristic Architecture Style"), GNLocalization.stringForKey("seamless surfaces and hidden light sources") }
            };

            string type = styles.Keys.ToList().randomObject();
            string desc = styles[type];

            popup.setTitle(GNLocalization.stringForKey("Building the Future"));
            popup.setSummary(GNLocalization.stringForKey("A new style of architecture is developing in %@, which emphasizes %@. While still in its infancy, this new style is quickly being adopted by local architects and has become heavily associated with %@ in the public eye.", new string[] { city.name, desc, city.name }));
            
            city.effects.addEntryWithEffectsIsExclusive(type, new GNDictionary(), true);
            returnType = true;
        }
        else
        {
            returnType = false;
        }
    }


    public void disasterLethePlague()
    {
        // A missing city reports false.
        GNCity city = GNCurrentGame.randomCity();
        if (city == null)
        {
            returnType = false;
            return;
        }

        // Kills part or all of a random erisable city on Lethe, with a chance equal to
        // independence as a percentage. It runs only while independence is below 0.99 and above
        // GNLetheInvestigationBreakthroughThreshold.
        if (city.isErisable() && AWConstants.AWRandPercent(GNCurrentGame.independence * 100.0) && GNCurrentGame.planetName == "Lethe" && GNCurrentGame.independence < 0.99 && GNCurrentGame.independence > GNConstants.GNLetheInvestigationBreakthroughThreshold)
        {
            double trueAmount = city.population;
            // The draw spans 50% to 120% of the population and is capped at the population. With
            // 10,000 people, a draw of 11,500 becomes 10,000 and empties the city.
            double killedCitizens = AWConstants.AWRandBetween(trueAmount * 0.5, trueAmount * 1.2);
            killedCitizens = Mathf.Min((float)killedCitizens, (float)trueAmount);

            GNPopup popup = this.newPopup();
            popup.setTitle(GNLocalization.stringForKey("Lethe Plague"));
            popup.setSummary(GNLocalization.stringForKey("An outbreak of the Lethe Plague has hit %@! Officials are rushing in to minimize the damage, but reports indicate that %@ people have already been lost.", new string[] { city.name, Mathf.Round((float)killedCitizens).ToString("N0") }));
            // The population is reduced after the summary has been set, so the text and the change
            // use the same capped figure.
            city.changePopulation((-1 * killedCitizens));

            returnType = true;
        }
        else
        {
            returnType = false;
        }
    }

    public void otherFacebookLikeOffer()
    {
        // Social media offer. It is shown on an AWRand(6.0) result of 0 until the stored flag
        // records one acceptance.
        if ((Archiver.LoadBool("GNHasLikedOnFacebookUDKey") == false) && AWConstants.AWRand(6.0) == 0)
        {
            GNPermissionPopup popup = this.newPermissionPopup();
            popup.setTitle(GNLocalization.stringForKey("Connect on Facebook"));
            popup.setSummary(GNLocalization.stringForKey("Like TerraGenesis on Facebook, and get 10 free Genesis Points!"));
            popup.setYesTitle(GNLocalization.stringForKey("Free Genesis Points"));
            popup.setNoTitle(GNLocalization.stringForKey("Decline"));

            popup.setYesBlock(delegate ()
            {
                // The flag is saved before the points are granted and the page is opened, so the
                // offer is not shown again after one acceptance.
                Archiver.Save(true, "GNHasLikedOnFacebookUDKey");
                GNCurrentGame.changeGenesisPoints(10);

                // Days Since Install is sent as fractional days, unlike the floored count in
                // eventOccurence.
                AppDelegate.Instance.LogCustom("PROMOTION: Followed on Social Media", new Dictionary<string, object>() {
                    { "Community", "TerraGenesis" },
                    { "Platform", "Facebook" },
                    { "Days Since Install", DateTime.Now.Subtract(Archiver.firstInstalled()).TotalDays },
                    { "App Version", Application.version.ToString() },
                    { "Language", Application.systemLanguage.ToString() },
                    { "Android OS Version", SystemInfo.operatingSystem.ToString() }
                });

                string url = "http://facebook.example/studio-game";
                Application.OpenURL(url);
            });

            returnType = true;
        } else
        {
            returnType = false;
        }
    }

    public void otherInstagramFollowOffer()
    {
        // Same pattern as the other social offers, with its own stored flag.
        if ((Archiver.LoadBool("GNHasFollowedOnInstagramUDKey") == false) && AWConstants.AWRand(6.0) == 0)
        {
            GNPermissionPopup popup = this.newPermissionPopup();
            popup.setTitle(GNLocalization.stringForKey("Follow Us on Instagram"));
            popup.setSummary(GNLocalization.stringForKey("Follow TerraGenesis on Instagram, and get 10 free Genesis Points!"));
            popup.setYesTitle(GNLocalization.stringForKey("Free Genesis Points"));
            popup.setNoTitle(GNLocalization.stringForKey("Decline"));

            popup.setYesBlock(delegate ()
            {
                // Once saved, this flag stops the Instagram offer from being shown again.
                Archiver.Save(true, "GNHasFollowedOnInstagramUDKey");
                GNCurrentGame.changeGenesisPoints(10);

                AppDelegate.Instance.LogCustom("PROMOTION: Followed on Social Media", new Dictionary<string, object>() {
                    { "Community", "TerraGenesis" },
                    { "Platform", "Instagram" },
                    { "Days Since Install", DateTime.Now.Subtract(Archiver.firstInstalled()).TotalDays },
                    { "App Version", Application.version.ToString() },
                    { "Language", Application.systemLanguage.ToString() },
                    { "Android OS Version", SystemInfo.operatingSystem.ToString() }
                });

                string url = "http://instagram.example/studio-game";
                Application.OpenURL(url);
            });

            returnType = true;
        } else
        {
            returnType = false;
        }
    }

    public void otherPurchaseAllPlanetsOffer()
    {
        // Offered when independence is at least 0.5, all planets have not been bought, a 10% roll
        // passes and the network is reachable.
        if (GNCurrentGame.independence >= 0.5 && (AppDelegate.Instance.hasBoughtAllPlanets() == false) && AWConstants.AWRandPercent(10.0) && Application.internetReachability != NetworkReachability.NotReachable)
        {
            GNPermissionPopup popup = this.newPermissionPopup();
            popup.setTitle(GNLocalization.stringForKey("Unlock the Universe"));
            popup.setSummary(GNLocalization.stringForKey("Enjoying TerraGenesis? Unlock all playable worlds now for 50% off, and get all worlds in future updates for free as well!\n\nHelp support an indie game developer, and unlock all worlds now!"));
            popup.setYesTitle(GNLocalization.stringForKey("Get All Worlds (50% Off)"));
            popup.setNoTitle(GNLocalization.stringForKey("Decline"));

            popup.setYesBlock(delegate ()
            {
                // Purchase and victory history are reduced to YES or NO strings for the log.
                String previousPurchases = "NO";
                String previousVictories = "NO";
                if (Archiver.LoadList("GNPurchaseHistoryUDKey").Count > 0)
                {
                    previousPurchases = "YES";
                }
                if (Archiver.LoadList("GNVictoryHistoryUDKey").Count > 0)
                {
                    previousVictories = "YES";
                }

                AppDelegate.Instance.LogCustom("PROMOTION: Buy All Planets", new Dictionary<string, object>()
                    {
                        { "App Version", Application.version },
                        { "Previous Purchases", previousPurchases },
                        { "Previous Victories", previousVictories },
                        { "Independence", 100.0 * GNCurrentGame.independence },
                        { "Language", Application.systemLanguage.ToString() },
                        { "Days Since Install", DateTime.Now.Subtract(Archiver.firstInstalled()).TotalDays }
                    }
                );

                // The purchase flow starts only after the log entry is sent.
                AppDelegate.Instance.buyAllPlanetsTapped();
            });

            returnType = true;
        } else
        {
            returnType = false;
        }
    }

    public void otherPurchaseDiscountedGPsOffer()
    {
        // Offered when independence is at least 0.06 or more than one saved game exists, and then
        // only on a 20% roll with network access. Every other path ends at the last line with
        // false.
        if (GNCurrentGame.independence >= 0.06 || AppDelegate.Instance.savedGamesList().Count > 1)
        {
            if (AWConstants.AWRandPercent(20.0) && Application.internetReachability != NetworkReachability.NotReachable)
            {
                // Each offer gives amount for the price of normalAmount. The free part is their
                // difference, for example 400 - 200 = 200.
                List<Dictionary<string, string>> offerList = new List<Dictionary<string, string>> {
                    new Dictionary<string, string> { { "amount", "15" }, { "price", AppDelegate.Instance.localizedPriceForProductID("GP.15") }, { "normalAmount", "10" }, { "tier", "1.5" } },
                    new Dictionary<string, string> { { "amount", "20" }, { "price", AppDelegate.Instance.localizedPriceForProductID("GP.20") }, { "normalAmount", "10" }, { "tier", "2" } },
                    new Dictionary<string, string> { { "amount", "75" }, { "price", AppDelegate.Instance.localizedPriceForProductID("GP.75") }, { "normalAmount", "50" }, { "tier", "1.5" } },
                    new Dictionary<string, string> { { "amount", "300" }, { "price", AppDelegate.Instance.localizedPriceForProductID("GP.300") }, { "normalAmount", "200" }, { "tier", "1.5" } },
                    new Dictionary<string, string> { { "amount", "400" }, { "price", AppDelegate.Instance.localizedPriceForProductID("GP.400") }, { "normalAmount", "200" }, { "tier", "2" } },
                    new Dictionary<string, string> { { "amount", "750" }, { "price", AppDelegate.Instance.localizedPriceForProductID("GP.750") }, { "normalAmount", "500" }, { "tier", "1.5" } }
                };
                
                // The null check guards the offer draw. Without an offer the method falls through
                // to false.
                Dictionary<string, string> offerDict = offerList.randomObject();
                if (offerDict != null)
                {
                    GNPermissionPopup popup = this.newPermissionPopup();
                    popup.setTitle(GNLocalization.stringForKey("Seize the Day"));
                    popup.setSummary(GNLocalization.stringForKey("It's always good to have more Genesis Points! So rather than getting %@ GPs for %@, how about a special offer:\n\nBuy %d GPs and get %d free! (%d total)\n\nAnd remember: you can use these GPs here on %@ or transfer them to other planets, so they never go to waste!", new string[] { offerDict["normalAmount"], offerDict["price"], offerDict["normalAmount"], (offerDict["amount"].intValue() - offerDict["normalAmount"].intValue()).ToString(), offerDict["amount"], GNCurrentGame.localizedPlanetName() }));
                    popup.setYesTitle(GNLocalization.stringForKey("Get Genesis Points"));
                    popup.setNoTitle(GNLocalization.stringForKey("Decline"));

                    popup.setYesBlock(delegate ()
                    {
                        // The product ID is built from the offer amount, for example GP.400, the
                        // same form used to look up its price.
                        string productID = "GP." + offerDict["amount"].intValue();

                        String previousPurchases = "NO";
                        String previousVictories = "NO";
                        if (Archiver.LoadList("GNPurchaseHistoryUDKey").Count > 0)
                        {
                            previousPurchases = "YES";
                        }
                        if (Archiver.LoadList("GNVictoryHistoryUDKey").Count > 0)
                        {
                            previousVictories = "YES";
                        }

                        AppDelegate.Instance.LogCustom("PROMOTION: Discounted GPs", new Dictionary<string, object>()
                            {
                                { "Offer Tier", offerDict["tier"] },
                                { "GP Level", offerDict["normalAmount"] },
                                { "App Version", Application.version },
                                { "Previous Purchases", previousPurchases },
                                { "Previous Victories", previousVictories },
                                { "Independence", 100.0 * GNCurrentGame.independence },
                                { "Language", Application.systemLanguage.ToString() },
                                { "Days Since Install", DateTime.Now.Subtract(Archiver.firstInstalled()).TotalDays }
                            }
                        );

                        AppDelegate.Instance.buyTapped(productID);
                    });

                    returnType = true;
                    return;
                }
            }
        }

        returnType = false;
    }

    public void otherSoundtrackOffer()
    {
        // Shown only to players who have at least one victory, have the music preference on and
        // have not accepted before, on an AWRand(6.0) result of 0.
        if ((Archiver.LoadBool("GNHasBoughtSoundtrackUDKey") == false) && AWConstants.AWRand(6.0) == 0 && Archiver.LoadList("GNVictoryHistoryUDKey").Count > 0  && Archiver.LoadBool("GNMusicPreferenceUDKey"))
        {
            GNPermissionPopup popup = this.newPermissionPopup();
            popup.setTitle(GNLocalization.stringForKey("TerraGenesis Soundtrack"));
            popup.setSummary(GNLocalization.stringForKey("Love the music in TerraGenesis?\n\nDownload the Official TerraGenesis Soundtrack and get all in-game tracks plus five exclusive extended tracks today!"));
            popup.setYesTitle(GNLocalization.stringForKey("Get the Soundtrack"));
            popup.setNoTitle(GNLocalization.stringForKey("Decline"));

            popup.setYesBlock(delegate ()
            {
                // The flag is set when the player taps yes, before the page opens.
                Archiver.Save(true, "GNHasBoughtSoundtrackUDKey");

                AppDelegate.Instance.LogCustom("PROMOTION: Soundtrack Offer", new Dictionary<string, object>() {
                    { "Days Since Install", DateTime.Now.Subtract(Archiver.firstInstalled()).TotalDays },
                    { "App Version", Application.version.ToString() },
                    { "Language", Application.systemLanguage.ToString() },
                    { "Android OS Version", SystemInfo.operatingSystem.ToString() }
                });

                string url = "https://music.example/album/original-soundtrack";
                Application.OpenURL(url);
            });

            returnType = true;
        } else
        {
            returnType = false;
        }
    }

    public void otherTwitterFollowOffer()
    {
        // Same pattern as the other social offers, with its own stored flag.
        if ((Archiver.LoadBool("GNHasFollowedOnTwitterUDKey") == false) && AWConstants.AWRand(6.0) == 0)
        {
            GNPermissionPopup popup = this.newPermissionPopup();
            popup.setTitle(GNLocalization.stringForKey("Follow Us on Twitter"));
            popup.setSummary(GNLocalization.stringForKey("Follow TerraGenesis on Twitter, and get 10 free Genesis Points!"));
            popup.setYesTitle(GNLocalization.stringForKey("Free Genesis Points"));
            popup.setNoTitle(GNLocalization.stringForKey("Decline"));

            popup.setYesBlock(delegate ()
            {
                // Once saved, this flag stops the Twitter offer from being shown again.
                Archiver.Save(true, "GNHasFollowedOnTwitterUDKey");
                GNCurrentGame.changeGenesisPoints(10);

                AppDelegate.Instance.LogCustom("PROMOTION: Followed on Social Media", new Dictionary<string, object>() {
                    { "Community", "TerraGenesis" },
                    { "Platform", "Twitter" },
                    { "Days Since Install", DateTime.Now.Subtract(Archiver.firstInstalled()).TotalDays },
                    { "App Version", Application.version.ToString() },
                    { "Language", Application.systemLanguage.ToString() },
                    { "Android OS Version", SystemInfo.operatingSystem.ToString() }
                });

                string url = "http://twitter.example/studio-news";
                Application.OpenURL(url);
            });

            returnType = true;
        } else
        {
            returnType = false;
        }
    }



    public void christmasSantaDetected()
    {
        // Holiday events check the month and day again when they run, because a queued entry can
        // be drawn on a later tick after the day has passed. Off the day they report false without
        // making a popup.
        if (DateTime.Now.Month == 12)
        {
            if (DateTime.Now.Day == 25)
            {
                // The large factory popup is used for the long holiday text.
                GNPopup popup = this.newLargePopup();
                popup.setTitle(GNLocalization.stringForKey("Anomaly Detected"));
                popup.setSummary(GNLocalization.stringForKey("All across %@, radar stations and satellites are detecting a small object, about the size of a car, towed by nine smaller objects moving through the upper atmosphere. It seems to have originated at the north pole, and is visiting each of our colonies in turn. If our calculations are correct, its prodigious speed will allow it to visit every home on %@ by the end of the day.", new string[] { GNCurrentGame.localizedPlanetName(), GNCurrentGame.localizedPlanetName() }));

                // Each holiday event logs its own name along with days played, days since
                // lastUpdated and days since install.
                AppDelegate.Instance.LogCustom("Holiday Event", new Dictionary<string, object>() {
                    { "Name", "christmasSantaDetected" },
                    { "Language", Application.systemLanguage.ToString() },
                    { "Device", SystemInfo.deviceModel.ToString() },
                    { "AppVersion", Application.version.ToString() },
                    { "Days Played", DateTime.Now.Subtract(GNCurrentGame.createdDate).TotalDays },
                    { "Days Since LastUpdated", DateTime.Now.Subtract(this.lastUpdated).TotalDays },
                    { "Days Installed", DateTime.Now.Subtract(Archiver.firstInstalled()).TotalDays },
                    { "Android OS Version", SystemInfo.operatingSystem.ToString() }
                });

                returnType = true;
                return;
            }
        }

        returnType = false;
    }

    public void christmasRudolphRetelling()
    {
        // Same date recheck as the other Christmas events.
        if (DateTime.Now.Month == 12)
        {
            if (DateTime.Now.Day == 25)
            {
                GNPopup popup = this.newLargePopup();
                popup.setTitle(GNLocalization.stringForKey("You'll Go Down in History"));
                popup.setSummary(GNLocalization.stringForKey("A researcher at a polar science station is reporting that one of their vehicles, previously out of service due to a faulty indicator light, has found new utility in a dust storm due to the bright red illumination that it casts."));

                AppDelegate.Instance.LogCustom("Holiday Event", new Dictionary<string, object>() {
                    { "Name", "christmasRudolphRetelling" },
                    { "Language", Application.systemLanguage.ToString() },
                    { "Device", SystemInfo.deviceModel.ToString() },
                    { "AppVersion", Application.version.ToString() },
                    { "Days Played", DateTime.Now.Subtract(GNCurrentGame.createdDate).TotalDays },
                    { "Days Since LastUpdated", DateTime.Now.Subtract(this.lastUpdated).TotalDays },
                    { "Days Installed", DateTime.Now.Subtract(Archiver.firstInstalled()).TotalDays },
                    { "Android OS Version", SystemInfo.operatingSystem.ToString() }
                });

                returnType = true;
                return;
            }
        }

        returnType = false;
    }

    public void christmasWhiteChristmas()
    {
        // The city is fetched before the date test and must be non-null for the text.
        GNCity city = GNCurrentGame.randomCity();
        if (DateTime.Now.Month == 12)
        {
            if (DateTime.Now.Day == 25 && city != null)
            {
                GNPopup popup = this.newLargePopup();
                popup.setTitle(GNLocalization.stringForKey("Wherever He Wants To Go"));
                popup.setSummary(GNLocalization.stringForKey("Two popular stage performers on %@ have made quite a splash after they moved their whole show to %@ on their busiest night of the year, to help support an inn run by their former commanding officer.\n\nAfter a well-timed broadcast inviting their fellow veterans to join them, the inn has become a thriving hotspot and tourist destination.", new string[] { GNCurrentGame.localizedPlanetName(), city.name }));

                AppDelegate.Instance.LogCustom("Holiday Event", new Dictionary<string, object>() {
                    { "Name", "christmasWhiteChristmas" },
                    { "Language", Application.systemLanguage.ToString() },
                    { "Device", SystemInfo.deviceModel.ToString() },
                    { "AppVersion", Application.version.ToString() },
                    { "Days Played", DateTime.Now.Subtract(GNCurrentGame.createdDate).TotalDays },
                    { "Days Since LastUpdated", DateTime.Now.Subtract(this.lastUpdated).TotalDays },
                    { "Days Installed", DateTime.Now.Subtract(Archiver.firstInstalled()).TotalDays },
                    { "Android OS Version", SystemInfo.operatingSystem.ToString() }
                });

                returnType = true;
                return;
            }
        }

        returnType = false;
    }

    public void christmasGrinch()
    {
        // A missing city fails the date branch and ends with false.
        GNCity city = GNCurrentGame.randomCity();
        if (DateTime.Now.Month == 12)
        {
            if (DateTime.Now.Day == 25 && city != null)
            {
                GNPopup popup = this.newLargePopup();
                popup.setTitle(GNLocalization.stringForKey("You're a Mean One"));
                popup.setSummary(GNLocalization.stringForKey("Local authorities have captured a small, green creature who (with the help of a small dog he was using as manual labor) was attempting to rob every home in %@ in a single night.\n\nWhile he appears to be mostly humanoid, a medical examination has revealed a number of disconcerting mutations in his genome, including a foul disposition and a heart that is fully two sizes too small.", new string[] {  city.name }));

                AppDelegate.Instance.LogCustom("Holiday Event", new Dictionary<string, object>() {
                    { "Name", "christmasGrinch" },
                    { "Language", Application.systemLanguage.ToString() },
                    { "Device", SystemInfo.deviceModel.ToString() },
                    { "AppVersion", Application.version.ToString() },
                    { "Days Played", DateTime.Now.Subtract(GNCurrentGame.createdDate).TotalDays },
                    { "Days Since LastUpdated", DateTime.Now.Subtract(this.lastUpdated).TotalDays },
                    { "Days Installed", DateTime.Now.Subtract(Archiver.firstInstalled()).TotalDays },
                    { "Android OS Version", SystemInfo.operatingSystem.ToString() }
                });

                returnType = true;
                return;
            }
        }

        returnType = false;
    }

    public void christmasHomeAlone()
    {
        // Same date test, plus a random city that must exist for the text.
        GNCity city = GNCurrentGame.randomCity();
        if (DateTime.Now.Month == 12)
        {
            if (DateTime.Now.Day == 25 && city != null)
            {
                GNPopup popup = this.newLargePopup();
                popup.setTitle(GNLocalization.stringForKey("This is My House"));
                popup.setSummary(GNLocalization.stringForKey("A harrowing home invasion resulted in a surprisingly happy ending tonight, as a young boy from %@ successfully defended his home from two would-be burglars with a series of cunning ploys and homemade traps.", new string[] { city.name }));

                AppDelegate.Instance.LogCustom("Holiday Event", new Dictionary<string, object>() {
                    { "Name", "christmasHomeAlone" },
                    { "Language", Application.systemLanguage.ToString() },
                    { "Device", SystemInfo.deviceModel.ToString() },
                    { "AppVersion", Application.version.ToString() },
                    { "Days Played", DateTime.Now.Subtract(GNCurrentGame.createdDate).TotalDays },
                    { "Days Since LastUpdated", DateTime.Now.Subtract(this.lastUpdated).TotalDays },
                    { "Days Installed", DateTime.Now.Subtract(Archiver.firstInstalled()).TotalDays },
                    { "Android OS Version", SystemInfo.operatingSystem.ToString() }
                });

                returnType = true;
                return;
            }
        }

        returnType = false;
    }

    public void christmasScrooge()
    {
        // Same date test and city requirement as the other city-based holiday events.
        GNCity city = GNCurrentGame.randomCity();
        if (DateTime.Now.Month == 12)
        {
            if (DateTime.Now.Day == 25 && city != null)
            {
                GNPopup popup = this.newLargePopup();
                popup.setTitle(GNLocalization.stringForKey("Humbug"));
                popup.setSummary(GNLocalization.stringForKey("After an unexpected visit from an old friend and three spirited guests, a local businessman in %@ has unexpectedly become one of most generous philanthropists on %@.\n\nThough his focus is generally on alleviating poverty and childhood illnesses, he has also seen fit to donate 1,000,000c to your treasury!", new string[] { city.name, GNCurrentGame.localizedPlanetName()}));
                // Besides the text, this event adds money through changeMoney.
                GNCurrentGame.changeMoney(1000.0);

                AppDelegate.Instance.LogCustom("Holiday Event", new Dictionary<string, object>() {
                    { "Name", "christmasScrooge" },
                    { "Language", Application.systemLanguage.ToString() },
                    { "Device", SystemInfo.deviceModel.ToString() },
                    { "AppVersion", Application.version.ToString() },
                    { "Days Played", DateTime.Now.Subtract(GNCurrentGame.createdDate).TotalDays },
                    { "Days Since LastUpdated", DateTime.Now.Subtract(this.lastUpdated).TotalDays },
                    { "Days Installed", DateTime.Now.Subtract(Archiver.firstInstalled()).TotalDays },
                    { "Android OS Version", SystemInfo.operatingSystem.ToString() }
                });

                returnType = true;
                return;
            }
        }

        returnType = false;
    }

    public void christmasGenesisPointsPresent()
    {
        // Same date recheck as the other Christmas events.
        if (DateTime.Now.Month == 12)
        {
            if (DateTime.Now.Day == 25)
            {
                GNPopup popup = this.newLargePopup();
                popup.setTitle(GNLocalization.stringForKey("A Mysterious Package"));
                popup.setSummary(GNLocalization.stringForKey("When you got to the office today, a mysterious package was waiting for you. After having it screened by security, you opened it. Inside were 25 Genesis Points, and a note:\n\n\"Merry Christmas,\nfrom Ralrario Entertainment!\""));
                
                AppDelegate.Instance.LogCustom("Holiday Event", new Dictionary<string, object>() {
                    { "Name", "christmasGenesisPointsPresent" },
                    { "Language", Application.systemLanguage.ToString() },
                    { "Device", SystemInfo.deviceModel.ToString() },
                    { "AppVersion", Application.version.ToString() },
                    { "Days Played", DateTime.Now.Subtract(GNCurrentGame.createdDate).TotalDays },
                    { "Days Since LastUpdated", DateTime.Now.Subtract(this.lastUpdated).TotalDays },
                    { "Days Installed", DateTime.Now.Subtract(Archiver.firstInstalled()).TotalDays },
                    { "Android OS Version", SystemInfo.operatingSystem.ToString() }
                });

                // The 25 Genesis Points are granted after the popup and the log entry.
                GNCurrentGame.changeGenesisPoints(25);

                returnType = true;
                return;
            }
        }

        returnType = false;
    }



    public void ralrarioGenesisPointsPresent()
    {
        // A holiday event for its own month and day, with a permission popup instead of a plain
        // one.
        if (DateTime.Now.Month == 02)
        {
            if (DateTime.Now.Day == 09)
            {
                GNPermissionPopup popup = this.newPermissionPopup();
                popup.setTitle(GNLocalization.stringForKey("Thanks For Playing!"));
                popup.setSummary(GNLocalization.stringForKey("Today is February 9th, the anniversary of Ralrario Entertainment's very first project in 2005! Come celebrate with us at RalrarioEntertainment.com, where we'll have exciting news to share and a great community to connect with.\n\nIn the meantime, thank you so much for playing TerraGenesis, and here are 25 free Genesis Points so you can celebrate along with us!"));
                popup.setYesTitle(GNLocalization.stringForKey("Visit Ralrario"));

                popup.setYesBlock(delegate ()
                {
                    string url = "http://www.studio.example";
                    Application.OpenURL(url);
                });
                popup.setNoTitle(GNLocalization.stringForKey("No Thanks"));

                // The points are granted here, outside the yes block, so declining keeps them. The
                // yes block only opens a page.
                GNCurrentGame.changeGenesisPoints(25);

                AppDelegate.Instance.LogCustom("Holiday Event", new Dictionary<string, object>() {
                    { "Name", "ralrarioGenesisPointsPresent" },
                    { "Language", Application.systemLanguage.ToString() },
                    { "Device", SystemInfo.deviceModel.ToString() },
                    { "AppVersion", Application.version.ToString() },
                    { "Days Played", DateTime.Now.Subtract(GNCurrentGame.createdDate).TotalDays },
                    { "Days Since LastUpdated", DateTime.Now.Subtract(this.lastUpdated).TotalDays },
                    { "Days Installed", DateTime.Now.Subtract(Archiver.firstInstalled()).TotalDays },
                    { "Android OS Version", SystemInfo.operatingSystem.ToString() }
                });

                returnType = true;
                return;
            }
        }

        returnType = false;
    }



    public void halloweenDeadRising()
    {
        // Text-only event: it shows a popup and logs, and changes nothing in the game.
        if (DateTime.Now.Month == 10)
        {
            if (DateTime.Now.Day == 31)
            {
                GNPopup popup = this.newLargePopup();
                popup.setTitle(GNLocalization.stringForKey("Strange Reports"));
                popup.setSummary(GNLocalization.stringForKey("All across %@, we're getting reports from cemeteries and morgues of previously dead bodies returning to life. We're trying to hush the story up, but we're afraid word might still get out to the populace.", new string[] { GNCurrentGame.localizedPlanetName() }));

                AppDelegate.Instance.LogCustom("Holiday Event", new Dictionary<string, object>() {
                    { "Name", "halloweenDeadRising" },
                    { "Language", Application.systemLanguage.ToString() },
                    { "Device", SystemInfo.deviceModel.ToString() },
                    { "AppVersion", Application.version.ToString() },
                    { "Days Played", DateTime.Now.Subtract(GNCurrentGame.createdDate).TotalDays },
                    { "Days Since LastUpdated", DateTime.Now.Subtract(this.lastUpdated).TotalDays },
                    { "Days Installed", DateTime.Now.Subtract(Archiver.firstInstalled()).TotalDays },
                    { "Android OS Version", SystemInfo.operatingSystem.ToString() }
                });

                returnType = true;
                return;
            }
        }

        returnType = false;
    }

    public void halloweenMummyDiscovered()
    {
        // Same date recheck as the other Halloween events.
        if (DateTime.Now.Month == 10)
        {
            if (DateTime.Now.Day == 31)
            {
                GNPopup popup = this.newLargePopup();
                popup.setTitle(GNLocalization.stringForKey("Ancient Mummy"));
                popup.setSummary(GNLocalization.stringForKey("In the deepest deserts of %@, your scientists have found what appears to be an ancient tomb, pre-dating human civilization by thousands of years. Inside resides a sarcophagus, and we can only assume, a mummified corpse.\n\nOur team has also recovered what appears to be an ancient book with strange markings, and have begun translation attempts so that we can read from it aloud.", new string[] { GNCurrentGame.localizedPlanetName() }));

                AppDelegate.Instance.LogCustom("Holiday Event", new Dictionary<string, object>() {
                    { "Name", "halloweenMummyDiscovered" },
                    { "Language", Application.systemLanguage.ToString() },
                    { "Device", SystemInfo.deviceModel.ToString() },
                    { "AppVersion", Application.version.ToString() },
                    { "Days Played", DateTime.Now.Subtract(GNCurrentGame.createdDate).TotalDays },
                    { "Days Since LastUpdated", DateTime.Now.Subtract(this.lastUpdated).TotalDays },
                    { "Days Installed", DateTime.Now.Subtract(Archiver.firstInstalled()).TotalDays },
                    { "Android OS Version", SystemInfo.operatingSystem.ToString() }
                });

                returnType = true;
                return;
            }
        }

        returnType = false;
    }

    public void halloweenSlayerGirl()
    {
        // Text-only event that needs a random city for the text.
        GNCity city = GNCurrentGame.randomCity();
        if (DateTime.Now.Month == 10)
        {
            if (DateTime.Now.Day == 31 && city != null)
            {
                GNPopup popup = this.newLargePopup();
                popup.setTitle(GNLocalization.stringForKey("Into Every Generation..."));
                popup.setSummary(GNLocalization.stringForKey("%@ has always had more than its fair share of nighttime attacks, neck wounds, exsanguinations, and disappearances. With the help of the local mayor we've tried to keep it quiet, but it's an open secret among the locals.\n\nHowever, after the recent transfer of a new female student to the local high school and the hiring of a new school librarian, these attacks have begun declining rapidly.\n\nWe've started a new Initiative to investigate the matter.", new string[] { city.name }));

                AppDelegate.Instance.LogCustom("Holiday Event", new Dictionary<string, object>() {
                    { "Name", "halloweenSlayerGirl" },
                    { "Language", Application.systemLanguage.ToString() },
                    { "Device", SystemInfo.deviceModel.ToString() },
                    { "AppVersion", Application.version.ToString() },
                    { "Days Played", DateTime.Now.Subtract(GNCurrentGame.createdDate).TotalDays },
                    { "Days Since LastUpdated", DateTime.Now.Subtract(this.lastUpdated).TotalDays },
                    { "Days Installed", DateTime.Now.Subtract(Archiver.firstInstalled()).TotalDays },
                    { "Android OS Version", SystemInfo.operatingSystem.ToString() }
                });

                returnType = true;
                return;
            }
        }

        returnType = false;
    }

    public void halloweenFrankenstein()
    {
        // Text-only event that needs a random city for the text.
        GNCity city = GNCurrentGame.randomCity();
        if (DateTime.Now.Month == 10)
        {
            if (DateTime.Now.Day == 31 && city != null)
            {
                GNPopup popup = this.newLargePopup();
                popup.setTitle(GNLocalization.stringForKey("It's Aliiiive"));
                popup.setSummary(GNLocalization.stringForKey("An eccentric scientist in %@ has begun research into a technique that could potentially re-animate the dead.\n\nWhile our grant committee was puzzled at his request for \"Tesla coils, breaker switches, a truly enormous lightning rod, and a bunch of those really twisty test tube things\" along with his research budget, they have approved his request and we eagerly await his forthcoming announcement.", new string[] { city.name }));

                AppDelegate.Instance.LogCustom("Holiday Event", new Dictionary<string, object>() {
                    { "Name", "halloweenFrankenstein" },
                    { "Language", Application.systemLanguage.ToString() },
                    { "Device", SystemInfo.deviceModel.ToString() },
                    { "AppVersion", Application.version.ToString() },
                    { "Days Played", DateTime.Now.Subtract(GNCurrentGame.createdDate).TotalDays },
                    { "Days Since LastUpdated", DateTime.Now.Subtract(this.lastUpdated).TotalDays },
                    { "Days Installed", DateTime.Now.Subtract(Archiver.firstInstalled()).TotalDays },
                    { "Android OS Version", SystemInfo.operatingSystem.ToString() }
                });

                returnType = true;
                return;
            }
        }

        returnType = false;
    }

    public void halloweenSupernatural()
    {
        // Text-only event that needs a random city for the text.
        GNCity city = GNCurrentGame.randomCity();
        if (DateTime.Now.Month == 10)
        {
            if (DateTime.Now.Day == 31 && city != null)
            {
                GNPopup popup = this.newLargePopup();
                popup.setTitle(GNLocalization.stringForKey("Highway to Hell"));
                popup.setSummary(GNLocalization.stringForKey("A string of mysterious murders in %@ targetting young, attractive, conspicuously fashionable women came to an abrupt end after the arrival of two male models in an ancient American muscle car.\n\nWhile the brothers refused to comment on their methods, they did cause a severe local shortage of burgers, roadside-diner pie, and hard rock cassette tapes.", new string[] { city.name, city.name }));

                AppDelegate.Instance.LogCustom("Holiday Event", new Dictionary<string, object>() {
                    { "Name", "halloweenSupernatural" },
                    { "Language", Application.systemLanguage.ToString() },
                    { "Device", SystemInfo.deviceModel.ToString() },
                    { "AppVersion", Application.version.ToString() },
                    { "Days Played", DateTime.Now.Subtract(GNCurrentGame.createdDate).TotalDays },
                    { "Days Since LastUpdated", DateTime.Now.Subtract(this.lastUpdated).TotalDays },
                    { "Days Installed", DateTime.Now.Subtract(Archiver.firstInstalled()).TotalDays },
                    { "Android OS Version", SystemInfo.operatingSystem.ToString() }
                });

                returnType = true;
                return;
            }
        }

        returnType = false;
    }

    public void halloweenKillerGame()
    {
        // Text-only event. The city is required even though only the planet name appears in the
        // text.
        GNCity city = GNCurrentGame.randomCity();
        if (DateTime.Now.Month == 10)
        {
            if (DateTime.Now.Day == 31 && city != null)
            {
                GNPopup popup = this.newLargePopup();
                popup.setTitle(GNLocalization.stringForKey("Before You Die"));
                popup.setSummary(GNLocalization.stringForKey("Copies of an old video game have begun circulating on %@, preceeding a series of unexplainable deaths. A local urban legend claims that anyone who plays the game on Halloween will die shortly thereafter, a claim we're having a hard time refuting.\n\nLuckily, the game is an old science-based space simulator with little widespread appeal, and designed to be played on archaic mobile telephonic devices. No one we know would ever play such a thing.", new string[] { GNCurrentGame.localizedPlanetName() }));

                AppDelegate.Instance.LogCustom("Holiday Event", new Dictionary<string, object>() {
                    { "Name", "halloweenKillerGame" },
                    { "Language", Application.systemLanguage.ToString() },
                    { "Device", SystemInfo.deviceModel.ToString() },
                    { "AppVersion", Application.version.ToString() },
                    { "Days Played", DateTime.Now.Subtract(GNCurrentGame.createdDate).TotalDays },
                    { "Days Since LastUpdated", DateTime.Now.Subtract(this.lastUpdated).TotalDays },
                    { "Days Installed", DateTime.Now.Subtract(Archiver.firstInstalled()).TotalDays },
                    { "Android OS Version", SystemInfo.operatingSystem.ToString() }
                });

                returnType = true;
                return;
            }
        }

        returnType = false;
    }

    public void halloweenWolfman()
    {
        // Text-only event that needs a random city for the text.
        GNCity city = GNCurrentGame.randomCity();
        if (DateTime.Now.Month == 10)
        {
            if (DateTime.Now.Day == 31 && city != null)
            {
                GNPopup popup = this.newLargePopup();
                popup.setTitle(GNLocalization.stringForKey("What a Lunatic"));
                popup.setSummary(GNLocalization.stringForKey("A researcher in %@ has been bitten by a genetically enhanced wolf under his care, and has begun a cycle of transformations under each full moon.\n\nIn a surprising twist, the colossal wolf he becomes has turned out to be quite docile and well-mannered, and the researcher has declared that he quite enjoys the effect. He has decided he'd like to live alone in the woods full-time, and who are we to get between a wolfman and his truest self?", new string[] { city.name }));

                AppDelegate.Instance.LogCustom("Holiday Event", new Dictionary<string, object>() {
                    { "Name", "halloweenWolfman" },
                    { "Language", Application.systemLanguage.ToString() },
                    { "Device", SystemInfo.deviceModel.ToString() },
                    { "AppVersion", Application.version.ToString() },
                    { "Days Played", DateTime.Now.Subtract(GNCurrentGame.createdDate).TotalDays },
                    { "Days Since LastUpdated", DateTime.Now.Subtract(this.lastUpdated).TotalDays },
                    { "Days Installed", DateTime.Now.Subtract(Archiver.firstInstalled()).TotalDays },
                    { "Android OS Version", SystemInfo.operatingSystem.ToString() }
                });

                returnType = true;
                return;
            }
        }

        returnType = false;
    }

    public void halloweenTrickOrTreat()
    {
        // Both answers grant 25 Genesis Points and show a follow-up popup. Only the texts differ.
        if (DateTime.Now.Month == 10)
        {
            if (DateTime.Now.Day == 31)
            {
                GNPermissionPopup popup = this.newPermissionPopup();
                popup.setTitle(GNLocalization.stringForKey("Happy Halloween!"));
                popup.setSummary(GNLocalization.stringForKey("Trick or Treat?"));
                popup.setYesTitle(GNLocalization.stringForKey("Treat"));

                popup.setYesBlock(delegate ()
                {
                    // Granted inside the yes block, so the points arrive only once the player
                    // answers.
                    GNCurrentGame.changeGenesisPoints(25);

                    GameObject gameObjectTreat = new GameObject("GNPopup", typeof(GNPopup));
                    GNPopup popupTreat = gameObjectTreat.GetComponent<GNPopup>();
                    popupTreat.init();

                    popupTreat.setTitle(GNLocalization.stringForKey("(Almost) Better Than Candy!"));
                    popupTreat.setSummary(GNLocalization.stringForKey("Here's 25 Genesis Points!\n\nHappy Halloween, from Ralrario Entertainment!"));

                    popupTreat.setImage(GNCurrentGame.factionIcon());
                    popupTreat.show();
                });

                popup.setNoTitle(GNLocalization.stringForKey("Trick"));

                popup.setNoBlock(delegate ()
                {
                    // The no block grants the same amount as the yes block.
                    GNCurrentGame.changeGenesisPoints(25);

                    GameObject gameObjectTrick = new GameObject("GNPopup", typeof(GNPopup));
                    GNPopup popupTrick = gameObjectTrick.GetComponent<GNPopup>();
                    popupTrick.init();

                    popupTrick.setTitle(GNLocalization.stringForKey("(Almost) Better Than Candy!"));
                    popupTrick.setSummary(GNLocalization.stringForKey("The trick is, you're getting a treat! Here's 25 Genesis Points!\n\nHappy Halloween, from Ralrario Entertainment!"));

                    popupTrick.setImage(GNCurrentGame.factionIcon());
                    popupTrick.show();
                });

                AppDelegate.Instance.LogCustom("Holiday Event", new Dictionary<string, object>() {
                    { "Name", "halloweenSacrificeComplete" },
                    { "Language", Application.systemLanguage.ToString() },
                    { "Device", SystemInfo.deviceModel.ToString() },
                    { "AppVersion", Application.version.ToString() },
                    { "Days Played", DateTime.Now.Subtract(GNCurrentGame.createdDate).TotalDays },
                    { "Days Since LastUpdated", DateTime.Now.Subtract(this.lastUpdated).TotalDays },
                    { "Days Installed", DateTime.Now.Subtract(Archiver.firstInstalled()).TotalDays },
                    { "Android OS Version", SystemInfo.operatingSystem.ToString() }
                });

                returnType = true;
                return;
            }
        }

        returnType = false;
    }




    // Serialization
    public void OnBeforeSerialize()
    {
        // The timestamp is refreshed only once a game is cached and has a planet name. Otherwise
        // the last stored value is kept.
        if (this.GNCurrentGame != null && this.GNCurrentGame.planetName != String.Empty)
        {
            // ToFileTimeUtc converts the local lastUpdated to UTC file-time ticks.
            this.lastUpdatedTimestamp = this.lastUpdated.ToFileTimeUtc();
        }
    }
    
    public void OnAfterDeserialize()
    {
        // FromFileTime turns the ticks back into local time, the counterpart of the UTC conversion
        // above.
        this.lastUpdated = DateTime.FromFileTime(this.lastUpdatedTimestamp);

        // The countdown's timing comes from the current constants rather than the saved values.
        // Its callback is bound to this loaded instance's eventOccurence, which caches the game
        // again on its first tick.
        this.countdown.timeInterval = GNConstants.GNErisTimeInterval;
        this.countdown.randRadius = GNConstants.GNErisRandRadius;
        this.countdown.targetAction = new Action(eventOccurence);
    }
}
