/*
 * Runs one round of the tile game. It spawns tiles in random columns and moves this object upward,
 * at a speed that grows every three seconds, once a tile press sets the static Started flag. When
 * the static Death flag is set, it stops the music, shows the death canvas and records the best
 * score. The statics Started, Death, ScoreNumber and TheCounter are shared with the tile scripts
 * and survive scene reloads, so Start resets all of them except TheCounter.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainControlScript : MonoBehaviour
{
    private float NextSpawnHeight;
    public GameObject TheTiles;
    public float[] WhereSpawnXTiles;
    public GameObject TheMainUICanvas;
    public static bool Started = false;
    public static bool Death = false;
    private float SpeedToTheTop = 7.2f;
    private float KeysPozY = -192.96f;
    private int LastPosition;
    private int Position;
    public Text InGameScore;
    public static int ScoreNumber = 0;
    public GameObject StartTextWhichDisapears;
    public Text DeadCanvasScore;
    public Text DeadCanvasBestScore;
    public GameObject DeadCanvas;
    public GameObject CanvasWhilePlaying;
    private bool DeathSoundPlayed = false;
    private bool MusicStarted = false;
    public AudioClip SoundAfterDeath;
    public GameObject MuzikosGrotuvas;
    public float StartingTimeForSong = 2;
    private bool CanShowLentele = false;
    public static float TheCounter = 1;
    public GameObject MessageBoard;
    public GameObject IsejimoMyg;
    private bool ShowIsejimoMyg = true;

    private void CreateTheTiles()
    {
        // Picks a column from 0 to 3 (the upper bound is exclusive) that differs from the previous
        // one; because Position starts at 0, the first tile never lands in column 0. Each new tile
        // sits 127.1 canvas units above the last.
        LastPosition = Position;
        while (Position == LastPosition)
            Position = Random.Range(0, 4);
        KeysPozY += 127.1f;
        var GO = Instantiate(TheTiles);
        GO.GetComponent<RectTransform>().anchoredPosition = new Vector3(WhereSpawnXTiles[Position], KeysPozY, this.transform.position.z);
        GO.transform.SetParent(TheMainUICanvas.transform, false);
    }

    public void MessageButtonAction()
    {
    }

    void Start()
    {
        if (CanShowLentele)
        {
            MessageBoard.SetActive(true);
            if (!ShowIsejimoMyg)
                IsejimoMyg.SetActive(false);
        }
        else
            MessageBoard.SetActive(false);

        AdsManager.Instance.Initialize(AdsProvider.UnityAds);
        Started = false;
        DeadCanvas.SetActive(false);
        ScoreNumber = 0;
        Death = false;
        // Five tiles exist before play starts, the first at y -65.86 (-192.96 + 127.1).
        for (var i = 1; i < 6; i++)
        {
            CreateTheTiles();
        }
    }

    void Greitekzirge()
    {
        // Starting from 7.2, about 39 steps of 0.2 reach 15; once the value reaches or passes 15,
        // the next call sets it to exactly 15.
        if (SpeedToTheTop >= 15)
            SpeedToTheTop = 15;
        else
            SpeedToTheTop += 0.2f;
    }

    public void MessageCanvasExit()
    {
        MessageBoard.SetActive(false);
    }

    private void Activatecanvas()
    {
        DeadCanvas.SetActive(true);
    }

    public void StartOver()
    {
        // Statics survive the reload, so TheCounter counts restarts: it starts at 1, the first
        // restart makes it 2 and shows an ad if one is ready, then resets it to 0, so later ads
        // come every second restart.
        SceneManager.LoadScene(0);
        TheCounter++;
        if (TheCounter >= 2f && AdsManager.Instance.IsVideoAdReady())
        {
            AdsManager.Instance.ShowVideoAd();
            TheCounter = 0f;
        }
    }

    void Update()
    {
        InGameScore.text = string.Empty + ScoreNumber;
        if (Death)
        {
            TheMainUICanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;
            // Runs every frame while dead, so the canvas is scheduled again each frame;
            // DeathSoundPlayed makes the sound play once.
            Invoke("Activatecanvas", 1f);
            CanvasWhilePlaying.SetActive(false);
            if (!DeathSoundPlayed)
            {
                DeathSoundPlayed = true;
                MuzikosGrotuvas.GetComponent<AudioSource>().Stop();
                GetComponent<AudioSource>().PlayOneShot(SoundAfterDeath);
            }
            DeadCanvasScore.text = string.Empty + ScoreNumber;
            // PlayerPrefs.GetInt returns 0 when no best score is stored yet.
            if (ScoreNumber > PlayerPrefs.GetInt("best"))
                PlayerPrefs.SetInt("best", ScoreNumber);
            DeadCanvasBestScore.text = string.Empty + PlayerPrefs.GetInt("best");
        }
        // NextSpawnHeight starts at 0 and advances 2.45 per spawned tile, so one new tile appears
        // each time the main camera climbs past the next mark.
        if (Camera.main.transform.position.y > NextSpawnHeight)
        {
            NextSpawnHeight += 2.45f;
            CreateTheTiles();

        }
        // MusicStarted makes the speed-up timer and music start only once per round.
        if (Started && !MusicStarted)
        {
            MusicStarted = true;
            InvokeRepeating("Greitekzirge", 0, 3);
            MuzikosGrotuvas.GetComponent<AudioSource>().time = StartingTimeForSong;
            MuzikosGrotuvas.GetComponent<AudioSource>().Play();

        }
        if (Started == true && Death == false)
        {
            transform.Translate(Vector3.up * SpeedToTheTop * Time.deltaTime);
            StartTextWhichDisapears.SetActive(false);
        }
    }
}
