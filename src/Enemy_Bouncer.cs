using UnityEngine;

/// <summary>
/// Bouncer enemy; Spawner sets its level before activating it.
/// </summary>
public class Enemy_Bouncer : MonoBehaviour
{
    public enum BLevel { Level1, Level2 }

    public BLevel level;
}
