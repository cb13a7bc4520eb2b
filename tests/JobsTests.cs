/*
 * Checks the game's behaviour end to end by running the scene from Scene.Build through the same
 * text commands that Program reads, then asserting on positions, component fields and displayed
 * text. The constructor clears the static engine state, rebuilds the scene and runs one step for
 * each test. Most tests first play Intro so the player can move. Play splits a string on ';' and
 * sends each part to Program.Command; Peak and Talk read results between steps. One step is 0.02
 * s, so walking at velX 5 covers about 0.1 per step, which is where the step counts in the tests
 * come from.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobsTests
{
    /// <summary>
    /// Starts the TV's talk, pages through its two lines with two Jump presses that each span one
    /// step, then waits 40 steps before a test begins.
    /// </summary>
    const string Intro = "send TV Desactivar; press Jump; wait 1; release Jump; wait 1; press Jump; wait 1; release Jump; wait 40";
    readonly GameObject player;

    public JobsTests()
    {
        // Engine.objects is static, so without this reset each test would add a second scene to
        // the objects left by the one before.
        Engine.Reset();
        Scene.Build();
        Engine.Step();
        player = Program.Named("Player");
    }

    static void Play(string commands)
    {
        foreach (string line in commands.Split(';'))
        {
            Program.Command(line);
        }
    }

    static T Get<T>(string name)
    {
        return Program.Named(name).GetComponent<T>();
    }

    Vector3 Position
    {
        get { return player.transform.position; }
    }

    /// <summary>
    /// Returns the highest centre y reached during the given number of steps, counting the starting
    /// height.
    /// </summary>
    float Peak(int frames)
    {
        float peak = Position.y;
        for (int i = 0; i < frames; i++)
        {
            Engine.Step();
            peak = Math.Max(peak, Position.y);
        }
        return peak;
    }

    string Talk()
    {
        // Returns null while the dialogue box is hidden, so a test can check that no talk is
        // showing.
        return Program.Named("DialogueText").activeSelf ? Get<Text>("DialogueText").text : null;
    }

    [Fact]
    public void WalkMovesVelXPerSecondAndStopsFlushAtTheWall()
    {
        Play(Intro + "; hold Horizontal -1; wait 11");
        // The test expects x -1 after 11 steps at 0.1 per step; after 60 more steps the player has
        // stopped at -5 + 0.25 = -4.75.
        Assert.Equal(-1f, Position.x, 3);
        Play("wait 60");
        Assert.Equal(-4.75f, Position.x, 3);
    }

    [Fact]
    public void WalkStopsAtTheNearestOfTheWallsItsRaysHit()
    {
        // A thin box at ankle height with its face at x -4.97; walking has to stop on it, at -4.97
        // + 0.25 = -4.72, before the wall behind it.
        Scene.Box("Skirting", -5, -4.97f, 0, 0.2f, false);
        Play(Intro + "; hold Horizontal -1; wait 70");
        Assert.Equal(-4.72f, Position.x, 3);
    }

    [Fact]
    public void JumpLandsAndIsLowerWhenReleasedEarlyAndNotRepeatedInTheAir()
    {
        // Jump is held for the whole rise, giving a full peak near 1.82 and a landing at 0.5.
        Play(Intro + "; press Jump");
        Assert.Equal(1.82f, Peak(40), 2);
        Assert.Equal(0.5f, Position.y, 3);
        // Released after three steps, the jump is shorter; the last press comes in mid-air after
        // 14 steps, and y must still fall on the next two steps.
        Play("release Jump; wait 1; press Jump; wait 3; release Jump");
        Assert.InRange(Peak(40), 0.6f, 1.5f);
        Play("press Jump; wait 14; release Jump; wait 1; press Jump");
        float pressedAt = Position.y;
        Engine.Step();
        Engine.Step();
        Assert.True(Position.y < pressedAt);
    }

    [Fact]
    public void JumpLandsOnTheNearestOfTheFloorsItsRaysHit()
    {
        // Two mats under the feet with tops at 0.05 and 0.1; landing must use the higher one,
        // which gives a centre of 0.1 + 0.5 = 0.6.
        Scene.Box("LowMat", -0.3f, -0.1f, -0.5f, 0.05f, false);
        Scene.Box("HighMat", 0.1f, 0.3f, -0.5f, 0.1f, false);
        Play(Intro + "; press Jump");
        Peak(40);
        Assert.Equal(0.6f, Position.y, 3);
    }

    [Fact]
    public void ABufferedJumpBeforeLandingStillJumps()
    {
        // Jump is pressed again while the player is still falling from the first jump, and it must
        // still produce a second jump above 1.5.
        Play(Intro + "; press Jump; wait 20; release Jump; wait 1; press Jump");
        Assert.True(Peak(30) > 1.5f);
    }

    [Fact]
    public void WalkingOffALedgeFalls()
    {
        Play(Intro);
        // Puts the player on the upper floor (centre 3.5) near its right end at x 30, so walking
        // right takes it over the edge.
        player.transform.position = new Vector3(29, 3.5f, 0);
        Play("hold Horizontal 1; wait 10");
        Assert.Equal(3.5f, Position.y, 3);
        Play("wait 40");
        Assert.Equal(0.5f, Position.y, 3);
    }

    [Fact]
    public void JumpUnderTheLowCeilingStopsAtItsUndersideAndFallsBack()
    {
        // 380 steps to the right bring the player under the low ceiling (x 36 to 40); the peak is
        // its underside 1.8 minus the half height 0.5.
        Play(Intro + "; hold Horizontal 1; wait 380; hold Horizontal 0; wait 5; press Jump");
        Assert.Equal(1.3f, Peak(40), 3);
        Assert.Equal(0.5f, Position.y, 3);
    }

    [Fact]
    public void JumpStopsAtTheNearestOfTheCeilingsItsRaysHit()
    {
        // A beam with its underside at 1.79 below the low ceiling caps the peak at 1.29.
        Scene.Box("Beam", 36, 38, 1.79f, 1.8f, false);
        Play(Intro + "; hold Horizontal 1; wait 380; hold Horizontal 0; wait 5; press Jump");
        Assert.Equal(1.29f, Peak(40), 3);
    }

    [Fact]
    public void StairsAreBoardedWithUpClimbedAndDescendedWithDown()
    {
        StairsMovement stairs = player.GetComponent<StairsMovement>();
        Animator anim = Get<Animator>("Pelvis");
        // Walks toward the stair and holds up for 10 steps while still walking, so the player
        // boards the stair.
        Play(Intro + "; hold Horizontal 1; wait 190; hold Vertical 1; wait 10; hold Vertical 0");
        Assert.True(stairs.onStairs);
        Assert.True(anim.GetBool("Walk"));
        Play("hold Horizontal 0; wait 1");
        Assert.True(anim.GetBool("Idle"));
        // Climbing to the top leaves the stair onto the upper floor, with the centre at 3.5.
        Play("hold Horizontal 1; wait 115; hold Horizontal 0; wait 20");
        Assert.False(stairs.onStairs);
        Assert.Equal(3.5f, Position.y, 3);
        // Left plus down boards the stair again from the top, and the descent ends back on the
        // floor left of the stair's foot at x 20.
        Play("hold Horizontal -1; hold Vertical -1; wait 15; hold Vertical 0");
        Assert.True(stairs.onStairs);
        Play("wait 100");
        Assert.False(stairs.onStairs);
        Assert.Equal(0.5f, Position.y, 3);
        Assert.True(Position.x < 20f);
    }

    [Fact]
    public void EnteringASecondStairWhileOnAStairKeepsClimbing()
    {
        // A second trigger filling the same space as the stair, so a new OnTriggerEnter2D reaches
        // the player while it is already on the stair.
        Scene.Box("SecondStair", 20, 24.5f, 0, 5, true, "Stairs");
        Play(Intro + "; hold Horizontal 1; wait 190; hold Vertical 1; wait 10; hold Vertical 0; wait 20");
        Assert.True(Position.y > 1);
    }

    [Fact]
    public void WalkingIntoTheStairWithoutUpPassesIt()
    {
        // Without holding up, the walk crosses the stair's trigger at floor height.
        Play(Intro + "; hold Horizontal 1; wait 230");
        Assert.False(player.GetComponent<StairsMovement>().onStairs);
        Assert.Equal(0.5f, Position.y, 3);
        Assert.True(Position.x > 22f);
    }

    [Fact]
    public void AnimationFlagsFollowWalkingStandingJumpingAndDying()
    {
        Animator anim = Get<Animator>("Pelvis");
        Play(Intro);
        Assert.True(anim.GetBool("Idle"));
        Play("hold Horizontal 1; wait 2");
        Assert.True(anim.GetBool("Walk"));
        Assert.False(anim.GetBool("Idle"));
        Play("hold Horizontal 0; press Jump; wait 5");
        Assert.True(anim.GetBool("Jump"));
        Assert.False(anim.GetBool("Walk") || anim.GetBool("Idle"));
        Play("send Player StartDie; wait 1");
        Assert.True(anim.GetBool("Die"));
    }

    [Fact]
    public void PelvisFacesTheLastHorizontalInput()
    {
        Transform pelvis = Program.Named("Pelvis").transform;
        // The facing must remain after the axis returns to 0, so it follows the last non-zero
        // input.
        Play("hold Horizontal -1; wait 1; hold Horizontal 0; wait 1");
        Assert.True(pelvis.localScale.x < 0);
        Play("hold Horizontal 1; wait 1; hold Horizontal 0; wait 1");
        Assert.True(pelvis.localScale.x > 0);
    }

    [Fact]
    public void CameraClosesSmoothlyOnThePlayerAndKeepsItsZ()
    {
        Transform camera = Program.Named("Camera").transform;
        Play(Intro + "; hold Horizontal 1; wait 30; press Jump; wait 8");
        // While moving, the camera must lag behind the player, sitting between its start and the
        // player on both axes.
        Assert.InRange(camera.position.x, 0.5f, Position.x - 0.5f);
        Assert.InRange(camera.position.y, 0.51f, Position.y - 0.1f);
        Play("hold Horizontal 0; wait 200");
        Assert.Equal(Position.x, camera.position.x, 2);
        Assert.Equal(-10f, camera.position.z);
    }

    [Fact]
    public void HoldingUpByAnNpcTalksLineByLineWhileFrozen()
    {
        // 140 steps end inside the Friend's zone (x 13 to 15); a single step holding up opens the
        // talk.
        Play(Intro + "; hold Horizontal 1; wait 140; hold Horizontal 0; hold Vertical 1; wait 1; hold Vertical 0");
        Assert.Equal("Good to see you out.", Talk());
        Assert.True(player.GetComponent<OutOfControl>().isOutOfControl);
        Play("press Jump; wait 1; release Jump; wait 1");
        Assert.Equal("Let's find somewhere calmer.", Talk());
        Play("press Jump; wait 1; release Jump; wait 1");
        Assert.Null(Talk());
        Assert.False(player.GetComponent<OutOfControl>().isOutOfControl);
        // The Jump press that closed the talk must not also start a jump, so the peak stays at the
        // standing height of 0.5.
        Assert.Equal(0.5f, Peak(30), 3);
    }

    [Fact]
    public void HoldingUpOutsideAnNpcTriggerStartsNoTalk()
    {
        // 83 steps stop short of the Neighbour's zone (x 9 to 11), so holding up there starts
        // nothing; walking in while up is still held then starts the talk.
        Play(Intro + "; hold Horizontal 1; wait 83; hold Horizontal 0; hold Vertical 1; wait 5");
        Assert.Null(Talk());
        Play("hold Horizontal 1; wait 8");
        Assert.Equal("Oh, hello there.", Talk());
    }

    [Fact]
    public void EachFlashbackFadesThenShowsItsOwnRowOfSentences()
    {
        Image white = Get<Image>("White");
        Text sentence = Get<Text>("FlashbackText");
        // Stops inside the Neighbour's zone; each round opens a talk with up, pages it with two
        // Jump presses, then waits for the white fade.
        Play(Intro + "; hold Horizontal 1; wait 92; hold Horizontal 0; wait 20");
        foreach (string row in new[] { "1", "2", "3" })
        {
            Play("hold Vertical 1; wait 1; hold Vertical 0; press Jump; wait 1; release Jump; wait 1; press Jump; wait 1; release Jump; wait 75");
            Assert.True(white.color.a > 0.9f);
            Assert.True(player.GetComponent<OutOfControl>().isOutOfControl);
            Play("wait 76");
            // The sentence for flashback n contains the digit n, which shows that each round moves
            // on to the next row of sentences.
            Assert.Contains(row, sentence.text);
            Play("press Jump; wait 1; release Jump; wait 1; press Jump; wait 1; release Jump; wait 1; press Jump; wait 1; release Jump; wait 1");
            Assert.False(Program.Named("FlashbackText").activeSelf);
            Assert.False(player.GetComponent<OutOfControl>().isOutOfControl);
        }
    }

    [Fact]
    public void QuestZonesAdvanceTheChainInOrderOnce()
    {
        Text quest = Get<Text>("QuestText");
        // The first quest text is already set after the single step in the constructor.
        Assert.Equal("Pick up the mail from the MailBox.", quest.text);
        Play(Intro + "; hold Horizontal 1; wait 60");
        Assert.Equal("Go Back Home.", quest.text);
        Assert.True(Program.Named("QuestPanel").activeSelf);
        Assert.Equal("PastillaIn", Get<Animator>("QuestPanel").lastPlayed);
        // The finished zone's collider is disabled, so its quest can fire only once.
        Assert.False(Get<BoxCollider2D>("Mailbox").enabled);
        // Back at the Door (x -1.5 to -0.5), the BackHome quest is current now, so the chain moves
        // on.
        Play("hold Horizontal -1; wait 70");
        Assert.Equal("Look for someone to talk.", quest.text);
        Play("hold Horizontal 1; wait 145; hold Horizontal 0");
        Assert.Equal("Look for somewhere else to be comfortable", quest.text);
        // The Friend's zone both finishes the Talk quest and starts its talk.
        Assert.Equal("Good to see you out.", Talk());
    }

    [Fact]
    public void AQuestZoneOutOfChainOrderIsIgnoredAndStaysEnabled()
    {
        // Walking left first reaches the Door while Mail is still current, so nothing changes and
        // the Door stays enabled.
        Play(Intro + "; hold Horizontal -1; wait 15");
        Assert.Equal("Pick up the mail from the MailBox.", Get<Text>("QuestText").text);
        Assert.True(Get<BoxCollider2D>("Door").enabled);
    }

    [Fact]
    public void LifeDrainsOutsideSafeZonesAndRespawnsAtZero()
    {
        timestop life = player.GetComponent<timestop>();
        Play(Intro + "; hold Horizontal 1; wait 30; hold Horizontal 0; wait 50");
        // 80 steps (1.6 s) outside home drain life to between 8.5 and 9.5, and the bar's x scale
        // equals life divided by fullLife of 10.
        Assert.InRange(life.life, 8.5f, 9.5f);
        Assert.Equal(life.life / 10, Get<Transform>("LifeBar").localScale.x, 4);
        // Once the drain reaches zero, the player is moved back to the Start point at x 0 with
        // full life.
        Play("wait 450");
        Assert.Equal(0f, Position.x, 3);
        Assert.Equal(10f, life.life);
    }

    [Fact]
    public void LifeRefillsInsideHomeUpToFullLife()
    {
        timestop life = player.GetComponent<timestop>();
        // Walks out so life drains, then walks back into the home zone, where it must refill to
        // exactly 10.
        Play(Intro + "; hold Horizontal 1; wait 50; hold Horizontal -1; wait 50; hold Horizontal 0; wait 30");
        Assert.True(life.life < 10);
        Play("wait 200");
        Assert.Equal(10f, life.life);
    }

    [Fact]
    public void TvIntroStartsItsTalkHidesTheTvAndPlaysHomeMusic()
    {
        // Before the TV receives Desactivar, the player stays out of control.
        Play("wait 5");
        Assert.True(player.GetComponent<OutOfControl>().isOutOfControl);
        Play("send TV Desactivar; wait 1");
        Assert.Equal("Another day at home.", Talk());
        Assert.False(Get<SpriteRenderer>("TV").enabled);
        Assert.False(Program.Named("Negro").activeSelf);
        AudioSource audio = player.GetComponent<AudioSource>();
        Assert.True(audio.isPlaying);
        Assert.Equal("Home", audio.clip.name);
    }

    [Fact]
    public void EscapeQuits()
    {
        bool quit = false;
        // Application.quitting is static, so this handler stays subscribed after the test ends.
        Application.quitting += () => quit = true;
        Play("key Escape");
        Assert.True(quit);
    }

    [Fact]
    public void DeathFreezesThePlayerUntilEndDie()
    {
        // During death, walking input must not move the player; EndDie, sent to the pelvis, clears
        // the Die flag and gives control back.
        Play(Intro + "; send Player StartDie; hold Horizontal 1; wait 5");
        Assert.Equal(0f, Position.x, 3);
        Play("send Pelvis EndDie; wait 5");
        Assert.False(Get<Animator>("Pelvis").GetBool("Die"));
        Assert.True(Position.x > 0.2f);
    }

    [Fact]
    public void DialogHidesAtStartAndShowsItsSentence()
    {
        Assert.False(Program.Named("Dialog").activeSelf);
        // The sentence reaches ShowSentence as one argument because Command keeps everything after
        // the third word together.
        Play("send Dialog ShowSentence Hello there");
        Assert.Equal("Hello there", Get<TMPro.TextMeshProUGUI>("Dialog").text);
    }
}
