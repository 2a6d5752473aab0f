/*
 * Drives the main menu. Start enables the level buttons up to the saved "Unlocklevels" and picks
 * the first panel from the flags GameManager leaves. "isloading" shows the loading panel and an
 * ad, then the main panel after 5 seconds. "isnext" opens level select directly. Each frame Update
 * applies the music setting, shows Winscore and redraws the car showroom for nextprevbtncounter.
 * MainMenubtn takes button names: choosing a car stores "Usecar", buying spends Winscore, and
 * picking a level stores the static levelselectionnumber and then loads build index 2.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{

    /// <summary>
    /// As used here: 0 main, 1 car select, 2 level select, 3 quit prompt, 4 loading, 5 sound
    /// settings.
    /// </summary>
    public GameObject[] MainmenuPanels;
    /// <summary>
    /// Static and 1-based, so it survives the scene load; GameManager and camra subtract one to
    /// index levels.
    /// </summary>
    public static int levelselectionnumber;
    public static MenuManager _instance;
    /// <summary>
    /// Showroom index, kept between 0 and 2 by the Next and Prev buttons.
    /// </summary>
    int nextprevbtncounter;
    public GameObject[] carselect;
    public GameObject[] priceimage;
    public GameObject[] buyusebtn0;
    public GameObject[] buyusebtn1;
    public GameObject[] buyuse2;
    public GameObject levelunlock;
    public GameObject[] soundonoff;
    public GameObject[] musiconoff;
    AudioSource mainmenuaudio;
    public Text winscore;
    /// <summary>
    /// Starts false, so the first quit prompt shows no ad; Cross sets it, so the next opening shows
    /// one.
    /// </summary>
    bool adsonce;

    void Awake()
    {
        _instance = this;
    }
    // Use this for initialization
    void Start()
    {
        mainmenuaudio = gameObject.GetComponent<AudioSource>();
        nextprevbtncounter = 0;
        // This enables one button per unlocked level, and the children must be in level order.
        // With no saved key level 1 counts as unlocked, as in GameManager, and the loop stops at
        // the last level button.
        for(int i=0; i<PlayerPrefs.GetInt("Unlocklevels", 1) && i<levelunlock.transform.childCount; i++)
        {
            levelunlock.gameObject.transform.GetChild(i).gameObject.GetComponent<Button>().interactable = true;
        }

        // Reset to 0 right away, so the loading panel appears only on the first load after Home.
        if(PlayerPrefs.GetInt("isloading")==1)
        {
            print("hellp");

            MainmenuPanels[0].SetActive(false);
      MainmenuPanels[4].SetActive(true);
            AdsManager.Instance.ShowInterstitial();
            PlayerPrefs.SetInt("isloading", 0);
            Invoke("mainmenu", 5f);
        }
 else if (PlayerPrefs.GetInt("isnext") == 1)
        {
            // Set by GameManager's Next button; it is cleared so a later load opens the main
            // panel.
            MainmenuPanels[2].SetActive(true);
            PlayerPrefs.SetInt("isnext", 0);

        }
        else
        {
       // A zero-delay Invoke still waits for a later frame, so mainmenu runs after Start.
       Invoke("mainmenu", 0f);
           
        }

    }
    void mainmenu()
    {
        MainmenuPanels[4].SetActive(false);
        MainmenuPanels[0].SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {

        // 1 unmutes and 2 mutes; with no saved choice the mute state is left alone.
        switch (PlayerPrefs.GetInt("Musiconff"))
        {
            case 1:
                mainmenuaudio.mute = false;
                break;
            case 2:
                mainmenuaudio.mute = true;
                break;
            default:
                break;
        }
        winscore.text = PlayerPrefs.GetInt("Winscore").ToString();
        // The whole showroom is rebuilt every frame from the counter. Car 0 has no price and only
        // a use button. Cars 1 and 2 show their price and buy button until buybtn1 or buybtn2 is
        // 1.
        switch (nextprevbtncounter)
        {   
            case 0:
              
                carselect[0].SetActive(true);
                carselect[1].SetActive(false);
                carselect[2].SetActive(false);
                priceimage[0].SetActive(false);
                priceimage[1].SetActive(false);
                buyusebtn0[0].SetActive(true);
                buyusebtn1[0].SetActive(false);
                buyusebtn1[1].SetActive(false);
                buyuse2[0].SetActive(false);
                buyuse2[1].SetActive(false);
                break;
            case 1:
                carselect[0].SetActive(false);
                carselect[1].SetActive(true);
                carselect[2].SetActive(false);
                priceimage[0].SetActive(true);
                priceimage[1].SetActive(false);
                buyusebtn0[0].SetActive(false);
                buyusebtn1[0].SetActive(true);
                // Once bought, the price and buy button are hidden and only the use button stays.
                if (PlayerPrefs.GetInt("buybtn1") == 1)
                {
                    priceimage[0].SetActive(false);
                    buyusebtn1[1].SetActive(false);
                }
                else
                {
                    buyusebtn1[1].SetActive(true);
                }

                    buyuse2[0].SetActive(false);
                buyuse2[1].SetActive(false);
                break;
            case 2:
                carselect[0].SetActive(false);
                carselect[1].SetActive(false);
                carselect[2].SetActive(true);
                priceimage[0].SetActive(false);
                priceimage[1].SetActive(true);
                buyusebtn0[0].SetActive(false);
                buyusebtn1[0].SetActive(false);
                buyusebtn1[1].SetActive(false);
                buyuse2[0].SetActive(true);
                if (PlayerPrefs.GetInt("buybtn2") == 1)
                {
                    priceimage[1].SetActive(false);
                    buyuse2[1].SetActive(false);
                }
                else
                {
                    buyuse2[1].SetActive(true);
                }

                 break;
            default:
                break;

        }
    }
    public void MainMenubtn(string btn)
    {
        switch (btn)
        {
            case "Play":
                MainmenuPanels[0].SetActive(false);
                MainmenuPanels[1].SetActive(true);
                break;
            case "SoundOn":
                // The sound buttons only swap icons and store nothing. The music buttons save
                // Musiconff, which both managers' Update methods read.
                soundonoff[1].SetActive(true);
                soundonoff[0].SetActive(false);
                break;
            case "SoundOff":
                soundonoff[0].SetActive(true);
                soundonoff[1].SetActive(false);
                break;
            case "MusicOn":
                musiconoff[0].SetActive(false);
                musiconoff[1].SetActive(true);
                PlayerPrefs.SetInt("Musiconff", 1);
                break;
            case "MusicOff":
                musiconoff[0].SetActive(true);
                musiconoff[1].SetActive(false);
                PlayerPrefs.SetInt("Musiconff", 2);
                break;
            case "SoundSetting":
                MainmenuPanels[0].SetActive(false);
                MainmenuPanels[5].SetActive(true);
                break;
            case "QuitSetting":
                MainmenuPanels[0].SetActive(false);
                MainmenuPanels[3].SetActive(true);
                if(adsonce)
                {
                    AdsManager.Instance.Level_Exit_CB_Unity_Admob();
                    adsonce = false;
                }
                
                break;
            case "Cross":
                MainmenuPanels[0].SetActive(true);
                MainmenuPanels[3].SetActive(false);
                adsonce = true;
                break;
            case "Tick":
                // Ends the process immediately.
                System.Diagnostics.Process.GetCurrentProcess().Kill();
                break;
            case "RateUs":
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.birdhunting");
                break;
            case "MoreGames":
                Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
                break;
            case "Privcypolicy":
                Application.OpenURL("https://studio.example/");
                break;
            case "Rewarded":
                AdsManager.Instance.ShowUnityRewardedAdd();
                break;
            case "Next":
                
                // Upper bound 2 matches the three cars.
                if(nextprevbtncounter<2)
                {
                    nextprevbtncounter++;
                }
                break;
            case "Prev":
                if (nextprevbtncounter > 0)
                {
                    nextprevbtncounter--;
                }
                break;
            case "Backtruckselect":
                MainmenuPanels[0].SetActive(true);
                MainmenuPanels[1].SetActive(false);
                MainmenuPanels[5].SetActive(false);
                AdsManager.Instance.ShowInterstitial();
                break;
            case "BackLevelselect":
                MainmenuPanels[1].SetActive(true);
                MainmenuPanels[2].SetActive(false);
                break;
            case "UseCar":
                // Stores the showroom index as the car GameManager will show, then moves on to
                // level select.
                switch (nextprevbtncounter)
                {
                    case 0:
                        PlayerPrefs.SetInt("Usecar", 0);
                        usecarnextpanel();
                        break;
                    case 1:
                        PlayerPrefs.SetInt("Usecar", 1);
                        usecarnextpanel();
                        break;
                    case 2:
                        PlayerPrefs.SetInt("Usecar", 2);
                        usecarnextpanel();
                        break;
                    default:
                        break;

                }
                break;
            case "Buy":
                // Car 0 is free, so Buy ignores it. Example: with Winscore 1500, buying car 1
                // leaves 500 and sets buybtn1; with less than the price only a log line is
                // printed.
                switch (nextprevbtncounter)
                {
                   
                    case 1:
                        if(PlayerPrefs.GetInt("Winscore")>=1000)
                        {
                            PlayerPrefs.SetInt("Winscore", PlayerPrefs.GetInt("Winscore")-1000);
                            PlayerPrefs.SetInt("buybtn1", 1);
                        }
                        else
                        {
                            print("Paisekamhaom");
                        }

                        break;
                    case 2:
                        if (PlayerPrefs.GetInt("Winscore") >= 2000)
                        {
                            PlayerPrefs.SetInt("Winscore", PlayerPrefs.GetInt("Winscore") - 2000);
                            PlayerPrefs.SetInt("buybtn2", 1);
                        }
                        else
                        {
                            print("Paisekamhaom");
                        }

                        break;
                    default:
                        break;

                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Called by a level button with its 1-based number. The scene loads 2 seconds later, after the
    /// ad and the loading panel.
    /// </summary>
    public void levelselection(int levelnumber)
    {
        levelselectionnumber = levelnumber;
        MainmenuPanels[2].SetActive(false);
        AdsManager.Instance.ShowInterstitial();
        MainmenuPanels[4].SetActive(true);
        Invoke("waitinstr", 2f);

    
    }
    /// <summary>
    /// Moves from car select to level select.
    /// </summary>
    public void usecarnextpanel()
    {
        MainmenuPanels[1].SetActive(false);
        MainmenuPanels[2].SetActive(true);
    }
    /// <summary>
    /// Build index 2 is the level scene that GameManager's Restart reloads.
    /// </summary>
    void waitinstr()
    {
        SceneManager.LoadScene(2);
    }
} 
