/*
 * Keeps a particle system's maximum particle count equal to a generator's level, checking the
 * level each frame and applying it only when it changes.
 */
using UnityEngine;

using Cybevex.Clicker;

public class ParticleNumSync : MonoBehaviour
{
    private ParticleSystem genPart;
    public GeneratorSpec genSpec;
    private Generator gen;
    private int prevGenLevel = -1;

    public void Awake()
    {
        genPart = GetComponent<ParticleSystem>();
        // Main.gameState must already be loaded here, which Main.Awake does.
        gen = Main.gameState.generators[genSpec];

        Update();
    }

    void Update()
    {
        int genLevel = gen.level;
        if (prevGenLevel != genLevel)
        {
            // Once level 100 has been applied, later changes are ignored.
            if (prevGenLevel == 100)
            {
                return;
            }
            var particleMain = genPart.main;
            // During the Tap tutorial the regular tapper shows one particle fewer than its level,
            // so level 3 gives 2.
            if (genSpec == Main.gameState.regularTapperSpec && Main.gameState.tutorialState == TutorialState.Tap)
            {
                particleMain.maxParticles = genLevel - 1;
            }
            else
            {
                particleMain.maxParticles = genLevel;
            }
            prevGenLevel = genLevel;
        }
    }
}
