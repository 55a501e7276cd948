/*
 * Sets up and ends a song in the play scene: Start picks the T and C object pair for the stored
 * difficulty and starts the music player object tagged MusicaPlayer. Update declares a win when
 * that music stops, unless ClickEpontos has set Morte. ChamaScene leaves the scene and undoes the
 * pause.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TabuletasAndMusic : MonoBehaviour
{

    public GameObject T1, T2, T3, C1, C2, C3, Player;
    public int Dificulty;
    public GameObject Perdeu, Venceu;

    public bool Morte;

    // Start is called before the first frame update
    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("MusicaPlayer");

        Dificulty = PlayerPrefs.GetInt("Dificulty");

        // Difficulty 1 or any other value keeps the objects as they are set in the scene.
        if (Dificulty == 2)
        {
            T1.SetActive(false);
            T2.SetActive(true);
            C1.SetActive(false);
            C2.SetActive(true);
        }
        if (Dificulty == 3)
        {
            C1.SetActive(false);
            C3.SetActive(true);
            T1.SetActive(false);
            T3.SetActive(true);
        }
        Player.GetComponent<AudioSource>().Play();
    }

    public void ChamaScene(string Scene)
    {
        SceneManager.LoadScene(Scene);
        Time.timeScale = 1f;

        if(Scene == "Menu")
        {
            Destroy(Player);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Morte == false)
        {
            if (Player != null && Player.GetComponent<AudioSource>().isPlaying == true)
            {
            }
            else if (Player != null)
            {
                Venceu.SetActive(true);
                Time.timeScale = 0f;
                int Tickets = PlayerPrefs.GetInt("Tickets");
                int TicketsNow = Tickets + 1;
                PlayerPrefs.SetInt("Tickets", TicketsNow);
                // Destroying the player makes the null checks fail from the next frame on, so the
                // win and its one ticket happen once.
                Destroy(Player);
            }
        }
        
    }

}
