using UnityEngine;

/// <summary>
/// Marks an object as a button that GUIManager and MenuManager test by raycast and act on by name.
/// </summary>
public class GUIButton : MonoBehaviour {
}
