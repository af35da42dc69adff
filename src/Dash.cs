using UnityEngine;

/// <summary>
/// Player movement driven by Swipe: one dash per hit, and a steady slide while the finger is held.
/// </summary>
public class Dash : MonoBehaviour
{
    public bool dashAllow = true;
    public float dashDistance = 4f;
    public float moveSpeed = 5f;

    //Lado do movimento: -1, 0 ou 1
    int side;

    public void DashPlayer(Vector2 delta)
    {
        if (!dashAllow)
            return;

        transform.position = transform.position + (Vector3)(delta.normalized * dashDistance);
        dashAllow = false;
    }

    public void Move(int dir)
    {
        side = dir;
    }

    public void ReleaseCheck()
    {
        side = 0;
    }

    void Update()
    {
        transform.position = transform.position + new Vector3(side * moveSpeed * Time.deltaTime, 0, 0);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        //Inimigo atingido: morre e volta pro pool
        if (collision.gameObject.tag == "Enemy")
        {
            FindObjectOfType<AudioManager>().Play("Hit");
            dashAllow = true;
            FindObjectOfType<Spawner>().SpawnDeathParticles(collision.transform.position);
            collision.gameObject.SetActive(false);
        }
    }
}
