/// <summary>
/// Serializable record of an upgrade count array, a level and an experience value.
/// </summary>
[System.Serializable]
public class SaveData
{
  public int[] savedUpgrades;
  public int savedLevel, savedExperience;
}
