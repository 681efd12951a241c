using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A tile; pressing it scores one point, and a tile left unpressed below the view ends the round.
/// </summary>
public class ScriptForKeys : MonoBehaviour
{
    private bool DidPress;
    public GameObject taskaskurmire;
    private bool DeathReported;
    private bool Scored;
    public int IDFOrTheTiles;

    public void disablebutton()
    {
        // Scored makes each tile score at most once. Only tiles with a positive ID start the
        // round.
        if (!Scored)
        {
            if (IDFOrTheTiles > 0)
                MainControlScript.Started = true;
            MainControlScript.ScoreNumber++;
            Scored = true;
        }
        GetComponent<Button>().interactable = false;
        DidPress = true;
    }

    void Update()
    {
        if (MainControlScript.Started)
        {
            GetComponent<Image>().raycastTarget = true;
        }
        else if (IDFOrTheTiles == 0)
        {
            // While not started, only the tile with ID 0 stops taking raycasts.
            GetComponent<Image>().raycastTarget = false;
        }
        if (DidPress == false)
        {
            // A tile missed by more than 5 units below the camera sets Death; DeathReported
            // keeps this to once.
            if (taskaskurmire.transform.position.y <
                Camera.main.transform.position.y - 5.0f && !DeathReported)
            {
                MainControlScript.Death = true;
                GetComponent<Animator>().SetTrigger("Pressed");
                DeathReported = true;
            }
        }
        // Tiles are destroyed 10 units below the camera, pressed or not.
        if (taskaskurmire.transform.position.y <
                Camera.main.transform.position.y - 10.0f)
        {
            Destroy(gameObject);
        }

    }

    void Start()
    {

    }
}
