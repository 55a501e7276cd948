/*
 * The tests drive the game through Jogo's layouts, frames and commands. Each test calls Iniciar,
 * which resets objects, prefs, ad state, time scale and volume, so no result carries over from
 * another test. The state is static, so parallel runs are disabled. Timing checks rely on Jogo's
 * 0.02 s frames and the 4 units per second fall.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The jobs, through the start's layouts, frames and commands.</summary>
public class JobsTests
{
    static GameObject[] Notas => GameObject.FindGameObjectsWithTag("Ball");

    /// <summary>
    /// Ate runs up to 1000 frames (20 s of game time) and stops as soon as the condition holds. The
    /// condition is checked again afterwards, so a timeout fails the test.
    /// </summary>
    static void Ate(Func<bool> condicao)
    {
        for (int i = 0; i < 1000 && !condicao(); i++) Jogo.Quadro(Jogo.Passo);
        Assert.True(condicao());
    }

    static void Duelo(int dificuldade = 1)
    {
        Jogo.Iniciar();
        Jogo.Comando("difficulty " + dificuldade);
        Jogo.Comando("play 1");
    }

    static void Tocar(int vezes)
    {
        for (int i = 0; i < vezes; i++) Jogo.Comando("tap");
    }

    [Fact]
    public void MenuShowsBalanceAndHidesOwnedSongsButtons()
    {
        Jogo.Iniciar();
        // These prefs are set after Iniciar's own frame, so the frame below is what shows them to
        // the menu.
        PlayerPrefs.SetInt("Tickets", 5);
        PlayerPrefs.SetString("21", "1");
        Jogo.Quadro(Jogo.Passo);
        Assert.Equal("x5", Jogo.Menu.TicketsText.text);
        Assert.False(Jogo.Menu.Download[20].gameObject.activeSelf);
        Assert.Equal(20, Jogo.Menu.Download.Count(b => b.gameObject.activeSelf));
    }

    [Fact]
    public void AdGrantsATicketOnlyAfterStartInitializedTheService()
    {
        Jogo.Iniciar();
        // The second Restart clears the initialized flag, and the Menu load runs no frame, so the
        // new script's Start has not yet set up the ad service and the ad gives no ticket. One
        // frame later Start has run.
        Engine.Restart();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
        Jogo.Menu.Ads();
        Assert.Equal(0, PlayerPrefs.GetInt("Tickets"));
        Jogo.Quadro(Jogo.Passo);
        Jogo.Comando("ad");
        Assert.Equal(1, PlayerPrefs.GetInt("Tickets"));
        Advertisement.result = ShowResult.Skipped;
        Jogo.Comando("ad");
        Assert.Equal(1, PlayerPrefs.GetInt("Tickets"));
    }

    [Fact]
    public void UnlockTakesThePriceOnlyWithEnoughTickets()
    {
        Jogo.Iniciar();
        PlayerPrefs.SetInt("Tickets", 5);
        Jogo.Quadro(Jogo.Passo);
        // A balance of 5 less a price of 3 leaves 2, so the second purchase, also at 3, is refused
        // and nothing changes.
        Jogo.Comando("unlock 4 3");
        Assert.Equal("1", PlayerPrefs.GetString("4"));
        Assert.Equal(2, PlayerPrefs.GetInt("Tickets"));
        Jogo.Comando("unlock 5 3");
        Assert.Equal("", PlayerPrefs.GetString("5"));
        Assert.Equal(2, PlayerPrefs.GetInt("Tickets"));
    }

    [Theory]
    [InlineData(2)]
    [InlineData(3)]
    public void PlayLoadsDuelWithTheDifficultysBoardsAndPlaysTheSong(int dificuldade)
    {
        Duelo(dificuldade);
        var t = Jogo.Tabuleta;
        // For difficulty 2 this gives false, true, false.
        var mostrados = Enumerable.Range(1, 3).Select(n => n == dificuldade).ToArray();
        Assert.Equal(mostrados, new[] { t.T1, t.T2, t.T3 }.Select(g => g.activeSelf));
        Assert.Equal(mostrados, new[] { t.C1, t.C2, t.C3 }.Select(g => g.activeSelf));
        var musica = t.Player.GetComponent<AudioSource>();
        Assert.Same(Jogo.Menu.Musicas[0], musica.clip);
        Assert.True(musica.isPlaying);
    }

    [Fact]
    public void FechaQuits()
    {
        Jogo.Iniciar();
        Jogo.Comando("quit");
        Assert.True(Jogo.Fechou);
    }

    [Fact]
    public void NotesSpawnAtTheSpawnerAfterTheDelayThenOncePerGap()
    {
        Duelo();
        Jogo.Esperar(0.9f);
        Assert.Empty(Notas);
        Ate(() => Notas.Length == 1);
        // The note is still at the spawner's y because Quadro moves notes before the frame that
        // spawned it.
        Assert.Equal(Jogo.Notas.transform.position.y, Notas[0].transform.position.y);
        // The first gap is at least TempoA (1 s), so 0.9 s later there is still one note, and that
        // note has not yet left the zone.
        Jogo.Esperar(0.9f);
        Assert.Single(Notas);
        Ate(() => Notas.Length == 2);
    }

    [Fact]
    public void NoteLeavingTheZoneUntappedIsDestroyedWithTheErrorSound()
    {
        Duelo();
        Ate(() => Jogo.Zona.Enter);
        var nota = Jogo.Zona.AtualBall;
        Assert.False(Jogo.Erro.isPlaying);
        Ate(() => !Jogo.Zona.Enter);
        // A destroyed note compares equal to null.
        Assert.True(nota == null);
        Assert.True(Jogo.Erro.isPlaying);
    }

    [Fact]
    public void OlderNoteLeavingIsDestroyedAndTheNewerStaysMarked()
    {
        Duelo();
        // With 0.5 s gaps, notes fall 2 units apart. The zone spans 3 units, so when the older
        // note leaves at -4.73 the newer one at -2.73 is inside.
        Jogo.Notas.TempoA = Jogo.Notas.TempoB = 0.5f;
        Ate(() => Jogo.Erro.isPlaying);
        Assert.True(Jogo.Zona.Enter);
        Assert.True(Jogo.Zona.AtualBall != null);
    }

    [Fact]
    public void TapScoresTheNoteInTheZoneElseCountsAMiss()
    {
        Duelo();
        Ate(() => Jogo.Zona.Enter);
        var nota = Jogo.Zona.AtualBall;
        Tocar(1);
        Assert.True(nota == null);
        Assert.Equal("Points: 9", Jogo.Toque.Pontuacao.text);
        Assert.Equal(0, PlayerPrefs.GetInt("Erros"));
        Assert.False(Jogo.Erro.isPlaying);
        // A scored tap lowers the zone by 0.25, and it is back at -3.23 after 1.1 s.
        Assert.Equal(-3.48f, Jogo.Zona.transform.position.y);
        Tocar(1);
        Assert.Equal("Points: 9", Jogo.Toque.Pontuacao.text);
        Assert.Equal(1, PlayerPrefs.GetInt("Erros"));
        Jogo.Esperar(1.1f);
        Assert.Equal(-3.23f, Jogo.Zona.transform.position.y);
    }

    [Fact]
    public void RoundIsLostOnTheTapAfterMaximoErrosStraightMisses()
    {
        Duelo();
        Tocar(3);
        Assert.False(Jogo.Tabuleta.Perdeu.activeSelf);
        // MaximoErros is 3, so the fourth straight miss loses the round.
        Tocar(1);
        Assert.True(Jogo.Tabuleta.Perdeu.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, AudioListener.volume);
    }

    [Fact]
    public void SongEndingWhileAliveWinsOneTicketOnce()
    {
        Duelo();
        Jogo.Esperar(31f);
        Assert.True(Jogo.Tabuleta.Venceu.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // The clip lasts 30 s, so it has ended by 31 s. The extra second of frames checks that the
        // win adds only one ticket.
        Jogo.Esperar(1f);
        Assert.Equal(1, PlayerPrefs.GetInt("Tickets"));
    }

    [Fact]
    public void RetryStartsAfreshAndMenuKeepsOnePlayer()
    {
        Duelo();
        Ate(() => Jogo.Zona.Enter);
        // The first tap scores and the next four miss, which loses the round before the retry.
        Tocar(5);
        Assert.True(Jogo.Tabuleta.Perdeu.activeSelf);
        Jogo.Comando("scene Duel");
        Assert.Equal(0, PlayerPrefs.GetInt("Points"));
        Assert.Equal(0, PlayerPrefs.GetInt("Erros"));
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal(1f, Time.timeScale);
        Jogo.Comando("scene Menu");
        Assert.Single(GameObject.FindGameObjectsWithTag("MusicaPlayer"));
        Assert.Equal(1f, Time.timeScale);
    }
}
