/*
 * Runs one level of the hunting scene. Start takes the 1-based level number from
 * MenuManager.levelselectionnumber. It uses that number to set the countdown and bullet clip, to
 * activate the matching child of levels, and to show the car saved under "Usecar". Each frame
 * Update recounts the objects tagged "Duck" and refreshes the timer, ammo and bird texts. It turns
 * a timeout, an empty clip with birds left, or a cleared sky into iswin or isfailed. The win or
 * fail block runs once per scene load; it writes progress to PlayerPrefs and later slows time
 * almost to a stop. UI buttons reach the class through gamemanagerbtn by name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{

    /// <summary>
    /// Overwritten in Start from LevelTime, then counted down in seconds by Update.
    /// </summary>
    [HideInInspector] public float countdownTime = 60f;

    /// <summary>
    /// Used as: 0 level-clear panel shown by timedely, 1 fail panel, 2 pause panel.
    /// </summary>
    public GameObject[] GameManagerpanels;
    
    [HideInInspector] public bool iswin;
    [HideInInspector] public bool isfailed;

    public GameObject[] playercars;
    /// <summary>
    /// Assigned in Awake, so it refers to the last GameManager that woke.
    /// </summary>
    public static GameManager _instance;
    public GameObject levels;

    /// <summary>
    /// Both arrays are indexed by level number minus one, so level 1 reads element 0 and each array
    /// needs an entry per level.
    /// </summary>
    public float[] LevelTime;
    public int[] bulletclips;

    public GameObject actioncammm;

    string niceTime;
    public Text timertext;
    AudioSource mainmenuaudiogm;

    /// <summary>
    /// Makes the win or the fail block run at most once per scene load.
    /// </summary>
    bool CallOnce;

	 GameObject car;
     GunHanddle gunhanddle;
     public GameObject[] ducks;
	public Text birdcounter;
	
	public Text bulletcounter;
	Gun gun;
    /// <summary>
    /// Used as: 0 timeout popup, 1 out-of-ammo popup, 2 win popup.
    /// </summary>
    public GameObject[] popup;

    /// <summary>
    /// Cleared by whichever fail popup shows first, so the other cannot show too.
    /// </summary>
    bool failpopuponce;

    public GameObject player1;
 /// <summary>
 /// Static, so it outlives a scene reload; Start sets it true and the bird detector scripts set it
 /// true again. The timer and both fail popups run only while it is true.
 /// </summary>
 public static bool onceagin;
 
    void Awake()
    {
        _instance = this;
    }
    void MissionManager()
    {
            // Example: level 3 reads LevelTime[2] and bulletclips[2]. gun must already be found,
            // which is why Start calls this after FindObjectOfType.
            countdownTime = LevelTime[MenuManager.levelselectionnumber-1];
            gun.Clip = bulletclips[MenuManager.levelselectionnumber - 1];
    }
    void Start()
	{
        failpopuponce = true;


        onceagin = true;
        gunhanddle = FindObjectOfType<GunHanddle>();
        gun = FindObjectOfType<Gun>();
        mainmenuaudiogm = gameObject.GetComponent<AudioSource>();
        CallOnce = true;
	
        MissionManager();


        // On a first run, level 1 counts as unlocked.
        if(!PlayerPrefs.HasKey("Unlocklevels"))
        {
            PlayerPrefs.SetInt("Unlocklevels", 1);
        }
        // The children of levels must be in level order.
        levels.gameObject.transform.GetChild(MenuManager.levelselectionnumber - 1).gameObject.SetActive(true);
        // A missing key reads as 0, so car 0 is the default; any other value leaves the cars as
        // they are in the scene.
        switch (PlayerPrefs.GetInt("Usecar"))
        {
            case 0:
                playercars[0].SetActive(true);
                playercars[1].SetActive(false);
                playercars[2].SetActive(false);
                break;
            case 1:
                playercars[0].SetActive(false);
                playercars[1].SetActive(true);
                playercars[2].SetActive(false);
                break;
            case 2:
                playercars[0].SetActive(false);
                playercars[1].SetActive(false);
                playercars[2].SetActive(true);
                break;
            default:
                break;
        }
    }
    void Update()
    {
        // Birds passed to Destroy with a 1-second delay still count until they are gone.
        ducks = GameObject.FindGameObjectsWithTag("Duck");
        // 1 unmutes and 2 mutes, matching what MenuManager stores; any other value leaves the mute
        // state unchanged.
        switch (PlayerPrefs.GetInt("Musiconff"))
        {
            case 1:
                mainmenuaudiogm.mute = false;
                break;
            case 2:
                mainmenuaudiogm.mute = true;
                break;
            default:
                break;
        }

        // With one bird left the action camera turns on; with none the level counts as won.
        if(ducks.Length==1)
        {
            actioncammm.SetActive(true);
        }
        else if(ducks.Length == 0)
        {
            isfailed = false;
            iswin = true;
        }

 if (countdownTime > 0 &&onceagin)
        {
            // The clamp keeps the time at 0, so once it runs out the else branch below takes over.
            countdownTime = Mathf.Max(countdownTime - Time.deltaTime, 0f);
            // Here we convert the seconds into 2 int that represent
            // the minutes and seconds. Then we use string.Format to display that.
            int minutes = Mathf.FloorToInt(countdownTime / 60F);
            // Example: 75.4 seconds gives minutes 1 and seconds 15, shown as "01:15".
            int seconds = Mathf.FloorToInt(countdownTime - minutes * 60);
            niceTime = string.Format("{00:00}:{01:00}", minutes, seconds);

        }
		else if(failpopuponce && onceagin)
		{
            // Timeout: popup 0 shows, and 3 seconds later Failedpanel1 raises isfailed. Clearing
            // failpopuponce stops this from repeating every frame.
            popup[0].SetActive(true);
            player1.SetActive(false);
            Invoke("Failedpanel1", 3f);
            failpopuponce = false;
		}
        bulletcounter.text = gun.Clip.ToString();
        birdcounter.text = ducks.Length.ToString();


		// When the countdown stops, the last formatted value stays on screen.
		timertext.text = niceTime;
        // Out of ammo with birds still flying: popup 1 shows, and Failedpanel raises isfailed
        // after 3 seconds.
        if (ducks.Length>=1 && onceagin &&gun.Clip==0 && failpopuponce)
		{
			popup[1].SetActive(true);
            player1.SetActive(false);
            Invoke("Failedpanel", 3f);
            failpopuponce = false;
		}
        // Only finishing the highest unlocked level unlocks the next one. Example: with
        // Unlocklevels 3, winning level 3 stores 4, while replaying level 2 changes nothing. Every
        // win adds 100 to Winscore.
        if (iswin && !isfailed && CallOnce)
        {
            
			if (MenuManager.levelselectionnumber ==PlayerPrefs.GetInt("Unlocklevels"))
            {
                PlayerPrefs.SetInt("Unlocklevels", PlayerPrefs.GetInt("Unlocklevels")+1);

            }
            PlayerPrefs.SetInt("Winscore",PlayerPrefs.GetInt("Winscore")+100);
            popup[2].SetActive(true);
 
            iswin = false;
            mainmenuaudiogm.mute = false;
            player1.SetActive(false);
            CallOnce = false;
            // timeScale is still 1 here, so the scaled-time Invoke waits a real 4 seconds.
            Invoke("timedely", 4f);

        }
        // The fail panel shows at once; timedelyfailed slows time 2 seconds later.
        if (isfailed && !iswin && CallOnce)
        {
            
            GameManagerpanels[1].SetActive(true);

            isfailed = false;
            mainmenuaudiogm.mute = false;
            player1.SetActive(false);
            CallOnce = false;
            AdsManager.Instance.Level_Fail_CB_Unity_Admob();
            Invoke("timedelyfailed", 2f);



        }




    }

    /// <summary>
    /// Invoked by the out-of-ammo path; raising isfailed lets the next Update run the fail block.
    /// </summary>
    public void Failedpanel()
	{
		popup[1].SetActive(false);
        isfailed = true;
        iswin = false;

    }   
	/// <summary>
	/// Invoked by the timeout path, and does the same for popup 0.
	/// </summary>
	public void Failedpanel1()
	{
		popup[0].SetActive(false);
        isfailed = true;
        iswin = false;

    }

    
    public void timedely()
    {
        // Gameplay is nearly frozen until Restart, Home or Next set timeScale back to 1.
        Time.timeScale = 0.00001f;
        GameManagerpanels[0].SetActive(true);
        AdsManager.Instance.Level_Clear_CB_Unity_Admob();
    }
    public void timedelyfailed()
    {
        Time.timeScale = 0.00001f;
    }
    /// <summary>
    /// Dispatches UI buttons by name, and an unknown name does nothing. Home sets isloading and
    /// Next sets isnext, and MenuManager.Start reads both after build index 1 loads. Restart loads
    /// build index 2, which MenuManager also loads to start a level.
    /// </summary>
    public void gamemanagerbtn(string managerbtn)
    {
        switch(managerbtn)
        {
            case "Home":
                PlayerPrefs.SetInt("isloading", 1);
                Time.timeScale = 1f;
                player1.SetActive(false);
                AdsManager.Instance.Main_Menu_Admob_Unity_CB();
                SceneManager.LoadScene(1);
                break;
            case "Restart":
                Time.timeScale = 1f;
                SceneManager.LoadScene(2);
                break;
            case "Paused":
                mainmenuaudiogm.mute = false;
                GameManagerpanels[2].SetActive(true);
                player1.SetActive(false);
                AdsManager.Instance.Level_Pause_Unity_CB_Admob();
                // Time is slowed after the ad call and the pause panel; Resume restores it to 1.
                Time.timeScale = 0.00001f;
                break;
            case "Next":
                // LoadScene takes effect later, so the lines after it in this case still run.
                SceneManager.LoadScene(1);
                player1.SetActive(false);
                Time.timeScale = 1f;
                AdsManager.Instance.Level_Selection_Admob_Unity_CB();
                PlayerPrefs.SetInt("isnext", 1);
                break;
            case "RateUs":
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.offroadgame");
                break;
            case "Rewarded":
                AdsManager.Instance.ShowUnityRewardedAdd();
                break;
            case "Resume":
                player1.SetActive(true);
                GameManagerpanels[2].SetActive(false);
                Time.timeScale = 1f;
                break;
            case "Shooting":
                gunhanddle.Shoot();
                break;
            case "Zoom":
                gunhanddle.Zoom();
             
                break;
            default:
                break;
    
        }
    }

}
