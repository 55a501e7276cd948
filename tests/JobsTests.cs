using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job of ../shared/GAME.md, through the start's layouts, frames and commands.</summary>
public class JobsTests
{
    static GameObject[] Notas => GameObject.FindGameObjectsWithTag("Ball");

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

    [Theory] // J4
    [InlineData(2)]
    [InlineData(3)]
    public void PlayLoadsDuelWithTheDifficultysBoardsAndPlaysTheSong(int dificuldade)
    {
        Duelo(dificuldade);
        var t = Jogo.Tabuleta;
        var mostrados = Enumerable.Range(1, 3).Select(n => n == dificuldade).ToArray();
        Assert.Equal(mostrados, new[] { t.T1, t.T2, t.T3 }.Select(g => g.activeSelf));
        Assert.Equal(mostrados, new[] { t.C1, t.C2, t.C3 }.Select(g => g.activeSelf));
        var musica = t.Player.GetComponent<AudioSource>();
        Assert.Same(Jogo.Menu.Musicas[0], musica.clip);
        Assert.True(musica.isPlaying);
    }

    [Fact] // J8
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
        Assert.Equal(-3.48f, Jogo.Zona.transform.position.y);
        Jogo.Esperar(1.1f);
        Assert.Equal(-3.23f, Jogo.Zona.transform.position.y);
        Tocar(1);
        Assert.Equal("Points: 9", Jogo.Toque.Pontuacao.text);
        Assert.Equal(1, PlayerPrefs.GetInt("Erros"));
    }
}
