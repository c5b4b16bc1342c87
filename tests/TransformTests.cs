using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TransformTests : SceneTest
{
    static Transform Point(string name, Vector3 position, Transform parent = null)
    {
        Transform t = new GameObject(name).transform;
        // The parent is set before the position, so the position is taken in world space and the
        // local offset follows from the parent's pose.
        t.parent = parent;
        t.position = position;
        return t;
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // Compares by distance rather than axis by axis, so small errors spread over several axes
        // still pass.
        Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual);
    }

    [Fact]
    public void PlaneCameraTurnsTowardItsTargetDampedOrAtOnce()
    {
        GameObject root = RaceScene.Root("Camera");
        PlaneCameraManager manager = root.AddComponent<PlaneCameraManager>();
        manager.defaultPosition = Point("Default", new Vector3(0f, 0f, 10f));
        manager.dragViewPivot = Point("Pivot", Vector3.zero, root.transform);
        manager.dragViewTransform = Point("Drag View", new Vector3(0f, 10f, 0f), manager.dragViewPivot);
        root.SetActive(true);
        Near(Vector3.forward, root.transform.forward);

        manager.LookAt(Point("Target", new Vector3(10f, 0f, 0f)));
        EngineHost.Step();
        // A single frame must turn the camera only part way, which shows the turn is damped; two
        // seconds of frames then complete it.
        Assert.InRange(root.transform.forward.x, 0.01f, 0.5f);
        Step(2f);
        Near(Vector3.right, root.transform.forward);

        manager.smooth = false;
        float yaw = manager.dragViewPivot.eulerAngles.y;
        // A drag a hundred screens wide is expected to turn the pivot by exactly 30 degrees.
        manager.DragView(new Vector2(Screen.width * 100f, 0f));
        Assert.Equal(yaw + 30f, manager.dragViewPivot.eulerAngles.y, 2);
        // With smoothing off, one frame puts the camera facing the drag view, which sits straight
        // above the pivot.
        EngineHost.Step();
        Near(Vector3.up, root.transform.forward);

        // Resetting must restore both the default facing and the pivot's identity local rotation.
        manager.Reset(true);
        Near(Vector3.forward, root.transform.forward);
        Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, manager.dragViewPivot.localRotation), 2);
    }

    [Fact]
    public void RotatorSpinsAboutTheChosenAxes()
    {
        Rotator yaw = new GameObject("Yaw").AddComponent<Rotator>();
        yaw.y = true;
        yaw.speed = 90f;
        Rotator pitch = new GameObject("Pitch").AddComponent<Rotator>();
        pitch.x = true;
        pitch.speed = 90f;
        // At 90 degrees a second, one second of frames gives a quarter turn about each chosen
        // axis.
        Step(1f);
        Near(Vector3.right, yaw.transform.forward);
        Near(Vector3.up, pitch.transform.forward);
    }

    [Fact]
    public void BillboardCopiesTheCameraRotation()
    {
        Camera camera = new GameObject("Camera").AddComponent<Camera>();
        camera.transform.rotation = Quaternion.Euler(10f, 30f, 0f);
        Billboard billboard = new GameObject("Sign").AddComponent<Billboard>();
        EngineHost.Step();
        Assert.Equal(0f, Quaternion.Angle(camera.transform.rotation, billboard.transform.rotation), 2);
        // The Euler angles read back as set, so the copy keeps the camera's pitch and yaw.
        Near(new Vector3(10f, 30f, 0f), billboard.transform.eulerAngles);
    }

    [Fact]
    public void MenuScaleFixerSetsTheBottomAnchorByTheUIScaleWhenEnabled()
    {
        Screen.height = 1440;
        GameObject root = RaceScene.Root("Menu");
        UIWidget widget = root.AddComponent<UIWidget>();
        root.AddComponent<MenuScaleFixer>();
        root.SetActive(true);
        // A 1440 screen gives 100; at 540 the same ratio gives 37.5, which the test expects as 38.
        Assert.Equal(100, widget.bottomAnchor.absolute);

        Screen.height = 540;
        // Turning the object off and on runs the fix again for the new height.
        root.SetActive(false);
        root.SetActive(true);
        Assert.Equal(38, widget.bottomAnchor.absolute);
    }

    [Fact]
    public void CarouselSlotSeatsTheModelExactlyOnIt()
    {
        PlaneCarrosselSlot slot = new GameObject("Slot").AddComponent<PlaneCarrosselSlot>();
        // The seat is placed before the slot turns and scales, so its local offset stays (5, 0,
        // 0).
        slot.slot = Point("Seat", new Vector3(5f, 0f, 0f), slot.transform);
        slot.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        slot.transform.localScale = new Vector3(2f, 2f, 2f);
        VehicleModelController model = new GameObject("Model").AddComponent<VehicleModelController>();
        model.transform.position = new Vector3(1f, 2f, 3f);
        model.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
        model.transform.localScale = new Vector3(3f, 3f, 3f);

        slot.Attach(model);
        Assert.Same(model, slot.controller);
        Assert.Same(slot.slot, model.transform.parent);
        // The seat offset (5, 0, 0) turned a quarter about Y becomes (0, 0, -5), and the slot's
        // scale of 2 doubles it to (0, 0, -10).
        Near(new Vector3(0f, 0f, -10f), model.transform.position);
        Assert.Equal(0f, Quaternion.Angle(slot.slot.rotation, model.transform.rotation), 2);
        // A unit local scale means the model drops its own scale of 3 and takes on the slot's.
        Near(Vector3.one, model.transform.localScale);
    }

    [Fact]
    public void GameDataComparesByReferenceAndTestsTrueWhenItExists()
    {
        GameData a = new GameData();
        GameData missing = null;
        Assert.True(a == a && a.Equals((object)a));
        Assert.False(a == new GameData() || a.Equals(new GameData()) || a.Equals(null));
        // Assert.True on a GameData uses its bool conversion: true for an instance, false for
        // null.
        Assert.True(a);
        Assert.False(missing);
        // Adding the same instance twice leaves one entry, in line with equality by reference.
        Assert.Single(new HashSet<GameData> { a, a });
    }
}
