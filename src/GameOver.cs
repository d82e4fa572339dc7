/*
 * Waits in the GameOver scene for the Jump button, then loads SampleScene; the static flag keeps
 * the load from being requested twice.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour
{
    static bool hasPressedSpace;
    void Start()
    {
        Debug.Log("---Press Space to continue---");
        hasPressedSpace = false;

    }

    void Update()
    {
        

        if (hasPressedSpace == false && Input.GetButtonDown("Jump"))
        {
            SceneManager.LoadScene("SampleScene");
            hasPressedSpace = true;
        }
    }
}
