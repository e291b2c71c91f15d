/*
 * Chases its target at speed units per second and hits the target's Knight when within one unit,
 * at most once a second; at zero hp it passes its experience to the knight's UI and is destroyed.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
  public GameObject target;
  [SerializeField]
  private float hp = 10f, speed = 3f, damage = 2f;
  [SerializeField]
  private int experience = 10;
  private float attackTimer;
  void Update() {
    var position = target.transform.position;
    transform.position = Vector2.MoveTowards(transform.position, position, speed * Time.deltaTime);
    attackTimer += Time.deltaTime;
    if (attackTimer >= 1f && Vector2.Distance(transform.position, position) <= 1f) {
      target.GetComponent<Knight>().TakeDamage(damage);
      attackTimer = 0f;
    }
  }
  public void TakeDamage(float damage) {
    hp -= damage;
    if (hp <= 0f) {
      target.GetComponent<Knight>().uI.ExpIncrease(experience);
      Destroy(gameObject);
    }
  }
}
