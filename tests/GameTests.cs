/*
 * xUnit tests feed text commands to Program.Step and match the returned status lines. Each test
 * points persistentDataPath at a new temporary directory, and the constructor zeroes level,
 * experience and upgrade amount first.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Program;
using static Xunit.Assert;

public class GameTests
{
  string save = (Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName) + "/SaveData.dat";
  public GameTests() {
    DataHolder.Level = DataHolder.Experience = DataHolder.UpgradesAmount = 0;
    Time.timeScale = 1f;
  }
  [Fact]
  public void StartsPausesOnlyInALevelAndExits() {
    DataHolder.Level = 1;
    Load();
    var status = Step("escape");
    // The position -17.0,1.5 is the centre of zone 1 as Load builds it: x is (-29 - 5)/2 and y is
    // (-17 + 20)/2.
    Matches("^knight -17.0,1.5 idle.*time 1, shown ,", status);
    Equal(3, status.Split("upgrades ")[1].Split(", ").Distinct().Count());
    // Three seconds left at speed 5 take x from -17 to -32, inside zone 0.
    Step("a 3");
    True(File.Exists(save) && SceneManager.loading == "MenuScene");
    Load();
    Step("d 3");
    Contains("time 0, shown pausePanel", Step("escape"));
    Contains("time 1, shown statsPanel", Step("resume"));
    Step("exit");
    Equal("MenuScene", SceneManager.loading);
  }
  [Fact]
  public void PlaysALevelToTheEndThenLosesTheNext() {
    DataHolder.Experience = 90;
    DataHolder.Upgrades[8] = 2;
    Load();
    // Upgrades[8] = 2 gives speed 6, which is checked below, so three seconds to the right move
    // the knight 18 units.
    Matches("run.*score 0/5, slimes 0, time 1, shown statsPanel gates", Step("d 3"));
    Contains("attack", Step("space"));
    // The 20-point attack leaves 80 of 100 stamina.
    Contains("stamina 0.8", Step(""));
    Contains("slimes 4", Step("wait 3"));
    for (int i = 0; i < 12; i++) Step("space 1");
    Contains("time 0, shown statsPanel upgradeSelectionPanel", Step("escape"));
    var knight = GameObject.FindObjectsOfType<Knight>()[0];
    Equal(6f, knight.speed);
    string Stats() => string.Join(" ", typeof(Knight).GetFields().Select(f => f.GetValue(knight)));
    var stats = Stats();
    Contains("time 1, shown statsPanel gates", Step("upgrade 1"));
    True(DataHolder.UpgradesAmount == 1 && stats != Stats());
    for (int i = 0; i < 25; i++) Step("space 1");
    Contains("score 5/5, slimes 0, time 1, shown statsPanel,", Step(""));
    True(DataHolder.Level == 1 && File.Exists(save));
    Step("d 5");
    Matches("HP 0.00, .*gameoverPanel", Step("wait 60"));
    Equal((Knight.Action.die, 0, 0, 0), (knight.action, DataHolder.Level, DataHolder.UpgradesAmount, DataHolder.Upgrades.Sum()));
  }
}
