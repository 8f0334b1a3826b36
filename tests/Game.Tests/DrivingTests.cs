/*
 * Tests driving, changing form, firing, the in-game camera, slow motion, obstacles and pickups by
 * building a level with GameTest's helpers and counting frames with Host.Step. StartLevel boots
 * the game into a level, gives the truck its body animations and a body collider, and steps past
 * the start count. Each test then feeds input as keys held through Host or as button events on HUD
 * objects sent through the game's input manager, and raises contacts with Touch. Results are read
 * from wheel torques, enabled components, active children, HUD state, Time.timeScale and static
 * fields such as LevelController.carLife and GameManager.useSlowMotion. GameTest's constructor
 * resets Host and GameManager's statics, and tests never run in parallel, so each test starts from
 * an empty world.
 */
using System;
using UnityEngine;
using Xunit;

// Jobs 16, 18, 19: driving, transforming and firing; the in-game camera and slow motion; obstacles and pickups.
// Physics is plain, so a test raises what a contact would: the trigger message, the button or key the player uses.
public class DrivingTests : GameTest
{
    /// <summary>
    /// StartLevel sets game, or BootInLevel does in the camera-wait and level-wait tests. Only
    /// StartLevel sets truck and hud, and hud stays null if the HUD's clone is not found by the end
    /// of StartLevel's steps.
    /// </summary>
    GameManager game;
    GameObject truck;
    InGameInterfaceController hud;

    // The level scene (GameTest.BuildLevel) past its countdown, with the truck's body animations running.
    void StartLevel(string sceneName = null, int frames = 160, Action<GameStatus> setUp = null)
    {
        // Stored before the game boots, so it is in place on the first frame the game runs.
        PlayerPrefs.SetInt("FirstMoveGuide", 1);
        if (sceneName == null)
        {
            // BootInLevel runs Boot(1) and then steps frames - 1, so with 1 it returns before any
            // level frame has run; the Host.Step(frames) below does the stepping in both branches.
            game = BootInLevel(1, setUp);
        }
        else
        {
            // Opened as the level select opens it: by its scene name, which the obstacles read.
            game = Boot(1);
            game.joyHandPre = Host.NewPrefab("JoyHand");
            if (setUp != null)
                setUp(game.GetGameStatus());
            // Subscribed before LoadLevel so the scene's objects are built when the load is
            // raised; the lambda ignores the name and always builds BuildLevel's three-coin level.
            Host.LevelLoading += name => BuildLevel();
            Application.LoadLevel(sceneName);
            Host.Step(1);
        }
        truck = GameObject.Find("Truck");
        // BodyAnimations plays CarTransform or Idle on each body Animator as StartTransform or
        // ReverseTransform triggers arrive.
        truck.transform.Find("Body").gameObject.AddComponent<BodyAnimations>();
        // Touch(x, truck) passes the truck's Collider, and the level build gives the truck a
        // Rigidbody but no Collider, so this one is what those contacts send.
        truck.AddComponent<BoxCollider>().center = new Vector3(0f, 1f, 0f); // the body, above the wheels
        // By default 160 frames, enough for the TimeCounter's 3 s count to reach Done;
        // TheCountHoldsTheTruck passes 75 so the count is still running.
        Host.Step(frames);
        GameObject ui = GameObject.Find("InGameInterface(Clone)");
        hud = ui != null ? ui.GetComponent<InGameInterfaceController>() : null;
        NoErrors();
    }

    static void NoErrors()
    {
        // The message is the exception's text, or empty when there is none, because concatenating
        // null with "" yields "".
        Assert.True(Host.LastException == null, "" + Host.LastException);
    }

    /// <summary>
    /// Takes object so an AllButtons value can be passed as it is; its ToString is the child's
    /// name, as AddInGameInterfacePrefab names the buttons.
    /// </summary>
    GameObject HudButton(object name)
    {
        return hud.transform.Find(name.ToString()).gameObject;
    }

