using UnityEngine;

public class EffectsHandler : MonoBehaviour {
	/// <summary>
	/// The rain effects.
	/// </summary>
	public GameObject[] rainEffects;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{
		PlaceRain();
	}
	/// <summary>
	/// Places the rain.
	/// </summary>
	void PlaceRain()
	{
		int count = Controller.GetRainCount();
		// The counter is raised on every Start, before it is tested.
		Controller.SetRainCount();
		// Rain appears on counts 5, 10, 15 and so on; 0 is excluded by count > 1.
		if(count%5 == 0 && count> 1)
		{
			GameObject effect = rainEffects[Random.Range(0,rainEffects.Length)];
			effect.SetActive(true);
		}
	}
}
