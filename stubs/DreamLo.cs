// Stand-in for the dreamlo online leaderboard (a web service, not reached here): keeps the entries
// in memory, highest score first, and logs each one.
using System.Collections.Generic;
using UnityEngine;

public class DreamLo : MonoBehaviour
{
    public List<(string name, int score)> entries = new List<(string, int)>();

    public void AddScore(string playerName, int totalScore)
    {
        int i = entries.FindIndex(e => e.score < totalScore);
        entries.Insert(i < 0 ? entries.Count : i, (playerName, totalScore));
        Debug.Log("Leaderboard: " + playerName + " " + totalScore);
    }
}
