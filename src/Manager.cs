using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene state shared by the scripts: score, life and speed; resets the scene's pools.
/// </summary>
public class Manager : MonoBehaviour
{
    public int score;
    public int scoreMulti = 1;
    public float playerLife = 100;
    public bool dead;
    public float speed;
    public float savedSpeed;

    //Vida perdida por segundo
    public float drainRate = 2f;

    [Header("Pools da cena")]
    public List<ObjPool> pools;

    MainGameUI c_ui;

    void Awake()
    {
        // Os pools guardam objetos da cena, entao cada cena reseta os seus antes de usar.
        foreach (ObjPool pool in pools)
        {
            pool.ResetPool();
        }
    }

    void Start()
    {
        c_ui = FindObjectOfType<MainGameUI>();
    }

    void Update()
    {
        if (dead)
            return;

        playerLife -= drainRate * Time.deltaTime;
        if (playerLife <= 0)
        {
            playerLife = 0;
            dead = true;
            c_ui.DeathScreen();
        }
    }
}
