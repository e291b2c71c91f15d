// Does Unity's part: the scene, frames, keys, clicks and a status line.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;

public static class Program
{
  static string[] panels = { "pausePanel", "statsPanel", "upgradeSelectionPanel", "gameoverPanel", "gates" };
  static UI ui;
  /// <summary>
  /// Reflection on private instance fields: Set writes one and returns the object so calls can
  /// nest, and Get reads a field from ui.
  /// </summary>
  static FieldInfo Field(object o, string name) => o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
  static T Set<T>(T o, string name, object value) { Field(o, name).SetValue(o, value); return o; }
  static T Get<T>(string name) => (T)Field(ui, name).GetValue(ui);
  static bool Shown(string panel) => Get<GameObject>(panel).activeInHierarchy;
  /// <summary>
  /// Runs one 60 fps frame, so timeScale 0 gives deltaTime 0. Each script gets Start once, while
  /// started is false, then Update and LateUpdate; active flags are not checked.
  /// </summary>
  static void Frame() {
    Time.deltaTime = Time.timeScale / 60f;
    foreach (var method in new[] { "Start", "Update", "LateUpdate" })
      for (int i = 0; i < GameObject.scene.Count; i++)
        foreach (var script in GameObject.scene[i].components.OfType<MonoBehaviour>())
          if (script.started != (method == "Start")) {
            script.started = true;
            script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(script, null);
          }
    // A key-down therefore lasts only the first frame of a Step.
    Input.pressed.Clear();
  }
  public static void Main() {
    Load();
    // Starts with one frame for an empty line, then stops at end of input or once a scene load has
    // been requested.
    for (var line = ""; line != null && SceneManager.loading == null; line = Console.ReadLine()) Console.WriteLine(Step(line));
  }
  public static void Load() {
    GameObject.scene.Clear();
    SceneManager.loading = null;
    // Zone i spans x from 24i-53 to 24i-29: zone 0 is -53..-29 and zone 1 is -29..-5, so
    // neighbours share an edge.
    for (int i = 0; i < DataHolder.Slimes.Length; i++)
      GameObject.scene.Add(new GameObject("Level" + i + "Zone", new TilemapRenderer { bounds = new Bounds { min = new(24f * i - 53f, -17f), max = new(24f * i - 29f, 20f) } }));
    var cam = new Camera();
    GameObject.scene.Add(new GameObject("Camera", cam));
    GameObject.scene.Add(new GameObject("UI", ui = Set(new UI(), "cam", cam)));
    foreach (var name in panels) Set(ui, name, new GameObject(name) { activeInHierarchy = false });
    Set(ui, "HPBar", new Image());
    Set(ui, "StaminaBar", new Image());
    Set(ui, "score", new Text());
    Set(ui, "knight", new GameObject("Knight", new Knight()));
    var slime = new GameObject("Slime", new Enemy());
    // One slime object fills all four slots.
    Set(ui, "slimes", new[] { slime, slime, slime, slime });
    Set(ui, "upgradeButtons", new[] { new Text(), new Text(), new Text() }.Select(text => new GameObject("UpgradeButton", Set(new UpgradeButton(), "upgradeName", text), text)).ToArray());
    Frame();
  }
  public static string Step(string line) {
    // The appended 0 makes words[1] exist: an empty line gives an empty word and then 0.
    var words = (line + " 0").Split(' ');
    var buttons = Get<GameObject[]>("upgradeButtons");
    if (words[0] == "resume") {
      if (Shown("pausePanel")) ui.SetPause();
    }
    else if (words[0] == "exit") ui.Exit();
    else if (words[0] == "upgrade") {
      if (Shown("upgradeSelectionPanel")) {
        // Buttons count from 1, and this acts only while the selection panel shows.
        buttons[int.Parse(words[1]) - 1].GetComponent<UpgradeButton>().UpgradeChoose();
        ui.UpgradeChoose();
      }
    }
    else {
      // Key names match case-insensitively; other words, such as wait, only pass time.
      if (Enum.TryParse(words[0], true, out KeyCode key)) {
        Input.held.Add(key);
        Input.pressed.Add(key);
      }
      // Seconds times 60 gives the frame count, with at least one: "d 3" runs 180 frames with D
      // held, and "" runs one.
      for (int frame = 0; frame < Math.Max(1, float.Parse(words[1]) * 60); frame++) Frame();
      Input.held.Clear();
    }
    var knight = Get<GameObject>("knight");
    var position = knight.transform.position;
    // Shown panels are listed in the order of the panels array.
    return $"knight {position.x:0.0},{position.y:0.0} {knight.GetComponent<Knight>().action}, HP {Get<Image>("HPBar").fillAmount:0.00}, "
      + $"stamina {Get<Image>("StaminaBar").fillAmount:0.00}, score {Get<Text>("score").text}, slimes {GameObject.FindObjectsOfType<Enemy>().Length}, time {Time.timeScale}, "
      + $"shown {string.Join(" ", panels.Where(Shown))}, upgrades {string.Join(", ", buttons.Where(b => b.activeInHierarchy).Select(b => b.GetComponent<Text>().text))}";
  }
}
