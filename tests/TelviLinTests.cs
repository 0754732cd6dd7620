/*
 * Exercises the TelviLin helpers: the Singleton base, Utilities.Closest, and the story point chain
 * that StoryManager tracks. A private Manager subclass gives the singleton test a type of its own.
 * The assembly attribute turns off parallel runs for every test class, since they share static
 * instances that StandIn.Reset clears.
 */
using System.Collections.Generic;
using System.IO;
using TelviLin;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TelviLinTests
{
    private class Manager : Singleton<Manager> { }

    public TelviLinTests() => StandIn.Reset();

    private static GameObject Make(string name, GameObject parent, Vector3 position = default)
    {
        var go = new GameObject(name);
        go.transform.position = position;
        go.transform.SetParent(parent?.transform);
        return go;
    }

    [Fact]
    public void SecondSingletonDestroysItsOwnGameObject()
    {
        var first = Make("First", null).AddComponent<Manager>();
        var second = Make("Second", null).AddComponent<Manager>();

        Assert.Same(first, Manager.Instance);
        // Unity's == treats a destroyed object as null, so the check compares with null rather
        // than using Assert.Null.
        Assert.True(second.gameObject == null);
        Assert.False(first.gameObject == null);
    }

    [Fact]
    public void ClosestPicksTheNearestAndSkipsNulls()
    {
        var near = Make("Near", null, new Vector3(2, 0, 0)).AddComponent<BoxCollider>();
        var far = Make("Far", null, new Vector3(3, 0, 0)).AddComponent<BoxCollider>();
        var gone = Make("Gone", null, new Vector3(0, 0, 0)).AddComponent<BoxCollider>();
        // gone sits at the origin and would be closest. Getting near back shows that destroyed
        // colliders are skipped, as is the null entry.
        Object.Destroy(gone.gameObject);

        Assert.Same(near, Utilities.Closest(new Collider[] { null, gone, far, near }, Vector3.zero));
        Assert.Null(Utilities.Closest(new List<Collider>(), Vector3.zero));
    }

    [Fact]
    public void StoryAdvancesOnEachLeaveAndEndsAfterTheThird()
    {
        var root = Make("Scene", null);
        // The root stays inactive while the story pieces are wired, so their Awake and OnEnable
        // run only at SetActive(true), with every point and the walker in place.
        root.SetActive(false);
        StandIn.Set(Make("Story", root).AddComponent<StoryManager>(), "_storypoints", new StoryPoint[0]);
        for (int i = 1; i <= 3; i++)
        {
            var point = Make($"Point {i}", root, new Vector3(5 * i, 0, 0));
            point.AddComponent<BoxCollider>().isTrigger = true;
            // Point 2 uses StoryPointChild, so the chain is checked across both point classes.
            if (i == 2) point.AddComponent<StoryPointChild>();
            else point.AddComponent<StoryPoint>();
        }
        var walker = Make("Walker", root);
        walker.AddComponent<BoxCollider>();
        walker.AddComponent<StoryPointInteractor>();
        root.SetActive(true);
        var log = new StringWriter();
        // Console output is captured so the end message can be asserted.
        System.Console.SetOut(log);

        var reached = new List<int>();
        // The walker moves in 0.25 steps across points at x 5, 10 and 15, with one frame per step.
        // reached records each new CurrentStoryPoint value once, in order.
        for (float x = 0; x <= 20; x += 0.25f)
        {
            walker.transform.position = new Vector3(x, 0, 0);
            StandIn.Frame(1 / 30f);
            if (StoryManager.Instance.CurrentStoryPoint != (reached.Count == 0 ? 0 : reached[^1])) reached.Add(StoryManager.Instance.CurrentStoryPoint);
        }

        Assert.Equal(new[] { 1, 2, 3 }, reached);
        Assert.Contains("The story has ended", log.ToString());
    }
}
