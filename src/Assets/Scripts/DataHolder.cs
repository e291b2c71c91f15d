/// <summary>
/// Static state shared by the scripts: level, experience, per-upgrade counts indexed like
/// UpgradesNames, and Slimes, with one five-entry row per level zone.
/// </summary>
public static class DataHolder
{
  public static int Level, Experience, UpgradesAmount;
  public static int[] Upgrades = new int[9];
  public static string[] UpgradesNames = { "Max HP", "HP Regeneration", "Armor", "Max Stamina", "Stamina Regeneration", "Attack Cost", "Damage", "Attack Range", "Speed" };
  public static int[][] Slimes = { new int[5], new[] { 0, 5, 0, 0, 0 }, new[] { 0, 6, 3, 0, 0 }, new[] { 0, 6, 4, 3, 1 } };
}
