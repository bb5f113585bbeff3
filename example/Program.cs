// The start: it does the engine host's part for the scripts in src/. It makes the prefabs and
// registers a builder for the Menu and Jeu scenes, which set the scripts' fields as the inspector
// would, loads Menu, then reads one command a line and prints what the screen shows after each.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Demarrage
{
    /// <summary>
    /// The same sprite objects go to the player, the enemy prefab and Navire, so Ecran can print a
    /// ship's facing by sprite name and tests can compare sprites by reference.
    /// </summary>
    static readonly Sprite haut = new Sprite { name = "haut" }, bas = new Sprite { name = "bas" };
    static readonly Sprite gauche = new Sprite { name = "gauche" }, droite = new Sprite { name = "droite" };
    /// <summary>
    /// Commande adds an index from 0 to 3 to KeyCode.UpArrow, so this order must match the order of
    /// the arrow keys in KeyCode.
    /// </summary>
    static readonly string[] fleches = { "up", "right", "down", "left" };

    public static void Main()
    {
        // Must run before LoadScene, because loading calls the registered builder by name and a
        // missing name throws KeyNotFoundException.
        Enregistrer();
        SceneManager.LoadScene("Menu");
        Console.WriteLine(Ecran());
        // ReadLine gives null at the end of input, which ends the program.
        for (string ligne; (ligne = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Commande(ligne));
        }
    }

    /// <summary>
    /// Makes the prefabs, outside any scene, then registers the scenes' builders.
    /// </summary>
    public static void Enregistrer()
    {
        // These prefabs are made outside any builder, so they are not in the scene; they get
        // neither frames nor Awake, and only Instantiate puts copies of them in play.
        BouletScript boulet = Objet("Boulet", 0.1f, 0.1f, true).AddComponent<BouletScript>();
        // The Rigidbody2D lets each frame move the ball by its velocity; its small trigger box
        // only reports overlaps and is never blocked.
        boulet.gameObject.AddComponent<Rigidbody2D>();
        Transform ile = Objet("Ile", 1, 1, true).transform;
        ile.gameObject.AddComponent<SpriteRenderer>();
        ile.gameObject.AddComponent<IleScript>();
        BonusScript vie = Objet("Vie", 0.5f, 0.5f, true).AddComponent<BonusScript>();
        vie.setType(1);
        BonusScript rangeUp = Objet("RangeUp", 0.5f, 0.5f, true).AddComponent<BonusScript>();
        rangeUp.setType(2);
        GameObject ia = Navire("Ennemi", boulet);
        IaScript iaScript = ia.AddComponent<IaScript>();
        iaScript.haut = haut;
        iaScript.bas = bas;
        iaScript.gauche = gauche;
        iaScript.droite = droite;
        ia.AddComponent<VieIaScript>();
        // A detector on each side reaches 0.65 past the hull, less than a first shot flies.
        float[,] cotes = { { 0, 0.575f, 0.5f, 0.65f }, { 0.575f, 0, 0.65f, 0.5f }, { 0, -0.575f, 0.5f, 0.65f }, { -0.575f, 0, 0.65f, 0.5f } };
        for (int i = 0; i < 4; i++)
        {
            // The columns of cotes are x offset, y offset, width and height. For i = 1 the
            // detector is 0.65 wide and 0.5 tall, centred 0.575 right of the hull. Its dir is 2,
            // right, and the four sides follow the ships' headings 1 to 4.
            GameObject detecteur = Objet("Detecteur", cotes[i, 2], cotes[i, 3], true);
            // The position is set while the enemy prefab still sits at the origin, and SetParent
            // keeps the world position, so the offset becomes the child's local offset. Copies
            // made by Instantiate carry all four detectors along.
            detecteur.transform.position = new Vector3(cotes[i, 0], cotes[i, 1]);
            detecteur.AddComponent<DetecteurScript>().dir = i + 1;
            detecteur.transform.SetParent(ia.transform);
        }

        // The sliders start from GlobalVariables, so returning to the menu shows the last counts.
        // The islands label shows ten times the slider value, for example 2 gives "20".
        Host.Register("Menu", () =>
        {
            MenuScript menu = new GameObject("Menu").AddComponent<MenuScript>();
            menu.ennemi = new GameObject("SliderEnnemis").AddComponent<Slider>();
            menu.ennemi.value = GlobalVariables.ennemi;
            menu.textEnnemi = Texte("Ennemis", string.Empty + GlobalVariables.ennemi, true);
            menu.ile = new GameObject("SliderIles").AddComponent<Slider>();
            menu.ile.value = GlobalVariables.ile;
            menu.textIle = Texte("Iles", string.Empty + (GlobalVariables.ile * 10), true);
        });
        // The lambda captures the prefabs made above, so every load of Jeu, restarts included,
        // reuses the same prefab objects. The objects made here are in the scene, and their Awake
        // runs once this builder returns.
        Host.Register("Jeu", () =>
        {
            GeneralScript general = new GameObject("General").AddComponent<GeneralScript>();
            // The end text and both buttons start hidden, so they are not live: Ecran skips them
            // and the restart and menu commands are refused until they are shown.
            general.endText = Texte("Fin", string.Empty, false);
            general.restart = Texte("Bouton", "Restart", false).gameObject.AddComponent<Button>();
            general.menu = Texte("Bouton", "Menu", false).gameObject.AddComponent<Button>();
            general.ile = ile;
            general.ia = ia.transform;
            general.vie = vie;
            general.rangeUp = rangeUp;
            new GameObject("Vent").AddComponent<VentScript>();
            GameObject joueur = Navire("Joueur", boulet);
            PlayerScript player = joueur.AddComponent<PlayerScript>();
            player.haut = haut;
            player.bas = bas;
            player.gauche = gauche;
            player.droite = droite;
            VieScript vieScript = joueur.AddComponent<VieScript>();
            vieScript.general = general;
            vieScript.affichage = Texte("Affichage", "Armure : 2", true);
            new GameObject("Camera").AddComponent<CameraScript>().ps = player;
            Vector2 bg = GlobalVariables.angleBasGauche, hd = GlobalVariables.angleHautDroit;
            // Each wall is 1 thick and centred 0.5 outside an edge, so its inner side lies on the
            // edge. The extra 2 of length closes the corners: for an area from x 0 to 10, the
            // bottom wall is centred at 5, is 12 long and spans -1 to 11.
            float largeur = hd.x - bg.x + 2, hauteur = hd.y - bg.y + 2;
            // Four walls along the edges of the play area.
            Mur((bg.x + hd.x) / 2, bg.y - 0.5f, largeur, 1);
            Mur((bg.x + hd.x) / 2, hd.y + 0.5f, largeur, 1);
            Mur(bg.x - 0.5f, (bg.y + hd.y) / 2, 1, hauteur);
            Mur(hd.x + 0.5f, (bg.y + hd.y) / 2, 1, hauteur);
        });
    }

    /// <summary>
    /// Runs one command and returns the screen after it, or one line when the command is unknown
    /// or its control is not on the screen now.
    /// </summary>
    public static string Commande(string ligne)
    {
        // RemoveEmptyEntries allows repeated spaces. An empty line gives no words, so
        // FirstOrDefault is null and the default case answers.
        string[] mots = ligne.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // At most one of these two exists, depending on the loaded scene; the case guards use the
        // nulls to refuse controls that are not on screen.
        MenuScript menu = Host.Find<MenuScript>().FirstOrDefault();
        GeneralScript general = Host.Find<GeneralScript>().FirstOrDefault();
        float valeur = 0;
        // The invariant culture makes "0.5" parse with a dot on any machine. Only the last word is
        // parsed, and only when there are at least two words; otherwise valeur stays 0.
        bool nombre = mots.Length > 1 && float.TryParse(mots[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out valeur);
        switch (mots.FirstOrDefault())
        {
            case "ennemis" when menu != null && nombre && mots.Length == 2:
                menu.ennemi.value = valeur;
                menu.SetNbEnnemis();
                break;
            case "iles" when menu != null && nombre && mots.Length == 2:
                menu.ile.value = valeur;
                menu.SetNbIles();
                break;
            case "start" when menu != null && mots.Length == 1:
                menu.StartGame();
                break;
            // Each letter is upper-cased into its KeyCode, so "hold qd 1" holds Q and D together
            // for 50 frames. GetKeyDown sees the keys only in the first frame, because each frame
            // clears the pressed set at its end.
            case "hold" when nombre && mots.Length == 3 && mots[1].All("zqsd".Contains):
                KeyCode[] touches = mots[1].Select(c => Enum.Parse<KeyCode>(char.ToUpper(c).ToString())).ToArray();
                Array.ForEach(touches, Host.Press);
                Host.Run(valeur);
                Array.ForEach(touches, Host.Release);
                break;
            case "fire" when mots.Length == 2 && fleches.Contains(mots[1]):
                // For example "down" has index 2 and gives DownArrow. Running deltaTime seconds is
                // exactly one frame, so one press is seen.
                KeyCode fleche = KeyCode.UpArrow + Array.IndexOf(fleches, mots[1]);
                Host.Press(fleche);
                Host.Run(Time.deltaTime);
                Host.Release(fleche);
                break;
            case "wait" when nombre && mots.Length == 2:
                // Run rounds to whole frames: 19.9 seconds is 995 frames of 0.02.
                Host.Run(valeur);
                break;
            // The button is active only once the game has ended, so a restart during play falls to
            // the default case.
            case "restart" when general != null && general.restart.gameObject.activeSelf && mots.Length == 1:
                general.Restart();
                break;
            case "menu" when general != null && general.menu.gameObject.activeSelf && mots.Length == 1:
                general.Menu();
                break;
            default:
                return "Inconnu ou absent de l'écran : " + ligne;
        }
        return Ecran();
    }

    /// <summary>
    /// What the screen shows: the scene, its visible texts, then the ships, the wind, the islands,
    /// the pick-ups and the cannonballs.
    /// </summary>
    public static string Ecran()
    {
        StringBuilder ecran = new StringBuilder("Scène : " + Host.Scene);
        // Find returns only live objects, so hidden texts are left out and only the labels on
        // screen are listed.
        Host.Find<Text>().ForEach(texte => ecran.Append("\n" + texte.gameObject.name + " : " + texte.text));
        Host.Find<PlayerScript>().ForEach(joueur => ecran.Append("\nJoueur : " + Position(joueur) + " " + joueur.GetComponent<SpriteRenderer>().sprite.name));
        // VentScript exists only in the Jeu builder, so the wind line never appears on the menu,
        // even though the static values remain.
        Host.Find<VentScript>().ForEach(vent => ecran.Append("\nVent : cap " + VentScript.dir + ", force " + VentScript.force.ToString("F2", CultureInfo.InvariantCulture)));
        Host.Find<IaScript>().ForEach(ia => ecran.Append("\nEnnemi : " + Position(ia) + " cap " + ia.dir + ", armure " + ia.GetComponent<VieIaScript>().vie));
        // Printed once for the GeneralScript, so in a game the island count shows even when it is
        // 0.
        Host.Find<GeneralScript>().ForEach(general => ecran.Append("\nIles : " + Host.Find<IleScript>().Count));
        Host.Find<BonusScript>().ForEach(bonus => ecran.Append("\n" + bonus.typeStr + " : " + Position(bonus)));
        Host.Find<BouletScript>().ForEach(boulet => ecran.Append("\nBoulet : " + Position(boulet)));
        return ecran.ToString();
    }

    static string Position(Component objet)
    {
        // For example a ship at the origin prints "(0.00, 0.00)".
        return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", objet.transform.position.x, objet.transform.position.y);
    }

    static GameObject Objet(string nom, float largeur, float hauteur, bool declencheur)
    {
        GameObject objet = new GameObject(nom);
        // Every object made here gets a box: a trigger only reports overlaps, while a solid box
        // blocks moving bodies.
        BoxCollider2D collider = objet.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(largeur, hauteur);
        collider.isTrigger = declencheur;
        return objet;
    }

    static void Mur(float x, float y, float largeur, float hauteur)
    {
        GameObject mur = Objet("Mur", largeur, hauteur, false);
        mur.AddComponent<MurScript>();
        mur.transform.position = new Vector3(x, y);
    }

    static GameObject Navire(string nom, BouletScript boulet)
    {
        // Ships are solid, so a moving ship stops rather than enter a wall or another ship; each
        // starts facing up.
        GameObject navire = Objet(nom, 0.5f, 0.5f, false);
        navire.AddComponent<SpriteRenderer>().sprite = haut;
        navire.AddComponent<Rigidbody2D>();
        navire.AddComponent<TirScript>().boulet = boulet;
        return navire;
    }

    static Text Texte(string nom, string texte, bool visible)
    {
        Text text = new GameObject(nom).AddComponent<Text>();
        text.text = texte;
        // An inactive object is not live, so Find, the frames and the screen all skip it until it
        // is shown.
        text.gameObject.SetActive(visible);
        return text;
    }
}
