/*
 * Gives each flower animation a random start offset and speed so flowers do not move in sync.
 */
using UnityEngine;

public class Flower : MonoBehaviour {
    private Animator anim;
    private void Awake()
    {
        anim = GetComponent<Animator>();
        anim.SetFloat("offset", Random.Range(0f, 1f));
        anim.speed = Random.Range(0.5f, 1.5f);
    }

}
