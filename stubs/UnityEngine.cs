// A plain stand-in for the Unity engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  public class SerializeField : Attribute {}
  public enum KeyCode { W, A, S, D, Space, Escape }
  public struct Quaternion { public static Quaternion identity; }
  public class Transform { public Vector2 position; public Quaternion rotation; }
  public struct Vector2
  {
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static float Distance(Vector2 a, Vector2 b) => float.Hypot(a.x - b.x, a.y - b.y);
    public static Vector2 MoveTowards(Vector2 from, Vector2 to, float step) {
      float distance = Distance(from, to);
      return distance <= step ? to : new(from.x + (to.x - from.x) * step / distance, from.y + (to.y - from.y) * step / distance);
    }
  }
  public struct Bounds
  {
    public Vector2 min, max;
    public Vector2 center => new((min.x + max.x) / 2, (min.y + max.y) / 2);
    public bool Contains(Vector2 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y;
  }
  public class Object
  {
    public static GameObject Instantiate(GameObject original, Vector2 position, Quaternion rotation) {
      var copy = new GameObject(original.name, original.components.Select(c => (Component)c.MemberwiseClone()).ToArray()) { transform = new() { position = position, rotation = rotation } };
      GameObject.scene.Add(copy);
      return copy;
    }
    /// <summary>
    /// Removes the object at once, unlike Unity, which destroys it after the current update loop.
    /// </summary>
    public static void Destroy(GameObject gameObject) => GameObject.scene.Remove(gameObject);
    /// <summary>
    /// Includes objects whose GameObject is inactive, unlike Unity's default, which skips them.
    /// </summary>
    public static T[] FindObjectsOfType<T>() => GameObject.scene.SelectMany(g => g.components.OfType<T>()).ToArray();
  }
  public class GameObject : Object
  {
    public static List<GameObject> scene = new();
    public string name;
    public Component[] components;
    public Transform transform = new();
    public bool activeInHierarchy = true;
    public GameObject(string name, params Component[] components) {
      this.name = name;
      this.components = components;
      foreach (var component in components) component.gameObject = this;
    }
    public void SetActive(bool value) => activeInHierarchy = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    /// <summary>
    /// Also finds inactive objects, unlike Unity, which returns only active ones.
    /// </summary>
    public static GameObject Find(string name) => scene.Find(g => g.name == name);
  }
  public class Component : Object
  {
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
  }
  public class MonoBehaviour : Component { internal bool started; }
  public static class Time { public static float deltaTime, timeScale = 1f; }
  public static class Input
  {
    public static HashSet<KeyCode> held = new(), pressed = new();
    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
  }
  public static class Random { public static int Range(int min, int max) => System.Random.Shared.Next(min, max); }
  public static class Debug { public static void Log(string message) => Console.WriteLine(message); }
  public static class Application { public static string persistentDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData); }
}

namespace UnityEngine.SceneManagement
{
  /// <summary>
  /// Only records and prints the name, where Unity would load the scene.
  /// </summary>
  public static class SceneManager { public static string loading; public static void LoadScene(string name) => Console.WriteLine("loads " + (loading = name)); }
}

namespace UnityEngine.UI
{
  public class Image : Component { public float fillAmount; }
  public class Text : Component { public string text; }
}

namespace UnityEngine.Tilemaps { public class TilemapRenderer : Component { public Bounds bounds; } }
