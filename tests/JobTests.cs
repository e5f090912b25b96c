/*
 * Plays the example level through the engine's frame loop and checks each game object's rule
 * against the ball's position, velocity, gravity and size, the score, the countdown text, sprites
 * and the printed sound lines. xUnit makes a new instance for each test, so the constructor
 * reloads level 1 every time. Host, Time, Physics2D and PlayerPrefs keep static state, so the
 * assembly attribute turns off parallel runs. Tests put the ball in place with Place rather than
 * rolling it there.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Program;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of the game, each on the example's level as the start loads it.
public class JobTests
{
    /// <summary>
    /// Captures console writes so tests can look for "sound: ..." and "no ad".
    /// </summary>
    private readonly StringWriter console = new StringWriter();
    private readonly PlayerController player;
    private readonly Rigidbody2D body;

    public JobTests()
    {
        Console.SetOut(console);
        // The held keys are static and would otherwise carry over from an earlier test.
        Array.ForEach(Enum.GetValues<KeyCode>(), Host.Release);
        Program.Load();
        player = Object.FindObjectOfType<PlayerController>();
        body = player.GetComponent<Rigidbody2D>();
        // Two frames let every active script run Start, so the Instance properties and the respawn
        // point are set.
        Run(2);
    }

    /// <summary>
    /// The release is seen by GetKeyUp only in the next frame that runs.
    /// </summary>
    private static void Hold(KeyCode key, int frames)
    {
        Host.Hold(key);
        Run(frames);
        Host.Release(key);
    }

    // Puts the ball at rest at x, on the floor unless y is given, and runs one frame.
    private void Place(float x, float y = 1)
    {
        player.transform.position = new Vector3(x, y, 0);
        body.velocity = Vector3.zero;
        Run(1);
    }

    // Runs frames until the ball jumps and returns the speed of that jump.
    private float NextJump()
    {
        // Gravity only lowers the vertical speed from frame to frame, so any rise to a positive
        // value marks a jump. After 300 frames, 6 s, it gives up and returns 0.
        for (int i = 0; i < 300; i++)
        {
            float before = body.velocity.y;
            Run(1);
            if (body.velocity.y > 0 && body.velocity.y > before)
            {
                return body.velocity.y;
            }
        }
        return 0;
    }

    private int Score => GameDataController.Instance.score;

    private string Countdown => GameController.Instance.countdownText.text;

    private static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    [Fact]
    public void RollMovesAtTheSizesSpeedAndSpinsTheSprite()
    {
        Hold(KeyCode.LeftArrow, 5);
        Assert.Equal(-5.5f, body.velocity.x);
        Assert.True(player.bounceSmall.transform.eulerAngles.z > 0);
        Run(1);
        Assert.Equal(0, body.velocity.x);
        player.MoveRight();
        Run(1);
        Assert.Equal(5.5f, body.velocity.x);
        player.StopMove();
        Assert.Equal(0, body.velocity.x);

        Place(4);
        float angle = player.bounceBig.transform.eulerAngles.z;
        Hold(KeyCode.RightArrow, 5);
        Assert.Equal(6f, body.velocity.x);
        Assert.True(player.bounceBig.transform.eulerAngles.z < angle);
    }

    [Fact]
    public void JumpWorksOnTheGroundOnlyAndReleaseStopsRolling()
    {
        // Dropped from y 4, the ball is still in the air three frames later, so up does not jump
        // and it keeps falling. The 60 frames let it land.
        Place(-2, 4);
        Run(2);
        Hold(KeyCode.UpArrow, 1);
        Assert.True(body.velocity.y < 0);
        Run(60);

        body.velocity = new Vector2(3, 0);
        Hold(KeyCode.UpArrow, 1);
        Assert.Equal(12.5f, body.velocity.y);
        Assert.Equal(3f, body.velocity.x);
        Run(1);
        Assert.Equal(0, body.velocity.x);
        Assert.True(body.velocity.y > 0);
    }

    [Fact]
    public void PumpMakesTheBallBigAndBridgeSmall()
    {
        Place(4);
        Assert.True(player.isBig);
        Assert.True(player.bounceBig.activeSelf);
        Assert.False(player.bounceSmall.activeSelf);
        Place(30);
        Assert.False(player.isBig);
        Assert.True(player.bounceSmall.activeSelf);
    }

    [Fact]
    public void SpeedPowerGivesSpeed7ForThreeSeconds()
    {
        Place(8);
        Assert.Equal("3", Countdown);
        Hold(KeyCode.RightArrow, 5);
        Assert.Equal(7f, body.velocity.x);
        // 150 frames are the 3 s of the power, so the countdown empties and the small ball's 5.5
        // returns.
        Run(150);
        Assert.Equal(string.Empty, Countdown);
        Hold(KeyCode.RightArrow, 5);
        Assert.Equal(5.5f, body.velocity.x);
    }

    [Fact]
    public void FlyingPowerLiftsTheBallInTheAirForEightSeconds()
    {
        Place(12);
        Assert.Equal("8", Countdown);
        Hold(KeyCode.UpArrow, 40);
        Assert.Equal(12.5f, body.velocity.y);
        Assert.True(player.transform.position.y > 4);
        // 400 frames are the 8 s of flight. Afterwards, up held in mid-air no longer lifts the
        // ball.
        Run(400);
        Place(-2, 4);
        Hold(KeyCode.UpArrow, 10);
        Assert.True(body.velocity.y < 0);
    }

    [Fact]
    public void ReserveTurnsGravityUpwardForThirteenSeconds()
    {
        // No spring, so only the ball itself sets its jump force.
        Object.Destroy(GameObject.Find("Spring"));
        Place(20);
        player.ChangeBig();
        Assert.Equal("13", Countdown);
        Assert.Equal(-1, body.gravityScale);
        Assert.Equal(0.95f, player.groundCheck.localPosition.y, 4);
        // Two seconds of upward gravity carry the ball to the ceiling. The ceiling's bottom at 6.5
        // stops its 1-high box with its centre at y 6.
        Run(100);
        Assert.Equal(6f, player.transform.position.y, 3);
        Hold(KeyCode.UpArrow, 1);
        Assert.Equal(-8f, body.velocity.y);
        // 550 more frames, 11 s, add up to 13 s with the 100 before, so gravity returns to 2.
        Run(550);
        Assert.Equal(2, body.gravityScale);
        Assert.Equal(-0.55f, player.groundCheck.localPosition.y, 4);
        Place(18);
        Hold(KeyCode.UpArrow, 1);
        Assert.Equal(15f, body.velocity.y);
    }

    [Fact]
    public void SpringAddsToTheJumpWhileUpIsHeld()
    {
        Place(16);
        Host.Hold(KeyCode.UpArrow);
        // Each jump taken while up stays held adds 1.5 to the last: 12.5, then 14, then 15.5.
        Assert.Equal(new[] { 12.5f, 14f, 15.5f }, new[] { NextJump(), NextJump(), NextJump() });
        Host.Release(KeyCode.UpArrow);
        // Four seconds with up released reset the bonus, so the next jump is back to 12.5.
        Run(200);
        Host.Hold(KeyCode.UpArrow);
        Assert.Equal(12.5f, NextJump());
        Host.Release(KeyCode.UpArrow);
    }

    [Fact]
    public void WaterSinksTheSmallBallAndFloatsTheBigOne()
    {
        Host.Hold(KeyCode.UpArrow);
        Place(25.5f);
        // In water the small ball jumps at 9 rather than 12.5 and keeps its gravity of 2.
        Assert.Equal(9f, body.velocity.y);
        Assert.Equal(2, body.gravityScale);
        Place(21.5f);
        Assert.Equal(12f, NextJump());
        Host.Release(KeyCode.UpArrow);

        // Place(4) first makes the ball big at the pump. In water the big ball's gravity turns to
        // -1, so it floats above 2.5.
        Place(4);
        Place(25.5f);
        Run(1);
        Assert.Equal(-1, body.gravityScale);
        Run(100);
        Assert.True(player.transform.position.y > 2.5f);
        Place(21.5f, 3);
        body.velocity = new Vector2(2, 3);
        Run(2);
        Assert.Equal(2, body.gravityScale);
        Assert.Equal(0, body.velocity.x);
    }

    [Fact]
    public void EnemyPatrolsTurnsAtBricksAndKills()
    {
        Transform enemy = GameObject.Find("Enemy").transform;
        float x = enemy.position.x;
        Run(10);
        // 10 frames are 0.2 s, so moving 0.22 means 1.1 units a second. From x 42 to the right
        // brick's face at 44.5, less half its width, is 2 units, well within the 150 frames that
        // follow.
        Assert.Equal(x + 0.22f, enemy.position.x, 3);
        Run(150);
        x = enemy.position.x;
        Run(10);
        Assert.Equal(x - 0.22f, enemy.position.x, 3);
        enemy.GetComponent<EnemyController>().isHorizontal = false;
        float y = enemy.position.y;
        Run(10);
        Assert.True(enemy.position.y != y);

        Place(enemy.position.x, enemy.position.y);
        Assert.True(player.IsDie);
        Assert.Equal("isDie", player.bounceSmall.GetComponent<Animator>().trigger);
    }

    [Fact]
    public void PowerPoleKillsWithTheDieSound()
    {
        Place(48);
        // At 5.5 units a second, 20 frames cover 2.2 units, more than the 1 unit the ball at 48
        // must roll to touch the pole at 50.
        Hold(KeyCode.RightArrow, 20);
        Assert.Contains("sound: die", console.ToString());
        Assert.True(player.IsDie);
    }

    [Fact]
    public void DeadBallRespawnsAtTheStartAsItBegan()
    {
        Place(4);
        Place(20);
        Run(50);
        // The reserve has turned the big ball's gravity to -1, and the death must reset that as
        // well as the size.
        Assert.Equal(-1, body.gravityScale);
        Transform enemy = GameObject.Find("Enemy").transform;
        Place(enemy.position.x, enemy.position.y);
        Assert.Equal("isDie", player.bounceBig.GetComponent<Animator>().trigger);
        // 50 frames cover the one-second wait in GameController.Respawn.
        Run(50);
        Assert.False(player.IsDie);
        // The respawn point is still the start, taken from the ball's position in
        // GameController.Start.
        Assert.Equal(new Vector3(0, 1, 0), player.transform.position);
        Assert.False(player.isBig);
        Assert.Equal(2, body.gravityScale);
        Assert.Equal(0, body.velocity.y);
        Hold(KeyCode.RightArrow, 5);
        Assert.Equal(5.5f, body.velocity.x);
    }

    [Fact]
    public void CheckpointCountsOnceAndBecomesTheRespawnPoint()
    {
        Place(33);
        Place(31);
        Place(33);
        Assert.Equal(500, Score);
        // One item sound splits the output into two parts, so the sound played only once.
        Assert.Equal(2, console.ToString().Split("sound: item").Length);
        Assert.Equal(new Vector3(33, 1, 0), GameController.Instance.CurrentCheckpoint);
        Assert.NotNull(GameObject.Find("Unlocked"));
        Assert.Null(GameObject.Find("Locked"));
    }

    [Fact]
    public void RingsCountOnceGreyTheirTilesAndOpenTheGateWhenAllArePassed()
    {
        Transform gateLock = GameObject.Find("GateLock").transform;
        Place(36);
        Place(38);
        Place(36);
        Assert.Equal(500, Score);
        Assert.Contains("sound: circle", console.ToString());
        foreach (Transform tile in GameObject.Find("Ring1").transform)
        {
            Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1), tile.GetComponent<SpriteRenderer>().color);
        }
        // Only one of the two rings has been passed, so the lock stays closed.
        Run(100);
        Assert.Equal(3.5f, gateLock.position.y);

        // Passing Ring2 makes two passed rings out of two, so AddScore unlocks the gate, and
        // within 100 frames the lock reaches its end at y -3.
        Place(53);
        Run(100);
        Assert.Equal(1000, Score);
        Assert.Equal(-3f, gateLock.position.y);
    }

    [Fact]
    public void ExtraLifeAddsPointsAndLeaves()
    {
        Place(56);
        Run(1);
        Assert.Equal(1000, Score);
        Assert.Contains("sound: item", console.ToString());
        Assert.Null(GameObject.Find("Life"));
    }

    [Fact]
    public void GateShowsTheWinMenuWithScoreAndStars()
    {
        Place(50, 2);
        Run(60);
        Place(33);
        Place(56);
        Place(61);
        Run(200);
        Assert.Contains("sound: item", console.ToString());
        Assert.Equal("LEVEL 1", Get<Text>("LevelText").text);
        // 500 for the checkpoint plus 1000 for the life make 1500, padded to seven digits. The one
        // death at the pole leaves 3 - 1 = 2 stars.
        Assert.Equal("0001500", Get<Text>("ScoreText").text);
        Assert.NotNull(GameObject.Find("Star2"));
        Assert.Null(GameObject.Find("Star3"));
    }

    [Fact]
    public void StarsNeverGoBelowNone()
    {
        // Four deaths give 3 - 4 = -1 stars, which Mathf.Max clamps to 0, so not even Star1 stays.
        for (int i = 0; i < 4; i++)
        {
            Place(50, 2);
            Run(60);
        }
        Place(61);
        Run(5);
        Assert.Null(GameObject.Find("Star1"));
    }

    [Fact]
    public void NextLevelLoadsTheFollowingScene()
    {
        Place(61);
        // Two frames let GameController's coroutine wait its frame and pass the score to the menu.
        Run(2);
        WinMenuController.Instance.NextLevel();
        Assert.Contains("no ad", console.ToString());
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal("level2", Host.Scene);
    }

    [Fact]
    public void MovingObjectSlidesToItsEndAfterTheDelayAndSwapsTheEnds()
    {
        GameObjectMove gateLock = Get<GameObjectMove>("GateLock");
        gateLock.isMove = true;
        // 25 frames are the 0.5 s delay, so the lock has not moved yet. The slide ends on the 59th
        // frame, and the ends are then swapped so that a second move would go back.
        Run(25);
        Assert.Equal(3.5f, gateLock.transform.position.y);
        Run(33);
        Assert.True(gateLock.isMove);
        Run(1);
        Assert.False(gateLock.isMove);
        Assert.Equal(new Vector3(59, -3, 0), gateLock.transform.localPosition);
        Assert.Equal(new Vector3(59, -3, 0), gateLock.startPoint);
        Assert.Equal(new Vector3(59, 3.5f, 0), gateLock.endPoint);
    }

    [Fact]
    public void EditorGridSnapsToTheCells()
    {
        Transform sign = GameObject.Find("Sign").transform;
        // The test expects rounding to whole units: (1.3, 2.7) has become (1, 3) after the
        // constructor's frames, and (2.6, -0.7) becomes (3, -1).
        Assert.Equal(new Vector3(1, 3, 0), sign.position);
        sign.position = new Vector3(2.6f, -0.7f, 0);
        Run(1);
        Assert.Equal(new Vector3(3, -1, 0), sign.position);
    }
}
