// The jobs, through the example's scene and the stand-in engine's frame loop.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// the engine's state is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class gameTests {
    /// <summary>
    /// Empties the saved values before building, since the build's first frame restores a saved
    /// game, as savedGameComesBackAtTheNextStart shows.
    /// </summary>
    public gameTests() {
        PlayerPrefs.DeleteAll();
        host.build();
    }

    static void run(params string[] lines) {
        foreach(string line in lines) {
            host.command(line, TextWriter.Null);
        }
    }
    static GameObject[] pieces => GameObject.FindGameObjectsWithTag("basicCube");
    /// <summary>
    /// Poses in the order the pieces were made, so two snapshots can be compared piece by piece.
    /// </summary>
    static (Vector3 position, Quaternion rotation)[] poses => pieces.Select(p => (p.transform.position, p.transform.rotation)).ToArray();
    static void drag(int fromX, int fromY, int toX, int toY) {
        // Each command but wait runs one frame, so the first move, the press, the second move and
        // the release each get a frame; wait 1 then runs 60 more.
        run($"mouse {fromX} {fromY}", "down", $"mouse {toX} {toY}", "up", "wait 1");
    }
    // the y = 0 layer turned by Euler(0, -90, 0), the other pieces where they were
    static void assertMiddleLayerTurned((Vector3 position, Quaternion rotation)[] before) {
        Quaternion turn = Quaternion.Euler(0, -90, 0);
        var after = poses;
        Assert.Equal(before.Length, after.Length);
        // A size-3 cube has nine places in the y = 0 layer, less the empty centre: 8.
        Assert.Equal(8, before.Count(p => p.position.y == 0));
        for(int i = 0; i < before.Length; i++) {
            bool moved = before[i].position.y == 0;
            Assert.True(after[i].position == (moved ? turn * before[i].position : before[i].position));
            Assert.True(after[i].rotation == (moved ? turn * before[i].rotation : before[i].rotation));
            Assert.Null(pieces[i].transform.parent);
        }
        Assert.True(GameObject.Find("rotateBox").transform.localRotation == Quaternion.identity);
    }

    [Fact]
    public void startBuildsTheSize3CubeCentredOnTheOrigin() {
        // The pieces sit 1.1 apart: 27 places less the centre gives 26.
        float[] places = { -1.1f, 0, 1.1f };
        var expected = places.SelectMany(x => places.SelectMany(y => places.Select(z => new Vector3(x, y, z)))).Where(p => p != Vector3.zero).ToList();
        Assert.Equal(26, pieces.Length);
        Assert.All(expected, place => Assert.Single(pieces, p => p.transform.position == place));
        Assert.Equal(26, GameObject.FindGameObjectsWithTag("touchCube").Length);
    }

    [Fact]
    public void rightArrowForOneSecondOrbitsTheCameraToLookAlongX() {
        run("keys 1 0", "wait 1");
        Transform cameraTransform = GameObject.Find("Main Camera").transform;
        // keys adds no frame; wait 1 runs 60 frames of 1/60 s at speed 90, so 90 degrees, which
        // puts the camera 10 back along +x at (-10, 0, 0).
        Assert.Equal(90, GameObject.Find("Main Camera").GetComponent<camera>().horizonAngle, 3);
        Assert.True(cameraTransform.position == new Vector3(-10, 0, 0));
        Assert.True(cameraTransform.forward == new Vector3(1, 0, 0));
    }

    [Fact]
    public void dragAcrossTwoPiecesOfTheRedFaceTurnsTheirLayer() {
        var before = poses;
        // 400, 300 is the centre of the 800 × 600 screen; the pointer moves 70 pixels right while
        // held.
        run("mouse 400 300", "down", "mouse 470 300", "up", "wait 0.5");
        assertMiddleLayerTurned(before);
        Assert.Equal("redFace", GameObject.Find("innerBar").GetComponent<colliderInnerBar>().currentFace);
        // the same drag right after the first turn has ended turns the layer once more
        before = poses;
        drag(400, 300, 470, 300);
        assertMiddleLayerTurned(before);
    }

    [Fact]
    public void pressAndReleaseOnOnePieceTurnsNothing() {
        var before = poses;
        // Each press is released where it was made, so no drag spans two pieces.
        run("mouse 400 300", "down", "up", "mouse 470 300", "down", "up", "wait 1");
        Assert.Equal(before, poses);
    }

    [Fact]
    public void dragFromOneFaceToAnotherTurnsNothing() {
        // Half a second gives 45 degrees, so the screen centre looks at the edge between two
        // faces; 331 and 469 lie 69 pixels either side of it.
        run("keys 1 0", "wait 0.5", "keys 0 0");
        var before = poses;
        drag(331, 300, 469, 300);
        Assert.Equal(before, poses);
    }

    [Fact]
    public void faceUnderThePointerFollowsTheCameraAndPicksThatFacesRule() {
        // At 90 degrees the camera looks along +x from (-10, 0, 0), so the screen centre points at
        // the plate at x = -0.25.
        run("keys 1 0", "wait 1", "keys 0 0");
        var before = poses;
        drag(400, 300, 470, 300);
        Assert.Equal("greenFace", GameObject.Find("innerBar").GetComponent<colliderInnerBar>().currentFace);
        assertMiddleLayerTurned(before);
    }

    [Fact]
    public void savedGameComesBackAtTheNextStart() {
        drag(400, 300, 470, 300);
        drag(400, 300, 400, 370);
        run("keys 1 0", "wait 0.5", "keys 0 0", "save");
        var saved = poses;
        // Building again stands for the next start; 45 is the half second of orbit at 90 degrees a
        // second, restored from the save.
        host.build();
        Assert.Equal(45, GameObject.Find("Main Camera").GetComponent<camera>().horizonAngle, 3);
        var loaded = poses;
        Assert.Equal(saved.Length, loaded.Length);
        for(int i = 0; i < saved.Length; i++) {
            // q and -q are one rotation
            Assert.True(loaded[i].position == saved[i].position && System.Math.Abs(System.Numerics.Quaternion.Dot(loaded[i].rotation, saved[i].rotation)) > 0.99999f);
        }
    }

    [Fact]
    public void loadWithNothingSavedChangesNothing() {
        var before = pieces;
        run("load");
        // Compares the objects themselves, not their poses, so a rebuilt piece would not count as
        // equal.
        Assert.Equal(before, pieces);
    }

    [Fact]
    public void sizeChangeLeavesOnlyTheNewPiecesAndTheSameSizeRebuildsNothing() {
        run("size 4.7");
        // 4.7 gives the same as 4: 64 places less the 8 inner ones is 56; the frame after size has
        // already removed the destroyed old pieces.
        Assert.Equal(56, pieces.Length);
        Assert.Equal(56, GameObject.FindGameObjectsWithTag("touchCube").Length);
        var before = pieces;
        run("size 4");
        Assert.Equal(before, pieces);
    }
}
