/*
 * A scriptable asset that holds a difficulty number and spawn groups. Each group pairs an object
 * pool with spawn points, a random-position flag and a delay in seconds before the next spawn.
 */
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu (fileName = "Spawn", menuName = "SpawnBP")]
public class SpawnBlueprint : ScriptableObject
{
    public int dificuldade;
    [Header("Spawn Groups")]
    public List<SpawnGroup> grupos;

    [System.Serializable]
    //Grupo de Spawn
    public class SpawnGroup
    {
        [Header("Agente que sera spawnado")]
        public ObjPool sourcePool;
        [Header("Define se a posição sera aleatoria")]
        public bool randomSpawns;
        [Header ("Posições")]
        public List<GameObject> pontos;

        [Header("Delay")]
        //Delay para o próximo spawn em Segundos
        public float delay;

    }

}
