/*
 * Menu callbacks: the sliders write the enemy and island counts into GlobalVariables, truncated to
 * int, and StartGame loads the game scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class MenuScript : MonoBehaviour
{
    public Slider ennemi;
    public Text textEnnemi;
    public Slider ile;
    public Text textIle;

    public void StartGame()
    {
        SceneManager.LoadScene("Jeu");
    }
    public void SetNbEnnemis()
    {
        GlobalVariables.ennemi = (int)ennemi.value;
        textEnnemi.text = string.Empty + GlobalVariables.ennemi;
    }
    public void SetNbIles()
    {
        GlobalVariables.ile = (int)ile.value;
        // The label shows ten times the setting, matching the ten islands GeneralScript spawns per
        // unit.
        textIle.text = string.Empty + (GlobalVariables.ile*10);
    }
}
