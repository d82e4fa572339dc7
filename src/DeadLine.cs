using UnityEngine;

public class DeadLine : MonoBehaviour
{
    public GameObject vision;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            // Unparenting vision leaves it at the drop point instead of following the falling
            // player.
            vision.transform.parent = null;
            // Zero HP is what GameController.Update watches for to call Die.
            FindObjectOfType<GameController>().actualHP = 0;
        }
    }
}
