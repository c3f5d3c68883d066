// The example plays the part of the Unity scene and the player loop: it builds the scene that the
// scripts look up, as the editor would hold it, then runs frames, taking keys and clicks from
// standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
    /// <summary>
    /// Every frame advances the clock by this much, and Wait and the tests count in frames of it,
    /// so any wait is rounded to whole frames.
    /// </summary>
    public const float FrameLength = 0.02f;

    static void Main(string[] args) {
        // Makes float.TryParse read "0.5" and the F2 output write a dot, whatever the machine's
        // locale is.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Load();
        string line;
        while ((line = Console.ReadLine()) != null) {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A line such as "wait 0.5" runs 25 frames, then prints the time, the alien's spin,
            // the wave count and every drawn or text object.
            if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out float seconds)) {
                // On a quit the loop ends at once and prints "quit" instead of the scene, and no
                // later input is read.
                if (Wait(seconds)) {
                    Console.WriteLine("quit");
                    return;
                }
                Print();
            } else if (words.Length == 2 && words[0] == "key" && Enum.TryParse(words[1], out KeyCode key)) {
                // The key is only queued: it counts as down during the first frame of the next
                // wait and is cleared after that frame, so a key with no wait after it does
                // nothing.
                Engine.PressKey(key);
            } else if (words.Length == 3 && words[0] == "click" && float.TryParse(words[1], out float x) && float.TryParse(words[2], out float y)) {
                // The numbers are world x and y, and like a key the click is spent on the next
                // frame only.
                Engine.Click(x, y);
            } else if (words.Length > 0) {
                // A blank line splits to no words and is skipped without a message.
                Console.WriteLine("unknown command: " + line.Trim());
            }
        }
    }

    /// <summary>
    /// A fresh load, as a new run of the game has: an empty scene at time 0, Main's static fields
    /// back to their first values, then the scene's objects and prefabs.
    /// </summary>
    public static void Load() {
        // Main's static fields outlive the engine's reset, so they are set again here. Without
        // this, a second Load, as the tests make, would keep the last run's pause, wave time and
        // idle flag.
        Engine.StartAfresh();
        global::Main.pauseWaves = true;
        global::Main.nextWaveTime = 0f;
        global::Main.lastInteractTime = 0f;
        global::Main.gameIsIdle = false;

        // Prefabs are taken out of the scene, so GameObject.Find cannot return them and no frame
        // runs Start or Update on them; only their Instantiate clones play.
        GameObject wavePoint = Prefab("WavePoint", "Wave");
        wavePoint.AddComponent<Renderer>();
        wavePoint.AddComponent<Collider>();
        wavePoint.AddComponent<WavePoint>();
        GameObject wave = Prefab("Wave", "Untagged");
        // The wave prefab holds the point prefab, so each cloned wave copies this reference and
        // can make its own points.
        wave.AddComponent<Wave>().wavePrefab = wavePoint;
        GameObject message = Prefab("AlienMessage", "Untagged");
        message.AddComponent<Text>();
        message.AddComponent<AlienMessage>();

        // Main and Alien stay in the scene under these exact names, which Print and the tests pass
        // to GameObject.Find.
        Main main = new GameObject("Main").AddComponent<Main>();
        main.wavePrefab = wave;
        main.blueMaterial = new Material("blue");
        main.cyanMaterial = new Material("cyan");
        main.greenMaterial = new Material("green");
        main.orangeMaterial = new Material("orange");
        main.pinkMaterial = new Material("pink");
        main.redMaterial = new Material("red");
        main.yellowMaterial = new Material("yellow");

        GameObject alienObject = new GameObject("Alien");
        alienObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        Renderer renderer = alienObject.AddComponent<Renderer>();
        alienObject.AddComponent<Collider>();
        Alien alien = alienObject.AddComponent<Alien>();
        alien.materials = new List<Material>();
        // There are seven materials named "0" to "6". The tests read the shown name as the number
        // of charges left, so starting on "6" means full.
        for (int i = 0; i < 7; i++) {
            alien.materials.Add(new Material(i.ToString()));
        }
        renderer.material = alien.materials[6];
        alien.alienMessagePrefab = message;
        alien.bulletPrefab = BulletPrefab("Bullet", "Bullet", true);
        alien.bulletAltPrefab = BulletPrefab("BulletAlt", "BulletAlt", true);
        alien.bulletBPrefab = BulletPrefab("BulletB", "BulletB", true);
        alien.explodePrefab = BulletPrefab("Explode", "Untagged", false);

        new GameObject("Canvas");
    }

    static GameObject Prefab(string name, string tag) {
        GameObject prefab = Engine.KeepOutOfScene(new GameObject(name));
        prefab.tag = tag;
        return prefab;
    }

    /// <summary>
    /// Explode gets no collider, so its clones trigger nothing and take no clicks.
    /// </summary>
    static GameObject BulletPrefab(string name, string tag, bool collider) {
        GameObject bullet = Prefab(name, tag);
        bullet.AddComponent<Renderer>();
        if (collider) {
            bullet.AddComponent<Collider>();
        }
        bullet.AddComponent<Bullet>();
        return bullet;
    }

    /// <summary>
    /// Runs frames for the given seconds; true when the game called Quit.
    /// </summary>
    public static bool Wait(float seconds) {
        // frames = round(seconds / 0.02), so 0.5 gives 25 frames. A wait of 0.01 gives exactly
        // 0.5, which rounds to even, 0, so no frame runs.
        for (int frames = (int)MathF.Round(seconds / FrameLength); frames > 0; frames--) {
            Engine.RunFrame(FrameLength);
            // This is checked after each frame, so no further frames run once the game has quit.
            if (Engine.QuitCalled) {
                return true;
            }
        }
        return false;
    }

    static void Print() {
        // A waveList that is still null is printed as 0 waves.
        List<GameObject> waves = GameObject.Find("Main").GetComponent<Main>().waveList;
        float spin = GameObject.Find("Alien").GetComponent<Alien>().spinSpeed;
        Console.WriteLine($"t={Time.time:F2} spin={spin:F2} waves={(waves == null ? 0 : waves.Count)}");
        // Objects print in scene order, and only those with a Renderer or a Text show; an object
        // with both prints two lines.
        foreach (GameObject gameObject in Engine.LiveObjects) {
            Renderer renderer = gameObject.GetComponent<Renderer>();
            if (renderer != null) {
                Vector3 p = gameObject.transform.position;
                // A renderer with no material shows "-", and a disabled renderer is marked hidden.
                string material = renderer.material == null ? "-" : renderer.material.name;
                // Adding 0 turns a rounded -0 into 0.
                Console.WriteLine($"  {gameObject.name} {gameObject.tag} ({MathF.Round(p.x, 2) + 0f:F2}, {MathF.Round(p.y, 2) + 0f:F2}, {MathF.Round(p.z, 2) + 0f:F2}) {material}{(renderer.enabled ? "" : " hidden")}");
            }
            Text text = gameObject.GetComponent<Text>();
            if (text != null) {
                Console.WriteLine($"  {gameObject.name} \"{text.text}\"");
            }
        }
    }
}
