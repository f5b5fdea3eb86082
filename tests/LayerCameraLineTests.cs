/*
 * Checks three helpers after simulated time: LayerController's sorting orders, TwoPointLine's dots
 * and CameraController's movement. The layer test builds its objects by hand after StandIn.Reset.
 * The other two load the game scene, so the camera controller and the MaskArea object exist.
 */
using System.Linq;
using Solrevan;
using UnityEngine;
using Xunit;

/// <summary>Layer sorting, the dotted line and the camera controller.</summary>
public class LayerCameraLineTests
{
    private static LayerWorker Worker(string _name, float _y, Transform _parent, int _order = 0)
    {
        GameObject go = new GameObject(_name);
        go.transform.parent = _parent;
        go.transform.position = new Vector3(0, _y, 0);
        go.AddComponent<SpriteRenderer>().sortingOrder = _order;
        return go.AddComponent<LayerWorker>();
    }

    private static int Order(Component _c)
    {
        return _c.GetComponent<SpriteRenderer>().sortingOrder;
    }

    [Fact]
    public void Layers_FollowHeightChildrenFollowParentsIgnoredKeepsDefaultLowerUpperGoBelowAbove()
    {
        StandIn.Reset();
        LayerWorker high = Worker("High", 2, null);
        LayerWorker low = Worker("Low", -2, null);
        LayerWorker child = Worker("Child", -3, high.transform);
        LayerWorker ignored = Worker("Ignored", 5, null, 7);
        ignored.ignore = true;
        LayerWorker upper = Worker("Upper", 0, null, 9);
        upper.upper = true;
        LayerWorker lower = Worker("Lower", 3, null, 5);
        lower.lower = true;
        LayerController layers = new GameObject("Layers").AddComponent<LayerController>();
        StandIn.Run(0.6f);
        // Workers are ranked by height in steps of 1000, and a child comes right after its parent
        // even though it sits lowest (-3). Ignored keeps its 7. Upper ends at 7009 and lower at
        // -995, above and below the ranked values, each keeping its own 9 and 5 in the lowest
        // digits.
        Assert.Equal(new[] { 0, 1000, 2000, 7, 7009, -995 }, new[] { Order(high), Order(child), Order(low), Order(ignored), Order(upper), Order(lower) });

        int count = layers.list_LayerElements.Count;
        // An object without a LayerWorker is not added; one with a worker is.
        layers.AddNewJustInstWorker(new GameObject("NoWorker"));
        Assert.Equal(count, layers.list_LayerElements.Count);
        LayerWorker top = Worker("Top", 10, null);
        layers.AddNewJustInstWorker(top.gameObject);
        Assert.Contains(top, layers.list_LayerElements);

        // A new renderer named like one the worker already holds.
        GameObject extra = new GameObject("Low");
        extra.transform.parent = low.transform;
        extra.AddComponent<SpriteRenderer>();
        StandIn.Run(0.6f);
        layers.RefreshAllLists_AddNewItems();
        // Top at y = 10 now ranks first and pushes the rest down one step; the added renderer
        // named Low gets the same 3000 as its parent worker.
        Assert.Equal(new[] { 0, 1000, 2000, 3000, 3000 }, new[] { Order(top), Order(high), Order(child), Order(low), Order(extra.transform) });
    }

    [Fact]
    public void TwoPointLine_BuildsColouredDotsFromStartTowardsEndAndQRebuilds()
    {
        GameScene.Load();
        Transform holder = new GameObject("Holder").transform;
        Transform start = new GameObject("Start").transform;
        start.parent = holder;
        Transform end = new GameObject("End").transform;
        end.position = new Vector3(1.2f, 0, 0);
        TwoPointLine.SetLine(start, end, 0.5f, Color.red);
        TwoPointLine line = Object.FindObjectOfType<TwoPointLine>();
        Assert.Same(holder, line.transform.parent);
        Assert.Single(line.GetComponentsInChildren<SpriteRenderer>());
        StandIn.Run(1);
        SpriteRenderer[] dots = line.GetComponentsInChildren<SpriteRenderer>();
        // After a second the dots sit at x = 0 and 0.6, starting at the start point and heading
        // towards the end at 1.2.
        Assert.Equal(new[] { 0f, 0.6f }, dots.Select(d => (float)System.Math.Round(d.transform.position.x, 3)));
        Assert.All(dots, d => Assert.True(d.color == Color.red));

        StandIn.PressKey(KeyCode.Q);
        StandIn.Run(1);
        Assert.Equal(2, line.GetComponentsInChildren<SpriteRenderer>().Length);
        // Pressing Q rebuilds the line: the earlier dots are destroyed and two new ones take their
        // place.
        Assert.All(dots, d => Assert.True(d == null));

        line.dotColor = Color.white;
        line.StartBuild(start, end);
        StandIn.Run(1);
        Assert.All(line.GetComponentsInChildren<SpriteRenderer>(), d => Assert.True(d.color == Color.white));
    }

    [Fact]
    public void Camera_ReachesTargetAndScaleFollowsWithClampAndStops()
    {
        GameScene.Load();
        CameraController cam = CameraController.instance;
        Transform tr = cam.transform;
        // Each setter returns the controller, so calls chain; the end position is the target (2,
        // 1) plus the delta (0.5, 0), with z kept at -10.
        cam.AllowMove(true).SetTarget(2, 1).SetDelta(0.5f, 0).SetScale(3).SetSpeedMove(5).SetSpeedScale(5);
        StandIn.Run(0.1f);
        Assert.True(cam.IsCameraInMoveNow());
        StandIn.Run(5);
        Assert.True(tr.position == new Vector3(2.5f, 1, -10));
        Assert.Equal(3, cam.curCamera.orthographicSize, 3);

        cam.SetCameraMovementType(CameraController.CameraMovementType.towards);
        // SetDelta with no arguments clears the offset, so the camera settles exactly on MaskArea
        // at (0, -0.2) and reports no movement.
        cam.SetDelta().SetTarget("MaskArea");
        StandIn.Run(1);
        Assert.True(tr.position == new Vector3(0, -0.2f, -10));
        Assert.False(cam.IsCameraInMoveNow());

        Transform bird = new GameObject("Followed").transform;
        cam.SetFollow(bird).SetClampY(true, 0.5f, -0.5f);
        for (int i = 0; i < 120; i++)
        {
            bird.position = new Vector3(i * 0.01f, i * 0.05f, 0);
            StandIn.Frame(1 / 60f);
        }
        StandIn.Run(1);
        // The followed object's last loop position is (1.19, 5.95); the camera follows x, and y is
        // clamped to the 0.5 maximum.
        Assert.True(tr.position == new Vector3(1.19f, 0.5f, -10));

        cam.StopFollow();
        bird.position = new Vector3(-3, -3, 0);
        StandIn.Run(2);
        // After StopFollow the camera goes on to the last followed point, now unclamped, and
        // ignores the later move to (-3, -3).
        Assert.True(tr.position == new Vector3(1.19f, 5.95f, -10));
    }
}
