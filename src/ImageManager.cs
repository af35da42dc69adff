using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ImageManager : MonoBehaviour
{

    public List<Sprite> l_bgs;

    /// <summary>
    /// Survives scene loads; a second copy destroys itself.
    /// </summary>
    public static ImageManager Instance = null;

    int p;

    private void Awake()
    {
        //O Awake manage o singleton e essa classe em específico
        //Check se essa instanceof null
        if (Instance == null)
        {

            Instance = this;
            DontDestroyOnLoad(gameObject);

        }
        else if (Instance != this)
        {

            Destroy(gameObject);
            return;

        }

        // Only the surviving copy subscribes its handler.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //Scene Manager Register
    void OnSceneLoaded(Scene aScene, LoadSceneMode aMode)
    {
        // Every loaded scene must contain a BG image and a TrackPlayer audio source.
        ChangeColours(PlayerPrefs.GetInt("ColorPreset"));
        AudioSource s = GameObject.Find("TrackPlayer").GetComponent<AudioSource>();
        // Music keeps playing across scenes and only starts if stopped.
        if (!s.isPlaying)
        {
            s.Play();
        }
    }

    public void CiclePreset()
    {
        p = PlayerPrefs.GetInt("ColorPreset");
        p++;
        PlayerPrefs.SetInt("ColorPreset", p);
        // Wraps at 6: preset 5 advances to 0, so l_bgs needs at least 6 sprites.
        if (PlayerPrefs.GetInt("ColorPreset") >= 6)
        {
            PlayerPrefs.SetInt("ColorPreset", 0);
        }
        Debug.Log(PlayerPrefs.GetInt("ColorPreset"));

        ChangeColours(PlayerPrefs.GetInt("ColorPreset"));
    }


    void ChangeColours(int preset)
    {
        GameObject g = GameObject.Find("BG");

        // preset indexes l_bgs directly with no bounds check.
        g.GetComponent <UnityEngine.UI.Image>().sprite = l_bgs[preset];

    }



}
