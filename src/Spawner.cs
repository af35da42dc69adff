using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs one wave at a time: a new wave only starts once no object tagged Enemy remains and the
/// previous wave coroutine has finished.
/// </summary>
public class Spawner : MonoBehaviour
{
    public GameObject p_bouncer;
    public GameObject p_particula;
    public GameObject p_flyer;
    public GameObject p_mine;
    public GameObject p_missile;
    public GameObject p_player;


    private List<GameObject> bouncerPool;
    private List<GameObject> minePool;
    private List<GameObject> flyerPool;
    private List<GameObject> particlePool;
    private List<GameObject> missilePool;

    public float coorX, coorY;
    GameObject[] contadorDeInimigos;
    private int inimigosNaTela;
    public int dificuldade;
    public Manager c_manager;


    private List<string> listaInimigos;


	/// <summary>
	/// Stays true from the moment a wave starts until its last enemy is spawned, so Update cannot
	/// start overlapping waves while the count is still zero between spawns.
	/// </summary>
	bool onOff;	// Variavel de controle para impedir chamarmos nossa coroutine mais de uma vez por vez.


	// Use this for initialization
	void Start () {
        // Starting at 1 makes the first wave two enemies, since the group size is dificuldade + 1.
        dificuldade = 1;

        // Criando uma lista a partir da biblioteca "System.Collections.Generic"
        // para armazenar os nossos objetos que virão a ser instanciados na nossa cena.
        // A estruturação de listas do tipo "List" necessita que especifiquemos o tipo
        // de dados que essa lista irá armazenar. 
        bouncerPool = new List<GameObject>();
        minePool = new List<GameObject>();
        flyerPool = new List<GameObject>();
        particlePool = new List<GameObject>();
        missilePool = new List<GameObject>();




    }
	
	// Update is called once per frame
	void Update (){

        // guardando a quantidade de inimigos na tela em uma variável
        // para nos auxiliar posteriormente a detectar quando os inimigos
        // acabaram, para então iniciarmos nosso próximo ciclo de spawn
        contadorDeInimigos = GameObject.FindGameObjectsWithTag("Enemy");
        // FindGameObjectsWithTag only returns active objects, so pooled enemies that were disabled
        // do not count toward the total.
        inimigosNaTela = contadorDeInimigos.Length;


        // The first spawn is half a second away, so the enemy count stays zero for a while; onOff
        // is what keeps this branch from firing again every frame.
        if (inimigosNaTela == 0 && onOff == false)
        {
            onOff = true;
            //Chama a corotina
            StartCoroutine(ListEnemies());
        }
    }


    IEnumerator ListEnemies()
	{
        listaInimigos = new List<string>();

        // The group grows by one each wave: difficulty 1 gives 2 enemies, difficulty 5 gives 6.
        int groupSize = dificuldade + 1;
        for (int a = 0; a < groupSize; a++)
		{
            // Random.Range with ints excludes the upper bound, so this yields 1 to 100; the three
            // bands below cover 33, 33 and 34 values, each pick adding exactly one enemy.
            int randomNumber = Random.Range(1, 101);
            if (randomNumber > 0 && randomNumber < 34)
            {
                listaInimigos.Add("Bouncer");
            }
            if (randomNumber > 33 && randomNumber < 67)
            {
                listaInimigos.Add("Mine");
            }
            if (randomNumber > 66 && randomNumber < 101)
            {
                listaInimigos.Add("Flyer");
            }
        }

		// Utilizando o loop para spawnar todos os inimigos selecionados pela corotina
		for(int i = 0; i < listaInimigos.Count;i++)
		{
			// The wait comes before each spawn, so the whole wave takes 0.5 s times the group size
			// to appear.
			yield return new WaitForSeconds(0.5f);
			SpawnEnemy(listaInimigos[i]);

		}
        // Difficulty rises only after every enemy of the wave is spawned, so every enemy in a wave
        // shares the same level tier.
        dificuldade++;
        // Integer division makes speed step up every second wave: difficulty 2 and 3 give 5,
        // difficulty 4 gives 6.
        c_manager.speed = 4 + dificuldade/2;
		// Clearing the flag last lets Update start the next wave only once this one has been fully
		// spawned.
		onOff = false;
	}