    /// <summary>
    /// A slot is named by the form it now leads to: after a change, the chosen slot is renamed
    /// TruckButton (asserted in the transform test), so tests look up TruckButton to go back and
    /// GunButton once it is restored.
    /// </summary>
    GameObject TransformButton(string name)
    {
        return hud.transform.Find("TransformButtons/" + name).gameObject;
    }

    /// <summary>
    /// The wheel colliders' sides are FL, FR, RL and RR, while the body's suspensions use BL and
    /// BR.
    /// </summary>
    WheelCollider Wheel(string side)
    {
        return truck.transform.Find("WheelColliders/WheelCollider_" + side).GetComponent<WheelCollider>();
    }

    bool Active(string path)
    {
        return truck.transform.Find(path).gameObject.activeSelf;
    }

    /// <summary>
    /// Other's Collider is the message argument, so other needs one: Trigger and Barrel add a
    /// BoxCollider, and StartLevel gives the truck one.
    /// </summary>
    void Touch(GameObject receiver, GameObject other)
    {
        receiver.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
    }

    // A trigger collider in the level (an obstacle, a hint zone, a bullet).
    static GameObject Trigger(string name, GameObject parent = null)
    {
        // With a parent, Child reuses an existing child of that name rather than making a second
        // one.
        GameObject trigger = parent != null ? Child(parent, name) : new GameObject(name);
        trigger.AddComponent<BoxCollider>().isTrigger = true;
        return trigger;
    }

    // An explosive: it blows up when the truck runs into it.
    static GameObject Barrel()
    {
        GameObject barrel = Trigger("Barrel");
        barrel.AddComponent<Explosion>();
        barrel.AddComponent<DynamicObject>();
        return barrel;
    }

    static GameObject Bullet()
    {
        GameObject bullet = Trigger("Bullet");
        bullet.AddComponent<Damage>();
        return bullet;
    }

    [Fact]
    public void KeysAndButtonsDriveTheTruck()
    {
        StartLevel();
        Assert.True(truck.GetComponent<Truck>().enabled);
        // The truck starts in its plain form: of the four drive components, only Truck is enabled.
        Assert.False(truck.GetComponent<FireTruck>().enabled || truck.GetComponent<Drill>().enabled || truck.GetComponent<Chopper>().enabled);
        Assert.NotNull(GameObject.Find("ArrowHolder(Clone)"));

        // Held rather than pressed, so the key stays down over both frames; two steps are needed
        // because the input is read a frame after the key goes down.
        Host.HoldKey(KeyCode.RightArrow, true);
        Host.Step(2);
        foreach (string side in new[] { "FL", "FR", "RL", "RR" })
        {
            Assert.Equal(50f, Wheel(side).motorTorque);
            Assert.Equal(0f, Wheel(side).brakeTorque);
        }
        // The arrow guide shown at the start is gone once the truck drives.
        Assert.Null(GameObject.Find("ArrowHolder(Clone)"));
        Host.HoldKey(KeyCode.RightArrow, false);
        Host.Step(2);
        Assert.Equal(0f, Wheel("FL").motorTorque);

        IInput input = game.GetInputManager();
        // Button events go straight to the input manager with the HUD object, so no touch or
        // camera ray is involved.
        input.TriggerButtonPressedEvent(HudButton(AllButtons.BrakeButton_InGameInterface));
        Host.Step(2);
        Assert.Equal(100f, Wheel("RR").brakeTorque);
        input.TriggerButtonUpEvent(HudButton(AllButtons.BrakeButton_InGameInterface));
        Host.Step(2);
        Assert.Equal(0f, Wheel("RR").brakeTorque);

        // In the air (no ground below: raycasts miss) the tilt buttons turn the truck.
        Rigidbody body = truck.rigidbody;
        input.TriggerButtonPressedEvent(HudButton(AllButtons.FrontButton_InGameInterface));
        Host.Step(2);
        Assert.True(body.angularVelocity.x > 0f);
        input.TriggerButtonUpEvent(HudButton(AllButtons.FrontButton_InGameInterface));
        // Cleared so the back button's check starts from zero rather than from the spin the front
        // button left behind.
        body.angularVelocity = Vector3.zero;
        input.TriggerButtonPressedEvent(HudButton(AllButtons.BackButton_InGameInterface));
        Host.Step(2);
        Assert.True(body.angularVelocity.x < 0f);
        NoErrors();
    }

