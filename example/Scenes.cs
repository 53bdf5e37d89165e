using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// The build's scenes and assets, and the small UI helpers both scene builders use.
/// </summary>
public static class Scenes
{
    static Transform prefabs;
    static bool registered;

    /// <summary>Inactive holder kept across loads; prefabs built under it never wake.</summary>
    public static Transform Prefabs
    {
        get
        {
            if (prefabs == null)
            {
                var holder = new GameObject("Prefabs");
                holder.SetActive(false);
                Object.DontDestroyOnLoad(holder);
                prefabs = holder.transform;
            }
            return prefabs;
        }
    }

    public static void Register()
    {
        if (registered) return;
        registered = true;
        Engine.RegisterScene("MainMenu", MainMenuScene.Build);
        Engine.RegisterScene("Gameplay", GameplayScene.Build);

        Engine.RegisterResource("LoadingPanel", LoadingPanel("LoadingPanel", Prefabs).gameObject);
    }

    /// <summary>A loading panel: SceneLoading with its percentage text and bar.</summary>
    public static SceneLoading LoadingPanel(string name, Transform parent)
    {
        var panel = Panel(name, parent);
        Label("LoadingTitle", panel.transform, "Loading...");
        var loading = panel.AddComponent<SceneLoading>();
        loading.PercentageTxt = Label("PercentageTxt", panel.transform, "00%");
        loading.BarFiller = Image("BarFiller", panel.transform, true);
        return loading;
    }

    public static GameObject Panel(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    public static Text Label(string name, Transform parent, string text = "")
    {
        var label = Panel(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>A button with a child Text "Text" captioned with its name.</summary>
    public static Button Button(string name, Transform parent, UnityAction onClick = null)
    {
        var go = Panel(name, parent);
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        Label("Text", go.transform, name);
        if (onClick != null) Engine.Wire(button.onClick, onClick);
        return button;
    }

    /// <summary>The caption Text of a button made by Button.</summary>
    public static Text Caption(Button button)
    {
        return button.transform.GetChild(0).GetComponent<Text>();
    }

    /// <summary>An image; a filled one (bars, meters) starts full.</summary>
    public static Image Image(string name, Transform parent, bool filled = false)
    {
        var image = Panel(name, parent).AddComponent<Image>();
        if (filled) image.type = UnityEngine.UI.Image.Type.Filled;
        return image;
    }

    public static Slider Slider(string name, Transform parent, float min = 0, float max = 1)
    {
        var slider = Panel(name, parent).AddComponent<Slider>();
        slider.minValue = min;
        slider.maxValue = max;
        return slider;
    }
}
