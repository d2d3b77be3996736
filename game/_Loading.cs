using UnityEngine;

/// <summary>
/// Script of the Loading level: goes on to the game level.
/// </summary>
public class _Loading : MonoBehaviour
{
    public void Start()
    {
        Application.LoadLevel("Game");
    }
}
