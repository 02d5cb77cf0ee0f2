using UnityEngine;

public class GameplayClickHandler : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	}
	/// <summary>
	/// Attacks the clicked.
	/// </summary>
	public void AttackClicked()
	{
		// Attack and pause need the game started and interaction allowed; pausing is what turns
		// interaction off.
		if(GameController.SharedController().CanInteract && GameController.SharedController().HasGameStarted)
			GameController.SharedController().player.Attack();
	}
	/// <summary>
	/// Pauses the clicked.
	/// </summary>
	public void PauseClicked()
	{
		if(GameController.SharedController().CanInteract && GameController.SharedController().HasGameStarted)
			GameController.SharedController().PauseGame(true);
	}
	/// <summary>
	/// Homes the clicked.
	/// </summary>
	public void HomeClicked()
	{
		GameController.SharedController().HomePressed();
	}
	/// <summary>
	/// Restarts the clicked.
	/// </summary>
	public void RestartClicked()
	{
		GameController.SharedController().RestartPressed();
	}
	/// <summary>
	/// Resumes the clicked.
	/// </summary>
	public void ResumeClicked()
	{
		// Resume is the inverse check: allowed only while interaction is off, that is, while
		// paused.
		if(!GameController.SharedController().CanInteract && GameController.SharedController().HasGameStarted)
			GameController.SharedController().PauseGame(false);
	}
	/// <summary>
	/// Adventureses the play clicked.
	/// </summary>
	public void AdventuresPlayClicked()
	{
		GameController.SharedController().AdventuresPlayClicked();
	}
	/// <summary>
	/// Upgradeses the clicked.
	/// </summary>
	public void UpgradesClicked()
	{
		GameController.SharedController().UpgradesPressed();
	}
	/// <summary>
	/// Cameras the clicked.
	/// </summary>
	public void CameraClicked()
	{
		// Needs a KTCamera component on the main camera.
		Camera.main.GetComponent<KTCamera>().SwitchCamera();
	}
}
