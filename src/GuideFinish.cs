using UnityEngine;

/// <summary>
/// Start and Update are empty, so this component adds no behavior of its own.
/// </summary>
public class GuideFinish : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
