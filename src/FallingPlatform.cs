/*
 * Drops the platform one second after anything touches it and turns off its collider half a second
 * later. Six seconds after a contact ends, the platform becomes static again at the position saved
 * in Start.
 */
using UnityEngine;

public class FallingPlatform : MonoBehaviour
{
    Rigidbody2D body;
    Vector3 pos;
    // Start is called before the first frame update
    void Start()
    {
        body = GetComponent<Rigidbody2D>();
        pos = this.transform.position;
    }

    void comeBack()
    {
        body.bodyType = RigidbodyType2D.Static;
        this.transform.position = pos;
        GetComponent<Collider2D>().enabled = true;
    }

    void fall()
    {
        body.bodyType = RigidbodyType2D.Dynamic;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        Invoke("fall", 1f);
        Invoke("removeCollider", 1.5f);
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        Invoke("comeBack", 6f);
    }

    void removeCollider()
    {
        GetComponent<Collider2D>().enabled = false;
    }
}