    [Fact]
    public void TheCountHoldsTheTruckAndALongBrakeReverses()
    {
        // 75 frames leave the TimeCounter still showing, so the inputs below meet the running
        // count.
        StartLevel(null, 75);
        Assert.NotNull(GameObject.Find("TimeCounter(Clone)"));
        Host.HoldKey(KeyCode.RightArrow, true);
        Host.Step(2);
        // While the count runs, holding forward gives brake torque 100 and no drive.
        Assert.Equal(100f, Wheel("FL").brakeTorque);

        // After 75 + 2 + 90 frames the count has ended, and the same held key now drives at 50
        // with no brake.
        Host.Step(90);
        Assert.Null(GameObject.Find("TimeCounter(Clone)"));
        Assert.Equal(50f, Wheel("FL").motorTorque);
        Assert.Equal(0f, Wheel("FL").brakeTorque);
        Host.HoldKey(KeyCode.RightArrow, false);

        // The reverse comes after 3 s of braking.
        Host.HoldKey(KeyCode.LeftArrow, true);
        // 85 frames of held reverse still brake at 100; by 95 frames the 3 s have passed.
        Host.Step(85);
        Assert.Equal(100f, Wheel("FL").brakeTorque);
        Host.Step(10);
        Assert.Equal(0f, Wheel("FL").brakeTorque);
        // -12.5 is a quarter of the forward 50, with the sign flipped.
        Assert.Equal(-12.5f, Wheel("FL").motorTorque);
        NoErrors();
    }

    [Fact]
    public void TransformButtonsSwitchTheTruckBetweenItsForms()
    {
        // A FirstGun of 1 marks the gun's first use as done; the fire test sees it become 1 when
        // its tutorial shows.
        PlayerPrefs.SetInt("FirstGun", 1);
        // setUp runs on the GameStatus before the level is built, so the flag is already off when
        // the level starts.
        StartLevel(null, 160, status => status.savedProperties.showChopperTutorial = false);
        Vector3 colliderStart = Wheel("FL").transform.localPosition;

        // By the remote: Up moves the hand to the second button (the drill), Down presses it.
        GameManager.canClick = true;
        Host.PressKey(KeyCode.UpArrow);
        Host.Step(1);
        Host.PressKey(KeyCode.DownArrow);
        Host.Step(60);
        Assert.True(truck.GetComponent<Drill>().enabled);
        Assert.False(truck.GetComponent<Truck>().enabled);
        Assert.True(Active("Body/Body_Transformation02"));
        Assert.False(Active("Body/Body_Transformation00"));
        Assert.True(Active("RayCastDamageDestination/RayCastDamageDestination_Drill"));
        Assert.False(Active("BodyCollider/BodyCollider_Normal"));
        Assert.True(Active("FindTargetDrill"));
        Assert.False(Active("FindTargetGun"));
        // The drill's slot, index 1, now holds TruckButton, the way back to the plain truck.
        Assert.Equal("TruckButton", hud.buttons[1].name);

        // The chopper (key 4) flies: fire lifts it; the tilt arrows hide.
        Host.PressKey(KeyCode.Alpha4);
        Host.Step(60);
        Assert.True(truck.GetComponent<Chopper>().enabled);
        Assert.False(truck.GetComponent<Drill>().enabled);
        Assert.Same(hud.chopperIcon, hud.fireButtonIcon.sprite);
        Assert.False(hud.leftArrow.activeSelf);
        Host.HoldKey(KeyCode.Space, true);
        Host.Step(2);
        Assert.True(truck.rigidbody.velocity.y > 0f);
        Host.HoldKey(KeyCode.Space, false);
        Host.Step(2);
        Assert.True(truck.rigidbody.velocity.y < 0f);

        // Back to the truck (key 1): its wheels and wheel colliders go back in place.
        Wheel("FL").transform.localPosition = colliderStart + Vector3.up;
        Host.PressKey(KeyCode.Alpha1);
        Host.Step(90);
        Assert.True(truck.GetComponent<Truck>().enabled);
        Assert.False(truck.GetComponent<Chopper>().enabled);
        Assert.True(Active("BodyCollider/BodyCollider_Normal"));
        Assert.Equal(colliderStart, Wheel("FL").transform.localPosition);
        Assert.True(hud.leftArrow.activeSelf);
        NoErrors();
    }

