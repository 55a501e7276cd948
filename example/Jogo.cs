/*
 * Builds the "Menu" and "Duel" scene layouts in code, registers them with Engine.scenes and runs
 * the game from a console loop. Main calls Iniciar, then passes each input line to Comando and
 * prints Estado after it. Comando calls methods on the scripts, then runs a frame so their Update
 * and trigger messages react. The static fields hold the components the latest layouts created,
 * which lets commands, Estado and the tests reach them; each scene load replaces those fields.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: plays the engine's part that no script does. Lays out "Menu" and "Duel" as the editor
/// would, runs frames, and turns typed commands into the buttons' clicks.
/// </summary>
public static class Jogo
{
    /// <summary>
    /// Passo is the length of each frame in seconds, and Queda is the notes' fall speed in units
    /// per second, so one frame at time scale 1 moves a note 0.08 units.
    /// </summary>
    public const float Passo = 0.02f, Queda = 4f;

    public static MusicaPlayAndDownload Menu;
    public static TabuletasAndMusic Tabuleta;
    public static ClickEpontos Zona, Toque;
    public static InstanciaDasNotas Notas;
    public static AudioSource Erro;
    public static bool Fechou;

    static Jogo() => Application.quitting += () => Fechou = true;

    public static void Iniciar()
    {
        // Restart drops all objects, prefs and ad state, and then the scene actions are registered
        // again. The final frame runs the Menu scripts' Start before any command arrives.
        Engine.Restart();
        Fechou = false;
        Engine.scenes["Menu"] = CenaMenu;
        Engine.scenes["Duel"] = CenaDuel;
        SceneManager.LoadScene("Menu");
        Quadro(Passo);
    }

    static void CenaMenu()
    {
        Menu = new GameObject("Menu").AddComponent<MusicaPlayAndDownload>();
        Menu.TicketsText = new GameObject("TicketsText").AddComponent<Text>();
        Menu.Download = Enumerable.Range(1, 21).Select(n => new GameObject("Download" + n).AddComponent<Button>()).ToArray();
        // Placeholder songs: silent, 30 seconds each.
        Menu.Musicas = Enumerable.Range(1, 21).Select(n => new AudioClip { name = "Musica" + n, length = 30f }).ToArray();
        Menu.MusicaPlayer = new GameObject("MusicaPlayer") { tag = "MusicaPlayer" };
        Menu.MusicaPlayer.AddComponent<AudioSource>();
    }

    static GameObject Oculto(string nome)
    {
        var objeto = new GameObject(nome);
        objeto.SetActive(false);
        return objeto;
    }

    static void CenaDuel()
    {
        var tabuleta = new GameObject("Tabuleta");
        Tabuleta = tabuleta.AddComponent<TabuletasAndMusic>();
        Tabuleta.T1 = new GameObject("T1");
        Tabuleta.C1 = new GameObject("C1");
        Tabuleta.T2 = Oculto("T2");
        Tabuleta.C2 = Oculto("C2");
        Tabuleta.T3 = Oculto("T3");
        Tabuleta.C3 = Oculto("C3");
        Tabuleta.Perdeu = Oculto("Perdeu");
        Tabuleta.Venceu = Oculto("Venceu");

        Erro = new GameObject("Error").AddComponent<AudioSource>();
        Erro.clip = new AudioClip { name = "Error", length = 0.5f };

        var botao = new GameObject("Button3d");
        botao.transform.position = new Vector3(0, -3.23f, 0);
        var gatilho = botao.AddComponent<Collider>();
        gatilho.isTrigger = true;
        gatilho.radius = 1f;
        Zona = botao.AddComponent<ClickEpontos>();
        // Toque has no collider, so it gets no trigger messages; it handles taps and the score
        // text. Zona, on the trigger at y -3.23 with radius 1, tracks the note in the zone, and
        // the loop gives both copies the same sound, panels and miss limit of 3.
        Toque = new GameObject("Toque").AddComponent<ClickEpontos>();
        Toque.Pontuacao = new GameObject("Pontuacao").AddComponent<Text>();
        Toque.Pontuacao.text = "Points: 0";
        foreach (var copia in new[] { Zona, Toque })
        {
            copia.Button3d = botao;
            copia.Error = Erro;
            copia.Perdeu = Tabuleta.Perdeu;
            copia.Tabuleta = tabuleta;
            copia.FindBalls = "Ball";
            copia.MaximoErros = 3;
        }

        // The prefab note stays hidden; its copies fall through the zone.
        var nota = Oculto("Ball");
        nota.tag = "Ball";
        nota.AddComponent<Collider>();
        var spawner = new GameObject("Spawner");
        // A note collider keeps the default radius of 0.5, so it overlaps the zone while its y is
        // between -4.73 and -1.73. From 2.77 that means entering after 4.5 units (about 1.13 s, 57
        // frames) and leaving after 7.5 units (about 1.9 s).
        spawner.transform.position = new Vector3(0, 2.77f, 0);
        Notas = spawner.AddComponent<InstanciaDasNotas>();
        Notas.MinhaInstancia = nota;
        Notas.DelayDeInicio = 1f;
        Notas.TempoA = 1f;
        Notas.TempoB = 2f;
    }

    /// <summary>One frame: the notes fall (a Rigidbody's part in the engine), then the engine's frame.</summary>
    public static void Quadro(float segundos)
    {
        // Only active objects are found, so the hidden prefab stays still. The move comes before
        // Engine.Frame, so a note spawned during this frame stays at the spawner's y until the
        // next one, and a time scale of 0 freezes all notes.
        foreach (var nota in GameObject.FindGameObjectsWithTag("Ball"))
        {
            var p = nota.transform.position;
            nota.transform.position = new Vector3(p.x, p.y - Queda * segundos * Time.timeScale, p.z);
        }
        Engine.Frame(segundos);
    }

    public static void Esperar(float segundos)
    {
        // Frames are counted by rounding, so 0.9 s gives 45 frames and 31 s gives 1550.
        for (int i = 0; i < Math.Round(segundos / Passo); i++) Quadro(Passo);
    }

    public static void Comando(string linha)
    {
        // A blank line has no first part, so FirstOrDefault gives null and the switch falls to the
        // unknown-command case.
        var partes = linha.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (partes.FirstOrDefault())
        {
            case "ad": Menu.Ads(); break;
            // The price in partes[2] reaches Coinsss before DownloadMusic gets the song in
            // partes[1], so "unlock 4 3" buys song 4 for 3 tickets. A missing or non-numeric part
            // throws, and Main prints the exception.
            case "unlock": Menu.Coinsss(int.Parse(partes[2])); Menu.DownloadMusic(partes[1]); break;
            case "difficulty": Menu.Dificuldade(int.Parse(partes[1])); break;
            // Songs are numbered from one: "play 1" plays Musicas[0].
            case "play": Menu.Musics(int.Parse(partes[1])); Menu.TocaMusic(Menu.Musicas[int.Parse(partes[1]) - 1]); break;
            case "quit": Menu.Fecha(); break;
            case "tap": Toque.Clicar(); break;
            // wait and unknown commands skip the trailing frame, since Esperar already ran its own
            // frames.
            case "wait": Esperar(float.Parse(partes[1], System.Globalization.CultureInfo.InvariantCulture)); return;
            case "scene": Tabuleta.ChamaScene(partes[1]); break;
            default: Console.WriteLine("unknown command: " + linha); return;
        }
        Quadro(Passo);
    }

    public static string Estado()
    {
        // A destroyed Menu object compares equal to null, which is how the status tells the scenes
        // apart. Owned songs are listed by their inactive buttons, numbered from one.
        if (Menu != null)
            return Menu.TicketsText.text + " | owned:" + string.Concat(Menu.Download.Select((b, i) => b.gameObject.activeSelf ? "" : " " + (i + 1)));
        return Toque.Pontuacao.text + " | misses " + PlayerPrefs.GetInt("Erros") + " | notes " + GameObject.FindGameObjectsWithTag("Ball").Length
            + " | in zone: " + (Zona.Enter ? "yes" : "no") + (Tabuleta.Perdeu.activeSelf ? " | Perdeu" : "") + (Tabuleta.Venceu.activeSelf ? " | Venceu" : "");
    }

    static void Main()
    {
        Iniciar();
        Console.WriteLine(Estado());
        string linha;
        while (!Fechou && (linha = Console.ReadLine()) != null)
        {
            try { Comando(linha); }
            catch (Exception e) { Console.WriteLine(e.GetType().Name + ": " + e.Message); }
            Console.WriteLine(Fechou ? "quit" : Estado());
        }
    }
}
