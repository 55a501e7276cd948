/*
 * Scores a rhythm-game tap button: trigger callbacks record which note overlaps the button, and
 * Clicar, wired to the tap, destroys that note for 9 points or counts a miss. Points and the
 * consecutive-miss count are kept in PlayerPrefs and reset in Start. Clicar reads Enter and
 * AtualBall from the ClickEpontos on Button3d, so that object's collider decides hits. Passing the
 * miss limit sets Morte on TabuletasAndMusic, shows Perdeu, freezes time and mutes audio.
 */
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine;

public class ClickEpontos : MonoBehaviour
{

    public bool Clicked, Enter;
    public GameObject Button3d, AtualBall, Perdeu, Tabuleta;
    public AudioSource Error;
    public GameObject[] AllBalls;
    public string FindBalls;

    public bool Subindo;
    public float Subir;
    public int Points;
    public int Erros;
    public int MaximoErros;
    public Text Pontuacao;
    public bool ErrandoSeguido;


    // Start is called before the first frame update
    void Start()
    {
        PlayerPrefs.SetInt("Points", 0);
        PlayerPrefs.SetInt("Erros", 0);

        AudioListener.volume = 1f;
    }

    // Update is called once per frame
    void Update()
    {
        Erros = PlayerPrefs.GetInt("Erros");
        // Refreshed every frame so the trigger handlers compare against the notes that exist now,
        // including newly spawned ones.
        AllBalls = GameObject.FindGameObjectsWithTag(FindBalls);

        //--------------------------------
        if (Subindo == true)
        {
            Subir += Time.deltaTime;
            // After each second of scaled time the button goes back to its raised y of -3.23,
            // undoing the -3.48 set on a hit.
            if(Subir > 1)
            {
                Subir = 0;
                Button3d.transform.position = new Vector3(Button3d.transform.position.x, -3.23f, Button3d.transform.position.z);
            }
        }
    }

    public void Clicar()
    {
        Clicked = true;
        Subindo = true;
        if (Button3d.GetComponent<ClickEpontos>().Enter == true)
        {
            Clicked = false;
            Destroy(Button3d.GetComponent<ClickEpontos>().AtualBall);
            Points = PlayerPrefs.GetInt("Points");            
            PlayerPrefs.SetInt("Points", Points + 9);
            Pontuacao.text = "Points: " + (Points + 9);
            Button3d.GetComponent<ClickEpontos>().Enter = false;

            PlayerPrefs.SetInt("Erros", 0);
            Button3d.transform.position = new Vector3(Button3d.transform.position.x, -3.48f, Button3d.transform.position.z);
        }
        else
        {           
            Error.Play();
            Clicked = false;
            Erros = PlayerPrefs.GetInt("Erros");
            PlayerPrefs.SetInt("Erros", Erros + 1);

            // Erros holds the count from before this miss, so with MaximoErros 3 the stored count
            // goes 1, 2, 3 and the game ends on the fourth consecutive miss, when 3 >= 3.
            if (Erros >= MaximoErros)
            {
                Tabuleta.GetComponent<TabuletasAndMusic>().Morte = true;
                Perdeu.SetActive(true);
                Time.timeScale = 0f;
                AudioListener.volume = 0f;
            }
            
        }
        

    }
    void OnTriggerEnter(Collider other)
    {
        foreach (GameObject BallTouch in AllBalls)
        {
            if (other.transform == BallTouch.transform)
            {
                Enter = true;
                AtualBall = BallTouch;
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        foreach (GameObject BallTouch in AllBalls)
        {
            if (other.transform == BallTouch.transform)
            {
                // A note leaving the zone untapped is destroyed and plays the error sound; Enter stays
                // while a newer note is still in the zone.
                if (BallTouch == AtualBall) Enter = false;
                Destroy(BallTouch);
                Error.Play();
            }
        }
    }

}
