/*
 * In-game HUD controller. Forwards rage and left/right button events to the player's
 * PlayerUserControl, and hides both steering buttons the first time either one is pressed. On
 * timed levels, once time runs out, it opens the win or lose window depending on whether the tasks
 * are done.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIIngameController : MonoBehaviour {
    
    public Button rageButton;
    public Text coinsText;
    public Text scoreText;
    public GameObject fpsCounter;
    public UIIngameShop uiShop;
    public UIInfoLabel windowCollect;
    public GameObject leftButton;
    public GameObject rightButton;
    public UIIngameWin windowWin;
    public UIIngameLose windowLose;

    bool isButtonsPressed = false;
    bool isLevelEnded = false;

    PlayerUserControl playerControl;

    /// <summary>
    /// Reset is an editor callback that fills these fields by looking up objects with these exact
    /// names.
    /// </summary>
    private void Reset() {
        rageButton = GameObject.Find("RageButton").GetComponent<Button>();
        coinsText = GameObject.Find("TextRadiationCounter").GetComponent<Text>();
        scoreText = GameObject.Find("GameScoreText").GetComponent<Text>();
        fpsCounter = GameObject.Find("FramerateCounter");
    }

    void Start() {
        // The player is found by the Godzilla tag; the FPS counter is shown only in cheat mode.
        playerControl = GameObject.FindGameObjectWithTag("Godzilla").GetComponent<PlayerUserControl>();
        fpsCounter.SetActive(PritaLor.GameManager.gm.cheatMode);
    }

    void Update() {
        // Once the level's time is up, the win or lose window opens, once.
        int levelTime = LevelManager.Instance.GetCurrentLevel().levelTime;
        // A levelTime of 0 or less turns the timer off; with levelTime 60, the end triggers on the
        // first frame after 60 s since the level loaded.
        if (isLevelEnded || levelTime <= 0 || Time.timeSinceLevelLoad <= levelTime)
            return;
        isLevelEnded = true;
        if (LevelManager.Instance.IsLevelTasksDone())
            windowWin.OnInit();
        else
            windowLose.OnInit();
    }

    public void OnRageButtonClick() {
        playerControl.OnRageButtonClick();
    }

    public void OnLeftButtonUp() {
        playerControl.OnLeftButtonUp();
    }

    public void OnLeftButtonDown() {
        playerControl.OnLeftButtonDown();
        if (!isButtonsPressed) SendButtonsToFade();
    }

    public void OnRightButtonUp() {
        playerControl.OnRightButtonUp();
    }

    public void OnRightButtonDown() {
        playerControl.OnRightButtonDown();
        if (!isButtonsPressed) SendButtonsToFade();
    }

    /// <summary>
    /// The flag makes the hide animation play only once for the lifetime of this controller.
    /// </summary>
    void SendButtonsToFade() {
        if (isButtonsPressed)
            return;

        leftButton.GetComponent<Animator>().Play("ControlButton_Hide");
        rightButton.GetComponent<Animator>().Play("ControlButton_Hide");

        isButtonsPressed = true;
    }

}
