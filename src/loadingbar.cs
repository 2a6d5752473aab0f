/*
 * Loading screen. Awake restores timeScale to 1 and waits loadingtime seconds, then swaps the
 * loading panel for the bar. The bar's second child Image fills by 0.1 per second, about 10
 * seconds in all, and the next build index loads once it is full.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class loadingbar : MonoBehaviour
{
    bool once;
    public GameObject loadingbarsam;
    public GameObject loadindpanel;

    [SerializeField]
    float loadingtime = 6f;
    void Awake()
    {
        once = false;
        // Time must run at normal speed, because the Invoke below and the fill both use scaled
        // time.
        Time.timeScale = 1f;

        Invoke("ShowNextLevel", loadingtime);
    }
    private void Update()
    {

        if (once)
        {
            loadingbarsam.gameObject.transform.GetChild(1).gameObject.GetComponent<Image>().fillAmount += 0.1f * Time.deltaTime;
        }
        // Image clamps fillAmount to 0..1, so the fill stops at exactly 1 and this comparison is
        // reached.
        if (loadingbarsam.gameObject.transform.GetChild(1).gameObject.GetComponent<Image>().fillAmount == 1)
        {
            once = false;
            Application.LoadLevel(Application.loadedLevel + 1);
        }

    }
    void ShowNextLevel()
    {
        loadindpanel.SetActive(false);
        loadingbarsam.SetActive(true);
        once = true;
    }
}
