using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The scene Unity would load: the main camera with the network client and the start, the canvas
/// that the views live under, and the event system that clicks go through.
/// </summary>
public static class Scene
{
    public static void Build()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<NetClient>();
        camera.AddComponent<CameraLoad>();
        GameObject canvas = new GameObject("Canvas");
        canvas.tag = "Canvas";
        canvas.AddComponent<AudioSource>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
    }
}
