/*
 * Drives the game through the same commands and screen text as the console start, as xUnit facts.
 * xUnit makes a new instance for each fact, so the constructor rebuilds the prefabs and reloads
 * Menu before every test. Static state is not reset between tests, such as GlobalVariables, the
 * wind and the host's clock. The helpers chain: Partie sets the menu counts, starts a game and
 * calls Garer; Garer parks the enemies and the first pick-up away from the player; Toucher and
 * Prendre put a fresh ball or pick-up copy on a target for one frame. Assertions read either the
 * returned screen text or script fields found through Host.Find.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// One test for each thing the game does, through the scenes that the start builds and the
/// commands it reads.
/// </summary>
public class JeuTests
{
    public JeuTests()
    {
        // Register overwrites the previous test's builders, and loading Menu discards whatever
        // scene that test left.
        Demarrage.Enregistrer();
        SceneManager.LoadScene("Menu");
    }

    /// <summary>
    /// 0.02 seconds is exactly one frame.
    /// </summary>
    static string Attendre() => Demarrage.Commande("wait 0.02");

    /// <summary>
    /// Single throws unless exactly one live component of that type exists, so this also asserts
    /// the count.
    /// </summary>
    static T Un<T>() => Host.Find<T>().Single();

    /// <summary>
    /// A game whose enemies and first pick-up are then moved far from the player.
    /// </summary>
    static void Partie(int ennemis, int iles)
    {
        Demarrage.Commande("ennemis " + ennemis);
        Demarrage.Commande("iles " + iles);
        Demarrage.Commande("start");
        Garer();
    }

    /// <summary>
    /// Before the first frame, so that no ship has seen or touched another yet.
    /// </summary>
    static void Garer()
    {
        List<IaScript> ias = Host.Find<IaScript>();
        for (int i = 0; i < ias.Count; i++)
        {
            // Enemies go to y 21, 3 apart on x (-8, -5, -2 …), before any Start or trigger can
            // run.
            ias[i].transform.position = new Vector3(-8 + 3 * i, 21);
        }
        // This first frame runs Start; afterwards exactly one pick-up exists, which Un requires,
        // and it is moved out of the player's way.
        Attendre();
        Un<BonusScript>().transform.position = new Vector3(12, -3);
    }

    /// <summary>
    /// A ball of that ship's, put on the target for the next frame.
    /// </summary>
    static BouletScript Toucher(Component tireur, Component cible)
    {
        tireur.GetComponent<TirScript>().Tir(1, 0);
        // Copies are appended to the scene list, so the newest ball comes last.
        BouletScript boulet = Host.Find<BouletScript>().Last();
        // On the target, the trigger overlap is first seen in the next frame, which Attendre runs.
        boulet.transform.position = cible.transform.position;
        Attendre();
        return boulet;
    }

    static bool Prendre(BonusScript modele, Component cible)
    {
        BonusScript bonus = MonoBehaviour.Instantiate(modele);
        bonus.transform.position = cible.transform.position;
        Attendre();
        // True when the copy is gone after that frame, meaning the target took it.
        return !Host.Find<BonusScript>().Contains(bonus);
    }

    [Fact]
    public void MenuSlidersSetTheCountsAndTheirLabels()
    {
        // The slider gets 3.7, and the label shows 3.
        Assert.Contains("Ennemis : 3\n", Demarrage.Commande("ennemis 3.7"));
        Assert.EndsWith("Iles : 20", Demarrage.Commande("iles 2"));
        Assert.Equal((3, 2), (GlobalVariables.ennemi, GlobalVariables.ile));
    }

    [Fact]
    public void StartSpawnsTheCountsInThePlayAreaAndOverlappingIslandsGo()
    {
        Demarrage.Commande("ennemis 2");
        Demarrage.Commande("iles 8");
        Assert.StartsWith("Scène : Jeu", Demarrage.Commande("start"));
        List<IleScript> iles = Host.Find<IleScript>();
        // 8 on the island slider gives 80 islands before the first frame.
        Assert.Equal((80, 2), (iles.Count, Host.Find<IaScript>().Count));
        Assert.All(iles.Concat<Component>(Host.Find<IaScript>()), c => Assert.True(c.transform.position.x >= -10 && c.transform.position.x <= 13 && c.transform.position.y >= -4 && c.transform.position.y <= 23));
        // With 80 islands, between 20 and 60 are expected to be flipped.
        Assert.InRange(iles.Count(ile => ile.GetComponent<SpriteRenderer>().flipX), 20, 60);
        Attendre();
        iles = Host.Find<IleScript>();
        // The first frame removes some overlapping islands but keeps at least one.
        Assert.InRange(iles.Count, 1, 79);
        // Island boxes are 1 by 1, so a gap under 1 on both axes would be an overlap.
        Assert.DoesNotContain(iles, a => iles.Any(b => a != b && Math.Abs(a.transform.position.x - b.transform.position.x) < 1 && Math.Abs(a.transform.position.y - b.transform.position.y) < 1));
    }

    [Fact]
    public void ZqsdSailWhileHeldOppositeKeysCancelAndTheSpriteFollows()
    {
        Partie(0, 0);
        Transform joueur = Un<PlayerScript>().transform;
        Assert.Contains("Joueur : (0.00, 0.00) haut", Attendre());
        Assert.Contains("droite", Demarrage.Commande("hold d 1"));
        Assert.True(joueur.position.x > 0.3f);
        Assert.Contains("haut", Demarrage.Commande("hold z 1"));
        Assert.True(joueur.position.y > 0.3f);
        Attendre();
        Vector3 avant = joueur.position;
        // Across the wind, as each key's own speed follows the wind.
        Demarrage.Commande(VentScript.dir % 2 == 1 ? "hold qd 1" : "hold zs 1");
        // The two opposite keys cancel, so the ship does not move at all.
        Assert.Equal(avant, joueur.position);
        Demarrage.Commande("hold q 0.5");
        Attendre();
        avant = joueur.position;
        Assert.Contains("gauche", Demarrage.Commande("wait 1"));
        // Once q is released, the ship keeps facing left and its x stays put.
        Assert.Equal(avant.x, joueur.position.x);
    }

    [Fact]
    public void WindSpeedsShipsWithItSlowsThemAgainstItAndNoEnemyHeadsAgainstIt()
    {
        Partie(1, 0);
        Assert.InRange(VentScript.dir, 1, 4);
        // For example dir 1 gives 2 % 4 + 1 = 3, and dir 4 gives 5 % 4 + 1 = 2.
        Assert.Equal((VentScript.dir + 1) % 4 + 1, VentScript.opposite);
        Assert.True(VentScript.force > 1);
        Rigidbody2D joueur = Un<PlayerScript>().GetComponent<Rigidbody2D>();
        IaScript ia = Un<IaScript>();
        for (int cap = 1; cap <= 4; cap++)
        {
            // With force 2: 2 with the wind, 0.5 against it, and 1 across it.
            float attendue = cap == VentScript.dir ? VentScript.force : cap == VentScript.opposite ? 1 / VentScript.force : 1;
            // cap 1 to 4 picks z, d, s, q in turn, one frame each.
            Demarrage.Commande("hold " + "zdsq"[cap - 1] + " 0.02");
            // Only one axis is nonzero on a heading, so the absolute sum is the speed, compared to
            // 4 decimals.
            Assert.Equal(attendue, Math.Abs(joueur.velocity.x + joueur.velocity.y), 4);
            ia.Deplacement(cap);
            Assert.Equal(attendue, Math.Abs(ia.GetComponent<Rigidbody2D>().velocity.x + ia.GetComponent<Rigidbody2D>().velocity.y), 4);
        }
        for (int i = 0; i < 50; i++)
        {
            ia.ChangeDirection();
            // Fifty draws catch a heading against the wind with high likelihood if it were
            // allowed.
            Assert.NotEqual(VentScript.opposite, ia.dir);
        }
    }

    [Fact]
    public void AnArrowFiresOneBallThatWayAtSpeedTwoUntilItsFlightEndsFurtherAfterRangeUp()
    {
        Partie(0, 0);
        PlayerScript joueur = Un<PlayerScript>();
        Func<string, float> vol = fleche =>
        {
            Demarrage.Commande("fire " + fleche);
            BouletScript boulet = Un<BouletScript>();
            Assert.Equal(joueur.gameObject, boulet.lanceur);
            // The ball is removed when its flight time runs out.
            while (Host.Find<BouletScript>().Count > 0)
            {
                Attendre();
            }
            // At speed 2 for the flight's seconds.
            return boulet.transform.position.x - joueur.transform.position.x;
        };
        // Half a second at speed 2 gives 1 to the right; after RangeUp, 1 second gives 2 to the
        // left.
        Assert.Equal(1, vol("right"), 1);
        Assert.True(Prendre(Un<GeneralScript>().rangeUp, joueur));
        Assert.Equal(-2, vol("left"), 1);
        // Down and right are held together for one frame: a single ball flies, and it goes right.
        Host.Press(KeyCode.DownArrow);
        Host.Press(KeyCode.RightArrow);
        Assert.Contains("Boulet", Attendre());
        Host.Release(KeyCode.DownArrow);
        Host.Release(KeyCode.RightArrow);
        Assert.Equal(1, Un<BouletScript>().direction.x);
    }

    [Fact]
    public void BallsHurtOnlyOtherShipsEnemiesSinkAndThePlayerSinksIntoGameOver()
    {
        Partie(2, 0);
        PlayerScript joueur = Un<PlayerScript>();
        IaScript tireur = Host.Find<IaScript>()[0], cible = Host.Find<IaScript>()[1];
        // A ship's own ball stays in play on its own hull.
        Assert.Contains(Toucher(joueur, joueur), Host.Find<BouletScript>());
        Assert.Contains(Toucher(cible, cible), Host.Find<BouletScript>());
        // An enemy's ball on the player is used up, and armour falls from 2 to 1.
        Assert.DoesNotContain(Toucher(tireur, joueur), Host.Find<BouletScript>());
        Assert.Contains("Affichage : Armure : 1", Demarrage.Ecran());
        Toucher(joueur, cible);
        Assert.Equal(1, cible.GetComponent<VieIaScript>().vie);
        // Two balls in the same frame sink it once.
        joueur.GetComponent<TirScript>().Tir(1, 0);
        Host.Find<BouletScript>().Last().transform.position = cible.transform.position;
        Toucher(joueur, cible);
        // One enemy remains, and the enemy count fell from 2 to 1 only once.
        Assert.Equal((1, 1), (Host.Find<IaScript>().Count, GlobalVariables.ennemi));
        Assert.DoesNotContain("Fin", Demarrage.Ecran());
        // The player's second hit brings armour to 0 and ends the game.
        Toucher(tireur, joueur);
        Assert.Empty(Host.Find<PlayerScript>());
        Assert.Contains("Fin : Game Over\nBouton : Restart\nBouton : Menu", Demarrage.Ecran());
    }

    [Fact]
    public void PickUpsComeOneEveryTwentySeconds()
    {
        Partie(0, 0);
        // Far from every pick-up, the player cannot take one, so the count only grows.
        Un<PlayerScript>().transform.position = new Vector3(-100, -100);
        Assert.Contains(Un<BonusScript>().typeStr, new[] { "Vie", "RangeUp" });
        // 995 frames is still short of 20 seconds; 10 more frames pass it.
        Demarrage.Commande("wait 19.9");
        Assert.Single(Host.Find<BonusScript>());
        Demarrage.Commande("wait 0.2");
        Assert.Equal(2, Host.Find<BonusScript>().Count);
    }

    [Fact]
    public void PickUpsGiveArmourOrRangeToAnyShipAndAnIslandRemovesThem()
    {
        Partie(1, 1);
        GeneralScript general = Un<GeneralScript>();
        PlayerScript joueur = Un<PlayerScript>();
        IaScript ia = Un<IaScript>();
        Assert.True(Prendre(general.vie, joueur));
        Assert.Contains("Armure : 3", Demarrage.Ecran());
        Assert.True(Prendre(general.rangeUp, joueur));
        // 0.5 plus the 0.5 that RangeUp adds gives 1.
        Assert.Equal(1, joueur.GetComponent<TirScript>().distance);
        Assert.True(Prendre(general.vie, ia));
        Assert.Equal(3, ia.GetComponent<VieIaScript>().vie);
        Assert.True(Prendre(general.rangeUp, ia));
        Assert.Equal(1, ia.GetComponent<TirScript>().distance);
        // An island also removes a pick-up dropped on it.
        Assert.True(Prendre(general.vie, Host.Find<IleScript>()[0]));
    }

    [Fact]
    public void EnemiesPickAHeadingEveryFiveSecondsWithItsSprite()
    {
        Partie(1, 0);
        IaScript ia = Un<IaScript>();
        // 0 is no heading, so it shows whether the enemy has chosen a new one.
        ia.dir = 0;
        Demarrage.Commande("wait 4.9");
        Assert.Equal(0, ia.dir);
        Demarrage.Commande("wait 0.2");
        Vector2 vitesse = ia.GetComponent<Rigidbody2D>().velocity;
        // Maps the velocity back to a heading: up 1, right 2, down 3, left 4.
        Assert.Equal(ia.dir, vitesse.y > 0 ? 1 : vitesse.x > 0 ? 2 : vitesse.y < 0 ? 3 : 4);
        Assert.Equal(new[] { ia.haut, ia.droite, ia.bas, ia.gauche }[ia.dir - 1], ia.GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void EnemyDetectorsTurnFromWallsFireAtShipsAndSteerToPickUps()
    {
        Partie(2, 0);
        IaScript a = Host.Find<IaScript>()[0], b = Host.Find<IaScript>()[1];
        a.dir = 1;
        // Facing up near the top wall, the up detector meets the wall and the enemy turns away.
        a.transform.position = new Vector3(0, 22.3f);
        Attendre();
        Assert.NotEqual(1, a.dir);
        // The player sits at the origin, so the right detector covers it: the enemy heads right
        // and fires right.
        a.transform.position = new Vector3(-0.7f, 0);
        Attendre();
        Assert.Equal(2, a.dir);
        Assert.Contains(Host.Find<BouletScript>(), boulet => boulet.lanceur == a.gameObject && boulet.direction.x == 1);
        b.transform.position = a.transform.position + new Vector3(0, 0.7f);
        Attendre();
        Assert.Contains(Host.Find<BouletScript>(), boulet => boulet.lanceur == a.gameObject && boulet.direction.y == 1);
        // A pick-up under the enemy makes it sail down.
        Un<BonusScript>().transform.position = a.transform.position + new Vector3(0, -0.7f);
        Attendre();
        Assert.True(a.GetComponent<Rigidbody2D>().velocity.y < 0);
    }

    [Fact]
    public void NoEnemyLeftShowsWin()
    {
        Partie(1, 0);
        Assert.DoesNotContain("Win", Attendre());
        // Two hits sink an enemy with 2 armour.
        Toucher(Un<PlayerScript>(), Un<IaScript>());
        Toucher(Un<PlayerScript>(), Un<IaScript>());
        Assert.Contains("Fin : Win\nBouton : Restart\nBouton : Menu", Attendre());
    }

    [Fact]
    public void RestartPlaysTheMenuCountsAgainAndMenuGoesBack()
    {
        Partie(2, 1);
        // During play the restart button is hidden, so the command is refused.
        Assert.StartsWith("Inconnu", Demarrage.Commande("restart"));
        Toucher(Un<PlayerScript>(), Host.Find<IaScript>()[0]);
        Toucher(Un<PlayerScript>(), Host.Find<IaScript>()[0]);
        // With one enemy left, its two hits sink the player and end the game.
        Toucher(Un<IaScript>(), Un<PlayerScript>());
        Toucher(Un<IaScript>(), Un<PlayerScript>());
        Assert.Contains("Affichage : Armure : 2", Demarrage.Commande("restart"));
        // Restart brings back the menu's 2 enemies and 10 islands, although one enemy was sunk.
        Assert.Equal((2, 10), (Host.Find<IaScript>().Count, Host.Find<IleScript>().Count));
        Garer();
        Toucher(Un<PlayerScript>(), Host.Find<IaScript>()[1]);
        Toucher(Un<PlayerScript>(), Host.Find<IaScript>()[1]);
        Toucher(Host.Find<IaScript>()[0], Un<PlayerScript>());
        Toucher(Host.Find<IaScript>()[0], Un<PlayerScript>());
        // The menu opens with the counts from before the sinking.
        Assert.Equal("Scène : Menu\nEnnemis : 2\nIles : 10", Demarrage.Commande("menu"));
    }

    [Fact]
    public void TheCameraFollowsThePlayerAndStopsAtTheEdges()
    {
        Partie(0, 0);
        Transform joueur = Un<PlayerScript>().transform, camera = Un<CameraScript>().transform;
        joueur.position = new Vector3(5, 10);
        Attendre();
        // The camera sits on the player at z -10.
        Assert.Equal((5f, 10f, -10f), (camera.position.x, camera.position.y, camera.position.z));
        joueur.position = new Vector3(11, 22.8f);
        Attendre();
        // Near the corner the camera does not follow and keeps (5, 10).
        Assert.Equal((5f, 10f), (camera.position.x, camera.position.y));
    }
}