	// Criamos uma função para spawnar nossos inimigos utilizando as funções SpawnBalls, SpawnMines e SpawnFlyers.
	// Essa função irá sortear a posição inicial dos inimigos.
	void SpawnEnemy(string call)
	{
		// O parametro "call" nos dirá qual prefab será spawnado naquele ciclo.
		if(call == "Bouncer")
		{
			// Escolhemos um ponto inicial aleatório.
			Randomizar_Ball();
            // Igualamos a posição deste modelo a posição inicial sorteada pela
            // função "Random.Range".
            transform.position = new Vector3(coorX, coorY,1);


			// dificuldades 1 a 4 são sorteadas com o nível 1 de inimigos do tipo bouncer
            // a partir da 5ª dificuldade, passamos a sortear inimigos com o nível 1 e/ou 2.
			if(dificuldade < 5)
			{
				// Below difficulty 5 bouncers are always level 1; from 5 on, level 1 or 2 is drawn
				// at random.
				SpawnBalls(1);
			}
			else
			{
				SpawnBalls(2);
			}
		}
		if(call == "Mine")
		{
			Randomizar_Mine();
            // Igualamos a posição deste modelo a posição inicial sorteada pela
            // função "Random.Range".
            transform.position = new Vector3(coorX, coorY,1);

			// The pooled mine takes this spawner's position, so transform.position has to be set
			// before the call.
			SpawnMines();
		}
		if(call == "Flyer")
		{
			Randomizar_Fly();
            // Igualamos a posição deste modelo a posição inicial sorteada pela
            // função "Random.Range".
            transform.position = new Vector3(coorX, coorY,1);

			// dificuldades 1 a 4 são sorteadas com o nível 1 de inimigos do tipo flyer,
			// dificuldades 5 a 7 com o nível 1 e/ou 2, e a partir da 8ª dificuldade
			// em diante todos os tipos de nível são sorteados (nível 1, 2 e/ou 3)
			if(dificuldade < 5)
			{
				SpawnFlyers(1);
			}
			else if(dificuldade > 4 && dificuldade < 8)
			{
				// The lower bound is redundant after the first branch; the band covers
				// difficulties 5, 6 and 7.
				SpawnFlyers(2);
			}
			else
			{
				SpawnFlyers(3);
			}
		}
	}




