/*
 * A horizontal bar made of a full-width track image and a bar image whose width is the object's
 * width times progress. initWithFrame must be called before setProgress or the colour setters,
 * because they use the images it creates.
 */
using UnityEngine;
using UnityEngine.UI;


public class AWProgressBar : MonoBehaviour
{
	public float progress;
	public Image bar;
	public Image track;
	public Color barColor;
	public Color trackColor;

	void Awake()
	{
		this.progress = 0f;
	}

	public void initWithFrame(float x, float y, float width, float height)
	{
		CGRect frame = new CGRect (x, y, width, height);
		UIKit.setToCGRect (frame, this.gameObject.transform);
		this.track = UIKit.addImage (0, 0, this.gameObject.width(), this.gameObject.height(), this.gameObject.transform);
		this.bar = UIKit.addImage (0, 0, this.gameObject.width()*progress, this.gameObject.height(), this.gameObject.transform);
	}

	public void setProgress(float inputProgress)
	{
		this.progress = inputProgress;
		// Progress is used as given, so 0.25 on a bar 200 wide gives a width of 50.
		this.bar.gameObject.setWidth (this.gameObject.width () * progress);
	}

	public void setBarColor(Color inputColor)
	{
		this.barColor = inputColor;
		this.bar.color = inputColor;
	}

	public void setTrackColor(Color inputColor)
	{
		this.trackColor = inputColor;
		this.track.color = inputColor;
	}
}
