/*
 * Player script: Start applies the saved upgrade counts, then fills hp and stamina; each Update
 * shows the bars on the UI, regenerates, moves with WASD, attacks on Space and reports to the UI
 * every level zone that contains the knight.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class Knight : MonoBehaviour
{
  public enum Action { idle, run, attack, die }
  public Action action;
  public UI uI;
  public float maxHP = 100f, hpRegeneration, armor, maxStamina = 100f, staminaRegeneration = 20f;
  public float attackCost = 20f, damage = 10f, attackRange = 2f, speed = 5f;
  private float hp, stamina;
  void Start() {
    // Each upgrade is applied Upgrades[i] times by name, so Upgrades[8] = 2 makes speed 5 + 2 ×
    // 0.5 = 6; this runs before hp and stamina are filled, so they start at the raised maxima.
    for (int i = 0; i < DataHolder.Upgrades.Length; i++) {
      for (int j = 0; j < DataHolder.Upgrades[i]; j++) UpgradeStat(DataHolder.UpgradesNames[i]);
    }
    hp = maxHP;
    stamina = maxStamina;
  }
  void Update() {
    // The bars update before the death check, so they still refresh after dying.
    uI.UpdateStats(hp / maxHP, stamina / maxStamina);
    if (action == Action.die) return;
    hp = System.Math.Min(hp + hpRegeneration * Time.deltaTime, maxHP);
    stamina = System.Math.Min(stamina + staminaRegeneration * Time.deltaTime, maxStamina);
    var position = transform.position;
    float step = speed * Time.deltaTime;
    // Opposite keys cancel, and diagonal moves are not normalised.
    position.x += ((Input.GetKey(KeyCode.D) ? 1 : 0) - (Input.GetKey(KeyCode.A) ? 1 : 0)) * step;
    position.y += ((Input.GetKey(KeyCode.W) ? 1 : 0) - (Input.GetKey(KeyCode.S) ? 1 : 0)) * step;
    action = position.Equals(transform.position) ? Action.idle : Action.run;
    transform.position = position;
    // An attack needs a key-down this frame, enough stamina and timeScale exactly 1; 100 stamina
    // minus the 20 cost leaves 80.
    if (Input.GetKeyDown(KeyCode.Space) && stamina >= attackCost && Time.timeScale == 1f) {
      action = Action.attack;
      stamina -= attackCost;
      foreach (Enemy enemy in FindObjectsOfType<Enemy>())
        if (Vector2.Distance(enemy.transform.position, position) <= attackRange) enemy.TakeDamage(damage);
    }
    for (int i = 0; i < DataHolder.Slimes.Length; i++) {
      Bounds bounds = GameObject.Find("Level" + i + "Zone").GetComponent<TilemapRenderer>().bounds;
      if (bounds.Contains(position)) uI.ChooseLevel(i, new[] { bounds.min.x, bounds.max.x }, new[] { bounds.min.y, bounds.max.y });
    }
  }
  public void TakeDamage(float damage) {
    // Armor is the fraction of damage removed: two upgrades give 0.1, so a 2-point hit costs 1.8.
    hp = System.Math.Max(hp - damage * (1f - armor), 0f);
    if (hp == 0f) action = Action.die;
  }
  public void UpgradeStat(string name) {
    switch (System.Array.IndexOf(DataHolder.UpgradesNames, name)) {
      case 0: maxHP += 10f; break;
      case 1: hpRegeneration += 0.2f; break;
      case 2: armor += 0.05f; break;
      case 3: maxStamina += 10f; break;
      case 4: staminaRegeneration += 2f; break;
      case 5: attackCost -= 1f; break;
      case 6: damage += 2f; break;
      case 7: attackRange += 0.2f; break;
      case 8: speed += 0.5f; break;
    }
  }
}
