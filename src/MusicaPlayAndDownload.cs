/*
 * Drives the song menu: tickets kept in PlayerPrefs pay for unlocking songs, a finished rewarded
 * ad adds one, and the difficulty and song choices are stored for the next scene. Update reloads
 * the ticket balance each frame and hides the Download button of every song already unlocked.
 * TocaMusic hands the chosen clip to MusicaPlayer, keeps that object alive and loads the Duel
 * scene. DownloadMusic charges whatever price Coinsss last stored, so a button must call Coinsss
 * before DownloadMusic.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class MusicaPlayAndDownload : MonoBehaviour
{

    public Button[] Download;

    public int BaixarNow, MusicaRolando;
    public int Tickets;
    public bool Baixando, Editando, EmPause;
    public int Dificulty;
    public int MusicaPlay;
    public AudioClip[] Musicas;
    public Text TicketsText;
    public GameObject SemSaldo, Downloaded, MusicaPlayer;

    public int Valore;

    void Start()
    {
        Advertisement.Initialize("YOUR_GAME_ID");
    }

    public void Coinsss(int Valor)
    {
        Valore = Valor;
    }
    public void Fecha()
    {
        Application.Quit();
    }
    public void Ads()
    {
        if (Advertisement.IsReady())
        {
            // The ticket is granted only for an ad watched to its end; this local hides the Tickets
            // field.
            Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = Resultado =>
            {
                if (Resultado != ShowResult.Finished) return;
                int Tickets = PlayerPrefs.GetInt("Tickets");
                int TicketsNow = Tickets + 1;
                PlayerPrefs.SetInt("Tickets", TicketsNow);
            } });
        }
    }
    public void Dificuldade(int Difi)
    {
        Dificulty = Difi;
        // Stored under the key that TabuletasAndMusic reads in Start to pick the board set.
        PlayerPrefs.SetInt("Dificulty", Difi);
    }
    public void Musics(int Mus)
    {
        MusicaPlay = Mus;
        PlayerPrefs.SetInt("MusicaPlay", Mus);
    }
    public void DownloadMusic(string Musica)
    {
        // Tickets is the balance Update read on the last frame; the stored balance is re-read
        // below before charging. With 5 tickets and Valore 3, the song key is set to "1" and 2
        // tickets remain; with 2 tickets nothing happens.
        if(Tickets >= Valore)
        {
            // Update hides a button only for keys "1" to "21", so Musica must be one of those for
            // the purchase to show in the menu.
            PlayerPrefs.SetString(Musica, "1");
            Baixando = true;

            int Tickets = PlayerPrefs.GetInt("Tickets");
            int TicketsNow = Tickets - Valore;
            PlayerPrefs.SetInt("Tickets", TicketsNow);
        }
        
        
    }

    void Update()
    {
        // Polling every frame picks up tickets granted by the ad callback or by a won song without
        // any explicit refresh.
        Tickets = PlayerPrefs.GetInt("Tickets");
        TicketsText.text = "x" + Tickets;
        
        string Mus1 = PlayerPrefs.GetString("1");
        string Mus2 = PlayerPrefs.GetString("2");
        string Mus3 = PlayerPrefs.GetString("3");
        string Mus4 = PlayerPrefs.GetString("4");
        string Mus5 = PlayerPrefs.GetString("5");
        string Mus6 = PlayerPrefs.GetString("6");
        string Mus7 = PlayerPrefs.GetString("7");
        string Mus8 = PlayerPrefs.GetString("8");
        string Mus9 = PlayerPrefs.GetString("9");
        string Mus10 = PlayerPrefs.GetString("10");
        string Mus11 = PlayerPrefs.GetString("11");
        string Mus12 = PlayerPrefs.GetString("12");
        string Mus13 = PlayerPrefs.GetString("13");
        string Mus14 = PlayerPrefs.GetString("14");
        string Mus15 = PlayerPrefs.GetString("15");
        string Mus16 = PlayerPrefs.GetString("16");
        string Mus17 = PlayerPrefs.GetString("17");
        string Mus18 = PlayerPrefs.GetString("18");
        string Mus19 = PlayerPrefs.GetString("19");
        string Mus20 = PlayerPrefs.GetString("20");
        string Mus21 = PlayerPrefs.GetString("21");

        // Key n maps to Download[n - 1], so Download needs at least 21 entries; this code only
        // hides buttons and never shows them again.
        if (Mus1 == "1") { Download[0].gameObject.SetActive(false);}
        if (Mus2 == "1") { Download[1].gameObject.SetActive(false);}
        if (Mus3 == "1") { Download[2].gameObject.SetActive(false);}
        if (Mus4 == "1") { Download[3].gameObject.SetActive(false);}
        if (Mus5 == "1") { Download[4].gameObject.SetActive(false);}
        if (Mus6 == "1") { Download[5].gameObject.SetActive(false);}
        if (Mus7 == "1") { Download[6].gameObject.SetActive(false);}
        if (Mus8 == "1") { Download[7].gameObject.SetActive(false);}
        if (Mus9 == "1") { Download[8].gameObject.SetActive(false);}
        if (Mus10 == "1") { Download[9].gameObject.SetActive(false);}
        if (Mus11 == "1") { Download[10].gameObject.SetActive(false);}
        if (Mus12 == "1") { Download[11].gameObject.SetActive(false);}
        if (Mus13 == "1") { Download[12].gameObject.SetActive(false);}
        if (Mus14 == "1") { Download[13].gameObject.SetActive(false);}
        if (Mus15 == "1") { Download[14].gameObject.SetActive(false);}
        if (Mus16 == "1") { Download[15].gameObject.SetActive(false);}
        if (Mus17 == "1") { Download[16].gameObject.SetActive(false);}
        if (Mus18 == "1") { Download[17].gameObject.SetActive(false);}
        if (Mus19 == "1") { Download[18].gameObject.SetActive(false);}
        if (Mus20 == "1") { Download[19].gameObject.SetActive(false);}
        if (Mus21 == "1") { Download[20].gameObject.SetActive(false);}
    }

    public void TocaMusic(AudioClip MyMus)
    {
        MusicaPlayer.GetComponent<AudioSource>().clip = MyMus;
        // Without this the player and its clip would be destroyed when Duel replaces the menu
        // scene; ChamaScene later destroys it on return to the menu.
        DontDestroyOnLoad(MusicaPlayer);
        SceneManager.LoadSceneAsync("Duel");
    }


    

}
