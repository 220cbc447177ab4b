// The host's part of the game: builds its scenes out of the game's classes, as Unity would load
// them from scene files, and turns typed commands into input and frames.
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Program
{
    static DropdownSample sample;
    static TextMeshProUGUI sampleText;
    static TMP_Dropdown withoutPlaceholder, withPlaceholder;

    public static void Main()
    {
        Console.WriteLine(Start());
        string line;
        while ((line = Console.ReadLine()) != null) Console.WriteLine(Command(line));
    }

    public static string Start()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        SceneManager.SetBuildScenes(BuildFirstScene, BuildSecondScene);
        SceneManager.LoadScene(0);
        return Screen();
    }

    public static string Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string verb = words.Length > 0 ? words[0] : "";
        if (words.Length == 2 && int.TryParse(words[1], out int frames) && (verb == "right" || verb == "left" || verb == "wait"))
        {
            Input.SetAxis("Horizontal", verb == "right" ? 1f : verb == "left" ? -1f : 0f);
            for (int i = 0; i < frames; i++) Engine.Frame();
            Input.SetAxis("Horizontal", 0f);
        }
        else if (verb == "press" && words.Length == 2 && Enum.TryParse(words[1], true, out KeyCode key))
        {
            Input.PressKey(key);
            Engine.Frame();
        }
        else if (verb == "click" && words.Length == 3 && float.TryParse(words[1], out float x) && float.TryParse(words[2], out float y))
        {
            Input.Click(new Vector3(x, y, 0f));
            Engine.Frame();
        }
        else if (verb == "select" && words.Length == 3 && int.TryParse(words[1], out int a) && int.TryParse(words[2], out int b))
        {
            withoutPlaceholder.value = a;
            withPlaceholder.value = b;
        }
        else if (verb == "button" && sample != null)
        {
            sample.OnButtonClick();
            return sampleText.text + "\n" + Screen();
        }
        else
        {
            return "commands: right N, left N, wait N, press KEY, click X Y, select A B, button";
        }
        return Screen();
    }

    static string Screen()
    {
        var screen = new StringBuilder("scene " + SceneManager.GetActiveScene().buildIndex);
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            Transform t = player.transform;
            PlayerEquip equip = player.GetComponent<PlayerEquip>();
            screen.Append($" | player {t.position.x:0.00} {t.position.y:0.00} {(t.localScale.x < 0f ? "left" : "right")}");
            screen.Append($" | mask {(equip.isEquipped ? "worn" : equip.hasMask ? "carried" : "none")} {player.GetComponent<Animator>().currentState}");
        }
        ScreenDarkener darkener = Object.FindFirstObjectByType<ScreenDarkener>();
        if (darkener != null) screen.Append($" | darkness {darkener.GetDarkness():0.0}");
        CameraFollow camera = Object.FindFirstObjectByType<CameraFollow>();
        if (camera != null)
        {
            Vector3 p = camera.transform.position;
            screen.Append($" | camera {p.x:0.00} {p.y:0.00} | fade {camera.fadeCanvas.alpha:0.00}");
        }
        GhostJumpscare2D ghost = Object.FindFirstObjectByType<GhostJumpscare2D>();
        if (ghost != null) screen.Append($" | ghost {ghost.transform.position.x:0.00}");
        EnemyChaser enemy = Object.FindFirstObjectByType<EnemyChaser>();
        if (enemy != null) screen.Append($" | enemy {enemy.transform.position.x:0.00}");
        return screen.ToString();
    }

    static void BuildFirstScene()
    {
        BuildGround(0f);

        var screenDarkener = new GameObject("ScreenDarkener");
        var material = new Material();
        material.SetFloat("_DarknessStrength", 0f);
        screenDarkener.AddComponent<Renderer>().material = material;
        ScreenDarkener darkener = screenDarkener.AddComponent<ScreenDarkener>();

        Camera camera = BuildCamera();
        camera.gameObject.AddComponent<CameraShake>();
        camera.gameObject.AddComponent<PlayerInteraction>().mainCamera = camera;

        Box("Sign", -4f, 1.5f, 1f, 1f, false).AddComponent<Interactable>().interactionText = "The woods beyond are closed.";
        Box("Mask", 4f, 1f, 0.5f, 0.5f, false).AddComponent<MaskPickupClickable>();
        GameObject ghost = Box("Ghost", 10f, 1f, 1f, 2f, true);
        ghost.AddComponent<Rigidbody2D>();
        ghost.AddComponent<GhostJumpscare2D>();

        var enemyPrefab = new GameObject("Enemy", false);
        enemyPrefab.AddComponent<EnemyChaser>();
        ChaseTrigger chase = Box("ChaseZone", 18f, 1f, 2f, 4f, true).AddComponent<ChaseTrigger>();
        chase.enemyPrefab = enemyPrefab;
        chase.fadeCanvas = camera.GetComponent<CameraFollow>().fadeCanvas;

        var sampleObject = new GameObject("DropdownSample");
        sampleText = sampleObject.AddComponent<TextMeshProUGUI>();
        withoutPlaceholder = sampleObject.AddComponent<TMP_Dropdown>();
        withPlaceholder = sampleObject.AddComponent<TMP_Dropdown>();
        withPlaceholder.value = -1;
        sample = sampleObject.AddComponent<DropdownSample>();
        SetSerialized(sample, "text", sampleText);
        SetSerialized(sample, "dropdownWithoutPlaceholder", withoutPlaceholder);
        SetSerialized(sample, "dropdownWithPlaceholder", withPlaceholder);

        // SceneTransition goes on last: in a reloaded scene it destroys this copy.
        GameObject player = Box("Player", 0f, 1f, 1f, 1.8f, false);
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        Animator animator = player.AddComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController
        {
            animationClips = new[] { Clip("PutOn_Mask"), Clip("PutOff_Mask") }
        };
        // The controller's entry state.
        animator.Play("Idle");
        player.AddComponent<PlayerMovement>();
        player.AddComponent<PlayerEquip>().screenDarkener = darkener;
        player.AddComponent<SceneTransition>();
    }

    static void BuildSecondScene()
    {
        BuildGround(-1f);
        BuildCamera();
    }

    static void BuildGround(float floorTop)
    {
        Box("Floor", 10f, floorTop - 0.5f, 60f, 1f, false).tag = "Floor";
        Box("LeftBoundary", -10f, 1f, 1f, 6f, true).tag = "LeftBoundary";
        Box("RightBoundary", 30f, 1f, 1f, 6f, true).tag = "RightBoundary";
    }

    static Camera BuildCamera()
    {
        var cameraObject = new GameObject("Main Camera");
        cameraObject.transform.position = new Vector3(0f, 0f, -10f);
        Camera camera = cameraObject.AddComponent<Camera>();
        CanvasGroup fade = new GameObject("Fade").AddComponent<CanvasGroup>();
        fade.alpha = 0f;
        cameraObject.AddComponent<CameraFollow>().fadeCanvas = fade;
        return camera;
    }

    static GameObject Box(string name, float x, float y, float width, float height, bool trigger)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0f);
        Collider2D box = go.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return go;
    }

    static AnimationClip Clip(string name) => new AnimationClip { name = name, length = 0.5f };

    static void SetSerialized(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
