using UnityEngine;

/// <summary>
/// Gameplay share popup, closed by ScreenHandlerGameplay's back key. Nothing in the game opens it
/// yet, so it holds no behaviour.
/// </summary>
public class ShareScreen : MonoBehaviour
{
}
