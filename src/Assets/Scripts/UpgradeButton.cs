using UnityEngine;
using UnityEngine.UI;

public class UpgradeButton : MonoBehaviour
{
  [SerializeField]
  private Text upgradeName;

  private int upgradeNum = -1;
  public Knight knight;
  // Start is called before the first frame update

  void Start()
  {

  }

  // Update is called once per frame
  void Update()
  {

  }

  public void SetUpgrade(int num) {
    if (num != -1) {
      upgradeNum = num;
      upgradeName.text =  DataHolder.UpgradesNames[num];
      gameObject.SetActive(true);
    }
    else {
      gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// This raises the chosen upgrade's level and the total count. ExpIncrease uses that count to
  /// size the next experience threshold.
  /// </summary>
  public void UpgradeChoose() {
    DataHolder.Upgrades[upgradeNum]+=1;
    DataHolder.UpgradesAmount+=1;
    
    knight.UpgradeStat(DataHolder.UpgradesNames[upgradeNum]);
  }
}
