/*
 * Game scene controller. Awake scatters islands and enemy ships using the menu settings. Update
 * drops a random bonus every updateTime seconds and declares victory once GlobalVariables.ennemi
 * reaches zero. End shows the result text along with the restart and menu buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GeneralScript: MonoBehaviour
{
    public Text endText;
    public Button restart;
    public Button menu;
    public Transform ile;
    public Transform ia;
    public BonusScript vie;
    public BonusScript rangeUp;

    private float cooldown;
    public float updateTime = 20f;

    private int nbEnnemi;
    private int nbIle;
    /// <summary>
    /// Keep the menu settings, because enemy deaths decrement GlobalVariables.ennemi and Restart
    /// and Menu must put them back.
    /// </summary>
    private void Awake()
    {
        nbEnnemi = GlobalVariables.ennemi;
        nbIle = GlobalVariables.ile;
        // Each unit of the island setting spawns ten islands, so a setting of 2 gives 20; islands
        // that overlap remove each other through IleScript, so fewer may remain.
        for (int i = 0; i < GlobalVariables.ile*10; i++)
        {
            Transform transformIle = Instantiate(ile);
            transformIle.position = new Vector3(Random.Range(GlobalVariables.angleBasGauche.x, GlobalVariables.angleHautDroit.x), Random.Range(GlobalVariables.angleBasGauche.y, GlobalVariables.angleHautDroit.y));
        }
        for (int i = 0; i < GlobalVariables.ennemi; i++)
        {
            Transform transformIa = Instantiate(ia);
            transformIa.position = new Vector3(Random.Range(GlobalVariables.angleBasGauche.x, GlobalVariables.angleHautDroit.x), Random.Range(GlobalVariables.angleBasGauche.y, GlobalVariables.angleHautDroit.y));
        }
    }
    private void Update()
    {
        // cooldown starts at 0, so the first bonus appears on the first frame and the next ones
        // every updateTime seconds.
        if (cooldown > 0)
        {
            cooldown -= Time.deltaTime;
        }
        if (cooldown <= 0)
        {
            cooldown = updateTime;
            // The int overload excludes the upper bound, giving 1 or 2 with equal odds.
            int rand = Random.Range(1, 3);
            switch (rand)
            {
                case 1:
                    Instantiate(vie);
                    break;
                case 2:
                    Instantiate(rangeUp);
                    break;
            }
        }
        // This keeps calling End(true) every frame after the last enemy sinks.
        if(GlobalVariables.ennemi <= 0)
        {
            End(true);
        }
    }

    public void End(bool victoire = false)
    {
        if (victoire)
        {
            endText.text = "Win";
        }
        else
        {
            endText.text = "Game Over";
        }
        endText.gameObject.SetActive(true);
        restart.gameObject.SetActive(true);
        menu.gameObject.SetActive(true);
    }
    public void Menu()
    {
        GlobalVariables.ennemi = nbEnnemi;
        GlobalVariables.ile = nbIle;
        SceneManager.LoadScene("Menu");
    }
    public void Restart()
    {
        GlobalVariables.ennemi = nbEnnemi;
        GlobalVariables.ile = nbIle;
        SceneManager.LoadScene("Jeu");
    }
}
