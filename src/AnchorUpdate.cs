using UnityEngine;

/// <summary>
/// Has no behaviour.
/// </summary>
public class AnchorUpdate : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
}
