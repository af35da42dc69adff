using UnityEngine;

/// <summary>
/// Flyer enemy; Spawner sets its level before activating it.
/// </summary>
public class Enemy_Flyer : MonoBehaviour
{
    public enum FLevel { Level1, Level2, Level3 }

    public FLevel level;
}
