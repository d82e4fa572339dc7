/*
 * Keeps the player's health and remaining lives, shows them on the scene's Text and Slider,
 * handles death and restart, and changes scenes by build index. One instance is kept across loads,
 * and lives sit in a static field. A scene-change handler rebinds the UI and refills health after
 * each load. Damage arrives through setDamage, and Update turns health of exactly zero into one
 * call to Die.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    string sceneName;

    /// <summary>
    /// Static, so the count survives reloads of the level.
    /// </summary>
    private static int lifesLeft = 3;
    private int baseLife = 3;

    public Text PlayerChances;

    public float baseHP;
    public float actualHP;
    public bool alive;

    // Start is called before the first frame update
    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }
    FindObjectOfType<Text>().text = "x " + lifesLeft;

        DontDestroyOnLoad(this.gameObject);

        SceneManager.activeSceneChanged += getLifesLeft;
        actualHP = baseHP;
        alive = true;

        FindObjectOfType<Slider>().maxValue = baseHP;
    }

    private void OnDestroy()
    {
        SceneManager.activeSceneChanged -= getLifesLeft;
    }

    // Update is called once per frame
    void Update()
    {
        // setDamage clamps at 0, so this exact comparison can be met. The alive flag stops Die
        // from repeating until the scene-change handler sets it again.
        if(actualHP == 0 && alive == true)
        {
            Die();
        }

        if(SceneManager.GetActiveScene().name != "GameOver")
            FindObjectOfType<Slider>().value = actualHP;
    }

    void restartLevel()
    {
        if (lifesLeft > 0)
        {
            sceneName = SceneManager.GetActiveScene().name;
            SceneManager.LoadScene(sceneName);
        }
        else
        {
            SceneManager.LoadScene("GameOver");
            // Example: with lifesLeft at 1, Die makes it 0, GameOver loads, and the count goes
            // back to baseLife.
            lifesLeft = baseLife;
        }
            

    }

    public void Die() 
    {
        GameObject.FindGameObjectsWithTag("Player")[0].GetComponent<PlayerMovement>().die();

        alive = false;
        lifesLeft--;
        Debug.Log(lifesLeft);
        Invoke("restartLevel", 3);
        
        PlayerChances.text = "x " + lifesLeft;
    }

    public static GameController instance = null;

    private void getLifesLeft(Scene previousScene, Scene newScene)
    {
        if (newScene.name.CompareTo("GameOver") != 0)
        {
            PlayerChances = FindObjectOfType<Text>();
            PlayerChances.text = "x " + lifesLeft;
            alive = true;

            FindObjectOfType<Slider>().maxValue = baseHP;
        }
        if (SceneManager.GetActiveScene().isLoaded){
            actualHP = baseHP;
        }
            
    }

    public void setDamage(float damage)
    {
        // Example: actualHP 20 and damage 34 give 0, never a negative value.
        if (actualHP - damage < 0)
            actualHP = 0;
        else
            actualHP -= damage;
    }

    public void nextScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        Debug.Log("Next Scene");
    }

    public void backScene(){
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
        Debug.Log("Back Scene");
    }
}
