/*
 * Runs the offline menu: it opens the local setup screen, tells the Game_Manageroffline singleton
 * how many players to use, and then loads scene 1. Sound and splash state are also written to that
 * singleton, and a toggle switches the quality level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Main_Menu_Manageroffline : MonoBehaviour
{

    public GameObject localSetupScreen;
    public Toggle hgToggle;

    //Sound Buttons
    public Sprite soundOn;
    public Sprite soundOff;
    //Variables
    private bool startRemovingSplash = false;
    private bool isSoundOn = true;
    public float splashFadeOutSpeed = 10;

    // Use this for initialization
    void Start()
    {
        localSetupScreen.SetActive(false);
        // Calls HGToggleListener whenever the high-quality toggle changes.
        hgToggle.onValueChanged.AddListener(HGToggleListener);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void NewGame()
    {
        localSetupScreen.SetActive(true);
    }

    /// <summary>
    /// Starts a game with one player count set, the same as the other local options.
    /// </summary>
    public void PACPU()
    {
        Game_Manageroffline._gminstance.SetPlayers(1);
        StartLocalGame();
    }


    public void Credits()
    {

    }

    public void Settings()
    {

    }

    public void Exit()
    {
        Application.Quit();
    }

    void StartLocalGame()
    {
        // Loads the scene at build index 1.
        SceneManager.LoadScene(1);
    }

    public void BackToMainScreen()
    {
        localSetupScreen.SetActive(false);
    }

    public void Local2P()
    {
        Game_Manageroffline._gminstance.SetPlayers(2);
        StartLocalGame();
    }

    public void Local3P()
    {
        Game_Manageroffline._gminstance.SetPlayers(3);
        StartLocalGame();
    }

    public void Local4P()
    {
        Game_Manageroffline._gminstance.SetPlayers(4);
        StartLocalGame();
    }

    public void ToggleSound()
    {

        isSoundOn = !isSoundOn;
        if (isSoundOn)
        {
            // Only the singleton's isSoundOn flag changes here; nothing in this menu plays sound
            // directly.
            Game_Manageroffline._gminstance.isSoundOn = true;

        }
        else if (!isSoundOn)
        {
            Game_Manageroffline._gminstance.isSoundOn = false;
        }

    }

    private void HGToggleListener(bool flag)
    {
        if (flag)
        {
            // Quality levels are indices into the project's quality list: 2 when the toggle is on,
            // 0 when it is off.
            QualitySettings.SetQualityLevel(2);
            Debug.Log("Quality Settings Changed to High " + QualitySettings.GetQualityLevel());
        }
        else if (!flag)
        {
            QualitySettings.SetQualityLevel(0);
            Debug.Log("Quality Settings Changed to Low " + QualitySettings.GetQualityLevel());
        }
    }

    void RemoveSplash()
    {
        // Records in the singleton that the splash has been shown.
        startRemovingSplash = true;
        Game_Manageroffline._gminstance.hasSplashShown = true;
    }

}
