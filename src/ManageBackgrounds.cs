using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On a screen background: the objects that SceneManager shows and hides with it.
/// </summary>
public class ManageBackgrounds : MonoBehaviour {

	public List<GameObject> relatedGameObjects = new List<GameObject>();
}
