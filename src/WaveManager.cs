/*
 * Runs numbered enemy waves: Update advances the wave once spawning is done, no Enemy-tagged
 * object remains and the Tut preference is 1, and StartWave, started by name via PlayCoroutine,
 * runs random blueprints one at a time through Spawn until their difficulties sum to the wave
 * number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class WaveManager : MonoBehaviour
{
    public GameObject waveText;
    public List<SpawnBlueprint> blueprints;
    public GameObject[] contadorDeInimigos;
    int inimigosNaTela;


    int currWave;
    public bool redlight;
    public bool spawnsfinished;
    Manager c_manager;
    // Start is called before the first frame update
    void Start()
    {
        redlight = true;
        spawnsfinished = true;
        c_manager = FindObjectOfType<Manager>();
    }




    // Update is called once per frame
    void Update()
    {
        contadorDeInimigos = GameObject.FindGameObjectsWithTag("Enemy");
        inimigosNaTela = contadorDeInimigos.Length;
        // Clearing spawnsfinished first stops this from advancing again on later frames before
        // StartWave sets it back to true.
        if(spawnsfinished && inimigosNaTela == 0 && PlayerPrefs.GetInt("Tut") == 1)
        {
            spawnsfinished = false;
            NextWave();
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            NextWave();
        }
    }



    void NextWave()
    {
        currWave++;
        // Integer division applies, so wave 5 gives 4 + 5/2 = 6.
        c_manager.savedSpeed = 4 + currWave/2;
        waveText.GetComponent<TMP_Text>().text = "Wave " + currWave;
        waveText.GetComponent<DG.Tweening.DOTweenAnimation>().DOPlayById("WaveIn");
        
    }
    public void PlayCoroutine(string cr)
    {
        StartCoroutine(cr);
    }



    IEnumerator StartWave()
    {
        int totalDif = 0;
        while (totalDif != currWave)
        {
            SpawnBlueprint chozen = blueprints[Random.Range(0, blueprints.Count)];
            // A blueprint is only used if it does not push the running total past currWave; at
            // wave 3 with a total of 2, only difficulty-1 blueprints fit.
            if (chozen.dificuldade + totalDif <= currWave)
            {
                StartCoroutine(Spawn(chozen));
                // Spawn sets redlight true before its first yield and false at its end, so this
                // waits until that blueprint's groups have all spawned.
                yield return new WaitUntil(() => redlight == false);
                totalDif += chozen.dificuldade;
            }
        }
        spawnsfinished = true;
    }

 

    IEnumerator Spawn(SpawnBlueprint bp)
    {
        redlight = true;
        for (int a = 0; a < bp.grupos.Count; a++)
        {
            if (bp.grupos[a].randomSpawns)
            {
                GameObject ponto = bp.grupos[a].pontos[Random.Range(0, bp.grupos[a].pontos.Count)];
                bp.grupos[a].sourcePool.SpawnAgent(ponto.transform.position);
            }
            else
            {
                foreach (GameObject ponto in bp.grupos[a].pontos)
                {
                    bp.grupos[a].sourcePool.SpawnAgent(ponto.transform.position);
                }
            }
            yield return new WaitForSeconds(bp.grupos[a].delay);
        }
        redlight = false;
    }
}