    [Fact]
    public void FireWorksInTheGunFormAndItsTutorialShowsOnce()
    {
        // Registered before the level starts; FirstGun is not set here, so the first change to the
        // gun shows this tutorial.
        AddPopup<GenericPopup>("Tutorial_Fire");
        StartLevel(null, 160, status => status.savedProperties.showAccTutorial = false);
        IInput input = game.GetInputManager();
        UserInput controls = Singleton<LevelController>.Instance.GetPlayerInputController().GetInput();

        input.TriggerButtonDownEvent(TransformButton("GunButton"));
        Host.Step(120);
        Assert.True(truck.GetComponent<FireTruck>().enabled);
        Assert.True(Active("FindTargetGun"));
        Assert.Same(hud.fireIcon, hud.fireButtonIcon.sprite);
        // The arrow guide is placed under the same parent as the fire button.
        Assert.Equal(hud.fireButton.parent, GameObject.Find("ArrowHolder(Clone)").transform.parent);
        Assert.NotNull(GameObject.Find("Tutorial_Fire"));
        // A time scale of 0 means the tutorial has paused the game, and FirstGun is now stored as
        // 1.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1, PlayerPrefs.GetInt("FirstGun"));

        // Key input still reaches controls.fire after one step while the time scale is 0.
        Host.HoldKey(KeyCode.Return, true);
        Host.Step(1);
        Assert.True(controls.fire);
        Host.HoldKey(KeyCode.Return, false);
        Host.Step(1);
        Assert.False(controls.fire);
        // Button events change controls.fire at once, with no frame stepped.
        input.TriggerButtonPressedEvent(HudButton(AllButtons.FireButton_InGameInterface));
        Assert.True(controls.fire);
        input.TriggerButtonUpEvent(HudButton(AllButtons.FireButton_InGameInterface));
        Assert.False(controls.fire);

        // The tutorial closes (as its close button does); back to the truck and to the gun again: no second tutorial.
        UnityEngine.Object.Destroy(GameObject.Find("Tutorial_Fire"));
        // The tutorial was destroyed by hand, so the time scale is restored here.
        Singleton<LevelController>.Instance.ResumeWithScale();
        Host.Step(60);
        input.TriggerButtonDownEvent(TransformButton("TruckButton"));
        Host.Step(90);
        Assert.True(truck.GetComponent<Truck>().enabled);
        Assert.Null(GameObject.Find("ArrowHolder(Clone)"));
        input.TriggerButtonDownEvent(TransformButton("GunButton"));
        Host.Step(90);
        Assert.True(truck.GetComponent<FireTruck>().enabled);
        Assert.Null(GameObject.Find("Tutorial_Fire"));
        // FirstGun is 1 by now, so the second change to the gun shows no tutorial and time keeps
        // running.
        Assert.Equal(1f, Time.timeScale);
        NoErrors();
    }

