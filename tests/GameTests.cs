/*
 * Tests play the Start and Game scenes through Program, clicking a card by typing back its screen
 * pixel so that the press goes through Camera and Physics as real input would. They check the
 * deal, the motifs, picks, matches and the restart. Every test reloads its scene, because
 * SceneManager's state is static and shared. Board waits for the deal to end and then hands back
 * the cards under the stack in child order.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's stand-in is static, as the engine is: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// These are twenty pixels, row by row from the top: at 1280x720, 144 pixels make two world
    /// units, so "352 576" is the card at world (-4, 3).
    /// </summary>
    static readonly string[] Grid = new[] { 576, 432, 288, 144 }.SelectMany(y => new[] { 352, 496, 640, 784, 928 }.Select(x => $"{x} {y}")).ToArray();

    internal static void Load(string scene)
    {
        Program.AddScenes();
        SceneManager.LoadScene(scene);
        // One frame runs so that each Start has been called before the test goes on.
        Program.Run(1);
    }

    static GameObject[] Cards() => Program.game.CardStackGO.transform.Cast<Transform>().Select(t => t.gameObject).ToArray();

    static GameObject[] Board()
    {
        Load("Start");
        // The deal test sees the placeholders gone about 142 frames after loading, so 150 frames
        // leave a finished board.
        Program.Run(150);
        return Cards();
    }

    static string Pixel(GameObject o)
    {
        var p = Camera.main.WorldToScreenPoint(o.transform.position);
        return $"{p.x:0} {p.y:0}";
    }

    static void Click(GameObject card) => Program.Type(Pixel(card));
    static string Symbol(GameObject card) => card.GetComponent<MemoryCard>().Symbol;
    static string State(GameObject card) => card.GetComponent<Animator>().state;

    [Fact]
    public void StartSetsTheScreenAndRunsTheGameScene()
    {
        // Other values are set first, so the assertion proves that the Start scene set them.
        Screen.SetResolution(640, 480, false);
        Application.targetFrameRate = -1;
        Load("Start");
        Program.Run(10);
        Assert.Equal((1280, 720, 60), (Screen.width, Screen.height, Application.targetFrameRate));
        Assert.Contains(Program.game.gameObject, SceneManager.roots);
        Assert.NotEmpty(Cards());
    }

    [Fact]
    public void DealLaysTwentyPlaceholdersThatCannotBePickedThenClearsThem()
    {
        Load("Start");
        Program.Run(60);
        var dealt = Cards();
        Assert.InRange(dealt.Length, 8, 10);
        Click(dealt[0]);
        // A placeholder does not turn.
        Assert.Null(State(dealt[0]));
        Program.Run(79);
        dealt = Cards();
        Assert.Equal(Grid, dealt.Select(Pixel));
        Assert.Equal(Grid, SceneManager.roots.Where(o => o.name == "ExplosionStarFX(Clone)").Select(Pixel));
        Program.Run(1);
        Assert.Empty(Cards().Intersect(dealt));
    }

    [Fact]
    public void BoardHasTenMotifsOnTwoCardsEach()
    {
        var cards = Board();
        Assert.Equal(Grid, cards.Select(Pixel));
        Assert.All(cards, c => Assert.Equal(c.transform.GetChild(1).GetComponent<Renderer>().material.mainTexture.name, Symbol(c)));
        var motifs = cards.GroupBy(Symbol).ToList();
        Assert.Equal(10, motifs.Count);
        Assert.All(motifs, m => Assert.Equal(2, m.Count()));
        Assert.DoesNotContain("motif19", motifs.Select(m => m.Key));
    }

    [Fact]
    public void PicksTurnCardsUpAndPairsGoWhileMissesTurnBack()
    {
        var cards = Board();
        var first = cards[0];
        var match = cards.Skip(1).First(c => Symbol(c) == Symbol(first));
        var miss = cards.First(c => Symbol(c) != Symbol(first));
        // A press at a pixel with no card turns nothing.
        Program.Type("1 1");
        Assert.All(cards, c => Assert.Null(State(c)));
        Click(first);
        // The second click on the same card does not count as a second pick, so the miss is still
        // taken as the other card.
        Click(first);
        Click(miss);
        Assert.Equal(("CardRotation", "CardRotation"), (State(first), State(miss)));
        Assert.True(first.transform.GetChild(3).GetComponent<AudioSource>().isPlaying);
        // After thirty frames, half a second at 60 frames a second, a mismatched pair turns back.
        Program.Run(30);
        Assert.Equal(("CardRotationBack", "CardRotationBack"), (State(first), State(miss)));

        Click(first);
        Click(match);
        Program.Run(30);
        Assert.Empty(Cards().Intersect(new[] { first, match }));
        // Each removed card leaves an explosion clone at its position.
        Assert.Equal(new[] { Pixel(first), Pixel(match) }, SceneManager.roots.Where(o => o.name == "ExplosionFX(Clone)").Select(Pixel));
    }

    [Fact]
    public void ClearingAllPairsShowsTheMenuAndRestartDealsANewBoard()
    {
        foreach (var pair in Board().GroupBy(Symbol))
        {
            Assert.False(Program.menu.activeSelf);
            Click(pair.First());
            Click(pair.Last());
            Program.Run(30);
        }
        Assert.Empty(Cards());
        Assert.True(Program.menu.activeSelf);

        Program.Type("restart");
        Assert.False(Program.menu.activeSelf);
        Program.Run(30);
        Assert.InRange(Cards().Length, 3, 5);
        Program.Run(150);
        Assert.Equal(10, Cards().GroupBy(Symbol).Count(m => m.Count() == 2));
    }
}
