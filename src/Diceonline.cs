using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the dice on this phone: a random face while rolling, the rolled face once stopped.
/// </summary>
public class Diceonline : MonoBehaviour
{
    public static Diceonline instance;
    public Image diceImage;
    public Sprite[] diceFaces;//faces 1 to 6

    void Awake()
    {
        instance = this;
    }

    public void RollDice()
    {
        diceImage.sprite = diceFaces[Random.Range(0, 6)];
    }

    public void StopDice(int s)
    {
        diceImage.sprite = diceFaces[s - 1];
    }
}
