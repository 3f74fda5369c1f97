/*
 * Plays the AudioSource on the food object whenever an object tagged Cat collides with this one.
 */
using UnityEngine;

public class MouseEatenSoundScript : MonoBehaviour
{

    public AudioClip sound;
    public GameObject food;

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Cat")
        {
            food.GetComponent<AudioSource>().Play();
        }
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
