/*
 * On enable, waits 0.3 s, then turns on the trigger module and lets Update pull live particles
 * toward the Player-tagged object. Each particle entering the player's collider adds one life and
 * scoreMulti points on the Manager; once no particles remain, the object deactivates itself and
 * its trigger.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class particleAttractorSpherical : MonoBehaviour
{
    ParticleSystem ps;
    ParticleSystem.Particle[] m_Particles;
    public Transform target;
    GameObject player;
    public float speed = 5f;
    int numParticlesAlive;
    public bool canMove;
    public List<ParticleSystem.Particle> enter = new List<ParticleSystem.Particle>();
    public Manager c_manager;

    void Start()
    {
        player = GameObject.FindWithTag("Player");
        target = player.transform;
        c_manager = FindObjectOfType<Manager>();
        ps = GetComponent<ParticleSystem>();

        // Trigger slot 0 is the player's 2D collider, so OnParticleTrigger fires when particles
        // reach the player.
        ps.trigger.SetCollider(0, player.GetComponent<Collider2D>());
    }
    private void OnEnable()
    {
        StartCoroutine(DelayedMove());
    }


    void Update()
    {
        m_Particles = new ParticleSystem.Particle[ps.main.maxParticles];
        numParticlesAlive = ps.GetParticles(m_Particles);

        float step = speed * Time.deltaTime;

        if (canMove)
        {
            for (int i = 0; i < numParticlesAlive; i++)
            {
                m_Particles[i].velocity = Vector3.zero;
                // With speed 5 and a 0.02 s frame, step is 0.1, so each particle moves a tenth of
                // the way along a spherical path to the target per frame.
                m_Particles[i].position = Vector3.SlerpUnclamped(m_Particles[i].position, target.position, step);
            }
        }

        ps.SetParticles(m_Particles, numParticlesAlive);
        // Switching the trigger off here keeps it off after the next enable until DelayedMove's
        // delay ends.
        if(!ps.IsAlive())
        {
            canMove = false;
            gameObject.SetActive(false);
            var ptrig = ps.trigger;
            ptrig.enabled = false;
        }
    }
    IEnumerator DelayedMove()
    {
        yield return new WaitForSeconds(0.3f);
        var ptrig = ps.trigger;
        ptrig.enabled = true;
        canMove = true;
    }
    void OnParticleTrigger()
    {
        int numEnter = ps.GetTriggerParticles(ParticleSystemTriggerEventType.Enter, enter);

        // iterate
        for (int i = 0; i < numEnter; i++)
        {
            c_manager.playerLife++;
            c_manager.score += c_manager.scoreMulti;
        }
    }
}
