/*
 * Drives the game's scripts only through Host.Command strings and checks the status line that the
 * final command prints, parsed into a dictionary so each assertion picks fields by key. Timings
 * are given as waits in seconds, which Host turns into 60 frames a second, so delays are checked
 * just before and just after they run out. Layer bits from LayerMask.GetMask carry over from test
 * to test, but no assertion depends on their values.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// One test a job, through the scripts as the example host joins them; the engine stand-in is static,
// so all run one at a time in this class, each from a fresh level 0.
public class JobTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each one begins from Host.Start, with
    /// everything cleared and level 0 loaded.
    /// </summary>
    public JobTests() => Host.Start();

    private static Dictionary<string, string> Run(params string[] commands)
    {
        // The aggregate ignores the earlier results, so only the final command's status is split
        // into words.
        var words = commands.Aggregate("", (_, command) => Host.Command(command)).Split(' ');
        // Word 2i becomes a key and word 2i+1 its value, e.g. "scene 0 score 0" gives scene=0 and
        // score=0.
        return Enumerable.Range(0, words.Length / 2).ToDictionary(i => words[2 * i], i => words[2 * i + 1]);
    }

    [Fact]
    public void RunMovesAtEightTimesTheInputAndKeepsFacingWhenStanding()
    {
        var s = Run("move -1 0");
        Assert.Equal(("-8,0", "-1", "True"), (s["player"], s["facing"], s["running"]));
        s = Run("move 0 0");
        Assert.Equal(("0,0", "-1", "False"), (s["player"], s["facing"], s["running"]));
    }

    [Fact]
    public void JumpOnlyWithTheFeetOnGround()
    {
        // Touching only the Ladder layer leaves the jump without effect; touching Ground gives an
        // upward 16.5.
        Assert.Equal("0,0", Run("touch Ladder", "jump")["player"]);
        Assert.Equal("0,16.5", Run("touch Ground", "jump")["player"]);
    }

    [Fact]
    public void ClimbOnALadderWithoutGravity()
    {
        var s = Run("touch Ladder", "move 0 -1");
        Assert.Equal(("0,-4", "0", "True"), (s["player"], s["gravity"], s["climbing"]));
        s = Run("move 0 0");
        // Stopping on the ladder keeps gravity at 0; it returns to 1 only when the ladder is no
        // longer touched.
        Assert.Equal(("0,0", "0", "False"), (s["player"], s["gravity"], s["climbing"]));
        Assert.Equal("1", Run("touch Ground")["gravity"]);
    }

    [Fact]
    public void ShootTheWayThePlayerFacesAndEveryHitUsesUpTheBullet()
    {
        var s = Run("move -1 0", "move 0 0", "fire");
        Assert.Equal(("1", "-5,0", "150"), (s["bullets"], s["bullet"], s["spin"]));
        s = Run("hit");
        Assert.Equal(("0", "0"), (s["enemies"], s["bullets"]));
        // With the enemy gone, hit sends the ground collider, and the bullet is still used up.
        Assert.Equal("0", Run("fire", "hit")["bullets"]);
        Assert.Contains(Object.FindObjectsOfType<BoxCollider2D>(), c => c.tag == "Ground");
    }

    [Fact]
    public void DeathTakesALifeAfterHalfASecondAndTheLastOneRestartsTheGame()
    {
        var s = Run("coin", "exit", "wait 1.5", "touch Hazard", "move 1 0");
        Assert.Equal(("True", "10,20"), (s["dead"], s["player"]));
        // The 0.45 s wait is 27 frames, short of the death delay; the next 3 frames cross it, and
        // level 1 reloads with the score kept.
        Assert.Equal("3", Run("wait 0.45")["lives"]);
        s = Run("wait 0.05");
        Assert.Equal(("1", "1", "2", "2", "False"), (s["scene"], s["score"], s["lives"], s["hearts"], s["dead"]));
        Assert.Equal("1", Run("touch WaterHazard", "wait 0.6")["hearts"]);
        s = Run("touch Enemies", "wait 0.6");
        // With one life left, an Enemies death returns to level 0 with the score and lives reset.
        Assert.Equal(("0", "0", "3", "3"), (s["scene"], s["score"], s["lives"], s["hearts"]));
    }

    [Fact]
    public void ACoinScoresOnceForThePlayerAndGoes()
    {
        var coin = Object.FindObjectOfType<CoinPicker>().gameObject;
        coin.SendMessage("OnTriggerEnter2D", Object.FindObjectOfType<EnemyMovement>().GetComponent<BoxCollider2D>());
        Assert.Equal("0", Run("")["score"]);
        var body = Object.FindObjectOfType<PlayerController>().GetComponent<CapsuleCollider2D>();
        coin.SendMessage("OnTriggerEnter2D", body);
        // Both messages arrive before a frame sweeps the destroyed coin away, so scoring once
        // depends on the coin script itself.
        coin.SendMessage("OnTriggerEnter2D", body);
        var s = Run("");
        Assert.Equal(("1", "1"), (s["score"], s["coins"]));
    }

    [Fact]
    public void TheEnemyTurnsBackAtTheEdge()
    {
        var s = Run("");
        Assert.Equal(("1,0", "1"), (s["enemy"], s["enemy-facing"]));
        s = Run("edge");
        Assert.Equal(("-1,0", "-1"), (s["enemy"], s["enemy-facing"]));
    }

    [Fact]
    public void TheExitLoadsTheNextLevelAfterItsDelayAndTheLastOneRestartsTheGame()
    {
        // The exit takes one frame and the 87 more frames of the wait still fall short of the
        // delay; the following 3 frames load level 1.
        Assert.Equal("0", Run("coin", "exit", "wait 1.45")["scene"]);
        var s = Run("wait 0.05");
        Assert.Equal(("1", "1"), (s["scene"], s["score"]));
        s = Run("exit", "wait 1.5");
        // Leaving level 1, the last of the two levels, goes back to level 0 with a score of 0.
        Assert.Equal(("0", "0"), (s["scene"], s["score"]));
    }

    [Fact]
    public void PickedCoinsStayGoneAfterADeathAndTheNextLevelBringsItsOwn()
    {
        Assert.Equal("1", Run("coin", "touch Hazard", "wait 0.6")["coins"]);
        Assert.Equal("2", Run("exit", "wait 1.5")["coins"]);
    }
}
