using UnityEngine;

public class BackScene : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Entering this trigger sends the player back to the scene one build index lower.
        if(collision.gameObject.CompareTag("Player"))
            FindObjectOfType<GameController>().backScene();
    }
}
