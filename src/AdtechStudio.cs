using UnityEngine;

/// <summary>
/// Has no fields, and its Start does nothing.
/// </summary>
public class AdtechStudio : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
}
