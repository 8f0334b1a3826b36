/*
 * Tests each small scene helper on its own: a test builds bare GameObjects, attaches the
 * component, sets its fields, steps the host and checks transforms, renderers, events or captured
 * output. Tests that need the GUI or popup camera or the input manager call Boot first, and the
 * others run without it. Touches are aimed through the GUI camera's WorldToScreenPoint, so a
 * simulated touch lands at a known world point. Several tests deactivate and reactivate the object
 * to check that the helper still reacts afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Job 23: the scene helpers, each doing on its own object what its code says.
// DrawGizmos, SuportedFonts and T4MBillBObjSC only hold fields: nothing to test.
public class SceneHelpersTests : GameTest
{
    static void Near(Vector3 expected, Vector3 actual)
    {
        // Rotations and float arithmetic rarely match exactly, so vectors count as equal within a
        // distance of 0.001. The message prints both vectors.
        Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + ", got " + actual);
    }

    [Fact]
    public void BillboardTurnsToFaceTheCamera()
    {
        GameObject camera = new GameObject("Main Camera");
        // The camera is both pitched and yawed, so the check covers a full rotation and not a
        // single axis.
        camera.transform.rotation = Quaternion.Euler(20f, 30f, 0f);
        GameObject board = new GameObject("Billboard");
        board.transform.position = new Vector3(3f, 1f, 5f);
        board.AddComponent<CameraFacingBillboard>().m_Camera = camera.AddComponent<Camera>();
        Host.Step(1);

        // The board's forward must point along the camera's back vector and its up along the
        // camera's up. It faces back toward the camera regardless of its own position.
        Near(camera.transform.rotation * Vector3.back, board.transform.forward);
        Near(camera.transform.rotation * Vector3.up, board.transform.up);
    }

    [Fact]
    public void AlignamentWaitsForItsCameraThenTakesItsScreenEdge()
    {
        GameObject topRight = new GameObject("AlignRight");
        topRight.AddComponent<Alignament>().positon = AlignPosition.TopRight;
        GameObject bottomLeft = new GameObject("AlignPopupLeft");
        Alignament popup = bottomLeft.AddComponent<Alignament>();
        popup.positon = AlignPosition.BottomLeft;
        popup.isPopup = true;
        // Before Boot there is no camera, and after two frames the component has left its object
        // at the origin.
        Host.Step(2);
        Near(Vector3.zero, topRight.transform.position);

        Boot();
        CameraManagerGlobal.popupCamera.transform.position = new Vector3(100f, 0f, 0f);
        Host.Step(1);

        // An orthographic size-5 camera on a 1280x720 screen sees 16/9*5 to each side.
        Near(new Vector3(5f * 16f / 9f, 5f, 0f), topRight.transform.position);
        // 5·16/9 is about 8.889, so the corners are at (±8.889, ±5).
        Near(new Vector3(-5f * 16f / 9f, -5f, 0f), bottomLeft.transform.position);
        Assert.Same(CameraManagerGlobal.popupCamera, popup._camera);
    }

    [Fact]
    public void ScaleTransformButtonPulsesUntilSetBackToDefault()
    {
        Boot();
        // The colors are set before the component is added, because the Icon child's color must
        // already equal iconColor right after AddComponent.
        PlayerInputView.iconColor = new Color32(255, 16, 0, 255);
        PlayerInputView.iconColorDefault = new Color32(0, 250, 232, 255);
        GameObject button = new GameObject("GunButton");
        SpriteRenderer icon = Child(button, "Icon").AddComponent<SpriteRenderer>();
        ScaleTransformButton scaler = button.AddComponent<ScaleTransformButton>();
        Assert.Equal((Color)PlayerInputView.iconColor, icon.color);

        // The pulse reaches 1.1 after 6 frames and is back at 1.0 after 12. Three frames later it
        // is rising again.
        Host.Step(6);
        Assert.Equal(1.1f, button.transform.localScale.x, 3);
        Host.Step(6);
        Assert.Equal(1.0f, button.transform.localScale.x, 3);
        Host.Step(3);
        Assert.True(button.transform.localScale.x > 1.01f);

        // SetDefaultScale resets the scale to one, gives the icon the default color and disables
        // the component. After one more frame its iTween is gone.
        scaler.SetDefaultScale();
        Assert.Equal(Vector3.one, button.transform.localScale);
        Assert.Equal((Color)PlayerInputView.iconColorDefault, icon.color);
        Assert.False(scaler.enabled);
        Host.Step(1);
        Assert.Null(button.GetComponent<iTween>());
    }

    [Fact]
    public void ChangeSpriteButtonStatesSwapsSpriteAndScaleWhileHovered()
    {
        GameManager game = Boot();
        IInput input = game.GetInputManager();
        GameObject button = new GameObject("PlayButton");
        ChangeSpriteButtonStates states = button.AddComponent<ChangeSpriteButtonStates>();
        states.BG = button.AddComponent<SpriteRenderer>();
        states.normalTexture = new Sprite();
        states.hoverTexture = new Sprite();
        states.sprite = states.scale = true;
        states.scaleValue = 1.2f;
        Host.Step(1);
        Assert.Same(states.normalTexture, states.BG.sprite);

        // A hover lasts one frame. The next frame, with no hover event, puts back the normal
        // sprite and a scale of one.
        input.TriggerButtonHoverEvent(button);
        Host.Step(1);
        Assert.Same(states.hoverTexture, states.BG.sprite);
        Assert.Equal(new Vector3(1.2f, 1.2f, 1.2f), button.transform.localScale);

        Host.Step(1);
        Assert.Same(states.normalTexture, states.BG.sprite);
        Assert.Equal(Vector3.one, button.transform.localScale);

        // Hidden and shown again (a panel closing and opening), it still answers the hover.
        button.SetActive(false);
        button.SetActive(true);
        input.TriggerButtonHoverEvent(button);
        Host.Step(1);
        Assert.Same(states.hoverTexture, states.BG.sprite);
    }

    [Fact]
    public void ChangePageOnDragMovesItsPressedButtonTowardTheTouchBetweenItsMargins()
    {
        GameManager game = Boot();
        IInput input = game.GetInputManager();
        GameObject page = new GameObject("Pages");
        GameObject pageButton = Child(page, "PageButton");
        ChangePageOnDrag drag = page.AddComponent<ChangePageOnDrag>();
        drag.slideButton = pageButton;
        Host.Step(1);
        Vector2 above = CameraManagerGlobal.guiCamera.WorldToScreenPoint(new Vector3(0f, 3f, 0f));
        Vector2 below = CameraManagerGlobal.guiCamera.WorldToScreenPoint(new Vector3(0f, -3f, 0f));

        // Not pressed: a touch leaves it.
        input.TriggerScreenTouchEvent(above);
        Assert.Equal(0f, pageButton.transform.position.y);

        // Pressed: it follows the touch, no further than one unit from where it started.
        input.TriggerButtonPressedEvent(pageButton);
        for (int i = 0; i < 30; i++)
            input.TriggerScreenTouchEvent(above);
        Assert.Equal(1f, pageButton.transform.position.y, 3);
        // valueSlide is private, so it is read by reflection. It matches the button's offset of 1
        // from its start.
        Assert.Equal(1f, (float)typeof(ChangePageOnDrag).GetField("valueSlide", System.Reflection.BindingFlags.NonPublic
            | System.Reflection.BindingFlags.Instance).GetValue(drag), 3);
        // Sixty touches below are needed to bring it from +1 down to the lower margin of -1.
        for (int i = 0; i < 60; i++)
            input.TriggerScreenTouchEvent(below);
        Assert.Equal(-1f, pageButton.transform.position.y, 3);

        // Hidden and shown again, as a popup's slider is, it still follows the pressed button.
        input.TriggerButtonUpEvent(pageButton);
        page.SetActive(false);
        page.SetActive(true);
        input.TriggerButtonPressedEvent(pageButton);
        for (int i = 0; i < 60; i++)
            input.TriggerScreenTouchEvent(above);
        Assert.Equal(1f, pageButton.transform.position.y, 3);
    }

    [Fact]
    public void SliderFollowsTheDraggedKnobBetweenItsMargins()
    {
        GameManager game = Boot();
        IInput input = game.GetInputManager();
        // The settings screen and its margin objects are created under these names before the
        // slider runs its first frames.
        foreach (string name in new[] { "Settings", "MarginSlider", "MarginSliderLeft", "MarginSliderRight" })
            new GameObject(name);
        GameObject bar = new GameObject("MusicSlider");
        GameObject knob = Child(bar, "MusicKnob");
        Slider slider = bar.AddComponent<Slider>();
        slider.slideButton = knob;
        float moved = -1f;
        slider.onSlideWasMoved += value => moved = value;
        Host.Step(20);

        // The knob travels from -2.1 to 2.1, a width of 4.2. A value of 0.25 puts it at 0.25·4.2 −
        // 2.1 = −1.05.
        slider.InitializareSlider(0.25f);
        Assert.Equal(-1.05f, knob.transform.localPosition.x, 3);

        Camera gui = CameraManagerGlobal.guiCamera;
        // A screen-moved event on the knob starts the drag.
        input.TriggerScreenMovedEvent(Vector2.zero, knob);
        // A touch at x 1.05 gives (1.05 + 2.1)/4.2 = 0.75.
        input.TriggerScreenTouchEvent(gui.WorldToScreenPoint(new Vector3(1.05f, 0f, 0f)));
        Assert.Equal(0.75f, moved, 3);
        Assert.Equal(1.05f, knob.transform.localPosition.x, 3);

        // A touch at x 5 is held at the margin of 2.1, which reports 1.
        input.TriggerScreenTouchEvent(gui.WorldToScreenPoint(new Vector3(5f, 0f, 0f)));
        Assert.Equal(1f, moved, 3);
        Assert.Equal(2.1f, knob.transform.localPosition.x, 3);

        // Released: touches no longer move it.
        input.TriggerScreenTouchEndedEvent(Vector2.zero);
        input.TriggerScreenTouchEvent(gui.WorldToScreenPoint(Vector3.zero));
        Assert.Equal(2.1f, knob.transform.localPosition.x, 3);
    }

    [Fact]
    public void SliderPlayerControllerStepsSlidesAndSnapsBackOnRelease()
    {
        GameManager game = Boot();
        IInput input = game.GetInputManager();
        GameObject bar = new GameObject("AccelerationSlider");
        GameObject knob = Child(bar, "Knob");
        knob.transform.position = new Vector3(2f, 0f, 0f);
        SliderPlayerController slider = bar.AddComponent<SliderPlayerController>();
        slider.slideButton = knob;
        slider.leftButton = Child(bar, "Left");
        slider.rightButton = Child(bar, "Right");
        List<float> moved = new List<float>();
        int released = 0;
        slider.onSliderWasMoved += value => moved.Add(value);
        slider.onSliderWasReleased += () => released++;
        Host.Step(1);

        // One press on the right arrow moves the knob 0.1 from x 2 and reports 0.1.
        input.TriggerButtonPressedEvent(slider.rightButton);
        Assert.Equal(2.1f, knob.transform.position.x, 3);
        Assert.Equal(0.1f, moved[0], 3);

        // Dragging the knob: it follows the touch up to one unit from where it started, then snaps back.
        input.TriggerButtonPressedEvent(knob);
        // The drag is capped at one unit past the knob's starting x of 2. It stops at 3 and
        // reports 1, even though the knob was at 2.1 when the drag began.
        input.TriggerScreenTouchEvent(CameraManagerGlobal.guiCamera.WorldToScreenPoint(new Vector3(5f, 0f, 0f)));
        Assert.Equal(3f, knob.transform.position.x, 3);
        Assert.Equal(1f, moved[1], 3);
        // Releasing raises onSliderWasReleased exactly once and puts the knob back at 2.
        input.TriggerScreenTouchEndedEvent(Vector2.zero);
        Assert.Equal(1, released);
        Assert.Equal(2f, knob.transform.position.x, 3);

        // Hidden and shown again, its arrow still steps it, once a press.
        bar.SetActive(false);
        bar.SetActive(true);
        input.TriggerButtonPressedEvent(slider.rightButton);
        Assert.Equal(2.1f, knob.transform.position.x, 3);
    }

    [Fact]
    public void RotateJoyScalesItsObjectUpAndBackInALoop()
    {
        // RotateJoy is added without Boot, so it needs nothing beyond its own object.
        GameObject arrow = new GameObject("NextButtonHolder");
        arrow.AddComponent<RotateJoy>();
        Host.Step(1);

        // 0.125 s delay, then 2 s up to 1.125 times, then 2 s back, and again.
        Host.Step(64);
        // Only x and y grow, and z stays at 1.
        Assert.Equal(1.125f, arrow.transform.localScale.x, 3);
        Assert.Equal(1.125f, arrow.transform.localScale.y, 3);
        Assert.Equal(1f, arrow.transform.localScale.z, 3);
        Host.Step(64);
        Assert.Equal(1f, arrow.transform.localScale.x, 3);
        Host.Step(64);
        Assert.Equal(1.125f, arrow.transform.localScale.x, 3);
    }

    [Fact]
    public void WheelComponentMenuShowsTheWheelOfTheTrucksUpgrade()
    {
        Boot();
        // The menu stage MenuController and TruckUpgradeCheck look up (scene content).
        TruckUpgradeCheck upgradeCheck = null;
        // SetCarUpgrades is called on the TruckUpgradeCheck captured here, and the wheel reads its
        // upgrades from that.
        BuildMenuStage(body =>
        {
            GameObject bodyMesh = Child(body, "Body_stock_U0");
            bodyMesh.AddComponent<SkinnedMeshRenderer>();
            bodyMesh.AddComponent<Animator>();
            upgradeCheck = body.AddComponent<TruckUpgradeCheck>();
        });

        // A wheel ten levels under its stage root, with a child per upgrade.
        GameObject root = new GameObject("WheelsStage");
        GameObject parent = root;
        for (int i = 0; i < 9; i++)
            parent = Child(parent, "Level" + i);
        GameObject wheel = Child(parent, "Wheel_FL");
        GameObject[] upgrades = { Child(wheel, "Wheels_U0"), Child(wheel, "Wheels_U1") };
        foreach (GameObject upgrade in upgrades)
            upgrade.AddComponent<MeshRenderer>();
        wheel.AddComponent<WheelComponentMenu>();
        // Before any event, upgrade 0 shows and upgrade 1 is hidden.
        Host.Step(10);
        Assert.True(upgrades[0].activeSelf);
        Assert.False(upgrades[1].activeSelf);

        // The upgrades screen sets a new upgrade and raises the event.
        upgradeCheck.SetCarUpgrades(false, 0, 1, 2);
        WheelComponentMenu.TriggerUpdateWheelEvent();
        Assert.False(upgrades[0].activeSelf);
        Assert.True(upgrades[1].activeSelf);
        Assert.Same(Resources.Load<Material>("TruckUpgrades/Truck_Wheels/Truck_Wheels_U1_2"), upgrades[1].renderer.material);

        // With the stage root hidden the wheel is left as it is.
        root.SetActive(false);
        upgradeCheck.SetCarUpgrades(false, 0, 0, 0);
        WheelComponentMenu.TriggerUpdateWheelEvent();
        Assert.True(upgrades[1].activeSelf);
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void ObjectSettersDoWhatTheirCodeSays()
    {
        GameObject sprite = new GameObject("UpgradeIcon");
        SpriteRenderer spriteRenderer = sprite.AddComponent<SpriteRenderer>();
        SetObjectOrder order = sprite.AddComponent<SetObjectOrder>();
        order.sortingLayerName = "GUI";
        order.orderInLayer = 5;
        UpgradeTexture texture = sprite.AddComponent<UpgradeTexture>();
        texture.upgrades = new[] { new Sprite(), new Sprite() };

        GameObject particles = new GameObject("Explosion_Fire");
        ParticleEmitter emitter = Child(particles, "Sparks").AddComponent<ParticleEmitter>();
        emitter.maxSize = 2f;
        emitter.worldVelocity = new Vector3(2f, 4f, 6f);
        emitter.angularVelocity = 10f;
        // A scale of 0.5 halves each emitter value: maxSize 2 becomes 1, worldVelocity (2,4,6)
        // becomes (1,2,3) and angularVelocity 10 becomes 5.
        particles.AddComponent<ParticleScale>().particleScale = 0.5f;

        GameObject wheels = new GameObject("Wheels");
        Animation suspension = wheels.AddComponent<Animation>();
        wheels.AddComponent<WheelsUpdater>();

        GameObject wide = new GameObject("Background");
        wide.transform.localScale = new Vector3(2f, 3f, 4f);
        // Horizontal scaling changes only x, from 2 to 1, and y and z stay at 3 and 4.
        wide.AddComponent<ScaleObject>().scaleType = ScaleType.Horizontal;

        GameObject guiCamera = new GameObject("GUICamera");
        FlareLayerComponent flare = guiCamera.AddComponent<FlareLayerComponent>();
        flare.lensFlare = guiCamera.AddComponent<Camera>();
        Host.Step(1);

        Assert.Equal("GUI", spriteRenderer.sortingLayerName);
        Assert.Equal(5, spriteRenderer.sortingOrder);
        texture.SetTexture(1);
        Assert.Same(texture.upgrades[1], spriteRenderer.sprite);

        Assert.Equal(1f, emitter.maxSize);
        Assert.Equal(new Vector3(1f, 2f, 3f), emitter.worldVelocity);
        Assert.Equal(5f, emitter.angularVelocity);

        // The suspension pose is held half-way.
        Assert.True(suspension.isPlaying);
        Assert.Equal(0f, suspension["Suspension_Trucks"].speed);
        Assert.Equal(0.5f, suspension["Suspension_Trucks"].normalizedTime);

        // 1280x720 is 16:9, the reference ratio: the scaled side becomes 1.
        Assert.Equal(new Vector3(1f, 3f, 4f), wide.transform.localScale);

        // DisableLens(false) turns the lens component off and DisableLens(true) turns it back on.
        flare.DisableLens(false);
        Assert.False(flare.lensFlare.enabled);
        flare.DisableLens(true);
        Assert.True(flare.lensFlare.enabled);
    }

    [Fact]
    public void CursorLogAndKeptObjectHelpers()
    {
        // Console output is captured to check that the Test component writes "START". The finally
        // block restores the old writer so later tests still print.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            GameObject cursor = new GameObject("Cursor");
            CursorManager cursors = cursor.AddComponent<CursorManager>();
            cursors.defaultCursor = new Texture2D(16, 16);
            cursors.hoverCursor = new Texture2D(16, 16);
            new GameObject("Mocos").AddComponent<Test>();
            GameObject kept = new GameObject("Music");
            // The DontDestroyOnLoad component sits on a child, yet the test expects the parent
            // "Music" to survive the scene load.
            Child(kept, "Source").AddComponent<DontDestroyOnLoad>();
            GameObject dropped = new GameObject("Scenery");
            Host.Step(1);

            Assert.Contains("START", log.ToString());
            Assert.Same(cursors.defaultCursor, Cursor.texture);
            cursors.SetHoverCursor();
            Assert.Same(cursors.hoverCursor, Cursor.texture);
            cursors.SetDefaultCursor();
            Assert.Same(cursors.defaultCursor, Cursor.texture);

            Application.LoadLevel("MainMenu");
            Host.Step(1);
            // Unity's bool conversion of a destroyed object is false, so "Scenery" must be gone
            // and "Music" must remain.
            Assert.True(kept);
            Assert.False(dropped);
        }
        finally
        {
            Console.SetOut(console);
        }
    }
}
