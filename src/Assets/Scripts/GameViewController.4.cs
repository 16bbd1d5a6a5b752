/*
 * Switches the game screen between its normal planet view and a biosphere view, and manages the
 * side panels shown there. activateBiosphereView fades out the habitability, population and
 * priority text and the hex field. It adds a transparent full-screen container, moves the planet
 * and light, and turns the camera and background a quarter turn. It then slides in a sea organism
 * list on the left and a land organism list on the right. deactivateBiosphereView reverses those
 * steps, and addInfoPanelForOrganism swaps one side's list for an organism's info table until a
 * hide method rebuilds the list.
 */
#pragma warning disable 109

using UnityEngine;
using System.Linq;
using System;
using UnityEngine.UI;
using Tacticsoft;

public partial class GameViewController : MonoBehaviour, GNTableViewDelegate
    {
    /// <summary>
    /// In a game without biospheres this only shows a popup. Otherwise it runs chained stages, each
    /// started from the completion of the one before. First the normal screen fades out. Then the
    /// one-second 3D moves start together with a 0.25 s container fade-in. The side panels are
    /// added from that fade's completion, while the 3D moves may still be running.
    /// </summary>
    public void activateBiosphereView()
    {
        if (GNCurrentGame.isUsingBiospheres) { 

            StartCoroutine(UIKit.animateWithDurationAnimationsCompletion(0.25f, () => {
                StartCoroutine(UIKit.FadeOut(habitabilityTitle.gameObject, 0.25f, 0f, false));     
                StartCoroutine(UIKit.FadeOut(habitabilityDesc.gameObject, 0.25f, 0f, false));     
                StartCoroutine(UIKit.FadeOut(populationTitle.gameObject, 0.25f, 0f, false));     
                StartCoroutine(UIKit.FadeOut(populationDesc.gameObject, 0.25f, 0f, false));     
                StartCoroutine(UIKit.FadeOut(priorityTitle.gameObject, 0.25f, 0f, false));     
                StartCoroutine(UIKit.FadeOut(priorityDesc.gameObject, 0.25f, 0f, false));     
                StartCoroutine(UIKit.FadeOut(hexField.gameObject, 0.25f, 0f, false));     
                // Turning off interactable and blocksRaycasts stops the faded hex field from
                // taking taps in the biosphere view; deactivateBiosphereView turns both back on.
                hexField.GetComponent<CanvasGroup>().interactable = false;
                hexField.GetComponent<CanvasGroup>().blocksRaycasts = false;              

            }, () => {
                // Full-screen, fully clear image named "333"; deactivateBiosphereView uses that
                // same string to fade it out.
                Image cultureContainer = UIKit.addImage (0, 0, GNConstants.ScreenWidth (), GNConstants.ScreenHeight (), UIKit.GetCanvas ("Canvas").transform);
                cultureContainer.name = "333";
                // Sibling index 0 draws the container behind its siblings, and the side panels set
                // to index 1 sit just above it.
                cultureContainer.transform.SetSiblingIndex (0);
                cultureContainer.color = Color.clear;
                UIKit.setOpacity (cultureContainer.gameObject, 0f);

                // The planet moves to x 0.86 (deactivateBiosphereView sends it back to 1.5). The
                // camera and background turn 90 degrees about z, and all four moves take 1 second.
                StartCoroutine (planetSphere.animatePosition (new Vector3 (0.86f, 0f, 0f), 1f));
                StartCoroutine (pointLight.animatePosition (new Vector3 (-2.5f, 0f, 0f), 1f));
                StartCoroutine (Camera.main.gameObject.animateRotation (new Vector3 (0f, 0f, 90f), 1f));
                StartCoroutine (GameObject.Find ("Background Image").animateRotation (new Vector3 (0f, 0f, 90f), 1f));
          
                StartCoroutine(UIKit.animateWithDurationAnimationsCompletion(0.25f, () => {
                StartCoroutine (UIKit.FadeIn (cultureContainer.gameObject, 0.25f, 0f));
            }, () => {
                // The left panel lists sea organisms and the right one land organisms; tutorial
                // step 14 is shown after both are added.
                addLeftBiospherePanel ();
                addRightBiospherePanel ();

                AppDelegate.Instance.tutorialStepWithTitleAndMessage (14, GNLocalization.stringForKey ("Biosphere"), GNLocalization.stringForKey ("Welcome to the Biosphere! This is a complete ecosystem simulator, where you can build an entire planet full of life from the ground up, organism by organism.\n\nIn order to add new species, you'll have to open up slots by building Biomass-related facilities in your colonies. Once you have, you'll be able to design organisms from scratch and introduce them onto the surface. Be sure to keep a close watch on them, though: an ecosystem is a living thing all its own, ever changing and capable of any number of sudden shifts and turns!"));
            }));
            }));
        } else {
            // Without biospheres the view is left unchanged, and a tap-to-dismiss popup explains
            // that the game uses Biomass instead.
            GameObject popupObject = new GameObject ("GNPopup", new Type[] { typeof(GNPopup) });
            GNPopup popup = popupObject.GetComponent<GNPopup>();
            popup.init();
            popup.setTitle(GNLocalization.stringForKey("Biospheres Not Supported"));
            popup.setSummary(GNLocalization.stringForKey("Your current game uses Biomass, a single metric representing the ecosystem on your planet, rather than Biospheres. To use Biospheres in your next game, select the Biospheres option during game creation."));
            popup.setImage(Resources.Load<Sprite>("Icon_Genetics"));
            popup.setTapToDismiss(true);
            popup.show();
        }
    }

    /// <summary>
    /// Info panels are hidden first, then the "333" container fades out. Only in its completion do
    /// the planet, light, camera and background move back and the normal labels and hex field fade
    /// in over 0.5 s.
    /// </summary>
    public void deactivateBiosphereView()
    {
        hideAllInfoPanels();

        StartCoroutine(UIKit.animateWithDurationAnimationsCompletion(0.25f, () => {
            StartCoroutine (UIKit.FadeOut (mainCanvas.gameObject.GetChildWithTag ("333"), 0.25f, 0f, true));
        }, () => {
            StartCoroutine (planetSphere.animatePosition (new Vector3 (1.5f, 0f, 0f), 1f));
            StartCoroutine (pointLight.animatePosition (new Vector3 (-2f, 1f, -0.5f), 1f));
            StartCoroutine (Camera.main.gameObject.animateRotation (new Vector3 (0f, 0f, 0f), 1f));
            StartCoroutine (GameObject.Find ("Background Image").animateRotation (new Vector3 (0f, 0f, 0f), 1f));
            StartCoroutine (UIKit.FadeIn (habitabilityTitle.gameObject, 0.5f, 0));     
            StartCoroutine (UIKit.FadeIn (habitabilityDesc.gameObject, 0.5f, 0));     
            StartCoroutine (UIKit.FadeIn (populationTitle.gameObject, 0.5f, 0));     
            StartCoroutine (UIKit.FadeIn (populationDesc.gameObject, 0.5f, 0));     
            StartCoroutine (UIKit.FadeIn (priorityTitle.gameObject, 0.5f, 0));     
            StartCoroutine (UIKit.FadeIn (priorityDesc.gameObject, 0.5f, 0));     
            StartCoroutine (UIKit.FadeIn (hexField.gameObject, 0.5f, 0));     
            // Restores the input that activateBiosphereView blocked on the hex field.
            hexField.GetComponent<CanvasGroup>().interactable = true;
            hexField.GetComponent<CanvasGroup>().blocksRaycasts = true;
        }));
    }

    /// <summary>
    /// Builds the sea organism list off screen to the left and slides it in; the left info panel
    /// uses the same position and the same name "8766".
    /// </summary>
    public void addLeftBiospherePanel()
    {
        // x starts at minus half the screen width, so the half-width panel sits just past the left
        // edge; on a 1024 wide screen it spans -512 to 0 before sliding to 0. Its height runs from
        // the header bar's bottom to the screen bottom.
        Image newPanel = UIKit.addImage(GNConstants.ScreenWidth()/2 * -1, headerBar.gameObject.bottom(), GNConstants.ScreenWidth()/2, GNConstants.ScreenHeight() - headerBar.gameObject.bottom(), UIKit.GetCanvas("Canvas").transform);
        newPanel.name = "8766";
        newPanel.color = new Color(0, 0, 0, 0.6f);
        newPanel.transform.SetSiblingIndex(1);

        // The controller lives on its own GameObject, but its table view is reparented into the
        // panel so it moves with the panel's slide.
        GameObject tableObject = new GameObject("BiosphereTable", new Type[] { typeof(BiosphereTableViewController) });
        tableObject.GetComponent<BiosphereTableViewController>().terrainType = GNOrganismTerrainType.GNOrganismTerrainTypeSea;
        tableObject.GetComponent<BiosphereTableViewController>().SetupTableView(0, 0, newPanel.gameObject.width(), newPanel.gameObject.height());
        tableObject.GetComponent<BiosphereTableViewController>().tableViewDelegate = this;
        tableObject.GetComponent<BiosphereTableViewController>().tableView.name = "610";
        tableObject.GetComponent<BiosphereTableViewController>().tableView.transform.SetParent(newPanel.transform);
        // Fills the panel from its local 0,0.
        UIKit.setToCGRect(new CGRect(0, 0, newPanel.gameObject.width(), newPanel.gameObject.height()), tableObject.GetComponent<BiosphereTableViewController>().tableView.transform);

        StartCoroutine(UIKit.animateWithDurationAnimations(0.3f, () => {
            StartCoroutine(UIKit.animateLeft(0, 0.3f, newPanel.gameObject.transform));
        }));
    }

    /// <summary>
    /// Mirror of addLeftBiospherePanel for land organisms: it starts just past the right edge at x
    /// = ScreenWidth and slides to ScreenWidth minus its width. On a 1024 wide screen it moves from
    /// 1024 to 512 and fills the right half.
    /// </summary>
    public void addRightBiospherePanel()
    {
        Image newPanel = UIKit.addImage(GNConstants.ScreenWidth(), headerBar.gameObject.bottom(), GNConstants.ScreenWidth()/2, GNConstants.ScreenHeight() - headerBar.gameObject.bottom(), UIKit.GetCanvas("Canvas").transform);
        newPanel.name = "8765";
        newPanel.color = new Color(0, 0, 0, 0.6f);
        newPanel.transform.SetSiblingIndex(1);

        GameObject tableObject = new GameObject("BiosphereTable", new Type[] { typeof(BiosphereTableViewController) });
        tableObject.GetComponent<BiosphereTableViewController>().terrainType = GNOrganismTerrainType.GNOrganismTerrainTypeLand;
        tableObject.GetComponent<BiosphereTableViewController>().SetupTableView(0, 0, newPanel.gameObject.width(), newPanel.gameObject.height());
        tableObject.GetComponent<BiosphereTableViewController>().tableViewDelegate = this;
        tableObject.GetComponent<BiosphereTableViewController>().tableView.name = "610";
        tableObject.GetComponent<BiosphereTableViewController>().tableView.transform.SetParent(newPanel.transform);
        UIKit.setToCGRect(new CGRect(0, 0, newPanel.gameObject.width(), newPanel.gameObject.height()), tableObject.GetComponent<BiosphereTableViewController>().tableView.transform);

        StartCoroutine(UIKit.animateWithDurationAnimations(0.3f, () => {
            StartCoroutine(UIKit.animateLeft(GNConstants.ScreenWidth() - newPanel.gameObject.width(), 0.3f, newPanel.gameObject.transform));
        }));
    }

    /// <summary>
    /// Shows an organism's info on the side opposite its own list. Sea organisms, listed on the
    /// left, take the right slot "8765" after hideRightInfoPanel, and land organisms take the left
    /// slot "8766" after hideLeftInfoPanel. Each name matches the list panel on that side.
    /// </summary>
    public void addInfoPanelForOrganism(GNOrganism organism)
    {
        Image newPanel;

        if (organism.terrainType() == GNOrganismTerrainType.GNOrganismTerrainTypeSea)
        {
            hideRightInfoPanel();
            newPanel = UIKit.addImage(GNConstants.ScreenWidth(), headerBar.gameObject.bottom(), GNConstants.ScreenWidth()/2, GNConstants.ScreenHeight() - headerBar.gameObject.bottom(), UIKit.GetCanvas("Canvas").transform);
            newPanel.name = "8765";
        }
        else
        {
            hideLeftInfoPanel();
            newPanel = UIKit.addImage(GNConstants.ScreenWidth()/2 * -1, headerBar.gameObject.bottom(), GNConstants.ScreenWidth()/2, GNConstants.ScreenHeight() - headerBar.gameObject.bottom(), UIKit.GetCanvas("Canvas").transform);
            newPanel.name = "8766";
        }

        newPanel.color = new Color(0, 0, 0, 0.6f);
        newPanel.transform.SetSiblingIndex(1);

        // Same wiring as the list panels, but with an organism table whose view is named "910"
        // instead of "610".
        GameObject tableObject = new GameObject("OrganismTable", new Type[] { typeof(OrganismTableViewController) });
        tableObject.GetComponent<OrganismTableViewController>().organism = organism;
        tableObject.GetComponent<OrganismTableViewController>().SetupTableView(0, 0, newPanel.gameObject.width(), newPanel.gameObject.height());
        tableObject.GetComponent<OrganismTableViewController>().tableViewDelegate = this;
        tableObject.GetComponent<OrganismTableViewController>().tableView.name = "910";
        tableObject.GetComponent<OrganismTableViewController>().tableView.transform.SetParent(newPanel.transform);
        UIKit.setToCGRect(new CGRect(0, 0, newPanel.gameObject.width(), newPanel.gameObject.height()), tableObject.GetComponent<OrganismTableViewController>().tableView.transform);

        // The slide target follows the start side chosen above: the right slot ends at ScreenWidth
        // minus the panel width, the left slot at 0.
        StartCoroutine(UIKit.animateWithDurationAnimations(0.3f, () => {
            if (organism.terrainType() == GNOrganismTerrainType.GNOrganismTerrainTypeSea)
            {
                StartCoroutine(UIKit.animateLeft(GNConstants.ScreenWidth() - newPanel.gameObject.width(), 0.3f, newPanel.gameObject.transform));
            }
            else
            {
                StartCoroutine(UIKit.animateLeft(0, 0.3f, newPanel.gameObject.transform));
            }
        }));
    }

    /// <summary>
    /// Removes the left info panel and rebuilds the sea list in its place;
    /// hideRightOrganismInfoPanel does the same on the right with the land list.
    /// </summary>
    public void hideLeftOrganismInfoPanel()
    {
        hideLeftInfoPanel();
        addLeftBiospherePanel();
    }

    public void hideRightOrganismInfoPanel()
    {
        hideRightInfoPanel();
        addRightBiospherePanel();
    }

}
