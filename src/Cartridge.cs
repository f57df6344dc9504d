/*
 * Spins the object 25 degrees on each axis every frame until it enters a Ground-tagged trigger,
 * and destroys it five seconds after Start.
 */
using System.Collections;
using UnityEngine;

public class Cartridge : MonoBehaviour
{
  bool Turn;

  void Start()
  {
    Turn = true;
    StartCoroutine(Disappear());
  }

  void Update()
  {
    if (Turn) transform.Rotate(new Vector3(25, 25, 25));
  }

  IEnumerator Disappear()
  {
    yield return new WaitForSeconds(5);
    Destroy(gameObject);
  }

  void OnTriggerEnter(Collider other)
  {
    if (other.CompareTag("Ground")) Turn = false;
  }
}
