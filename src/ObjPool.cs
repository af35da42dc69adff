using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool stored as an asset; the list keeps scene objects, so ResetPool has to run in each scene
/// before use.
/// </summary>
[CreateAssetMenu(fileName = "Pool", menuName = "ObjPool")]
public class ObjPool : ScriptableObject
{
    [Header("The Prefab to be pooled")]
    public GameObject agent;
    [Header("Current Pool")]
    public List<GameObject> pool;
    [Header("The Pool Minimun Size")]
    public int minSize = 5;

    public void ResetPool()
    {
        pool = new List<GameObject>();
        // Prefills minSize inactive agents; a minSize of 0 or less leaves the pool empty, and it
        // then grows when needed.
        for (int i = 0; i < minSize; i++) { CreateAgent(); }
    }
    public void CreateAgent()
    {
        // Clonamos o nosso prefab "modelo do inimigo",
        // armazenando-o em uma variável GameObject.
        GameObject newAgent = Instantiate(agent);
        // Desabilitamos o objeto para evitar que interfira 
        // em nossas outras mecânicas.
        newAgent.SetActive(false);
        // Adicionamos o prefab clonado para a lista de objetos que pode handalhar.
        //               Ao nome da lista, chame Add( UMA NOVA VAR DO TIPO GAMEOBJECT )
        //                          Se não tiver na lista, ele insere
        //                          Variável precisa ser do tipo GameObject
        pool.Add(newAgent);
        // Clones are grouped under an object named after the prefab plus "Pool", created on first
        // use.
        GameObject par = GameObject.Find(agent.name + "Pool");
        if (par == null)
        {
            par = new GameObject();
            par.name = agent.name + "Pool";
        }
        newAgent.transform.SetParent(par.transform);
    }
    public GameObject GetInactiveAgent()
    {
        bool keepGoing = true;
        // Loops until some agent is inactive; each pass that finds none adds an inactive clone, so
        // the next pass returns it.
        while (true)
        {

            for (int i = 0; i < pool.Count; i++)
            {
                // Se o modelo do inimigo estiver desabilitado na cena..
                if (pool[i].activeInHierarchy == false)
                {
                    keepGoing = false;
                    // Retorna o "i" do inactive agent e sai do loop
                    return pool[i];
                }
            }
            if (keepGoing)
            {
                CreateAgent();
            }
        }
    }
    public void SpawnAgent(Vector3 pos)
    {
        GameObject agent = GetInactiveAgent();
        // Position is set before activation so the agent's OnEnable sees its spawn point.
        agent.transform.position = pos;
        agent.SetActive(true);
    }
}
