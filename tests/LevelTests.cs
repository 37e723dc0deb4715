/*
 * Checks of the level scripts one at a time. Most tests build a few bare objects with Scenes, set
 * the script's fields by name with Set, and place a test player from Walker by moving its
 * transform. They then run the simulation for set times and assert positions, angles, alphas,
 * masses and animator flags. The check times fall between a script's phases, so changing a speed
 * or wait in a test means recomputing them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Play
{
    /// <summary>
    /// A 2 by 2 trigger box at x, y for the player to enter.
    /// </summary>
    static GameObject Trigger(string name, float x, float y)
    {
        GameObject trigger = Scenes.Make(name, x, y);
        Scenes.Box(trigger, 2, 2, trigger: true);
        return trigger;
    }

    [Fact]
    public void AlternatorShuttlesBetweenItsPointsWithPauses()
    {
        // Made at (7, 7), yet at 0.4 s it is at the origin, so the shuttle runs between the origin
        // and endingPos.
        GameObject mover = Scenes.Make("Mover", 7, 7);
        mover.AddComponent<Alternator>().Set("endingPos", new Vector3(2, 0, 0)).Set("speed", 2f).Set("waitTime", 0.5f);
        Run(0.4f);
        Assert.Equal(Vector3.zero, mover.transform.position);
        // 2 units at speed 2 take 1 s after the 0.5 s wait, so it has arrived by 1.6 s. It is
        // still waiting there at 1.9 s, and by 3.3 s the 1 s trip back is done.
        Run(1.2f);
        Assert.Equal(new Vector3(2, 0, 0), mover.transform.position);
        Run(0.3f);
        Assert.Equal(new Vector3(2, 0, 0), mover.transform.position);
        Run(1.4f);
        Assert.Equal(Vector3.zero, mover.transform.position);
    }

    [Theory]
    [InlineData(false, 90)]
    [InlineData(true, 270)]
    public void RotatorTurnsWithoutStopEitherWayRound(bool flipped, float after1s)
    {
        GameObject wheel = Scenes.Make("Wheel");
        wheel.AddComponent<Rotator>().Set("rotateSpeed", 90f).Set("flipped", flipped);
        Run(1f);
        // Flipped turns the other way, so 90° after 1 s reads back as 270; the ±3 allows for the
        // last frame's step.
        Assert.InRange(wheel.transform.eulerAngles.z, after1s - 3, after1s + 3);
    }

    [Theory]
    [InlineData(false, 90)]
    [InlineData(true, 270)]
    public void RotatorTurnsInStepsAndPassesZero(bool flipped, float firstStep)
    {
        GameObject wheel = Scenes.Make("Wheel");
        wheel.AddComponent<Rotator>().Set("rotateDegrees", 90f).Set("waitTime", 0.5f).Set("rotateSpeed", 180f).Set("flipped", flipped);
        // Each 90° step at 180°/s takes 0.5 s, after a 0.5 s wait. 1.25 s shows one step, 4.35 s
        // four steps with 360 read as 0, and 5.37 s the fifth; flipped, each step lands 90° lower.
        Run(0.4f);
        Assert.Equal(0f, wheel.transform.eulerAngles.z);
        Run(0.85f);
        Assert.Equal(firstStep, wheel.transform.eulerAngles.z);
        Run(3.1f);
        Assert.Equal(0f, wheel.transform.eulerAngles.z);
        Run(1.02f);
        Assert.Equal(firstStep, wheel.transform.eulerAngles.z);
    }

    [Fact]
    public void RotatorStepsPast360FromAnyAngleWithAnyStep()
    {
        GameObject wheel = Scenes.Make("Wheel");
        // Starts off any multiple of the 100° step. The first step goes from 260 to 360, read as
        // 0; 40 comes after five steps (760 less 720) and 140 after six.
        wheel.transform.eulerAngles = new Vector3(0, 0, 260);
        wheel.AddComponent<Rotator>().Set("rotateDegrees", 100f).Set("waitTime", 0.5f).Set("rotateSpeed", 200f);
        Run(1.2f);
        Assert.Equal(0f, wheel.transform.eulerAngles.z);
        Run(3.5f);
        Assert.Equal(40f, wheel.transform.eulerAngles.z);
        Run(1f);
        Assert.Equal(140f, wheel.transform.eulerAngles.z);
    }

    [Fact]
    public void ScalePulserGrowsThenShrinksAtItsBackSpeed()
    {
        GameObject pulser = Scenes.Make("Pulser");
        pulser.AddComponent<ScalePulser>().Set("pulserTransform", pulser.transform).Set("pulseOutSpeed", 1f).Set("pulseBackSpeed", 2f);
        // At a pulse-out speed of 1 the scale is near 1.5 after 0.5 s, and by 1.2 s it is still
        // between 1.5 and 1.7.
        Run(0.5f);
        Assert.InRange(pulser.transform.localScale.x, 1.45f, 1.55f);
        Run(0.7f);
        Assert.InRange(pulser.transform.localScale.x, 1.5f, 1.7f);
    }

    [Fact]
    public void LaunchSliderSwingsTurnsWithHorizontalAndSetsLaunchingOnFire1()
    {
        Load("Game");
        GameObject aim = Scenes.Make("Launch Slider");
        Slider slider = aim.AddComponent<Slider>();
        aim.AddComponent<LaunchSlider>().Set("maxSpot", Scenes.Make("Max Spot", 0, 0, aim)).Set("rotateSpeed", 90f);
        // Horizontal held at 1 turns the aim 45° clockwise in 0.5 s, read as 315, while the slider
        // rises to about half and goes on past 0.6.
        Input.SetAxis("Horizontal", 1);
        Run(0.5f);
        Assert.InRange(slider.value, 0.4f, 0.6f);
        Assert.Equal(315f, aim.transform.eulerAngles.z, 0);
        Run(0.7f);
        Assert.InRange(slider.value, 0.6f, 0.9f);
        // Fire1 makes the Game scene's player launch and resets the aim to 0.
        Input.SetAxis("Fire1", 1);
        Engine.Frame();
        Assert.True(Player.launching);
        Assert.Equal(0f, aim.transform.eulerAngles.z);
    }

    [Fact]
    public void BreakingBlockCrumblesOnThePlayersTouchVanishesAndFadesBack()
    {
        GameObject block = Scenes.Block("Breaking", 0, 0, 2, 1);
        SpriteRenderer sprite = block.AddComponent<SpriteRenderer>();
        Sprite[] phases = { new Sprite("whole"), new Sprite("cracked"), new Sprite("crumbling"), new Sprite("dust") };
        sprite.sprite = phases[0];
        block.AddComponent<BreakingBlock>().Set("phases", phases).Set("breakSpeed", 0.5f).Set("respawnTime", 1f);
        // A dynamic player dropped onto the block from 1.2 above starts the crumbling.
        Walker(0, 1.2f, RigidbodyType2D.Dynamic);
        // Cracked by 0.8 s and dust by 1.9 s; by 2.4 s sprite and collider are off. 1 s later the
        // whole block is back, fading in from a low alpha, and it is fully opaque 1 s after that.
        Run(0.8f);
        Assert.Equal(phases[1], sprite.sprite);
        Run(1.1f);
        Assert.Equal(phases[3], sprite.sprite);
        Run(0.5f);
        Assert.False(sprite.enabled || block.GetComponent<BoxCollider2D>().enabled);
        Run(1f);
        Assert.True(sprite.enabled && block.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(phases[0], sprite.sprite);
        Assert.InRange(sprite.color.a, 0.01f, 0.5f);
        Run(1f);
        Assert.True(sprite.color.a >= 1);
    }

    [Fact]
    public void SwingingDoorOpensAndClosesAboutItsHinge()
    {
        GameObject door = Scenes.Make("Door");
        door.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        // The hinge is a child 1 above the door, and the door turns about it.
        var swing = door.AddComponent<SwingingDoor>().Set("hinge", Scenes.Make("Hinge", 0, 1, door).transform)
            .Set("openSpeed", 90f).Set("closeSpeed", -90f).Set("openAngle", 90f);
        Engine.Frame();
        swing.OpenDoor();
        Run(1.1f);
        // Turning 90° about the hinge at (0, 1) carries the door's origin from 1 below the hinge
        // to 1 right of it, at (1, 1). Closing turns it back to (0, 0).
        Assert.Equal(90f, door.transform.eulerAngles.z);
        Assert.Equal(1f, door.transform.position.x, 2);
        Assert.Equal(1f, door.transform.position.y, 2);
        swing.CloseDoor();
        Run(1.1f);
        Assert.Equal(0f, door.transform.eulerAngles.z);
        Assert.Equal(0f, door.transform.position.x, 2);
    }

    [Fact]
    public void LockedDoorKeyUnlocksWhileOccupiedAndLocks2sAfterTheLastExit()
    {
        GameObject door = Scenes.Make("Locker");
        door.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Rigidbody2D doorBody = door.GetComponent<Rigidbody2D>();
        // The key is a trigger at x 5 tied to the door. The door's mass shows its state: 9999
        // locked, 0.1 unlocked.
        Trigger("Key", 5, 0).AddComponent<LockedDoorKey>().Set("door", door.AddComponent<LockerDoor>());
        GameObject player = Walker(0, 0);
        Run(0.1f);
        Assert.Equal(9999f, doorBody.mass);
        player.transform.position = new Vector3(5, 0, 0);
        Run(0.1f);
        Assert.Equal(0.1f, doorBody.mass);
        player.transform.position = new Vector3(0, 0, 0);
        // Away for 1.5 s, under the 2 s delay, then back, so the door never locked.
        Run(1.5f);
        player.transform.position = new Vector3(5, 0, 0);
        Run(1f);
        Assert.Equal(0.1f, doorBody.mass);
        player.transform.position = new Vector3(0, 0, 0);
        // After the last exit the door is still open at 1.9 s and locked by 2.1 s.
        Run(1.9f);
        Assert.Equal(0.1f, doorBody.mass);
        Run(0.2f);
        Assert.Equal(9999f, doorBody.mass);
    }

    [Fact]
    public void FakeBlockFadesOutAsThePlayerNearsProximityShowFadesInEnabledOnPlayShows()
    {
        Load("Game");
        GameObject fake = Scenes.Make("Fake", 5, 0.5f), shown = Scenes.Make("Shown", -2, 0.5f), hidden = Scenes.Make("Hidden");
        SpriteRenderer fakeSprite = fake.AddComponent<SpriteRenderer>(), shownSprite = shown.AddComponent<SpriteRenderer>(), hiddenSprite = hidden.AddComponent<SpriteRenderer>();
        fakeSprite.size = new Vector2(2, 1);
        Scenes.Box(fake, 2, 1, trigger: true);
        Scenes.Box(shown, 1, 1, trigger: true);
        fake.AddComponent<FakeBlock>();
        shown.AddComponent<ProximityShow>().Set("distance", 4f);
        hiddenSprite.enabled = false;
        hidden.AddComponent<enabledOnPlay>().Set("enableObject", hiddenSprite);
        // One frame sets all three. The fake block's alpha grows with the player's distance and
        // the proximity sprite's falls with it; the checks show neither is kept within 0..1.
        // enabledOnPlay switches the hidden sprite on.
        Engine.Frame();
        Assert.Equal(1.5f, fakeSprite.color.a, 2);
        Assert.Equal(0.625f, shownSprite.color.a, 2);
        Assert.True(hiddenSprite.enabled);
        Player.transform.position = new Vector3(3, 0.5f, 0);
        Engine.Frame();
        Assert.Equal(0f, fakeSprite.color.a, 2);
        Assert.True(shownSprite.color.a < 0);
    }

    [Fact]
    public void PulseRampsTheLightUpThenDown()
    {
        Light light = Scenes.Make("Lamp").AddComponent<Light>();
        // Equal minimum and maximum waits fix the wait at 0.5 s. The intensity is still 1 at 0.4
        // s, about 2 at 1.5 s and near 3 at 2.7 s.
        light.gameObject.AddComponent<Pulse>().Set("light", light).Set("minWaitTime", 0.5f).Set("maxWaitTime", 0.5f);
        Run(0.4f);
        Assert.Equal(1f, light.intensity);
        Run(1.1f);
        Assert.InRange(light.intensity, 1.9f, 2.1f);
        Run(1.2f);
        Assert.InRange(light.intensity, 2.8f, 3f);
    }

    [Fact]
    public void BrushSwaysPopperSetsPlayerNearAndEyesFollowThePlayer()
    {
        GameObject brush = Trigger("Brush", 0, 0), popper = Trigger("Popper", 5, 0), face = Scenes.Make("Face", 0, 10);
        Animation sway = brush.AddComponent<Animation>();
        brush.AddComponent<Brush>();
        Animator near = popper.AddComponent<Animator>();
        popper.AddComponent<Popper>().Set("animator", near);
        GameObject eyes = Scenes.Make("Eyes", 0, 0, face), player = Walker(0, 0);
        face.AddComponent<TrackPlayer>().Set("eyes", eyes).Set("eyeRadius", 0.5f).Set("player", player);
        // Standing in the brush starts its Sway animation. The popper's playerNear turns on when
        // the player enters it and off once the player is far above.
        Run(0.1f);
        Assert.True(sway.IsPlaying("Sway"));
        Assert.False(near.GetBool("playerNear"));
        player.transform.position = new Vector3(5, 0, 0);
        Run(0.1f);
        Assert.True(near.GetBool("playerNear"));
        player.transform.position = new Vector3(0, 15, 0);
        Run(1f);
        Assert.False(near.GetBool("playerNear"));
        // After 1 s the eyes sit straight above the face at (0, 10), 0.24 toward the player
        // overhead and within the 0.5 radius.
        Assert.Equal(0f, eyes.transform.position.x, 2);
        Assert.Equal(10.24f, eyes.transform.position.y, 2);
    }

    [Fact]
    public void WindPushesThePlayerAndAnAlternatorSwingsItBothWays()
    {
        GameObject area = Trigger("Wind", 0, 0);
        WindArea wind = area.AddComponent<WindArea>();
        wind.windForce = 100;
        GameObject player = Walker(0, 0);
        // Inside the area, a force of 100 gives the player more than 1 of rightward speed within 1
        // s.
        Run(1f);
        Assert.True(player.GetComponent<Rigidbody2D>().velocity.x > 1);

        GameObject gust = Scenes.Make("Gust");
        // An alternating wind with no trigger. Its force swings from at least 5 to at most -5, and
        // the object turns about y to near 180 and back to near 0.
        WindArea alternator = gust.AddComponent<WindArea>().Set("alternator", true).Set("windStallTime", 0.5f);
        Run(0.6f);
        Assert.True(alternator.windForce >= 5);
        Assert.InRange(gust.transform.eulerAngles.y, 180f, 184f);
        Run(1.7f);
        Assert.True(alternator.windForce <= -5);
        // Adding 10 before % 360 maps both 355..360 and 0..5 into 5..15, so the check accepts an
        // angle within 5 of 0 from either side.
        Assert.InRange((gust.transform.eulerAngles.y + 10) % 360, 5, 15);
    }

    [Fact]
    public void ProceduralWalkerStepsItsFeetOntoTheGroundBelowItsLookers()
    {
        // Ground 40 wide and 1 thick, centred at y -0.5, with the walker 1.5 above.
        GameObject ground = Scenes.Block("Ground", 0, -0.5f, 40, 1);
        GameObject walker = Scenes.Make("Walker", 0, 1.5f);
        Scenes.Box(walker, 1, 1, body: RigidbodyType2D.Kinematic);
        GameObject[] feet = { Scenes.Make("Foot 0", 0, 0, walker), Scenes.Make("Foot 1", 0.5f, 0, walker) };
        GameObject Looker(float x) => Scenes.Make("Looker", x, 1.5f, walker);
        // Two lookers ahead and two behind; the feet are the solver targets, and ArmTarget and
        // armDistance start zeroed.
        walker.AddComponent<ProceduralWalker>().Set("head", Scenes.Make("Head", 0, 2, walker))
            .Set("ArmLookerRight", new[] { Looker(1), Looker(1.5f) }).Set("ArmLookerLeft", new[] { Looker(-1), Looker(-1.5f) })
            .Set("SolverTarget", feet).Set("ArmTarget", new Vector2[2]).Set("armDistance", new float[2])
            .Set("breakDistance", 0.5f).Set("armSpeed", 10f);
        // Within 1 s both feet stand on the ground at y 0, and the first has stepped ahead of the
        // body.
        Run(1f);
        foreach (GameObject foot in feet)
            Assert.Equal(0f, foot.transform.position.y, 1);
        Assert.True(feet[0].transform.position.x > walker.transform.position.x);
        // The ground drops out of reach with the feet on it: they step back to the last ground point.
        ground.transform.position += new Vector3(0, -10, 0);
        Run(2.5f);
        foreach (GameObject foot in feet)
            Assert.Equal(0f, foot.transform.position.y, 1);
    }

    [Fact]
    public void EventTriggersSpawnTheirPrefabOrSetTheirAnimatorsBoolOnce()
    {
        GameObject prefab = Scenes.Make("Spark", 20, 20), spawner = Trigger("Spawner", 0, 0), opener = Trigger("Opener", 5, 0);
        // Type 1 spawns the prefab; type 2 sets the named bool on the animator.
        spawner.AddComponent<EventTrigger>().Set("type", 1).Set("prefab", prefab);
        Animator gate = Scenes.Make("Gate").AddComponent<Animator>();
        opener.AddComponent<EventTrigger>().Set("type", 2).Set("animator", gate).Set("animatorBool", "open");
        GameObject player = Walker(0, 0);
        // The player visits the spawner, then the opener, then the spawner again, so a second
        // spawn would show up as a second clone.
        Run(0.1f);
        player.transform.position = new Vector3(5, 0, 0);
        Run(0.1f);
        player.transform.position = new Vector3(0, 0, 0);
        Run(0.1f);
        // Instantiated copies take the prefab's name plus "(Clone)". Exactly one is found,
        // parented to the spawner.
        GameObject[] sparks = Array.FindAll(UnityEngine.Object.FindObjectsOfType<GameObject>(), o => o.name == "Spark(Clone)");
        Assert.Single(sparks);
        Assert.Equal(spawner.transform, sparks[0].transform.parent);
        Assert.True(gate.GetBool("open"));
    }
}
