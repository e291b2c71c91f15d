/*
 * Each LateUpdate moves this object onto the target given to SetTarget.
 */
using UnityEngine;

public class Camera : MonoBehaviour
{
  private GameObject target;
  public void SetTarget(GameObject target) => this.target = target;
  void LateUpdate() => transform.position = target.transform.position;
}
