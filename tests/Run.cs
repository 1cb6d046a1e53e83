using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads scene 0 as the program does and drives it through the stand-in's input and frames.
public static class Run {
    public static Game Start() {
        Input.ResetInputAxes();
        Program.Load();
        Engine.Frame();
        return Object.FindObjectOfType<Game>();
    }

    public static void Do(params string[] commands) {
        foreach (string command in commands) {
            Engine.Execute(command);
        }
    }

    public static bool Until(System.Func<bool> done, int frames = 300) {
        for (int i = 0; i < frames && !done(); i++) {
            Engine.Frame();
        }
        return done();
    }

    public static string PointAt(Game game, float x, float y) {
        Camera cam = game.gameCam.cam;
        float scale = 360 / cam.orthographicSize;
        return System.FormattableString.Invariant($"point {640 + (x - cam.transform.position.x) * scale} {360 + (y - cam.transform.position.y) * scale}");
    }

    public static void Drag(Game game, float fromX, float fromY, float toX, float toY) {
        Do(PointAt(game, fromX, fromY), "hold mouse 0", "wait 1", PointAt(game, toX, toY), "wait 1", "release mouse 0", "wait 1");
    }

    public static void InTemporaryFolder() {
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        Directory.SetCurrentDirectory(folder);
    }
}
