// The scenes of the build, registered with the engine stand-in by build index: 0 the loading screen, 1 the game.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using static SceneBuilder;

public static partial class Scenes
{
    public static void Register()
    {
        SceneManager.RegisterScene(0, BuildLoader);
        SceneManager.RegisterScene(1, BuildGame);
    }

    /// <summary>Shared by both scenes: the first one keeps it (DontDestroyOnLoad) and later copies destroy themselves.</summary>
    private static void Fonts()
    {
        Add<LocalizationFontController>(Go("LocalizationFontController"), ("cyrillicFont", new Font("Cyrillic")), ("latinFont", new Font("Latin")), ("chineseFont", new Font("Chinese")));
    }

    /// <summary>Build index 0: the wheel turns and the wait text fades in while the game loads.</summary>
    public static void BuildLoader()
    {
        Fonts();
        var canvas = Ui("Canvas", null, 540, 960, 1080, 1920).transform;
        var background = Ui("Background", canvas, 540, 960, 1080, 1920, typeof(Image));
        background.SetActive(false);
        var logo = Label("Logo", canvas, 540, 1300, null, "River Boat").gameObject.AddComponent<CanvasGroup>();
        var wheel = Ui("Wheel", canvas, 540, 900, 300, 300, typeof(Image));
        var waitText = Label("WaitText", canvas, 540, 600, "GUI_Loading").gameObject.AddComponent<CanvasGroup>();
        Add<LoaderAnimationController>(Go("Loader"), ("bg", background), ("logoText", logo), ("wheel", wheel.transform), ("waitText", waitText));
    }
}
