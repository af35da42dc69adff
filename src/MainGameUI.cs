/*
 * Runs the in-game HUD and the pause, death and continue flow. Each frame it copies the Manager's
 * score, multiplier and life into the text and the two fill bars, and shows the continue button
 * once the ad component reports a reward. Pause and death freeze play by setting Time.timeScale to
 * 0 and pausing the "TrackPlayer" audio source. Continue and unpausing set it back to 1. Start
 * must run before Update, because Update reads the Manager it finds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using TMPro;

public class MainGameUI : MonoBehaviour
{
    #region Variaveis

    //Referncias
    [Header("Referencias")]
    Manager c_manager;
    public AdmobCode c_adManager;
    public DreamLo c_lb;

    [Header("Textos")]
    public TMP_Text liveScoreTxt;
    public TMP_Text endScoreTxt;
    bool isPaused;
    bool interruptor;

    //Objetos
    [Header("Objetos")]
    public GameObject pauseScreen;
    public GameObject deathScreen;
    public GameObject continueButton;
    public GameObject videoButton;
    public GameObject noAdsButton;
    public GameObject liveGameUI;

    //Variaveis da barrinha
    [Header("Barra de Vida")]
    public Transform barra1;
    public Transform barra2;

    [Header("HighScore")]
    public InputField input;

    #endregion

    // Start is called before the first frame update
    void Start()
    {
        //Chamar o Manager, Gameobject sendo Droplet
        c_manager = FindObjectOfType<Manager>();
        // This overwrites any Inspector value with the component on the object named "AdManager",
        // so a reference assigned in the Inspector is ignored.
        c_adManager = GameObject.Find("AdManager").GetComponent<AdmobCode>();

        //Reset Variaveis do AdManager
        c_adManager.rewardGiven = false;

        // Arms a one-shot latch, so Update turns on the continue button only the first time
        // rewardGiven is seen true.
        interruptor = true;

        //Set do timescale
        Time.timeScale = 1f;
    }

    // Update is called once per frame
    void Update()
    {
        liveScoreTxt.text = c_manager.score + " x" + c_manager.scoreMulti;

        if (endScoreTxt)
        endScoreTxt.text = "Score: " + c_manager.score;

        //Logica das barras
        barra1.GetComponent<Image>().fillAmount = c_manager.playerLife/100;
        barra2.GetComponent<Image>().fillAmount = c_manager.playerLife/100;

        //Recompensa
        if(c_adManager != null)
        if (c_adManager.rewardGiven && interruptor == true)
        {
            
            continueButton.SetActive(true);
            interruptor = false;

        }
    }
#region Metodos em gerais UI
    //Tela da morte
    public void DeathScreen()
    {
        // Time-scaled movement stops, but Update keeps running, so the score text and bars still
        // refresh behind the death screen.
        Time.timeScale = 0f;
        deathScreen.SetActive(true);
        liveGameUI.SetActive(false);

        //Music
        AudioSource s = GameObject.Find("TrackPlayer").GetComponent<AudioSource>();
        s.Pause();

        //Check de Ads
        if (c_adManager.rewardGiven)
        {
            // A reward was already given, so the no-ads button is hidden for this death.
            noAdsButton.SetActive(false);
        }
    }

    //Check de Ads
    public void AdsCheck()
    {
        Debug.Log("AD = " + PlayerPrefs.GetInt("NoAds"));

        // A stored NoAds of 1 counts the player as rewarded, so the next Update shows the continue
        // button without an ad.
        if (PlayerPrefs.GetInt("NoAds") == 1) 
        {

            videoButton.SetActive(false);
            noAdsButton.SetActive(false);
            c_adManager.rewardGiven = true;

        }
    }

    //Pausar o jogo
    public void PauseGame()
    {
        
        // One button both pauses and resumes. The resume branch leaves the music paused, and
        // UnpauseMusic has to resume it.
        isPaused = !isPaused;
        //Panel Toggle
        if (isPaused == false)
        {
            Time.timeScale = 1f;
            pauseScreen.SetActive(false);
            liveGameUI.SetActive(true);
        }
        else if(isPaused == true)
        {

            Time.timeScale = 0f;
            pauseScreen.SetActive(true);
            liveGameUI.SetActive(false);

            //Music
            AudioSource s = GameObject.Find("TrackPlayer").GetComponent<AudioSource>();
            s.Pause();

            //Anuncio
            if (PlayerPrefs.GetInt("NoAds") == 0)
            c_adManager.ShowInterstitial();

        }

    }

    //Resetar o jogo
    public void ResetFromPause()
    {

        // Time.timeScale is not reset here. The reloaded scene's Start sets it back to 1.
        isPaused = false;
        pauseScreen.SetActive(false);
        deathScreen.SetActive(false);
        liveGameUI.SetActive(true);
        SceneManager.LoadScene("MainGame");

    }

    //Menu Principal
    public void BackToMain()
    {

        SceneManager.LoadScene("Menu");

    }

    public void SubmitHS()
    {
        c_lb.AddScore(input.text, c_manager.score);
    }

    //Assistir video recompensa
    public void WatchVideo()
    {

        // Hiding the button stops a second request for the same death.
        c_adManager.ShowRewarded();

        videoButton.SetActive(false);
    }

    //Continuar depois de Video
    public void Continue()
    {

        //reset variaveis

        c_manager.playerLife = 100;
        // Life and the dead flag are both reset, so play resumes as if no death happened.
        c_manager.dead = false;
        continueButton.SetActive(false);
        deathScreen.SetActive(false);
        liveGameUI.SetActive(true);
        Time.timeScale = 1f;

    }

    public void PlayclickSound()
    {
        FindObjectOfType<AudioManager>().Play("Click");
    }

    public void UnpauseMusic()
    {
        // The track is looked up by name on each call.
        AudioSource Track = GameObject.Find("TrackPlayer").GetComponent<AudioSource>();
        // Resumes a paused track once; one that is stopped or has no clip stays silent.
        Track.UnPause();
    }

    #endregion
}
