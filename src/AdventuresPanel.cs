using UnityEngine;

public class AdventuresPanel : MonoBehaviour 
{
    /// <summary>
    /// The title label.
    /// </summary>
	public UILabel titleLabel;
	/// <summary>
	/// The heading label.
	/// </summary>
	public UILabel headingLabel;
    /// <summary>
    /// The description label.
    /// </summary>
	public UILabel descriptionLabel;
	/// <summary>
	/// The stars.
	/// </summary>
	public UISprite[] stars;
	/// <summary>
	/// The restart button.
	/// </summary>
	public UIButton restartButton;
	/// <summary>
	/// The home button.
	/// </summary>
	public UIButton homeButton;
	/// <summary>
	/// The play button.
	/// </summary>
	public UIButton playButton;
	
    /// <summary>
    /// Start this instance.
    /// </summary>
	void Start () 
	{
	
	}
	/// <summary>
	/// Init the specified type, title, heading, desc and totalStars.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="title">Title.</param>
	/// <param name="heading">Heading.</param>
	/// <param name="desc">Desc.</param>
	/// <param name="totalStars">Total stars.</param>
	public void Init(Constants.AdventuresPanelType type,string title, string heading, string desc, int totalStars)
	{
		// The panel is activated before filling it so one instance serves start, failed and
		// completed screens.
		gameObject.SetActive(true);
		playButton.gameObject.SetActive(true);
		titleLabel.text = title;
		descriptionLabel.text = desc;
		if(type == Constants.AdventuresPanelType.kAdventuresPanelStart)
		{
			homeButton.gameObject.SetActive(false);
			restartButton.gameObject.SetActive(false);
			headingLabel.gameObject.SetActive(true);
			for (int i = 0; i < stars.Length; i++) 
			{
				stars[i].gameObject.SetActive(false);
			}
			headingLabel.text = heading;
		}
		else
		{
			homeButton.gameObject.SetActive(true);
			restartButton.gameObject.SetActive(true);
			if(type == Constants.AdventuresPanelType.kAdventuresPanelFailed)
			{
				playButton.gameObject.SetActive(false);
			}
			for (int i = 0; i < stars.Length; i++) 
			{
				stars[i].gameObject.SetActive(true);
			}
			headingLabel.gameObject.SetActive(false);
			// Stars past totalStars get "_Background" appended to their plain sprite name. With
			// 3 stars and totalStars 1, stars 2 and 3 change.
			for (int i = 0; i < stars.Length; i++) 
			{
				string spriteName = stars[i].spriteName.Replace("_Background", "");
				if(i+1 > totalStars)
				{
					spriteName+="_Background";
				}
				stars[i].spriteName = spriteName;
			}
		}
	}
}
