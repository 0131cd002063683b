// The start: does the engine's part. It builds the scene, feeds the player's typed actions and prints what the screen shows.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Build fills these fields when the scene loads and Main reads them on every command, so they are
/// null until LoadScene has run.
/// </summary>
public static class Program
{
    static CanonUIController ui;
    static GameInputController input;
    static Button shootButton;
    static RawImage targetView;
    /// <summary>
    /// Indices 0 to 3 go to the UI controller and 4 to 7 to the game controller; Main prints the
    /// non-empty ones in that order.
    /// </summary>
    static Text[] texts;

    /// <summary>
    /// The GameObject constructor already adds a Transform and registers the object in
    /// GameObject.all, so the position lands on that Transform.
    /// </summary>
    static GameObject Make(string name, Vector3 position, params Component[] components)
    {
        var made = new GameObject(name);
        made.transform.position = position;
        foreach (var component in components)
        {
            made.Add(component);
        }
        return made;
    }

    static void Build()
    {
        var mainCamera = Make("main camera", new(0, 3, -8), new Camera());
        // The tag lets Camera.main find this camera through FindWithTag.
        mainCamera.tag = "MainCamera";
        var sideCamera = Make("side camera", new(20, 5, 10), new Camera());
        Make("ground", new(0, -1, 0), new Collider { size = new(200, 2, 200) });
        Make("metal wall", new(0, 5, 24), new Collider { size = new(20, 10, 8) }).tag = "MetalWall";
        Make("left crate", new(-8, 2, 12), new Collider { size = new(4) }, new AudioSource(), new Crates());
        Make("right crate", new(8, 2, 12), new Collider { size = new(4) }, new AudioSource(), new Crates());
        var cannon = Make("cannon", new(0, 1, 0), new AudioSource(), new Animation());
        var rear = Make("cannon rear", new(0, 1, -1));
        var front = Make("cannon front", new(0, 1, 1));
        rear.transform.SetParent(cannon.transform);
        front.transform.SetParent(cannon.transform);
        var ball = Make("cannon ball", default, new Rigidbody(), new AudioSource(), new CannonBall());
        var explosion = Make("explosion", default);
        var steam = Make("steam", default);
        var options = Make("cannon options", default);
        var details = Make("last shot details", default);
        // Inactive objects are skipped by Engine.Frame, so these neither fall nor run scripts;
        // copies made with Instantiate start active because Copy does not carry activeSelf over.
        foreach (var hidden in new[] { sideCamera, ball, explosion, steam, options, details })
        {
            hidden.SetActive(false);
        }
        texts = [new(), new(), new(), new(), new(), new(), new(), new()];
        // The setter clamps to the current bounds, so the bounds must come first in these
        // initializers: set before maxValue, 1000 would clamp to the default maximum of 1. intense
        // copies the value once, here.
        var power = new Slider { maxValue = 6000, value = 1000 };
        var game = new GameController
        {
            cannonBallPrefab = ball, cannonRear = rear, cannonFront = front, steamPrefab = steam, explosionPrefab = explosion,
            shootSound = cannon.GetComponent<AudioSource>(), cannonAnimation = cannon.GetComponent<Animation>(), intense = power.value,
            maxSpeedText = texts[4], impactEnergyText = texts[5], gunpowderText = texts[6], weightText = texts[7]
        };
        Make("GameController", default, game).tag = "GameController";
        ui = new CanonUIController
        {
            powerSlider = power, weightSlider = new Slider { minValue = 1, maxValue = 50, value = 20 },
            verticalSlider = new Slider { minValue = -80, maxValue = 0 }, horizontalSlider = new Slider { minValue = -45, maxValue = 45 },
            powerText = texts[0], weightText = texts[1], verticalText = texts[2], horizontalText = texts[3],
            gameController = game, cannonParent = cannon
        };
        Make("CanonUIController", default, ui);
        input = new GameInputController { canvasCannonOptions = options, canvasLastShotDetails = details, gameController = game, cameras = [mainCamera, sideCamera] };
        Make("GameInputController", default, input);
        // The button and the target view belong to no GameObject, so frames never reach them; the
        // view starts 200 wide.
        shootButton = new Button();
        targetView = new RawImage();
        targetView.rectTransform.sizeDelta = new(200, 200);
    }

    public static void Main()
    {
        // LoadScene clears all objects and pending coroutines and then calls this builder, so it
        // must be registered first.
        SceneManager.build = Build;
        SceneManager.LoadScene(0);
        // One frame before any input lets every active script receive Start and a first Update.
        Engine.Frame();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            var words = line.Split(' ');
            float Number(int i) => float.Parse(words[i]);
            switch (words[0])
            {
                case "power": ui.powerSlider.value = Number(1); ui.onPowerSliderChange(); break;
                case "weight": ui.weightSlider.value = Number(1); ui.onWeightSliderChange(); break;
                case "aim": ui.verticalSlider.value = Number(1); ui.horizontalSlider.value = Number(2); ui.onRotationChange(); break;
                case "shoot": if (shootButton.enabled) input.shootButtonPressed(shootButton); break;
                // Frame clears the key at its end, so GetKeyDown sees it only in the frame run
                // after this command.
                case "space": Input.pressed = KeyCode.Space; break;
                case "options": input.toggleCanvasCannonOptions(); break;
                case "details": input.toggleCanvasLastShotDetails(); break;
                case "view": input.changeView(); break;
                case "big": input.setTargetviewSizeBig(targetView); break;
                case "small": input.setTargetviewSizeSmall(targetView); break;
                case "reset": input.resetAll(); break;
                // Each second is 50 frames of 0.02 s; with the frame after the switch, wait 1
                // advances 51 frames, 1.02 s. Commands not listed fall through and also advance
                // just that one frame.
                case "wait": for (var i = 0; i < Number(1) * 50; i++) Engine.Frame(); break;
            }
            Engine.Frame();
            foreach (var text in texts.Where(t => !string.IsNullOrEmpty(t.text)))
            {
                Console.WriteLine(text.text);
            }
            var open = string.Join(" and ", new[] { input.canvasCannonOptions, input.canvasLastShotDetails }.Where(p => p.activeSelf).Select(p => p.name).DefaultIfEmpty("none"));
            // This status line ends every command's output, and the tests split screens after its
            // final enabled: True or False.
            Console.WriteLine($"panels: {open}; camera: {input.cameras.First(c => c.activeSelf).name}; target view: {targetView.rectTransform.sizeDelta.X}; shoot button enabled: {shootButton.enabled}");
        }
    }
}
