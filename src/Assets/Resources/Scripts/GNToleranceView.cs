/*
 * Builds one horizontal tolerance row at runtime. It shows a zone icon, a thin bar with a marker
 * placed by where the game's current value for that zone falls between the tolerance bounds, min
 * and max labels, and a score label. initWithFrameAndToleranceAndZone must run first: it reads the
 * value and creates every child. adjustForStatsPage later reshapes those same children and removes
 * the score label. The icon switches to a tinted white sprite when the value is out of range.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class GNToleranceView : MonoBehaviour
{
    public int zoneID;
    /// <summary>
    /// x holds the lower bound and y the upper bound; both are shown as whole numbers in the min
    /// and max labels.
    /// </summary>
    public CGPoint tolerance;
    public double currentValue;
    public Image icon;
    public Image bar;
    public Image indicator;
    public Text minLabel;
    public Text maxLabel;
    public Text resultLabel;
    
    // Unity functions ///////////////

    void Start()
    {
    }

    // Setup /////////////////////////
    
    public virtual void initWithFrameAndToleranceAndZone(CGRect frame, CGPoint inputTolerance, int inputZoneID)
    {
        UIKit.setToCGRect(frame, gameObject.transform);
        zoneID = inputZoneID;
        tolerance = inputTolerance;

        icon = UIKit.addImage(30, 10, frame.size().height - 20, frame.size().height - 20, transform);
        icon.name = "icon";
        icon.sprite = Resources.Load<Sprite>("Zone_" + zoneID);
        // Zone IDs 0 to 4 each read a different game stat. Any other ID reads the biomass ratio
        // but reuses the Zone_4 sprite, since no sprite is loaded for its own ID.
        if (zoneID == 0)
        {
            currentValue = AppDelegate.Instance.currentGame.heat();
        }
        else if (zoneID == 1)
        {
            currentValue = AppDelegate.Instance.currentGame.airPressure;
        }
        else if (zoneID == 2)
        {
            currentValue = AppDelegate.Instance.currentGame.oxygenContent;
        }
        else if (zoneID == 3)
        {
            currentValue = AppDelegate.Instance.currentGame.seaLevel();
        }
        else if (zoneID == 4)
        {
            currentValue = AppDelegate.Instance.currentGame.biomass;
        }
        else
        {
            currentValue = AppDelegate.Instance.currentGame.biomassRatioValue();
            icon.sprite = Resources.Load<Sprite>("Zone_4"); // special case
        }

        // A GNSingleToleranceView counts as out of range only below the lower bound. Every other
        // view is checked against both bounds with AWIsBetween.
        if (this is GNSingleToleranceView && currentValue < tolerance.x)
        {
            icon.sprite = Resources.Load<Sprite>("Zone_" + zoneID + "_White");
            icon.color = new Color(1, 155f/255f, 154f/255f);
        }
        else if (!(this is GNSingleToleranceView) && !AWConstants.AWIsBetween(tolerance.x, currentValue, tolerance.y))
        {
            icon.sprite = Resources.Load<Sprite>("Zone_" + zoneID + "_White");
            icon.color = new Color(1, 155f / 255f, 154f / 255f);
        }

        // The bar starts 10 past the icon and stops 40 short of the right edge. That leaves room
        // for the 30-wide score label and its 10 margin.
        bar = UIKit.addImage(icon.gameObject.right() + 10, 0, frame.size().width - icon.gameObject.right() - 20 - 40, 3, transform);
        bar.name = "bar";
        bar.sprite = Resources.Load<Sprite>("toleranceBar");
        bar.preserveAspect = false;
        bar.gameObject.setCenter(new Vector2(bar.gameObject.center().x, gameObject.height() / 2));

        indicator = UIKit.addImage(0, bar.gameObject.top() + 12, 12, 12, transform);
        indicator.name = "indicator";
        indicator.sprite = Resources.Load<Sprite>("Bio_Indicator");
        indicator.color = GNConstants.GNColorBlueGlow;
        // The marker's centre x is the bar's left edge plus position times bar width. For example,
        // 0.75 on a 200-wide bar lands 150 in.
        indicator.gameObject.setCenter(new Vector2(bar.gameObject.left() + (float)currentPosition() * bar.gameObject.width(), indicator.gameObject.center().y));
        indicator.gameObject.setTop(bar.gameObject.top() + 12);

        minLabel = UIKit.addLabel(bar.gameObject.left(), bar.gameObject.bottom(), bar.gameObject.width() / 2, 15, transform);
        minLabel.alignment = TextAnchor.MiddleLeft;
        minLabel.text = tolerance.x.ToString("N0");
        minLabel.GetComponent<LetterSpacing>().spacing = 0.5f;

        maxLabel = UIKit.addLabel(bar.gameObject.width() / 2 + bar.gameObject.left(), bar.gameObject.bottom(), bar.gameObject.width() / 2, 15, transform);
        maxLabel.alignment = TextAnchor.MiddleRight;
        maxLabel.text = tolerance.y.ToString("N0");
        maxLabel.GetComponent<LetterSpacing>().spacing = 0.5f;

        resultLabel = UIKit.addLabel(frame.size().width - 10 - 30, (frame.size().height - 30) / 2, 30, 30, transform);
        resultLabel.alignment = TextAnchor.MiddleRight;
        resultLabel.text = currentScore().ToString("N2");
        resultLabel.GetComponent<LetterSpacing>().spacing = 0;
    }

    public double currentPosition()
    {
        // Example: with tolerance (10, 30) and value 25, raw is 15 / 20 = 0.75. AWMinMax then
        // keeps the result within 0 to 1.
        double rawt = (currentValue - tolerance.x) / (tolerance.y - tolerance.x);
        double tnew = AWConstants.AWMinMax(0, rawt, 1);
        return tnew;
    }

    public double currentScore()
    {
        // The score is 1 at the midpoint of the range and falls linearly to 0 at either bound.
        // Position 0.75 gives 1 - |1.5 - 1| = 0.5.
        float tscore = 1 - Mathf.Abs((float)currentPosition() * 2 - 1);
        return tscore;
    }

    // Misc //////////////////////////

    public virtual void adjustForStatsPage()
    {
        // The icon side is 40 at most, and at least 10 less than the row height.
        float amount = Mathf.Min(40, gameObject.height() - 10);

        icon.gameObject.setWidth(amount);
        icon.gameObject.setHeight(amount);
        icon.gameObject.setCenter(new Vector2(icon.gameObject.center().x, gameObject.height() / 2));
        
        icon.gameObject.setLeft(icon.gameObject.left() - 20);

        bar.gameObject.setLeft(icon.gameObject.right() + 10);
        // The bar grows by the score label's width plus half the gap before it, taking over the
        // space freed when that label is destroyed below.
        bar.gameObject.setWidth(bar.gameObject.width() + resultLabel.gameObject.width() + (resultLabel.gameObject.left() - bar.gameObject.right()) / 2);

        minLabel.gameObject.setLeft(bar.gameObject.left());
        maxLabel.gameObject.setRight(bar.gameObject.right());

        indicator.gameObject.setCenter(new Vector2(bar.gameObject.left() + (float)currentPosition() * bar.gameObject.width(), indicator.gameObject.center().y));
        indicator.gameObject.setTop(bar.gameObject.top() + 12);

        // This must come after the bar resize above, which still reads the label's size and
        // position.
        Destroy(resultLabel.gameObject);
        minLabel.color = Color.white;
        maxLabel.color = Color.white;
        indicator.color = Color.white;
    }
}
