using UnityEngine;

/// <summary>
/// Enabled while the game is paused; no item is used meanwhile.
/// </summary>
[System.Serializable]
public class GamePauseScript : MonoBehaviour {
}
