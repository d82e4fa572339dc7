/*
 * Spawns an EnemyGun bullet beside the shooter, fires it, then schedules itself again, so shooting
 * repeats from Start onward.
 */
using UnityEngine;

public class EnemyShooter : MonoBehaviour
{
    public GameObject bullet;

    public float Velocity;
    public float shotsPerSecond;
    // Start is called before the first frame update
    void Start()
    {
        shoot();
    }

    void shoot()
    {
        GameObject newBullet = Instantiate(bullet);
        // The spawn point is one localScale.x ahead, on the side given by the sign of Velocity.
        newBullet.transform.position = new Vector3(this.transform.position.x + Mathf.Sign(Velocity)*this.transform.localScale.x, transform.position.y, this.transform.position.z);
        newBullet.transform.parent = this.transform;
        newBullet.GetComponent<EnemyGun>().velocity = Velocity;
        newBullet.GetComponent<EnemyGun>().shoot();
        // For example, shotsPerSecond 2 gives a 0.5 second delay.
        Invoke("shoot", 1/shotsPerSecond);
    }
}
