/*
 * Runs one level session: it places the knight in the current level's zone and spawns queued
 * slimes around it on a timer. It counts kills against the level's total and pauses the game for
 * upgrade choices as experience builds. ChooseLevel must run before any spawning or completion
 * checks, because it fills the enemy queue and sets levelIsPlayed. Progress lives in the static
 * DataHolder, which Save writes to disk on level completion and on exit, and which LevelDefeat
 * resets.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Linq;
using System.Collections.Generic;

public class UI : MonoBehaviour
{
  [SerializeField]
  private Camera cam;
  [SerializeField]
  private GameObject pausePanel;

  [SerializeField]
  private GameObject statsPanel;
  [SerializeField]
  private Image HPBar;
  [SerializeField]
  private Image StaminaBar;

  [SerializeField]
  private GameObject upgradeSelectionPanel;

  [SerializeField]
  private GameObject gameoverPanel;

  [SerializeField]
  private GameObject gates;

  [SerializeField]
  private GameObject knight;
  [SerializeField]
  private GameObject[] slimes = new GameObject[5];
  [SerializeField]
  private GameObject[] upgradeButtons;

  [SerializeField]
  private Text score;

  /// <summary>
  /// Stays equal to DataHolder.Level until ChooseLevel starts a different level, so picking the
  /// current level again does nothing.
  /// </summary>
  private int currentLevel = DataHolder.Level;
  /// <summary>
  /// Starts at 1 so the Update completion check cannot match the starting kill count of 0;
  /// levelIsPlayed also blocks it until ChooseLevel sets the real total.
  /// </summary>
  private int killNeeded = 1;
  private bool levelIsPlayed;
  /// <summary>
  /// Each array holds a minimum and a maximum; SpawnSlimes picks spawn points inside these bounds,
  /// and ChooseLevel replaces them.
  /// </summary>
  private float[] xLimits = new float[2] { -53f, 43f };
  private float[] yLimits = new float[2] { -17f, 20f };

  private float spawnTimer = 5f;
  private float spawnTime = 10f;
  private Queue<int> enemies;

  private int killNumber;

  // Start is called before the first frame update
  void Start()
  {
    SetUpgrades();

    Vector2 center = GameObject.Find("Level" + DataHolder.Level.ToString() + "Zone").GetComponent<TilemapRenderer>().bounds.center;
    Debug.Log(center.x.ToString()+"////"+center.y.ToString());
    // Replaces the prefab reference with the spawned instance, so every later use of knight refers
    // to the live character.
    knight = Instantiate(knight, center, Quaternion.identity);
    cam.SetTarget(knight);
    knight.GetComponent<Knight>().uI = this;

    foreach (GameObject button in upgradeButtons) {
      button.GetComponent<UpgradeButton>().knight = knight.GetComponent<Knight>();
    }

    foreach (GameObject slime in slimes) {
      slime.GetComponent<Enemy>().target = knight;
    }
  }

  // Update is called once per frame
  void Update()
  {
    // Clamping the timer at spawnTime lets the exact equality test below work. A wave spawns only
    // while the game is unpaused and a level is running.
    spawnTimer = System.Math.Min(spawnTimer + Time.deltaTime, spawnTime);
    if (spawnTimer == spawnTime && Time.timeScale == 1f && levelIsPlayed) {
      SpawnSlimes();
    }

    // Escape is ignored while the upgrade panel is open, because that panel has already set
    // timeScale to 0 and toggling pause would resume time.
    if (Input.GetKeyDown(KeyCode.Escape) && levelIsPlayed && !upgradeSelectionPanel.activeInHierarchy) {
      SetPause();
    }

    if (killNeeded == killNumber && levelIsPlayed) {
      LevelComplete();
      levelIsPlayed = false;
    }

    if (knight.GetComponent<Knight>().action == Knight.Action.die) {
      LevelDefeat();
    }
  }

  public void SetPause() {
      pausePanel.SetActive(!pausePanel.activeInHierarchy);
      Time.timeScale = Time.timeScale == 0f ? 1f : 0f;
  }

  public void Exit() {
    Save();
    Time.timeScale = 1f;
    SceneManager.LoadScene("MenuScene");
  }

  public void ExpIncrease(int experience) {
    // Each kill is counted even after DataHolder.UpgradesAmount reaches 90; at that point only the
    // experience gain stops.
    killNumber++;
    score.text = killNumber.ToString()+"/"+killNeeded.ToString();
    if (DataHolder.UpgradesAmount != 90) {
      DataHolder.Experience += experience;
      // The threshold grows by 10 per upgrade, for example 3 upgrades need 130. With 125 stored
      // and 10 gained, 135 minus 130 leaves 5, and the game pauses for a choice.
      if (DataHolder.Experience >= (100+10*DataHolder.UpgradesAmount)) {
        DataHolder.Experience -= (100+10*DataHolder.UpgradesAmount);
        Time.timeScale = 0f;
        upgradeSelectionPanel.SetActive(true);
      }
    }
  }
  
  public void UpgradeChoose() {
    SetUpgrades();
    Time.timeScale = 1f;
    upgradeSelectionPanel.SetActive(false);
  }

  public void ChooseLevel(int num, float[] xLimits, float[] yLimits) {
    if (num != currentLevel) {
      if (num == 0) {
        Exit();
      }
      else {
        gates.SetActive(true);

        this.xLimits = xLimits;
        this.yLimits = yLimits;
        // The entry for level num gives the count of each slime type from 1 to 4; index 0 is not
        // read. For example, counts 2, 1, 0, 0 yield 1, 1, 2 before shuffling.
        var a1 = Enumerable.Repeat(1, DataHolder.Slimes[num][1]);
        var a2 = Enumerable.Repeat(2, DataHolder.Slimes[num][2]);
        var a3 = Enumerable.Repeat(3, DataHolder.Slimes[num][3]);
        var a4 = Enumerable.Repeat(4, DataHolder.Slimes[num][4]);
        
        var slimeRepeatable = a1.Concat(a2).Concat(a3).Concat(a4);

        enemies = new Queue<int>(ShuffleArray(slimeRepeatable.ToArray()));

        killNumber = 0;
        killNeeded = enemies.Count;
        // Starting at 7 of 10 gives the first wave about 3 seconds of delay.
        spawnTimer = 7f;

        score.text = killNumber.ToString()+"/"+killNeeded.ToString();
        currentLevel = num;
        statsPanel.SetActive(true);
        levelIsPlayed = true;
      }
    }
  }

  public void UpdateStats(float hp, float stamina) {
    HPBar.fillAmount = hp;
    StaminaBar.fillAmount = stamina;
  }

  private void LevelComplete() {
    gates.SetActive(false);
    DataHolder.Level = currentLevel;
    Save();
  }

  private void LevelDefeat() {
    DataHolder.Level = 0;
    DataHolder.Experience = 0;
    DataHolder.Upgrades = new int[9];
    DataHolder.UpgradesAmount = 0;

    gameoverPanel.SetActive(true);
  }

  private void SetUpgrades() {
    List<int> numbers = new List<int>();

    for (int i = 0; i < DataHolder.Upgrades.Length; i++) {
      // An upgrade whose count has reached 10 is left out of the offers. Up to three distinct
      // indices are drawn, and -1 hides a button once no choices remain.
      if (DataHolder.Upgrades[i] != 10) {
        numbers.Add(i);
      }
    }

    for (int i = 0; i < 3; i++) {
      var number = -1;
      if (numbers.Count > 0) {
        number = numbers[Random.Range(0, numbers.Count)];
        numbers.Remove(number);
      }
      upgradeButtons[i].GetComponent<UpgradeButton>().SetUpgrade(number);
      numbers.Remove(number);
    }
  }

  private void SpawnSlimes() {
    for (int i = 0; i < 4 && enemies.Count != 0; i++) {
      float x, y;
      float notNormLeft = Random.Range(0, 100)/100f;
      float notNormBottom = Random.Range(0, 100)/100f; 

      // Keeps a 5-unit gap on each side of the knight. With limits -53 and 43 and the knight at x
      // 0, left is 48, right is 38 and xSum is 86. A roll of 0.5 gives -53 + 43 = -10, and a roll
      // of 0.7 gives 43 - 25.8 = 17.2.
      float left = knight.transform.position.x - 5f - xLimits[0];
      float right = xLimits[1] - (knight.transform.position.x + 5f);
      float xSum = left+right;
      if (notNormLeft <= left/xSum) {
        x = xLimits[0] + notNormLeft*xSum;
      }
      else {
        x = xLimits[1] - (1-notNormLeft)*xSum;
      }

      float bottom = knight.transform.position.y - 5f - yLimits[0];
      float top = yLimits[1] - (knight.transform.position.y + 5f);
      float ySum = bottom+top;
      if (notNormBottom <= bottom/ySum) {
        y = yLimits[0] + notNormBottom*ySum;
      }
      else {
        y = yLimits[1] - (1-notNormBottom)*ySum;
      }

      // Queue values run from 1 to 4, so subtracting 1 gives the index into slimes.
      int slimeNumber = enemies.Dequeue();
      Instantiate(slimes[slimeNumber-1], new Vector2(x, y), knight.transform.rotation);
    }
    spawnTimer = 0f;
  }

  private void Save() {
    BinaryFormatter bf = new BinaryFormatter();
    // File.Create overwrites any earlier save at this path.
    FileStream file = File.Create(Application.persistentDataPath + "/SaveData.dat");
    SaveData data = new SaveData();
    data.savedUpgrades = DataHolder.Upgrades;
    data.savedLevel = DataHolder.Level;
    data.savedExperience = DataHolder.Experience;
    bf.Serialize(file, data);
    file.Close();
  }

  private int[] ShuffleArray(int[] ints)
  {
      // Fisher–Yates shuffle done in place. Random.Range with integers excludes its upper bound,
      // so i + 1 lets index i swap with itself.
      for (int i = ints.Length - 1; i > 0; i--)
      {
          int k = Random.Range(0, i + 1);
          int value = ints[i];
          ints[i] = ints[k];
          ints[k] = value;
      }
      return ints;
  }
}
