using UnityEngine;

public class TutDummy : MonoBehaviour
{
    public bool Target;

    Dash c_player;
    public ObjPool xpPool;
    // Start is called before the first frame update
    void Start()
    {

        // Needs an object tagged Player with a Dash component in the scene at start.
        c_player = GameObject.FindWithTag("Player").GetComponent<Dash>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void Respawn()
    {
        // Respawns only while the tutorial is unfinished; after it ends the dummy stays hidden.
        if (PlayerPrefs.GetInt("Tut") == 0)
        {
            gameObject.SetActive(true);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        //Se Player colidir disparar o efeito coletar
        if (collision.gameObject.tag == "Player")
        {
            FindObjectOfType<AudioManager>().Play("Hit");
            // Each hit re-enables dashing so the player can keep practising.
            c_player.dashAllow = true;
            xpPool.SpawnAgent(transform.position);
            if (Target)
            {
                // Hitting the target marks the tutorial done permanently.
                PlayerPrefs.SetInt("Tut", 1);
                FindObjectOfType<TutScript>().DisableTut();
            }
            else
            {
                // Invoke is scheduled before deactivation; it still runs on the inactive object.
                Invoke("Respawn", 2);
                gameObject.SetActive(false);

            }
        }
    }
}
