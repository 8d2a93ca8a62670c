/*
 * Trigger zone that ends the level: when an object tagged Player enters it, it asks the scene's
 * GameBehavior to load the next level.
 */
using UnityEngine;


public class EndLevelBehavior : MonoBehaviour
{

    private GameBehavior gameBehavior;
    private void Start()
    {
       gameBehavior = FindObjectOfType<GameBehavior>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            Debug.Log("Player entered");
            gameBehavior.FinishLevel();
        }
    }
}