    [Fact]
    public void HoldingFireInTheGunFormShootsBulletsThatWearDownAndBlowUpAnObstacleAhead()
    {
        PlayerPrefs.SetInt("FirstGun", 1);
        StartLevel();
        Transform gun = truck.transform.Find("FindTargetGun");
        // The gun sits at local height 1, and the barrel below is placed at z 20 at that same
        // height.
        gun.localPosition = new Vector3(0f, 1f, 1f);
        GameObject barrel = Barrel();
        barrel.layer = LayerMask.NameToLayer("DynamicObjects");
        barrel.transform.position = new Vector3(0f, 1f, 20f);
        DynamicObject target = barrel.GetComponent<DynamicObject>();
        // 1000 life takes three hits of 400: 1000 → 600 → 200, and the third leaves 0, not -200.
        target.objectLife = 1000;

        // The truck has no gun.
        Host.HoldKey(KeyCode.Return, true);
        Host.Step(30);
        Host.HoldKey(KeyCode.Return, false);
        Host.Step(1);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(BulletLaser)));
        Assert.Equal(1000, target.objectLife);

        game.GetInputManager().TriggerButtonDownEvent(TransformButton("GunButton"));
        Host.Step(120);
        Assert.True(truck.GetComponent<FireTruck>().enabled);
        // The input is read a frame after the key goes down; the first bullet leaves the gun with the muzzle flash.
        Host.HoldKey(KeyCode.Return, true);
        Host.Step(2);
        // Two frames after the key goes down, the first BulletLaser and the GunMuzzle flash both
        // start at the gun's world position.
        Assert.Equal(gun.position, UnityEngine.Object.FindObjectOfType<BulletLaser>().transform.position);
        Assert.Equal(gun.position, GameObject.Find("GunMuzzle(Clone)").transform.position);
        Host.Step(1);
        // One frame later the first hit has landed: 1000 - 400 = 600.
        Assert.Equal(600, target.objectLife);

        // Half a second of fire in all: each bullet takes 400, the third blows the barrel up.
        Host.Step(12);
        // That makes 2 + 1 + 12 = 15 frames with the key held, and the key is released only after
        // the third hit.
        Host.HoldKey(KeyCode.Return, false);
        Assert.Equal(0, target.objectLife);
        // At 0 life the barrel blows up: its collider is off and a fire explosion has been
        // spawned.
        Assert.False(barrel.collider.enabled);
        Assert.NotNull(GameObject.Find("Explosion_Fire(Clone)"));
        NoErrors();
    }

    [Fact]
    public void AHintZoneLightsTheFormItAsksForAndOffersTheTransformTutorialOnce()
    {
        AddPopup<GenericPopup>("Tutorial_Transform");
        StartLevel();
        // The trigger's name picks the form: NextTransform_Drill lights only the drill's button.
        GameObject hint = Trigger("NextTransform_Drill");

        Touch(truck, hint);
        // Touch raises the contact at once, so the buttons change with no step.
        Assert.True(TransformButton("DrillButton").GetComponent<ScaleTransformButton>().enabled);
        Assert.False(TransformButton("GunButton").GetComponent<ScaleTransformButton>().enabled);
        Host.Step(60);
        Assert.NotNull(GameObject.Find("Tutorial_Transform"));
        Assert.Equal(0f, Time.timeScale);

        UnityEngine.Object.Destroy(GameObject.Find("Tutorial_Transform"));
        Singleton<LevelController>.Instance.ResumeWithScale();
        Host.Step(60);
        // Entering the zone again after the tutorial was closed shows no tutorial and leaves the
        // time scale at 1.
        Touch(truck, hint);
        Host.Step(60);
        Assert.Null(GameObject.Find("Tutorial_Transform"));
        Assert.Equal(1f, Time.timeScale);
        NoErrors();
    }

    [Fact]
    public void TheCameraFollowsTheCarAndSlowsTimeWhileItChanges()
    {
        // This keeps the fire tutorial, which sets the time scale to 0, from showing during the
        // slow-motion checks.
        PlayerPrefs.SetInt("FirstGun", 1);
        StartLevel();
        GameObject holder = GameObject.Find("MainCameraHolder");
        Transform mainCamera = holder.transform.Find("Main Camera");
        // The camera's animation holder: its animation ends with CameraAnimation's event.
        GameObject animated = Child(holder, "CameraAnimationHolder");
        animated.AddComponent<Animator>();
        animated.AddComponent<CameraAnimation>();
        AlignCamera holderAlign = animated.AddComponent<AlignCamera>();
        AlignCamera cameraAlign = mainCamera.gameObject.AddComponent<AlignCamera>();
        // Both aligners follow the top holder and start disabled, so the test can see which of
        // them the animation's end turns on.
        foreach (AlignCamera align in new[] { holderAlign, cameraAlign })
        {
            align.objectMove = holder.transform;
            align.enabled = false;
        }
        // The camera manager now moves the animation holder rather than the top holder.
        holder.GetComponent<InGameCameraManager>().cameraHolder = animated.transform;

        truck.transform.position = new Vector3(0f, 3f, 50f);
        Host.Step(1);
        // After one frame: x 0 + 8 (MinDistance), y 3 + 2 (MinHeight), z 50, the values BuildLevel
        // gave every form.
        Assert.Equal(new Vector3(8f, 5f, 50f), holder.transform.position);
        truck.rigidbody.velocity = new Vector3(0f, 0f, 20f);
        Host.Step(60);
        // At 20 units/s along z for 60 frames, the side distance grows past 11, toward MaxDistance
        // 12.
        Assert.True(holder.transform.position.x - truck.transform.position.x > 11f);
        truck.rigidbody.velocity = Vector3.zero;

        game.GetInputManager().TriggerButtonDownEvent(TransformButton("GunButton"));
        // The gun change sets the slow-motion flag but leaves the time scale at 1 while
        // useCameraMotion is false.
        Host.Step(2);
        Assert.True(GameManager.useSlowMotion);
        Assert.Equal(1f, Time.timeScale);
        Host.Step(60);
        Assert.False(GameManager.useSlowMotion);

        GameManager.useCameraMotion = true;
        game.GetInputManager().TriggerButtonDownEvent(TransformButton("TruckButton"));
        Host.Step(2);
        Assert.True(GameManager.useSlowMotion);
        // With useCameraMotion on, the change to the truck halves the time scale to 0.5.
        Assert.Equal(0.5f, Time.timeScale);
        Host.Step(150);
        Assert.True(animated.GetComponent<Animator>().WasTriggered("StartCameraAnimation"));
        Assert.False(cameraAlign.enabled);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GameManager.useSlowMotion);
        // The animation's end, raised here by hand, turns both aligners back on and disables the
        // Animator.
        animated.SendMessage("AnimationComplete");
        Assert.True(cameraAlign.enabled && holderAlign.enabled);
        Assert.False(animated.GetComponent<Animator>().enabled);
        // Once the camera has settled, it follows at its usual speed again: a step closer, not all the way at once.
        Host.Step(40);
        float behind = holder.transform.position.x - truck.transform.position.x;
        truck.rigidbody.velocity = new Vector3(0f, 0f, 20f);
        Host.Step(1);
        // One frame at 20 units/s widens the gap by only 0.1 to 0.2 units.
        Assert.InRange(holder.transform.position.x - truck.transform.position.x, behind + 0.1f, behind + 0.2f);
        truck.rigidbody.velocity = Vector3.zero;

        // A TimeSlowMo object sets the time scale itself within one frame.
        new GameObject("SlowMotion").AddComponent<TimeSlowMo>().timescale = 0.25f;
        Host.Step(1);
        Assert.Equal(0.25f, Time.timeScale);
        NoErrors();
    }

    [Fact]
    public void TheCameraWaitsForItsCameraAndRaycastObjectsThenFollows()
    {
        PlayerPrefs.SetInt("FirstMoveGuide", 1);
        game = BootInLevel(2);
        // Not there yet when the camera manager looks for them (the level has already taken its main camera); they come one by one.
        GameObject[] late = { GameObject.Find("Main Camera"), GameObject.Find("ObjForRaycastCamera") };
        // The parts are found before they are deactivated, since GameObject.Find returns only
        // active objects.
        foreach (GameObject part in late)
            part.SetActive(false);
        Transform holder = GameObject.Find("MainCameraHolder").transform;
        GameObject.Find("Truck").transform.position = new Vector3(0f, 3f, 50f);
        foreach (GameObject part in late)
        {
            // For the 10 frames that follow while a part is still missing, the holder stays at the
            // origin; it moves only once both parts are active.
            Host.Step(10);
            Assert.Equal(Vector3.zero, holder.position);
            part.SetActive(true);
        }
        Host.Step(2);
        // The same place as in the camera test: (0 + 8, 3 + 2, 50).
        Assert.Equal(new Vector3(8f, 5f, 50f), holder.position);
        NoErrors();
    }

    [Fact]
    public void TheLevelWaitsForItsCameraHolder()
    {
        PlayerPrefs.SetInt("FirstMoveGuide", 1);
        game = BootInLevel(1);
        GameObject holder = GameObject.Find("MainCameraHolder");
        holder.SetActive(false);
        Host.Step(10);
        // With no camera holder active, the LevelController still has no time manager after 10
        // frames.
        Assert.Null(Singleton<LevelController>.Instance.GetTimeManager());

        holder.SetActive(true);
        Host.Step(160);
        Assert.NotNull(GameObject.Find("InGameInterface(Clone)"));
        NoErrors();
    }

    [Fact]
    public void ObstaclesHitTheCarAndFallAndTheHudShowsTheDamage()
    {
        // The explosion prefab gets ExplosionBlast; the spawned blast is gone 70 frames after the
        // hit.
        Host.NewPrefab("Particles/Explosion_Fire").AddComponent<ExplosionBlast>();
        // The level is opened by name through LoadLevel; here an explosive costs the car 20 of its
        // 100.
        StartLevel("Pack0_World0_Level0");
        GameObject barrel = Barrel();
        barrel.transform.position = new Vector3(0f, 1f, 30f);

        Touch(barrel, truck);
        Assert.Equal(0, barrel.GetComponent<DynamicObject>().objectLife);
        Assert.False(barrel.collider.enabled);
        GameObject blast = GameObject.Find("Explosion_Fire(Clone)");
        Assert.Equal(barrel.transform.position, blast.transform.position);
        // 80 = 100 - 20; the text reads "80" and the bar's x scale is 80 / 100 = 0.8.
        Assert.Equal(80f, LevelController.carLife);
        Assert.Equal("80", GameObject.Find("HealthText").GetComponent<TextMesh>().text);
        Assert.Equal(0.8f, GameObject.Find("Health_Bar").transform.localScale.x, 3);
        Assert.True(hud.damageIndicator.activeSelf);
        Host.Step(30);
        Assert.False(hud.damageIndicator.activeSelf);
        Host.Step(40);
        Assert.True(blast == null);

        // A wall: running into it hurts; bullets (Damage) wear it down until it falls.
        GameObject wall = new GameObject("Wall");
        Rigidbody stone = Child(wall, "Stone").AddComponent<Rigidbody>();
        stone.isKinematic = true;
        stone.useGravity = false;
        GameObject wallTrigger = Trigger("WallTrigger", wall);
        wallTrigger.AddComponent<AnimationTriggerWall>();
        // 15 life: the first bullet leaves 5, so each bullet takes 10, and the second one brings
        // the wall down.
        wallTrigger.AddComponent<DynamicObject>().objectLife = 15;
        Touch(wallTrigger, truck);
        // Running into the wall costs another 20: 80 → 60.
        Assert.Equal(60f, LevelController.carLife);
        GameObject bullet = Bullet();
        Touch(bullet, wallTrigger);
        Host.Step(1);
        // Unity's == null is true for a destroyed object, so this checks that the bullet was
        // destroyed by the next frame.
        Assert.True(bullet == null);
        Assert.Equal(5, wallTrigger.GetComponent<DynamicObject>().objectLife);
        // At 5 life the stone stays kinematic: the wall holds until its life runs out.
        Assert.True(stone.isKinematic);
        Touch(Bullet(), wallTrigger);
        // Checked with no step: the second hit makes the stone non-kinematic with gravity on and
        // turns the trigger's collider off at once.
        Assert.False(stone.isKinematic || !stone.useGravity || wallTrigger.collider.enabled);

        // Falling rocks: only the truck (or its drill) sets them off.
        GameObject rocks = new GameObject("Rocks");
        Rigidbody rock = Child(rocks, "Rock").AddComponent<Rigidbody>();
        rock.isKinematic = true;
        GameObject rockTrigger = Trigger("RockTrigger", rocks);
        rockTrigger.AddComponent<AnimationTrigger>();
        // A trigger not tagged as the player's leaves the rocks in place.
        Touch(rockTrigger, Trigger("Stranger"));
        Assert.True(rock.isKinematic);
        GameObject drill = Trigger("Drill");
        drill.tag = "PlayerDrill";
        // The PlayerDrill tag sets the rocks off, and this trigger costs the car nothing: its life
        // stays 60.
        Touch(rockTrigger, drill);
        Assert.False(rock.isKinematic);
        Assert.Equal(60f, LevelController.carLife);
        NoErrors();
    }

    [Fact]
    public void ACoinFliesToTheCounterOnceAndHeavyHitsKillTheCar()
    {
        AddPopup<GenericPopup>(PopupNames.LevelFailed_Popup.ToString());
        StartLevel();
        // The first of BuildLevel's three coins, placed at z 10.
        GameObject coin = GameObject.FindGameObjectsWithTag("Coins")[0];
        coin.AddComponent<ColectablesAnimation>();
        Host.Step(31);

        Touch(truck, coin);
        Touch(truck, coin);
        // Two contacts with the same coin count it only once.
        Assert.Equal(1, LevelController.coinsLocal);
        Host.Step(6);
        // Six frames on, the coin has started to shrink; ten more and it is destroyed.
        Assert.True(coin.transform.localScale.x < 1f);
        Host.Step(10);
        Assert.True(coin == null);

        // Outside pack 0 an explosive takes 70 of the car's 100.
        Touch(Barrel(), truck);
        // Here the level is started without a scene load, and an explosive takes 70: 100 - 70 =
        // 30, and the car is still alive.
        Assert.Equal(30f, LevelController.carLife);
        Assert.False(LevelController.carDead);
        Touch(Barrel(), truck);
        // A second 70 against 30 stops at 0, not -40, and marks the car dead.
        Assert.Equal(0f, LevelController.carLife);
        Assert.True(LevelController.carDead);
        Assert.Equal("0", hud.transform.Find("HealthText").GetComponent<TextMesh>().text);
        Host.Step(1);
        // One frame after the death, the failed popup shows and the car is stopped.
        Assert.NotNull(GameObject.Find(PopupNames.LevelFailed_Popup.ToString()));
        Assert.True(LevelController.stopCar);
        // Damage taken after death leaves the life at 0.
        Singleton<LevelController>.Instance.GetPlayerController().ApplyDamage(20);
        Assert.Equal(0f, LevelController.carLife);
        NoErrors();
    }
}