    /// <summary>
    /// Pool growth: each new clone starts inactive so the spawn loop that follows finds it free and
    /// sets it up before activating it.
    /// </summary>
    void CreateBall()
    {
        // Clonamos o nosso prefab "modelo do inimigo",
        // armazenando-o em uma variável GameObject.
        GameObject aux = Instantiate(p_bouncer);
        // Desabilitamos o objeto para evitar que interfira 
        // em nossas outras mecânicas.
        aux.SetActive(false);
        // Adicionamos o prefab clonado para a lista de objetos que pode handalhar.
        //               Ao nome da lista, chame Add( UMA NOVA VAR DO TIPO GAMEOBJECT )
        //                          Se não tiver na lista, ele insere
        //                          aux já foi declarado com o valor de clone do spawner
        bouncerPool.Add(aux);
        // GameObject.Find runs on every creation and depends on an active object named Manager
        // being present in the scene.
        aux.transform.SetParent(GameObject.Find("Manager").transform);
    }
    void CreateMines()
    {
        // Clonamos o nosso prefab "modelo do inimigo",
        // armazenando-o em uma variável GameObject.
        GameObject aux = Instantiate(p_mine);
        // Desabilitamos o objeto para evitar que interfira 
        // em nossas outras mecânicas.
        aux.SetActive(false);
        // Adicionamos o prefab clonado para a lista de objetos que pode handalhar.
        //               Ao nome da lista, chame Add( UMA NOVA VAR DO TIPO GAMEOBJECT )
        //                          Se não tiver na lista, ele insere
        //                          aux já foi declarado com o valor de clone do spawner
        minePool.Add(aux);
        aux.transform.SetParent(GameObject.Find("Manager").transform);
    }
    void CreateFlyers()
    {
        // Clonamos o nosso prefab "modelo do inimigo",
        // armazenando-o em uma variável GameObject.
        GameObject aux = Instantiate(p_flyer);
        // Desabilitamos o objeto para evitar que interfira 
        // em nossas outras mecânicas.
        aux.SetActive(false);
        // Adicionamos o prefab clonado para a lista de objetos que pode handalhar.
        //               Ao nome da lista, chame Add( UMA NOVA VAR DO TIPO GAMEOBJECT )
        //                          Se não tiver na lista, ele insere
        //                          aux já foi declarado com o valor de clone do spawner
        flyerPool.Add(aux);
        aux.transform.SetParent(GameObject.Find("Manager").transform);
    }
    void CreateDeathParticles()
    {
        // Clonamos o nosso prefab de partículas,
        // armazenando-o em uma variável GameObject.
        GameObject aux = Instantiate(p_particula);
        // Desabilitamos o objeto para evitar que interfira 
        // em nossas outras mecânicas.
        aux.SetActive(false);
        // Adicionamos o prefab clonado para a lista de objetos que pode handalhar.
        //               Ao nome da lista, chame Add( UMA NOVA VAR DO TIPO GAMEOBJECT )
        //                          Se não tiver na lista, ele insere
        //                          aux já foi declarado com o valor de clone do spawner
        particlePool.Add(aux);
        aux.transform.SetParent(GameObject.Find("Manager").transform);
    }
    void CreateMissile()
    {
        // Clonamos o nosso prefab de míssil,
        // armazenando-o em uma variável GameObject.
        GameObject aux = Instantiate(p_missile);
        // Desabilitamos o objeto para evitar que interfira 
        // em nossas outras mecânicas.
        aux.SetActive(false);
        // Adicionamos o prefab clonado para a lista de objetos que pode handalhar.
        //               Ao nome da lista, chame Add( UMA NOVA VAR DO TIPO GAMEOBJECT )
        //                          Se não tiver na lista, ele insere
        //                          aux já foi declarado com o valor de clone do spawner
        missilePool.Add(aux);
        aux.transform.SetParent(GameObject.Find("Manager").transform);
    }
    /// <summary>
    /// Takes the first inactive bouncer; if none is free one is created and the method runs again,
    /// and that second pass always finds the new inactive clone.
    /// </summary>
    public void SpawnBalls(int level)
    {
        bool keepGoing = true;

        // Aqui usamos o comando for, para percorrer nossa lista criada
        // durante o CreateBall().
        for (int i = 0; i < bouncerPool.Count; i++)
        {
            // Se o modelo do inimigo estiver desabilitado na cena..
            if (bouncerPool[i].activeInHierarchy == false)
            {
                // Position and level are set while the object is still inactive, so its OnEnable
                // logic sees the final values.
                bouncerPool[i].transform.position = transform.position;
                if (level == 1)
                {
                    bouncerPool[i].GetComponent<Enemy_Bouncer>().level = Enemy_Bouncer.BLevel.Level1;
                }
                if (level == 2)
                {
                    // Int Range excludes 3, giving level 1 or 2 with even odds.
                    int randomLevel = Random.Range(1, 3);
                    if (randomLevel == 1)
                    {
                        bouncerPool[i].GetComponent<Enemy_Bouncer>().level = Enemy_Bouncer.BLevel.Level1;
                    }
                    if (randomLevel == 2)
                    {
                        bouncerPool[i].GetComponent<Enemy_Bouncer>().level = Enemy_Bouncer.BLevel.Level2;
                    }
                }
                bouncerPool[i].SetActive(true);
                keepGoing = false;
                break;
            }
        }
        // keepGoing only stays true when every pooled bouncer is active.
        if (keepGoing)
        {
            CreateBall();
            SpawnBalls(level);
        }
    }
    /// <summary>
    /// Same find-or-grow pattern as SpawnBalls, without a level.
    /// </summary>
    public void SpawnMines()
    {
        bool keepGoing = true;

        // Aqui usamos o comando for, para percorrer nossa lista criada
        // durante o CreateMines().
        for (int i = 0; i < minePool.Count; i++)
        {
            // Se o modelo do inimigo estiver desabilitado na cena..
            if (minePool[i].activeInHierarchy == false)
            {
                minePool[i].transform.position = transform.position;
                minePool[i].SetActive(true);
                keepGoing = false;
                break;
            }
        }
        if (keepGoing)
        {
            CreateMines();
            SpawnMines();
        }
    }
    /// <summary>
    /// Level 1 is fixed, 2 picks between levels 1 and 2, 3 picks among all three, each with even
    /// odds.
    /// </summary>
    public void SpawnFlyers(int level)
    {
        bool keepGoing = true;

        // Aqui usamos o comando for, para percorrer nossa lista criada
        // durante o CreateFlyers().
        for (int i = 0; i < flyerPool.Count; i++)
        {
            // Se o modelo do inimigo estiver desabilitado na cena..
            if (flyerPool[i].activeInHierarchy == false)
            {
                flyerPool[i].transform.position = transform.position;
                if (level == 1)
                {
                    flyerPool[i].GetComponent<Enemy_Flyer>().level = Enemy_Flyer.FLevel.Level1;
                }
                if (level == 2)
                {
                    int randomLevel = Random.Range(1, 3);
                    if (randomLevel == 1)
                    {
                        flyerPool[i].GetComponent<Enemy_Flyer>().level = Enemy_Flyer.FLevel.Level1;
                    }
                    if (randomLevel == 2)
                    {
                        flyerPool[i].GetComponent<Enemy_Flyer>().level = Enemy_Flyer.FLevel.Level2;
                    }
                }
                if (level == 3)
                {
                    // Range(1, 4) yields 1, 2 or 3.
                    int randomLevel = Random.Range(1, 4);
                    if (randomLevel == 1)
                    {
                        flyerPool[i].GetComponent<Enemy_Flyer>().level = Enemy_Flyer.FLevel.Level1;
                    }
                    if (randomLevel == 2)
                    {
                        flyerPool[i].GetComponent<Enemy_Flyer>().level = Enemy_Flyer.FLevel.Level2;
                    }
                    if (randomLevel == 3)
                    {
                        flyerPool[i].GetComponent<Enemy_Flyer>().level = Enemy_Flyer.FLevel.Level3;
                    }
                }
                flyerPool[i].SetActive(true);
                keepGoing = false;
                break;
            }
        }
        if (keepGoing)
        {
            CreateFlyers();
            SpawnFlyers(level);
        }
    }
    /// <summary>
    /// Death particles are pooled like enemies; z is forced to 1 to match the depth the enemies
    /// use.
    /// </summary>
    public void SpawnDeathParticles(Vector2 coor)
    {
        bool keepGoing = true;

        // Aqui usamos o comando for, para percorrer nossa lista criada
        // durante o CreateDeathParticles().
        for (int i = 0; i < particlePool.Count; i++)
        {
            // Se o objeto estiver desabilitado na cena..
            if (particlePool[i].activeInHierarchy == false)
            {
                particlePool[i].transform.position = new Vector3(coor.x, coor.y, 1);
                particlePool[i].SetActive(true);
                keepGoing = false;
                break;
            }
        }
        if (keepGoing)
        {
            CreateDeathParticles();
            SpawnDeathParticles(coor);
        }
    }
    /// <summary>
    /// Rotation is applied before activation so the missile starts out facing rot.
    /// </summary>
    public void SpawnMissile(Vector2 coor, Quaternion rot)
    {
        bool keepGoing = true;

        // Aqui usamos o comando for, para percorrer nossa lista criada
        // durante o CreateMissile().
        for (int i = 0; i < missilePool.Count; i++)
        {
            // Se o objeto estiver desabilitado na cena..
            if (missilePool[i].activeInHierarchy == false)
            {
                missilePool[i].transform.position = new Vector3(coor.x, coor.y, 1);
                missilePool[i].transform.rotation = rot;
                missilePool[i].SetActive(true);
                keepGoing = false;
                break;
            }
        }
        if (keepGoing)
        {
            CreateMissile();
            SpawnMissile(coor, rot);
        }
    }


    // Função para randomizarmos o ponto inicial do spawn.
    void Randomizar_Ball()

    {
        // Int Range excludes 3, so the side is left or right with even odds.
        int lado = Random.Range(1, 3);

        if (lado == 1)
        {
            // An x of ±10.5 is a spawn point at the left or right edge; y runs from 0 up to 4.51.
            coorX = -10.5f;
            coorY = Random.Range(0f, 4.51f);
        }
        if (lado == 2)
        {
            coorX = 10.5f;
            coorY = Random.Range(0f, 4.51f);
        }
    }
    void Randomizar_Mine()
    {
        // Mines drop in from the top at a fixed y of 5.5, with x drawn from -5 to 5.
        coorX = Random.Range(-5f, 5f);
        coorY = 5.5f;
    }
    void Randomizar_Fly()
    {
        int lado = Random.Range(1, 3);

        if (lado == 1)
        {
            // Flyers use x ±10 and a lower y ceiling than bouncers.
            coorX = -10f;
            coorY = Random.Range(0f, 3.31f);
        }

        if (lado == 2)
        {
            coorX = 10f;
            coorY = Random.Range(0f, 3.31f);
        }
}
}	
