/*
 * Shows a faction picker of four square icon buttons. After a confirmation popup, it stores the
 * chosen faction on AppDelegate.Instance.currentGame and opens the details screen. Start lays out
 * the buttons and tags each with its index, and factionTapped uses that index to pick the name,
 * description, icon and confirm label from parallel lists. Escape clears the current game and
 * returns to a planet selection screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NewGameFactionSelectionViewController : MonoBehaviour {

	public Canvas mainCanvas;
	public Text headerLabel;


	// Use this for initialization
	void Start () {

		//title
		headerLabel = UIKit.addLabel(0, 10, GNConstants.ScreenWidth(), 50,mainCanvas.transform);
		headerLabel.text = GNLocalization.stringForKey("SELECT FACTION");
		headerLabel.GetComponent<LetterSpacing>().spacing = 43;
		UIKit.setLabelFont(headerLabel,"Roboto-Thin");
		UIKit.setLabelSize(headerLabel,40);

		// ok, empty space
		float pad = 20;
		// Four equal squares with five 20-px gaps: for a width of 1024, buttonSize is (1024 -
		// 100)/4 = 231 and the x positions are 20, 271, 522 and 773, ending 20 short of the edge.
		float buttonSize = (GNConstants.ScreenWidth()-(pad*5))/4;

		for (int i = 0; i < 4; i++) {
			GameObject button = UIKit.addButton(pad*(i+1)+buttonSize*i, (GNConstants.ScreenHeight()-buttonSize)/2,buttonSize,buttonSize,mainCanvas.transform);

			// The button's Text and LetterSpacing are removed at once so an Image showing
			// Faction_<i> can take their place on the same object.
			DestroyImmediate(button.GetComponent<Text>());
			DestroyImmediate(button.GetComponent<LetterSpacing>());

			Image icon = button.gameObject.AddComponent <Image>();
			icon.sprite = Resources.Load<Sprite>("Faction_" + i);

			// intTag is the faction index; button is declared inside the loop, so each listener
			// captures its own button.
			button.GetComponent<AWButton>().intTag = i;
			button.GetComponent<AWButton>().onClick.AddListener(() => this.factionTapped(button.GetComponent<AWButton>()));
		}

	}

	/// <summary>
	/// Assumes intTag is 0..3 and that factionNames, longDesc, yes and the Faction_&lt;n&gt;
	/// sprites share one order; any other tag would index past the end of longDesc and yes.
	/// </summary>
	public void factionTapped(AWButton sender)
	{
		GNFaction factionID = (GNFaction)sender.intTag;

		List<string> names = GNGame.factionNames ();

		List<string> longDesc = new List<string> {
			GNLocalization.stringForKey("One of the earliest groups advocating for off-world terraforming, the Daughters of Gaia were founded by the charismatic Deirdre McCloud and have since become a powerful force in Earth politics. Under your leadership, the dreams of the Daughters will finally become reality: the transformation of an alien world into a new garden paradise.\n\n-Economy: Ecological\n-Eco-Policy: Transformation\n-Reduced cost for Soletta")
			,
			GNLocalization.stringForKey("Not everyone believes that we have the right to transform entire planets to suit our needs. Chief among the leaders of the conservation movement are the Sons of Hephaestus, a Planetary Purity splinter group dedicated to colonization methods that do not \"contaminate\" the host planet. Pioneers in advanced habitations, the Sons have members in nearly every known off-world colony.\n\n-Eco-Policy: Conservation\n-Economy: Industrial\n-Reduced cost for Sky Farm")
			,
			GNLocalization.stringForKey("After the Sundering, the surviving nations of the world agreed to pool their resources into a combined, truly international space exploration effort. After a few high-profile successes and the return of a relatively stable economy, the UNSA is poised to take its greatest step yet: the international colonization of an entirely new world, in the name of a united Humanity.\n\n-Government: Democracy\n-Values: Knowledge\n-Reduced cost for Lagrange Academy")
			,
			GNLocalization.stringForKey("The Horizon Corporation was one of the first powerhouses of private spaceflight, and has since come to dominate the interplanetary market. Never content to stand still, though, Horizon is about to unveil their most ambitious plan yet: the single-handed transformation of an entire planet into a new, corporate civilization.\n\n-Values: Wealth\n-Government: Plutocracy\n-Reduced cost for Orbital Surveyor")
		};

		List<string> yes = new List<string> { "Choose the Gaians",  "Choose the Hephaestians", "Choose the UNSA", "Choose Horizon"};


		GameObject popupObj = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
		GNPermissionPopup popup = popupObj.GetComponent<GNPermissionPopup>();
		popup.init();
		popup.setTitle(GNLocalization.stringForKey(names[(int)factionID]));
		popup.setSummary(longDesc[(int)factionID]);
		popup.setImage(Resources.Load<Sprite>("Faction_" + (int)factionID));

		popup.setNoTitle(GNLocalization.stringForKey("Cancel"));
		popup.setYesTitle(GNLocalization.stringForKey(yes[(int)factionID]));

		popup.show();

		// The yes block is attached after show; confirming sets the faction and loads the details
		// scene, while Cancel has no block and leaves the picker open.
		popup.setYesBlock(()=>{
			AppDelegate.Instance.currentGame.setFaction(factionID);
			SceneManager.LoadScene ("NewGameDetailsViewController");
		});
	}

	void Update() 
	{
		AndroidBackButton ();
	}

	void AndroidBackButton()
	{
		if (Input.GetKeyUp (KeyCode.Escape)) {
			goBack ();
		}
	}

	public void goBack()
	{
		// isRandom must be computed before setCurrentGame(null), because it reads the current
		// game's planet name. A name missing from the archived GNTotalPlanets list routes back to
		// RandomPlanetViewController; otherwise the player returns to
		// OrbitSelectionViewController.
		bool isRandom = !Archiver.LoadList("GNTotalPlanets").Contains(AppDelegate.Instance.currentGame.planetName);
		AppDelegate.Instance.setCurrentGame(null);
		SceneManager.LoadScene (isRandom ? "RandomPlanetViewController" : "OrbitSelectionViewController");
	}
}
