/*
 * Holds the chosen player count and an arena index across scene loads. Start keeps the first
 * instance as _gminstance and destroys later copies, and SetPlayers and GetPlayers store and read
 * the count.
 */
using UnityEngine;
using Facebook.Unity;
using UnityEngine.SceneManagement;

public class Game_Manageroffline : MonoBehaviour
{
    [SerializeField]
    int noOfPlayers = 2;
    public bool isSoundOn = true;

    static Game_Manageroffline gmInstance;

    public int arenaIndex;

    public static Game_Manageroffline _gminstance
    {
        get
        {
            return gmInstance;
        }
    }

    public bool hasSplashShown;

    void Awake()
    {
        // Moves past the last saved arena and wraps after 2: a stored 2 gives 0, and a missing key
        // reads as 0 and gives 1.
        arenaIndex =PlayerPrefs.GetInt("last_Arena");
        Debug.Log("Starting arena index : " + arenaIndex);
        arenaIndex++;
        if (arenaIndex >= 3)
        {
            arenaIndex = 0;
        }
        
    }

    // Use this for initialization
    void Start()
    {

        if (gmInstance != null && gmInstance != this)
        {
            Destroy(this.gameObject);
        }

        else
        {

            gmInstance = this;
        }
        DontDestroyOnLoad(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetPlayers(int i)
    {
        noOfPlayers = i;
        Debug.Log("Game Started for " + i + " players.");
    }

    public int GetPlayers()
    {
        return noOfPlayers;
    }

}
